/*
 * Hands out a getter and a setter delegate for the double quantity at each quantity index, on top
 * of the offered and accepted quantity lists.
 */
using System;

namespace LANNOLOR.Mike1D.Generic
{
   public interface IDoubleProxy : IQuantityProxy
   {
      Func<double> ValueGetter(int quantityIndex);
      Action<double> ValueSetter(int quantityIndex);
   }
}
