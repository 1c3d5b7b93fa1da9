using System;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Represents a single custom block
    /// </summary>
    /// <typeparam name="T">Generic type</typeparam>
    internal class DfsCustomBlock<T> : IDfsCustomBlock
    {
        private T[] _data;

        public Type SimpleType
        {
            get { return typeof (T); }
        }

        public string Name { get; private set; }

        /// <summary>
        /// Gets the number of elements in the custom block
        /// </summary>
        public int Count
        {
            get { return _data.Length; }
        }

        /// <summary>
        /// Indexer
        /// </summary>
        /// <param name="index">Position</param>
        public object this[int index]
        {
            // Out-of-range indexes throw from the underlying array.
            get { return _data.GetValue(index); }
            set
            {
                // The value must already be of type T; boxed numbers of another type are rejected
                // rather than converted.
                if (!(value is T))
                {
                    throw new ArgumentException("Type of value is not valid", "value");
                }
                this._data[index] = (T)value;
            }
        }    

		public Array ToArray()
		{
		    // Returns the stored array itself, not a copy.
		    return _data;
		}


        /// <summary>
        /// The data array is kept by reference, with no copy.
        /// </summary>
        internal static DfsCustomBlock<TT> Create<TT>(string name, TT[] data)
        {
            return new DfsCustomBlock<TT> { Name = name, _data = data };
        }
    }
}
