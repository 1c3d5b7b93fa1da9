using System;

namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// Encapsulates a MzChart FemVolVectorData, which represents a 3-dimensional, unstructured, finite-element
    /// (or regular, structured) grid with two or three items designated as components (for example, a u,v vector).
    /// </summary>
    public partial class FemVolVectorData : FemVolGridData
    {
        private unsafe CMzFvolVectorData* _femVolVectorData;
        private bool _mustDelete;
        /// <summary>
        /// Constructor used for certain virtual inheritance cases
        /// </summary>
        protected FemVolVectorData([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool empty)
            : base(empty)
        {
        }

        /// <summary>
        /// Early bound constructor that is used when possible
        /// </summary>
        protected unsafe void SetupFemVolVectorData(CMzFvolVectorData* femVolVectorData)
        {
            _femVolVectorData = femVolVectorData;
            // The chained setup registers this pointer at every level of the class hierarchy
            // (vector, volume and grid).
            SetupFemVolGridData((CMzFvolGridData*)femVolVectorData);
            _mustDelete = false;
        }

        /// <summary>
        /// Destroy
        /// </summary>
        private void Destroy()
        {
            Release();
        }

        /// <summary>
        /// Constructs structured elements and updates the data valid information accordingly
        /// e.g. no elements are made thet next to invalid nodes.
        /// </summary>
        public void CreateStructuredElements(int nx, int ny)
        {
            unsafe
            {
                // Building structured elements skips any element that touches an invalid node, so
                // the resulting element count can be lower than nx by ny.
                Module1.age(_femVolVectorData,nx,ny);
            }
            GC.KeepAlive(this);
        }

        internal unsafe CMzFvolVectorData* CGetVolVectorData() { return _femVolVectorData; }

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
