/*
 * Wraps a native coordinate-system pointer that arrives through the internal constructor with a
 * _doDelete flag, and both can be replaced later through SetCoordinateSystem and SetDoDelete. Each
 * public member hands _coordSys to a Module1 routine, turning bools into 1 or 0 and casting the
 * aspect enum by number, then calls GC.KeepAlive(this). Disposal ends in Cleanup whether it comes
 * from Dispose or from the finalizer, and explicit Dispose also suppresses finalization.
 */
using System;

namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// Coordinate System
    /// </summary>
    public partial class CoordinateSystem : IDisposable
    {
        private unsafe CMzCoordinateSystem* _coordSys; // pointer to the C-structure
        private bool _doDelete;                      // should this object delete c-structure when destructed?

        /// <summary>
        /// CoordinateSystem constructor
        /// </summary>
        internal unsafe CoordinateSystem(CMzCoordinateSystem* coordSys, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool doDelete)
        {
            // No null check: whatever pointer is given, null included, is stored and later passed
            // to every Module1 call.
            _coordSys = coordSys;
            _doDelete = doDelete;
        }

        /// <summary>
        /// Destroy
        /// </summary>
        private void Destroy()
        {
            Cleanup();
        }

        /// <summary>
        /// SetDrawAxis
        /// </summary>
        public void SetDrawAxis([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bHorzAxis, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bVertAxis)
        {
            unsafe
            {
                // The native routine takes integers, so SetDrawAxis(true, false) passes 1 and 0.
                Module1.aed(_coordSys, bHorzAxis ? 1 : 0, bVertAxis ? 1 : 0);
            }
            // KeepAlive keeps this instance reachable until the native call returns, so the
            // finalizer cannot run Cleanup while _coordSys is still in use.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// SetAspectRatio
        /// </summary>
        public void SetAspectRatio(EAspectType aspectType, double dAspectRatio)
        {
            unsafe
            {
                // The enum is cast by number, so Free passes 0 and Fixed passes 1, and both enums
                // must keep the same values.
                Module1.aec(_coordSys, (CMzCoordinateSystem.EAspectType)aspectType, dAspectRatio);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Get the type of aspect ratio
        /// </summary>
        public EAspectType AspectType
        {
            get
            {
                unsafe
                {
                    CMzCoordinateSystem.EAspectType val = Module1.aeb(_coordSys);
                    GC.KeepAlive(this);
                    // The native value is cast back by number, so a value other than 0 or 1 yields
                    // an unnamed EAspectType.
                    return (EAspectType)val;
                }
            }
        }

        /// <summary>
        /// Get the aspect ratio of the map
        /// </summary>
        public double AspectRatio
        {
            get
            {
                unsafe
                {
                    var dRtn = Module1.aea(_coordSys);
                    GC.KeepAlive(this);
                    return dRtn;
                }
            }
        }

        /// <summary>
        /// Sets whether the aspect ratio is locked
        /// </summary>
        public bool LockAspectRatio
        {
            // Write-only: there is no getter, so the locked state cannot be read back through this
            // class.
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    Module1.adz(_coordSys, ((value) ? (1) : (0)));
                }
                GC.KeepAlive(this);
            }
        }

        internal unsafe CMzCoordinateSystem* CGetCoordinateSystem() { return _coordSys; }

        /// <summary>
        /// Replaces the pointer only; _doDelete keeps its previous value unless SetDoDelete is
        /// called too.
        /// </summary>
        internal unsafe void SetCoordinateSystem(CMzCoordinateSystem* coordSystem) { _coordSys = coordSystem; }
        internal void SetDoDelete([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool doDelete)
        {
            _doDelete = doDelete;
        }
        /// <summary>
        /// AspectType
        /// </summary>
        public enum EAspectType
        {
            Free = 0,
            Fixed = 1
        }
        #region IDisposable
        /// <summary>
        /// ~CoordinateSystem
        /// </summary>
        ~CoordinateSystem()
        {
            Dispose(false);
        }
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="A_0"></param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            // Both branches call Cleanup, so explicit and finalizer disposal do the same work.
            if (A_0)
            {
                Cleanup();
            }
            else
            {
                Cleanup();
            }
        }
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from calling Cleanup a second time after an explicit Dispose.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
