/*
 * Holds two private strings, a chemical name and its concentration units.
 */
using LANNOLOR.EPANetResult.EpanetResultWrapper;
using LANNOLOR.EPANetWrapper;

namespace LANNOLOR.EPANetResult.EpanetResultWrapper
{
    public struct ChemicalInfo
    { 
        string ChemicalName;
        string ChemicalConcentrationUnits;
    }
}
