/*
 * Looks up the user unit for an EUM item through EUMWrapper, converting between the enums and the
 * int codes the wrapper uses.
 */
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
    public class UBGUnitProvider : IUnitProvider
    {
        public eumUnit GetUserUnit(eumItem item)
        {
            EUMWrapper.eumGetItemUserUnit((int) item, out var unit);
            return (eumUnit) unit;
        }

        /// <summary>
        /// The quantity id is ignored, so this returns the same unit as the overload that takes
        /// only the item.
        /// </summary>
        public eumUnit GetUserUnit(string quantityId, eumItem item)
        {
            EUMWrapper.eumGetItemUserUnit((int) item, out var unit);
            return (eumUnit) unit;
        }
    }
}
