/*
 * Wraps a native object that extracts a layer, a depth or the bathymetry from a layered 3D
 * flexible-mesh data set and returns the result as managed arrays. A caller first picks an
 * extraction with ExtractLayer, ExtractDepth or ExtractBathymetry, then reads items, node
 * coordinates and element connectivity. Each getter takes a native buffer pointer from Module1 and
 * copies values out with Marshal.Copy. The count that GetLayerNodeCount returns sizes the X, Y and
 * Z arrays, and the count that GetLayerElementCount returns sizes the item and per-element arrays.
 * Clear resets the native object and frees two connectivity buffers, and Dispose goes through
 * Release.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;


namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// Encapsulates a MzChart DfsuVolume2Layer, which provides the mechanism for 
    /// extracting items in a flexible file from its native 
    /// layered and vertically ordered 3D representation. 
    /// </summary>
    public partial class DfsuVolume2Layer : IDisposable
    {
        private unsafe CMzDfsuVolume2Layer* _dfsuVolumeToLayer;
        /// <summary>
        /// Native int buffers held in this class; Clear frees both through Module1.aem and nulls
        /// them.
        /// </summary>
        private unsafe int* _noNodesPerElement;
        private unsafe int* _connectivity;
        /// <summary>
        /// Guards the two Module1.aem frees in Clear, which also sets it back to false.
        /// </summary>
        private bool _connectivityArraysHaveBeenSetup;

        /// <summary>
        /// DfsuVolume2Layer constructor
        /// </summary>
        public DfsuVolume2Layer()
            : this(false)
        {
        }

        /// <summary>
        /// Destroy
        /// </summary>
        private void Destroy()
        {
            Release();
        }

        /// <summary>
        /// Removes all items extracted
        /// </summary>
        public void RemoveItems()
        {
            unsafe
            {
                Module1.afc(_dfsuVolumeToLayer);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// GetItemCount
        /// </summary>
        public int GetItemCount()
        {
            unsafe
            {
                var rst = Module1.afb(_dfsuVolumeToLayer);
                GC.KeepAlive(this);
                return rst;
            }
        }

        /// <summary>
        /// GetLayerItem
        /// </summary>
        public float[] GetLayerItem(int nItem)
        {
            unsafe
            {
                float[] rst;
                IntPtr ptr;
                float* ptr2;
                // nItem goes to the native routine unchecked, and the array length is the element
                // count, giving one float per layer element; for example, 500 elements copy 500
                // floats.
                ptr2 = Module1.afa(_dfsuVolumeToLayer,nItem);
                rst = new float[Module1.aez(_dfsuVolumeToLayer)];
                ptr = new IntPtr(ptr2);
                // The count is read again for the copy length; it must not exceed the first read
                // that sized the array, or Marshal.Copy throws.
                Marshal.Copy(ptr, rst, 0, Module1.aez(_dfsuVolumeToLayer));
                GC.KeepAlive(this);
                return rst;
            }
        }


        /// <summary>
        /// Clear object
        /// </summary>
        public void Clear()
        {
            unsafe
            {
                // The native object is reset first; the connectivity buffers are released
                // separately because they sit in this class's own fields.
                Module1.afe(_dfsuVolumeToLayer);
                // The pointers and the flag are reset after freeing, so a second Clear frees
                // nothing.
                if (_connectivityArraysHaveBeenSetup)
                {
                    Module1.aem(_noNodesPerElement);
                    Module1.aem(_connectivity);
                    _noNodesPerElement = null;
                    _connectivity = null;
                    _connectivityArraysHaveBeenSetup = false;
                }
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// ExtractLayer
        /// </summary>
        public void ExtractLayer(int nLayer)
        {
            unsafe
            {
                // nLayer is passed unchecked, and results are read afterwards through the getters.
                Module1.aey(_dfsuVolumeToLayer,nLayer);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// ExtractDepth
        /// </summary>
        public void ExtractDepth(float fDepth)
        {
            unsafe
            {
                // fDepth is passed as a float without range checks.
                Module1.aex(_dfsuVolumeToLayer, fDepth);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// ExtractBathymetry
        /// </summary>
        public void ExtractBathymetry()
        {
            unsafe
            {
                Module1.aew(_dfsuVolumeToLayer);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// GetLayerNodeCount
        /// </summary>
        public int GetLayerNodeCount()
        {
            unsafe
            {
                // This count sizes the arrays of GetLayerNodeX, GetLayerNodeY and GetLayerNodeZ.
                var rst = Module1.aeu(_dfsuVolumeToLayer);
                GC.KeepAlive(this);
                return rst;
            }
        }

        /// <summary>
        /// GetLayerElementCount
        /// </summary>
        public int GetLayerElementCount()
        {
            unsafe
            {
                // This count sizes the arrays of GetLayerItem and GetLayerElementNode.
                var rst = Module1.aez(_dfsuVolumeToLayer);
                GC.KeepAlive(this);
                return rst;
            }
        }

        /// <summary>
        /// GetLayerNodeX
        /// </summary>
        public double[] GetLayerNodeX()
        {
            unsafe
            {
                double[] rst;
                IntPtr ptr;
                double* ptr2;
                // X and Y are copied as doubles and Z as floats, and all three hold one value per
                // layer node.
                ptr2 = Module1.aet(_dfsuVolumeToLayer);
                rst = new double[Module1.aeu(_dfsuVolumeToLayer)];
                ptr = new IntPtr(ptr2);
                Marshal.Copy(ptr, rst, 0, Module1.aeu(_dfsuVolumeToLayer));
                GC.KeepAlive(this);
                return rst; 
            }
        }

        /// <summary>
        /// GetLayerNodeY
        /// </summary>
        public double[] GetLayerNodeY()
        {
            unsafe
            {
                double[] rst;
                IntPtr ptr;
                double* ptr2;
                ptr2 = Module1.aes(_dfsuVolumeToLayer);
                rst = new double[Module1.aeu(_dfsuVolumeToLayer)];
                ptr = new IntPtr(ptr2);
                Marshal.Copy(ptr, rst, 0, Module1.aeu(_dfsuVolumeToLayer));
                GC.KeepAlive(this);
                return rst; 
            }
        }

        /// <summary>
        /// GetLayerNodeZ
        /// </summary>
        public float[] GetLayerNodeZ()
        {
            unsafe
            {
                float[] rst;
                IntPtr ptr;
                float* ptr2;
                ptr2 = Module1.aer(_dfsuVolumeToLayer);
                // Unlike X and Y, Z is copied as float values of four bytes each.
                rst = new float[Module1.aeu(_dfsuVolumeToLayer)];
                ptr = new IntPtr(ptr2);
                Marshal.Copy(ptr, rst, 0, Module1.aeu(_dfsuVolumeToLayer));
                GC.KeepAlive(this);
                return rst;
            }
        }

        /// <summary>
        /// GetLayerElementNode
        /// </summary>
        public int[] GetLayerElementNode()
        {
            unsafe
            {
                int[] rst;
                IntPtr ptr;
                int* ptr2;
                ptr2 = Module1.aeq(_dfsuVolumeToLayer);
                // Holds one int per layer element; GetLayerElementNodeID sums these to size its
                // own copy.
                rst = new int[Module1.aez(_dfsuVolumeToLayer)];
                ptr = new IntPtr(ptr2);
                Marshal.Copy(ptr, rst, 0, Module1.aez(_dfsuVolumeToLayer));
                GC.KeepAlive(this);
                return rst;
            }
        }

        /// <summary>
        /// GetLayerElementNodeID
        /// </summary>
        public int[] GetLayerElementNodeID()
        {
            unsafe
            {
                int i, noNodesInAllElements, no;
                int[] rst;
                IntPtr ptr;
                int* ptr2;
                // The id buffer carries no length of its own, so the total is rebuilt by summing
                // the per-element counts; for example, counts {3, 4, 3} give 10 ints copied as one
                // flat array.
                int[] noElems =  GetLayerElementNode();
                no = noElems.Length;
                noNodesInAllElements = 0;
                for (i = 0; i < no; ++i )
                {
                    noNodesInAllElements = noNodesInAllElements + noElems[i];
                }
                // The native id buffer must hold at least the summed number of ints.
                ptr2 = Module1.aep(_dfsuVolumeToLayer);
                rst = new int[noNodesInAllElements];
                ptr = new IntPtr(ptr2);
                Marshal.Copy(ptr, rst, 0, noNodesInAllElements);
                GC.KeepAlive(this);
                return rst;
            }
        }

        /// <summary>
        /// Sets the flagging value used to remove nodes.
        /// </summary>
        /// <param name="fDeleteValue"></param>
        public void SetDeleteValue(float fDeleteValue)
        {
            // fDeleteValue is passed as is, and no comparison happens on the managed side.
            unsafe { Module1.afi(_dfsuVolumeToLayer, fDeleteValue); }
            GC.KeepAlive(this);
        }
        #region IDisposable
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="A_0"></param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            // Both branches call Release, so explicit disposal and any finalizer-driven call do
            // the same work.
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
            // SuppressFinalize follows Dispose(true), and KeepAlive keeps the instance reachable
            // until Release has returned.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
