/*
 * Combines two values of type T by a ratio, and CanInterpolate lets a caller test the pair before
 * calling Interpolate.
 */
namespace LANNOLOR.Mike1D.Generic
{
   public interface IInterpolatable<T>
   {
      bool CanInterpolate(double bRatio, T aValue, T bValue);
      T Interpolate(double bRatio, T aValue, T bValue);
   }
}
