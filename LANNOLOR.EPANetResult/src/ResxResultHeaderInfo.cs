/*
 * Sequential mirror of the multi-compartment header. Pointer_Of_NetworkNumber is pointer-sized, so
 * the offsets of the fields after it differ between 32-bit and 64-bit processes.
 */
using System;

namespace LANNOLOR.EPANetResult.EpanetResultWrapper
{
    /// <summary>
    /// Description of ResxResultHeaderInfo.
    /// </summary>
    public struct ResxResultHeaderInfo
    {
        public Int32 Magic_Number;
        public Int32 Version;
        public Int32 Number_NetworkElementType;
        public IntPtr Pointer_Of_NetworkNumber;
        public Int32 Flow_Units_Option;
        public Int32 Volume_Units_Option;
        public Int32 Reporting_Start_Time;
        public Int32 Reporting_Time_Step;
        public Int32 Simulation_Duration;
    }
}
