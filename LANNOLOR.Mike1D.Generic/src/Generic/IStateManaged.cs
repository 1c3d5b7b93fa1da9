/*
 * KeepCurrentState returns a string id that RestoreState and ClearState take later, so callers
 * must keep that id, while ClearAllStates takes no id.
 */
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.Generic
{
   [Guid( "BB7870A4-0F4D-44c6-8033-F4C0B68740CD")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]	
	[ComVisible(true)]
   public interface IStateManaged
   {
      string KeepCurrentState();
      void RestoreState( string stateID );
      void ClearState( string stateID );
      void ClearAllStates();
   }
}
