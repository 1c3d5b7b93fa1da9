/*
 * Base for data-contract objects that carry a connection, a set of custom types and any unknown
 * serialized members; the extension data keeps those members so a read-then-write round trip does
 * not lose them.
 */
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
  [DataContract(Namespace = "LANNOLOR.Mike1D")]
  public abstract class AbstractDataAccess : IExtensibleDataObject
  {
    #region constructor

    protected AbstractDataAccess()
    {
    }
    #endregion

    protected IConnection _connection;
    public IConnection Connection
    {
      // Created on first get, so the getter never returns null.
      get { return _connection ?? (_connection = new Connection()); }
      set { _connection = value; }
    }

    private CustomTypes _customTypes = new CustomTypes();
    public CustomTypes CustomTypes
    {
      get { return _customTypes; }
      set { _customTypes = value; }
    }

    [OnDeserialized]
    internal void OnDeserializedMethod(StreamingContext context)
    {
      // The data contract serializer runs no constructors or field initializers, and custom types
      // are not a data member, so without this the field would be null after deserialization.
      _customTypes = new CustomTypes();
    }

    private ExtensionDataObject theData;

    public virtual ExtensionDataObject ExtensionData
    {
        get
        {
            return theData;
        }
        set
         {
                theData = value;
        }
    }
  }
}
