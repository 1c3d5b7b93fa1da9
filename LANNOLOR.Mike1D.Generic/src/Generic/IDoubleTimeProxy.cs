/*
 * Supplies a time-dependent double getter by index, alongside the quantities listed by TimeOffers.
 */
using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
   public interface IDoubleTimeProxy
   {
      Func<DateTime, double> TimeValueGetter(int index);
      IList<IQuantity> TimeOffers();
   }
}
