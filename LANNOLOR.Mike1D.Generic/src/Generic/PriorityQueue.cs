using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>   A priority queue. </summary>
    /// <typeparam name="T">    Generic type parameter. </typeparam>
    public class PriorityQueue<T>
    {
        #region Node Class

        /// <summary>   A node. </summary>
        public class Node
        {
            /// <summary>
            /// The value also serves as the priority, so it is compared by the queue's comparer.
            /// </summary>
            private T _value;
            private PriorityQueue<T> _priorityQueue;
            /// <summary>
            /// Position in the heap list. Set keeps it current on every move, and membership checks
            /// rely on it.
            /// </summary>
            internal int _index;
            /// <summary>
            /// Later insertions get larger numbers. This makes ordering among equal values first-in
            /// first-out.
            /// </summary>
            internal ulong _insertionOrder;

            internal Node(T value, PriorityQueue<T> priorityQueue, ulong insertionOrder)
            {
                _value = value;
                _priorityQueue = priorityQueue;
                _insertionOrder = insertionOrder;
            }

            /// <summary>   Gets or sets the value. </summary>
            /// <value> The value. </value>
            public T Value
            {
                get { return _value; }
                set
                {
                    // The old value tells UpdatePriority which way to restore heap order.
                    T oldPriority = _value;
                    _value = value;
                    _priorityQueue.UpdatePriority(oldPriority, this);
                }
            }

            /// <summary>   Deletes this object. </summary>
            public void Delete()
            {
                _priorityQueue.Delete(this);
            }

            /// <summary>   Converts this object to a string. </summary>
            /// <returns>   This object as a string. </returns>
            public override string ToString()
            {
                return _value + " - " + _value + " - " + _insertionOrder + " - " + _index;
            }

            internal void Invalidate()
            {
                // Detaches a removed node so it is no longer tied to this queue. Value setting or
                // Delete on it can then no longer reorder the heap.
                _priorityQueue = null;
            }
        }

        #endregion

        /// <summary>
        /// Binary heap in array form. Index 0 holds the element that compares greatest, with
        /// earliest insertion winning ties.
        /// </summary>
        readonly List<Node> _list = new List<Node>();
        readonly IComparer<T> _comparer;
        ulong _insertionCount;

        /// <summary>   Constructor. </summary>
        public PriorityQueue()
        {
            _comparer = Comparer<T>.Default;
        }

        /// <summary>   Constructor. </summary>
        /// <param name="comparer"> The comparer used to order the values. </param>
        public PriorityQueue(IComparer<T> comparer)
        {
            _comparer = comparer;
        }

        /// <summary>   Gets the number of. </summary>
        /// <value> The count. </value>
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>   Clears this object to its blank/initial state. </summary>
        public void Clear()
        {
            _list.Clear();
            // Resetting is possible because only the relative order of nodes currently held
            // matters. Nodes cleared from the list are not invalidated.
            _insertionCount = 0;
        }

        /// <summary>   Enqueue the given node. </summary>
        /// <param name="key">  The key. </param>
        /// <returns>   A Node. </returns>
        public Node Enqueue(T key)
        {
            // Incremented before use, so the first node gets 1.
            _insertionCount++;
            var node = new Node(key, this, _insertionCount);

            _list.Add(node);
            var i = Count - 1;
            node._index = i;

            BubbleUp(i);
            return node;
        }

        /// <summary>   Dequeues this object. </summary>
        /// <exception cref="Exception">    Thrown when an exception error condition occurs. </exception>
        /// <returns>   T <see cref="T"/> </returns>
        public T Dequeue()
        {
            if (Count == 0)
                throw new Exception("Queue is empty");

            var first = _list[0];
            var firstValue = first.Value;

            // Moves the last node into the root before removing it. With one element, it sets the
            // root to itself and then removes it, leaving the list empty.
            Set(0, _list[Count - 1]);
            _list.RemoveAt(Count - 1);

            // Sifting down restores heap order after the former last node was placed at the root.
            Heapify(0);

            first.Invalidate();

            return firstValue;
        }

        /// <summary>   Gets the first value in the queue. </summary>
        /// <exception cref="Exception">    Thrown when an exception error condition occurs. </exception>
        /// <value> The first value. </value>
        public T First
        {
            get
            {
                if (Count == 0)
                    throw new Exception("Queue is empty");

                return _list[0].Value;
            }
        }

     
        /// <summary>   Gets the first node in the queue. </summary>
        /// <exception cref="Exception">    Thrown when an exception error condition occurs. </exception>
        /// <value> The first node. </value>
        public Node FirstNode
        {
            get
            {
                if (Count == 0)
                    throw new Exception("Queue is empty");

                return _list[0];
            }
        }


        /// <summary>   Converts this object to an array. </summary>
        /// <returns>   This object as a T[] </returns>
        public T[] ToArray()
        {
            var a = new T[_list.Count];
            for (int i = 0; i < _list.Count; i++)
                a[i] = _list[i].Value;

            // Sorted ascending by the comparer alone. This is the reverse of dequeue order, and
            // the insertion tie-break is not applied.
            Array.Sort(a, _comparer);
            return a;
        }


        void UpdatePriority(T oldPriority, Node node)
        {
            // The node's index must point back to itself; otherwise the node belongs to another
            // queue or was removed.
            if (node != _list[node._index])
                throw new ArgumentException("Node is not in the queue", "node");

            // A value that now compares greater moves toward the root, and a smaller one moves
            // toward the leaves. An equal value leaves the node where it is.
            var order = _comparer.Compare(node.Value, oldPriority);
            if (order > 0)
                BubbleUp(node._index);
            else if (order < 0)
                Heapify(node._index);
        }

        void Delete(Node node)
        {
            if (node != _list[node._index])
                throw new ArgumentException("Node is not in the queue", "node");

            var index = node._index;
            // When the node is already last, it is simply removed and nothing needs to move.
            if (index < Count - 1)
                Set(index, _list[Count - 1]);

            _list.RemoveAt(Count - 1);

            // The moved node may belong above or below its new slot. BubbleUp runs first, and
            // Heapify then starts from wherever that left it.
            if (index < Count)
            {
                var moved = _list[index];
                BubbleUp(index);
                Heapify(moved._index);
            }

            node.Invalidate();
        }


        #region Heapify

        /// <summary>
        /// A positive result means first belongs nearer the root. For equal values the earlier
        /// insertion wins: orders 3 and 7 give -(3.CompareTo(7)) = 1.
        /// </summary>
        int Compare(Node first, Node last)
        {
            var order = _comparer.Compare(first.Value, last.Value);
            if (order == 0)
                order = -first._insertionOrder.CompareTo(last._insertionOrder);

            return order;
        }

        void Set(int i, Node node)
        {
            _list[i] = node;
            node._index = i;
        }

        void BubbleUp(int i)
        {
            var node = _list[i];
            // Parents are shifted down one level at a time and the node is written once at the
            // end.
            while (i > 0 && (Compare(_list[Parent(i)], node) < 0))
            {
                Set(i, _list[Parent(i)]);

                i = Parent(i);
            }
            Set(i, node);
        }

        void Heapify(int i)
        {
            var count = Count;
            while (true)
            {
                var left = Left(i);
                var right = Right(i);
                // Tracks the child that compares greatest, since the root holds the greatest
                // element.
                var largest = i;

                if (left < count && Compare(_list[left], _list[largest]) > 0)
                    largest = left;

                if (right < count && Compare(_list[right], _list[largest]) > 0)
                    largest = right;

                if (largest == i)
                    return;

                var node = _list[i];
                Set(i, _list[largest]);
                Set(largest, node);

                i = largest;
            }
        }

        static int Parent(int i)
        {
            // Children 2i+1 and 2i+2 share parent i. For example, 5 and 6 both map to 2.
            return (i - 1) / 2;
        }

        static int Left(int i)
        {
            return 2 * i + 1;
        }

        static int Right(int i)
        {
            return 2 * (i + 1);
        }

        #endregion
    }
}
