/*
 * Counted array of doubles that can be read and written by index.
 */
namespace LANNOLOR.Mike1D.Generic
{
   public interface INumericArray
   {
      int Count { get; }
      double GetValue(int index);
      void SetValue(int index, double value);
   }
}
