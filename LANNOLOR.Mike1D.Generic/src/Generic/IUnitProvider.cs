/*
 * Looks up the user unit for an EUM item, optionally for a quantity id as well.
 */
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
   public interface IUnitProvider
   {
      eumUnit GetUserUnit(eumItem item);
      eumUnit GetUserUnit(string quantityId, eumItem item);
   }
}
