/*
 * Contract for writing one double value together with a DateTime.
 */
using System;

namespace LANNOLOR.Mike1D.Generic
{
   public interface IDoubleTimeSetter
   {
      void SetValue(DateTime time, double val);
   }
}
