/*
 * Generic contract returning one value of type T with no arguments.
 */
namespace LANNOLOR.Mike1D.Generic
{
   public interface IValueGetter<T>
   {
      T GetValue();
   }
}
