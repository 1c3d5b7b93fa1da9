using System;
using System.Text;

namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// Encapsulates a MzChart FemVolGridData, which represents a 3-dimensional, unstructured, finite-element
    /// gridded data set.
    /// </summary>
    public partial class FemVolGridData : FemGridData
    {
        private unsafe CMzFvolGridData* _femVolData;
        private bool _mustDelete;

        /// <summary>
        /// Constructor used for certain virtual inheritance cases
        /// </summary>
        /// <param name="empty"></param>
        protected FemVolGridData([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool empty)
            : base(empty)
        {
        }

        /// <summary>
        /// Early bound constructor that is used when possible
        /// </summary>
        protected unsafe void SetupFemVolGridData(CMzFvolGridData* femData)
        {
            _femVolData = femData;
            // The same native pointer is registered with the base class as well, so both levels
            // refer to one object.
            SetupFemGridData((CMzFemGridData*)femData);
            _mustDelete = false;
        }

        /// <summary>
        /// Destroy
        /// </summary>
        private void Destroy()
        {
            Release();
        }

        internal unsafe CMzFvolGridData* CGetVolData() { return _femVolData; }

        /// <summary>
        /// Encoding of operatators used in flagging data.
        /// </summary>
        public enum Operator
        {
            /// <summary>
            /// Less than E_LT
            /// </summary>
            E_LT = 0,
            /// <summary>
            /// Less than or equal E_LTE
            /// </summary>
            E_LTE = 1,
            /// <summary>
            /// Greater than E_GT
            /// </summary>
            E_GT = 2,
            /// <summary>
            /// Greatet than or equal E_GTE
            /// </summary>
            E_GTE = 3,
            /// <summary>
            /// Equal E_EQ
            /// </summary>
            E_EQ = 4,
            /// <summary>
            /// Not equal E_NEQ
            /// </summary>
            E_NEQ = 5,
            /// <summary>
            /// Unused
            /// </summary>
            E_UNUSED = 6
        }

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
                // The base Dispose runs in finally, so the base releases its part even if this
                // level's Release throws.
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
