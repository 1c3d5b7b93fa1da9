/*
 * Exposes one result data set as a source of time-varying doubles. TimeOffers lists each data
 * item's quantity, and TimeValueGetter turns a chosen index into a function that interpolates that
 * item's time data through the shared interpolator.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Collections;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public class Res1DDataSetTimeProxy : IDoubleTimeProxy
    {
        readonly IRes1DDataSet _dataSet;

        readonly ListWrapper<IDataItem, IQuantity> _offers;
        readonly ResultDataTimeInterpolator _interpolator;


        public Res1DDataSetTimeProxy(ResultDataTimeInterpolator interpolator, IRes1DDataSet dataSet)
        {
            _dataSet = dataSet;
            _interpolator = interpolator;

            // Each data item maps to its quantity, so offer i matches DataItems[i], which
            // TimeValueGetter reads for the same index.
            _offers = new ListWrapper<IDataItem, IQuantity>(_dataSet.DataItems, (di) => di.Quantity);
        }

        public IList<IQuantity> TimeOffers()
        {
            return _offers;
        }

        public Func<DateTime, double> TimeValueGetter(int index)
        {
            var getter = new TimeDataValueGetter(_interpolator, _dataSet.DataItems[index].TimeData);
            return getter.GetValue;
        }
    }
}
