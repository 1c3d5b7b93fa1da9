/*
 * Prepare is given the simulation start and end, and GetCheckpoint is then asked for the
 * checkpoint at a current time.
 */
using System;

namespace LANNOLOR.Mike1D.Generic
{
   public interface ITimeCheckPointSet
   {
      void Prepare( DateTime simulationStart, DateTime simulationEnd);
      DateTime GetCheckpoint( DateTime currentTime );
   }
}
