using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    ///     XYPair with double x, y (public read/write fields)
    /// </summary>
    /// <example>
    ///     <code language="C#">
    /// XYPair XYP = new XYPair(10,20);
    /// XYP.X = 200;
    /// </code>
    /// </example>
    [ComVisible(true),
     GuidAttribute("748CA581-C47B-4a98-A7FF-A79AE6A2F0B3"),
     ClassInterface(ClassInterfaceType.None),
     DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class XYPair : IXYPair, IComparable, ICloneable
    {
        private double _x;
        private double _y;

        #region IXYPair Members

        /// <summary>
        ///     Y
        /// </summary>
        [DataMember(Name = "Y")]
        public double Y
        {
            get => _y;
            set => _y = value;
        }

        /// <summary>
        ///     X
        /// </summary>
        [DataMember(Name = "X")]
        public double X
        {
            get => _x;
            set => _x = value;
        }

        #endregion

        /// <summary>
        ///     Difference of XYPair
        /// </summary>
        /// <param name="xy1"></param>
        /// <param name="xy2"></param>
        /// <returns></returns>
        public static XYPair operator -(XYPair xy1, XYPair xy2)
        {
            return new XYPair(xy1.X - xy2.X, xy1.Y - xy2.Y);
        }

        /// <summary>
        ///     Length of vector XYP
        /// </summary>
        /// <returns></returns>
        public double Length()
        {
            return Math.Sqrt(_x * _x + _y * _y);
        }

        /// <summary>
        ///     XYPair constructor
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public XYPair(double x, double y)
        {
            _x = x;
            _y = y;
        }

        /// <summary>
        /// Compare 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public virtual int CompareTo(
            object obj)
        {
            if (obj is IXYPair)
            {
                // Compares by X first and falls back to Y only when the X values are exactly
                // equal, so pairs sort lexicographically. For example, (1,5) sorts before (2,0),
                // and (1,2) sorts before (1,3).
                var diff = X - (obj as IXYPair).X;
                if (diff == 0.0)
                    diff = Y - (obj as IXYPair).Y;
                // Math.Sign reduces the difference to -1, 0 or 1. Math.Sign throws
                // ArithmeticException on NaN, so a NaN coordinate throws here instead of returning
                // an order.
                return Math.Sign(diff);
            }

            // Any object that is not an IXYPair throws, including null, so mixed lists cannot be
            // sorted.
            throw new Mike1DException("Obect of invalid type passed to XYPair sorter");
        }
        /// <summary>
        /// A deep-copy of the inherited object
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // Both fields are doubles, so copying them gives a fully independent copy.
            return new XYPair(_x, _y);
        }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
