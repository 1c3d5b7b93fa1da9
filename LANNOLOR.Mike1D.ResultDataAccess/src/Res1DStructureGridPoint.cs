/*
 * Grid point on a reach that carries a list of structures and whose point type is fixed to
 * StructurePoint. An older string view of the structure types is kept through a wrapper that maps
 * each structure to its Type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Collections;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [Guid("4229921A-A848-4bdc-A285-3A670DA9A94C")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Res1DStructureGridPoint : Res1DQGridPoint, IRes1DStructureGridPoint
    {
        private readonly Res1DStructures _structures;

        public Res1DStructureGridPoint()
        {
            // Setting the base field as well keeps any code that reads _pointType directly in line
            // with the overridden property.
            _pointType = GridPointTypes.StructurePoint;
            _structures = new Res1DStructures();
        }

        public override GridPointTypes PointType
        {
            get => GridPointTypes.StructurePoint;
            set
            {
                // Only StructurePoint is accepted; the value is not stored because the getter is
                // constant.
                if (value != GridPointTypes.StructurePoint)
                    throw new Mike1DException("GridPointType invalid for Res1DStructureGridPoint");
            }
        }

        public IRes1DStructures Structures => _structures;

        [Obsolete("Use Structure property instead")]
        public IListstrings StructureTypes => new ListStringWrapper(_structures, structure => structure.Type);

        // For obsolete StructureTypes property.
        private class ListStringWrapper : ListWrapper<IRes1DStructure, string>, IListstrings
        {
            public ListStringWrapper(IList<IRes1DStructure> list, Func<IRes1DStructure, string> keySelector) : base(list, keySelector)
            {
            }

            public string Find(Predicate<string> match)
            {
                // Returns the first type string that matches, or null when none does.
                foreach (var item in this)
                {
                    if (match(item))
                        return item;
                }
                return null;
            }
        }
    }
}
