/*
 * Managed mirror of a fixed-size native header, used for marshalling. It has fifteen Int32 fields
 * followed by three 80-byte title buffers and two 260-byte file-name buffers, and the field order
 * alone fixes the memory layout.
 */
using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.EPANetResult.EpanetResultWrapper
{
    /// <summary>
    /// Description of EPANetResultHeaderInfo.
    /// </summary>
    public struct EPANetResultHeaderInfo
    {
        public Int32 Magic_Number;
        public Int32 Version;
        public Int32 Number_Nodes;
        public Int32 Number_Reservoirs_Tanks;
        public Int32 Number_Links;
        public Int32 Number_Pumps;
        public Int32 Number_Valves;
        
        public Int32 Water_Quality_Option;
        public Int32 Index_Node;
        public Int32 Flow_Units_Option;
        public Int32 Pressure_Units_Option;
        
        public Int32 Time_Statistics_Flag;
        public Int32 Reporting_Start_Time;
        public Int32 Reporting_Time_Step;
        public Int32 Simulation_Duration;
        
        /// <summary>
        /// ByValArray embeds the bytes inline; they stay raw and undecoded, and unused trailing
        /// bytes may hold padding.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=80)] 
        public byte[] Problem_Title1;
        
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=80)] 
        public byte[] Problem_Title2;
       
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=80)] 
        public byte[] Problem_Title3;

        /// <summary>
        /// A length of 260 matches the Windows MAX_PATH limit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
        public byte[] Name_Input_File;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
        public byte[] Name_Report_File;
    }
}
