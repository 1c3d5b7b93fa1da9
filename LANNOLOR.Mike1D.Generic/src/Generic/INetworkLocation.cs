/*
 * Describes a network point through a node id or an ILocation, with IsNodeBased as the flag
 * between them.
 */
using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.Generic
{
   [Guid( "069143B0-48CB-4903-B1A3-AF966DE901D1")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]	
	[ComVisible( true )]
   public interface INetworkLocation
   {
      bool IsNodeBased { get; }
      string NodeId { get; }

      ILocation Location { get; }
   }
}
