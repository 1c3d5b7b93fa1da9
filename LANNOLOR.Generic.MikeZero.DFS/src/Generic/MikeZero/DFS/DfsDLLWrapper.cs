using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// .Net wrapper of native dfs library (currently LANNOLOR.Generic.MikeZero.DFS.dll)
    /// </summary>
    public static class DfsDLLWrapper
    {
        /// <summary>
        /// Check for original error code
        /// </summary>
        /// <param name="rc"></param>
        static internal void CheckReturnCode(int rc)
        {
            // Zero is the only success code. Any other value is cast to ufsError, so a code with
            // no matching enum member still throws, with the raw number in the message.
            if (rc != 0)
            {
                var error = (ufsError) rc;

                throw new DfsException(DfsDLLWrapperUtil.dfsErrorToString(error) + " (" + error + ")");
            }
        }

        /// <summary>
        /// Check for original error code
        /// </summary>
        /// <param name="rc"></param>
        /// <param name="add"></param>
        static internal void CheckReturnCode(int rc, string add)
        {
            // Same rule as the overload above. The extra text, usually the file path, is appended
            // so the exception names what failed.
            if (rc != 0)
            {
                var error = (ufsError) rc;
                var s = DfsDLLWrapperUtil.dfsErrorToString(error);

                throw new DfsException(s + " (" + error + "): " + add);
            }
        }

        /// <summary>
        /// Check for original error code (return true on success, false if EOF)
        /// </summary>
        /// <param name="rc"></param>
        /// <returns></returns>
        static internal bool CheckEOF(int rc)
        {
            // Success (0) maps to true and end of data (1, F_END_OF_FILE) to false, so callers
            // read the result as "read ok". Any other code is treated as an error and thrown.
            if (rc == 0)
                return true;

            if (rc == 1)
                return false;

            CheckReturnCode(rc);

            // CheckReturnCode always throws for a code that is neither 0 nor 1, so this line is
            // never reached.
            return false; // just to keep code analysis happy
        }

        /// <summary>
        /// Prints MZ debug messages to windows debug window. See dfsDebugOn in MZdfs.chm for more details.
        /// </summary>
        /// <param name="On"></param>
        public static void dfsDebugOn(bool On)
        {
            DfsDLLAccess.dfsDebugOn(On);
        }

        /// <summary>
        /// Creates an in memory DFS header.
        /// </summary>
        /// <param name="file_type"></param>
        /// <param name="title"></param>
        /// <param name="apptitle"></param>
        /// <param name="appverno"></param>
        /// <param name="no_of_items"></param>
        /// <param name="stat_type"></param>
        /// <returns></returns>
        static public IntPtr dfsHeaderCreate(FileType file_type, string title, string apptitle, Int32 appverno, Int32 no_of_items, StatType stat_type)
        {
            IntPtr ptr;

            var rc = DfsDLLAccess.dfsHeaderCreate((int)file_type, title, apptitle, appverno, no_of_items, (int)stat_type, out ptr);

            // The counter is incremented before the return code is checked, so a failed create is
            // still counted as a constructed header.
            DfsAbstractFile.HeaderConstructorCount++;

            CheckReturnCode(rc);

            return ptr;
        }

        /// <summary>
        /// Destroys an in memory DFS header created with dfsHeaderCreate.
        /// </summary>
        /// <param name="pdfs_rtn"></param>
        static public void dfsHeaderDestroy(ref IntPtr pdfs_rtn)
        {
            // The handle is passed by reference so the native side can update it after destroying
            // the header.
            CheckReturnCode(DfsDLLAccess.dfsHeaderDestroy(ref pdfs_rtn));

            // The counter is incremented only after a successful destroy, because CheckReturnCode
            // throws first on failure.
            DfsAbstractFile.HeaderDestructorCount++;  
        }

        /// <summary>
        /// Sets encoding key for the file. Generally this is used to "encrypt" the file, but only to a very minor degree.
        /// See DFS documentation for documentation details.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="xkey"></param>
        /// <param name="ykey"></param>
        /// <param name="zkey"></param>
        /// <param name="nRecordSize"></param>
        static public void dfsSetEncodeKey(IntPtr pdfs, Int32[] xkey, Int32[] ykey, Int32[] zkey, Int32 nRecordSize)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetEncodeKey(pdfs, xkey, ykey, zkey, nRecordSize));
        }

        /// <summary>
        /// Gets the encoding keys for the file.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="xkey"></param>
        /// <param name="ykey"></param>
        /// <param name="zkey"></param>
        static public void dfsGetEncodeKey(IntPtr pdfs, Int32[] xkey, Int32[] ykey, Int32[] zkey)
        {
            CheckReturnCode(DfsDLLAccess.dfsGetEncodeKey(pdfs, xkey, ykey, zkey));
        }

        /// <summary>
        /// Returns the record size of the current encoding/decoding key 
        /// </summary>
        /// <param name="pdfs"></param>
        /// <returns></returns>
        public static int dfsGetEncodeKeySize(IntPtr pdfs)
        {
            return DfsDLLAccess.dfsGetEncodeKeySize(pdfs);
        }

        /// <summary>
        /// Use to determine if compression is enabled on the DFS file.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <returns></returns>
        static public bool dfsIsFileCompressed(IntPtr pdfs)
        {
            // Any non-zero native value counts as compressed.
            return DfsDLLAccess.dfsIsFileCompressed(pdfs) != 0;
        }

        /// <summary>
        /// Enable a plug in (used for plug ins based on vendor usage of private sections of the filesystem - NOT meant for external use).
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="fp"></param>
        /// <returns></returns>
        static public bool dfsEnablePlugin(IntPtr pdfs, IntPtr fp)
        {
            var rc = DfsDLLAccess.dfsEnablePlugin(pdfs, fp);

            // A failed plugin is reported only through Trace and the false return value; no
            // exception is raised.
            if (rc != 0)
                Trace.WriteLine("Plugin not enabled, return code: " + rc);

            return rc == 0;
        }

        /// <summary>
        /// Unloads a plugin (practically restoring functionality to its original state).
        /// </summary>
        /// <param name="pdfs"></param>
        static public void dfsUnloadPlugin(IntPtr pdfs)
        {
            DfsDLLAccess.dfsUnloadPlugin(pdfs);
        }

        /// <summary>
        /// Sets whether or not the file writes access time (in addition to modification time) to the file system upon closing the file.
        /// There is a slight performance hit to setting this to true. Defaults to false.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="doModifyTimes"></param>
        static public void dfsParamModifyTimes(IntPtr pdfs, bool doModifyTimes)
        {
            CheckReturnCode(DfsDLLAccess.dfsParamModifyTimes(pdfs, doModifyTimes));
        }

        /// <summary>
        /// Opens an existing DFS file for reading.
        /// </summary>
        /// <param name="pathname"></param>
        /// <param name="pdfs_rtn"></param>
        /// <param name="fp_rtn"></param>
        static public void dfsFileRead(string pathname, out IntPtr pdfs_rtn, out IntPtr fp_rtn)
        {
            var rc = DfsDLLAccess.dfsFileRead(pathname, out pdfs_rtn, out fp_rtn);

            CheckReturnCode(rc, pathname);

            // These counters are incremented only after a successful open, so they track handles
            // that really exist. A file opened for reading also brings its own header, which
            // dfsFileClose is expected to release.
            DfsAbstractFile.FileOpenCreateCount++;
            DfsAbstractFile.HeaderConstructorCount++;
        }

        /// <summary>
        /// Reads the binary data in the DfsBuffer and opens a DFS file corresponding to that data for reading.
        /// </summary>
        /// <param name="buffer">Buffer containing dfs binary data (from dotnet stream object)</param>
        /// <param name="pdfs_rtn"></param>
        /// <param name="fp_rtn"></param>
        static public void dfsStreamRead(DfsStreamBufferReader buffer, out IntPtr pdfs_rtn, out IntPtr fp_rtn)
        {
            // The buffer object supplies the pointer, its size and the refill callback. That
            // callback is what the native side uses to pull more data from the stream.
            dfsStreamRead(buffer.BufferPtr, buffer.BufferSize, buffer.Callback, out pdfs_rtn, out fp_rtn);
        } // dfsStreamRead

        /// <summary>
        /// Reads the binary data in the given IntPtr buffer and opens a DFS file corresponding to that data for reading.
        /// </summary>
        /// <param name="buffer">Buffer containing dfs binary data (from dotnet stream object)</param>
        /// <param name="bufferSize"></param>
        /// <param name="callback"></param>
        /// <param name="pdfs_rtn"></param>
        /// <param name="fp_rtn"></param>
        static public void dfsStreamRead(IntPtr buffer, int bufferSize, FillBufferCallback callback, out IntPtr pdfs_rtn, out IntPtr fp_rtn)
        {
            var rc = DfsDLLAccess.dfsStreamRead(buffer, bufferSize, callback, out pdfs_rtn, out fp_rtn);

            // An empty string is passed as the extra message because there is no path to name for
            // a stream.
            CheckReturnCode(rc,"");

            DfsAbstractFile.FileOpenCreateCount++;
            DfsAbstractFile.HeaderConstructorCount++;
        } // dfsStreamRead

        /// <summary>
        /// Creates a new DFS file and writes the DFS header to that file.
        /// </summary>
        /// <param name="pathname"></param>
        /// <param name="pdfs"></param>
        /// <param name="fp_rtn"></param>
        static public void dfsFileCreate(string pathname, IntPtr pdfs, out IntPtr fp_rtn)
        {
            // Any existing file at the path is deleted before the native create, so the new file
            // never starts from old content.
            if (File.Exists(pathname))
                File.Delete(pathname);

            // The trailing true is passed to the extended create call on every path through this
            // wrapper.
            var rc = DfsDLLAccess.dfsFileCreateEx(pathname, pdfs, out fp_rtn, true);

            CheckReturnCode(rc, pathname);

            // Only the file count is incremented, since the header passed in was created, and
            // counted, by dfsHeaderCreate.
            DfsAbstractFile.FileOpenCreateCount++;
        }

        /// <summary>
        /// Creates a new DFS file and writes data to the given DfsBuffer.
        /// <para>When writing is done (dfsFileClose) the DfsBuffer holds the binary DFS data that can be written to a stream.</para>
        /// </summary>
        /// <param name="buffer">Buffer to hold binary dfs data see example in dfsbufExample.cs</param>
        /// <param name="pdfs"></param>
        /// <param name="fp_rtn"></param>
        static public void dfsStreamCreate(DfsStreamBufferWriter buffer, IntPtr pdfs, out IntPtr fp_rtn)
        {
            // The buffer object supplies the pointer, its size and the write callback. After
            // dfsFileClose the written bytes can be taken from the buffer.
            dfsStreamCreate(buffer.BufferPtr, buffer.BufferSize, buffer.Callback, pdfs, out fp_rtn);
        } // dfsStreamCreate

        /// <summary>
        /// Creates a new DFS file and writes data to the given IntPtr buffer object.
        /// <para>When writing is done (dfsFileClose) the buffer holds the binary DFS data that can be written to a stream.</para>
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="bufferSize"></param>
        /// <param name="callback"></param>
        /// <param name="pdfs"></param>
        /// <param name="fp_rtn"></param>
        static public void dfsStreamCreate(IntPtr buffer, int bufferSize, WriteBufferCallback callback, IntPtr pdfs, out IntPtr fp_rtn)
        {
            var rc = DfsDLLAccess.dfsStreamCreate(buffer, bufferSize, callback, pdfs, out fp_rtn);

            CheckReturnCode(rc, "");

            // A stream create counts as an opened file in the same way as dfsFileCreate.
            DfsAbstractFile.FileOpenCreateCount++;
        }

        /// <summary>
        /// Opens an existing LANNOLOR.Generic.MikeZero.DFS file for reading and writing (dynamic data) in the same session.
        /// </summary>
        /// <param name="pathname"></param>
        /// <param name="pdfs_rtn"></param>
        /// <param name="fp_rtn"></param>
        static public void dfsFileAppend(string pathname, out IntPtr pdfs_rtn, out IntPtr fp_rtn)
        {
            var rc = DfsDLLAccess.dfsFileAppend(pathname, out pdfs_rtn, out fp_rtn);

            CheckReturnCode(rc, pathname);

            DfsAbstractFile.FileOpenCreateCount++;
            // Appending opens the file together with a new header, so both counters rise just as
            // they do for a read.
            DfsAbstractFile.HeaderConstructorCount++;
        }

        /// <summary>
        /// Opens an existing LANNOLOR.Generic.MikeZero.DFS file for editing and returns file pointer.
        /// </summary>
        /// <param name="pathname"></param>
        /// <param name="pdfs_rtn"></param>
        /// <param name="fp_rtn"></param>
        static public void dfsFileEdit(string pathname, out IntPtr pdfs_rtn, out IntPtr fp_rtn)
        {
            var rc = DfsDLLAccess.dfsFileEdit(pathname, out pdfs_rtn, out fp_rtn);

            CheckReturnCode(rc, pathname);

            DfsAbstractFile.FileOpenCreateCount++;
            // Editing opens the file together with a new header, so both counters rise just as
            // they do for a read.
            DfsAbstractFile.HeaderConstructorCount++;
        }

        /// <summary>
        /// Flushes the buffer to the file.  Can be used to perform a flush some number of times to avoid having the whole file in memory at once.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="fp"></param>
        static public void dfsFileFlush(IntPtr pdfs, IntPtr fp)
        {
            CheckReturnCode(DfsDLLAccess.dfsFileFlush(pdfs, fp));
        }

        /// <summary>
        /// Advanced usage internal use only!
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="fp"></param>
        static public void dfsFileFlushTimeStep(IntPtr pdfs, IntPtr fp)
        {
            CheckReturnCode(DfsDLLAccess.dfsFileFlushTimeStep(pdfs, fp));
        }

        /// <summary>
        /// Closes an open LANNOLOR.Generic.MikeZero.DFS file and destroys associated structures.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="fp_rtn"></param>
        static public void dfsFileClose(IntPtr pdfs, ref IntPtr fp_rtn)
        {
            // The file pointer is passed by reference so the native side can update it on close.
            CheckReturnCode(DfsDLLAccess.dfsFileClose(pdfs, ref fp_rtn));

            // The close count is incremented only after a successful close, so the counts can be
            // compared with FileOpenCreateCount to find handles that were never closed.
            DfsAbstractFile.FileCloseCount++;
        }

        /// <summary>
        /// Writes past end of file.  Assumes file has been initialized and no dynamic data written, (i.e. fp at end file).
        /// <para>Advanced usage internal use only!</para>
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="fp"></param>
        static public void dfsWriteStartBlockDynamic(IntPtr pdfs, IntPtr fp)
        {
            CheckReturnCode(DfsDLLAccess.dfsWriteStartBlockDynamic(pdfs, fp));
        }

        /// <summary>
        /// Gets the application's title from the LANNOLOR.Generic.MikeZero.DFS header (example: MIKE21)
        /// </summary>
        /// <param name="pdfs"></param>
        /// <returns></returns>
        static public string dfsGetAppTitle(IntPtr pdfs)
        {
            // The native side returns a pointer to an ANSI string, which is copied into a managed
            // string here. A zero pointer gives null.
            return Marshal.PtrToStringAnsi(DfsDLLAccess.dfsGetAppTitle(pdfs));
        }

        /// <summary>
        /// Sets the application's title in the LANNOLOR.Generic.MikeZero.DFS header (example: MIKE21)
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="apptitle"></param>
        static public void dfsSetAppTitle(IntPtr pdfs, string apptitle)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetAppTitle(pdfs, apptitle));
        }

        /// <summary>
        /// Gets the application's version number from the LANNOLOR.Generic.MikeZero.DFS header (example: 210)
        /// </summary>
        /// <param name="pdfs"></param>
        /// <returns></returns>
        static public int dfsGetAppVersionNo(IntPtr pdfs)
        {
            return DfsDLLAccess.dfsGetAppVersionNo(pdfs);
        }

        /// <summary>
        /// Sets the application's version number in the LANNOLOR.Generic.MikeZero.DFS header (example: 210)
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="appverno"></param>
        static public void dfsSetAppVersionNo(IntPtr pdfs, Int32 appverno)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetAppVersionNo(pdfs, appverno));
        }

        /// <summary>
        /// Gets the file's identifying title from the LANNOLOR.Generic.MikeZero.DFS header (example: hm2dtest.dfs0)
        /// </summary>
        /// <param name="pdfs"></param>
        /// <returns></returns>
        static public string dfsGetFileTitle(IntPtr pdfs)
        {
            return Marshal.PtrToStringAnsi(DfsDLLAccess.dfsGetFileTitle(pdfs));
        }

        /// <summary>
        /// Sets the file's identifying title in the LANNOLOR.Generic.MikeZero.DFS header (example: hm2dtest.dfs0)
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="title"></param>
        static public void dfsSetFileTitle(IntPtr pdfs, string title)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetFileTitle(pdfs, title));
        }

        /// <summary>
        /// Gets the Dfs file type, e.g. 0-2. Used to lookup the file type title using MZUtils::EumMax2FileType.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <returns></returns>
        static public FileType dfsGetFileType(IntPtr pdfs)
        {
            return (FileType)DfsDLLAccess.dfsGetFileType(pdfs);
        }

        /// <summary>
        /// Gets the current version number of the LANNOLOR.Generic.MikeZero.DFS library/API.
        /// </summary>
        /// <returns></returns>
        static public int dfsGetVersionCurrent()
        {
            return DfsDLLAccess.dfsGetVersionCurrent();
        }

        /// <summary>
        /// Not currently supported in the API.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <returns></returns>
        static public int dfsGetDataType(IntPtr pdfs)
        {
            return DfsDLLAccess.dfsGetDataType(pdfs);
        }

        /// <summary>
        /// Not currently supported in the API.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="data_type"></param>
        static public void dfsSetDataType(IntPtr pdfs, Int32 data_type)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetDataType(pdfs, data_type));
        }

        /// <summary>
        /// Gets the current file delete value; one for each data type.  Note: Delete values are for writing data and are fixed by data type: float (1e-32), double (1e-32), bytes (255), short(-32767), unsigned short (65534).
        /// <para> byte/char (255) default: Can be changed by calling dfsSetDeleteVal</para>
        /// <para> an integer (-2147483647) / another could have 1e-32 etc...</para>
        /// </summary>
        /// <param name="pdfs"></param>
        /// <returns></returns>
        static public byte dfsGetDeleteValByte(IntPtr pdfs)
        {
            return DfsDLLAccess.dfsGetDeleteValByte(pdfs);
        }

        /// <summary>
        /// Gets the current file delete value; one for each data type.  Note: Delete values are for writing data and are fixed by data type: float (1e-32), double (1e-32), bytes (255), short(-32767), unsigned short (65534).
        /// <para> float (1e-32) default: Can be changed by calling dfsSetDeleteVal</para>
        /// <para> a double (1e-32) default: Can be changed by calling dfsSetDeleteVal</para>
        /// <para> an integer (-2147483647) / another could have 1e-32 etc...</para>
        /// </summary>
        /// <param name="pdfs"></param>
        /// <returns></returns>
        static public double dfsGetDeleteValDouble(IntPtr pdfs)
        {
            return DfsDLLAccess.dfsGetDeleteValDouble(pdfs);
        }

        /// <summary>
        /// Gets the current file delete value; one for each data type.  Note: Delete values are for writing data and are fixed by data type: float (1e-32), double (1e-32), bytes (255), short(-32767), unsigned short (65534).
        /// <para> float (1e-32) default: Can be changed by calling dfsSetDeleteVal</para>
        /// <para> a fixed integer (-32767) / another could have 1e10 etc...</para>
        /// </summary>
        /// <param name="pdfs"></param>
        /// <returns></returns>
        static public float dfsGetDeleteValFloat(IntPtr pdfs)
        {
            return DfsDLLAccess.dfsGetDeleteValFloat(pdfs);
        }

        /// <summary>
        /// Gets the current file delete value; one for each data type.  Note: Delete values are for writing data and are fixed by data type: float (1e-32), double (1e-32), bytes (255), short(-32767), unsigned short (65534).
        /// </summary>
        /// <param name="pdfs"></param>
        /// <returns></returns>
        static public int dfsGetDeleteValInt(IntPtr pdfs)
        {
            return DfsDLLAccess.dfsGetDeleteValInt(pdfs);
        }

        /// <summary>
        /// Gets the current file delete value; one for each data type.  Note: Delete values are for writing data and are fixed by data type: float (1e-32), double (1e-32), bytes (255), short(-32767), unsigned short (65534).
        /// </summary>
        /// <param name="pdfs"></param>
        /// <returns></returns>
        static public uint dfsGetDeleteValUnsignedInt(IntPtr pdfs)
        {
            return DfsDLLAccess.dfsGetDeleteValUnsignedInt(pdfs);
        }

        /// <summary>
        /// Sets the file delete value for the data type being used.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="cdel"></param>
        static public void dfsSetDeleteValByte(IntPtr pdfs, byte cdel)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetDeleteValByte(pdfs, cdel));
        }

        /// <summary>
        /// Sets the file delete value for the data type being used.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="ddel"></param>
        static public void dfsSetDeleteValDouble(IntPtr pdfs, double ddel)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetDeleteValDouble(pdfs, ddel));
        }

        /// <summary>
        /// Sets the file delete value for the data type being used.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="fdel"></param>
        static public void dfsSetDeleteValFloat(IntPtr pdfs, float fdel)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetDeleteValFloat(pdfs, fdel));
        }

        /// <summary>
        /// Sets the file delete value for the data type being used.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="idel"></param>
        static public void dfsSetDeleteValInt(IntPtr pdfs, int idel)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetDeleteValInt(pdfs, idel));
        }

        /// <summary>
        /// Sets the file delete value for the data type being used.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="udel"></param>
        static public void dfsSetDeleteValUnsignedInt(IntPtr pdfs, uint udel)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetDeleteValUnsignedInt(pdfs, udel));
        }

        /// <summary>
        /// Gets the type of geo information currently stored with the specified LANNOLOR.Generic.MikeZero.DFS file.
        /// <para>Possible type values returned:</para>
        ///<para>eumpUndefinedProjection = 0</para>
        ///<para>eumpNoProjection=1</para>
        ///<para>eumpGeographicalProjection=2</para>
        ///<para>eumpProjectionUTM=3</para>
        /// </summary>
        /// <param name="pdfs"></param>
        /// <returns></returns>
        public static ProjectionType dfsGetGeoInfoType(IntPtr pdfs)
        {
            return (ProjectionType)DfsDLLAccess.dfsGetGeoInfoType(pdfs);
        }

        /// <summary>
        /// Obsolete function from MUC ages
        /// <para>(ported as API for HOT project)</para>
        /// <para>Gets UTM information from the specified LANNOLOR.Generic.MikeZero.DFS file.</para>
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="projection_id_rtn"></param>
        /// <param name="lon0_rtn"></param>
        /// <param name="lat0_rtn"></param>
        /// <param name="orientation_rtn"></param>
        static public void dfsGetGeoInfoUTMProj(IntPtr pdfs, out string projection_id_rtn, out Double lon0_rtn, out Double lat0_rtn, out Double orientation_rtn)
        {
            IntPtr ptr = IntPtr.Zero;

            // The projection string comes back as a native pointer. It is converted to a managed
            // string only after the return code shows success.
            CheckReturnCode(DfsDLLAccess.dfsGetGeoInfoUTMProj(pdfs, ref ptr, out lon0_rtn, out lat0_rtn, out orientation_rtn));

            projection_id_rtn = Marshal.PtrToStringAnsi(ptr);
        }

        /// <summary>
        /// Updates UTM information in the LANNOLOR.Generic.MikeZero.DFS file.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="projection_id"></param>
        /// <param name="lon0"></param>
        /// <param name="lat0"></param>
        /// <param name="orientation"></param>
        public static void dfsUpdateGeoInfoUTMProj(IntPtr pdfs, string projection_id, double lon0, double lat0, double orientation)
        {
            CheckReturnCode(DfsDLLAccess.dfsUpdateGeoInfoUTMProj(pdfs, projection_id, lon0, lat0, orientation));
        }

        /// <summary>
        /// Sets UTM information in a (non-existing) LANNOLOR.Generic.MikeZero.DFS file.
        /// <para>Used to construct DfsFileFactory.CreateFactoryXXXXX</para>
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="projection_id"></param>
        /// <param name="lon0"></param>
        /// <param name="lat0"></param>
        /// <param name="orientation"></param>
        public static void dfsSetGeoInfoUTMProj(IntPtr pdfs, string projection_id, double lon0, double lat0, double orientation)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetGeoInfoUTMProj(pdfs, projection_id, lon0, lat0, orientation));
        }

        internal static void dfsSetGeoInfoUndefined(IntPtr pdfs)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetGeoInfoUndefined(pdfs));
        }

        /// <summary>
        /// Gets the time axis type of the specified LANNOLOR.Generic.MikeZero.DFS file.  Result of: DfsHElement::get_TimeAxisType
        /// <para>Possible time axis types:</para>
        /// <para>eumpNonEquidistant,</para>
        /// <para>eumpNonEquidistantCalendar,</para>
        /// <para>eumpEquidistant,</para>
        /// <para>eumpEquidistantCalendar </para>
        /// </summary>
        /// <param name="pdfs"></param>
        /// <returns></returns>
        public static TimeAxisType dfsGetTimeAxisType(IntPtr pdfs)
        {
            return (TimeAxisType)DfsDLLAccess.dfsGetTimeAxisType(pdfs);
        }

        public static void dfsSetNumberOfTimeSteps(IntPtr pdfs, int numberOfTimeSteps)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetNumberOfTimeSteps(pdfs, numberOfTimeSteps));
        }

        public static void dfsSetTimeStartEnd(IntPtr pdfs, double startTimeOffset, double timeSpan)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetTimeStartEnd(pdfs, startTimeOffset, timeSpan));
        }

        public static void dfsGetEqTimeAxis(IntPtr pdfs, out int n_eum_unit_rtn, out string t_eum_unit_rtn, out double tstart_rtn, out double tstep_rtn, out int tnum_rtn, out int tindex_rtn)
        {
            IntPtr ptr = IntPtr.Zero;

            // The unit text is read from the pointer only after a successful call. On failure the
            // exception is thrown before the pointer is used.
            CheckReturnCode(DfsDLLAccess.dfsGetEqTimeAxis(pdfs, out n_eum_unit_rtn, ref ptr, out tstart_rtn, out tstep_rtn, out tnum_rtn, out tindex_rtn));

            t_eum_unit_rtn = Marshal.PtrToStringAnsi(ptr);
        }

        public static void dfsGetNeqTimeAxis(IntPtr pdfs, out int n_eum_unit_rtn, out string t_eum_unit_rtn, out double tstart_rtn, out double tspan_rtn, out int tnum_rtn, out int tindex_rtn)
        {
            IntPtr ptr = IntPtr.Zero;

            CheckReturnCode(DfsDLLAccess.dfsGetNeqTimeAxis(pdfs, out n_eum_unit_rtn, ref ptr, out tstart_rtn, out tspan_rtn, out tnum_rtn, out tindex_rtn));

            t_eum_unit_rtn = Marshal.PtrToStringAnsi(ptr);
        }

        /// <summary>
        /// Sets all available values on the equidistant time axis of the specified dfs file in one call.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="n_eum_unit"></param>
        /// <param name="tstart"></param>
        /// <param name="tstep"></param>
        /// <param name="tindex"></param>
        public static void dfsSetEqTimeAxis(IntPtr pdfs, int n_eum_unit, double tstart, double tstep, int tindex)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetEqTimeAxis(pdfs, n_eum_unit, tstart, tstep, tindex));
        }

        /// <summary>
        /// Sets all available values on the non-equidistant time axis of the specified dfs file in one call.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="n_eum_unit"></param>
        /// <param name="tstart"></param>
        /// <param name="tindex"></param>
        public static void dfsSetNeqTimeAxis(IntPtr pdfs, int n_eum_unit, double tstart, int tindex)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetNeqTimeAxis(pdfs, n_eum_unit, tstart, tindex));
        }

        public static void dfsGetEqCalendarAxis(IntPtr pdfs, out string start_date_rtn, out string start_time_rtn, out int n_eum_unit_rtn, out string t_eum_unit_rtn, out Double tstart_rtn, out Double tstep_rtn, out Int32 tnum_rtn, out Int32 tindex_rtn)
        {
            IntPtr ptr_start_date = IntPtr.Zero;
            IntPtr ptr_start_time = IntPtr.Zero;
            IntPtr ptr_eum_unit = IntPtr.Zero;

            // Three separate string pointers are filled by one call, and each is copied into a
            // managed string after the success check.
            CheckReturnCode(DfsDLLAccess.dfsGetEqCalendarAxis(pdfs, ref ptr_start_date, ref ptr_start_time, out n_eum_unit_rtn, ref ptr_eum_unit, out tstart_rtn, out tstep_rtn, out tnum_rtn, out tindex_rtn));

            start_date_rtn  = Marshal.PtrToStringAnsi(ptr_start_date);
            start_time_rtn  = Marshal.PtrToStringAnsi(ptr_start_time);
            t_eum_unit_rtn  = Marshal.PtrToStringAnsi(ptr_eum_unit);
        }

        public static void dfsGetNeqCalendarAxis(IntPtr pdfs, out string start_date_rtn, out string start_time_rtn, out int n_eum_unit_rtn, out string t_eum_unit_rtn, out Double tstart_rtn, out Double tspan_rtn, out Int32 tnum_rtn, out Int32 tindex_rtn)
        {
            IntPtr ptr_start_date = IntPtr.Zero;
            IntPtr ptr_start_time = IntPtr.Zero;
            IntPtr ptr_eum_unit = IntPtr.Zero;

            // Three separate string pointers are filled by one call, and each is copied into a
            // managed string after the success check, as in the equidistant variant.
            CheckReturnCode(DfsDLLAccess.dfsGetNeqCalendarAxis(pdfs, ref ptr_start_date, ref ptr_start_time, out n_eum_unit_rtn, ref ptr_eum_unit, out tstart_rtn, out tspan_rtn, out tnum_rtn, out tindex_rtn));

            start_date_rtn = Marshal.PtrToStringAnsi(ptr_start_date);
            start_time_rtn = Marshal.PtrToStringAnsi(ptr_start_time);
            t_eum_unit_rtn = Marshal.PtrToStringAnsi(ptr_eum_unit);
        }

        /// <summary>
        /// Sets all available values on the equidistant calendar axis of the specified dfs file in one call.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="start_date"></param>
        /// <param name="start_time"></param>
        /// <param name="n_eum_unit"></param>
        /// <param name="tstart"></param>
        /// <param name="tstep"></param>
        /// <param name="tindex"></param>
        public static void dfsSetEqCalendarAxis(IntPtr pdfs, string start_date, string start_time, int n_eum_unit, double tstart, double tstep, int tindex)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetEqCalendarAxis(pdfs, start_date, start_time, n_eum_unit, tstart, tstep, tindex));
        }

        /// <summary>
        /// Sets all available values on the nonequidistant calendar axis of the specified dfs file in one call.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="start_date"></param>
        /// <param name="start_time"></param>
        /// <param name="n_eum_unit"></param>
        /// <param name="tstart"></param>
        /// <param name="tindex"></param>
        public static void dfsSetNeqCalendarAxis(IntPtr pdfs, string start_date, string start_time, int n_eum_unit, double tstart, int tindex)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetNeqCalendarAxis(pdfs, start_date, start_time, n_eum_unit, tstart, tindex));
        }

        /// <summary>
        /// Returns a handle of the nth dynamic item specified.  Result of: DfsHElement::get_Item
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="item_no"></param>
        /// <returns></returns>
        static public IntPtr dfsItemD(IntPtr pdfs, int item_no)
        {
            var ptr = DfsDLLAccess.dfsItemD(pdfs, item_no);

            // The native call returns a zero pointer for an item number it cannot resolve, and
            // this method turns that into an exception. dfsItemS has no such check.
            if (ptr == IntPtr.Zero)
                throw new DfsException("Error reading item number: " + item_no);

            return ptr;
        }

        /// <summary>
        /// Returns a handle of the nth static item specified.  Result of: DfsHeader::get_StaticItemVector
        /// </summary>
        /// <param name="pvec"></param>
        /// <returns></returns>
        static public IntPtr dfsItemS(IntPtr pvec)
        {
            return DfsDLLAccess.dfsItemS(pvec);
        }

        /// <summary>
        /// Gets the number of dynamic items in the file.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <returns></returns>
        static public int dfsGetNoOfItems(IntPtr pdfs)
        {
            return DfsDLLAccess.dfsGetNoOfItems(pdfs);
        }

        [Obsolete("Please use the method dfsGetItemInfo.")]
        static public void dfsGetItemInfo_(IntPtr item, out Int32 item_type_rtn, out string name_rtn, out string unit_rtn, out DfsSimpleType data_type_rtn)
        {
            IntPtr ptr_name = IntPtr.Zero;
            IntPtr ptr_unit = IntPtr.Zero;

            int data_type;

            CheckReturnCode(DfsDLLAccess.dfsGetItemInfo_(item, out item_type_rtn, ref ptr_name, ref ptr_unit, out data_type));

            // The out strings are built only after success. If the call fails, the exception
            // leaves them unassigned from the caller's point of view.
            data_type_rtn = (DfsSimpleType)data_type;
            name_rtn = Marshal.PtrToStringAnsi(ptr_name);
            unit_rtn = Marshal.PtrToStringAnsi(ptr_unit);
        }

        [Obsolete("Please use the method dfsSetItemInfo.")]
        static public void dfsSetItemInfo_(IntPtr pdfs, IntPtr item, int item_type, string name, string unit, DfsSimpleType data_type)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemInfo_(pdfs, item, item_type, name, unit, (int)(data_type)));
        }


        static public void dfsSetItemUnitConversion(IntPtr item, UnitConversionType nConvType, eumUnit nUnit)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemUnitConversion(item, (int)nConvType,(int)nUnit));
        }


        static public void dfsSetItemAxisUnitConversion(IntPtr item, UnitConversionType nConvType, eumUnit nUnit)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemAxisUnitConversion(item, (int)nConvType, (int)nUnit));
        }


        static public void dfsGetItemUnitConversion(IntPtr item, out UnitConversionType nConvType_rtn, out eumUnit nUnit_rtn)
        {
            Int32 nConv_Type, nUnit;
            // The outputs are assigned before the return code is checked. This gives the out
            // parameters a value on every path, but after a failure the caller only sees the
            // exception.
            var ret = DfsDLLAccess.dfsGetItemUnitConversion(item, out nConv_Type, out nUnit);
            nConvType_rtn = (UnitConversionType)nConv_Type;
            nUnit_rtn = (eumUnit)nUnit;
            CheckReturnCode(ret);        
        }


        static public void dfsGetItemAxisUnitConversion(IntPtr item, out UnitConversionType nConvType_rtn, out eumUnit nUnit_rtn)
        {
            Int32 nConv_Type, nUnit;
            // The outputs are assigned before the check for the same reason as the item unit
            // conversion above.
            var ret = DfsDLLAccess.dfsGetItemAxisUnitConversion(item, out nConv_Type, out nUnit);
            nConvType_rtn = (UnitConversionType)nConv_Type;
            nUnit_rtn = (eumUnit)nUnit;
            CheckReturnCode(ret);
        }


        static public DataValueType dfsGetItemValueType(IntPtr item)
        {
            int data_value_type;
            CheckReturnCode(DfsDLLAccess.dfsGetItemValueType(item, out data_value_type));
            return (DataValueType)(data_value_type);
        }

        static public void dfsSetItemValueType(IntPtr item, DataValueType value_type)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemValueType(item, (int)value_type));
        }

        /// <summary>
        /// Gets all available information for the specified dynamic item.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="n_eum_item_type_rtn"></param>
        /// <param name="t_eum_item_type_rtn"></param>
        /// <param name="name_rtn"></param>
        /// <param name="n_eum_unit_rtn"></param>
        /// <param name="t_eum_unit_rtn"></param>
        /// <param name="data_type_rtn"></param>
        static public void dfsGetItemInfo(IntPtr item, out Int32 n_eum_item_type_rtn, out string t_eum_item_type_rtn, out string name_rtn, out Int32 n_eum_unit_rtn, 
                                          out string t_eum_unit_rtn, out DfsSimpleType data_type_rtn)
        {
            IntPtr ptr_name = IntPtr.Zero;
            IntPtr ptr_type = IntPtr.Zero;
            IntPtr ptr_unit = IntPtr.Zero;

            int data_type;

            CheckReturnCode(DfsDLLAccess.dfsGetItemInfo(item, out n_eum_item_type_rtn, ref ptr_type, ref ptr_name, out n_eum_unit_rtn, ref ptr_unit, out data_type));

            data_type_rtn = (DfsSimpleType)data_type;
            name_rtn = Marshal.PtrToStringAnsi(ptr_name);
            t_eum_item_type_rtn = Marshal.PtrToStringAnsi(ptr_type);
            t_eum_unit_rtn = Marshal.PtrToStringAnsi(ptr_unit);
        }

        /// <summary>
        /// Sets all available information for the specified dynamic item.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="item"></param>
        /// <param name="n_eum_item_type"></param>
        /// <param name="name"></param>
        /// <param name="n_eum_unit"></param>
        /// <param name="data_type"></param>
        static public void dfsSetItemInfo(IntPtr pdfs, IntPtr item, Int32 n_eum_item_type, string name, Int32 n_eum_unit, DfsSimpleType data_type)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemInfo(pdfs, item, n_eum_item_type, name, n_eum_unit, (int)(data_type)));
        }

        static public void dfsUpdateItemInfo(IntPtr pdfs, IntPtr item, Int32 n_eum_item_type, string name, Int32 n_eum_unit)
        {
            CheckReturnCode(DfsDLLAccess.dfsUpdateItemInfo(pdfs, item, n_eum_item_type, name, n_eum_unit));
        }

        static private int dfsRqItemUnit_(IntPtr item, int unit)
        {
            return DfsDLLAccess.dfsRqItemUnit_(item, unit);
        }

        /// <summary>
        /// Gets the number of static item associations for the nth dynamic item specified
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="item_no"></param>
        static public Int32 dfsGetNoAssocStatic(IntPtr pdfs, Int32 item_no)
        {
            return DfsDLLAccess.dfsGetNoAssocStatic(pdfs, item_no);
        }

        /// <summary>
        /// Gets the static item number of the nth static item association ("StaSeqNo's) to the nth dynamic item ("ItemNo") specified
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="item_no"></param>
        /// <param name="staSeqNo"></param>
        static public Int32 dfsGetAssocStatic(IntPtr pdfs, Int32 item_no, Int32 staSeqNo)
        {
            Int32 staItNo;
            CheckReturnCode(DfsDLLAccess.dfsGetAssocStatic(pdfs, item_no, staSeqNo, out staItNo));

            return staItNo;
        }

        /// <summary>
        /// Sets a static item association with the nth dynamic item specified.  The static item must already exist in the file.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="item_no"></param>
        /// <param name="staItNo"></param>
        static public void dfsSetAssocStatic(IntPtr pdfs, Int32 item_no, Int32 staItNo)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetAssocStatic(pdfs, item_no, staItNo));
        }

        /// <summary>
        /// The native count is unsigned 64-bit. Convert.ToInt32 throws OverflowException above
        /// int.MaxValue rather than wrapping, which can happen for very large dfs3 items.
        /// </summary>
        public static int dfsGetItemElements(IntPtr item)
        {
            // Method to cope with unsigned 64bit for dfs3-files of huge amounts of data:
            return Convert.ToInt32(DfsDLLAccess.dfsGetItemElements(item));
        }

        /// <summary>
        /// The used-element count has the same 64-bit limit as dfsGetItemElements; Convert.ToInt32
        /// throws above int.MaxValue.
        /// </summary>
        public static int dfsGetUsedItemElements(IntPtr item)
        {
            // Method to cope with unsigned 64bit for dfs3-files of huge amounts of data:
            return Convert.ToInt32(DfsDLLAccess.dfsGetUsedItemElements(item));
        }

        public static uint dfsGetItemXYZSize(IntPtr item)
        {
            return DfsDLLAccess.dfsGetItemXYZSize(item);
        }

        public static uint dfsGetItemXYSize(IntPtr item)
        {
            return DfsDLLAccess.dfsGetItemXYSize(item);
        }

        public static uint dfsGetItemXSize(IntPtr item)
        {
            return DfsDLLAccess.dfsGetItemXSize(item);
        }

        public static uint dfsGetItemBytes(IntPtr item)
        {
            return DfsDLLAccess.dfsGetItemBytes(item);
        }

        public static uint dfsGetUsedItemBytes(IntPtr item)
        {
            return DfsDLLAccess.dfsGetUsedItemBytes(item);
        }

        static public void dfsGetItemRefCoords(IntPtr item, out float x_rtn, out float y_rtn, out float z_rtn)
        {
            CheckReturnCode(DfsDLLAccess.dfsGetItemRefCoords(item, out x_rtn, out y_rtn, out z_rtn));
        }

        static public void dfsSetItemRefCoords(IntPtr item, float x, float y, float z)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemRefCoords(item, x, y, z));
        }

        static public void dfsGetItemAxisOrientation(IntPtr item, out float alpha_rtn, out float phi_rtn, out float theta_rtn)
        {
            CheckReturnCode(DfsDLLAccess.dfsGetItemAxisOrientation(item, out alpha_rtn, out phi_rtn, out theta_rtn));
        }

        static public void dfsSetItemAxisOrientation(IntPtr item, float alpha, float phi, float theta)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemAxisOrientation(item, alpha, phi, theta));
        }

        static public void dfsGetItemStatsGlobal(IntPtr item, out double min_rtn, out double max_rtn, out Int32 no_of_del_values_rtn)
        {
            CheckReturnCode(DfsDLLAccess.dfsGetItemStatsGlobal(item, out  min_rtn, out  max_rtn, out  no_of_del_values_rtn));
        }


        public static SpaceAxisType dfsGetItemAxisType(IntPtr item)
        {
            return (SpaceAxisType)DfsDLLAccess.dfsGetItemAxisType(item);
        }

        public static Int32 dfsGetItemDim(IntPtr item)
        {
            return DfsDLLAccess.dfsGetItemDim(item);
        }

        public static Int32 dfsGetItemGeometryType(IntPtr item)
        {
            return DfsDLLAccess.dfsGetItemGeometryType(item);
        }

        public static Int32 dfsGetItemGeometryUnit(IntPtr item)
        {
            return DfsDLLAccess.dfsGetItemGeometryUnit(item);
        }

        static public void dfsSetItemAxisEqD0(IntPtr item, Int32 n_eum_unit)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemAxisEqD0(item, n_eum_unit));
        }

        static public void dfsGetItemAxisEqD0(IntPtr item, out Int32 n_eum_unit_rtn, out string t_eum_unit_rtn)
        {
            IntPtr ptr = IntPtr.Zero;

            CheckReturnCode(DfsDLLAccess.dfsGetItemAxisEqD0(item, out n_eum_unit_rtn, ref ptr));

            t_eum_unit_rtn = Marshal.PtrToStringAnsi(ptr);
        }

        static public void dfsSetItemAxisEqD1(IntPtr item, Int32 n_eum_unit, Int32 j, float x0, float dx)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemAxisEqD1(item, n_eum_unit, j, x0, dx));
        }

        static public void dfsGetItemAxisEqD1(IntPtr item, out Int32 n_eum_unit_rtn, out string t_eum_unit_rtn, out Int32 j_rtn, out float x0_rtn, out float dx_rtn)
        {
            IntPtr ptr = IntPtr.Zero;

            CheckReturnCode(DfsDLLAccess.dfsGetItemAxisEqD1(item, out n_eum_unit_rtn, ref ptr, out j_rtn, out x0_rtn, out dx_rtn));

            t_eum_unit_rtn = Marshal.PtrToStringAnsi(ptr);
        }

        static public void dfsSetItemAxisEqD2(IntPtr item, Int32 n_eum_unit, Int32 j, Int32 k, float x0, float y0, float dx, float dy)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemAxisEqD2(item, n_eum_unit, j, k, x0, y0, dx, dy));
        }

        static public void dfsGetItemAxisEqD2(IntPtr item, out Int32 n_eum_unit_rtn, out string t_eum_unit_rtn, out Int32 j_rtn, out Int32 k_rtn, out float x0_rtn, out float y0_rtn, out float dx_rtn, out float dy_rtn)
        {
            IntPtr ptr = IntPtr.Zero;

            CheckReturnCode(DfsDLLAccess.dfsGetItemAxisEqD2(item, out n_eum_unit_rtn, ref ptr, out j_rtn, out k_rtn, out x0_rtn, out y0_rtn, out dx_rtn, out dy_rtn));

            t_eum_unit_rtn = Marshal.PtrToStringAnsi(ptr);
        }

        static public void dfsSetItemAxisEqD3(IntPtr item, Int32 n_eum_unit, Int32 j, Int32 k, Int32 l, float x0, float y0, float z0, float dx, float dy, float dz)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemAxisEqD3(item, n_eum_unit, j, k, l, x0, y0, z0, dx, dy, dz));
        }

        static public void dfsGetItemAxisEqD3(IntPtr item, out Int32 n_eum_unit_rtn, out string t_eum_unit_rtn, out Int32 j_rtn, out Int32 k_rtn, out Int32 l_rtn, out float x0_rtn, out float y0_rtn, out float z0_rtn, out float dx_rtn, out float dy_rtn, out float dz_rtn)
        {
            IntPtr ptr = IntPtr.Zero;

            CheckReturnCode(DfsDLLAccess.dfsGetItemAxisEqD3(item, out n_eum_unit_rtn, ref ptr, out j_rtn, out k_rtn, out l_rtn, out x0_rtn, out y0_rtn, out z0_rtn, out dx_rtn, out dy_rtn, out dz_rtn));

            t_eum_unit_rtn = Marshal.PtrToStringAnsi(ptr);
        }

        static public void dfsSetItemAxisEqD4(IntPtr item, Int32 n_eum_unit, Int32 j, Int32 k, Int32 l, Int32 m, float x0, float y0, float z0, float f0, float dx, float dy, float dz, float df)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemAxisEqD4(item, n_eum_unit, j, k, l, m, x0, y0, z0, f0, dx, dy, dz, df));
        }

        static public void dfsGetItemAxisEqD4(IntPtr item, out Int32 n_eum_unit_rtn, out string t_eum_unit_rtn, out Int32 j_rtn, out Int32 k_rtn, out Int32 l_rtn, out Int32 m_rtn, out float x0_rtn, out float y0_rtn, out float z0_rtn, out float f0_rtn, out float dx_rtn, out float dy_rtn, out float dz_rtn, out float df_rtn)
        {
            IntPtr ptr = IntPtr.Zero;

            CheckReturnCode(DfsDLLAccess.dfsGetItemAxisEqD4(item, out n_eum_unit_rtn, ref ptr, out j_rtn, out k_rtn, out l_rtn, out m_rtn, out x0_rtn, out y0_rtn, out z0_rtn, out f0_rtn, out dx_rtn, out dy_rtn, out dz_rtn, out df_rtn));

            t_eum_unit_rtn = Marshal.PtrToStringAnsi(ptr);
        }

        static public void dfsSetItemAxisNeqD1(IntPtr item, Int32 n_eum_unit, Int32 j, Coords[] coords, bool coords_copy)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemAxisNeqD1(item, n_eum_unit, j, coords, coords_copy));
        }

        static public void dfsGetItemAxisNeqD1(IntPtr item, out Int32 n_eum_unit_rtn, out string t_eum_unit_rtn, out Int32 j_rtn, out Coords[] coords_rtn)
        {
            // default(IntPtr) is the same as IntPtr.Zero.
            IntPtr pt = default(IntPtr);
            IntPtr ptr_coords = default(IntPtr);
            CheckReturnCode(DfsDLLAccess.dfsGetItemAxisNeqD1(item, out n_eum_unit_rtn, ref pt, out j_rtn, ref ptr_coords));

            t_eum_unit_rtn = Marshal.PtrToStringAnsi(pt);

            // The native call hands back a pointer to j_rtn contiguous Coords structs; each one is
            // marshalled by value into a managed array, so the result does not depend on the
            // native buffer staying alive after this method returns.
            coords_rtn = new Coords[j_rtn];

            Int32 size = Marshal.SizeOf(typeof(Coords));
            IntPtr p = ptr_coords;

            for (Int32 i = 0; i < j_rtn; i++)
            {
                Coords coord = (Coords)(Marshal.PtrToStructure(p, typeof(Coords)));
                coords_rtn[i] = coord;
                // Advance by the marshalled size of Coords rather than its managed size, because
                // the native array uses the unmanaged layout. Going through long keeps the
                // arithmetic correct for 64-bit pointers.
                p = (IntPtr)((long)p + size);
            }
        }

        static public void dfsSetItemAxisNeqD2(IntPtr item, Int32 n_eum_unit, Int32 j, Int32 k, double[] xcoords, double[] ycoords, bool coords_copy)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemAxisNeqD2(item, n_eum_unit, j, k, xcoords, ycoords, coords_copy));
        }

        static public void dfsGetItemAxisNeqD2(IntPtr item, out Int32 n_eum_unit_rtn, out string t_eum_unit_rtn, out Int32 j_rtn, out Int32 k_rtn, out double[] xcoords_rtn, out double[] ycoords_rtn)
        {
            IntPtr pt = IntPtr.Zero;
            IntPtr x_ptr = IntPtr.Zero;
            IntPtr y_ptr = IntPtr.Zero;

            CheckReturnCode(DfsDLLAccess.dfsGetItemAxisNeqD2(item, out n_eum_unit_rtn, ref pt, out j_rtn, out k_rtn, ref x_ptr, ref y_ptr));

            t_eum_unit_rtn = Marshal.PtrToStringAnsi(pt);

            // Each axis holds one more value than its count, so j_rtn = 4 gives 5 x values.
            // Allocating exactly j_rtn would lose the last coordinate.
            xcoords_rtn = new double[j_rtn + 1]; 
            ycoords_rtn = new double[k_rtn + 1];

            Marshal.Copy(x_ptr, xcoords_rtn, 0, j_rtn + 1);
            Marshal.Copy(y_ptr, ycoords_rtn, 0, k_rtn + 1);
        }

        static public void dfsSetItemAxisNeqD3(IntPtr item, Int32 n_eum_unit, Int32 j, Int32 k, Int32 l, double[] xcoords, double[] ycoords, double[] zcoords, bool coords_copy)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemAxisNeqD3(item, n_eum_unit, j, k, l, xcoords, ycoords, zcoords, coords_copy));
        }

        static public void dfsGetItemAxisNeqD3(IntPtr item, out Int32 n_eum_unit_rtn, out string t_eum_unit_rtn, out Int32 j_rtn, out Int32 k_rtn, out Int32 l_rtn, out double[] xcoords_rtn, out double[] ycoords_rtn, out double[] zcoords_rtn)
        {
            IntPtr pt = IntPtr.Zero;
            IntPtr x_ptr = IntPtr.Zero;
            IntPtr y_ptr = IntPtr.Zero;
            IntPtr z_ptr = IntPtr.Zero;

            CheckReturnCode(DfsDLLAccess.dfsGetItemAxisNeqD3(item, out n_eum_unit_rtn, ref pt, out j_rtn, out k_rtn, out l_rtn, ref x_ptr, ref y_ptr, ref z_ptr));

            t_eum_unit_rtn = Marshal.PtrToStringAnsi(pt);

            // The z array follows the same rule as x and y, one more value than its count.
            xcoords_rtn = new double[j_rtn + 1];
            ycoords_rtn = new double[k_rtn + 1];
            zcoords_rtn = new double[l_rtn + 1];

            Marshal.Copy(x_ptr, xcoords_rtn, 0, j_rtn + 1);
            Marshal.Copy(y_ptr, ycoords_rtn, 0, k_rtn + 1);
            Marshal.Copy(z_ptr, zcoords_rtn, 0, l_rtn + 1);
        }

        static public void dfsSetItemAxisCurveLinearD2(IntPtr item, Int32 n_eum_unit, Int32 j, Int32 k, double[] xcoords, double[] ycoords, bool coords_copy)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemAxisCurveLinearD2(item, n_eum_unit, j, k, xcoords, ycoords, coords_copy));
        }

        static public void dfsGetItemAxisCurveLinearD2(IntPtr item, out Int32 n_eum_unit_rtn, out string t_eum_unit_rtn, out Int32 j_rtn, out Int32 k_rtn, out double[] xcoords_rtn, out double[] ycoords_rtn)
        {
            IntPtr pt = IntPtr.Zero;
            IntPtr x_ptr = IntPtr.Zero;
            IntPtr y_ptr = IntPtr.Zero;

            CheckReturnCode(DfsDLLAccess.dfsGetItemAxisCurveLinearD2(item, out n_eum_unit_rtn, ref pt, out j_rtn, out k_rtn, ref x_ptr, ref y_ptr));

            t_eum_unit_rtn = Marshal.PtrToStringAnsi(pt);

            // A curvilinear grid stores a coordinate for every node, not one per axis. For
            // example, j_rtn = 3 and k_rtn = 2 give 4 * 3 = 12 x values and 12 y values.
            Int32 siz = (j_rtn + 1) * (k_rtn + 1);

            xcoords_rtn = new double[siz];
            ycoords_rtn = new double[siz];

            Marshal.Copy(x_ptr, xcoords_rtn, 0, siz);
            Marshal.Copy(y_ptr, ycoords_rtn, 0, siz);
        }

        static public void dfsSetItemAxisCurveLinearD3(IntPtr item, Int32 n_eum_unit, Int32 j, Int32 k, Int32 l, double[] xcoords, double[] ycoords, double[] zcoords, bool coords_copy)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemAxisCurveLinearD3(item, n_eum_unit, j, k, l, xcoords, ycoords, zcoords, coords_copy));
        }

        static public void dfsGetItemAxisCurveLinearD3(IntPtr item, out Int32 n_eum_unit_rtn, out string t_eum_unit_rtn, out Int32 j_rtn, out Int32 k_rtn, out Int32 l_rtn, out double[] xcoords_rtn, out double[] ycoords_rtn, out double[] zcoords_rtn)
        {
            IntPtr pt = IntPtr.Zero;
            IntPtr x_ptr = IntPtr.Zero;
            IntPtr y_ptr = IntPtr.Zero;
            IntPtr z_ptr = IntPtr.Zero;

            CheckReturnCode(DfsDLLAccess.dfsGetItemAxisCurveLinearD3(item, out n_eum_unit_rtn, ref pt, out j_rtn, out k_rtn, out l_rtn, ref x_ptr, ref y_ptr, ref z_ptr));

            t_eum_unit_rtn = Marshal.PtrToStringAnsi(pt);

            // Same node count as in two dimensions, with a third factor: j_rtn = 1, k_rtn = 1 and
            // l_rtn = 1 give 2 * 2 * 2 = 8 values per coordinate array.
            int siz = (j_rtn + 1) * (k_rtn + 1) * (l_rtn + 1);

            xcoords_rtn = new double[siz];
            ycoords_rtn = new double[siz];
            zcoords_rtn = new double[siz];

            Marshal.Copy(x_ptr, xcoords_rtn, 0, siz);
            Marshal.Copy(y_ptr, ycoords_rtn, 0, siz);
            Marshal.Copy(z_ptr, zcoords_rtn, 0, siz);
        }

        static public void dfsSetItemAxisTvarD1(IntPtr item, int n_eum_unit, int j)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemAxisTvarD1(item, n_eum_unit, j));
        }

        static public void dfsGetItemAxisTvarD1(IntPtr item, out Int32 n_eum_unit_rtn, out string t_eum_unit_rtn, out Int32 j_rtn)
        {
            IntPtr pt = IntPtr.Zero;
            
            CheckReturnCode(DfsDLLAccess.dfsGetItemAxisTvarD1(item, out n_eum_unit_rtn, ref pt, out j_rtn));

            t_eum_unit_rtn = Marshal.PtrToStringAnsi(pt);
        }

        static public void dfsSetItemAxisTvarD2(IntPtr item, int n_eum_unit, int j, int k)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemAxisTvarD2(item, n_eum_unit, j, k));
        }

        static public void dfsGetItemAxisTvarD2(IntPtr item, out Int32 n_eum_unit_rtn, out string t_eum_unit_rtn, out Int32 j_rtn, out Int32 k_rtn)
        {
            IntPtr pt = IntPtr.Zero;

            CheckReturnCode(DfsDLLAccess.dfsGetItemAxisTvarD2(item, out n_eum_unit_rtn, ref pt, out j_rtn, out k_rtn));

            t_eum_unit_rtn = Marshal.PtrToStringAnsi(pt);
        }

        static public void dfsSetItemAxisTvarD3(IntPtr item, int n_eum_unit, int j, int k, int l)
        {
            CheckReturnCode(DfsDLLAccess.dfsSetItemAxisTvarD3(item, n_eum_unit, j, k, l));
        }

        static public void dfsGetItemAxisTvarD3(IntPtr item, out Int32 n_eum_unit_rtn, out string t_eum_unit_rtn, out Int32 j_rtn, out Int32 k_rtn, out Int32 l_rtn)
        {
            IntPtr pt = IntPtr.Zero;

            CheckReturnCode(DfsDLLAccess.dfsGetItemAxisTvarD3(item, out n_eum_unit_rtn, ref pt, out j_rtn, out k_rtn, out l_rtn));

            t_eum_unit_rtn = Marshal.PtrToStringAnsi(pt);
        }

        public static int dfsIsItemCompressed(IntPtr item, out int n_rec_size_rtn)
        {
            // The raw native result is returned without a check, and the record size comes back
            // through the out parameter.
            return DfsDLLAccess.dfsIsItemCompressed(item, out n_rec_size_rtn);
        }

        public static void dfsItemEnableCompression(IntPtr pdfs)
        {
            DfsDLLAccess.dfsItemEnableCompression(pdfs);
        }

        public static StatType dfsGetItemStatsType(IntPtr pdfs)
        {
            return (StatType) DfsDLLAccess.dfsGetItemStatsType(pdfs);
        }

        public static void dfsGetItemStats(IntPtr pdfs, Int32 item_no, int cOff, out Double min_rtn, out Double max_rtn, out Double mean_rtn, out Double st_dev_rtn, out Double auto_corr_rtn, out Int32 no_of_values_rtn, out Int32 no_of_del_values_rtn, out Int32 no_of_pairs_rtn)
        {
            CheckReturnCode(DfsDLLAccess.dfsGetItemStats(pdfs, item_no, cOff, out min_rtn, out max_rtn, out mean_rtn, out st_dev_rtn, out auto_corr_rtn, out no_of_values_rtn, out no_of_del_values_rtn, out no_of_pairs_rtn));
        }

        public static void dfsAddCustomBlock(IntPtr pdfs, DfsSimpleType data_type, string name, Int32 n_elements, IntPtr data)
        {
            // This raw-pointer overload relies on the caller to make n_elements agree with
            // data_type and with the memory behind data.
            CheckReturnCode(DfsDLLAccess.dfsAddCustomBlock(pdfs, (int)data_type, name, n_elements, data));
        }

        public static void dfsAddCustomBlock(IntPtr pdfs, string name, float[] data)
        {
            // The numeric codes passed for each array type are 1 float, 2 double, 3 byte, 4 int, 5
            // uint, 6 short and 7 ushort. They must match the DfsSimpleType values the native side
            // expects, and n_elements is the array length.
            CheckReturnCode(DfsDLLAccess.dfsAddCustomBlock(pdfs, (int)DfsSimpleType.Float, name, data.Length, data));
        }

        public static void dfsAddCustomBlock(IntPtr pdfs, string name, double[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsAddCustomBlock(pdfs, (int)DfsSimpleType.Double, name, data.Length, data));
        }

        public static void dfsAddCustomBlock(IntPtr pdfs, string name, byte[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsAddCustomBlock(pdfs, (int)DfsSimpleType.Byte, name, data.Length, data));
        }

        public static void dfsAddCustomBlock(IntPtr pdfs, string name, int[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsAddCustomBlock(pdfs, (int)DfsSimpleType.Int, name, data.Length, data));
        }

        public static void dfsAddCustomBlock(IntPtr pdfs, string name, uint[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsAddCustomBlock(pdfs, (int)DfsSimpleType.UInt, name, data.Length, data));
        }

        public static void dfsAddCustomBlock(IntPtr pdfs, string name, short[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsAddCustomBlock(pdfs, (int)DfsSimpleType.Short, name, data.Length, data));
        }

        public static void dfsAddCustomBlock(IntPtr pdfs, string name, ushort[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsAddCustomBlock(pdfs, (int)DfsSimpleType.UShort, name, data.Length, data));
        }

        public static IntPtr dfsGetCustomBlockRef(IntPtr pdfs)
        {
            IntPtr ptr;
            CheckReturnCode(DfsDLLAccess.dfsGetCustomBlockRef(pdfs, out ptr));
            return ptr;
        }

        public static void dfsGetCustomBlock(IntPtr pblock, out DfsSimpleType data_type_rtn, out string name_rtn, out Int32 n_elements_rtn, ref IntPtr data_ptr_rtn, out IntPtr pNextBlock_rtn)
        {
            IntPtr ptr_name = IntPtr.Zero;

            int data_type;
            // data_ptr_rtn is passed by reference and receives the block data. pNextBlock_rtn lets
            // a caller walk the chain of custom blocks, starting from dfsGetCustomBlockRef.
            CheckReturnCode(DfsDLLAccess.dfsGetCustomBlock(pblock, out data_type, ref ptr_name, out n_elements_rtn, ref data_ptr_rtn, out pNextBlock_rtn));

            data_type_rtn = (DfsSimpleType)(data_type);
            name_rtn = Marshal.PtrToStringAnsi(ptr_name);
        }

        public static IntPtr dfsStaticRead(IntPtr fp)
        {
            Int32 nerr;

            // This native call reports errors through an out parameter rather than its return
            // value, so nerr is checked after the call before pvec is returned.
            IntPtr pvec = DfsDLLAccess.dfsStaticRead(fp, out nerr);

            CheckReturnCode(nerr);

            return pvec;
        }

        public static void dfsStaticSetHeader(IntPtr pdfs, IntPtr item)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticSetHeader(pdfs, item));
        }

        /// <summary>
        /// Writes a static item to the file.
        /// </summary>
        /// <param name="pvec"></param>
        /// <param name="fp"></param>
        /// <param name="data"></param>
        public static void dfsStaticWrite(IntPtr pvec, IntPtr fp, IntPtr data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticWrite(pvec, fp, data));
        }

        public static void dfsStaticWrite(IntPtr pvec, IntPtr fp, float[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticWrite(pvec, fp, data));
        }

        public static void dfsStaticWrite(IntPtr pvec, IntPtr fp, double[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticWrite(pvec, fp, data));
        }

        public static void dfsStaticWrite(IntPtr pvec, IntPtr fp, byte[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticWrite(pvec, fp, data));
        }

        public static void dfsStaticWrite(IntPtr pvec, IntPtr fp, int[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticWrite(pvec, fp, data));
        }

        public static void dfsStaticWrite(IntPtr pvec, IntPtr fp, uint[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticWrite(pvec, fp, data));
        }

        public static void dfsStaticWrite(IntPtr pvec, IntPtr fp, short[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticWrite(pvec, fp, data));
        }

        public static void dfsStaticWrite(IntPtr pvec, IntPtr fp, ushort[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticWrite(pvec, fp, data));
        }

        public static IntPtr dfsStaticCreate()
        {
            IntPtr pvec;

            CheckReturnCode(DfsDLLAccess.dfsStaticCreate(out pvec));

            return pvec;
        }

        /// <summary>
        /// The handle is passed by reference so the native side can update it when it releases the
        /// vector.
        /// </summary>
        public static void dfsStaticDestroy(ref IntPtr pvec_rtn)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticDestroy(ref pvec_rtn));
        }

        public static void dfsStaticGetData(IntPtr pvec, IntPtr data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticGetData(pvec, data));
        }

        public static void dfsStaticGetData(IntPtr pvec, float[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticGetData(pvec, data));
        }

        public static void dfsStaticGetData(IntPtr pvec, double[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticGetData(pvec, data));
        }

        public static void dfsStaticGetData(IntPtr pvec, byte[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticGetData(pvec, data));
        }

        public static void dfsStaticGetData(IntPtr pvec, int[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticGetData(pvec, data));
        }

        public static void dfsStaticGetData(IntPtr pvec, uint[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticGetData(pvec, data));
        }

        public static void dfsStaticGetData(IntPtr pvec, short[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticGetData(pvec, data));
        }

        public static void dfsStaticGetData(IntPtr pvec, ushort[] data)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticGetData(pvec, data));
        }

        /// <summary>
        /// Skips a chunk of code of the file size of the data.  Used for determining where the file is – not for data retrieval. 
        /// <para>Issues error if static</para>
        /// <para>Success/err on finding next dynamic block</para>
        /// <para>Error if at end of dynamic section against number of items and time steps expected per file</para>
        /// </summary>
        /// <param name="fp"></param>
        public static void dfsStaticSkip(IntPtr fp)
        {
            CheckReturnCode(DfsDLLAccess.dfsStaticSkip(fp));
        }

        /// <summary>
        /// Advanced usage internal use only!
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="fp"></param>
        public static void dfsFindBlockStatic(IntPtr pdfs, IntPtr fp)
        {
            CheckReturnCode(DfsDLLAccess.dfsFindBlockStatic(pdfs, fp));
        }

        /// <summary>
        /// Advanced usage internal use only!
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="fp"></param>
        public static void dfsFindBlockDynamic(IntPtr pdfs, IntPtr fp)
        {
            // The result of CheckEOF is discarded. A code of 0 or 1 is accepted silently, and only
            // other codes throw.
            CheckEOF(DfsDLLAccess.dfsFindBlockDynamic(pdfs, fp));
        }

        /// <summary>
        /// Skips a chunk of code of the file size of the data.  Used for determining where the file is – not for data retrieval. 
        /// <para>Issues error if static</para>
        /// <para>Success/err on finding next dynamic block</para>
        /// <para>Error if at end of dynamic section against number of items and time steps expected per file</para>
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="fp"></param>
        /// <returns>True on success, false on EOF</returns>
        public static bool dfsSkipItem(IntPtr pdfs, IntPtr fp)
        {
            // Returns false at end of data, so a loop can stop skipping. Any other failure throws.
            return CheckEOF(DfsDLLAccess.dfsSkipItem(pdfs, fp));
        }

        /// <summary>
        /// Skips a chunk of code of the file size of the data.  Used for determining where the file is – not for data retrieval. 
        /// <para>Issues error if static</para>
        /// <para>Success/err on finding next dynamic block</para>
        /// <para>Error if at end of dynamic section against number of items and time steps expected per file</para>
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="fp"></param>
        /// <returns>True on success, false on EOF</returns>
        public static bool dfsSkipTimeStep(IntPtr pdfs, IntPtr fp)
        {
            // Returns false at end of data, so a loop can stop skipping. Any other failure throws.
            return CheckEOF(DfsDLLAccess.dfsSkipTimeStep(pdfs, fp));
        }

        /// <summary>
        /// Reads dynamic data for item at the current time step.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="fp"></param>
        /// <param name="time_rtn"></param>
        /// <param name="dataptr_rtn"></param>
        /// <returns>True on success, false on EOF</returns>
        public static bool dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out Double time_rtn, IntPtr dataptr_rtn)
        {
            // The buffer must be large enough for one item's values at this time step, because the
            // native side writes into it directly. The method returns false when the read reaches
            // end of data.
            return CheckEOF(DfsDLLAccess.dfsReadItemTimeStep(pdfs, fp, out time_rtn, dataptr_rtn));
        }
        
        public static bool dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out Double time_rtn, float[] dataptr_rtn)
        {
            return CheckEOF(DfsDLLAccess.dfsReadItemTimeStep(pdfs, fp, out time_rtn, dataptr_rtn));
        }
        
        public static bool dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out Double time_rtn, double[] dataptr_rtn)
        {
            return CheckEOF(DfsDLLAccess.dfsReadItemTimeStep(pdfs, fp, out time_rtn, dataptr_rtn));
        }
        
        public static bool dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out Double time_rtn, byte[] dataptr_rtn)
        {
            return CheckEOF(DfsDLLAccess.dfsReadItemTimeStep(pdfs, fp, out time_rtn, dataptr_rtn));
        }
        
        public static bool dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out Double time_rtn, int[] dataptr_rtn)
        {
            return CheckEOF(DfsDLLAccess.dfsReadItemTimeStep(pdfs, fp, out time_rtn, dataptr_rtn));
        }
        
        public static bool dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out Double time_rtn, uint[] dataptr_rtn)
        {
            return CheckEOF(DfsDLLAccess.dfsReadItemTimeStep(pdfs, fp, out time_rtn, dataptr_rtn));
        }
        
        public static bool dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out Double time_rtn, short[] dataptr_rtn)
        {
            return CheckEOF(DfsDLLAccess.dfsReadItemTimeStep(pdfs, fp, out time_rtn, dataptr_rtn));
        }
        
        public static bool dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out Double time_rtn, ushort[] dataptr_rtn)
        {
            return CheckEOF(DfsDLLAccess.dfsReadItemTimeStep(pdfs, fp, out time_rtn, dataptr_rtn));
        }

        /// <summary>
        /// Writes dynamic data for item at the current time step.
        /// </summary>
        /// <param name="pdfs"></param>
        /// <param name="fp"></param>
        /// <param name="time"></param>
        /// <param name="dataptr"></param>
        public static void dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, Double time, IntPtr dataptr)
        {
            // The typed overloads below forward the array directly, so its element type must match
            // the item's data type.
            CheckReturnCode(DfsDLLAccess.dfsWriteItemTimeStep(pdfs, fp, time, dataptr));
        }
        
        public static void dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, Double time, float[] dataptr)
        {
            CheckReturnCode(DfsDLLAccess.dfsWriteItemTimeStep(pdfs, fp, time, dataptr));
        }
        
        public static void dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, Double time, double[] dataptr)
        {
            CheckReturnCode(DfsDLLAccess.dfsWriteItemTimeStep(pdfs, fp, time, dataptr));
        }
        
        public static void dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, Double time, byte[] dataptr)
        {
            CheckReturnCode(DfsDLLAccess.dfsWriteItemTimeStep(pdfs, fp, time, dataptr));
        }
        
        public static void dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, Double time, int[] dataptr)
        {
            CheckReturnCode(DfsDLLAccess.dfsWriteItemTimeStep(pdfs, fp, time, dataptr));
        }
        
        public static void dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, Double time, uint[] dataptr)
        {
            CheckReturnCode(DfsDLLAccess.dfsWriteItemTimeStep(pdfs, fp, time, dataptr));
        }
        
        public static void dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, Double time, short[] dataptr)
        {
            CheckReturnCode(DfsDLLAccess.dfsWriteItemTimeStep(pdfs, fp, time, dataptr));
        }
        
        public static void dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, Double time, ushort[] dataptr)
        {
            CheckReturnCode(DfsDLLAccess.dfsWriteItemTimeStep(pdfs, fp, time, dataptr));
        }

        public static void dfsFindItemDynamic(IntPtr pdfs, IntPtr fp, Int32 tstep_index, Int32 item_no)
        {
            CheckReturnCode(DfsDLLAccess.dfsFindItemDynamic(pdfs, fp, tstep_index, item_no));
        }

        public static void dfsFindTimeStep(IntPtr pdfs, IntPtr fp, Int32 tstep_no)
        {
            CheckReturnCode(DfsDLLAccess.dfsFindTimeStep(pdfs, fp, tstep_no));
        }

        public static void dfsFindItemStatic(IntPtr pdfs, IntPtr fp, Int32 item_no)
        {
            CheckReturnCode(DfsDLLAccess.dfsFindItemStatic(pdfs, fp, item_no));
        }
    }
}
