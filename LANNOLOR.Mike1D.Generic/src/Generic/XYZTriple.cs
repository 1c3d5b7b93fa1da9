using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// XYZTriple with double x, y and z (public read/write fields)
    /// </summary>
    /// <example>
    ///     <code language="C#">
    /// XYZTriple XYZT = new XYZTriple(10,20,30);
    /// XYZT.X = 200;
    /// </code>
    /// </example>
    [ComVisible(true),
     GuidAttribute("748CA582-C47B-4a98-A7FF-A79AE6A2F0B3"),
     ClassInterface(ClassInterfaceType.None),
     DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class XYZTriple : IXYZTriple, IComparable, ICloneable
    {
        #region IXYZTriple Members

        private double _x;
        private double _y;
        private double _z;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        public XYZTriple(double x, double y, double z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "Y")]
        public double Y
        {
            get => _y;
            set => _y = value;
        }

        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "X")]
        public double X
        {
            get => _x;
            set => _x = value;
        }

        /// <summary>
        /// 
        /// </summary>
        [DataMember(Name = "Z")]
        public double Z
        {
            get => _z;
            set => _z = value;
        }

        #endregion


        /// <summary>
        /// ListSortMethod
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public virtual int CompareTo(
            object obj)
        {
            // Orders by X, then Y, then Z, each compared exactly. For example, (1,2,3) sorts
            // before (1,2,4).
            if (obj is IXYZTriple p)
            {
                var diff = X - p.X;
                if (diff == 0.0) diff = Y - p.Y;
                if (diff == 0.0) diff = Z - p.Z;
                // Math.Sign throws ArithmeticException on a NaN difference.
                return Math.Sign(diff);
            }

            // Any object that is not an IXYZTriple throws, including null.
            throw new Mike1DException("Obect of invalid type passed to XYZTriple sorter");
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            return new XYZTriple(_x, _y, _z);
        }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
