using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
   /// <summary>
   /// Reach with its grid points and its geometry span.
   /// </summary>
   public interface INetworkReach
   {
      IReadOnlyList<INetworkGridPoint> GridPoints { get; }

      IXYZLocationSpan LocationSpan { get; }

      /// <summary>
      /// Maximum distance between grid points of the reach, negative if not defined
      /// </summary>
      double MaximumDx { get; }
   }
}
