/*
 * Res1DNetworkDataSetWrapper fixes one moment of a result set at creation and hands out an
 * interpolator for any quantity at that moment. Create turns the time into a time step interval
 * and a fraction. NetworkData passes these and the current ExtrapolationDistance into a new
 * Res1DNetworkDataInterpolatorWrapper, with case-insensitive name matching.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public class Res1DNetworkDataSetWrapper : INetworkDataInterpolatorSet<double>
    {
        private IResultData _results;
        private int _timeInterval;
        private double _timeFraction;

        /// <summary>
        /// Create NetworkDataWrapper
        /// </summary>
        /// <param name="results"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static Res1DNetworkDataSetWrapper Create(IResultData results, DateTime time)
        {
            // A time outside the result's range gives null instead of a wrapper, so callers must
            // check for it.
            if (time < results.StartTime || time > results.EndTime)
            {
                return null;
            }

            var networkDataSetWrapper = new Res1DNetworkDataSetWrapper();
            double timeFraction;
            int timeInterval;
            if (results.NumberOfTimeSteps > 1)
            {
                // The interval found here is the later of the two bracketing time steps, and the
                // fraction is the weight on it, as the interpolator reads steps interval-1 and
                // interval.
                timeInterval = MathUtil.GetInterval(time, results.TimesList, out timeFraction, -1);
            }
            else
            {
                // With a single time step, interval 1 and fraction 0 make the interpolator read
                // only step 0.
                timeInterval = 1;
                timeFraction = 0;
            }

            networkDataSetWrapper._results = results;
            networkDataSetWrapper._timeInterval = timeInterval;
            networkDataSetWrapper._timeFraction = timeFraction;
            return networkDataSetWrapper;
        }

        #region Implementation of INetworkDataWrapper<double>

        /// <summary>
        /// Copied into each interpolator when it is created, so changing it later does not affect
        /// interpolators already handed out.
        /// </summary>
        private double _extrapolationDistance = 0.01;
        public double ExtrapolationDistance
        {
            get => _extrapolationDistance;
            set => _extrapolationDistance = value;
        }

        /// <summary>
        /// Builds a new list on each call, in the order of _results.Quantities, which NetworkData's
        /// index refers to.
        /// </summary>
        public IList<IQuantity> Offers()
        {
            return _results.Quantities.Cast<IQuantity>().ToList();
        }

        public INetworkDataInterpolator<double> NetworkData(int quantityIndex)
        {
            IQuantity quantity = _results.Quantities[quantityIndex];
            // Case-insensitive matching is forced here, whatever the result set's IgnoreCase
            // setting.
            var res1DNetworkDataInterpolatorWrapper = new Res1DNetworkDataInterpolatorWrapper(_results, quantity, _timeInterval, _timeFraction, true);
            res1DNetworkDataInterpolatorWrapper.ExtrapolationDistance = ExtrapolationDistance;
            return res1DNetworkDataInterpolatorWrapper;
        }

        #endregion
    }
}
