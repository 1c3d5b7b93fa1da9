/*
 * Wraps a pointer to a native 2D orthogonal nonequidistant vector overlay for managed callers. A
 * subclass supplies the native object through SetupVector2DOrthoNeqOverlay. The three inherited
 * accessors then return that same pointer, cast to the more general native overlay types the
 * parent classes expect. Disposal goes through Dispose(bool), reached from Dispose() or from the
 * finalizer, and both paths end in FreeNative.
 */
using LANNOLOR.Generic.MikeZero;
using System;
using System.Linq;

namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// A vector overlay for representing vector data (u,v) defined on an orthogonal but nonequidistant grid.
    /// To set or change data use the CreateUVandGeometry function. To set or change appearance, either use the
    /// functions <see cref="Generic.Appearance.DistributedBucketAppearance.SetValue(double, color)" /> or 
    /// <see cref="Generic.Appearance.ColorLegendBucketAppearance2DVector.Add(Value, ColorLegendItem)" />.
    /// </summary>
    public partial class Vector2DOrthoNeqOverlay : Vector2DOverlay, IDisposable
    {
        #region Private Members
        /// <summary>
        /// Set to false once a subclass supplies the native object through
        /// SetupVector2DOrthoNeqOverlay.
        /// </summary>
        private Boolean _mustDelete;
        private unsafe CMz2DOrthoNeqVectorOverlay* _overlay;
        private Vector2DOrthoNeqData _data;
        #endregion

        #region Protected Functions
        /// <summary>Used internally by subclasses.</summary>
        protected unsafe void SetupVector2DOrthoNeqOverlay(CMz2DOrthoNeqVectorOverlay* _overlay)
        {
            // The parameter shadows the field, so the this. qualifier is needed to store into the
            // field and not into the parameter.
            this._overlay = _overlay;
            this._mustDelete = false;
        }
        #endregion

        #region Private Functions
        private void DestroyNative()
        {
            FreeNative();
        }
        #endregion

        #region Functions Inherited from Overlay
        /// <summary>
        /// Returns the one stored native pointer cast to the base native type, just as the two
        /// accessors below do.
        /// </summary>
        internal unsafe override CMzOverlay* CGetOverlay()
        {
            return (CMzOverlay*)_overlay;
        }
        #endregion

        #region Functions Inherited from VectorOverlay
        internal unsafe override CMzIVectorOverlay* CGetVectorOverlay()
        {
            return (CMzIVectorOverlay*)_overlay;
        }
        #endregion

        #region Functions Inherited from Vector2DOverlay
        internal unsafe override CMz2DVectorOverlay* CGetVector2DOverlay()
        {
            return (CMz2DVectorOverlay*)_overlay;
        }
        #endregion

        #region Destructor and dispose functions
        #pragma warning disable 1591
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] Boolean disposing)
        {
            // Both branches call FreeNative in the same way, so explicit disposal and finalization
            // release native state identically.
            if (disposing)
            {
                FreeNative();
            }
            else
            {
                FreeNative();
            }
        }

        /// <summary>Destructor - must call Dispose</summary>
        ~Vector2DOrthoNeqOverlay()
        {
            // Passes false to mark the finalizer path. Because Dispose(bool) is virtual, a
            // subclass override runs here as well.
            Dispose(false);
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization stops the destructor from calling Dispose a second time
            // after explicit disposal.
            System.GC.SuppressFinalize(this);
            // Keeps the object reachable until Dispose has returned, so the finalizer cannot run
            // while it is still executing.
            System.GC.KeepAlive(this);
        }
        #endregion
        #pragma warning restore 1591
    }
}
