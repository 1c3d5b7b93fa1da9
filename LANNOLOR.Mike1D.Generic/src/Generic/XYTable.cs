using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// </summary>
    /// <example>
    ///     <code language="C#">
    /// XYTable XYT = new XYTable(10);
    /// XYT.XValues[0] = 200;
    /// XYT.YValues[0]++;
    /// </code>
    /// </example>
    [ComVisible(true),
     GuidAttribute("3C216B61-FF5E-4003-8884-6BFE0DC1B2E8"),
     ClassInterface(ClassInterfaceType.AutoDual),
     DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class XYTable : IXYTable, IAnyTable
    {
        #region IXYTable Members

        /// <summary>
        /// 
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public double YFromX(double x) 
        {
            // Outside the table range, Nearest extrapolation returns the end Y value, so a query
            // never leaves the table's Y range. Interpolation assumes the X values are ordered,
            // which Validate checks.
            return MathUtil.Interp(x, _xvalues, _yvalues, ExtrapolationTypes.Nearest);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        public double XFromY(double y) 
        {
            // Reverse lookup interpolates over the Y array as the abscissa, so it only gives
            // meaningful results when the Y values are also monotonic. Validate does not check
            // this.
            return MathUtil.Interp(y, _yvalues, _xvalues, ExtrapolationTypes.Nearest);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="extrapolationType"></param>
        /// <returns></returns>
        public double YFromX(double x, ExtrapolationTypes extrapolationType) 
        {
            return MathUtil.Interp(x, _xvalues, _yvalues, extrapolationType);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="y"></param>
        /// <param name="extrapolationType"></param>
        /// <returns></returns>
        public double XFromY(double y, ExtrapolationTypes extrapolationType) 
        {
            return MathUtil.Interp(y, _yvalues, _xvalues, extrapolationType);
        }
        /// <summary>
        /// The derivative dy/dx at x, using nearest extrapolation outside the table.
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public double DyDx(double x)
        {
            return MathUtil.Derivative(x, _xvalues, _yvalues, ExtrapolationTypes.Nearest);
        }
        /// <summary>
        /// internal array of XValues to be accessed
        /// </summary>
        [DataMember(Name = "XValues")]
        private double[] _xvalues;

        /// <summary>
        /// internal array of YValues to be accessed
        /// </summary>
        [DataMember(Name = "YValues")]
        private double[] _yvalues;

        /// <summary>
        /// XValues property
        /// </summary>
        public double[] XValues
        {
            get => _xvalues;
            // The setter stores the caller's array without copying it, so later edits to that
            // array change this table.
            set => _xvalues = value;
        }

        /// <summary>
        /// YValues property
        /// </summary>
        public double[] YValues
        {
            get => _yvalues;
            set => _yvalues = value;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <returns></returns>
        public double this[int i, int j]
        {
            // Any column index other than 0 addresses Y, so j == 5 reads Y rather than throwing.
            get => j == 0 ? _xvalues[i] : _yvalues[i];

            set
            {
                if (j == 0)
                    _xvalues[i] = value;
                else
                    _yvalues[i] = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public int Count
        {
            get
            {
                // A table built with the empty constructor has no arrays, and it reports 0 rows
                // instead of throwing.
                if (_xvalues != null)
                    return _xvalues.Length;
                return 0;
            }
        }

        #endregion

        #region IModelItem Members

        /// <summary>
        ///     ValidateXYTable 
        ///     Check if x-values are strictly monoton ordered
        /// </summary>
        /// <returns></returns>
        public Diagnostics Validate()
        {
            var diagnostics = new Diagnostics("XYTable");
            // Only the X values are checked. A mismatch between the X and Y lengths, or
            // non-monotonic Y values, still passes validation.
            if (!MathUtil.StrictlyMonoton(XValues))
                diagnostics.Error(new DiagnosticItemID("GE_ERR_NonMonotonicDataInXYTable"));

            return diagnostics;
        }

        /// <summary>
        /// A deep-copy of the inherited object
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Copies both arrays, so the clone shares no storage with this table. It throws if the
            // arrays are null, as after the empty constructor.
            return new XYTable
            {
                _xvalues = (double[])_xvalues.Clone(),
                _yvalues = (double[])_yvalues.Clone()
            };
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="index"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Set(int index, double x, double y)
        {
            _xvalues[index] = x;
            _yvalues[index] = y;
        }
        /// <summary>
        /// The minimum X value
        /// </summary>
        /// <value>The minimum X value.</value>
        public double MinimumX => _xvalues[0];
        /// <summary>
        /// The maximum X value
        /// </summary>
        /// <value>The maximum X value.</value>
        public double MaximumX => _xvalues[_xvalues.Length - 1];
        #endregion
        #region Resize methods

        #region Public methods

        #region XYTable methods
        /// <summary>
        /// The resize method
        /// </summary>
        /// <remarks>
        ///     It copies the values from the current xvalues and yvalues arrays to
        ///     the resized initialized arrays. New positions are set to 0.
        /// </remarks>        
        /// <param name="newSize"></param>
        public void Resize(int newSize)
        {
            // If there are no arrays yet, both are simply allocated. The arrays stay paired
            // because X and Y are always created together here.
            if (_xvalues == null)
            {
                _xvalues = new double[newSize];
                _yvalues = new double[newSize];
                return;
            }

            var newxvalues = new double[newSize];
            var newyvalues = new double[newSize];
            // Copies the overlap of the old and new sizes, so shrinking drops the trailing rows
            // and growing zero-fills the new ones. For example, resizing from 3 to 5 keeps 3 rows
            // and adds 2 zeroed rows.
            for (var i = 0; i < _xvalues.Length && i < newSize; i++)
            {
                newxvalues[i] = _xvalues[i];
                newyvalues[i] = _yvalues[i];
            }
            _xvalues = newxvalues;
            _yvalues = newyvalues;
        }
        #endregion

        #endregion

        #endregion


        /// <summary>
        /// XYTable empty constructor
        /// </summary>
        public XYTable()
        {
        }

        /// <summary>
        /// The XYTable constructor with a given number of rows
        /// </summary>
        /// <param name="size"></param>
        public XYTable(int size)
        {
            _xvalues = new double[size];
            _yvalues = new double[size];
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="xValues"></param>
        /// <param name="yValues"></param>
        /// <exception cref="ArgumentException">x- and y- arrays are not the same length </exception>
        public XYTable(double[] xValues, double[] yValues)
        {
            // Only the lengths are checked. The arrays are stored by reference and throw
            // NullReferenceException if null.
            if (xValues.Length != yValues.Length) throw new ArgumentException("x and y arrays have different lengths");
            _xvalues = xValues;
            _yvalues = yValues;
        }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member


}
