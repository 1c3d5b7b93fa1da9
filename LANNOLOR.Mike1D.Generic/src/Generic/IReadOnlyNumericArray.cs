/*
 * Counted array of doubles that can be read by index, with no setter.
 */
namespace LANNOLOR.Mike1D.Generic
{
   public interface IReadOnlyNumericArray
   {
      int Count { get; }
      double GetValue( int index );
   }
}
