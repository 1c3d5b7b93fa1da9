/*
 * Reads a vector of doubles at a time, returning an array or filling a caller-supplied one.
 */
using System;

namespace LANNOLOR.Mike1D.Generic
{
   public interface IDoubleTimeVectorGetter
   {
      double[] GetValues(DateTime time);
      void GetValues(DateTime time, double[] res);
   }
}
