using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace LANNOLOR.Mike1D.Generic
{
   /// <summary>
   /// An interface of a collection of <see cref="ILocation"/>s 
   /// </summary>
   [Guid("90836934-71DB-4e86-B244-4CDB35F4F1DD")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
   [ComVisible(true)]
   public interface ILocations : IEnumerable<ILocation>, IList<ILocation>
	{
		/// <summary>
		/// Adds a location to the collection
		/// </summary>
		/// <param name="item">The location added</param>
		new void Add(ILocation item);

		/// <summary>
		/// Gets and Sets an <see cref="ILocation"/> at a given index in the collection
		/// </summary>
		/// <param name="index">Index on which the <see cref="ILocation"/> should be set or retrieved</param>
		new ILocation this[int index] { get; set; }

		/// <summary>
		/// The number of <see cref="ILocation"/>s in the collection
		/// </summary>
		new int Count { get; }

		/// <summary>
		/// Finds the index of a <see cref="ILocation"/> in the collection
		/// </summary>
		/// <param name="item">The wanted <see cref="ILocation"/></param>
		/// <returns>The wanted index</returns>
		new int IndexOf(ILocation item);

		/// <summary>
		/// Finds a certain <see cref="ILocation"/> in the collection
		/// </summary>
		/// <param name="match"> The delegate that defines the conditions of the element to search for</param>
		/// <returns>A location mathcing the criterea</returns>
		[ComVisible(false)]
		new ILocation Find(Predicate<ILocation> match);

		/// <summary>
		/// Removes a <see cref="ILocation"/> from the collection
		/// </summary>
		/// <param name="item">The <see cref="ILocation"/> to be removed</param>
		/// <returns>True if removed succefully, false otherwise</returns>
		new bool Remove(ILocation item);

		
		/// <summary>
		/// Removes a <see cref="ILocation"/> from the collection
		/// </summary>
		/// <param name="index">The index of the <see cref="ILocation"/></param>
		new void RemoveAt(int index);

		/// <summary>
		/// Removes all items from the collection
		/// </summary>
		new void Clear();
	}
}
