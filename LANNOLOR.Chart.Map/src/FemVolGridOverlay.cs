using System;
using LANNOLOR.Generic.MikeZero.EUM;
using System.Runtime.InteropServices;

namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// Encapsulates an MzChart FemVolGridOverlay, which provides for visualization of a 3D unstructured grid
    /// overlay. The overlay shows mesh nodes as dots, connections marked with solid lines, and nodes chosen as extremes 
    /// (for example, maximum node values) with dashed lines. 
    /// </summary>
    public partial class FemVolGridOverlay : FemGridOverlay
    {
        private unsafe CMzFvolGridOverlay* _fvolOverlay;

        /// <summary>
        /// Destroy
        /// </summary>
        private void Destroy()
        {
            Release();
        }

        /// <summary>
        /// Get/set whether the 3d data should be visualized as a set of mesh elements or solid graphics
        /// </summary>
        public bool DrawAsFiniteElement
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                unsafe
                {
                    int rst;
                    // This reads through _fvolOverlay, which is a separate field from the base
                    // _overlay, so both must be set before use.
                    rst = Module1.agc(_fvolOverlay);
                    GC.KeepAlive(this);
                    if (0 == rst)
                    {
                        return false;
                    }
                    return true;
                }
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    Module1.agb(_fvolOverlay, value ? 1 : 0);
                }
                GC.KeepAlive(this);
            }
        }

        internal unsafe CMzFvolGridOverlay* CGetData() { return _fvolOverlay; }

        #region IDisposable
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="A_0"></param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                // Release for this level runs first, then the base class frees its own part.
                try
                {
                    Release();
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
                    Release();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
        #endregion
    }
}
