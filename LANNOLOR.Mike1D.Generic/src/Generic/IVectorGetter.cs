/*
 * Reads elements by index, counted by ElementCount, and the fraction variant adds a fractional
 * argument to each read.
 */
namespace LANNOLOR.Mike1D.Generic
{
   public interface IVectorGetter <T>
   {
      int ElementCount { get; }
      T GetValue(int index);
   }

   public interface IVectorFractionGetter<T> : IVectorGetter<T>
   {
      T GetValue(int index, double fraction);
   }
}
