/*
 * Maps types and objects to and from surrogate forms for data contract serialization and
 * deserialization.
 */
using System;

namespace LANNOLOR.Mike1D.Generic
{
   public interface ISerializerSurrogateHandler
   {
      Type GetDataContractType(Type type);

      object GetObjectToSerialize(object obj, Type targetType);

      object GetDeserializedObject(object obj, Type targetType);
   }
}
