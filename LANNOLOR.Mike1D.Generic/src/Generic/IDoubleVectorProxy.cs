/*
 * Quantity proxy giving an element vector getter and a get-set accessor per quantity index.
 */
namespace LANNOLOR.Mike1D.Generic
{
   public interface IDoubleVectorProxy
      : IQuantityProxy
   {
      IVectorGetter<double> ValueGetter(int quantityIndex); 
      
      IDoubleVectorGetSet ValueSetter(int quantityIndex);
   }
}
