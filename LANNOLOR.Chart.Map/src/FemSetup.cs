using System;

namespace LANNOLOR.Chart.Map
{
    public partial class FemGridData
    {
        /// <summary>
        /// Constructor used for certain virtual inheritance cases; the subclass hands in its native data
        /// </summary>
        protected FemGridData([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool empty)
        {
            unsafe
            {
                _femData = null;
            }
            _mustDelete = true;
        }

        /// <summary>
        /// Release
        /// </summary>
        private void Release()
        {
            unsafe
            {
                if (_mustDelete && _femData != null)
                    NativeMethods.Delete(_femData);
                _femData = null;
            }
        }
    }

    public partial class FemVolGridData
    {
        /// <summary>
        /// Release
        /// </summary>
        private void Release()
        {
            unsafe
            {
                if (_mustDelete && _femVolData != null)
                    NativeMethods.Delete(_femVolData);
                _femVolData = null;
            }
        }
    }

    public partial class FemVolVectorData
    {
        /// <summary>
        /// Release
        /// </summary>
        private void Release()
        {
            unsafe
            {
                if (_mustDelete && _femVolVectorData != null)
                    NativeMethods.Delete(_femVolVectorData);
                _femVolVectorData = null;
            }
        }
    }

    public partial class FemGridOverlay
    {
        /// <summary>
        /// Creates an overlay owned by this object
        /// </summary>
        public FemGridOverlay()
        {
            unsafe
            {
                _overlay = NativeMethods.Create<CMzFemGridOverlay>("FemGridOverlay");
            }
            _mustDelete = true;
        }

        /// <summary>
        /// Used by subclasses, which hand in their native overlay through SetupFemGridOverlay
        /// </summary>
        protected FemGridOverlay([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool empty)
        {
        }

        /// <summary>
        /// Release
        /// </summary>
        private void Release()
        {
            unsafe
            {
                if (_mustDelete && _overlay != null)
                    NativeMethods.Delete(_overlay);
                _overlay = null;
            }
            _data = null;
        }
    }

    public partial class FemVolGridOverlay
    {
        /// <summary>
        /// Creates an overlay owned by this object
        /// </summary>
        public FemVolGridOverlay() : base(true)
        {
            unsafe
            {
                _fvolOverlay = NativeMethods.Create<CMzFvolGridOverlay>("FvolGridOverlay");
                SetupFemGridOverlay((CMzFemGridOverlay*)_fvolOverlay);
            }
        }

        /// <summary>
        /// Release
        /// </summary>
        private void Release()
        {
            unsafe
            {
                // The base class only borrows the native overlay; this object deletes it.
                if (_fvolOverlay != null)
                    NativeMethods.Delete(_fvolOverlay);
                _fvolOverlay = null;
            }
        }
    }

    public partial class DfsuVolume2Layer
    {
        /// <summary>
        /// Constructor; an empty object has no native extractor yet
        /// </summary>
        protected DfsuVolume2Layer([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool empty)
        {
            unsafe
            {
                _dfsuVolumeToLayer = empty ? null : NativeMethods.Create<CMzDfsuVolume2Layer>("DfsuVolume2Layer");
                _noNodesPerElement = null;
                _connectivity = null;
            }
            _connectivityArraysHaveBeenSetup = false;
        }

        /// <summary>
        /// Release
        /// </summary>
        private void Release()
        {
            unsafe
            {
                if (_dfsuVolumeToLayer != null)
                    NativeMethods.Delete(_dfsuVolumeToLayer);
                _dfsuVolumeToLayer = null;
            }
        }
    }
}
