/*
 * Three placement choices numbered 0 to 2 in declaration order, so reordering them changes their
 * values.
 */
namespace LANNOLOR.Mike1D.Generic
{
   public enum LocationRelativeType
   {
      CenterOfFirstHSpan,

      InLocationSpan,

      FirstHGridPoint
   }
}
