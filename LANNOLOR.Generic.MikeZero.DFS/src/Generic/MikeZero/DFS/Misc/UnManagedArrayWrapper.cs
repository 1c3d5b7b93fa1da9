/*
 * Presents a block of native memory, given as a pointer and an element count, as a fixed-size
 * IList<T> and non-generic IList. The abstract base implements enumeration, search and copying
 * purely in terms of the abstract indexer and _count, and rejects every operation that would
 * change the length. Each subclass casts the pointer once in its constructor and checks every read
 * and write against the count. Each subclass also re-implements the non-generic IList indexer, so
 * boxed values are converted to its element type.
 */
using LANNOLOR.Generic.MikeZero;
using System;
using System.Collections;
using System.Collections.Generic;

namespace LANNOLOR.Generic.MikeZero.DFS.Misc
{
    #region Unmanaged arrays

    /// <summary>
    /// Subclasses supply the pointer-backed indexer; nothing in this file changes _count after
    /// construction, which is why every size-changing member throws NotSupportedException.
    /// </summary>
    public abstract class UnManagedArrayWrapper<T> : IList<T>, IList
    {
        public abstract T this[int index] { get; set; }

        protected int _count;

        protected UnManagedArrayWrapper(int count)
        {
            _count = count;
        }

        /// <summary>
        /// True exactly when 0 &lt;= index &lt; _count; with _count 4, indices 0 to 3 pass and -1
        /// or 4 fail.
        /// </summary>
        protected bool CheckIndex(int index)
        {
            return !(index < 0 || index >= _count);
        }

        #region IList<T> members

        /// <summary>
        /// Copies all _count elements, each read through the indexer, into consecutive slots
        /// starting at arrayIndex; with _count 3 and arrayIndex 2, array[2], array[3] and array[4]
        /// are filled.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < _count; i++)
            {
                array[i + arrayIndex] = this[i];
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new UnmanagedEnumerator(this);
        }

        /// <summary>
        /// Walks positions 0 to _count - 1 by index and reads through the wrapper's indexer on each
        /// Current, so writes made during enumeration are visible and no copy of the data is taken.
        /// </summary>
        private class UnmanagedEnumerator : IEnumerator<T>
        {
            private readonly UnManagedArrayWrapper<T> _array;
            /// <summary>
            /// Starts at -1 so the first MoveNext lands on index 0; reading Current before that
            /// calls the indexer with -1, which the subclasses here reject with
            /// IndexOutOfRangeException.
            /// </summary>
            private int _current = -1;

            public UnmanagedEnumerator(UnManagedArrayWrapper<T> array)
            {
                _array = array;
            }

            public void Dispose()
            {
            }

            /// <summary>
            /// Never moves past _count - 1, so repeated calls after the end keep returning false
            /// while Current stays on the last element; with _count 0 it stays at -1.
            /// </summary>
            public bool MoveNext()
            {
                if (_current + 1 < _array._count)
                {
                    _current++;
                    return true;
                }
                return false;
            }

            public void Reset()
            {
                _current = -1;
            }

            public T Current => _array[_current];
            object IEnumerator.Current => Current;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(T item)
        {
            throw new NotSupportedException("UnManaged array can not have items added");
        }

        public void Clear()
        {
            throw new NotSupportedException("UnManaged array can not be cleared");
        }

        /// <summary>
        /// Linear scan using T.Equals; for double, NaN equals NaN under Equals, so
        /// Contains(double.NaN) is true when a NaN is stored even though == would say otherwise.
        /// </summary>
        public bool Contains(T item)
        {
            for (int i = 0; i < _count; i++)
            {
                if(this[i].Equals(item)) return true;
            }
            return false;
        }

        public bool Remove(T item)
        {
            throw new NotSupportedException("UnManaged array can not have items removed");
        }

        public int Count => _count;

        /// <summary>
        /// False because elements may still be overwritten through the indexer; only the length is
        /// fixed, which IsFixedSize reports.
        /// </summary>
        public bool IsReadOnly => false;

