/*
 * Contract for writing one double value with no further arguments.
 */
namespace LANNOLOR.Mike1D.Generic
{
   public interface IDoubleSetter
   {
      void SetValue(double val);
   }
}
