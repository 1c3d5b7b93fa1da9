/*
 * Holds the user types a model refers to, serialized as a list of assembly files plus
 * assembly-qualified type names. On write the names are computed from Types. On read they are only
 * stored, and LoadCustomTypes must be called to turn them back into Type objects, loading the
 * listed assemblies first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
  [DataContract(Namespace = "LANNOLOR.Mike1D")]
  public class CustomTypes
  {
    private List<string> _assemblyFiles = new List<string>();
    [DataMember(Name = "AssemblyFiles")]
    public List<string> AssemblyFiles
    {
      get { return _assemblyFiles; }
      set { _assemblyFiles = value; }
    }

    private List<Type> _types = new List<Type>();
    public List<Type> Types
    {
      get { return _types; }
      set { _types = value; }
    }

    private List<string> _typestrings = new List<string>();

    /// <summary>
    /// Returns null when there are no types, so an empty list is written as null; the setter fills
    /// only the stored names, not Types.
    /// </summary>
    [DataMember(Name = "TypeNames")]
    private List<string> __typestrings
    {
      get
      {
        if (_types == null || _types.Count == 0)
        {
          return null;
        }
        List<string> typeStrings = new List<string>(_types.Count);
        foreach (Type type in _types)
        {
          typeStrings.Add(type.AssemblyQualifiedName);
        }
        return typeStrings;
      }
      set
      {
        _typestrings = value;
      }
    }

    public void Add(Type type)
    {
      if (_types == null)
      {
        _types = new List<Type>();
      }
      _types.Add(type);
    }

    public void LoadCustomTypes(string basePath)
    {
      AssemblyResolver resolver = null;
      try
      {
        if (_assemblyFiles != null && _assemblyFiles.Count > 0)
        {
          resolver = new AssemblyResolver();
          for (int i = 0; i < _assemblyFiles.Count; i++)
          {
            string assemblyName = _assemblyFiles[i];
            if (assemblyName.EndsWith(".dll", false, System.Globalization.CultureInfo.InvariantCulture))
            {
              // Only ".dll" file names are taken relative to basePath; other names stay display
              // names.
              assemblyName = Path.Combine(basePath, assemblyName);
            }
            resolver.AddAssembly(assemblyName);
          }
          // The handler is attached only while the type names are resolved, and it is removed in
          // finally even when a load throws.
          AppDomain.CurrentDomain.AssemblyResolve += resolver.ResolveAssembly;
        }
        if (_typestrings == null)
        {
          _typestrings = new List<string>();
        }
        // Types is rebuilt from the stored names, so types added with Add since the last load are
        // dropped. The first name that fails to load aborts with TypeLoadException.
        _types = new List<Type>(_typestrings.Count);
        foreach (string typestring in _typestrings)
        {
          Type type = Type.GetType(typestring);
          if (type != null)
          {
            Types.Add(type);
            continue;
          }
          throw new TypeLoadException("Could not load custom type: " + typestring);
        }
      }
      finally
      {
        if (resolver != null)
        {
          AppDomain.CurrentDomain.AssemblyResolve -= resolver.ResolveAssembly;
        }
      }
    }
  }
}
