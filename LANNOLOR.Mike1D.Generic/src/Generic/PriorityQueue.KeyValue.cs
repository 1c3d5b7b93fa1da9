using System;
using System.Collections.Generic;
using System.Linq;

namespace LANNOLOR.Mike1D.Generic
{
	/// <summary>
	/// A simple priority queue for FIFO scenarios (where objects with the same priority are required to dequeued in the order they were enqueued).
	/// <para>The queue is implemented as a binary heap in a list. The top of the queue is the node with the highest key,
	/// and among nodes with equal keys the one that was enqueued first.</para>
	/// <para>It is also a good choice if you will need the Clear() method often, for example if creating a new queue is not an option due to the large amount of GC allocations.</para>
	/// </summary>
	/// <typeparam name="TKey">Custom Key, provide a Comparer or a default comparer will be used</typeparam>
	/// <typeparam name="TValue">Your value</typeparam>
	public class PriorityQueue<TKey, TValue>
	{
		/// <summary>
		/// Represents a single entry in the queue
		/// </summary>
		public class Node
		{
			/// <summary>
			/// Mutable only through the Key setter, which re-positions the node in the heap after
			/// each change.
			/// </summary>
			private TKey _key;
			/// <summary>
			/// Item-value to store in the node
			/// </summary>
			private readonly TValue _value;
			/// <summary>
			/// The queue that the node is stored in, or null if it is not in the queue
			/// </summary>
			private PriorityQueue<TKey, TValue> _priorityQueue;

			/// <summary>
			/// The index of the node in the binary heap
			/// </summary>
			internal int _index;

			/// <summary>
			/// The insertion-order that this object was enqueued in. Used to order nodes with equal keys.
			/// </summary>
			internal ulong _insertionOrder;

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="priority">Item-priority to associate the value with</param>
			/// <param name="value">Item to store in the node</param>
			/// <param name="priorityQueue">The queue that the node is stored in</param>
			/// <param name="insertionOrder">The insertion order (used to order nodes with equal keys)</param>
			internal Node(TKey priority, TValue value, PriorityQueue<TKey, TValue> priorityQueue, ulong insertionOrder)
			{
				_key = priority;
				_priorityQueue = priorityQueue;
				_value = value;
				_insertionOrder = insertionOrder;
			}

			/// <summary>
			/// Item-priority to associate the value with
			/// </summary>
			public TKey Key
			{
				get { return _key; }
				set
				{
					if (_priorityQueue == null)
						throw new InvalidOperationException("PriorityQueue node is in an invalid state (dequeued)");
						
					// The old key is kept so UpdatePriority can tell whether the node must move
					// up, move down or stay put.
					var oldPriority = _key;
					_key = value;

					_priorityQueue.UpdatePriority(oldPriority, this);
				}
			}

			/// <summary>
			/// Item to store in the node
			/// </summary>
			public TValue Value => _value;

			/// <summary>
			/// Remove this node from its parent PriorityQueue, if it is still present in one
			/// </summary>
			public void Delete()
			{
				// After Dequeue or Delete the queue reference is null, so calling Delete again
				// throws here rather than removing a different node.
				_priorityQueue.Delete(this);
			}

			/// <summary>
			/// Represent entry as a string, for debugging purposes.
			/// </summary>
			public override string ToString()
			{
				return _key + " - " + _value + " - " + _insertionOrder + " - " + _index;
			}

			/// <summary>
			/// Mark the entry as dequeued.
			/// </summary>
			internal void Invalidate()
			{
				// Only the queue reference is cleared; the Key setter checks it, so a removed node
				// can no longer disturb the heap.
				_priorityQueue = null;
			}
		}

		/// <summary>
		/// Default custom comparer
		/// </summary>
		private readonly IComparer<TKey> _comparer;

		/// <summary>
		/// The insertion-count of the queue. Incremented every time a node is Enqueued, and should never decrease outside of Clear()
		/// </summary>
		private ulong _insertionCount;

		/// <summary>
		/// The list that holds the nodes, arranged as a binary heap.
		/// </summary>
		private List<Node> _list = new List<Node>();

		/// <summary>
		/// Constructor that uses the default comparer for the given type.
		/// </summary>
		public PriorityQueue()
		{
			_comparer = Comparer<TKey>.Default;
		}

		/// <summary>
		/// Constructor that uses a custom comparer for nodes.
		/// </summary>
		/// <param name="comparer">The comparer to use</param>
		public PriorityQueue(IComparer<TKey> comparer)
		{
			_comparer = comparer;
		}

		/// <summary>
		/// Number of items in the queue
		/// </summary>
		public int Count => _list.Count;

		/// <summary>
		/// Clear the queue. Keeps all allocated space
		/// </summary>
		public void Clear()
		{
			_list.Clear();
			// Restarting the counter is fine because no nodes remain to compare against the new
			// insertion orders.
			_insertionCount = 0;
		}

