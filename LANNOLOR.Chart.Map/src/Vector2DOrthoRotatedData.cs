using LANNOLOR.Generic.MikeZero;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// Data class for representing vector data (u,v) defined on an orthogonal but rotated and nonequidistant grid.
    /// The more fine-grained units are meter (for x,y) and meterPerSec (for u,v), respectively. This can also be
    /// called a "logical" grid, as opposed to a "projected" grid.
    /// Before using this class, please read the note about the x, y and angle parameters in the documentation for
    /// the CreateUVandGeometry function.
    /// </summary>
    public partial class Vector2DOrthoRotatedData : Vector2DOrthoNeqData
    {

        #region Private Members
        /// <summary>
        /// Becomes false once SetupVector2DOrthoRotatedData hands in a pointer owned by someone
        /// else.
        /// </summary>
        private Boolean _mustDelete;
        private unsafe CMz2DOrthoRotatedVectorData* _data;
        /// <summary>
        /// Stays null in every path shown; SetMinMaxUV relies on that null to detect that it was
        /// called from a subclass.
        /// </summary>
        private unsafe CMz2DOrthoRotatedVectorDataEx* _dataEx;
        #endregion

        #region Constructors
        /// <summary>Used internally by vector2DOrthoRotated overlay class.</summary>
        protected unsafe Vector2DOrthoRotatedData([MarshalAs(UnmanagedType.U1)]Boolean emtpy) : base(emtpy)
        {
            // Assume ownership until a setup call says otherwise.
            _mustDelete = true;
            _data = (CMz2DOrthoRotatedVectorData*)0;
            _dataEx = (CMz2DOrthoRotatedVectorDataEx*)0;
            bool mgUnsafeSucceeded = false;
            try
            {
                _data = (CMz2DOrthoRotatedVectorData*)0;
                mgUnsafeSucceeded = true;
            }
            finally
            {
                // If the try block did not finish, the base class is disposed so a partly built
                // object does not keep native resources alive.
                if (!mgUnsafeSucceeded)
                    base.Dispose(true);
            }
        }

        /// <summary>Used internally by vector2DOrthoRotated overlay class.</summary>
        protected unsafe void SetupVector2DOrthoRotatedData(CMz2DOrthoRotatedVectorData* data)
        {
            // The rotated pointer and the base's nonequidistant pointer must refer to the same
            // native object; the base receives it cast to its own type.
            _data = data;
            SetupVector2DOrthoNeqData((CMz2DOrthoNeqVectorData*)data);
            _mustDelete = false;
        }
        #endregion

        #region Private Functions
        private void DestroyNative()
        {
            FreeNative();
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Refer to the note in the documentation for CreateUVandGeometry function for an explanation of the x, y and angle
        /// parameters.
        /// The Y axis is always set to point towards North.
        /// The orientation of the X axis is given by the angle parameter. If angle is 0, the X axis will point East,
        /// if it is 90 degrees, the X axis will point North, and so forth.
        /// Sign convention for the X axis is that it must hold that X points in the geographical direction 90 degrees
        /// clockwise from Y. Therefore in an undefined area (jDef = kDef = 0), the Y axis will point North, and the X axis
        /// points East, and an angle setting of 90 degrees will give an X axis that points North.
        /// </summary>
        public override void CreateUVandGeometry(int jNum, int kNum, eumUnit axisUnit, Double[] x, Double[] y)
        {
            // Forwards to the overload with a final false flag; the overload itself is defined
            // elsewhere.
            CreateUVandGeometry(jNum, kNum, axisUnit, x, y, false);
        }

        /// <summary>
        /// See the remarks for the CreateUVandGeometry function.
        /// </summary>
        public Double Rotation
        {
            get
            {
                unsafe
                {
                    // Converts the native value to degrees by dividing by pi and multiplying by
                    // 180, for example 1.5707963 becomes 90.
                    Double degrees = NativeMethods.GetRotation(this._data) / Math.PI * 180.0;
                    // Keeps this object, and with it _data, alive until the native call has
                    // returned.
                    System.GC.KeepAlive(this);
                    return degrees;
                }
            }
            set
            {
                unsafe
                {
                    // Passes the value in degrees, unlike the getter, which converts to degrees;
                    // the true flag is passed as given.
                    NativeMethods.SetRotation(this._data, value, true);
                    System.GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// See CreateUVandGeometry().
        /// </summary>
        public override unsafe void SetMinMaxUV(Double uMin, Double uMax, Double vMin, Double vMax)
        {
            CMz2DOrthoRotatedVectorDataEx* dataEx = _dataEx;
            // A null pointer here means the call came from a subclass that must provide its own
            // override.
            if (dataEx == null)
                throw new Exception("Vector2DOrthoRotatedData.SetMinMaxUV called from a subclass, which is not allowed. The subclass must override the SetMinMaxUV method");
            NativeMethods.SetMinMaxUV(dataEx, uMin, uMax, vMin, vMax);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Sets a new pivot point of the grid.
        /// </summary>
        public unsafe void SetPivotPoint(Double pivotX, Double pivotY)
        {
            NativeMethods.SetPivotPoint(_data, pivotX, pivotY);
            System.GC.KeepAlive(this);
        }
        #endregion

        #region Internal Functions
        internal unsafe CMz2DOrthoNeqVectorData* CGetVector2DOrthoRotatedData()
        {
            // Cast to the base data type so the pointer can go to code that expects nonequidistant
            // data.
            return (CMz2DOrthoNeqVectorData*)_data;
        }
        #endregion

        #region Destructor and dispose functions
        #pragma warning disable 1591
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] Boolean disposing)
        {
            if (disposing)
            {
                try
                {
                    // Frees this level's native object first, then the finally block always runs
                    // the base cleanup, even if freeing throws.
                    FreeNative();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FreeNative();
                }
                finally
                {
                    // Forwards false so the base class also skips cleanup that belongs to explicit
                    // disposal only.
                    base.Dispose(false);
                }
            }
        }
        #endregion
        #pragma warning restore 1591
    }
}
