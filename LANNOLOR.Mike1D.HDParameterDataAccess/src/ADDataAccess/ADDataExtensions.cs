/*
 * Applies one extrapolation distance to the initial values of every component; with no components
 * nothing changes.
 */
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ADDataAccess
{
    public static class ADDataExtensions
    {
        public static void InitialValuesExtrapolationDistance(this ADComponentData adData, double extrapolationDistance)
        {
            foreach (var component in adData.Components)
            {
                component.InitialValues.ExtrapolationDistance = extrapolationDistance;
            }
        }
    }
}
