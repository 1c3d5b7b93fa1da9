using System;

namespace LANNOLOR.PFS
{
    /// <summary>
    /// The PFSBuilder class implements access to the native PFSBuilder.
    /// </summary>
    public class PFSBuilder : IPFSBuilder
    {
        /// <summary>
        /// Native handle created once in the constructor and never replaced; every call on this
        /// builder targets the same native tree. No method here releases it.
        /// </summary>
        private readonly IntPtr _pfsHandle;

        /// <summary>
        /// Constructs an empty PFSBuilder object.
        /// </summary>
        public PFSBuilder()
        {
            // The handle is taken as returned; no check against IntPtr.Zero is made, so a failed
            // creation surfaces only on later calls.
            _pfsHandle = PFSDllWrapper.pfsCreate();
        }

        /// <summary>
        /// Writes the constructed PFS tree to an ascii file.
        /// </summary>
        /// <param name="filePath">File path of new PFS file</param>
        public void Write(string filePath)
        {
            // Writes whatever tree has been built so far; sections, keywords and items must all be
            // added before this call to appear in the file.
            PFSDllWrapper.pfsWrite(_pfsHandle, filePath);
            PFSErrorCode errorCode = PFSDllWrapper.pfsGetErrorGlb();
            if (errorCode != PFSErrorCode.OK)
            {
                throw new PFSException("Could not write file : " + filePath + " (" + PFSDllWrapper.pfsErrorCodeToErrorMessage(errorCode) + ")");
            }
        }

        /// <summary>
        /// Add a pfs target (file handle) to which write functions write.
        /// Use this function if output is required to be written to other than a file, ex. console or string.
        /// </summary>
        /// <param name="targetName"></param>
        public void AddTarget(string targetName)
        {
            PFSDllWrapper.pfsAddTargetS(_pfsHandle, targetName);
        }

        /// <summary>
        /// Creates a new section with the specifed name and appends it to the
        /// end of the current subsection list. If the subsection list
        /// is empty, the new section is added to the root section.
        /// </summary>
        /// <param name="sectionName">Section name</param>
        public void AddSection(string sectionName)
        {
            // Sections nest: each AddSection must be balanced by a later EndSection, otherwise
            // subsequent keywords land in the deeper section.
            PFSDllWrapper.pfsAddSectionS(_pfsHandle, sectionName);
        }

        /// <summary>
        /// Returns to the parent section in the subsection list.
        /// </summary>
        public void EndSection()
        {
            PFSDllWrapper.pfsEndSectionS(_pfsHandle);
        }

        /// <summary>
        /// Adds a keyword to the current (sub)section with the
        /// specified name. The keyword can subsequently contain a
        /// data list created with the Add methods of this builder.
        /// </summary>
        /// <param name="keyName">Keyword name</param>
        public void AddKeyword(string keyName)
        {
            // Value items added afterwards attach to this keyword, so a keyword must be added
            // before any Add call for its values.
            PFSDllWrapper.pfsAddKeywordS(_pfsHandle, keyName);
        }

        /// <summary>
        /// Appends a double item to the current keyword data list.
        /// </summary>
        /// <param name="value">Double parameter value to be added. Any
        /// double value is accepted (NaNs and INFs are allowed).</param>
        public void AddDouble(double value)
        {
            PFSDllWrapper.pfsAddDoubleS(_pfsHandle, value);
        }

        /// <summary>
        /// Appends a boolean item to the current keyword data list.
        /// </summary>
        /// <param name="value">Boolean parameter value to be added.</param>
        public void AddBool(bool value)
        {
            PFSDllWrapper.pfsAddBoolS(_pfsHandle, value);
        }

        /// <summary>
        /// Appends an integer item to the current keyword data list.
        /// </summary>
        /// <param name="value">Integer parameter value to be added.</param>
        public void AddInt(int value)
        {
            PFSDllWrapper.pfsAddIntS(_pfsHandle, value);
        }

        /// <summary>
        /// Appends a character string item to the current keyword data
        /// list.
        /// </summary>
        /// <param name="value">Character string to be added.</param>
        public void AddString(string value)
        {
            // Null is replaced by an empty string before crossing into native code, so a null
            // argument is written as an empty string item.
            if (value == null)
            {
                value = string.Empty;
            }
            PFSDllWrapper.pfsAddStringS(_pfsHandle, value);
        }

        /// <summary>
        /// Appends a filename item to the current keyword data list.
        /// </summary>
        /// <param name="value"></param>
        public void AddFileName(string value)
        {
            // Same null handling as AddString: a null file name becomes an empty file name item.
            if (value == null)
            {
                value = string.Empty;
            }
            PFSDllWrapper.pfsAddFilenameS(_pfsHandle, value);
        }

        /// <summary>
        /// Appends an undefined item to the current keyword data list.
        /// </summary>
        public void AddUndefinedPar()
        {
            PFSDllWrapper.pfsAddUndefinedParS(_pfsHandle);
        }

        /// <summary>
        /// Add a CLOB (header for a list of items of variable length)
        /// </summary>
        public void AddClob()
        {
            // A CLOB header starts a variable-length list; the AddClob methods below append to it,
            // so this call must precede them.
            PFSDllWrapper.pfsAddClobS(_pfsHandle);
        }

        /// <summary>
        /// Add a boolean to the CLOB
        /// </summary>
        /// <param name="val">Boolean to add</param>
        public void AddClobBool(bool val)
        {
            PFSDllWrapper.pfsAddClobBoolS(_pfsHandle, val);
        }

        /// <summary>
        /// Add an integer to the CLOB
        /// </summary>
        /// <param name="val">Integer to add</param>
        public void AddClobInt(int val)
        {
            PFSDllWrapper.pfsAddClobIntS(_pfsHandle, val);
        }

        /// <summary>
        /// Add a float to the CLOB
        /// </summary>
        /// <param name="val">Float to add</param>
        public void AddClobFloat(float val)
        {
            PFSDllWrapper.pfsAddClobFloatS(_pfsHandle, val);
        }

        /// <summary>
        /// Add a double to the CLOB
        /// </summary>
        /// <param name="val">Double to add</param>
        public void AddClobDouble(double val)
        {
            PFSDllWrapper.pfsAddClobDoubleS(_pfsHandle, val);
        }

        /// <summary>
        /// Add a string to the CLOB
        /// </summary>
        /// <param name="val">String to add</param>
        public void AddClobString(string val)
        {
            // Unlike AddString, null is passed through unchanged to the native call.
            PFSDllWrapper.pfsAddClobStringS(_pfsHandle, val);
        }

        /// <summary>
        /// Add a filename to the CLOB
        /// </summary>
        /// <param name="val">Filename to add</param>
        public void AddClobFilename(string val)
        {
            // Null is passed through unchanged here too, unlike AddFileName.
            PFSDllWrapper.pfsAddClobFilenameS(_pfsHandle, val);
        }

        /// <summary>
        /// Get underlying PFS handle - for internal use
        /// </summary>
        /// <returns></returns>
        public IntPtr GetInternalHandlePointer() { return _pfsHandle; }
    }
}
