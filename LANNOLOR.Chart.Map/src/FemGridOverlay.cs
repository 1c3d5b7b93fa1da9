using System;
using LANNOLOR.Generic.MikeZero.EUM;
using System.Runtime.InteropServices;

namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// Encapsulates an MzChart FemGridOverlay, which provides for visualization of a 2D unstructured grid overlay.
    /// The overlay shows mesh nodes as dots, connections marked with solid lines and nodes chosen as extrems e.g. maximum
    /// node values with dashed lines 
    /// </summary>
    public partial class FemGridOverlay : MapOverlay, IDisposable
    {
        private bool _mustDelete;
        private unsafe CMzFemGridOverlay* _overlay;
        private FemGridData _data;

        /// <summary>
        /// Early bound constructor that is used when possible
        /// </summary>
        protected unsafe void SetupFemGridOverlay(CMzFemGridOverlay* overlay)
        {
            _overlay = overlay;
            // The native overlay belongs to the early-bound owner, so this wrapper does not delete
            // it.
            _mustDelete = false;
        }

        /// <summary>
        /// Destroy
        /// </summary>
        private void Destroy()
        {
            Release();
        }

        internal override unsafe CMzOverlay* CGetOverlay() { return (CMzOverlay*)_overlay; }
        /// <summary>
        /// All three casts take the same pointer, so the native class must place these bases at
        /// offset zero.
        /// </summary>
        internal override unsafe CMzZOverlay* CGetZOverlay() { return (CMzZOverlay*)_overlay; }
        internal override unsafe CMzIMapOverlay* CGetMapOverlay() { return (CMzIMapOverlay*)_overlay; }
        internal unsafe CMzFemGridOverlay* CGetData() { return _overlay; }
        #region IDisposable
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="A_0"></param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                Release();
            }
            else
            {
                Release();
            }
        }
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