        /// <summary>
        /// Returns the first matching position or -1; it uses the same Equals rule as Contains, so
        /// duplicates report the lowest index.
        /// </summary>
        public int IndexOf(T item)
        {
            for (int i = 0; i < _count; i++)
            {
                if (this[i].Equals(item)) return i;
            }
            return -1;
        }

        public void Insert(int index, T item)
        {
            throw new NotSupportedException("UnManaged array can not have items inserted");
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException("UnManaged array can not have items removed");
        }

        #endregion

        #region IList members

        /// <summary>
        /// Placeholder for the non-generic indexer. Each subclass lists IList again and gives its
        /// own explicit implementation, which takes over the interface mapping, so these throwing
        /// bodies are reached only through a subclass that does not.
        /// </summary>
        object IList.this[int index]
        {
            get => throw new NotImplementedException("Must be overridden and implemented in deriving class");
            set => throw new NotImplementedException("Must be overridden and implemented in deriving class");
        }

        int IList.Add(object value)
        {
            throw new NotSupportedException("UnManaged array can not have items added");
        }

        /// <summary>
        /// The pattern test fails for null and for any other type, so those inputs throw
        /// ArgumentException instead of returning false.
        /// </summary>
        bool IList.Contains(object value)
        {
            if (value is T t)
                return Contains(t);
            throw new ArgumentException("Wrong type, must be " + typeof (T), nameof(value));
        }

        /// <summary>
        /// Same type rule as Contains: null or a wrong type throws instead of returning -1.
        /// </summary>
        int IList.IndexOf(object value)
        {
            if (value is T t)
                return IndexOf(t);
            throw new ArgumentException("Wrong type, must be " + typeof(T), nameof(value));
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException("UnManaged array can not have items inserted");
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException("UnManaged array can not have items removed");
        }

        #endregion

        #region ICollection members

        /// <summary>
        /// SetValue boxes each element and lets the target array's element type decide; an object[]
        /// accepts them, and an incompatible array type throws.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            for (int i = 0; i < _count; i++)
            {
                array.SetValue(this[i], i + index);
            }
        }

        /// <summary>
        /// SyncRoot is the wrapper itself; IsSynchronized is false because nothing here takes a
        /// lock.
        /// </summary>
        object ICollection.SyncRoot => this;
        bool ICollection.IsSynchronized => false;

        bool IList.IsFixedSize => true;
        #endregion
    }

    /// <summary>
    /// Views count doubles starting at doublePointer; the wrapper neither copies nor frees that
    /// memory, so it must stay allocated and hold at least count elements while the wrapper is
    /// used.
    /// </summary>
    public class UnManagedDoubleArrayWrapper : UnManagedArrayWrapper<double>, IList
    {
        private readonly unsafe double* _array;

        public unsafe UnManagedDoubleArrayWrapper(IntPtr doublePointer, int count) : base(count)
        {
            _array = (double*)doublePointer;
        }

        public override unsafe double this[int index]
        {
            get
            {
                // Pointer access has no bounds check of its own, so the index is validated against
                // the count first in both getter and setter.
                if (!CheckIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }
                return _array[index];
            }
            set
            {
                if (!CheckIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }
                _array[index] = value;
            }
        }

        #region IList members

        object IList.this[int index]
        {
            get => this[index];
            set => this[index] = Convert.ToDouble(value);
        }
        #endregion
    }

    /// <summary>
    /// Same pattern as the double wrapper, over 4-byte floats.
    /// </summary>
    public class UnManagedFloatArrayWrapper : UnManagedArrayWrapper<float>, IList
    {
        private readonly unsafe float* _array;

        public unsafe UnManagedFloatArrayWrapper(IntPtr floatPointer, int count) : base(count)
        {
            _array = (float*)floatPointer;
        }

        public override unsafe float this[int index]
        {
            get
            {
                if (!CheckIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }
                return _array[index];
            }
            set
            {
                if (!CheckIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }
                _array[index] = value;
            }
        }

        #region IList members

        object IList.this[int index]
        {
            get => this[index];
            // Convert.ToSingle narrows a boxed double, so 0.1 is stored as the nearest float.
            set => this[index] = Convert.ToSingle(value);
        }
        #endregion
    }

