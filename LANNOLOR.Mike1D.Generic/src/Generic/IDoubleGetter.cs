/*
 * Contract for reading one double value with no arguments.
 */
namespace LANNOLOR.Mike1D.Generic
{
   public interface IDoubleGetter
   {
      double GetValue();
   }
}
