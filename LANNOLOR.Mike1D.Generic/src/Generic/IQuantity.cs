/*
 * Defines a quantity by its id, description, EUM quantity and time-value type, with equality
 * against other quantities. IQuantities is a COM-visible collection of quantities, and
 * IQuantityProxy lists the quantities a component offers and the ones it accepts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
   [Guid("E4BB604A-A80D-457f-B0E8-EB9504DF8B19")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]	
	[ComVisible(true)]
   public interface IQuantity : IEquatable<IQuantity>
   {
      string Id { get; }

      string Description { get; }

      eumQuantity EumQuantity { get; }
      bool Equals(IQuantity other);
      TimeValueType TimeValueType { get; }
      /// <summary>
      /// Create is an instance member, so an existing quantity is needed to obtain one for a given
      /// EUM item, description and id.
      /// </summary>
      IQuantity Create(eumItem eum, string description, string id);
   }

	[InterfaceType(ComInterfaceType.InterfaceIsDual)]	
	[ComVisible(true)]
   public partial interface IQuantities : IEnumerable< IQuantity >
   {
      void Add(IQuantity item);
      new IQuantity this[int index] { get; set; }
      new int Count { get; }
      new int IndexOf(IQuantity item);
      bool Contains(IQuantity item);
      [ComVisible(false)]
      new IQuantity Find(Predicate<IQuantity> match);
      bool Remove(IQuantity item);
      new void RemoveAt(int index);
      new void Clear();
      IQuantity[] ToArray();
   }
     
   public interface IQuantityProxy
   {
      IList<IQuantity> Offers();
      IList<IQuantity> Accepts();
   }
}