		/// <summary>
		/// Add an item to the queue.
		/// </summary>
		/// <param name="key">Item-value to associate the value with</param>
		/// <param name="value">Item to store in the node</param>
		public Node Enqueue(TKey key, TValue value)
		{
			// Incremented before use, so the first node gets order 1 and orders stay unique and
			// increasing until Clear.
			_insertionCount++;
			var lastNode = new Node(key, value, this, _insertionCount);
			_list.Add(lastNode);
			// The new item is at the end; swap it with its parent while it compares higher than its parent
			var nodeIndex = Count - 1;
			lastNode._index = nodeIndex;
			BubbleUp(nodeIndex);

			return lastNode;
		}

		/// <summary>
		/// Extract the top node (the one with the highest key) from the queue and return its value.
		/// </summary>
		/// <returns>The value of the dequeued node</returns>
		public TValue Dequeue()
		{
			// Checked first, because _list[0] on an empty list would throw a less specific
			// exception.
			if (Count <= 0)
				throw new Exception("Queue is empty");

			var firstNode = _list[0];
			var returnItem = firstNode.Value;
			// Moving the last node to the root and then removing the tail keeps the list
			// contiguous; with a single node it is copied onto itself and then removed.
			Set(0, _list[Count - 1]);
			_list.RemoveAt(Count - 1);
			// Heapify counts the list after the removal, so it never visits the removed tail slot.
			Heapify(0);

			// Invalidated after the heap is restored, so a later Key or Delete call on the
			// returned node cannot change this queue.
			firstNode.Invalidate();
			return returnItem;
		}
		/// <summary>
		/// The top item (the one with the highest key) of the queue, without removing it.
		/// </summary>
		/// <returns>The first item</returns>
		public TValue First
		{
			get
			{
				if (Count <= 0)
					throw new Exception("Queue is empty");
				return _list[0].Value;
			}
		}

		/// <summary>
		/// Returns the node rather than the value, so the caller can change its key or delete it in
		/// place.
		/// </summary>
		public Node FirstNode
		{
			get
			{
				if (Count <= 0)
					throw new Exception("Queue is empty");
				return _list[0];
			}
		}

		/// <summary>
		/// Return a shallow-copy of the queue
		/// </summary>
		/// <returns>A shallow copy of the queue</returns>
		public PriorityQueue<TKey, TValue> Clone()
		{
			// The clone shares the comparer and carries on the insertion counter, so nodes
			// enqueued later still sort after the copied ones with equal keys.
			var clone = new PriorityQueue<TKey, TValue>(_comparer);
			clone._insertionCount = _insertionCount;
			clone._list = new List<Node>(_list.Capacity);
			for (var i = 0; i < _list.Count; i++)
			{
				var otherNode = _list[i];
				// New nodes are built so that changing a key in the clone never re-positions nodes
				// in this queue; the values themselves are shared.
				var node = new Node(otherNode.Key, otherNode.Value, clone, otherNode._insertionOrder) { _index = otherNode._index };
				clone._list.Add(node);
			}

			return clone;
		}

		/// <summary>
		/// Return the contents of the queue as an array.
		/// </summary>
		/// <param name="highestFirst">Order array so that highest first</param>
		/// <returns>All the nodes in the queue</returns>
		public TValue[] ToArray(bool highestFirst)
		{
			var nodes = ToNodeArray(highestFirst);

			var arr = new TValue[nodes.Length];
			for (var i = 0; i < nodes.Length; i++)
			{
				arr[i] = nodes[i].Value;
			}
			return arr;
		}
		/// <summary>
		/// Return the contents of the queue as an array.
		/// </summary>
		/// <param name="highestFirst">Order array so that highest first</param>
		/// <returns>All the nodes in the queue</returns>
		public Node[] ToNodeArray(bool highestFirst)
		{
			var nodes = new Node[_list.Count];
			for (var i = 0; i < _list.Count; i++)
				nodes[i] = _list[i];

			// Array.Sort with Compare gives ascending priority, where ties are ordered newest
			// first; reversing gives highest key first, oldest first among equal keys.
			Array.Sort(nodes, Compare);
			if (highestFirst)
				Array.Reverse(nodes);

			return nodes;
		}

		/// <summary>
		/// Finds the first node with key beyond the input key in the queue. Identifies the node that is the closest node
		/// after the input key.
		/// </summary>
		/// <param name="key">The custom key to search for</param>
		/// <returns>The closest node after the search key, or null if it can not be found</returns>
		public Node FindFirstNodeAfter(TKey key)
		{
			Node best = null;
			if (_list.Count == 0)
				return best;
			FindFirstNodeAfter(key, 0, ref best);
			return best;
		}
		private void FindFirstNodeAfter(TKey key, int i, ref Node best)
		{
			// A node whose key is below the search key ends its branch, because heap order means
			// every descendant is no higher. Among such nodes the highest by Compare is kept.
			if (_comparer.Compare(_list[i].Key, key) < 0)
			{
				if (best == null || Compare(_list[i], best) > 0)
				{
					best = _list[i];
				}
			}
			else
			{
				// A node at or above the search key is skipped, and both children are searched
				// because either subtree may hold a lower key.
				var count = _list.Count;
				var left = Left(i);
				var right = Right(i);
				if (left < count)
					FindFirstNodeAfter(key, left, ref best);
				if (right < count)
					FindFirstNodeAfter(key, Right(i), ref best);
			}
		}

