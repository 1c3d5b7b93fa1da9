/*
 * A value of type T placed on a reach at a chainage or over a chainage span, carrying IsSpan and
 * DirectionPositive flags. The double variant redeclares the chainages and a read-only Value for
 * COM clients.
 */
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.Generic
{
   [Guid("2CDB5DBD-A7FA-4575-AA26-A4F3D1CCA328")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]	
	[ComVisible(true)]
   public interface IReachLocationValueDouble
      : IReachLocationValue<double>
   {
      double StartChainage { get; }
      double EndChainage { get; }
      double Value { get; }
   }
   public interface IReachLocationValue<T>
   {
      double StartChainage { get; }
      double EndChainage { get; }
      bool DirectionPositive { get; }
      T Value { get;set; }
      bool IsSpan { get; }
   }
}
