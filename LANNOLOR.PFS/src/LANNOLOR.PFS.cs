/*
 * Wraps a native PFS library, reached through PFSDllWrapper, so managed code can load, query, edit
 * and write PFS parameter trees. PFSFile owns the root handle of a loaded file and hands out
 * PFSSection and PFSKeyword wrappers around node pointers in that tree. After most native calls
 * these wrappers read the library's global error code and turn a non-OK code into a PFSException.
 * PfsHelper offers static methods over raw IntPtr handles that pass results straight through,
 * leaves error checks to the caller through PfsGetErrMsg, and maps .NET values to PFS values by
 * testing the runtime type in a fixed order. PFSExtensions adds writers on IPFSBuilder that expand
 * dates and mixed typed values into sequences of primitive adds.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using LANNOLOR.PFS;


namespace LANNOLOR.PFS
{
    /// <summary>
    /// PFS exception
    /// </summary>
    [ComVisible(true)]
    [Guid("B12A34BD-D72A-4435-99CF-D2AFBB34AB91")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PFSException : Exception
    {
        /// <summary>
        /// Both constructors are internal, so code outside the assembly can catch this exception
        /// but normally cannot construct it; PFSNodeName stays null unless code in the assembly
        /// assigns it.
        /// </summary>
        internal PFSException(string message)
            : base(message)
        {
        }

        internal PFSException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public string PFSNodeName { get; internal set; }
    }
}

namespace LANNOLOR.PFS
{
    /// <summary>
    /// PFS extension methods
    /// </summary>
    public static class PFSExtensions
    {
        /// <summary>
        /// Each value goes to the builder's single-value AddDouble in enumeration order, so the
        /// values become consecutive parameters; an empty sequence adds nothing.
        /// </summary>
        public static void AddDouble(this IPFSBuilder builder, IEnumerable<Double> values)
        {
            foreach (var item in values)
            {
                builder.AddDouble(item);
            }
        }

        /// <summary>
        /// With a single double argument, C# binds to the builder's own instance method, because
        /// instance methods win over extensions. This overload is reached for zero, two or more
        /// values, or an explicit array.
        /// </summary>
        public static void AddDouble(this IPFSBuilder builder, params Double[] values)
        {
            foreach (var item in values)
            {
                builder.AddDouble(item);
            }
        }

        /// <summary>
        /// Forwards each integer in enumeration order to the builder's single-value AddInt; an
        /// empty sequence adds nothing.
        /// </summary>
        public static void AddInt(this IPFSBuilder builder, IEnumerable<Int32> values)
        {
            foreach (var item in values)
            {
                builder.AddInt(item);
            }
        }

        /// <summary>
        /// Like the Double params overload, a single int binds to the builder's instance AddInt, so
        /// this overload runs only for zero, several values or an array.
        /// </summary>
        public static void AddInt(this IPFSBuilder builder, params Int32[] values)
        {
            foreach (var item in values)
            {
                builder.AddInt(item);
            }
        }

        /// <summary>
        /// Add a DateTime to a PFS keyword
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="date"></param>
        public static void AddDateTime(this IPFSBuilder builder, DateTime date)
        {
            // Writes six integers, not a string: year, month, day, hour, minute, second. Fractions
            // of a second are dropped, so a time of 14:05:09.750 contributes 14, 5, 9 as its last
            // three integers.
            AddInt(builder, date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
        }

        /// <summary>
        /// Add a date to a PFS keyword
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="date"></param>
        public static void AddDate(this IPFSBuilder builder, DateTime date)
        {
            // Writes only year, month and day as three integers. The time of day is ignored.
            AddInt(builder, date.Year, date.Month, date.Day);
        }

        /// <summary>
        /// Add a time to a PFS keyword
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="date"></param>
        public static void AddTime(this PFSBuilder builder, DateTime date)
        {
            // Calls the params Int32[] overload with hour, minute and second. The date part and
            // the milliseconds are not written.
            AddInt((IPFSBuilder)builder, date.Hour, date.Minute, date.Second);
        }

        /// <summary>
        /// Add a PFS keyword and set the values
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="keyName"></param>
        /// <param name="values"></param>
        public static void AddKeywordValues(this IPFSBuilder builder, String keyName, params Object[] values)
        {
            // The keyword is added first, followed by each value in argument order. With no
            // values, the keyword is added with no parameters.
            builder.AddKeyword(keyName);

            foreach (var item in values)
            {
                // The type tests run in this order and the first match decides how the value is
                // written. A null item matches no test and reaches item.GetType() in the else
                // branch, which throws NullReferenceException.
                if (item is Boolean)
                {
                    builder.AddBool((Boolean)item);
                }
                else if (item is Int32)
                {
                    builder.AddInt((Int32)item);
                }
                else if (item is UInt32)
                {
                    // Reinterprets the bits as signed. In an unchecked context, UInt32.MaxValue
                    // (4294967295) is written as -1.
                    builder.AddInt((Int32)(UInt32)item);
                }
                else if (item is Single)
                {
                    // Single is widened to Double. The widened value keeps the float's binary
                    // value, so 0.1f is written as about 0.100000001490116 rather than 0.1.
                    builder.AddDouble((Double)(Single)item);
                }
                else if (item is Double)
                {
                    builder.AddDouble((Double)item);
                }
                else if (item is String)
                {
                    builder.AddString((String)item);
                }
                else if (item is DateTime)
                {
                    // A DateTime becomes six integer parameters through AddDateTime. PfsHelper
                    // instead writes a DateTime as a single formatted string.
                    builder.AddDateTime((DateTime)item);
                }
                else
                {
                    // This throws after the keyword and any earlier values have already been
                    // added, so the keyword is left with only the values that came before the
                    // unsupported one.
                    throw new ArgumentException(String.Format("Value of type '{0}' is not supported", item.GetType()));
                }
            }
        }

        /// <summary>
        /// Recusively search for a PFS section
        /// </summary>
        /// <param name="pfsFile"></param>
        /// <param name="sectionName"></param>
        /// <returns></returns>
        [Obsolete("Will be removed in future versions")]
        public static PFSSection FindSection(this PFSFile pfsFile, string sectionName)
        {
            // Target numbers start at 1, and the count is re-read from the native library on each
            // pass. GetTarget(i) uses the throwing variant, and the first non-null section found
            // by a target's FindSection is returned. If every target returns null, the method
            // returns null.
            for (var i = 1; i <= pfsFile.GetTargetsCount(); i++)
            {
                PFSSection sect = pfsFile.GetTarget(i).FindSection(sectionName);
                if (sect != null)
                {
                    return sect;
                }
            }
            return null;
        }
    }
}

namespace LANNOLOR.PFS
{
    /// <summary>
    /// A PFS (Parameter Filw System) file
    /// </summary>
    [ComVisible(true)]
    [Guid("8F2AA306-7992-4865-AE9E-B8007A03BFB8")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PFSFile
    {
        /// <summary>
        /// The root handle is owned by this instance and passed to every native call. It is
        /// IntPtr.Zero until the load succeeds and again after Close.
        /// </summary>
        IntPtr _pfsHandle = IntPtr.Zero; //pointer to PFS root node

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filePath">Path of existing PFS to load</param>
        public PFSFile(String filePath)
            : this(filePath, false)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filePath">Path of existing PFS to load</param>
        /// <param name="silent"></param>
        public PFSFile(String filePath, Boolean silent)
        {
            // The existence check comes first, so a missing path gives FileNotFoundException
            // rather than a PFSException from the native load.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("File not found", filePath);
            }

            //open file
            _pfsHandle = PFSDllWrapper.pfsLoadFile(filePath, silent);
            // The native library reports failure through a global error code rather than a return
            // value. It is read right after each call, and the same pattern repeats through this
            // class.
            PFSErrorCode errorCode = PFSDllWrapper.pfsGetErrorGlb();
            if (errorCode != PFSErrorCode.OK)
            {
                throw new PFSException("Could not load file : " + filePath + " (" + PFSDllWrapper.pfsErrorCodeToErrorMessage(errorCode) + ")");
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~PFSFile()
        {
            // Passes false because the object is already being finalized, so GC.SuppressFinalize
            // is not called from here.
            Close(false);
        }

        /// <summary>
        /// Get the number of targets, i.e. top level parameters in the file
        /// </summary>
        /// <returns>Number of targets in file</returns>
        public int GetTargetsCount()
        {
            // Returns the native count directly; unlike GetTarget, no error code is checked here.
            return PFSDllWrapper.pfsGetNoTargets(_pfsHandle);
        }

        /// <summary>
        /// Get the number of targets in the file
        /// </summary>
        public int Count
        {
            get { return this.GetTargetsCount(); }
        }

        /// <summary>
        /// Get a target based on its number and an index
        /// </summary>
        /// <param name="targetIndex">Number of target to return (base 0)</param>
        /// <returns>'Level 1' section corresponding the the supplied indices</returns>
        public PFSSection this[int targetIndex]
        {
            // Converts the zero-based index to the library's one-based number, so this[0] is
            // GetTarget(1). An out-of-range index throws, because the mandatory variant is used.
            get { return this.GetTarget(targetIndex + 1); }
        }

        public PFSSection this[string targetName]
        {
            // With only a name, this returns the first target of that name (number 1) and throws
            // if there is none.
            get { return this.GetTarget(targetName, 1); }
        }

        public PFSSection this[string targetName, int targetIndex]
        {
            // The index counts only targets with that name, so ["X", 1] returns the second target
            // named X.
            get { return this.GetTarget(targetName, targetIndex + 1); }
        }

        /// <summary>
        /// Get a target based on its number
        /// </summary>
        /// <param name="targetNumber">Number of target to return. Numbering starts at 1</param>
        /// <returns >PFSSection corresponding to number</returns>
        public PFSSection GetTarget(int targetNumber)
        {
            // Uses the mandatory variant, so a missing target throws instead of returning null.
            return GetTarget(targetNumber, true);
        }

        /// <summary>
        /// Get a target based on its number
        /// </summary>
        /// <param name="targetNumber">Number of target to return. Numbering starts at 1</param>
        /// <param name="mandatory">Throw exception if target is not found?</param>
        /// <returns >PFSSection corresponding to number</returns>
        public PFSSection GetTarget(int targetNumber, Boolean mandatory)
        {
            IntPtr pfsSect = PFSDllWrapper.pfsTargetByNum(_pfsHandle, targetNumber);
            PFSErrorCode errorCode = PFSDllWrapper.pfsGetErrorGlb();
            // The error code is checked before the handle, so a library error throws even when
            // mandatory is false.
            if (errorCode != PFSErrorCode.OK)
            {
                throw new PFSException("GetTarget(" + targetNumber.ToString() + ") failed (" + PFSDllWrapper.pfsErrorCodeToErrorMessage(errorCode) + ")");
            }

            // A zero handle with an OK error code means the target does not exist; mandatory then
            // decides between throwing and returning null.
            if (pfsSect == IntPtr.Zero)
            {
                if (mandatory)
                {
                    throw new PFSException("Target number " + targetNumber.ToString() + " out of range");
                }
                return null;
            }

            // Each call creates a new wrapper, so two lookups of the same target give two distinct
            // PFSSection objects over one node.
            return new PFSSection(pfsSect);
        }

        /// <summary>
        /// Get a target based on its number and an index
        /// </summary>
        /// <param name="targetName">Name of target, </param>
        /// <param name="targetNumber">Number of target to return. Numbering starts at 1</param>
        /// <returns>PFSSection corresponding to number</returns>
        public PFSSection GetTarget(string targetName, int targetNumber)
        {
            return GetTarget(targetName, targetNumber, true);
        }

        /// <summary>
        /// Get a target based on its number and an index
        /// </summary>
        /// <param name="targetName">Name of target</param>
        /// <param name="targetNumber">Number of target to return. Numbering starts at 1</param>
        /// <param name="mandatory">Throw exception if target is not found?</param>
        /// <returns>PFSSection corresponding to number</returns>
        public PFSSection GetTarget(string targetName, int targetNumber, Boolean mandatory)
        {
            IntPtr pfsSect = PFSDllWrapper.pfsTargetByNameNum(_pfsHandle, targetName, targetNumber);
            PFSErrorCode errorCode = PFSDllWrapper.pfsGetErrorGlb();
            // The error check is the same as in the numeric overload, but the target is matched by
            // name and by its occurrence number among targets of that name.
            if (errorCode != PFSErrorCode.OK)
            {
                throw new PFSException("GetTarget(" + targetName + ", " + targetNumber.ToString() + ") failed (" + PFSDllWrapper.pfsErrorCodeToErrorMessage(errorCode) + ")");
            }

            // A zero handle with no error means no target with this name and number exists;
            // mandatory decides between throwing and returning null.
            if (pfsSect == IntPtr.Zero)
            {
                if (mandatory)
                {
                    throw new PFSException("Target name " + targetName + ", number " + targetNumber.ToString() + " not found");
                }
                return null;
            }

            return new PFSSection(pfsSect);
        }

        /// <summary>
        /// Get section from handle
        /// </summary>
        /// <param name="sectionPath">Name of the section handle (i.e. SetupFile/Model/NetFile)</param>
        /// <returns>PFSSection found at the path, or null</returns>
        public PFSSection GetSectionFromHandle(string sectionPath)
        {
            // The path is resolved by the native library from the root handle. A native error
            // still throws.
            IntPtr pfsSect = PFSDllWrapper.pfsFindSectionByHandle(_pfsHandle, sectionPath);
            PFSErrorCode errorCode = PFSDllWrapper.pfsGetErrorGlb();
            if (errorCode != PFSErrorCode.OK)
            {
                throw new PFSException("GetSectionFromHandle(" + sectionPath + ") failed (" + PFSDllWrapper.pfsErrorCodeToErrorMessage(errorCode) + ")");
            }

            // Unlike GetTarget, a path that is not found always yields null and there is no
            // throwing option.
            if (pfsSect == IntPtr.Zero)
                return null;

            return new PFSSection(pfsSect);
        }

        /// <summary>
        /// Get or set the project result folder.
        /// </summary>
        /// <remarks>In PFS files with more than one target, the folder is taken from the first target</remarks>
        public string ProjectResultFolder
        {
            set
            {
                // Null is turned into an empty string before the native call.
                if (value == null)
                {
                    value = "";
                }
                // The setter writes through the root handle, while the getter reads back through
                // the first target.
                PFSDllWrapper.pfsSetProjectResultRoot(_pfsHandle, value);
            }
            get
            {
                // With no targets this returns null instead of letting GetTarget(1) throw.
                if (GetTargetsCount() == 0)
                {
                    return null;
                }


                PFSSection target = GetTarget(1);

                return target.GetProjectResultFolder();
            }
        }

        /// <summary>
        /// Determines if custom result folder is in use
        /// </summary>
        public Boolean UseCustomResultFolder
        {
            get
            {
                Boolean useCustomResultFolder;
                // With no targets, no custom folder can be in use, so this returns false.
                if (GetTargetsCount() == 0)
                {
                    return false;
                }


                PFSSection target = GetTarget(1);


                // The returned folder string is discarded; only the out flag is used.
                target.GetCustomResultFolder(out useCustomResultFolder);
                return useCustomResultFolder;
            }
        }

        /// <summary>
        /// Get the custom result folder
        /// </summary>
        public String CustomResultFolder
        {

            get
            {
                Boolean useCustomResultFolder;
                // With no targets, this returns null, as ProjectResultFolder does.
                if (GetTargetsCount() == 0)
                {
                    return null;
                }

                PFSSection target = GetTarget(1);

                // Returns the stored custom folder whether or not it is active. Callers need
                // UseCustomResultFolder to know whether it applies.
                return target.GetCustomResultFolder(out useCustomResultFolder);

            }
        }

        /// <summary>
        /// Get the path of the results folder
        /// Is either the project result folder or the custom result folder, if it is active
        /// </summary>
        /// <returns></returns>
        public String GetResultFolder()
        {
            // With no targets, this returns null and does not append a separator.
            if (GetTargetsCount() == 0)
            {
                return null;
            }


            PFSSection target = GetTarget(1);


            // Whether the custom or the project folder is chosen is decided inside
            // PFSSection.GetResultFolder.
            var path = target.GetResultFolder();

            // Only Path.DirectorySeparatorChar is tested, so "C:\Res" becomes "C:\Res\" on Windows
            // and a path that already ends in that separator is left as it is.
            if (!path[path.Length - 1].Equals(Path.DirectorySeparatorChar))
                path += Path.DirectorySeparatorChar;

            return path;
        }

        /// <summary>
        /// An explicit Close passes true, so the finalizer will not run a second close later.
        /// </summary>
        public void Close()
        {
            Close(true);
        }

        /// <summary>
        /// Close PFS file
        /// </summary>
        void Close(bool disposing)
        {
            // A zero handle skips the native call, so repeated Close calls do nothing natively.
            if (_pfsHandle != IntPtr.Zero)
            {
                PFSDllWrapper.pfsClose(ref _pfsHandle);
                PFSErrorCode errorCode = PFSDllWrapper.pfsGetErrorGlb();
                if (errorCode != PFSErrorCode.OK)
                {
                    throw new PFSException("Closing PFS file failed (" + PFSDllWrapper.pfsErrorCodeToErrorMessage(errorCode) + ")");
                }
            }
            _pfsHandle = IntPtr.Zero;

            // Only the explicit Close path suppresses finalization, which stops the finalizer from
            // repeating work on an object that is already closed.
            if (disposing)
                GC.SuppressFinalize(this);
        }

        public void DeleteTarget(int targetNumber)
        {
            // The deletion works on the root node returned by pfsGetRoot rather than on _pfsHandle
            // itself. No error code is read afterwards.
            PFSDllWrapper.pfseDeleteSection(PFSDllWrapper.pfsGetRoot(_pfsHandle), targetNumber);
        }

        public void DeleteTarget(string targetName, int targetNumber)
        {
            // The name-and-number form removes a target chosen by its name and by its occurrence
            // among targets of that name, again under the root node from pfsGetRoot.
            PFSDllWrapper.pfseDeleteSection(PFSDllWrapper.pfsGetRoot(_pfsHandle), targetName, targetNumber);
        }

        public PFSSection InsertNewTarget(string targetName, int position)
        {
            // The name and position are passed unchanged to the native insert, and the new
            // section's handle is wrapped only if it is non-zero.
            IntPtr sectionHandle = PFSDllWrapper.pfseInsertNewSection(PFSDllWrapper.pfsGetRoot(_pfsHandle), targetName, position);
            if (sectionHandle != IntPtr.Zero)
            {
                return new PFSSection(sectionHandle);
            }
            // The global error code is read only when the insert returned a zero handle.
            var err = PFSDllWrapper.pfsGetErrorGlb();
            if (err != PFSErrorCode.OK)
            {
                throw new PFSException(PFSDllWrapper.pfsGetErrorMessageFromErrorCode((int)err));
            }
            // A zero handle with an OK error code gives this generic message.
            throw new PFSException("UnknownException");
        }

        /// <summary>
        /// Native write errors are checked here, so a failed write raises a PFSException.
        /// </summary>
        public void Write(string filePath)
        {
            // Writes the tree to the given path; the handle stays open, so the same file can be
            // written again or edited further.
            PFSDllWrapper.pfsWrite(_pfsHandle, filePath);
            PFSErrorCode errorCode = PFSDllWrapper.pfsGetErrorGlb();
            if (errorCode != PFSErrorCode.OK)
            {
                throw new PFSException("Could not write file : " + filePath + " (" + PFSDllWrapper.pfsErrorCodeToErrorMessage(errorCode) + ")");
            }
        }
    }
}

namespace LANNOLOR.PFS
{
    /// <summary>
    /// Class handling PFS reading and writing
    /// </summary>
    public class PfsHelper
    {

        /// <summary>
        /// DateTime values are written as strings in this layout with InvariantCulture, so the
        /// digits and the ':' separators do not depend on the current culture.
        /// </summary>
        private const string DateTimeFormat = "yyyy MM dd HH:mm:ss";

        #region Static Methods

        public static IntPtr PfsCreate()
        {
            // Returns a raw root handle with no wrapper; PfsClose is the matching release in this
            // class.
            return PFSDllWrapper.pfsCreate();
        }

        public static IntPtr PfsLoadFile(string filename, bool quiet)
        {
            // Unlike the PFSFile constructor, this neither checks that the file exists nor reads
            // the error code; callers check with PfsGetErrMsg.
            return PFSDllWrapper.pfsLoadFile(filename, quiet);
        }

        public static void PfsWrite(IntPtr pfsRoot, string filename)
        {
            PFSDllWrapper.pfsWrite(pfsRoot, filename);
        }

        public static void PfsClose(ref IntPtr pfsRoot)
        {
            PFSDllWrapper.pfsClose(ref pfsRoot);
        }

        public static string PfsGetErrMsg()
        {
            var errCode = PFSDllWrapper.pfsGetErrorGlb();

            // An empty string means the library's global error code was OK when this was called.
            if (errCode != PFSErrorCode.OK)
            {
                return PFSDllWrapper.pfsGetErrorMessageFromErrorCode((int)errCode);
            }

            return String.Empty;
        }

        public static string PfsGetErrMsgFromPfsClob(IntPtr pfsSect)
        {
            return PFSDllWrapper.pfsGetErrorFromPfsClob(pfsSect);
        }

        public static void PfsAddTarget(IntPtr pfsRoot, string targetName)
        {
            PFSDllWrapper.pfsAddTarget(pfsRoot, targetName);
        }

        public static void PfsAddSection(IntPtr pfsSect, string sectName)
        {
            PFSDllWrapper.pfsAddSection(pfsSect, sectName);
        }

        public static void PfsEndSection(IntPtr pfsSect)
        {
            PFSDllWrapper.pfsEndSection(pfsSect);
        }

        /// <summary>
        /// Get a target based on its number and an index
        /// </summary>
        /// <param name="pfsRoot"></param>
        /// <param name="targetName">Name of target, </param>
        /// <param name="targetNo">Number of target to return. Numbering starts at 1</param>
        /// <returns>Handle of the target</returns>
        public static IntPtr PfsGetTarget(IntPtr pfsRoot, string targetName, int targetNo)
        {
            // Target numbers start at 1, as in PFSFile.GetTarget. A missing target yields whatever
            // handle the native call returns, without a check.
            return PFSDllWrapper.pfsTargetByNameNum(pfsRoot, targetName, targetNo);
        }

        public static IntPtr PfsGetSection(IntPtr pfsSect, int sectNo)
        {
            return PFSDllWrapper.pfsSectionByNum(pfsSect, sectNo);
        }

        public static IntPtr PfsGetSection(IntPtr pfsSect, string sectName, int sectNo)
        {
            return PFSDllWrapper.pfsSectionByNameNum(pfsSect, sectName, sectNo);
        }

        public static IntPtr PfsGetSectionByHandler(IntPtr pfsNode, string sectPath)
        {
            return PFSDllWrapper.pfsFindSectionByHandle(pfsNode, sectPath);
        }

        public static IntPtr PfsGetKeyword(IntPtr pfsSect, string keywordName, int keywordNo)
        {
            return PFSDllWrapper.pfsKeywordByNameNum(pfsSect, keywordName, keywordNo);
        }

        public static int PfsGetKeywordNum(IntPtr pfsSect)
        {
            return PFSDllWrapper.pfsGetNoKeywords(pfsSect);
        }

        public static IntPtr PfsGetParam(IntPtr pfsSect, string keyword, int keywordNo, int paramNo)
        {
            // A missing keyword gives IntPtr.Zero, which the read helpers below treat as a signal
            // to return their default value.
            IntPtr pfsKeywordPtr = PFSDllWrapper.pfsKeywordByNameNum(pfsSect, keyword, keywordNo);

            if (pfsKeywordPtr == IntPtr.Zero)
            {
                return IntPtr.Zero;
            }

            return PFSDllWrapper.pfsParamByNum(pfsKeywordPtr, paramNo);
        }

        public static IntPtr PfsGetParam(IntPtr pfsKeyword, int paramNo)
        {
            return PFSDllWrapper.pfsParamByNum(pfsKeyword, paramNo);
        }

        public static double PfsGetDouble(IntPtr pfsKeyword, int paramNo)
        {
            IntPtr pfsParam = PFSDllWrapper.pfsParamByNum(pfsKeyword, paramNo);
            // A missing parameter returns 0, which callers cannot tell apart from a stored zero.
            if (pfsParam == IntPtr.Zero)
            {
                return 0d;
            }

            return PFSDllWrapper.pfsGetDouble(pfsParam);
        }

        public static double PfsGetDouble(IntPtr pfsNode)
        {
            return PFSDllWrapper.pfsGetDouble(pfsNode);
        }

        public static string PfsReadFilename(IntPtr pfsNode)
        {
            return PFSDllWrapper.pfsGetFilename(pfsNode);
        }

        public static string PfsReadString(IntPtr pfsNode)
        {
            return PFSDllWrapper.pfsGetString(pfsNode);
        }


        public static string PfsReadFilename(IntPtr pfsSect, string keyword, int keywordNo, int paramNo, string defVal)
        {
            // defVal is returned when either the keyword or the parameter is missing.
            IntPtr pfsParamPtr = PfsGetParam(pfsSect, keyword, keywordNo, paramNo);

            if (pfsParamPtr == IntPtr.Zero)
            {
                return defVal;
            }

            return PFSDllWrapper.pfsGetFilename(pfsParamPtr);
        }

        public static T[] PfsReadParam<T>(IntPtr pfsSect, String keyword, int keywordNo)
        {
            Type elmType = typeof(T);
            T[] paramList = null;
            IntPtr pfsKeywordPtr = PFSDllWrapper.pfsKeywordByNameNum(pfsSect, keyword, keywordNo);

            // A missing keyword returns null rather than an empty array. A keyword with zero
            // parameters returns an empty array.
            if (pfsKeywordPtr == IntPtr.Zero)
            {
                return paramList;
            }

            int paramNum = PFSDllWrapper.pfsGetNoParams(pfsKeywordPtr);

            paramList = new T[paramNum];

            object val = null;
            // Native parameter numbers start at 1 and are stored at k - 1, so parameter 1 goes to
            // element 0.
            for (int k = 1; k <= paramNum; k++)
            {
                IntPtr pfsParam = PFSDllWrapper.pfsParamByNum(pfsKeywordPtr, k);
                // The branch is chosen by typeof(T), which is the same for every element, so all
                // parameters of the keyword are read as the same type.
                if (elmType == typeof(bool))
                {
                    val = PFSDllWrapper.pfsGetBool(pfsParam);
                }
                else if (elmType == typeof(int) || elmType.IsEnum)
                {
                    // Enums are read as Int32. The final (T)val unboxes that boxed Int32, which
                    // succeeds for enums whose underlying type is Int32 and throws
                    // InvalidCastException for other underlying types.
                    val = PFSDllWrapper.pfsGetInt(pfsParam);
                }
                else if (elmType == typeof(uint))
                {
                    // Convert.ToUInt32 throws OverflowException for a negative stored int such as
                    // -1.
                    val = Convert.ToUInt32(PFSDllWrapper.pfsGetInt(pfsParam));
                }
                else if (elmType == typeof(float))
                {
                    val = PFSDllWrapper.pfsGetFloat(pfsParam);
                }
                else if (elmType == typeof(double))
                {
                    val = PFSDllWrapper.pfsGetDouble(pfsParam);
                }
                else if (elmType == typeof(string))
                {
                    val = PFSDllWrapper.pfsGetString(pfsParam);
                }
                else if (elmType == typeof(DateTime))
                {
                    // The string is parsed by ParseDateTimeStr, which throws FormatException if no
                    // culture accepts it.
                    val = ParseDateTimeStr(PFSDllWrapper.pfsGetString(pfsParam));
                }
                else if (elmType == typeof(Guid))
                {
                    Guid outGuid;
                    // Text that does not parse as a Guid gives Guid.Empty rather than an
                    // exception.
                    if (Guid.TryParse(PFSDllWrapper.pfsGetString(pfsParam), out outGuid))
                    {
                        val = outGuid;
                    }
                    else
                    {
                        val = Guid.Empty;
                    }
                }

                else if (elmType == typeof(Color))
                {
                    // The stored int is read as a signed ARGB value, which matches Color.ToArgb
                    // used by PfsWriteParams.
                    val = Color.FromArgb(PFSDllWrapper.pfsGetInt(pfsParam));
                }
                else
                {
                    // This is thrown inside the loop, so for a keyword with zero parameters an
                    // unsupported T still returns an empty array without error.
                    throw new Exception("Unsupported pfs param type");
                }

                paramList[k - 1] = (T)val;
            }

            return paramList;
        }

        public static T PfsReadParam<T>(IntPtr pfsParam, T defVal)
        {
            // Only a zero handle gives defVal; a present parameter is read with the getter chosen
            // by T, without checking what type the node actually holds.
            if (pfsParam == IntPtr.Zero)
            {
                return defVal;
            }
            object val = null;

            Type elmType = typeof(T);
            if (elmType == typeof(bool))
            {
                val = PFSDllWrapper.pfsGetBool(pfsParam);
            }
            else if (elmType == typeof(int) || elmType.IsEnum)
            {
                val = PFSDllWrapper.pfsGetInt(pfsParam);
            }
            else if (elmType == typeof(uint))
            {
                val = Convert.ToUInt32(PFSDllWrapper.pfsGetInt(pfsParam));
            }
            else if (elmType == typeof(float))
            {
                val = PFSDllWrapper.pfsGetFloat(pfsParam);
            }
            else if (elmType == typeof(double))
            {
                val = PFSDllWrapper.pfsGetDouble(pfsParam);
            }
            else if (elmType == typeof(string))
            {
                val = PFSDllWrapper.pfsGetString(pfsParam);
            }
            else if (elmType == typeof(DateTime))
            {
                val = ParseDateTimeStr(PFSDllWrapper.pfsGetString(pfsParam));
            }
            else if (elmType == typeof(Guid))
            {
                Guid outGuid;
                if (Guid.TryParse(PFSDllWrapper.pfsGetString(pfsParam), out outGuid))
                {
                    val = outGuid;
                }
                else
                {
                    val = Guid.Empty;
                }
            }

            else if (elmType == typeof(Color))
            {
                val = Color.FromArgb(PFSDllWrapper.pfsGetInt(pfsParam));
            }
            else
            {
                throw new Exception("Unsupported pfs param type");
            }

            return (T)val;
        }

        /// <summary>
        /// Combines the lookup and the read, so a missing keyword or a missing parameter returns
        /// defVal.
        /// </summary>
        public static T PfsReadParam<T>(IntPtr pfsSect, string keyword, int keywordNo, int paramNo, T defVal)
        {
            IntPtr pfsParamPtr = PfsGetParam(pfsSect, keyword, keywordNo, paramNo);

            return PfsReadParam(pfsParamPtr, defVal);
        }


        public static void PfsWriteFilename(IntPtr pfsRoot, string filename)
        {
            // Adds a filename value with no keyword before it.
            PFSDllWrapper.pfsAddFilename(pfsRoot, filename);
        }

        public static void PfsWriteFilename(IntPtr pfsRoot, string keyword, string filename)
        {
            // Adds the keyword, then one filename value.
            PFSDllWrapper.pfsAddKeyword(pfsRoot, keyword);
            PFSDllWrapper.pfsAddFilename(pfsRoot, filename);
        }

        public static void PfsWriteParams(IntPtr pfsRoot, params object[] paramList)
        {
            // A null array returns without writing anything; a literal null passed as the only
            // argument binds as a null array.
            if (paramList == null)
            {
                return;
            }

            foreach (var param in paramList)
            {
                // The first matching test decides how a value is written. A null element fails
                // every test and throws NullReferenceException at param.GetType().
                if (param is bool)
                {
                    PFSDllWrapper.pfsAddBool(pfsRoot, (bool)param);
                }
                else if (param is int)
                {
                    PFSDllWrapper.pfsAddInt(pfsRoot, (int)param);
                }
                else if (param is uint)
                {
                    // The uint is reinterpreted as a signed int, so 4294967295 is written as -1 in
                    // an unchecked context.
                    PFSDllWrapper.pfsAddInt(pfsRoot, (int)(uint)param);
                }
                else if (param is float)
                {
                    PFSDllWrapper.pfsAddFloat(pfsRoot, (float)param);
                }
                else if (param is double)
                {
                    PFSDllWrapper.pfsAddDouble(pfsRoot, (double)param);
                }
                else if (param is string)
                {
                    PFSDllWrapper.pfsAddString(pfsRoot, (string)param);
                }
                else if (param is DateTime)
                {
                    // A DateTime is stored as a single string in DateTimeFormat, and
                    // PfsReadParam<DateTime> reads it back through ParseDateTimeStr.
                    PFSDllWrapper.pfsAddString(pfsRoot, ((DateTime)param).ToString(DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture));
                }
                else if (param.GetType().IsEnum)
                {
                    // The (int) cast unboxes the enum and succeeds only when its underlying type
                    // is Int32; other underlying types throw InvalidCastException.
                    PFSDllWrapper.pfsAddInt(pfsRoot, (int)param);
                }
                else if (param is Guid)
                {
                    // A Guid is stored as its string form, and PfsReadParam<Guid> reads it back
                    // with Guid.TryParse.
                    PFSDllWrapper.pfsAddString(pfsRoot, ((Guid)param).ToString());
                }
                else if (param is Color)
                {
                    // A Color is stored as its ARGB int, which PfsReadParam<Color> turns back into
                    // a color with Color.FromArgb.
                    PFSDllWrapper.pfsAddInt(pfsRoot, ((Color)param).ToArgb());
                }
                else if (param is Array)
                {
                    // Each array element is written through a recursive call, so nested arrays are
                    // flattened and new[] {1, 2} becomes two consecutive int values. Strings are
                    // not arrays, so they take the string branch.
                    foreach (var p in param as Array)
                        PfsWriteParams(pfsRoot, p);
                }
                else
                {
                    // Values earlier in the list have already been written when this is thrown.
                    throw new Exception("Unsupported pfs param type");
                }
            }
        }

        public static void PfsWriteKeyword(IntPtr pfsRoot, string keyword, params object[] paramList)
        {
            // The keyword is added before its values, the same order the other keyword writers
            // use.
            PFSDllWrapper.pfsAddKeyword(pfsRoot, keyword);
            PfsWriteParams(pfsRoot, paramList);
        }

        public static void PfsWriteClob(IntPtr pfsRoot, bool addClob, params object[] paramList)
        {
            // When addClob is true, a CLOB is started before the values are added. The recursive
            // call for arrays passes false.
            if (addClob)
            {
                PFSDllWrapper.pfsAddClob(pfsRoot);
            }

            // A null array still leaves a started CLOB in place if addClob was true.
            if (paramList == null)
                return;

            foreach (var param in paramList)
            {
                if (param is bool)
                {
                    PFSDllWrapper.pfsAddClobBool(pfsRoot, (bool)param);
                }
                else if (param is int || param is uint)
                {
                    // int and uint share one branch; a uint is reinterpreted, so 4294967295
                    // becomes -1.
                    PFSDllWrapper.pfsAddClobInt(pfsRoot, param is uint ? (int)(uint)param : (int)param);
                }
                else if (param is float)
                {
                    PFSDllWrapper.pfsAddClobFloat(pfsRoot, (float)param);
                }
                else if (param is double)
                {
                    PFSDllWrapper.pfsAddClobDouble(pfsRoot, (double)param);
                }
                else if (param is string)
                {
                    PFSDllWrapper.pfsAddClobString(pfsRoot, (string)param);
                }
                else if (param is DateTime)
                {
                    // A DateTime is written as a string in the same DateTimeFormat used for plain
                    // parameters.
                    PFSDllWrapper.pfsAddClobString(pfsRoot, ((DateTime)param).ToString(DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture));
                }
                else if (param.GetType().IsEnum)
                {
                    // As with plain parameters, an enum is written as its int value; the cast
                    // needs an Int32 underlying type.
                    PFSDllWrapper.pfsAddClobInt(pfsRoot, (int)param);
                }
                else if (param is Guid)
                {
                    // A Guid is written as its string form, which PfsReadClob<Guid> turns back
                    // into a Guid.
                    PFSDllWrapper.pfsAddClobString(pfsRoot, ((Guid)param).ToString());
                }
                else if (param is Array)
                {
                    foreach (var p in param as Array)
                        PfsWriteClob(pfsRoot, false, p);
                }
                else
                {
                    // Color has no CLOB branch, so a Color value ends up here.
                    throw new Exception("Unsupported pfs CLOB param type");
                }
            }
        }

        public static void PfsWriteClob(IntPtr pfsRoot, string keyword, params object[] paramList)
        {
            // Adds the keyword, then starts a CLOB and writes the values into it.
            PFSDllWrapper.pfsAddKeyword(pfsRoot, keyword);
            PfsWriteClob(pfsRoot, true, paramList);
        }

        public static void PfsWriteClobFilename(IntPtr pfsRoot, bool addClob, string filename)
        {
            // When addClob is false, the filename goes into a CLOB that was already started.
            if (addClob)
            {
                PFSDllWrapper.pfsAddClob(pfsRoot);
            }

            PFSDllWrapper.pfsAddClobFilename(pfsRoot, filename);
        }

        public static void PfsWriteClobFilename(IntPtr pfsRoot, string keyword, string filename)
        {
            PFSDllWrapper.pfsAddKeyword(pfsRoot, keyword);
            // Adds the keyword and always starts a new CLOB before adding the filename.
            PfsWriteClobFilename(pfsRoot, true, filename);
        }

        public static string PfsReadClobFilename(IntPtr pfsClob)
        {
            return PFSDllWrapper.pfsGetClobFilename(pfsClob);
        }

        public static IntPtr PfsGetClobItem(IntPtr pfsClob)
        {
            return PFSDllWrapper.pfsGetClobItem(pfsClob);
        }

        /// <summary>
        /// Unlike PfsReadParam, there is no zero-handle check and no default value; the getter
        /// chosen by T is called on whatever handle is given.
        /// </summary>
        public static T PfsReadClob<T>(IntPtr pfsClob)
        {
            object val = null;
            Type elmType = typeof(T);
            if (elmType == typeof(bool))
            {
                val = PFSDllWrapper.pfsGetClobBool(pfsClob);
            }
            else if (elmType == typeof(int) || elmType.IsEnum)
            {
                val = PFSDllWrapper.pfsGetClobInt(pfsClob);
            }
            else if (elmType == typeof(uint))
            {
                // The unchecked cast in the default context turns a stored -1 into 4294967295,
                // where PfsReadParam<uint> would throw instead.
                val = (uint)PFSDllWrapper.pfsGetClobInt(pfsClob);
            }
            else if (elmType == typeof(float))
            {
                val = PFSDllWrapper.pfsGetClobFloat(pfsClob);
            }
            else if (elmType == typeof(double))
            {
                val = PFSDllWrapper.pfsGetClobDouble(pfsClob);
            }
            else if (elmType == typeof(string))
            {
                val = PFSDllWrapper.pfsGetClobString(pfsClob);
            }
            else if (elmType == typeof(DateTime))
            {
                val = ParseDateTimeStr(PFSDllWrapper.pfsGetClobString(pfsClob));
            }
            else if (elmType == typeof(Guid))
            {
                // new Guid throws FormatException for text that is not a Guid, where
                // PfsReadParam<Guid> returns Guid.Empty.
                val = new Guid(PFSDllWrapper.pfsGetClobString(pfsClob));
            }
            else
            {
                // Color and any other type not listed above end here.
                throw new Exception("Unsupported pfs CLOB param type");
            }

            return (T)val;
        }

        public static bool PfsIsFilename(IntPtr pfsNode)
        {
            // This and the other predicates below pass the native type test straight through, with
            // no error check.
            return PFSDllWrapper.pfsIsFilename(pfsNode);
        }

        public static bool PfsIsString(IntPtr pfsNode)
        {
            return PFSDllWrapper.pfsIsString(pfsNode);
        }

        public static bool PfsIsBool(IntPtr pfsNode)
        {
            return PFSDllWrapper.pfsIsBool(pfsNode);
        }

        public static bool PfsIsInt(IntPtr pfsNode)
        {
            return PFSDllWrapper.pfsIsInt(pfsNode);
        }

        public static bool PfsIsFloat(IntPtr pfsNode)
        {
            return PFSDllWrapper.pfsIsFloat(pfsNode);
        }

        public static bool PfsIsDouble(IntPtr pfsNode)
        {
            return PFSDllWrapper.pfsIsDouble(pfsNode);
        }

        #endregion

        private static DateTime ParseDateTimeStr(string dateTimeStr)
        {
            
            DateTime ret;
            // The invariant culture is tried first, so strings written with DateTimeFormat and
            // InvariantCulture are tried before any other culture.
            if (DateTime.TryParse(dateTimeStr, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out ret))
                return ret;
            // if parsing fails, try with other cultures
            foreach (System.Globalization.CultureInfo cultureInfo in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures))
            {
                if (DateTime.TryParse(dateTimeStr, cultureInfo, System.Globalization.DateTimeStyles.None, out ret))
                {
                    return ret;
                }
            }
            // This is reached only when the invariant culture and every enumerated culture reject
            // the string.
            throw new FormatException(string.Format("\"{0}\" is not recognized as a valid datatime", dateTimeStr));
	    }

       
    }
}


namespace LANNOLOR.PFS
{
    /// <summary>
    /// PFS keyword
    /// </summary>
    [ComVisible(true)]
    [Guid("BCA09A81-D72A-4435-99CF-D2AFBB34AB91")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PFSKeyword
    {
        /// <summary>
        /// This is a pointer to a node inside a file's tree. The keyword never releases it and
        /// keeps no link to the owning PFSFile.
        /// </summary>
        readonly IntPtr _node;
        /// <summary>
        /// The cached name stays null until Name is first read or set.
        /// </summary>
        private string _name;

        internal PFSKeyword(IntPtr node)
        {
            _node = node;
        }

        public String Name
        {
            get
            {
                // The name is fetched from the native library once and served from the cache on
                // later reads.
                if (_name == null)
                {
                    _name = PFSDllWrapper.pfsGetName(_node);
                }
                return _name;
            }
            set
            {
                // The native rename runs first, then the cache is updated, so later reads return
                // the new name without another native call.
                ModifyName(value);
                _name = value;
            }
        }

        /// <summary>
        /// Get the number of parameters in the PFS keyword
        /// </summary>
        /// <returns></returns>
        public int Count
        {
            get { return GetParametersCount(); }
        }

        /// <summary>
        /// Get a parameter based on its index
        /// </summary>
        /// <param name="parameterIndex">Number of parameter to return (base 0)</param>
        /// <returns>Parameter corresponding to the supplied index</returns>
        public PFSParameter this[int parameterIndex]
        {
            // Converts the zero-based index to the one-based native number, so this[0] returns
            // GetParameter(1).
            get { return this.GetParameter(parameterIndex + 1); }
        }  

        /// <summary>
        /// Get a parameter based on its number
        /// </summary>
        /// <param name="parameterNo">Number of parameter to return. Numbering starts at 1</param>
        /// <returns >Parameter</returns>
        public PFSParameter GetParameter(int parameterNo)
        {
            IntPtr pfsParam = PFSDllWrapper.pfsParamByNum(_node, parameterNo);
            PFSErrorCode errCode = PFSDllWrapper.pfsGetErrorGlb();
            // A native error and a missing parameter both throw; there is no variant that returns
            // null. Building the message reads Name, which may make a native call if the name is
            // not cached yet.
            if (errCode != PFSErrorCode.OK)
            {
                throw new PFSException("GetParameter(" + parameterNo.ToString() + ") failed in keyword " + Name + " (" + PFSDllWrapper.pfsErrorCodeToErrorMessage(errCode) + ")");
            }

            if (pfsParam == IntPtr.Zero)
            {
                throw new PFSException("Parameter number " + parameterNo.ToString() + " out of range in keyword " + Name);
            }

            return new PFSParameter(pfsParam);
        }

        /// <summary>
        /// Get the number of parameters in the PFS keyword
        /// </summary>
        /// <returns>The number of parameters</returns>
        public int GetParametersCount()
        {
            // The count is checked against the global error code, and a failure throws with the
            // keyword name in the message.
            int noParams = PFSDllWrapper.pfsGetNoParams(_node);
            PFSErrorCode errCode = PFSDllWrapper.pfsGetErrorGlb();
            if (errCode != PFSErrorCode.OK)
            {
                throw new PFSException("GetParametersCount() failed for keyword " + Name + " (" + PFSDllWrapper.pfsErrorCodeToErrorMessage(errCode) + ")");
            }
            return noParams;
        }

        public void DeleteParameter(int parameterNumber)
        {
            // The number is passed unchanged to the native delete, and no error code is read
            // afterwards.
            PFSDllWrapper.pfseDeleteParameter(_node, parameterNumber);
        }

        public PFSParameter InsertNewParameterBool(bool val, int parameterNumber)
        {
            // Uses the same pattern as InsertNewTarget: a non-zero handle is wrapped, otherwise
            // the global error message is thrown, or a generic message if the code is OK.
            IntPtr parameter = PFSDllWrapper.pfseInsertNewParameterBool(_node, val, parameterNumber);
            if (parameter != IntPtr.Zero)
            {
                return new PFSParameter(parameter);
            }
            PFSErrorCode errCode = PFSDllWrapper.pfsGetErrorGlb();
            if (errCode != PFSErrorCode.OK)
            {
                throw new PFSException(PFSDllWrapper.pfsGetErrorMessageFromErrorCode((int)errCode));
            }
            throw new PFSException("UnknownException");
        }

        public PFSParameter InsertNewParameterInt(int val, int parameterNumber)
        {
            // Same pattern with an int value; a zero handle with no recorded error gives the
            // generic message.
            IntPtr parameter = PFSDllWrapper.pfseInsertNewParameterInt(_node, val, parameterNumber);
            if (parameter != IntPtr.Zero)
            {
                return new PFSParameter(parameter);
            }
            PFSErrorCode errCode = PFSDllWrapper.pfsGetErrorGlb();
            if (errCode != PFSErrorCode.OK)
            {
                throw new PFSException(PFSDllWrapper.pfsGetErrorMessageFromErrorCode((int)errCode));
            }
            throw new PFSException("UnknownException");
        }

        public PFSParameter InsertNewParameterDouble(double val, int parameterNumber)
        {
            // Same pattern with a double value inserted at the given parameter number.
            IntPtr parameter = PFSDllWrapper.pfseInsertNewParameterDouble(_node, val, parameterNumber);
            if (parameter != IntPtr.Zero)
            {
                return new PFSParameter(parameter);
            }
            PFSErrorCode errCode = PFSDllWrapper.pfsGetErrorGlb();
            if (errCode != PFSErrorCode.OK)
            {
                throw new PFSException(PFSDllWrapper.pfsGetErrorMessageFromErrorCode((int)errCode));
            }
            throw new PFSException("UnknownException");
        }

        public PFSParameter InsertNewParameterString(string val, int parameterNumber)
        {
            // Same pattern with a string value inserted at the given parameter number.
            IntPtr parameter = PFSDllWrapper.pfseInsertNewParameterString(_node, val, parameterNumber);
            if (parameter != IntPtr.Zero)
            {
                return new PFSParameter(parameter);
            }
            PFSErrorCode errCode = PFSDllWrapper.pfsGetErrorGlb();
            if (errCode != PFSErrorCode.OK)
            {
                throw new PFSException(PFSDllWrapper.pfsGetErrorMessageFromErrorCode((int)errCode));
            }
            throw new PFSException("UnknownException");
        }

        public PFSParameter InsertNewParameterFileName(string val, int parameterNumber)
        {
            // Same pattern with a filename value, which is a separate native insert from the plain
            // string one.
            IntPtr parameter = PFSDllWrapper.pfseInsertNewParameterFileName(_node, val, parameterNumber);
            if (parameter != IntPtr.Zero)
            {
                return new PFSParameter(parameter);
            }
            PFSErrorCode errCode = PFSDllWrapper.pfsGetErrorGlb();
            if (errCode != PFSErrorCode.OK)
            {
                throw new PFSException(PFSDllWrapper.pfsGetErrorMessageFromErrorCode((int)errCode));
            }
            throw new PFSException("UnknownException");
        }

        public PFSParameter InsertNewParameterClob(int parameterNumber)
        {
            // Inserts an empty CLOB parameter at the given number, using the same error handling.
            IntPtr parameter = PFSDllWrapper.pfseInsertNewParameterClob(_node, parameterNumber);
            if (parameter != IntPtr.Zero)
            {
                return new PFSParameter(parameter);
            }
            PFSErrorCode errCode = PFSDllWrapper.pfsGetErrorGlb();
            if (errCode != PFSErrorCode.OK)
            {
                throw new PFSException(PFSDllWrapper.pfsGetErrorMessageFromErrorCode((int)errCode));
            }
            throw new PFSException("UnknownException");
        }

        public PFSParameter InsertNewParameterUndefined(int parameterNumber)
        {
            // Inserts a parameter with no value at the given number, using the same error
            // handling.
            IntPtr parameter = PFSDllWrapper.pfseInsertNewParameterUndefined(_node, parameterNumber);
            if (parameter != IntPtr.Zero)
            {
                return new PFSParameter(parameter);
            }
            PFSErrorCode errCode = PFSDllWrapper.pfsGetErrorGlb();
            if (errCode != PFSErrorCode.OK)
            {
                throw new PFSException(PFSDllWrapper.pfsGetErrorMessageFromErrorCode((int)errCode));
            }
            throw new PFSException("UnknownException");
        }

        /// <summary>
        /// Modifies the name of the current Parameter file keyword section.	
        /// </summary>
        /// <param name="newName">The new name of the keyword, i.e. "NewKeywordName"</param>
        [Obsolete("Use Name property")]
        public void ModifyName(String newName)
        {
            // The Name setter routes through this call and then updates the cached name.
            PFSDllWrapper.pfseModifyKeywordName(_node, newName);
        }

        /// <summary>
        /// Returns the native instance number of this keyword node without an error check.
        /// </summary>
        [Obsolete]
        public int GetInstanceNo()
        {
            return PFSDllWrapper.pfsGetInstanceNo(_node);
        }
    }
}
