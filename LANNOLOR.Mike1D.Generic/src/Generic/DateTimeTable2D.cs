/*
 * Holds a table of values indexed by dates along X and doubles along Y, and returns bilinearly
 * interpolated values through Lookup. When YearlyVariation is set, Prepare must run after the
 * table is filled or deserialized, because it builds the within-year X axis that Lookup searches.
 * With yearly variation the first year's dates repeat every year, and X interpolation wraps from
 * the last date to the first one; otherwise lookups outside either axis are clamped to the edge
 * values. The 2D values are serialized through Array2DFlattener, which stores them row by row in a
 * one-dimensional array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LANNOLOR.Generic.MikeZero.DFS;

namespace LANNOLOR.Mike1D.Generic
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class DateTimeTable2D : IAnyTable
    {
        [DataMember(Name = "YearlyVariation")] private bool _yearlyVariation;
        [DataMember(Name = "XAxis")] private DateTime[] _xAxis;
        [DataMember(Name = "YAxis")] private double[] _yAxis;
        /// <summary>
        /// Rows follow _xAxis and columns follow _yAxis, because Lookup indexes this array as [x,
        /// y].
        /// </summary>
        private double[,] _tableValues;

        /// <summary>
        /// Holds TotalYear() minus the first year for each X date in the first year, in axis order.
        /// Only Prepare sets it.
        /// </summary>
        private double[] _xYearAxis;

        /// <summary>
        /// Serialization goes through this private property, which converts the rectangular array
        /// to and from the flattened form. _tableValues itself is not a data member.
        /// </summary>
        [DataMember(Name = "TableValues")]
        private Array2DFlattener __tableValues
        {
            get => Array2DFlattener.ToArray2D(_tableValues);
            set => _tableValues = Array2DFlattener.FromArray2D(value);
        }

        /// <summary>
        /// n is the number of X dates (rows) and m the number of Y values (columns). Everything
        /// starts zeroed, and callers fill the arrays returned by the properties, which are the
        /// internal arrays themselves.
        /// </summary>
        public DateTimeTable2D(int n, int m)
        {
            _xAxis = new DateTime[n];
            _yAxis = new double[m];
            _tableValues = new double[n, m];
        }

        public DateTime[] XAxis => _xAxis;

        public double[] YAxis => _yAxis;

        public double[,] TableValues => _tableValues;

        public bool YearlyVariation
        {
            get => _yearlyVariation;
            set => _yearlyVariation = value;
        }

        /// <summary>
        ///     When the table has been loaded or created call this to prepare calculation.
        ///     Currently this will create an internal cache and must be called otherwise
        ///     the table will (silently) return 0 for all lookups.
        /// </summary>
        public void Prepare()
        {
            // We need to take a cache of the the X-axis for faster lookup, 
            // in the case of a yearly variation X-axis variation we will only take the first year
            if (!_yearlyVariation) return;

            // Positions in this list are later used as row indices of _tableValues. They line up
            // only while the first-year dates are the leading entries of _xAxis.
            var xAxis = new List<double>(_xAxis.Length);
            // An empty X axis throws here when yearly variation is on.
            var firstYear = _xAxis[0].Year;
            for (var xIdx = 0; xIdx < _xAxis.Length; xIdx++)
            {
                var date = _xAxis[xIdx];
                if (date.Year != firstYear) continue;
                xAxis.Add(date.TotalYear() - firstYear);
            }

            _xYearAxis = xAxis.ToArray();
        }

        /// <summary>
        /// The yearly branch reads _xYearAxis, which only Prepare sets.
        /// </summary>
        public double Lookup(DateTime date, double y)
        {
            int iX1, iX2, iY1, iY2;
            double aX, aY;
            if (!_yearlyVariation)
            {
                // The result is read as the upper index of the bracketing interval: 0 means before
                // the first date, the axis length means after the last, and aX is the weight of
                // the upper point.
                iX2 = MathUtil.GetInterval(date, (IReadOnlyList<DateTime>) _xAxis, out aX, -1);
                // With X dates Jan 1 and Feb 1, a date before Jan 1 uses row 0 with aX 0, and a
                // date in March uses the last row with aX 1.
                if (iX2 == 0)
                {
                    // Under interval
                    iX1 = 0;
                    iX2 = 0;
                    aX = 0.0;
                }
                else if (iX2 == _xAxis.Length)
                {
                    // Over interval
                    iX1 = _xAxis.Length - 1;
                    iX2 = _xAxis.Length - 1;
                    aX = 1.0;
                }
                else
                {
                    iX1 = iX2 - 1;
                }
            }
            else
            {
                // Only the position within the year is compared, so the same pattern repeats every
                // year.
                var dateWD = date.TotalYear() - date.Year; // Date without year
                iX2 = MathUtil.GetInterval(dateWD, _xYearAxis, out aX);
                // Before the first point, the interval runs from the last point shifted back one
                // year to the first point. With axis [0.25, 0.75] and dateWD 0.1, xLast is -0.25,
                // xFirst is 0.25 and aX is 0.35/0.5 = 0.7, giving 0.3 of the last row plus 0.7 of
                // the first.
                if (iX2 == 0)
                {
                    // Under interval
                    var lastItemIdx = _xYearAxis.Length - 1;
                    var xLast = _xYearAxis[lastItemIdx] - 1.0;
                    var xFirst = _xYearAxis[0];

                    iX1 = lastItemIdx;
                    iX2 = 0;
                    aX = (dateWD - xLast) / (xFirst - xLast);
                }
                else if (iX2 == _xYearAxis.Length)
                {
                    // Over interval
                    var lastItemIdx = _xYearAxis.Length - 1;
                    var xLast = _xYearAxis[lastItemIdx];
                    var xFirst = _xYearAxis[0] + 1.0;

                    iX1 = lastItemIdx;
                    iX2 = 0;
                    aX = (dateWD - xLast) / (xFirst - xLast);
                }
                else
                {
                    iX1 = iX2 - 1;
                }
            }

            // Y is clamped at both ends. The four corner weights of the final blend always sum to
            // 1, so when both axes are clamped the result is a single table entry.
            iY2 = MathUtil.GetInterval(y, _yAxis, out aY);
            if (iY2 == 0)
            {
                // Under interval
                iY1 = 0;
                iY2 = 0;
                aY = 0.0;
            }
            else if (iY2 == _yAxis.Length)
            {
                // Over interval
                iY1 = _yAxis.Length - 1;
                iY2 = _yAxis.Length - 1;
                aY = 1.0;
            }
            else
            {
                iY1 = iY2 - 1;
            }

            // Return result
            return (1.0 - aX) * (1.0 - aY) * _tableValues[iX1, iY1] +
                   (1.0 - aX) * aY * _tableValues[iX1, iY2] +
                   aX * (1.0 - aY) * _tableValues[iX2, iY1] +
                   aX * aY * _tableValues[iX2, iY2];
        }
    }

    /// <summary>
    ///     As NetDataContractSerializer does not handle non-rectangular arrays,
    ///     nor [,] arrays this struct can be used as replacement.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D", Name = "Array2DDouble")]
    public class Array2DFlattener
    {
        /// <summary>
        /// Data stores row x at offsets x*YDim through x*YDim+YDim-1. In a 2 by 3 array, element
        /// [1, 2] sits at offset 1*3+2 = 5.
        /// </summary>
        [DataMember(Name = "XDim")] private int XDim;
        [DataMember(Name = "YDim")] private int YDim;
        [DataMember(Name = "Data")] private double[] Data;

        /// <summary>
        /// A null input gives null, so a table without values round-trips as null.
        /// </summary>
        public static double[,] FromArray2D(Array2DFlattener array2D)
        {
            if (array2D == null) return null;

            var res = new double[array2D.XDim, array2D.YDim];
            for (var x = 0; x < array2D.XDim; x++)
            for (var y = 0; y < array2D.YDim; y++)
                res[x, y] = array2D.Data[x * array2D.YDim + y];

            return res;
        }

        public static Array2DFlattener ToArray2D(double[,] res)
        {
            if (res == null) return null;

            var array2D = new Array2DFlattener();
            array2D.XDim = res.GetLength(0);
            array2D.YDim = res.GetLength(1);
            array2D.Data = new double[array2D.XDim * array2D.YDim];
            for (var x = 0; x < array2D.XDim; x++)
            for (var y = 0; y < array2D.YDim; y++)
                array2D.Data[x * array2D.YDim + y] = res[x, y];

            return array2D;
        }
    }
}
