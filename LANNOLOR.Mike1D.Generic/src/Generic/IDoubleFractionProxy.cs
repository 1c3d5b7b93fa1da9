/*
 * Adds to the double proxy a getter per quantity index that takes a double argument along with it.
 */
using System;

namespace LANNOLOR.Mike1D.Generic
{
   public interface IDoubleFractionProxy : IDoubleProxy
   {
      System.Func<double, double> ValueFractionGetter(int quantityIndex);
   }
}
