/*
 * Converts Coords values to and from a struct of three float fields for data-contract
 * serialization. The handler maps the Coords type to the struct, builds the struct when writing
 * and builds a new Coords from it when reading. It returns null for every other type, target or
 * object.
 */
using System.Runtime.Serialization;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public struct SerializerCoordsSurrogate
    {
        [DataMember(Name = "X")]
        public float X;

        [DataMember(Name = "Y")]
        public float Y;

        [DataMember(Name = "Z")]
        public float Z;

        public SerializerCoordsSurrogate(Coords coords)
        {
            X = coords.X;
            Y = coords.Y;
            Z = coords.Z;
        }
    }

    internal class SerializerCoordsHandler : ISerializerSurrogateHandler
    {
        public System.Type GetDataContractType(System.Type type)
        {
            if (type == typeof (Coords))
                return typeof (SerializerCoordsSurrogate);
            return null;
        }

        public object GetObjectToSerialize(object obj, System.Type targetType)
        {
            // Checking the target type first means a Coords is only converted when the surrogate
            // was asked for.
            if (targetType != typeof(SerializerCoordsSurrogate))
                return null;

            // A null or non-Coords object falls through to null even when the target type matches.
            if (obj is Coords)
            {
                return new SerializerCoordsSurrogate((Coords)obj);
            }
            return null;
        }

        public object GetDeserializedObject(object obj, System.Type targetType)
        {
            if (targetType != typeof(SerializerCoordsSurrogate))
                return null;

            if (obj is SerializerCoordsSurrogate)
            {
                var coord =  (SerializerCoordsSurrogate)obj;
                // Each Coords read back is a new object holding the stored X, Y and Z values.
                return new Coords() {X = coord.X, Y = coord.Y, Z = coord.Z};
            }
            return null;
        }
    }
}
