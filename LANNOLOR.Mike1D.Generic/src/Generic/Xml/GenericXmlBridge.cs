using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace LANNOLOR.Mike1D.Generic.Xml
{
  /// <summary>
  /// Writes and reads an object of type <typeparamref name="T"/> as an xml file with the data
  /// contract serializer. The data contract types of the assemblies of <typeparamref name="T"/> are known
  /// types, and a <see cref="Surrogate"/> can replace types while (de)serializing.
  /// </summary>
  public class GenericXmlBridge<T> where T : class
  {
    protected FilePath _filePath;

    /// <summary>
    /// The xml file
    /// </summary>
    public virtual FilePath FilePath
    {
      get { return _filePath; }
      set { _filePath = value; }
    }

    /// <summary>
    /// Surrogate used while serializing, may be null
    /// </summary>
    public IDataContractSurrogate Surrogate { get; set; }

    private DataContractSerializer CreateSerializer()
    {
      IList<Type> knownTypes = new KnownTypes(typeof(T)).List;
      return new DataContractSerializer(typeof(T), knownTypes, int.MaxValue, false, true, Surrogate);
    }

    /// <summary>
    /// Write <paramref name="data"/> to <see cref="FilePath"/>
    /// </summary>
    public void Write(T data)
    {
      var settings = new XmlWriterSettings { Indent = true };
      using (XmlWriter writer = XmlWriter.Create(FilePath.FullFilePath, settings))
        CreateSerializer().WriteObject(writer, data);
    }

    /// <summary>
    /// Read the object from <see cref="FilePath"/>
    /// </summary>
    public T Read()
    {
      using (var stream = new FileStream(FilePath.FullFilePath, FileMode.Open, FileAccess.Read))
      using (XmlReader reader = XmlReader.Create(stream))
        return (T)CreateSerializer().ReadObject(reader);
    }
  }

  /// <summary>
  /// Data contract surrogate handing each type on to the registered <see cref="ISerializerSurrogateHandler"/>s;
  /// the first handler that answers (not null) is used.
  /// </summary>
  public class SerializerSurrogate : IDataContractSurrogate
  {
    private readonly List<ISerializerSurrogateHandler> _handlers = new List<ISerializerSurrogateHandler>();

    public void RegisterSurrogateHandler(ISerializerSurrogateHandler handler)
    {
      _handlers.Add(handler);
    }

    public Type GetDataContractType(Type type)
    {
      foreach (ISerializerSurrogateHandler handler in _handlers)
      {
        Type surrogateType = handler.GetDataContractType(type);
        if (surrogateType != null)
          return surrogateType;
      }
      return type;
    }

    public object GetObjectToSerialize(object obj, Type targetType)
    {
      foreach (ISerializerSurrogateHandler handler in _handlers)
      {
        object surrogate = handler.GetObjectToSerialize(obj, targetType);
        if (surrogate != null)
          return surrogate;
      }
      return obj;
    }

    public object GetDeserializedObject(object obj, Type targetType)
    {
      foreach (ISerializerSurrogateHandler handler in _handlers)
      {
        object original = handler.GetDeserializedObject(obj, targetType);
        if (original != null)
          return original;
      }
      return obj;
    }

    public object GetCustomDataToExport(System.Reflection.MemberInfo memberInfo, Type dataContractType) { return null; }

    public object GetCustomDataToExport(Type clrType, Type dataContractType) { return null; }

    public void GetKnownCustomDataTypes(System.Collections.ObjectModel.Collection<Type> customDataTypes) { }

    public Type GetReferencedTypeOnImport(string typeName, string typeNamespace, object customData) { return null; }

    public System.CodeDom.CodeTypeDeclaration ProcessImportedType(System.CodeDom.CodeTypeDeclaration typeDeclaration, System.CodeDom.CodeCompileUnit compileUnit) { return typeDeclaration; }
  }

  /// <summary>
  /// Surrogate of a <see cref="Generic.FilePath"/>: the path, relative to the base path where possible
  /// </summary>
  [DataContract(Namespace = "LANNOLOR.Mike1D")]
  public class SerializerFilePathSurrogate
  {
    [DataMember(Name = "Path")]
    public string Path;
  }

  /// <summary>
  /// Writes file paths relative to the directory of <see cref="BasePath"/>, and sets
  /// <see cref="BasePath"/> as base of the file paths read.
  /// </summary>
  public class SerializerFilePathHandler : ISerializerSurrogateHandler
  {
    public SerializerFilePathHandler(FilePath basePath)
    {
      BasePath = basePath;
    }

    public FilePath BasePath { get; set; }

    public Type GetDataContractType(Type type)
    {
      return type == typeof(FilePath) ? typeof(SerializerFilePathSurrogate) : null;
    }

    public object GetObjectToSerialize(object obj, Type targetType)
    {
      var filePath = obj as FilePath;
      if (filePath == null || targetType != typeof(SerializerFilePathSurrogate))
        return null;
      string path = filePath.Path;
      if (BasePath != null && filePath.HasPath && System.IO.Path.IsPathRooted(path))
      {
        string baseDirectory = BasePath.FullDirectoryName.TrimEnd('/', '\\') + System.IO.Path.DirectorySeparatorChar;
        if (path.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase))
          path = path.Substring(baseDirectory.Length);
      }
      return new SerializerFilePathSurrogate { Path = path };
    }

    public object GetDeserializedObject(object obj, Type targetType)
    {
      var surrogate = obj as SerializerFilePathSurrogate;
      if (surrogate == null)
        return null;
      return new FilePath(surrogate.Path, BasePath);
    }
  }

  /// <summary>
  /// Surrogate of a double array: the values in one string
  /// </summary>
  [DataContract(Namespace = "LANNOLOR.Mike1D")]
  public class SerializerDoubleArraySurrogate
  {
    [DataMember(Name = "Values")]
    public string Values;
  }

  /// <summary>
  /// Writes double arrays as one string of values separated by spaces (round-trip format).
  /// </summary>
  public class SerializerDoubleArrayHandler : ISerializerSurrogateHandler
  {
    public Type GetDataContractType(Type type)
    {
      return type == typeof(double[]) ? typeof(SerializerDoubleArraySurrogate) : null;
    }

    public object GetObjectToSerialize(object obj, Type targetType)
    {
      var values = obj as double[];
      if (values == null || targetType != typeof(SerializerDoubleArraySurrogate))
        return null;
      var strings = new string[values.Length];
      for (int i = 0; i < values.Length; i++)
        strings[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
      return new SerializerDoubleArraySurrogate { Values = string.Join(" ", strings) };
    }

    public object GetDeserializedObject(object obj, Type targetType)
    {
      var surrogate = obj as SerializerDoubleArraySurrogate;
      if (surrogate == null)
        return null;
      if (string.IsNullOrEmpty(surrogate.Values))
        return new double[0];
      string[] strings = surrogate.Values.Split(' ');
      var values = new double[strings.Length];
      for (int i = 0; i < strings.Length; i++)
        values[i] = double.Parse(strings[i], CultureInfo.InvariantCulture);
      return values;
    }
  }
}
