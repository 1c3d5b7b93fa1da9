using System;

namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// Encapsulates an MzChart FemGridData, which stores a 2-dimensional, unstructured, finite-element grid 
    /// data set.
    /// </summary>
    public partial class FemGridData : MapData, IDisposable
    {
        private unsafe CMzFemGridData* _femData;          // pointer to C-structure
        private bool _mustDelete;
        /// <summary>
        /// Early bound constructor that is used when possible
        /// </summary>
        protected unsafe void SetupFemGridData(CMzFemGridData* femData)
        {
            _femData = femData;
            // After setup the native grid is not owned, because the early-bound owner frees it.
            _mustDelete = false;
        }

        /// <summary>
        /// Destroy
        /// </summary>
        private void Destroy()
        {
            Release();
        }

        internal unsafe CMzFemGridData* CGetData() { return _femData; }

        /// <summary>
        /// CGetMapData
        /// </summary>
        protected override unsafe CMzIMapData* CGetMapData()
        {
            // The cast relies on CMzFemGridData starting with, or being laid out as, its
            // CMzIMapData base.
            return (CMzIMapData*)_femData;
        }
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
