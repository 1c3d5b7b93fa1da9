/*
 * Loads assemblies by file path or display name and answers the runtime's assembly-resolve
 * requests from the ones it loaded, matching on full name. It also builds the version, culture and
 * public-key-token suffix of this assembly's long name, so short names can be qualified with it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace LANNOLOR.Mike1D.Generic
{
  public class AssemblyResolver
  {
    public List<Assembly> Assemblies;
    private static string _assemblyVersionString;

    public void AddAssembly(string assemblyName)
    {
      Assembly assembly = LoadAssembly(assemblyName);
      if (assembly != null)
      {
        if (Assemblies == null)
        {
          Assemblies = new List<Assembly>();
        }
        Assemblies.Add(assembly);
      }
      else
      {
        throw new FileNotFoundException("Could not load file or assembly: " + assemblyName);
      }
    }

    public static Assembly LoadAssembly(string assemblyName)
    {
      Assembly assembly;
      // Only names ending in ".dll" (case-sensitive) are loaded as files. A missing file gives
      // null, which AddAssembly turns into a FileNotFoundException. Any other name is passed to
      // Assembly.Load as a display name.
      if (assemblyName.EndsWith(".dll", false, CultureInfo.InvariantCulture))
      {
        if (File.Exists(assemblyName))
        {
          assembly = Assembly.LoadFrom(assemblyName);
        }
        else
        {
          return null;
        }
      }
      else
      {
        assembly = Assembly.Load(assemblyName);
      }
      return assembly;
    }

    public Assembly ResolveAssembly(object sender, ResolveEventArgs args)
    {
      foreach (Assembly assembly in Assemblies)
      {
        if (assembly.FullName == args.Name)
        {
          return assembly;
        }
      }
      return null;
    }

    public static string AssemblyVersionString
    {
      get
      {
        // Computed once and then cached in the static field for the whole process.
        if (string.IsNullOrEmpty(_assemblyVersionString))
        {
          Assembly assembly = typeof (AssemblyResolver).GetTypeInfo().Assembly;
          Version version = assembly.GetName().Version;
          string ver = $"{version.Major}.{version.Minor}.{version.Build}.{version.Revision}";
          byte[] publicKeyToken = assembly.GetName().GetPublicKeyToken();
          StringBuilder pkt = new StringBuilder();
          foreach (byte b in publicKeyToken)
            pkt.Append("0123456789abcdef"[(b / 16) & 15]).Append("0123456789abcdef"[b & 15]);
          _assemblyVersionString = $"Version={ver}, Culture={"neutral"}, PublicKeyToken={pkt}";
        }
        return _assemblyVersionString;
      }
    }

    public static string CreateAssemblyLongName(string shortName)
    {
      return shortName + ", " + AssemblyVersionString;
    }
  }
}
