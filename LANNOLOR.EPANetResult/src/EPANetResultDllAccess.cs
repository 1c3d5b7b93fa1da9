/*
 * Declares P/Invoke entry points into the native EPANetResultFile.dll for reading an EPANet binary
 * result file. A caller opens the file to get a file handle, reads the header with it to get a
 * header handle, queries counts, timing, prolog items and values through those opaque IntPtr
 * handles, and finally passes both back to epanetResultFileClose. The handles belong to the native
 * side, so each must stay valid and unchanged between open and close.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

namespace LANNOLOR.EPANetResult.EpanetResultWrapper
{
    /// <summary>
    /// Description of EPANetResultDllAccess.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static class EPANetResultDllAccess
    {
        /// <summary>
        /// The path is relative, so Windows resolves it through its normal DLL search order,
        /// starting with the application directory.
        /// </summary>
        private const string DLLPath = @"EPANetResultFile.dll";
        
        /// <summary>
        /// With no CharSet given, DllImport marshals pathname as an ANSI string; on success
        /// fileHandleRtn holds the handle every later call needs.
        /// </summary>
        [DllImport(DLLPath, EntryPoint="epanetResultFileOpen")]
        public static extern Int32 epanetResultFileOpen(String pathname, out IntPtr fileHandleRtn);

        /// <summary>
        /// includeDynamicPart is an Int32 flag rather than a bool, and the returned header handle
        /// is what the count and timing getters take.
        /// </summary>
        [DllImport(DLLPath, EntryPoint="epanetResultFileReadHeader")]
        public static extern Int32 epanetResultFileReadHeader(IntPtr fileHandle, Int32 includeDynamicPart, out IntPtr headerHandleRtn);

        /// <summary>
        /// The argument order is header handle first and file handle second, the reverse of how
        /// they are obtained.
        /// </summary>
        [DllImport(DLLPath, EntryPoint="epanetResultFileClose")]
        public static extern Int32 epanetResultFileClose(IntPtr headerHandleRtn, IntPtr fileHandle);

        [DllImport(DLLPath, EntryPoint="getNoOfItems")]
        public static extern Int32 getNoOfItems(IntPtr resultHeaderHandle);

        /// <summary>
        /// Unlike the other getters, this takes the file handle, not the header handle.
        /// </summary>
        [DllImport(DLLPath, EntryPoint="getResultNumberOfPeriod")]
        public static extern Int32 getResultNumberOfPeriod(IntPtr fileHandle);

        [DllImport(DLLPath, EntryPoint="getResultNumberOfItemElements")]
        public static extern Int32 getResultNumberOfItemElements(IntPtr resultHeaderHandle, Int32 itemNo);

        [DllImport(DLLPath, EntryPoint="getReportingTimestep")]
        public static extern Int32 getReportingTimestep(IntPtr resultHeaderHandle);

        [DllImport(DLLPath, EntryPoint = "getReportingStartTime")]
        public static extern Int32 getReportingStartTime(IntPtr resultHeaderHandle);

        [DllImport(DLLPath, EntryPoint = "getSimulationDuration")]
        public static extern Int32 getSimulationDuration(IntPtr resultHeaderHandle);

        /// <summary>
        /// pItemValues is a raw pointer, so the caller must supply unmanaged memory large enough
        /// for what the native side writes; nothing here checks its size.
        /// </summary>
        [DllImport(DLLPath, EntryPoint = "getItemValues")]
        public static extern void getItemValues(IntPtr fileHandle, IntPtr headerHandle, Int32 itemNo, IntPtr pItemValues);

        [DllImport(DLLPath, EntryPoint = "getItemTimeStepValues")]
        public static extern Int32 getItemTimeStepValues(IntPtr fileHandle, IntPtr headerHandle, Int32 itemNo, Int32 indexOfTimeStep, IntPtr pItemValues);

        /// <summary>
        /// The ID comes back as a pointer plus a byte count rather than a string, so the caller
        /// must copy byteCount bytes from idRtn before the handles are closed.
        /// </summary>
        [DllImport(DLLPath, EntryPoint="epanetResultFileGetPrologNodeItem")]
        public static extern Int32 epanetResultFileGetPrologNodeItem(IntPtr headerHandle, Int32 indexOfNode, out IntPtr idRtn, out Int32 byteCount, out Single elevation);

        /// <summary>
        /// The out values line up with the LinkItem fields of the same names.
        /// </summary>
        [DllImport(DLLPath, EntryPoint="epanetResultFileGetPrologLinkItem")]
        public static extern Int32 epanetResultFileGetPrologLinkItem(IntPtr headerHandle, Int32 indexOfLink, out IntPtr idRtnPtr,  out Int32 byteCount, out Int32 indexHead, out Int32 indexTail, out Int32 typeCode, out Single length, out Single diameter);

        [DllImport(DLLPath, EntryPoint="epanetResultFileGetPrologTankItem")]
        public static extern Int32 epanetResultFileGetPrologTankItem(IntPtr headerHandle, Int32 indexOfTank, out Int32 tankIndex, out Single crossecArea);

        [DllImport(DLLPath, EntryPoint="epanetResultFileGetNoOfNodes")]
        public static extern Int32 epanetResultFileGetNoOfNodes(IntPtr resultHeaderHandle);

        [DllImport(DLLPath, EntryPoint="epanetResultFileGetNoOfLinks")]
        public static extern Int32 epanetResultFileGetNoOfLinks(IntPtr resultHeaderHandle);

        [DllImport(DLLPath, EntryPoint="epanetResultFileGetNoOfTanks")]
        public static extern Int32 epanetResultFileGetNoOfTanks(IntPtr resultHeaderHandle);

        /// <summary>
        /// energyUse points at native memory laid out like EnergyUse, whose pump statistics field
        /// is itself another pointer.
        /// </summary>
        [DllImport(DLLPath, EntryPoint="getenergyUseInfo")]
        public static extern Int32 getenergyUseInfo(IntPtr resultHeaderHandle, out IntPtr energyUse);
    }
}
