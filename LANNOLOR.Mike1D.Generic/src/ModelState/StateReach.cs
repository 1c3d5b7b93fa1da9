/*
 * Identifies a reach in the model state by type and id, with its chainage positions.
 */
using System;

namespace LANNOLOR.Mike1D.ModelState
{
    public class StateReach
    {
        public StateReachType Type;
        public string Id;
        public double[] Chainages;
    }
}
