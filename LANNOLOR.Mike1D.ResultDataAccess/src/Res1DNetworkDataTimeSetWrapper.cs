/*
 * Res1DNetworkDataTimeSetWrapper wraps a result set so that an interpolator can be made for any
 * time in its range and any quantity. Each NetworkData call converts the time into a step interval
 * and fraction, and builds a new Res1DNetworkDataInterpolatorWrapper. That interpolator gets the
 * stored case setting and the current ExtrapolationDistance. The offered quantity list is computed
 * once and cached, and quantity indexes refer to that list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public class Res1DNetworkDataTimeSetWrapper : INetworkDataInterpolatorTimeSet<double>
    {
        private IResultData _results;
        /// <summary>
        /// Null is passed on to the interpolator, which then uses the result set's own IgnoreCase
        /// setting.
        /// </summary>
        private bool? _ignoreCase;
        private List<IQuantity> _offers;

        /// <summary>
        /// Copied into each interpolator at creation; later changes do not reach interpolators
        /// already returned.
        /// </summary>
        private double _extrapolationDistance = 0.01;
        public double ExtrapolationDistance
        {
            get => _extrapolationDistance;
            set => _extrapolationDistance = value;
        }

        /// <summary>
        /// Create NetworkDataWrapper from IResults
        /// </summary>
        /// <param name="results"></param>
        /// <param name="ignoreCase">For backwards compatibility it is checked if res1d file contains "IgnoreCase = True" attribute. Default is true</param>
        /// <returns></returns>
        public static Res1DNetworkDataTimeSetWrapper Create(IResultData results, bool? ignoreCase = null)
        {
            return new Res1DNetworkDataTimeSetWrapper { _results = results, _ignoreCase = ignoreCase };
        }

        #region Implementation of INetworkTimeDataSetWrapper<double>
        public DateTime StartTime => _results.StartTime;
        public DateTime EndTime => _results.EndTime;
        public IList<IQuantity> Offers()
        {
            // Cached on first call, so quantities added to the results later are not offered.
            if (_offers == null)
                _offers = ResultDataExtensions.Quantities(_results, true).ToList();
            return _offers;
        }

        public INetworkDataInterpolator<double> NetworkData(DateTime time, int quantityIndex)
        {
            // The index refers to the cached Offers list, not directly to _results.Quantities.
            IQuantity quantity = Offers()[quantityIndex];
            return NetworkData(time, quantity);
        }

        public INetworkDataInterpolator<double> NetworkData(DateTime time, IQuantity quantity)
        {
            if (time < _results.StartTime || time > _results.EndTime)
            {
                // A time outside StartTime..EndTime throws ArgumentException here, unlike
                // Res1DNetworkDataSetWrapper.Create, which returns null.
                throw new ArgumentException("Not within time interval", nameof(time));
            }

            double timeFraction;
            int timeInterval;
            if (_results.NumberOfTimeSteps > 1)
            {
                timeInterval = MathUtil.GetInterval(time, _results.TimesList, out timeFraction, -1);
            }
            else
            {
                // With a single time step, interval 1 and fraction 0 make the interpolator read
                // only step 0.
                timeInterval = 1;
                timeFraction = 0;
            }

            var networkData = new Res1DNetworkDataInterpolatorWrapper(_results, quantity, timeInterval, timeFraction, _ignoreCase);
            networkData.ExtrapolationDistance = ExtrapolationDistance;

            return networkData;
        }
        #endregion
    }
}
