/*
 * A grid point on a reach, described only by its chainage.
 */
namespace LANNOLOR.Mike1D.Generic
{
   public interface INetworkGridPoint
   {
      double Chainage { get; }
   }
}
