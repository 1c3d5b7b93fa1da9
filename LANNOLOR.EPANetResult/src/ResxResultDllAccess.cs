/*
 * Declares P/Invoke entry points for reading multi-compartment result files from the same native
 * DLL. The flow matches the EPANet reader: opening yields a file handle, reading the header yields
 * a header handle, the queries take those handles, and closing takes the header handle before the
 * file handle. Prolog queries take a PrologItemType to choose tanks or junctions, and this class
 * has no node elevation or link geometry calls.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

namespace LANNOLOR.EPANetResult.EpanetResultWrapper
{
    /// <summary>
    /// Description of ResxResultDllAccess.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static class ResxResultDllAccess
    {
        /// <summary>
        /// This names the same DLL as EPANetResultDllAccess, so both classes share one loaded
        /// module.
        /// </summary>
        private const string DLLPath = @"EPANetResultFile.dll";
        
        [DllImport(DLLPath, EntryPoint="resxResultFileOpen")]
        public static extern Int32 resxResultFileOpen(String pathname, out IntPtr fileHandleRtn);

        [DllImport(DLLPath, EntryPoint="resxResultFileReadHeader")]
        public static extern Int32 resxResultFileReadHeader(IntPtr fileHandle, Int32 includeDynamicPart, out IntPtr headerHandleRtn);

        [DllImport(DLLPath, EntryPoint="resxResultFileClose")]
        public static extern Int32 resxResultFileClose(IntPtr headerHandleRtn, IntPtr fileHandle);

        [DllImport(DLLPath, EntryPoint="getResxNoOfItems")]
        public static extern Int32 getResxNoOfItems(IntPtr resultHeaderHandle);

        /// <summary>
        /// Unlike getResultNumberOfPeriod, this variant takes the header handle.
        /// </summary>
        [DllImport(DLLPath, EntryPoint="getResxNumberOfPeriod")]
        public static extern Int32 getResxNumberOfPeriod(IntPtr resultHeaderHandle);

        [DllImport(DLLPath, EntryPoint="getResxNumberOfItemElements")]
        public static extern Int32 getResxNumberOfItemElements(IntPtr resultHeaderHandle, Int32 itemNo);

        [DllImport(DLLPath, EntryPoint="getResxReportingTimestep")]
        public static extern Int32 getResxReportingTimestep(IntPtr resultHeaderHandle);

        [DllImport(DLLPath, EntryPoint = "getResxReportingStartTime")]
        public static extern Int32 getResxReportingStartTime(IntPtr resultHeaderHandle);

        [DllImport(DLLPath, EntryPoint = "getResxSimulationDuration")]
        public static extern Int32 getResxSimulationDuration(IntPtr resultHeaderHandle);

        /// <summary>
        /// pItemValues must point to caller-allocated unmanaged memory that can hold everything the
        /// native call writes.
        /// </summary>
        [DllImport(DLLPath, EntryPoint = "getResxItemValues")]
        public static extern void getResxItemValues(IntPtr fileHandle, IntPtr headerHandle, Int32 itemNo, IntPtr pItemValues);

        [DllImport(DLLPath, EntryPoint = "getResxItemTimeStepValues")]
        public static extern Int32 getResxItemTimeStepValues(IntPtr fileHandle, IntPtr headerHandle, Int32 itemNo, Int32 indexOfTimeStep, IntPtr pItemValues);

        /// <summary>
        /// The enum is marshalled as its underlying int, so Undefined arrives as -1; the ID is
        /// returned as a pointer plus byteCount bytes.
        /// </summary>
        [DllImport(DLLPath, EntryPoint="resxResultFileGetPrologItem")]
        public static extern Int32 resxResultFileGetPrologItem(IntPtr headerHandle, PrologItemType itemType, Int32 indexOfNode, out IntPtr idRtn, out Int32 byteCount);

        [DllImport(DLLPath, EntryPoint="resxResultFileGetNoOfItem")]
        public static extern Int32 resxResultFileGetNoOfItem(IntPtr resultHeaderHandle, PrologItemType itemType);

        [DllImport(DLLPath, EntryPoint="getResxResultNumberToQuantityTypeIndex")]
        public static extern Int32 getResxResultNumberToQuantityTypeIndex(IntPtr resultHeaderHandle, Int32 itemNo);
    }
}
