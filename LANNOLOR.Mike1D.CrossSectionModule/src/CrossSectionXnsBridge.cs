/*
 * Reads and writes cross-section collections in the .xns11 format through the native xfs routines
 * wrapped by CrossSectionXfsAccess. Open loads a table and walks it with a find/find-next cursor.
 * It turns each native record into an ICrossSection and adds it to the CrossSectionData given to
 * the constructor or the setter. Save goes the other way, writing one native record per cross
 * section, and Clone uses the same struct round trip to copy a collection in memory. FilePath must
 * be set before Open or Save, and the kind of filter passed to FilterForOpen decides which field
 * receives it.
 */
using System;
using System.IO;
using LANNOLOR.Mike1D.Generic;


namespace LANNOLOR.Mike1D.CrossSectionModule
{
    internal class CrossSectionXnsBridge : IBridge
    {
        private IFilePath _filePath;
        private CrossSectionData _crossSectionData;
        /// <summary>
        /// Holds any filter that is not a StandardCrossSectionFilter; it is handed to the struct
        /// builder in Save, and Open does not use it.
        /// </summary>
        private ICrossSectionFilter _generalFilterOpen;
        /// <summary>
        /// Handed to each record conversion in Open; it stays null unless a
        /// StandardCrossSectionFilter is set through FilterForOpen.
        /// </summary>
        private StandardCrossSectionFilter _XSecFilterOpen;

        #region "Properties"

