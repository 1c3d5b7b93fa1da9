using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.Generic
{
	/// <summary>
	/// An interface of a collection of <see cref="LocationSpans"/>s 
	/// </summary>
	[Guid("54D543EB-B5B6-43b6-B2E0-F9EDBBCB4C73")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface ILocationSpans : IEnumerable<ILocationSpan>
	{
		/// <summary>
		/// Adds a locationSpan to the collection
		/// </summary>
		/// <param name="item">The locationSpan added</param>
		void Add(ILocationSpan item);

		/// <summary>
		/// Gets and Sets an <see cref="ILocationSpan"/> at a given index in the collection
		/// </summary>
		/// <param name="index">Index on which the <see cref="ILocationSpan"/> should be set or retrieved</param>
		ILocationSpan this[int index] { get; set; }

		/// <summary>
		/// The number of <see cref="ILocationSpan"/>s in the collection
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Finds the index of a <see cref="ILocationSpan"/> in the collection
		/// </summary>
		/// <param name="item">The wanted <see cref="ILocationSpan"/></param>
		/// <returns>The wanted index</returns>
		int IndexOf(ILocationSpan item);

		/// <summary>
		/// Finds a certain <see cref="ILocationSpan"/> in the collection
		/// </summary>
		/// <param name="match"> The delegate that defines the conditions of the element to search for</param>
		/// <returns>A locationSpan mathcing the criterea</returns>
		[ComVisible(false)]
		ILocationSpan Find(Predicate<ILocationSpan> match);

		/// <summary>
		/// Removes a <see cref="ILocationSpan"/> from the collection
		/// </summary>
		/// <param name="item">The <see cref="ILocationSpan"/> to be removed</param>
		/// <returns>True if removed succefully, false otherwise</returns>
		bool Remove(ILocationSpan item);


		/// <summary>
		/// Removes a <see cref="ILocationSpan"/> from the collection
		/// </summary>
		/// <param name="index">The index of the <see cref="ILocationSpan"/></param>
		void RemoveAt(int index);

		/// <summary>
		/// Removes all items from the collection
		/// </summary>
		void Clear();
	}
}
