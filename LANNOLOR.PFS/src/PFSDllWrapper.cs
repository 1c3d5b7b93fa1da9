/*
 * Declares platform-invoke bindings to the native pfs2004 library and thin managed wrappers for
 * reading, building, editing and tokenizing PFS data. Every value a caller holds is an IntPtr
 * handle or node owned by the native side: pfsLoadFile or pfsCreate yields a handle, navigation
 * calls walk it from targets through sections and keywords to parameter nodes, and typed getters
 * read parameter values. The writing functions (pfsAdd*, pfsAddClob*, pfse*) change a handle or
 * node in place. The S-suffixed wrappers and the internal pfse and pfst wrappers turn native error
 * returns into PFSException, with the text fetched back from the library. No managed state is kept
 * between calls.
 */
using System;
using System.IO;
using System.Security;
using System.Runtime.InteropServices;
using System.Text;

namespace LANNOLOR.PFS
{
    #region Wrapper

    /// <summary>
    /// The attribute removes the per-call security stack walk that platform invoke does under code
    /// access security, which matters because tree walks make many small native calls; the class is
    /// static and holds no fields beyond the library name.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static class PFSDllWrapper
    {
        // dll name
        private const string PFSPath = "pfs2004";
        // Misc overall

        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetVersion", SetLastError = false)]
        private static extern IntPtr _pfsGetVersion();

        /// <summary>
        /// getVersion
        /// </summary>
        public static string pfsGetVersion()
        {
            // Marshal.PtrToStringAnsi copies the native char* into a new managed string and
            // returns null for a zero pointer; the native buffer is left to the library, and the
            // same copy-out pattern is used by every string getter below.
            return Marshal.PtrToStringAnsi(_pfsGetVersion());
        }

        /// <summary>
        /// Same pattern as pfsGetVersion: the private extern returns a raw pointer, and the public
        /// method of the same name without the underscore does the string copy.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetDLLid", SetLastError = false)]
        private static extern IntPtr _pfsGetDLLid();

        /// <summary>
        /// pfsGetDLLid
        /// </summary>
        public static string pfsGetDLLid()
        {
            // A zero pointer from the library comes back as null here, not as an empty string.
            return Marshal.PtrToStringAnsi(_pfsGetDLLid());
        }

        /// <summary>
        /// pfsLoadFile. PfsDestroy() is not implmented so caller is responsible for deleting memory.
        /// </summary>
        /// <param name="fileName">Filename of the pfs file to load</param>
        /// <param name="quiet">Suppress the "loading file..." message</param>
        /// <returns>IntPtr</returns>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsLoadFile", SetLastError = false)]
        public static extern IntPtr pfsLoadFile([MarshalAs(UnmanagedType.LPStr)]string fileName, [MarshalAs(UnmanagedType.Bool)]bool quiet);

        /// <summary>
        /// Returns a new handle for building data with the pfsAdd* calls, as opposed to
        /// pfsLoadFile, which fills a handle from a file; the caller owns the returned handle in
        /// the same way.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsCreate", SetLastError = false)]
        public static extern IntPtr pfsCreate();

        /// <summary>
        /// The handle must come from pfsLoadFile or pfsCreate; the file name is marshaled as a
        /// null-terminated ANSI string, so characters outside the current ANSI code page can be
        /// replaced during conversion.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsWrite")] // MUST USE CDecl
        public static extern void pfsWrite(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string fileName);

        /// <summary>
        /// Takes the same arguments as pfsWrite; the handle is passed by value and is not changed
        /// on the managed side.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAppend")] // MUST USE CDecl
        public static extern void pfsAppend(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string fileName);

        /// <summary>
        /// The handle is passed by ref, so the native call can overwrite the caller's IntPtr
        /// variable; callers should keep using the variable they passed rather than an earlier copy
        /// of it.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsClose")] // MUST USE CDecl
        public static extern void pfsClose(ref IntPtr handle);

        /// <summary>
        /// Argument order is source first, destination second; both must be live handles.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsCopy")] // MUST USE CDecl
        public static extern void pfsCopy(IntPtr src, IntPtr dst);

        /// <summary>
        /// The bool is marshaled as a four-byte BOOL; it selects whether src goes in before or
        /// after rel.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsInsert")] // MUST USE CDecl
        public static extern void pfsInsert(IntPtr src, IntPtr rel, [MarshalAs(UnmanagedType.Bool)]bool before);

        /// <summary>
        /// The return value is read directly as PFSErrorCode, so the enum's numeric values must
        /// match the codes the library returns; pfsGetErrorGlb below has the same signature and
        /// reads the same global error.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsPeekErrorGlb")] // MUST USE CDecl
        public static extern PFSErrorCode pfsPeekErrorGlb();

        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetErrorGlb")] // MUST USE CDecl
        public static extern PFSErrorCode pfsGetErrorGlb();

        /// <summary>
        /// Row, column and message come back through out parameters; the message is marshaled from
        /// a native ANSI char* into a managed string.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetSyntaxErr")]
        public static extern void pfsGetSyntaxErr(IntPtr handle, out int row, out int col, [MarshalAs(UnmanagedType.LPStr)]out string text);

        /// <summary>
        /// The options integer is passed through unchanged; the bool return uses the default
        /// four-byte BOOL marshaling, as do the other bool-returning externs that carry no
        /// MarshalAs.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsEquivalent")] // MUST USE CDecl
        public static extern bool pfsEquivalent(IntPtr template, IntPtr candidate, int options);

        /// <summary>
        /// Same comparison as pfsEquivalent with an extra quiet flag marshaled as a four-byte BOOL.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsEquivalentExt")] // MUST USE CDecl
        public static extern bool pfsEquivalentExt(IntPtr template, IntPtr candidate, int options, [MarshalAs(UnmanagedType.Bool)]bool quiet);

        /// <summary>
        /// The four count functions take a handle and return a plain int each; they do no
        /// managed-side checks.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsNoTokens")] // MUST USE CDecl
        public static extern int pfsNoTokens(IntPtr handle);
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsNoComments")] // MUST USE CDecl
        public static extern int pfsNoComments(IntPtr handle);
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsNoLines")] // MUST USE CDecl
        public static extern int pfsNoLines(IntPtr handle);
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsNoChars")] // MUST USE CDecl
        public static extern int pfsNoChars(IntPtr handle);

        /// <summary>
        /// The delegate is turned into a native function pointer for the duration of the call; if
        /// the library keeps the pointer after pfsExplore returns, the caller must keep the
        /// delegate referenced so it is not collected.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsExplore")] // MUST USE CDecl
        public static extern void pfsExplore(IntPtr handle, pfsNodeCallback callMeAt);

        /// <summary>
        /// Writes the handle's content to the named file; the name is marshaled as ANSI like the
        /// other file names.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsDump")]
        public static extern void pfsDump(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string fileName);

        /// <summary>
        /// Handle-specific get functions
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetNoTargets")]
        public static extern int pfsGetNoTargets(IntPtr handle);
        /// <summary>
        /// Targets are looked up by position on a handle; the result is a node pointer used by the
        /// node getters below.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsTargetByNum")]
        public static extern IntPtr pfsTargetByNum(IntPtr handle, int targetNumber);
        /// <summary>
        /// Looks a target up by name together with a number, so repeated targets of the same name
        /// can be told apart.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsTargetByNameNum")]
        public static extern IntPtr pfsTargetByNameNum(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string targetName, int targetNo1);

        /// <summary>
        /// Node-specific get functions
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetNoSections")]
        public static extern int pfsGetNoSections(IntPtr node);
        /// <summary>
        /// Sections are reached from a node, not from the handle; the index is passed through
        /// unchanged.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsSectionByNum")]
        public static extern IntPtr pfsSectionByNum(IntPtr node, int sectionNo1);
        /// <summary>
        /// Name-plus-number lookup, the same shape as pfsTargetByNameNum, applied to a section
        /// node.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsSectionByNameNum", SetLastError = false)]
        public static extern IntPtr pfsSectionByNameNum(IntPtr section, [MarshalAs(UnmanagedType.LPStr)]string sectionName, int sectionNum);
        /// <summary>
        /// Takes a path string instead of a name and number; the string is marshaled as ANSI.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsFindSectionByHandle", SetLastError = false)]
        public static extern IntPtr pfsFindSectionByHandle(IntPtr node, [MarshalAs(UnmanagedType.LPStr)]string sectionPath);

        /// <summary>
        /// Keyword count and lookups mirror the section ones: by position on a node, or by name and
        /// number on a section.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetNoKeywords")]
        public static extern int pfsGetNoKeywords(IntPtr node);
        /// <summary>
        /// Returns a keyword node, which pfsParamByNum then takes to reach a single parameter.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsKeywordByNum")]
        public static extern IntPtr pfsKeywordByNum(IntPtr node, int keywordNum);
        /// <summary>
        /// Used by pfsKeywordParam below; a zero result there means the keyword was not found.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsKeywordByNameNum", SetLastError = false)]
        public static extern IntPtr pfsKeywordByNameNum(IntPtr section, [MarshalAs(UnmanagedType.LPStr)]string keywordName, int keywordNum);

        /// <summary>
        /// Goes from a section straight to one parameter node in two native calls, returning
        /// IntPtr.Zero when the keyword lookup fails so callers can test one value instead of two.
        /// </summary>
        public static IntPtr pfsKeywordParam(IntPtr section, string keywordName, int keywordNum, int paramNum)
        {
            // First step: find the keyword instance by name and number inside the section.
            IntPtr key = pfsKeywordByNameNum(section, keywordName, keywordNum);
            // Stopping here keeps a zero keyword pointer from reaching pfsParamByNum.
            if (key == IntPtr.Zero)
                return IntPtr.Zero;
            // Second step: pick the parameter by position; its result is returned as is, so it can
            // also be zero.
            return pfsParamByNum(key, paramNum);
        }

        /// <summary>
        /// Parameter count and lookup for a keyword node; the index is passed through unchanged.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetNoParams")]
        public static extern int pfsGetNoParams(IntPtr node);
        /// <summary>
        /// Also reached through pfsKeywordParam, which supplies the keyword node.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsParamByNum")]
        public static extern IntPtr pfsParamByNum(IntPtr node, int paramNum);

        /// <summary>
        /// The C# params keyword only builds an int array on the managed side; the array is passed
        /// as one pointer to its elements, not as C variadic arguments, so the native side receives
        /// a pointer to ints after the two strings.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsPutListParam", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern int pfsPutListParam(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] string argtypelist, params int[] list);

        /// <summary>
        /// Generic child count and lookup on any node, regardless of whether the children are
        /// sections, keywords or parameters.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetNoNodes")]
        public static extern int pfsGetNoNodes(IntPtr node);
        /// <summary>
        /// Pairs with pfsGetNoNodes for walking every child of a node by position.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsNodeByNum")]
        public static extern IntPtr pfsNodeByNum(IntPtr node, int nodeNum);
        /// <summary>
        /// The pfsIs* predicates classify a node so a walker can pick the matching getter; their
        /// bools use default BOOL marshaling.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsIsTarget", SetLastError = false)]
        public static extern bool pfsIsTarget(IntPtr node);
        /// <summary>
        /// True for keyword nodes, whose children are then reached through pfsGetNoParams and
        /// pfsParamByNum.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsIsKeyword", SetLastError = false)]
        public static extern bool pfsIsKeyword(IntPtr node);
        /// <summary>
        /// True for parameter nodes, which carry the values read by the typed getters below.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsIsParam", SetLastError = false)]
        public static extern bool pfsIsParam(IntPtr node);
        // these return char *
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetName", SetLastError = false)]
        private static extern IntPtr _pfsGetName(IntPtr node);

        /// <summary>
        /// Private raw-pointer import behind pfsGetNameGlb; the public wrapper does the string
        /// copy.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetNameGlb", SetLastError = false)]
        private static extern IntPtr _pfsGetNameGlb(IntPtr node);
        /// <summary>
        /// Level and instance numbers are plain ints read from the node.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetLevel", SetLastError = false)]
        public static extern int pfsGetLevel(IntPtr node);
        /// <summary>
        /// Together with pfsGetNoInstances, this lets a caller place a node among repeated entries
        /// of the same name.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetInstanceNo", SetLastError = false)]
        public static extern int pfsGetInstanceNo(IntPtr node);
        /// <summary>
        /// The instance count is read from the same node that pfsGetInstanceNo takes.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetNoInstances", SetLastError = false)]
        public static extern int pfsGetNoInstances(IntPtr node);
        /// <summary>
        /// The syntax class is returned as a raw int with no enum mapping.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetSyntaxClass", SetLastError = false)]
        public static extern int pfsGetSyntaxClass(IntPtr node);
        /// <summary>
        /// Private raw-pointer import behind pfsGetAnchorFilename.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetAnchorFilename", SetLastError = false)]
        private static extern IntPtr _pfsGetAnchorFilename(IntPtr node);
        /// <summary>
        /// The setter takes a managed string marshaled as ANSI, while the getter above returns a
        /// pointer that is copied out by the wrapper.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsSetAnchorFilename", SetLastError = false)]
        public static extern void pfsSetAnchorFilename(IntPtr node, [MarshalAs(UnmanagedType.LPStr)] string filename);
        /// <summary>
        /// Each of these three wrappers copies the native char* into a managed string, giving null
        /// for a zero pointer.
        /// </summary>
        public static string pfsGetName(IntPtr node)
        {
            return Marshal.PtrToStringAnsi(_pfsGetName(node));
        }
        /// <summary>
        /// Same copy-out as pfsGetName, over the Glb entry point.
        /// </summary>
        public static string pfsGetNameGlb(IntPtr node)
        {
            return Marshal.PtrToStringAnsi(_pfsGetNameGlb(node));
        }
        /// <summary>
        /// Same copy-out; no separator conversion is applied here, unlike pfsGetFilename.
        /// </summary>
        public static string pfsGetAnchorFilename(IntPtr node)
        {
            return Marshal.PtrToStringAnsi(_pfsGetAnchorFilename(node));
        }

        /// <summary>
        /// Type predicates for parameter nodes; call the matching one before a typed getter, since
        /// the getters below do no type check of their own.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsIsNumeric", SetLastError = false)]
        public static extern bool pfsIsNumeric(IntPtr node);
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsIsInt", SetLastError = false)]
        public static extern bool pfsIsInt(IntPtr node);
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsIsFloat", SetLastError = false)]
        public static extern bool pfsIsFloat(IntPtr node);
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsIsDouble", SetLastError = false)]
        public static extern bool pfsIsDouble(IntPtr node);
        /// <summary>
        /// Kept separate from pfsIsInt; both take a parameter node and return a four-byte BOOL.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsNumericIsIntType", SetLastError = false)]
        public static extern bool pfsNumericIsIntType(IntPtr node);
        /// <summary>
        /// Together with the numeric predicates above, these let a caller choose among
        /// pfsGetString, pfsGetBool and pfsGetFilename.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsIsString", SetLastError = false)]
        public static extern bool pfsIsString(IntPtr node);
        /// <summary>
        /// Pairs with pfsGetBool, which pfsGetParam calls when T is bool.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsIsBool", SetLastError = false)]
        public static extern bool pfsIsBool(IntPtr node);
        /// <summary>
        /// Default parameters can also be found with pfsFindDefault below.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsIsDefaultPar", SetLastError = false)]
        public static extern bool pfsIsDefaultPar(IntPtr node);
        /// <summary>
        /// Pairs with pfsGetFilename and pfsGetFilenameString, which also convert path separators.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsIsFilename", SetLastError = false)]
        public static extern bool pfsIsFilename(IntPtr node);
        /// these return values are not error-handled in the libcode, pretty trust-worthy!
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetInt", SetLastError = false)]
        public static extern int pfsGetInt(IntPtr node);
        /// <summary>
        /// Float and double getters return the value directly, with no error code, so a wrong node
        /// type is not reported here.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetFloat", SetLastError = false)]
        public static extern float pfsGetFloat(IntPtr node);
        /// <summary>
        /// Called by pfsGetParam when T is double.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetDouble", SetLastError = false)]
        public static extern double pfsGetDouble(IntPtr node);
        /// <summary>
        /// Private raw-pointer import; pfsGetString below copies it into a managed string.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetString", SetLastError = false)]
        private static extern IntPtr _pfsGetString(IntPtr node);
        // pfsGetFilename returns the name with \\ if ascii filename, / if occurs in keyword CALIBRATION,
        // so use custom function
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetFilename", SetLastError = false)]
        private static extern IntPtr _pfsGetFilename(IntPtr node);
        /// <summary>
        /// Second filename import; its wrapper does the same separator conversion as
        /// pfsGetFilename.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetFilenameString", SetLastError = false)]
        private static extern IntPtr _pfsGetFilenameString(IntPtr node);
        /// <summary>
        /// Called by pfsGetParam when T is bool.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetBool", SetLastError = false)]
        public static extern bool pfsGetBool(IntPtr node);
        /// <summary>
        /// Private raw-pointer import behind pfsGetResultFilename.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetResultFilename", SetLastError = false)]
        private static extern IntPtr _pfsGetResultFilename(IntPtr node);
        /// <summary>
        /// This import writes into a caller-supplied buffer instead of returning a pointer; the
        /// StringBuilder is marshaled as a writable ANSI buffer sized by its capacity, set to 1050
        /// in the wrapper.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetResultFilenamePath", SetLastError = false)]
        private static extern void _pfsGetResultFilenamePath(IntPtr node, StringBuilder lpString);
        /// <summary>
        /// Same buffer-filling shape as pfsGetResultFilenamePath.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetResultFolderPath", SetLastError = false)]
        private static extern void _pfsGetResultFolderPath(IntPtr node, StringBuilder lpString);
        /// <summary>
        /// Private raw-pointer import; pfsSetProjectResultRoot below sets the same value on a
        /// handle.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetProjectResultRoot", SetLastError = false)]
        private static extern IntPtr _pfsGetProjectResultRoot(IntPtr node);

        /// <summary>
        /// Takes a handle, not a node, and the root is marshaled as ANSI.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsSetProjectResultRoot", SetLastError = false)]
        public static extern void pfsSetProjectResultRoot(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string resultRoot);

        /// <summary>
        /// Fills both an int flag and a text buffer in one call; the wrapper passes the flag
        /// through to its caller.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetCustomResultFolder", SetLastError = false)]
        private static extern void _pfsGetCustomResultFolder(IntPtr node, out int useCustom, StringBuilder lpString);

        /// <summary>
        /// Returns a node pointer as is; callers should test it against IntPtr.Zero before use.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsFindDefault", SetLastError = false)]
        public static extern IntPtr pfsFindDefault(IntPtr node);
        /// <summary>
        /// pfsGetString, pfsGetFilename and pfsGetResultFilename
        /// </summary>
        public static string pfsGetString(IntPtr node)
        {
            // Returns null, not an empty string, when the library gives a zero pointer;
            // pfsGetClobString below returns string.Empty instead.
            return Marshal.PtrToStringAnsi(_pfsGetString(node));
        }
        /// <summary>
        /// Converts every backslash to the platform's directory separator: on Windows that is a
        /// backslash, so the text is unchanged; on Unix-like systems "a\\b.txt" becomes "a/b.txt".
        /// </summary>
        public static string pfsGetFilename(IntPtr node)
        {
            string filename = Marshal.PtrToStringAnsi(_pfsGetFilename(node));
            // The guard keeps a null from a zero pointer from reaching Replace; null and empty
            // strings are returned unchanged.
            if (!string.IsNullOrEmpty(filename))
                filename = filename.Replace('\\', Path.DirectorySeparatorChar);
            return filename;
        }
        /// <summary>
        /// Same conversion as pfsGetFilename over the pfsGetFilenameString entry point.
        /// </summary>
        public static string pfsGetFilenameString(IntPtr node)
        {
            string filename = Marshal.PtrToStringAnsi(_pfsGetFilenameString(node));
            if (!string.IsNullOrEmpty(filename))
                filename = filename.Replace('\\', Path.DirectorySeparatorChar);
            return filename;
        }
        /// <summary>
        /// Returns the native result name without separator conversion.
        /// </summary>
        public static string pfsGetResultFilename(IntPtr node)
        {
            return Marshal.PtrToStringAnsi(_pfsGetResultFilename(node));
        }
        /// <summary>
        /// The 1050-character capacity sets the size of the unmanaged buffer the native call fills;
        /// the string is read back from the builder after the call.
        /// </summary>
        public static string pfsGetResultFilenamePath(IntPtr node)
        {
            StringBuilder sb = new StringBuilder(1050);
            _pfsGetResultFilenamePath(node, sb);
            return sb.ToString();
        }
        /// <summary>
        /// Same fixed-size buffer pattern as pfsGetResultFilenamePath.
        /// </summary>
        public static string pfsGetResultFolderPath(IntPtr node)
        {
            StringBuilder sb = new StringBuilder(1050);
            _pfsGetResultFolderPath(node, sb);
            return sb.ToString();
        }
        /// <summary>
        /// Plain copy-out; null for a zero pointer.
        /// </summary>
        public static string pfsGetProjectResultRoot(IntPtr node)
        {
            return Marshal.PtrToStringAnsi(_pfsGetProjectResultRoot(node));
        }
        /// <summary>
        /// The flag is written by the native call through the out parameter before the text is
        /// returned, so both values come from the same call.
        /// </summary>
        public static string pfsGetCustomResultFolder(IntPtr node, out int useCustom)
        {
            StringBuilder sb = new StringBuilder(1050);
            _pfsGetCustomResultFolder(node, out useCustom, sb);
            return sb.ToString();
        }

        /// <summary>
        /// For getting the values of keywords and parameters directly without looping
        /// </summary>
        public static T pfsGetKeywordParam<T>(IntPtr section, string keywordName, int keywordNum, int paramNum, T defVal)
        {
            // Resolves the parameter node first; a missing keyword yields IntPtr.Zero, which
            // pfsGetParam turns into defVal.
            IntPtr pfsParam = pfsKeywordParam(section, keywordName, keywordNum, paramNum);
            return pfsGetParam(pfsParam, defVal);
        }

        /// <summary>
        /// Unlike pfsGetKeywordParam&lt;string&gt;, this goes through pfsGetFilename, so the
        /// returned path has its separators converted.
        /// </summary>
        public static string pfsGetKeywordFilename(IntPtr section, string keywordName, int keywordNum, int paramNum, string defVal)
        {
            IntPtr pfsParam = pfsKeywordParam(section, keywordName, keywordNum, paramNum);
            // A missing keyword or parameter gives defVal here, so the caller's default is never
            // converted.
            if (pfsParam == IntPtr.Zero)
                return defVal;
            return pfsGetFilename(pfsParam);
        }

        /// <summary>
        /// Helper function for getting the value on an PFS_PARAM node.
        /// The type of the default value determines the type that is returned.
        /// </summary>
        public static T pfsGetParam<T>(IntPtr pfsParam, T defVal)
        {
            // A zero node, for example from a failed keyword lookup in pfsKeywordParam, returns
            // the caller's default without any native call.
            if (pfsParam == IntPtr.Zero)
                return defVal;

            // Holds the boxed value from whichever getter matches T, so one cast at the end covers
            // all branches.
            object ret = null;

            Type typeOfT = typeof(T);
            // T is matched in order: bool, then int or any enum (both read with pfsGetInt), uint,
            // float, double and string; any other T throws PFSException. For uint,
            // Convert.ToUInt32 throws OverflowException when the stored int is negative, so -1
            // cannot be read as uint.
            if (typeOfT == typeof(bool))
                ret = pfsGetBool(pfsParam);
            else if (typeOfT == typeof(int) || typeOfT.IsEnum)
                ret = pfsGetInt(pfsParam);
            else if (typeOfT == typeof(uint))
                ret = Convert.ToUInt32(pfsGetInt(pfsParam));
            else if (typeOfT == typeof(float))
                ret = pfsGetFloat(pfsParam);
            else if (typeOfT == typeof(double))
                ret = pfsGetDouble(pfsParam);
            else if (typeOfT == typeof(string))
                ret = pfsGetString(pfsParam);
            else
                throw (new PFSException("Unsupported pfs param type"));

            // Unboxes the stored value to T; for an enum T the boxed int unboxes only if the
            // enum's underlying type is int, and otherwise an InvalidCastException is thrown.
            return (T)ret;
        }

        /// <summary>
        /// addTarget
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="targetName"></param>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddTarget", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddTarget(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string targetName);
        /// <summary>
        /// Each S-suffixed import returns PFSErrorCode instead of void; the public wrapper of the
        /// same name without the underscore checks it.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddTargetS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddTargetS(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string targetName);
        /// <summary>
        /// The pattern shared by the S wrappers: call the native function and, on any code other
        /// than pfs_ERR_NONE, throw PFSException with the message the library keeps for that
        /// handle; on success nothing is returned.
        /// </summary>
        public static void pfsAddTargetS(IntPtr handle, string targetName)
        {
            // The message is fetched after the failed call, so it reflects the error of this call
            // on the same handle.
            if (_pfsAddTargetS(handle, targetName) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addSection
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddSection", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddSection(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string sectionName);
        /// <summary>
        /// Same checked pattern as pfsAddTargetS, applied to adding a section by name.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddSectionS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddSectionS(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string sectionName);
        /// <summary>
        /// Throws with the handle's stored message when the section cannot be added.
        /// </summary>
        public static void pfsAddSectionS(IntPtr handle, string sectionName)
        {
            if (_pfsAddSectionS(handle, sectionName) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// endSection
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsEndSection", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsEndSection(IntPtr handle);
        /// <summary>
        /// Checked version of pfsEndSection, for closing the section that pfsAddSection opened on
        /// the same handle.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsEndSectionS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsEndSectionS(IntPtr handle);
        /// <summary>
        /// Same success test against pfs_ERR_NONE as the other S wrappers.
        /// </summary>
        public static void pfsEndSectionS(IntPtr handle)
        {
            if (_pfsEndSectionS(handle) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addKeyword
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddKeyword", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddKeyword(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string keywordName);

        /// <summary>
        /// Adds a keyword with a given name and an array of parameters of type int, uint, bool, float, double, string or enum
        /// </summary>
        public static void pfsAddKeyword(IntPtr handle, string keywordName, params object[] paramList)
        {
            // The keyword is added first so that pfsAddParams attaches the values to it; neither
            // call checks native errors, unlike the S variants.
            pfsAddKeyword(handle, keywordName);
            // The values go through pfsAddParams, so the same type rules and array flattening
            // apply.
            pfsAddParams(handle, paramList);
        }
        /// <summary>
        /// Pairs a keyword with one filename parameter using the unchecked adders, in the same
        /// order as the params overload.
        /// </summary>
        public static void pfsAddKeywordFilename(IntPtr handle, string keywordName, string filename)
        {
            // The keyword must exist before the filename value is added.
            pfsAddKeyword(handle, keywordName);
            // The filename is added as a filename value, not as a string as pfsAddParams would add
            // it.
            pfsAddFilename(handle, filename);
        }
        /// <summary>
        /// Checked keyword import; its wrapper throws on failure.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddKeywordS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddKeywordS(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string keywordName);
        /// <summary>
        /// Same pattern as pfsAddTargetS.
        /// </summary>
        public static void pfsAddKeywordS(IntPtr handle, string keywordName)
        {
            if (_pfsAddKeywordS(handle, keywordName) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addInt
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddInt", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddInt(IntPtr handle, int val);
        /// <summary>
        /// Checked int adder; the raw code is kept private.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddIntS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddIntS(IntPtr handle, int val);
        /// <summary>
        /// Throws PFSException with the handle's message unless the result is pfs_ERR_NONE.
        /// </summary>
        public static void pfsAddIntS(IntPtr handle, int val)
        {
            if (_pfsAddIntS(handle, val) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }
        /// <summary>
        /// addFloat
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddFloat", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddFloat(IntPtr handle, float val);
        /// <summary>
        /// Checked float adder.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddFloatS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddFloatS(IntPtr handle, float val);
        /// <summary>
        /// Same error handling as pfsAddIntS.
        /// </summary>
        public static void pfsAddFloatS(IntPtr handle, float val)
        {
            if (_pfsAddFloatS(handle, val) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addString
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddString", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddString(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string val);
        /// <summary>
        /// Checked string adder; the value is marshaled as ANSI.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddStringS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddStringS(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string val);
        /// <summary>
        /// Same error handling as the other checked adders.
        /// </summary>
        public static void pfsAddStringS(IntPtr handle, string val)
        {
            if (_pfsAddStringS(handle, val) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addFilename
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddFilename", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddFilename(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string val);
        /// <summary>
        /// Checked filename adder; the value is marshaled as ANSI with no separator conversion on
        /// the way in.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddFilenameS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddFilenameS(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string val);
        /// <summary>
        /// Same error handling as the other checked adders.
        /// </summary>
        public static void pfsAddFilenameS(IntPtr handle, string val)
        {
            if (_pfsAddFilenameS(handle, val) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addBool
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddBool", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddBool(IntPtr handle, [MarshalAs(UnmanagedType.Bool)]bool val);
        /// <summary>
        /// Checked bool adder; the value is marshaled as a four-byte BOOL.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddBoolS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddBoolS(IntPtr handle, [MarshalAs(UnmanagedType.Bool)]bool val);
        /// <summary>
        /// Same error handling as the other checked adders.
        /// </summary>
        public static void pfsAddBoolS(IntPtr handle, bool val)
        {
            if (_pfsAddBoolS(handle, val) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addDouble
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddDouble", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddDouble(IntPtr handle, double val);
        /// <summary>
        /// Checked double adder.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddDoubleS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddDoubleS(IntPtr handle, double val);
        /// <summary>
        /// Same error handling as the other checked adders.
        /// </summary>
        public static void pfsAddDoubleS(IntPtr handle, double val)
        {
            if (_pfsAddDoubleS(handle, val) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// Add the given parameters to keyword or array.
        /// Supported types: int, uint, bool, float, double, string, enum and and arrays of these types.
        /// </summary>
        public static void pfsAddParams(IntPtr handle, params object[] paramList)
        {
            // A null array, for example from passing (object[])null, adds nothing and returns
            // quietly.
            if (paramList == null)
                return;
            // Elements are added in array order and must not be null, since a null element reaches
            // param.GetType() after every "is" test fails.
            foreach (object param in paramList)
            {
                // Types are tested in order: bool, int, uint, float, double, string, enum, then
                // array. A uint is cast to int in the default unchecked context, so 4294967295u is
                // added as -1. Enums are unboxed to int, which requires an int underlying type.
                // Arrays recurse element by element, so new object[]{1, new int[]{2,3}} adds ints
                // 1, 2 and 3. Anything else throws PFSException.
                if (param is bool)
                    pfsAddBool(handle, (bool)param);
                else if (param is int)
                    pfsAddInt(handle, (int)param);
                else if (param is uint)
                    pfsAddInt(handle, (int)(uint)param);
                else if (param is float)
                    pfsAddFloat(handle, (float)param);
                else if (param is double)
                    pfsAddDouble(handle, (double)param);
                else if (param is string)
                    pfsAddString(handle, (string)param);
                else if (param.GetType().IsEnum)
                    pfsAddInt(handle, (int)param);
                else if (param is Array)
                    foreach (object e in param as Array)
                        pfsAddParams(handle, e);
                else
                    throw (new PFSException("Unsupported pfs param type"));
            }
        }

        /// <summary>
        /// addIntRef
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddIntRef", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddIntRef(IntPtr handle, ref int val);
        /// <summary>
        /// Checked ref int adder; the variable is passed by ref through both layers.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddIntRefS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddIntRefS(IntPtr handle, ref int val);
        /// <summary>
        /// Throws with the handle's message on any code other than pfs_ERR_NONE.
        /// </summary>
        public static void pfsAddIntRefS(IntPtr handle, ref int val)
        {
            if (_pfsAddIntRefS(handle, ref val) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }
        /// <summary>
        /// addFloatRef
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddFloatRef", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddFloatRef(IntPtr handle, ref float val);
        /// <summary>
        /// Checked ref float adder.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddFloatRefS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddFloatRefS(IntPtr handle, ref float val);
        /// <summary>
        /// Same error handling as pfsAddIntRefS.
        /// </summary>
        public static void pfsAddFloatRefS(IntPtr handle, ref float val)
        {
            if (_pfsAddFloatRefS(handle, ref val) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addDoubleRef
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddDoubleRef", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddDoubleRef(IntPtr handle, ref double val);
        /// <summary>
        /// Checked ref double adder.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddDoubleRefS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddDoubleRefS(IntPtr handle, ref double val);
        /// <summary>
        /// Same error handling as pfsAddIntRefS.
        /// </summary>
        public static void pfsAddDoubleRefS(IntPtr handle, ref double val)
        {
            if (_pfsAddDoubleRefS(handle, ref val) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addBoolRef
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="val"></param>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddBoolRef", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddBoolRef(IntPtr handle, ref bool val);
        /// <summary>
        /// The ref bool carries no MarshalAs, so it uses the default four-byte BOOL marshaling.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddBoolRefS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddBoolRefS(IntPtr handle, ref bool val);
        /// <summary>
        /// Same error handling as the other ref adders.
        /// </summary>
        public static void pfsAddBoolRefS(IntPtr handle, ref bool val)
        {
            if (_pfsAddBoolRefS(handle, ref val) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addStringRef
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="val"></param>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddStringRef", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddStringRef(IntPtr handle, ref string val);
        /// <summary>
        /// A ref string is marshaled as an ANSI buffer in and copied back out after the call.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddStringRefS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddStringRefS(IntPtr handle, ref string val);
        /// <summary>
        /// Same error handling as the other ref adders.
        /// </summary>
        public static void pfsAddStringRefS(IntPtr handle, ref string val)
        {
            if (_pfsAddStringRefS(handle, ref val) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addSectionDef
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddSectionDef", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddSectionDef(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string sectionName, [MarshalAs(UnmanagedType.Bool)]bool multi, [MarshalAs(UnmanagedType.Bool)]bool mandatory);
        /// <summary>
        /// Checked section definition; the multi and mandatory flags are marshaled as four-byte
        /// BOOLs.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddSectionDefS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddSectionDefS(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string sectionName, [MarshalAs(UnmanagedType.Bool)]bool multi, [MarshalAs(UnmanagedType.Bool)]bool mandatory);
        /// <summary>
        /// Throws with the handle's message on failure.
        /// </summary>
        public static void pfsAddSectionDefS(IntPtr handle, string sectionName, bool multi, bool mandatory)
        {
            if (_pfsAddSectionDefS(handle, sectionName, multi, mandatory) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addKeywordDef
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddKeywordDef", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddKeywordDef(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string keywordName, [MarshalAs(UnmanagedType.LPStr)]string parTypes, [MarshalAs(UnmanagedType.Bool)]bool multi, [MarshalAs(UnmanagedType.Bool)]bool mandatory, [MarshalAs(UnmanagedType.Bool)]bool reptLast);
        /// <summary>
        /// Checked keyword definition; parTypes is passed as an ANSI string alongside three BOOL
        /// flags.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddKeywordDefS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddKeywordDefS(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string keywordName, [MarshalAs(UnmanagedType.LPStr)]string parTypes, [MarshalAs(UnmanagedType.Bool)]bool multi, [MarshalAs(UnmanagedType.Bool)]bool mandatory, [MarshalAs(UnmanagedType.Bool)]bool reptLast);
        /// <summary>
        /// Same error handling as pfsAddSectionDefS.
        /// </summary>
        public static void pfsAddKeywordDefS(IntPtr handle, string keywordName, string parTypes, bool multi, bool mandatory, bool reptLast)
        {
            if (_pfsAddKeywordDefS(handle, keywordName, parTypes, multi, mandatory, reptLast) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addIntDef
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddIntDef", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddIntDef(IntPtr handle);
        /// <summary>
        /// Checked int definition adder, taking only the handle.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddIntDefS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddIntDefS(IntPtr handle);
        /// <summary>
        /// Same error handling as the other definition adders.
        /// </summary>
        public static void pfsAddIntDefS(IntPtr handle)
        {
            if (_pfsAddIntDefS(handle) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addFloatDef
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddFloatDef", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddFloatDef(IntPtr handle);
        /// <summary>
        /// Checked float definition adder.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddFloatDefS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddFloatDefS(IntPtr handle);
        /// <summary>
        /// Same error handling as the other definition adders.
        /// </summary>
        public static void pfsAddFloatDefS(IntPtr handle)
        {
            if (_pfsAddFloatDefS(handle) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addDoubleDef
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddDoubleDef", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddDoubleDef(IntPtr handle);
        /// <summary>
        /// Checked double definition adder.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddDoubleDefS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddDoubleDefS(IntPtr handle);
        /// <summary>
        /// Same error handling as the other definition adders.
        /// </summary>
        public static void pfsAddDoubleDefS(IntPtr handle)
        {
            if (_pfsAddDoubleDefS(handle) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addStringDef
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddStringDef", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddStringDef(IntPtr handle);
        /// <summary>
        /// Checked string definition adder.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddStringDefS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddStringDefS(IntPtr handle);
        /// <summary>
        /// Same error handling as the other definition adders.
        /// </summary>
        public static void pfsAddStringDefS(IntPtr handle)
        {
            if (_pfsAddStringDefS(handle) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addFilenameDef
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddFilenameDef", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddFilenameDef(IntPtr handle);
        /// <summary>
        /// Checked filename definition adder.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddFilenameDefS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddFilenameDefS(IntPtr handle);
        /// <summary>
        /// Same error handling as the other definition adders.
        /// </summary>
        public static void pfsAddFilenameDefS(IntPtr handle)
        {
            if (_pfsAddFilenameDefS(handle) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addBoolDef
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddBoolDef", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddBoolDef(IntPtr handle);
        /// <summary>
        /// Checked bool definition adder.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddBoolDefS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddBoolDefS(IntPtr handle);
        /// <summary>
        /// Same error handling as the other definition adders.
        /// </summary>
        public static void pfsAddBoolDefS(IntPtr handle)
        {
            if (_pfsAddBoolDefS(handle) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addDateDef
        /// </summary>
        /// <param name="handle"></param>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddDateDef", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddDateDef(IntPtr handle);
        /// <summary>
        /// Checked date definition adder.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddDateDefS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddDateDefS(IntPtr handle);
        /// <summary>
        /// Same error handling as the other definition adders.
        /// </summary>
        public static void pfsAddDateDefS(IntPtr handle)
        {
            if (_pfsAddDateDefS(handle) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// addTimeDef
        /// </summary>
        /// <param name="handle"></param>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddTimeDef", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddTimeDef(IntPtr handle);
        /// <summary>
        /// Checked time definition adder.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddTimeDefS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddTimeDefS(IntPtr handle);
        /// <summary>
        /// Same error handling as the other definition adders.
        /// </summary>
        public static void pfsAddTimeDefS(IntPtr handle)
        {
            if (_pfsAddTimeDefS(handle) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(handle));
        }

        /// <summary>
        /// Maps a code to fixed text with no native call, so it works without a handle.
        /// </summary>
        public static string pfsErrorCodeToErrorMessage(PFSErrorCode pfsErrorCode)
        {
            // Seven codes have their own message; every other value, pfs_ERR_NONE included, falls
            // to the default text.
            switch (pfsErrorCode)
            {
                case PFSErrorCode.pfs_ERR_START: return @"Error starting. (ERR_START, 1000)";
                case PFSErrorCode.pfs_ERR_FILE_OPEN: return @"Error opening file. (ERR_FILE_OPEN , 1001)";
                case PFSErrorCode.pfs_ERR_FILE_INIT: return @"Error initialising file. (ERR_FILE_INIT, 1002)";
                case PFSErrorCode.pfs_ERR_PARSE: return @"Error parsing. (ERR_PARSE, 1003)";
                case PFSErrorCode.pfs_ERR_PARSER_INIT: return @"Error initialising parsing. (ERR_PARSER_INIT, 1004)";
                case PFSErrorCode.pfs_ERR_HANDLE: return @"Handle error (ERR_HANDLE, 1005)";
                case PFSErrorCode.pfs_ERR_NODE: return @"Node error (ERR_NODE, 1006)";
                // The default covers codes outside the seven listed, so this method never returns
                // null.
                default: return "unknown error code";
            }
        }

        /// <summary>
        /// Unchecked CLOB start on a handle.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddClob", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddClob(IntPtr hand);
        /// <summary>
        /// Checked CLOB start; it reports through the handle's data error text like the plain
        /// adders.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddClobS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddClobS(IntPtr hand);
        /// <summary>
        /// Throws with the handle's message on any code other than pfs_ERR_NONE.
        /// </summary>
        public static void pfsAddClobS(IntPtr hand)
        {
            if (_pfsAddClobS(hand) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(hand));
        }
        /// <summary>
        /// Unchecked CLOB bool adder; the value is marshaled as a four-byte BOOL.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddClobBool", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddClobBool(IntPtr hand, [MarshalAs(UnmanagedType.Bool)]bool val);
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddClobBoolS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddClobBoolS(IntPtr hand, [MarshalAs(UnmanagedType.Bool)]bool val);
        /// <summary>
        /// Unlike the plain S wrappers, the CLOB adders tell two failure sources apart and read the
        /// error text from the matching place.
        /// </summary>
        public static void pfsAddClobBoolS(IntPtr hand, bool val)
        {
            // The code is kept in a local because it is compared more than once.
            PFSErrorCode err = _pfsAddClobBoolS(hand, val);
            if (err != PFSErrorCode.pfs_ERR_NONE)
            {
                // pfs_ERR_PFSDATAADD reads the message from the data error, pfs_ERR_CLOBDATAADD
                // reads it from the CLOB error, and any other failing code throws a fixed message
                // without asking the library.
                if (PFSErrorCode.pfs_ERR_PFSDATAADD == err)
                    throw new PFSException(pfsGetErrorFromPfsData(hand));
                else if (PFSErrorCode.pfs_ERR_CLOBDATAADD == err)
                    throw new PFSException(pfsGetErrorFromPfsClob(hand));
                else
                    throw new PFSException("Unknown error");
            }
        }
        /// <summary>
        /// Unchecked CLOB int adder, marshaled as a four-byte int.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddClobInt", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddClobInt(IntPtr hand, [MarshalAs(UnmanagedType.I4)]int val);
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddClobIntS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddClobIntS(IntPtr hand, [MarshalAs(UnmanagedType.I4)]int val);
        /// <summary>
        /// Same two-source error handling as pfsAddClobBoolS.
        /// </summary>
        public static void pfsAddClobIntS(IntPtr hand, int val)
        {
            // The code is kept in a local because it is compared more than once.
            PFSErrorCode err = _pfsAddClobIntS(hand, val);
            if (err != PFSErrorCode.pfs_ERR_NONE)
            {
                if (PFSErrorCode.pfs_ERR_PFSDATAADD == err)
                    throw new PFSException(pfsGetErrorFromPfsData(hand));
                else if (PFSErrorCode.pfs_ERR_CLOBDATAADD == err)
                    throw new PFSException(pfsGetErrorFromPfsClob(hand));
                else
                    throw new PFSException("Unknown error");
            }
        }
        /// <summary>
        /// Unchecked CLOB float adder, marshaled as a four-byte float.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddClobFloat", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddClobFloat(IntPtr hand, [MarshalAs(UnmanagedType.R4)]float val);
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddClobFloatS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddClobFloatS(IntPtr hand, [MarshalAs(UnmanagedType.R4)]float val);
        /// <summary>
        /// Same two-source error handling as pfsAddClobBoolS.
        /// </summary>
        public static void pfsAddClobFloatS(IntPtr hand, float val)
        {
            // The code is kept in a local because it is compared more than once.
            PFSErrorCode err = _pfsAddClobFloatS(hand, val);
            if (err != PFSErrorCode.pfs_ERR_NONE)
            {
                if (PFSErrorCode.pfs_ERR_PFSDATAADD == err)
                    throw new PFSException(pfsGetErrorFromPfsData(hand));
                else if (PFSErrorCode.pfs_ERR_CLOBDATAADD == err)
                    throw new PFSException(pfsGetErrorFromPfsClob(hand));
                else
                    throw new PFSException("Unknown error");
            }
        }
        /// <summary>
        /// Unchecked CLOB double adder, marshaled as an eight-byte double.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddClobDouble", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddClobDouble(IntPtr hand, [MarshalAs(UnmanagedType.R8)]double val);
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddClobDoubleS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddClobDoubleS(IntPtr hand, [MarshalAs(UnmanagedType.R8)]double val);
        /// <summary>
        /// Same two-source error handling as pfsAddClobBoolS.
        /// </summary>
        public static void pfsAddClobDoubleS(IntPtr hand, double val)
        {
            // The code is kept in a local because it is compared more than once.
            PFSErrorCode err = _pfsAddClobDoubleS(hand, val);
            if (err != PFSErrorCode.pfs_ERR_NONE)
            {
                if (PFSErrorCode.pfs_ERR_PFSDATAADD == err)
                    throw new PFSException(pfsGetErrorFromPfsData(hand));
                else if (PFSErrorCode.pfs_ERR_CLOBDATAADD == err)
                    throw new PFSException(pfsGetErrorFromPfsClob(hand));
                else
                    throw new PFSException("Unknown error");
            }
        }
        /// <summary>
        /// Unchecked CLOB string adder, marshaled as ANSI.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddClobString", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddClobString(IntPtr hand, [MarshalAs(UnmanagedType.LPStr)]string val);
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddClobStringS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddClobStringS(IntPtr hand, [MarshalAs(UnmanagedType.LPStr)]string val);
        /// <summary>
        /// Same two-source error handling as pfsAddClobBoolS.
        /// </summary>
        public static void pfsAddClobStringS(IntPtr hand, string val)
        {
            // The code is kept in a local because it is compared more than once.
            PFSErrorCode err = _pfsAddClobStringS(hand, val);
            if (err != PFSErrorCode.pfs_ERR_NONE)
            {
                if (PFSErrorCode.pfs_ERR_PFSDATAADD == err)
                    throw new PFSException(pfsGetErrorFromPfsData(hand));
                else if (PFSErrorCode.pfs_ERR_CLOBDATAADD == err)
                    throw new PFSException(pfsGetErrorFromPfsClob(hand));
                else
                    throw new PFSException("Unknown error");
            }
        }
        /// <summary>
        /// Unchecked CLOB filename adder, marshaled as ANSI.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddClobFilename", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddClobFilename(IntPtr hand, [MarshalAs(UnmanagedType.LPStr)]string val);
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddClobFilenameS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddClobFilenameS(IntPtr hand, [MarshalAs(UnmanagedType.LPStr)]string val);
        /// <summary>
        /// Same two-source error handling as pfsAddClobBoolS.
        /// </summary>
        public static void pfsAddClobFilenameS(IntPtr hand, string val)
        {
            // The code is kept in a local because it is compared more than once.
            PFSErrorCode err = _pfsAddClobFilenameS(hand, val);
            if (err != PFSErrorCode.pfs_ERR_NONE)
            {
                if (PFSErrorCode.pfs_ERR_PFSDATAADD == err)
                    throw new PFSException(pfsGetErrorFromPfsData(hand));
                else if (PFSErrorCode.pfs_ERR_CLOBDATAADD == err)
                    throw new PFSException(pfsGetErrorFromPfsClob(hand));
                else
                    throw new PFSException("Unknown error");
            }
        }

        /// <summary>
        /// Tells whether a node is a CLOB, before any of the CLOB getters below are used on it.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsIsClob", SetLastError = false)]
        public static extern bool pfsIsClob(IntPtr node);
        /// <summary>
        /// The plain CLOB getters return the value directly with no error code; the S variants
        /// report failures.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetClobBool", SetLastError = false)]
        public static extern bool pfsGetClobBool(IntPtr node);
        /// <summary>
        /// The value comes back through an out BOOL and the status through the return code.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetClobBoolS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsGetClobBoolS(IntPtr node, [MarshalAs(UnmanagedType.Bool)]out bool val);
        /// <summary>
        /// pfs_ERR_CLOB gives a fixed message; any other failing code reads the node's CLOB error
        /// text; only pfs_ERR_NONE returns the value.
        /// </summary>
        public static bool pfsGetClobBoolS(IntPtr node)
        {
            bool val;
            // The out value is read only on success; on failure it is discarded by the throw.
            PFSErrorCode err = _pfsGetClobBoolS(node, out val);
            // pfs_ERR_CLOB is tested before the general failure test, so it never reaches the
            // library error lookup.
            if (PFSErrorCode.pfs_ERR_CLOB == err)
                throw new PFSException("Invalid CLOB");
            else if (PFSErrorCode.pfs_ERR_NONE != err)
                throw new PFSException(pfsGetErrorFromPfsClob(node));
            else
                return val;
        }
        /// <summary>
        /// Plain CLOB int getter, unchecked.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetClobInt", SetLastError = false)]
        public static extern int pfsGetClobInt(IntPtr node);
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetClobIntS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsGetClobIntS(IntPtr node, [MarshalAs(UnmanagedType.I4)]out int val);
        /// <summary>
        /// Same three-way result as pfsGetClobBoolS.
        /// </summary>
        public static int pfsGetClobIntS(IntPtr node)
        {
            int val;
            // The out int is marshaled as a four-byte int.
            PFSErrorCode err = _pfsGetClobIntS(node, out val);
            if (PFSErrorCode.pfs_ERR_CLOB == err)
                throw new PFSException("Invalid CLOB");
            else if (PFSErrorCode.pfs_ERR_NONE != err)
                throw new PFSException(pfsGetErrorFromPfsClob(node));
            else
                return val;
        }
        /// <summary>
        /// Plain CLOB float getter, unchecked.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetClobFloat", SetLastError = false)]
        public static extern float pfsGetClobFloat(IntPtr node);
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetClobFloatS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsGetClobFloatS(IntPtr node, [MarshalAs(UnmanagedType.R4)]out float val);
        /// <summary>
        /// Same three-way result as pfsGetClobBoolS.
        /// </summary>
        public static float pfsGetClobFloatS(IntPtr node)
        {
            float val;
            // The out float is marshaled as a four-byte float.
            PFSErrorCode err = _pfsGetClobFloatS(node, out val);
            if (PFSErrorCode.pfs_ERR_CLOB == err)
                throw new PFSException("Invalid COLB");
            else if (PFSErrorCode.pfs_ERR_NONE != err)
                throw new PFSException(pfsGetErrorFromPfsClob(node));
            else
                return val;
        }
        /// <summary>
        /// Plain CLOB double getter, unchecked.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetClobDouble", SetLastError = false)]
        public static extern double pfsGetClobDouble(IntPtr node);
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetClobDoubleS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsGetClobDoubleS(IntPtr node, [MarshalAs(UnmanagedType.R8)]out double val);
        /// <summary>
        /// Same three-way result as pfsGetClobBoolS.
        /// </summary>
        public static double pfsGetClobDoubleS(IntPtr node)
        {
            double val;
            // The out double is marshaled as an eight-byte double.
            PFSErrorCode err = _pfsGetClobDoubleS(node, out val);
            if (PFSErrorCode.pfs_ERR_CLOB == err)
                throw new PFSException("Invalid COLB");
            else if (PFSErrorCode.pfs_ERR_NONE != err)
                throw new PFSException(pfsGetErrorFromPfsClob(node));
            else
                return val;
        }
        /// <summary>
        /// Private raw-pointer import; the wrapper decides what a zero pointer means.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetClobString", SetLastError = false)]
        private static extern IntPtr _pfsGetClobString(IntPtr node);
        /// <summary>
        /// A zero pointer becomes string.Empty here, where pfsGetString gives null.
        /// </summary>
        public static string pfsGetClobString(IntPtr node)
        {
            IntPtr valPtr = _pfsGetClobString(node);
            // The explicit test is needed for the empty-string result, since PtrToStringAnsi alone
            // would return null.
            if (valPtr == IntPtr.Zero)
                return string.Empty;
            return Marshal.PtrToStringAnsi(valPtr);
        }
        /// <summary>
        /// The string pointer comes back as an out IntPtr so the status can use the return value.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetClobStringS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsGetClobStringS(IntPtr node, out IntPtr val);
        /// <summary>
        /// Error codes are checked before the pointer is touched, then a zero pointer becomes
        /// string.Empty.
        /// </summary>
        public static string pfsGetClobStringS(IntPtr node)
        {
            IntPtr valPtr;
            // The out pointer is read only after the status has been checked.
            PFSErrorCode err = _pfsGetClobStringS(node, out valPtr);
            if (PFSErrorCode.pfs_ERR_CLOB == err)
                throw new PFSException("Invalid COLB");
            else if (PFSErrorCode.pfs_ERR_NONE != err)
                throw new PFSException(pfsGetErrorFromPfsClob(node));

            // Reached only on pfs_ERR_NONE; a success with no text returns string.Empty.
            if (valPtr == IntPtr.Zero)
                return string.Empty;
            else
                return Marshal.PtrToStringAnsi(valPtr);
        }
        /// <summary>
        /// Private raw-pointer import behind pfsGetClobFilename.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetClobFilename", SetLastError = false)]
        private static extern IntPtr _pfsGetClobFilename(IntPtr node);
        /// <summary>
        /// Same zero-to-empty rule as pfsGetClobString; no separator conversion is done.
        /// </summary>
        public static string pfsGetClobFilename(IntPtr node)
        {
            // The pointer is tested before any string copy.
            IntPtr valPtr = _pfsGetClobFilename(node);
            if (valPtr == IntPtr.Zero)
                return string.Empty;
            return Marshal.PtrToStringAnsi(valPtr);
        }
        /// <summary>
        /// Checked filename read with the pointer returned as an out value.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetClobFilenameS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsGetClobFilenameS(IntPtr node, out IntPtr val);
        /// <summary>
        /// Same sequence as pfsGetClobStringS: status checks, then zero-to-empty.
        /// </summary>
        public static string pfsGetClobFilenameS(IntPtr node)
        {
            IntPtr valPtr;
            // The status is checked before the out pointer is used.
            PFSErrorCode err = _pfsGetClobFilenameS(node, out valPtr);
            if (PFSErrorCode.pfs_ERR_CLOB == err)
                throw new PFSException("Invalid COLB");
            else if (PFSErrorCode.pfs_ERR_NONE != err)
                throw new PFSException(pfsGetErrorFromPfsClob(node));

            // Reached only on pfs_ERR_NONE.
            if (valPtr == IntPtr.Zero)
                return string.Empty;
            else
                return Marshal.PtrToStringAnsi(valPtr);
        }
        /// <summary>
        /// Returns the CLOB item as a node pointer; the plain form has no error report.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetClobItem", SetLastError = false)]
        public static extern IntPtr pfsGetClobItem(IntPtr node);
        /// <summary>
        /// Checked item import; the item comes back through an out IntPtr.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetClobItemS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsGetClobItemS(IntPtr node, out IntPtr item);
        /// <summary>
        /// Returns the item pointer only on pfs_ERR_NONE; the pointer itself is not tested for
        /// zero.
        /// </summary>
        public static IntPtr pfsGetClobItemS(IntPtr node)
        {
            IntPtr item;
            // The status decides whether the out item is returned or discarded.
            PFSErrorCode err = _pfsGetClobItemS(node, out item);
            if (PFSErrorCode.pfs_ERR_CLOB == err)
                throw new PFSException("Invalid COLB");
            else if (PFSErrorCode.pfs_ERR_NONE != err)
                throw new PFSException(pfsGetErrorFromPfsClob(node));
            else
                return item;
        }
        /// <summary>
        /// End-of-CLOB test, unchecked.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsIsClobEnd", SetLastError = false)]
        public static extern bool pfsIsClobEnd(IntPtr node);
        /// <summary>
        /// Checked end test; the result is an out BOOL.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsIsClobEndS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsIsClobEndS(IntPtr node, [MarshalAs(UnmanagedType.Bool)]out bool isEnd);
        /// <summary>
        /// Same three-way result as the other checked CLOB getters.
        /// </summary>
        public static bool pfsIsClobEndS(IntPtr node)
        {
            bool isEnd;
            // The out flag is used only when the status is pfs_ERR_NONE.
            PFSErrorCode err = _pfsIsClobEndS(node, out isEnd);
            if (PFSErrorCode.pfs_ERR_CLOB == err)
                throw new PFSException("Invalid COLB");
            else if (PFSErrorCode.pfs_ERR_NONE != err)
                throw new PFSException(pfsGetErrorFromPfsClob(node));
            else
                return isEnd;
        }
        /// <summary>
        /// Resets CLOB reading on a node; resetAll is marshaled as a four-byte BOOL.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsClobReset", SetLastError = false)]
        public static extern void pfsClobReset(IntPtr node, [MarshalAs(UnmanagedType.Bool)]bool resetAll);
        /// <summary>
        /// Checked reset import.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsClobResetS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsClobResetS(IntPtr node, [MarshalAs(UnmanagedType.Bool)]bool resetAll);
        /// <summary>
        /// Returns nothing on success and throws on failure, with pfs_ERR_CLOB checked first.
        /// </summary>
        public static void pfsClobResetS(IntPtr node, bool resetAll)
        {
            // The status is kept in a local for the two comparisons.
            PFSErrorCode err = _pfsClobResetS(node, resetAll);
            if (PFSErrorCode.pfs_ERR_CLOB == err)
                throw new PFSException("Invalid COLB");
            else if (PFSErrorCode.pfs_ERR_NONE != err)
                throw new PFSException(pfsGetErrorFromPfsClob(node));
        }

        /// <summary>
        /// Tokenizer loader; the handle comes back as an out value and the status as a plain int,
        /// not PFSErrorCode.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfstLoadFile", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern int _pfstLoadFile([MarshalAs(UnmanagedType.LPStr)]string filename, out IntPtr handle);
        /// <summary>
        /// Any non-zero status throws PFSException with the number in the text; only zero returns
        /// the handle, which is later passed to pfstNextToken and freed with pfstDispose.
        /// </summary>
        internal static IntPtr pfstLoadFile(string filename)
        {
            IntPtr handle;
            // The out handle is returned only after the status check.
            int ret = _pfstLoadFile(filename, out handle);
            // The status is tested against zero directly, with no enum mapping.
            if (ret != 0)
                throw new PFSException("Error code: " + ret);
            else
                return handle;
        }

        /// <summary>
        /// Takes the handle by ref, so the native call can overwrite the caller's variable.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfstDispose", SetLastError = false)]
        internal static extern void pfstDispose(ref IntPtr handle);
        /// <summary>
        /// Private import returning a raw int that is either a token number or a negative status.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfstNextToken", SetLastError = false)]
        private static extern int _pfstNextToken(IntPtr handle);
        /// <summary>
        /// Non-negative results are cast to PFSToken; -1 is a parse error with details from
        /// pfstGetError, -2 means a null handle, and any other negative value is an unknown fatal
        /// error, all thrown as PFSException.
        /// </summary>
        internal static PFSToken pfstNextToken(IntPtr handle)
        {
            // A single native call both advances the tokenizer and reports its status.
            int ret = _pfstNextToken(handle);
            // Only negative values are errors, so zero is a valid token number.
            if (ret < 0)
            {
                // -1 is the only case that asks the library for error details.
                if (ret == -1)
                {
                    // Parse exception
                    uint row;
                    // Row and column are filled by pfstGetError through out parameters.
                    uint col;
                    // The error text can be null when the library returns a zero pointer;
                    // concatenation below treats null as empty.
                    string error = pfstGetError(handle, out row, out col);
                    // Base text; the position and message are appended in the next steps.
                    string msg = "PFS file format exception";
                    if(row>0 && col>0)
                        msg += string.Format(", error found on line {0} character {1}", row, col);
                    // The native message always follows a colon, even when it is null and adds
                    // nothing.
                    msg += ": " + error;
                    // Thrown for -1 only; the other negative statuses use the fixed texts below.
                    throw new PFSException(msg);
                }
                else if (ret == -2)
                {
                    // Invalid handle
                    throw new PFSException("Handle is null");
                }
                else
                {
                    // unknown fatal exception
                    throw new PFSException("Unknown fatal exception");
                }
            }
            else
                return (PFSToken)ret;
        }
        /// <summary>
        /// Private raw-pointer import behind pfstGetTokenString.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfstGetTokenString", SetLastError = false)]
        private static extern IntPtr _pfstGetTokenString(IntPtr handle);
        /// <summary>
        /// Returns null for a zero pointer, otherwise a copy of the text for the current token.
        /// </summary>
        internal static string pfstGetTokenString(IntPtr handle)
        {
            var s = _pfstGetTokenString(handle);
            // The explicit zero test gives null, the same result PtrToStringAnsi would give.
            if (s == IntPtr.Zero)
                return null;
            else
                return Marshal.PtrToStringAnsi(s);
        }
        /// <summary>
        /// Returns the message pointer and fills row and column as unsigned ints.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfstGetError", SetLastError = false)]
        private static extern IntPtr _pfstGetError(IntPtr handle, out uint row, out uint col);
        /// <summary>
        /// Row and column are assigned by the native call whether or not a message pointer comes
        /// back.
        /// </summary>
        internal static string pfstGetError(IntPtr handle, out uint row, out uint col)
        {
            var s = _pfstGetError(handle, out row, out col);
            if (s == IntPtr.Zero)
                return null;
            else
                return Marshal.PtrToStringAnsi(s);
        }

        // basic
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetRoot", SetLastError = false)]
        public static extern IntPtr pfsGetRoot(IntPtr pfsHandle);

        // insert and delete
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseInsertNewSection", SetLastError = false)]
        public static extern IntPtr pfseInsertNewSection(IntPtr node, [MarshalAs(UnmanagedType.LPStr)]string sectionName, int numNo1);

        /// <summary>
        /// Inserts a keyword under the node at a position given by numNo1 and returns the new node
        /// pointer; no error code is checked here.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseInsertNewKeyword", SetLastError = false)]
        public static extern IntPtr pfseInsertNewKeyword(IntPtr node, [MarshalAs(UnmanagedType.LPStr)]string keyName, int numNo1);

        /// <summary>
        /// The pfseInsertNewParameter* imports share one shape: a node, a value and a position,
        /// returning the new parameter node.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseInsertNewParameterBool", SetLastError = false)]
        public static extern IntPtr pfseInsertNewParameterBool(IntPtr node, [MarshalAs(UnmanagedType.Bool)]bool val, int numNo1);

        /// <summary>
        /// Int insert, marshaled as a four-byte int.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseInsertNewParameterInt", SetLastError = false)]
        public static extern IntPtr pfseInsertNewParameterInt(IntPtr node, [MarshalAs(UnmanagedType.I4)]int val, int numNo1);

        /// <summary>
        /// Double insert; there is no float variant among the inserts.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseInsertNewParameterDouble", SetLastError = false)]
        public static extern IntPtr pfseInsertNewParameterDouble(IntPtr node, double val, int numNo1);

        /// <summary>
        /// String insert, marshaled as ANSI.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseInsertNewParameterString", SetLastError = false)]
        public static extern IntPtr pfseInsertNewParameterString(IntPtr node, [MarshalAs(UnmanagedType.LPStr)]string val, int numNo1);

        /// <summary>
        /// Filename insert, marshaled as ANSI with no separator conversion.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseInsertNewParameterFileName", SetLastError = false)]
        public static extern IntPtr pfseInsertNewParameterFileName(IntPtr node, [MarshalAs(UnmanagedType.LPStr)]string val, int numNo1);

        /// <summary>
        /// CLOB insert takes no value, only the node and position.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseInsertNewParameterClob", SetLastError = false)]
        public static extern IntPtr pfseInsertNewParameterClob(IntPtr node, int numNo1);

        /// <summary>
        /// Undefined-parameter insert, also with no value.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseInsertNewParameterUndefined", SetLastError = false)]
        public static extern IntPtr pfseInsertNewParameterUndefined(IntPtr node, int numNo1);


        /// <summary>
        /// The pfse delete and modify imports return a plain int status, where zero is success.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseDeleteParameter", SetLastError = false)]
        private static extern int _pfseDeleteParameter(IntPtr node, int numNo1);
        /// <summary>
        /// Any non-zero status throws PFSException with the text the library gives for that code.
        /// </summary>
        internal static void pfseDeleteParameter(IntPtr node, int numNo1)
        {
            int ret = _pfseDeleteParameter(node, numNo1);
            // The message comes from pfsGetErrorMessageFromErrorCode, which can return null for
            // codes the library has no text for.
            if (ret != 0)
                throw new PFSException(pfsGetErrorMessageFromErrorCode(ret));
        }

        // delete
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseDeleteSectionByNum", SetLastError = false)]
        private static extern int _pfseDeleteSection(IntPtr node, int numNo1);
        /// <summary>
        /// Position-based delete; the C# overload is chosen by argument types, and each overload
        /// binds its own EntryPoint.
        /// </summary>
        internal static void pfseDeleteSection(IntPtr node, int numNo1)
        {
            int ret = _pfseDeleteSection(node, numNo1);
            if (ret != 0)
                throw new PFSException(pfsGetErrorMessageFromErrorCode(ret));
        }

        /// <summary>
        /// Same managed name as the position-based import, but this one binds to the
        /// name-plus-number entry point.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseDeleteSectionByNameNum", SetLastError = false)]
        private static extern int _pfseDeleteSection(IntPtr node, [MarshalAs(UnmanagedType.LPStr)]string sectName, int numNo1);
        /// <summary>
        /// Deletes by section name and number, with the same non-zero-throws rule.
        /// </summary>
        internal static void pfseDeleteSection(IntPtr node, string sectName, int numNo1)
        {
            int ret = _pfseDeleteSection(node, sectName, numNo1);
            if (ret != 0)
                throw new PFSException(pfsGetErrorMessageFromErrorCode(ret));
        }

        /// <summary>
        /// Position-based keyword delete, overloaded in the same way as the section deletes.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseDeleteKeywordByNum", SetLastError = false)]
        private static extern int _pfseDeleteKeyword(IntPtr node, int numNo1);
        internal static void pfseDeleteKeyword(IntPtr node, int numNo1)
        {
            int ret = _pfseDeleteKeyword(node, numNo1);
            if (ret != 0)
                throw new PFSException(pfsGetErrorMessageFromErrorCode(ret));
        }

        /// <summary>
        /// Name-plus-number keyword delete entry point.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseDeleteKeywordByNameNum", SetLastError = false)]
        private static extern int _pfseDeleteKeyword(IntPtr node, [MarshalAs(UnmanagedType.LPStr)]string keywName, int numNo1);
        /// <summary>
        /// Same non-zero-throws rule as the other pfse wrappers.
        /// </summary>
        internal static void pfseDeleteKeyword(IntPtr node, string keywName, int numNo1)
        {
            int ret = _pfseDeleteKeyword(node, keywName, numNo1);
            if (ret != 0)
                throw new PFSException(pfsGetErrorMessageFromErrorCode(ret));
        }

        // modify
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseModifySectionName", SetLastError = false)]
        private static extern int _pfseModifySectionName(IntPtr node, [MarshalAs(UnmanagedType.LPStr)]string newName);
        /// <summary>
        /// Renames a section node; any non-zero status throws.
        /// </summary>
        internal static void pfseModifySectionName(IntPtr node, string newName)
        {
            int ret = _pfseModifySectionName(node, newName);
            if (ret != 0)
                throw new PFSException(pfsGetErrorMessageFromErrorCode(ret));
        }

        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseModifyKeywordName", SetLastError = false)]
        private static extern int _pfseModifyKeywordName(IntPtr node, [MarshalAs(UnmanagedType.LPStr)]string newName);
        /// <summary>
        /// Renames a keyword node with the same error rule.
        /// </summary>
        internal static void pfseModifyKeywordName(IntPtr node, string newName)
        {
            int ret = _pfseModifyKeywordName(node, newName);
            if (ret != 0)
                throw new PFSException(pfsGetErrorMessageFromErrorCode(ret));
        }

        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseModifyParameterBool", SetLastError = false)]
        private static extern int _pfseModifyParameterBool(IntPtr node, [MarshalAs(UnmanagedType.Bool)]bool val);
        /// <summary>
        /// Replaces a bool parameter value; the bool is marshaled as a four-byte BOOL.
        /// </summary>
        internal static void pfseModifyParameterBool(IntPtr node, bool val)
        {
            int ret = _pfseModifyParameterBool(node, val);
            if (ret != 0)
                throw new PFSException(pfsGetErrorMessageFromErrorCode(ret));
        }

        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseModifyParameterInt", SetLastError = false)]
        private static extern int _pfseModifyParameterInt(IntPtr node, [MarshalAs(UnmanagedType.I4)]int val);
        /// <summary>
        /// Replaces an int parameter value.
        /// </summary>
        internal static void pfseModifyParameterInt(IntPtr node, int val)
        {
            int ret = _pfseModifyParameterInt(node, val);
            if (ret != 0)
                throw new PFSException(pfsGetErrorMessageFromErrorCode(ret));
        }

        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseModifyParameterDouble", SetLastError = false)]
        private static extern int _pfseModifyParameterDouble(IntPtr node, double val);
        /// <summary>
        /// Replaces a double parameter value.
        /// </summary>
        internal static void pfseModifyParameterDouble(IntPtr node, double val)
        {
            int ret = _pfseModifyParameterDouble(node, val);
            if (ret != 0)
                throw new PFSException(pfsGetErrorMessageFromErrorCode(ret));
        }

        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseModifyParameterString", SetLastError = false)]
        private static extern int _pfseModifyParameterString(IntPtr node, [MarshalAs(UnmanagedType.LPStr)]string val);
        /// <summary>
        /// Replaces a string parameter value, marshaled as ANSI.
        /// </summary>
        internal static void pfseModifyParameterString(IntPtr node, string val)
        {
            int ret = _pfseModifyParameterString(node, val);
            if (ret != 0)
                throw new PFSException(pfsGetErrorMessageFromErrorCode(ret));
        }

        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfseModifyParameterFileName", SetLastError = false)]
        private static extern int _pfseModifyParameterFileName(IntPtr node, [MarshalAs(UnmanagedType.LPStr)]string newName);
        /// <summary>
        /// Replaces a filename value; the wrapper's val is passed as the import's newName argument.
        /// </summary>
        internal static void pfseModifyParameterFileName(IntPtr node, string val)
        {
            int ret = _pfseModifyParameterFileName(node, val);
            if (ret != 0)
                throw new PFSException(pfsGetErrorMessageFromErrorCode(ret));
        }

        /// <summary>
        /// UNDEFINED params
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsIsUndefinedPar", SetLastError = false)]
        public static extern bool pfsIsUndefinedPar(IntPtr node);

        /// <summary>
        /// addUndefinedPar
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddUndefinedPar", CharSet = CharSet.Ansi)] // needed for error message fetching
        public static extern void pfsAddUndefinedPar(IntPtr hand);
        /// <summary>
        /// Checked undefined-parameter adder; it reports through the data error text like the other
        /// plain adders.
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsAddUndefinedParS", CharSet = CharSet.Ansi)] // needed for error message fetching
        private static extern PFSErrorCode _pfsAddUndefinedParS(IntPtr hand);
        /// <summary>
        /// Throws with the handle's data error message unless the result is pfs_ERR_NONE.
        /// </summary>
        public static void pfsAddUndefinedParS(IntPtr hand)
        {
            if (_pfsAddUndefinedParS(hand) != PFSErrorCode.pfs_ERR_NONE)
                throw new PFSException(pfsGetErrorFromPfsData(hand));
        }

        /// <summary>
        /// For getting error messages
        /// </summary>
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetErrorMessageFromErrorCode", SetLastError = false)]
        private static extern IntPtr _pfsGetErrorMessageFromErrorCode(int errorCode);
        /// <summary>
        /// Looks up text for a raw int code; a zero pointer gives null, and the pfse wrappers pass
        /// the result straight into PFSException.
        /// </summary>
        public static string pfsGetErrorMessageFromErrorCode(int errorCode)
        {
            IntPtr s = _pfsGetErrorMessageFromErrorCode(errorCode);
            if (s == IntPtr.Zero)
                return null;
            else
                return Marshal.PtrToStringAnsi(s);
        }
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetErrorFromPfsData", SetLastError = false)]
        private static extern IntPtr _pfsGetErrorFromPfsData(IntPtr handle);
        /// <summary>
        /// Reads the last data error text stored on a handle; the S wrappers call this right after
        /// a failed call on the same handle.
        /// </summary>
        public static string pfsGetErrorFromPfsData(IntPtr handle)
        {
            IntPtr s = _pfsGetErrorFromPfsData(handle);
            if (s == IntPtr.Zero)
                return null;
            else
                return Marshal.PtrToStringAnsi(s);
        }
        [DllImport(PFSPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "pfsGetErrorFromPfsClob", SetLastError = false)]
        private static extern IntPtr _pfsGetErrorFromPfsClob(IntPtr handle);
        /// <summary>
        /// Reads the CLOB error text for a node or handle; used by the CLOB S wrappers for failures
        /// other than pfs_ERR_CLOB and for pfs_ERR_CLOBDATAADD.
        /// </summary>
        public static string pfsGetErrorFromPfsClob(IntPtr handle)
        {
            IntPtr s = _pfsGetErrorFromPfsClob(handle);
            if (s == IntPtr.Zero)
                return null;
            else
                return Marshal.PtrToStringAnsi(s);
        }
    }

    #endregion
}