        public IFilePath FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }

        }

        public CrossSectionXnsBridge(CrossSectionData Data)
        {
            _crossSectionData = Data;
        }

        #endregion
        #region "Public methodes and properties"

        public CrossSectionData CrossSectionData { set { _crossSectionData = value; } }

        public bool CanSave
        {
            get
            {
                return true;
            }
        }

        public string FileExtension
        {
            get
            {
                return ".xns11";
            }
        }

        public string Specification
        {
            // The assigned value is discarded; the bridge keeps no specification.
            set { }
        }

        public ICrossSectionFilter FilterForOpen
        {
            set
            {
                // Setting one kind of filter leaves the other field as it was, so both can be held
                // at once.
                if (value is StandardCrossSectionFilter)
                    _XSecFilterOpen = (StandardCrossSectionFilter)value;
                else
                    _generalFilterOpen = value;
            }
        }

        public bool Validate(out string sErrMsg)
        {
            sErrMsg = String.Empty;
            return true;
        }

        /// <summary>
        /// Appends every cross section found in the file to the current CrossSectionData, after
        /// anything it already holds.
        /// </summary>
        public void Open(IDiagnostics  diagnostics)
        {
            IntPtr tableHandle = IntPtr.Zero;
            IntPtr listRef = IntPtr.Zero;
            try
            {
                if (!Util.FileExists(_filePath))
                {
                    if (diagnostics != null)
                    {
                        // Like the later warning, this report is skipped when diagnostics is
                        // null, and the throw still happens.
                        diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_FileNotFound", new DiagnosticsValue(_filePath.FullFilePath)));
                    }
                    // This throw is caught below like every other exception in the try block, and
                    // it is rethrown as an InvalidDataException that wraps it.
                    throw new FileNotFoundException(_filePath.FullFilePath);
                }
                // A nonzero result from the native load means failure; the finally block frees
                // tableHandle only if the loader set it.
                if (CrossSectionXfsAccess.xfsXsecTableLoad(_filePath.FullFilePath, ref tableHandle, 0) != 0)
                {
                    if (diagnostics != null)
                    {
                        diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_FileNotFound", new DiagnosticsValue(_filePath.FullFilePath)));
                    }
                    throw new InvalidDataException();
                }
                int version = CrossSectionXfsAccess.xfsXsecTableVersion(ref tableHandle);
                // Files below version 105 still load; they only add a warning.
                if (version < 105)
                {
                    if (diagnostics != null)
                    {
                        diagnostics.Warning(new DiagnosticItemID("BR_WAR_OldXns11File", version, _filePath.FullFilePath));
                    }

                }
                // Make sure we have a diagnostics object
                if (_crossSectionData.RuntimeDiagnostics == null)
                {
                    // A newly created runtime diagnostics object is linked as a child of the
                    // caller's diagnostics; an existing one is left where it is.
                    _crossSectionData.CreateRuntimeDiagnostics();
                    if (diagnostics != null)
                    {
                        diagnostics.AddChild(_crossSectionData.RuntimeDiagnostics);
                    }
                }
                // Empty name, zero chainage and empty topo act as an unrestricted first search.
                // The cursor listRef is then used by each FindNext.
                IntPtr pXsec = CrossSectionXfsAccess.xfsXsecFind(tableHandle, String.Empty, (Double)0, String.Empty, ref listRef);
                while (pXsec != IntPtr.Zero)
                {
                    // Records for which the conversion returns null are skipped, and the walk
                    // continues.
                    ICrossSection lCrossSection = CrossSectionXfsAccess.CreateCrossSectionFromXfsStruct(pXsec, _XSecFilterOpen);
                    if (lCrossSection != null)
                    {
                        _crossSectionData.Add(lCrossSection);
                    }
                    pXsec = CrossSectionXfsAccess.xfsXsecFindNext(tableHandle, listRef);
                }
            }
            catch (Exception e)
            {
                // An IntPtr.Size of 4 means a 32-bit process. A BadImageFormatException there gets
                // the message about bitness, and any other failure gets the general message.
                if (e is System.BadImageFormatException && IntPtr.Size == 4) // 32-bit process
                {
                    throw new InvalidDataException("This process is 32 bit. MIKE 1D engine is only installed in 64 bit mode: Error reading xns11 file: " + _filePath.Path, e);
                }

                throw new InvalidDataException("Error reading xns11 file: " + _filePath.Path, e);

            }
            finally
            {
                if (tableHandle != IntPtr.Zero)
                {
                    // The native table is released whether the read succeeded or not.
                    CrossSectionXfsAccess.xfsXsecTableFree(ref tableHandle);
                }
            }
            // Runs only after a successful read, because every failure above leaves the method
            // through an exception.
            _crossSectionData.ElevateReachGlobal();
        }

        /// <summary>
        /// Writes every cross section in the collection to FilePath, creating the file through
        /// xfsFileOpenCreate.
        /// </summary>
        public void Save()
        {
            IntPtr fileHandle = IntPtr.Zero;
            try
            {
                CrossSectionXfsAccess.xfsFileOpenCreate(this._filePath.FullFilePath, ref fileHandle);
                if (fileHandle == IntPtr.Zero)
                {
                    throw new Mike1DException("Did not get a valid pointer from createXFSStructFromXSLocated");
                }

                int lCSCount = 0;
                if (fileHandle == IntPtr.Zero)
                {
                    throw new IOException();
                }

                foreach (ICrossSection lCrossSection in _crossSectionData)
                {
                    // Processed interpolated sections are not written; a warning goes to the
                    // console and the loop moves on.
                    if (lCrossSection.BaseCrossSection is XSProcessedInterp)
                    {
                        Console.WriteLine(String.Format("Warning: Cannot save XS type {0}", lCrossSection.BaseCrossSection.GetType()));
                        continue;
                    }
                    // The as cast passes null for any section that is not a CrossSectionLocated. A
                    // zero pointer from the builder aborts the whole save.
                    IntPtr lPtr = CrossSectionXfsAccess.CreateXfsStructFromCrossSection(lCrossSection as CrossSectionLocated, _generalFilterOpen);
                    if (lPtr != IntPtr.Zero)
                    {
                        CrossSectionXfsAccess.xfsXsecWrite(lPtr, fileHandle);
                        lCSCount++;
                    }
                    else
                    {
                        throw new Mike1DException("Failed creating valid xfs structure pointer");
                    }

                    if (lPtr != IntPtr.Zero)
                    {
                        // Each native record is freed right after it is written, so only one is
                        // held at a time.
                        CrossSectionXfsAccess.xfsXsecFree(ref lPtr);
                    }

                }

                if (fileHandle != IntPtr.Zero)
                {
                    CrossSectionXfsAccess.xfsFileClose(ref fileHandle);
                }
            }
            catch (Exception e)
            {
                // Every failure, including the Mike1DException thrown inside the loop, is rethrown
                // as an IOException that wraps the cause.
                throw new IOException("Failed to save cross sections to file", e);
            }
            finally
            {
                if (fileHandle != IntPtr.Zero)
                {
                    try
                    {
                        // Errors from this close are swallowed, so they cannot replace the
                        // exception that is already propagating.
                        CrossSectionXfsAccess.xfsFileClose(ref fileHandle);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds an independent copy of a collection by converting each cross section to a native
        /// xfs struct and back, with no filter in either direction. Processed interpolated sections
        /// are left out, and any section whose round trip yields null is dropped.
        /// </summary>
        public static CrossSectionData Clone(CrossSectionData crossSectionData)
        {
            var cloned = new CrossSectionData();

            foreach (ICrossSection lCrossSection in crossSectionData)
            {
                if (lCrossSection.BaseCrossSection is XSProcessedInterp)
                {
                    continue;
                }

                // Duplicate via struct
                IntPtr xfsStruct = CrossSectionXfsAccess.CreateXfsStructFromCrossSection(lCrossSection as CrossSectionLocated, null);
                if (xfsStruct != IntPtr.Zero)
                {
                    ICrossSection csec = CrossSectionXfsAccess.CreateCrossSectionFromXfsStruct(xfsStruct, null);
                    if (csec != null)
                    {
                        cloned.Add(csec);
                    }
                    CrossSectionXfsAccess.xfsXsecFree(ref xfsStruct);
                }
            }

            // As in Open, ElevateReachGlobal runs once, after all sections have been added.
            cloned.ElevateReachGlobal();

            return cloned;
        }
    }

}