		/// <summary>
		/// This method must be called on a node every time its key changes
		/// </summary>
		/// <param name="oldPriority">The old set key for the node</param>
		/// <param name="node">The node who is updated</param>
		internal void UpdatePriority(TKey oldPriority, Node node)
		{
			// Checks that the stored index still points to this node, which catches a node that
			// belongs to another queue or has been removed.
			if (!ReferenceEquals(node, _list[node._index]))
				throw new ArgumentException("Node is not in the queue", nameof(node));
			// Equal keys leave the node where it is, and the insertion order also stays the same,
			// so its position is still valid.
			var cmpResult = _comparer.Compare(node.Key, oldPriority);

			if (cmpResult > 0)
			{
				// The node's key increased, so it may need to move up in the queue
				BubbleUp(node._index);
			}
			else if (cmpResult < 0)
			{
				// The node's key decreased, so it may need to move down in the queue
				Heapify(node._index);
			}

		}

		/// <summary>
		/// Removes an arbitrary node from the queue
		/// </summary>
		/// <param name="node">The node to remove. Must exist in the queue or an exception might be thrown</param>
		private void Delete(Node node)
		{
			if (!ReferenceEquals(node, _list[node._index]))
				throw new ArgumentException("Node is not in the queue", nameof(node));

			// Swap the node with the last node
			var nodeIndex = node._index;
			// The last slot is only copied when the deleted node is not already the last one, so
			// removing the tail never writes into a slot it is about to drop.
			if (nodeIndex < Count - 1)
			{
				Set(nodeIndex, _list[Count - 1]);
			}
			_list.RemoveAt(Count - 1);
			// The node moved up from the tail may belong above its new parent or below its
			// children, so an upward and a downward pass are both done.
			if (nodeIndex < Count)
				BubbleUp(nodeIndex);
			Heapify(nodeIndex);

			node.Invalidate();
		}

		/// <summary>
		/// Compare to node for priority
		/// </summary>
		/// <param name="first">First</param>
		/// <param name="last">Second</param>
		/// <returns>As required by IComparer<TKey></returns>
		private int Compare(Node first, Node last)
		{
			var c = _comparer.Compare(first.Key, last.Key);
			if (c == 0)
			{
				// If the keys are equal, order matters.
				// The one with the lower insertion-order is preferred.
				c = -first._insertionOrder.CompareTo(last._insertionOrder);
			}

			return c;
		}

		/// <summary>
		/// Sets a node at a particular index and updates the node's _index value
		/// </summary>
		/// <param name="i">The index to place the node</param>
		/// <param name="node">The node to place</param>
		private void Set(int i, Node node)
		{
			_list[i] = node;
			// Every move goes through Set so that each node's _index matches its slot, which
			// UpdatePriority and Delete rely on.
			node._index = i;
		}

		private void BubbleUp(int i)
		{
			var node = _list[i];
			// The node is held aside and parents are shifted down into the hole, so it is written
			// only once at the end. The strict < stops at an equal parent, which keeps earlier
			// insertions above.
			for (var parentIndex = Parent(i); i > 0 && Compare(_list[parentIndex], node) < 0; parentIndex = Parent(i))
			{
				Set(i, _list[parentIndex]);
				i = parentIndex;
			}

			Set(i, node);
		}

		private void Heapify(int i)
		{
			// Count is read once; callers have already removed any trailing slot before calling
			// this.
			var count = Count;
			while (true)
			{
				var left = Left(i);
				var right = Right(i);


				var largest = i;
				if (left < count && Compare(_list[left], _list[largest]) > 0)
					largest = left;
				if (right < count && Compare(_list[right], _list[largest]) > 0)
					largest = right;
				if (largest == i)
					return;
				// Move the current node down and the largest child up
				var temp = _list[i];
				Set(i, _list[largest]);
				Set(largest, temp);
				i = largest;
			}
		}

		/// <summary>
		/// Utility function - returns the index of the parent of the node at the given index
		/// </summary>
		/// <param name="i">Index to get the parent index of</param>
		/// <returns>Index of the parent of the node at the index {i}</returns>
		private static int Parent(int i)
		{
			// With a root at 0, children of i are 2i+1 and 2i+2, so for example i=5 and i=6 both
			// map to parent 2.
			return (i - 1) / 2;
		}

		/// <summary>
		/// Utility function - returns the index of the left child of the node at the given index
		/// </summary>
		/// <param name="i">Index to get the left-child index of</param>
		/// <returns>Index of the left child of the node at the index {i}</returns>
		private static int Left(int i)
		{
			return (i << 1) + 1;
		}

		/// <summary>
		/// Utility function - returns the index of the right child of the node at the given index
		/// </summary>
		/// <param name="i">Index to get the right-child index of</param>
		/// <returns>Index of the right child of the node at the index {i}</returns>
		private static int Right(int i)
		{
			return (i << 1) + 2;
		}
	}
}