    /// <summary>
    /// Byte view of the memory, one element per byte.
    /// </summary>
    public class UnManagedByteArrayWrapper : UnManagedArrayWrapper<byte>, IList
    {
        private readonly unsafe byte* _array;

        public unsafe UnManagedByteArrayWrapper(IntPtr bytePointer, int count) : base(count)
        {
            _array = (byte*)bytePointer;
        }

        public override unsafe byte this[int index]
        {
            get
            {
                if (!CheckIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }
                return _array[index];
            }
            set
            {
                if (!CheckIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }
                _array[index] = value;
            }
        }

        #region IList members

        object IList.this[int index]
        {
            get => this[index];
            // Convert.ToByte throws OverflowException for values outside 0 to 255, such as 300,
            // rather than wrapping.
            set => this[index] = Convert.ToByte(value);
        }
        #endregion
    }

    public class UnManagedIntArrayWrapper : UnManagedArrayWrapper<int>, IList
    {
        private readonly unsafe int* _array;

        public unsafe UnManagedIntArrayWrapper(IntPtr intPointer, int count) : base(count)
        {
            _array = (int*)intPointer;
        }

        public override unsafe int this[int index]
        {
            get
            {
                if (!CheckIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }
                return _array[index];
            }
            set
            {
                if (!CheckIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }
                _array[index] = value;
            }
        }

        #region IList members

        object IList.this[int index]
        {
            get => this[index];
            // Convert.ToInt32 rounds a fractional value to the nearest even integer on ties, so
            // 2.5 is stored as 2 and 3.5 as 4.
            set => this[index] = Convert.ToInt32(value);
        }
        #endregion
    }

    public class UnManagedUIntArrayWrapper : UnManagedArrayWrapper<uint>, IList
    {
        private readonly unsafe uint* _array;

        public unsafe UnManagedUIntArrayWrapper(IntPtr uintPointer, int count) : base(count)
        {
            _array = (uint*)uintPointer;
        }

        public override unsafe uint this[int index]
        {
            get
            {
                if (!CheckIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }
                return _array[index];
            }
            set
            {
                if (!CheckIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }
                _array[index] = value;
            }
        }

        #region IList members

        object IList.this[int index]
        {
            get => this[index];
            // Convert.ToUInt32 throws OverflowException for negatives, so -1 is rejected instead
            // of becoming 4294967295.
            set => this[index] = Convert.ToUInt32(value);
        }
        #endregion
    }

    public class UnManagedShortArrayWrapper : UnManagedArrayWrapper<short>, IList
    {
        private readonly unsafe short* _array;

        public unsafe UnManagedShortArrayWrapper(IntPtr shortPointer, int count) : base(count)
        {
            _array = (short*)shortPointer;
        }

        public override unsafe short this[int index]
        {
            get
            {
                if (!CheckIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }
                return _array[index];
            }
            set
            {
                if (!CheckIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }
                _array[index] = value;
            }
        }

        #region IList members

        object IList.this[int index]
        {
            get => this[index];
            // Convert.ToInt16 throws for values outside -32768 to 32767, so 40000 is rejected.
            set => this[index] = Convert.ToInt16(value);
        }
        #endregion
    }

    public class UnManagedUShortArrayWrapper : UnManagedArrayWrapper<ushort>, IList
    {
        private readonly unsafe ushort* _array;

        public unsafe UnManagedUShortArrayWrapper(IntPtr ushortPointer, int count) : base(count)
        {
            _array = (ushort*)ushortPointer;
        }

        public override unsafe ushort this[int index]
        {
            get
            {
                if (!CheckIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }
                return _array[index];
            }
            set
            {
                if (!CheckIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }
                _array[index] = value;
            }
        }

        #region IList members

        object IList.this[int index]
        {
            get => this[index];
            // Convert.ToUInt16 accepts 0 to 65535; 65536 or -1 throws OverflowException.
            set => this[index] = Convert.ToUInt16(value);
        }
        #endregion
    }
    #endregion

}
