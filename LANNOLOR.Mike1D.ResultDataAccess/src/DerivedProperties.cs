/*
 * Builds lookup caches from a result data set: the distinct structure types, a map from each
 * structure type to the grid points carrying it, and the quantity list. Generate clears and
 * refills all three caches on each call, so the lookups return nothing until it has run. Reaches
 * are walked in order, and each grid point that is a structure grid point adds its structures'
 * types.
 */
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    internal class DerivedProperties
    {
        private readonly IQuantities _quantities = new Quantities();
        private readonly Liststrings _structureTypes = new Liststrings();
        private readonly Dictionary<string, IRes1DGridPoints> _structureTypeToGridPointsDict = new Dictionary<string, IRes1DGridPoints>();

        public IQuantities Quantities => _quantities;

        public Liststrings StructureTypes => _structureTypes;

        public IRes1DGridPoints GridPointsWithStructure(string structureType)
        {
            // test if key is defined in dictionary
            _structureTypeToGridPointsDict.TryGetValue(structureType, out var gridPoints);
            // For a type that no grid point carries, TryGetValue leaves gridPoints at its default,
            // so null is returned rather than an empty collection.
            return gridPoints;
        }

        public void Generate(ResultData resultData)
        {
            //
            // Run through all gridpoints of all reach pipes and generate cache of structure type to
            // gridpoints with structures of that type.
            _structureTypes.Clear();
            _structureTypeToGridPointsDict.Clear();
            foreach (var reach in resultData.Reaches)
            {
                foreach (var gp in reach.GridPoints)
                {
                    if (gp is IRes1DStructureGridPoint structureGridPoint)
                    {
                        foreach (var s in structureGridPoint.Structures)
                        {
                            var structureType = s.Type;
                            // Checking the list first keeps each type once, in the order it is
                            // first met.
                            if (!_structureTypes.Contains(structureType)) _structureTypes.Add(structureType);
                            if (_structureTypeToGridPointsDict.ContainsKey(structureType))
                            {
                                // A grid point with two structures of the same type is stored only
                                // once for that type.
                                if (!_structureTypeToGridPointsDict[structureType].Contains(gp))
                                    _structureTypeToGridPointsDict[structureType].Add(gp);
                            }
                            else
                            {
                                _structureTypeToGridPointsDict.Add(structureType,new Res1DGridPoints() { gp });
                            }
                        }
                    }
                }
            }

            //
            // Run through all data sets on all gridpoints within the resultdata and cache
            // all quantities.
            _quantities.Clear();
            resultData.Quantities(false, _quantities);
        }
    }
}
