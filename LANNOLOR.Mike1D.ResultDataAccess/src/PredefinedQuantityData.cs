/*
 * Maps each long-term-statistics quantity to the settings used to build it: a label, a base
 * quantity, an aggregation kind and a calculator type. The table class fills itself in its
 * constructor, the properties class holds one entry's settings, and the static holder exposes one
 * shared instance that callers look entries up in.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.ResultDataAccess;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public class PredefinedQuantityTableLTS : Dictionary<PredefinedQuantityLTS, PredefinedQuantityLTSProperties>
    {
        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so each
        /// PredefinedQuantityLTS value may be added only once here; the constructor adds eight
        /// distinct keys.
        /// </summary>
        public PredefinedQuantityTableLTS()
            : base()
        {
            // Fixed integrals
              this.Add(
                  PredefinedQuantityLTS.TotalOutflow,
                  new PredefinedQuantityLTSProperties("Total outflow", PredefinedQuantity.CatchmentDischarge, PredefinedQuantityAD.Integral, LTSCalculatorTypes.Total));
              this.Add(
                  PredefinedQuantityLTS.TotalEmission,
                  new PredefinedQuantityLTSProperties("Total emission", PredefinedQuantity.CatchmentDischarge, PredefinedQuantityAD.Integral, LTSCalculatorTypes.Total));
              this.Add(
                  PredefinedQuantityLTS.OutletsOutflow,
                  new PredefinedQuantityLTSProperties("Outlets", PredefinedQuantity.CatchmentDischarge, PredefinedQuantityAD.Integral, LTSCalculatorTypes.Total));
              this.Add(
                  PredefinedQuantityLTS.PumpsOutflow,
                  new PredefinedQuantityLTSProperties("Pumps", PredefinedQuantity.CatchmentDischarge, PredefinedQuantityAD.Integral, LTSCalculatorTypes.Total));
              this.Add(
                  PredefinedQuantityLTS.WeirsOutflow,
                  new PredefinedQuantityLTSProperties("Weirs", PredefinedQuantity.CatchmentDischarge, PredefinedQuantityAD.Integral, LTSCalculatorTypes.Total));
              this.Add(
                  PredefinedQuantityLTS.OrificesOutflow,
                  new PredefinedQuantityLTSProperties("Orifices", PredefinedQuantity.CatchmentDischarge, PredefinedQuantityAD.Integral, LTSCalculatorTypes.Total));
              this.Add(
                  PredefinedQuantityLTS.ValvesOutflow,
                  new PredefinedQuantityLTSProperties("Valves", PredefinedQuantity.CatchmentDischarge, PredefinedQuantityAD.Integral, LTSCalculatorTypes.Total));
               // Spilling nodes is the only entry built on Discharge with MaxOverBranches; the
               // other seven use CatchmentDischarge with Integral, and all eight use the Total
               // calculator.
               this.Add(
                  PredefinedQuantityLTS.SpillOutflow,
                  new PredefinedQuantityLTSProperties("Spilling nodes", PredefinedQuantity.Discharge, PredefinedQuantityAD.MaxOverBranches, LTSCalculatorTypes.Total));
             
        }
    }

    public class PredefinedQuantityLTSProperties
    {
        /// <summary>
        /// Will be added before the Quantity string
        /// </summary>
        public String Extra { get; set; }
        public PredefinedQuantity PredefinedQuantity { get; set; }
        public PredefinedQuantityAD PredefinedQuantityAD { get; set; }
        public LTSCalculatorTypes CalculatorType { get; set; }

        /// <summary>
        /// The defaults match the settings seven of the eight table entries use, so those entries
        /// need only their label; for example, new PredefinedQuantityLTSProperties("Pumps") gives
        /// the same settings as the Pumps entry.
        /// </summary>
        public PredefinedQuantityLTSProperties(String extra, PredefinedQuantity predefinedQuantity = PredefinedQuantity.CatchmentDischarge, PredefinedQuantityAD predefinedQuantityAD = PredefinedQuantityAD.Integral, LTSCalculatorTypes calculatorType = LTSCalculatorTypes.Total)
        {
            this.PredefinedQuantity = predefinedQuantity;
            this.PredefinedQuantityAD = predefinedQuantityAD;
            this.CalculatorType = calculatorType;
            this.Extra = extra;
            
        }
    }

    public static class PredefinedQuantityDataLTS
    {
        /// <summary>
        /// Created once when the static class is first used, so every caller reads the same
        /// dictionary and any entry added or changed through it is seen by all.
        /// </summary>
        public static PredefinedQuantityTableLTS Table = new PredefinedQuantityTableLTS();
    }
}
