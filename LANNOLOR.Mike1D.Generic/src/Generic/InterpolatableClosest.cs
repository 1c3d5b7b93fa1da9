/*
 * Picks the nearer of two values instead of blending them: ratios below 0.5 give aValue, and 0.5
 * or above give bValue.
 */
namespace LANNOLOR.Mike1D.Generic
{
    public class InterpolatableClosest<T> : IInterpolatable<T>
    {
        public bool CanInterpolate(double bRatio, T aValue, T bValue)
        {
            return true;
        }

        public T Interpolate(double bRatio, T aValue, T bValue)
        {
            return bRatio < 0.5 ? aValue : bValue;
        }
    }
}
