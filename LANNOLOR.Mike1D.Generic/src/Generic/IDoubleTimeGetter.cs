/*
 * Contract for reading one double value at a given DateTime.
 */
using System;

namespace LANNOLOR.Mike1D.Generic
{
   public interface IDoubleTimeGetter
   {
      double GetValue(DateTime time);
   }
}
