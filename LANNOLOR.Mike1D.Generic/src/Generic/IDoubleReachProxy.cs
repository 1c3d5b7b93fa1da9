/*
 * Hands out a vector getter and a get-set accessor per quantity index, each also returning an
 * index list through its out parameter.
 */
namespace LANNOLOR.Mike1D.Generic
{
   public interface IDoubleReachProxy
      : IQuantityProxy
   {
      IVectorGetter<double> ValueGetter(int quantityIndex, out int[] indexList);
      IDoubleVectorGetSet ValueSetter(int quantityIndex, out int[] indexList);
   }
}
