/*
 * Extends the nonequidistant overlay wrapper to the rotated-grid variant and holds its own typed
 * pointer to the native rotated overlay. The protected constructor starts with a null pointer. A
 * subclass later supplies the native object through SetupVector2DOrthoRotatedOverlay, which also
 * passes the same pointer down, so the base wrapper and its accessors refer to one native object.
 * Dispose(bool) overrides the base version, so both Dispose() and the base finalizer reach it; it
 * frees this level first and then always continues into the base class.
 */
using LANNOLOR.Generic.MikeZero;
using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// A vector overlay for representing vector data (u,v) defined on an orthogonal but rotated and nonequidistant grid.
    /// To set or change data use the CreateUVandGeometry function. To set or change appearance, either use the
    /// functions <see cref="Generic.Appearance.DistributedBucketAppearance.SetValue(double, color)" /> or 
    /// <see cref="Generic.Appearance.ColorLegendBucketAppearance2DVector.Add(Value, ColorLegendItem)" />.
    /// </summary>
    public partial class Vector2DOrthoRotatedOverlay : Vector2DOrthoNeqOverlay
    {
        #region Private Members
        private Boolean _mustDelete;
        private unsafe CMz2DOrthoRotatedVectorOverlay* _overlay;
        private Vector2DOrthoRotatedData _data;
        #endregion

        #region Constructors
        /// <summary>Used internally by subclasses.</summary>
        protected unsafe Vector2DOrthoRotatedOverlay([MarshalAs(UnmanagedType.U1)]Boolean emtpy) : base(emtpy)
        {
            // Starts as owning; only SetupVector2DOrthoRotatedOverlay clears it.
            _mustDelete = true;
            _overlay = (CMz2DOrthoRotatedVectorOverlay*)0;
            _data = null;
            bool mgUnsafeSucceeded = false;
            try
            {
                _overlay = (CMz2DOrthoRotatedVectorOverlay*)0;
                mgUnsafeSucceeded = true;
            }
            finally
            {
                // If the try block is left through an exception, the base part already constructed
                // is disposed before the exception propagates.
                if (!mgUnsafeSucceeded)
                    base.Dispose(true);
            }
        }
        #endregion

        #region Protected Functions
        /// <summary>Used internally by subclasses.</summary>
        protected unsafe void SetupVector2DOrthoRotatedOverlay(CMz2DOrthoRotatedVectorOverlay* _overlay)
        {
            this._overlay = _overlay;
            // The base class keeps its own private pointer field, so without this call CGetOverlay
            // and the other base accessors would not see the native object.
            SetupVector2DOrthoNeqOverlay((CMz2DOrthoNeqVectorOverlay*)_overlay);
            this._mustDelete = false;
        }
        #endregion

        #region Private Functions
        private void DestroyNative()
        {
            FreeNative();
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
                    FreeNative();
                }
                finally
                {
                    // Placed in finally so base cleanup still runs if FreeNative throws; the
                    // disposing flag is passed through unchanged.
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
                    base.Dispose(false);
                }
            }
        }
        #endregion
        #pragma warning restore 1591
    }
}
