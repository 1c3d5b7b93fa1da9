/*
 * Plain value types that hold node, link and tank prolog data and pump energy results. The public
 * ones are filled from the native out parameters and pointers declared in EPANetResultDllAccess.
 */
using System;

namespace LANNOLOR.EPANetResult.EpanetResultWrapper
{
    /// <summary>
    /// Description of EPANetResultItems.
    /// </summary>
    public struct NodeItem
    {
        public string ID_String;
        public float Elevation;
    }

    public struct LinkItem
    {
        public string ID_String;
        /// <summary>
        /// These indices refer to node positions, so a value of 0 is the first node.
        /// </summary>
        public int Index_Head; // zero based.
        public int Index_Tail; // zero based.
        public int Type_Code;
        public float Length;
        public float Diameter;
    }

    public struct TankItem
    {
        public int Node_Index; // zero based
        public float Cross_Sectional_Area;
    }

    internal struct FileEpilogItem
    {
        private float Avg_bulk_reac;
        private float Avg_wall_reac;
        private float Avg_tank_reac;
        private float Avg_source_inflow;
        private int Number_Periods;
        private int Warning_Flag;
        private int Magic_Number;
    }

    public struct EnergyUse
    {
        public Int32 PumpsNumber;
        /// <summary>
        /// An unmanaged pointer to PumpsNumber consecutive pump records; it has to be read before
        /// the native handles are closed.
        /// </summary>
        public IntPtr PumpsEnegyStatistic;
        public float PeakDemandCost;
    }

    /// <summary>
    /// Its private fields give it the same sequence as PumpEnegyStatistic: one int followed by six
    /// floats.
    /// </summary>
    internal struct StEnergyUse
    {
        private int Id;
        private float Util;
        private float Effic;
        private float AkwMG;
        private float Akw;
        private float Peakkw;
        private float ACost;
    }

    /// <summary>
    /// The field order must stay int, then six floats, so one native record maps onto one instance.
    /// </summary>
    public struct PumpEnegyStatistic
    {
        public int Index;
        public float Utilization;
        public float AverageEfficiency;
        public float AverageKwMGal;
        public float AverageKw;
        public float PeakKw;
        public float AverageCostPerDay;
    }
}
