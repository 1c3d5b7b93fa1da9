/*
 * Represents a DFS custom block with a name, an element System type and an untyped list of values,
 * read through an indexer. The pointer-based factory asks the native wrapper for the block's type,
 * name, size and data pointer. It then either copies the elements into a managed array or keeps an
 * unmanaged array wrapper built on the data pointer. The IList factory stores a given list
 * directly. Count, the indexer and ToArray all forward to the backing list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero.DFS.Misc;

namespace LANNOLOR.Generic.MikeZero.DFS
{
	/// <summary>
	/// Represents a custom block
	/// </summary>
	internal class DfsCustomBlockWrapper : IDfsCustomBlock
	{
        /// <summary>
        /// The System type mapped from the DFS simple type. ToArray uses it as the element type of
        /// the array it creates.
        /// </summary>
        private Type _dataType;
	    private string _name;
        /// <summary>
        /// Holds a managed array, an unmanaged array wrapper, or the list passed to the IList
        /// factory.
        /// </summary>
        private IList _customBlockData;

		internal DfsCustomBlockWrapper()
		{
		}


		public Type SimpleType
		{
            get { return _dataType; }
		}

		public string Name
		{
            get { return _name; }
		}

        /// <summary>
        /// Gets the number of elements in the custom block
        /// </summary>
        public int Count
        {
            get { return _customBlockData.Count; }
        }

        /// <summary>
        /// Indexer
        /// </summary>
        /// <param name="index">Position</param>
        public object this[int index]
        {
            get { return _customBlockData[index]; }
            // No type check is done here, unlike DfsCustomBlock<T>. Any check is left to the
            // backing list.
            set { _customBlockData[index] = value; }
        }    

		public Array ToArray()
		{
			// Builds a new array element by element through the indexer, so the result is detached
			// from the backing list. For example, Count 3 copies indexes 0, 1 and 2.
			// Array.SetValue throws if an element does not fit _dataType.
			Array array = Array.CreateInstance(_dataType, Count);
            for (int i = 0; i < Count; i++)
		    {
		        array.SetValue(this[i], i);
		    }
			return array;
		}

        public IList Data
        {
            get { return _customBlockData; }
        }


        /// <summary>
        /// The same variable is passed in and also as the last output argument of
        /// dfsGetCustomBlock. After the call it holds the pointer the native call wrote there, not
        /// the one passed in.
        /// </summary>
        internal static DfsCustomBlockWrapper Create(ref IntPtr customBlockPointer, bool copyData)
        {
            DfsSimpleType dataType;
            string name;
            int size;
            // Starts at zero because it is passed by ref and filled by the native call.
            IntPtr customBlockDataPointer = IntPtr.Zero;
            DfsDLLWrapper.dfsGetCustomBlock(customBlockPointer, out dataType, out name, out size, ref customBlockDataPointer, out customBlockPointer);
            return Create(dataType, name, size, customBlockDataPointer, copyData);
        }

        private static DfsCustomBlockWrapper Create(DfsSimpleType dataType, string name, int size, IntPtr customBlockDataPointer, bool copyData)
        {
            DfsCustomBlockWrapper customBlock = new DfsCustomBlockWrapper();
            customBlock._dataType = DfsDLLWrapperUtil.GetSystemType(dataType);
            customBlock._name = name;

            // Rejects a simple type that has no mapped System type, before any data is read.
            if (customBlock._dataType == null)
            {
                throw new NotSupportedException("DataTypeInt: " + dataType.ToString());
            }


            switch (dataType)
            {
                case DfsSimpleType.Float:
                    // With copyData, Marshal.Copy moves size elements into a managed array.
                    // Without it, the wrapper reads the data pointer.
                    if (copyData)
                    {
                        float[] data = new float[size];
                        Marshal.Copy(customBlockDataPointer, data, 0, size);
                        customBlock._customBlockData = data;
                    }
                    else
                    {
                        customBlock._customBlockData = new UnManagedFloatArrayWrapper(customBlockDataPointer, size);
                    }
                    break;

                case DfsSimpleType.Double:
                    if (copyData)
                    {
                        double[] data = new double[size];
                        Marshal.Copy(customBlockDataPointer, data, 0, size);
                        customBlock._customBlockData = data;
                    }
                    else
                    {
                        customBlock._customBlockData = new UnManagedDoubleArrayWrapper(customBlockDataPointer, size);
                    }
                    break;

                case DfsSimpleType.Byte:
                    if (copyData)
                    {
                        byte[] data = new byte[size];
                        Marshal.Copy(customBlockDataPointer, data, 0, size);
                        customBlock._customBlockData = data;
                    }
                    else
                    {
                        customBlock._customBlockData = new UnManagedByteArrayWrapper(customBlockDataPointer, size);
                    }
                    break;

                case DfsSimpleType.Int:
                    if (copyData)
                    {
                        int[] data = new int[size];
                        Marshal.Copy(customBlockDataPointer, data, 0, size);
                        customBlock._customBlockData = data;
                    }
                    else
                    {
                        customBlock._customBlockData = new UnManagedIntArrayWrapper(customBlockDataPointer, size);
                    }
                    break;

                case DfsSimpleType.UInt:
                    // The unmanaged wrapper is built in both branches. When copying, its elements
                    // are read one by one into a new uint array.
                    var unmanagedUIntArray = new UnManagedUIntArrayWrapper(customBlockDataPointer, size);
                    if (copyData)
                    {
                        var data = new uint[size];
                        for (int i = 0; i < size; i++)
                        {
                            data[i] = unmanagedUIntArray[i];
                        }
                        customBlock._customBlockData = data;
                    }
                    else
                    {
                        customBlock._customBlockData = unmanagedUIntArray;
                    }

                    break;

                case DfsSimpleType.Short:
                    // Short and UShort follow the same per-element copy as UInt.
                    var unmanagedShortArray = new UnManagedShortArrayWrapper(customBlockDataPointer, size);
                    if (copyData)
                    {
                        var data = new short[size];
                        for (int i = 0; i < size; i++)
                        {
                            data[i] = unmanagedShortArray[i];
                        }
                        customBlock._customBlockData = data;
                    }
                    else
                    {
                        customBlock._customBlockData = unmanagedShortArray;
                    }
                    break;

                case DfsSimpleType.UShort:
                    var unmanagedUShortArray = new UnManagedUShortArrayWrapper(customBlockDataPointer, size);
                    if (copyData)
                    {
                        var data = new ushort[size];
                        for (int i = 0; i < size; i++)
                        {
                            data[i] = unmanagedUShortArray[i];
                        }
                        customBlock._customBlockData = data;
                    }
                    else
                    {
                        customBlock._customBlockData = unmanagedUShortArray;
                    }
                    break;
                default:
                    // Any other simple type throws here even if GetSystemType mapped it.
                    throw new ArgumentOutOfRangeException();
            }
            return customBlock;
        }

        /// <summary>
        /// Builds a block from an existing list. There is no null check on the mapped type and no
        /// check that the elements match dataType.
        /// </summary>
        internal static DfsCustomBlockWrapper Create(DfsSimpleType dataType, string name, IList data)
        {
            DfsCustomBlockWrapper customBlock = new DfsCustomBlockWrapper();
            customBlock._dataType = DfsDLLWrapperUtil.GetSystemType(dataType);
            customBlock._name = name;
            // The caller's list is stored by reference, so later changes by either side show in
            // the other.
            customBlock._customBlockData = data;
            return customBlock;
        }
    }
}
