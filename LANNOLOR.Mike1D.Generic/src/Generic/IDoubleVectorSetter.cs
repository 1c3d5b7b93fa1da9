/*
 * Contract for writing a double into the element at an integer index.
 */
namespace LANNOLOR.Mike1D.Generic
{
   public interface IDoubleVectorSetter
   {
      void SetValue(int index, double value);
   }
}
