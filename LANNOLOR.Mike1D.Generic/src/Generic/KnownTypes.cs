/*
 * Builds the list lazily: the first read of List, including the read inside either AddType, runs
 * the assembly scan, and later reads reuse and extend that same list. Assigning List before any
 * read skips the scan, so only the assigned and added types are returned.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// Collects data contract types for serialization. These are taken from the assembly of the
    /// base type and from the LANNOLOR.Mike1D.* assemblies it references directly.
    /// </summary>
    public class KnownTypes
    {
        private Type _baseType;
        private IList<Type> _list;

        public IList<Type> List
        {
            set
            {
                _list = value;
            }

            get
            {
                if (_list == null)
                    generateList();
                return _list;
            }
        }

        public KnownTypes(Type t)
        {
            _baseType = t;
        }

        public void AddType(Type t)
        {
            List.Add(t);
        }

        public void AddType(Object o)
        {
            // Registers the runtime type of o rather than its declared type; a null o throws
            // NullReferenceException.
            List.Add(o.GetType());
        }

        private void generateList()
        {
            _list = new List<Type>();
            // Without a base type the list stays empty but non-null, so later reads do not retry
            // the scan.
            if (_baseType == null)
                return;

            Assembly assembly = Assembly.GetAssembly(_baseType);
            AssemblyName[] referencedAssemblies = assembly.GetReferencedAssemblies();

            IList<Assembly> assemblies = new List<Assembly>();
            assemblies.Add(assembly);
            foreach (AssemblyName an in referencedAssemblies)
            {
                // Names are tested by substring, so a reference qualifies wherever the prefix
                // appears in its name, unless the name also contains the Engine name.
                // Assembly.Load throws if a qualifying reference cannot be resolved.
                if (an.Name.Contains("LANNOLOR.Mike1D.") && ! an.Name.Contains("LANNOLOR.Mike1D.Engine"))
                {
                    Assembly dependentAssembly = Assembly.Load(an);
                    assemblies.Add(dependentAssembly);
                }
            }

            foreach (Assembly a in assemblies)
            {
                foreach (Type t in a.GetTypes())
                {
                    // Only concrete, non-generic types carrying either contract attribute are
                    // kept, and the else-if adds each visited type at most once.
                    if (!(t.IsAbstract))
                    {
                        if (!(t.IsGenericType))
                        {
                            MemberInfo memberInfo = t;
                            if (memberInfo.GetCustomAttributes(typeof(System.Runtime.Serialization.DataContractAttribute), true).Length > 0)
                            {
                                _list.Add(t);
                            }
                            else if (memberInfo.GetCustomAttributes(typeof(System.Runtime.Serialization.CollectionDataContractAttribute), true).Length>0)
                            {
                                _list.Add(t);
                            }
                        }
                    }
                }
            }
        }

    }
}
