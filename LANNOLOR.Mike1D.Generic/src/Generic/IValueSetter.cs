/*
 * Generic contract accepting one value of type T with no further arguments.
 */
namespace LANNOLOR.Mike1D.Generic
{
   public interface IValueSetter<T>
   {
      void SetValue(T val);
   }
}
