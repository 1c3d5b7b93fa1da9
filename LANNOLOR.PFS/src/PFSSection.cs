using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.PFS
{
	/// <summary> A PFS section. </summary>
	[ComVisible(true)]
	[Guid("E8075C30-8A02-4467-A61C-C70FA095064E")]
	[ClassInterface(ClassInterfaceType.None)]
	public class PFSSection
	{
		/// <summary>
		/// Handle to the native section. It is only stored and passed on, and nothing here releases
		/// it.
		/// </summary>
		readonly IntPtr _sect;
		/// <summary>
		/// Per-name keyword counts, built on the first GetKeywordsCount(name). They are set to null
		/// by every keyword insert or delete made through this object. Edits made through another
		/// wrapper of the same node do not clear them.
		/// </summary>
		Dictionary<string, int> _keywordsNoMap;
		/// <summary>
		/// Per-name child section counts, built on the first GetSectionsCount(name). They are set
		/// to null by section insert, delete and ModifyName on this object.
		/// </summary>
		Dictionary<string, int> _sectionsNoMap;
		/// <summary>
		/// Cached name. Null means it has not been fetched from native yet.
		/// </summary>
		protected string _name;
		
		[Obsolete] public int GetInstanceNo() => PFSDllWrapper.pfsGetInstanceNo(_sect);

		/// <summary> Initializes a new instance of the <see cref="PFSSection"/> class. </summary>
		/// <param name="sect">The section.</param>
		public PFSSection(IntPtr sect)
		{
			_sect = sect;
		}

		/// <summary> Gets or sets the name of this section. </summary>
		/// <returns> The name of this section. </returns>
		/// <exception cref="PFSException"> Thrown when the operation to perform failed and the reason
		///                                is known. </exception>
        public string Name
        {
            get
            {
                // Once fetched, the name is never read again from native. A rename through another
                // wrapper leaves this value stale.
                if (this._name == null)
                {
					// delay-loaded
					this._name = PFSDllWrapper.pfsGetName(_sect);
                }
                return this._name;
            }
            set
            {
                // The native rename runs first and the cache is updated only afterwards, so a
                // throw from ModifyName keeps the old cached name.
                this.ModifyName(value);
                this._name = value;
            }
        }

        /// <summary>
        /// Return the number of PFS 2nd level (immediate)
        /// subsections in this PFS section (other PFS sections) 
        /// </summary>
		/// <returns>number of immediate 2nd level PFS sections</returns>
        public int GetSectionsCount()
        {
            // Counts only the immediate child sections, not deeper ones.
            return PFSDllWrapper.pfsGetNoSections(_sect);
        }

        /// <summary>
        /// Get a PFS section (any index, incl. nested sections)
        /// </summary>
        /// <param name="sectionIndex">Index of section</param>
		/// <returns>indexed PFS section</returns>
        [Obsolete("In future versions this will return a PFSNode, which can be either a section or a keyword")]
        public PFSSection this[int sectionIndex] => GetSection(sectionIndex + 1);

		/// <summary>
		/// Get an editable child section by name and relative index.
		/// </summary>
		/// <param name="sectionName">Name of editable child section</param>
		/// <param name="sectionNameIndex">Relative index of the section [from 0]</param>
		/// <returns>The editable child section which was looked for, or null if it is missing</returns>
        public PFSSection this[string sectionName, int sectionNameIndex] => GetSection(sectionName, sectionNameIndex + 1, false);

		/// <summary>
		/// Get a section of this by name.
		/// </summary>
		/// <param name="sectionName">Name of the section</param>
		/// <returns>The child section, or null if it is missing</returns>
        public PFSSection this[string sectionName] => GetSection(sectionName, 1, false);

	    /// <summary>
		/// Get a PFS section number numbered according to the number of all
		/// the PFS sections (incl. nested sections) on the level of this section
	    /// (immediately from level 2 PFS sections) in this PFS section. 
	    /// </summary>
	    /// <param name="sectionNumber">
		/// Number of (next level) section from 1 to PFSSection.getSectionsCount
	    /// </param>
	    /// <returns>
	    /// The required relative next levels PFS section 
	    /// </returns>
		public PFSSection GetSection(int sectionNumber)
		{
			// Native numbering is 1-based, which is why the int indexer adds 1 for its 0-based
			// callers. 0, negative or past-the-end numbers give IntPtr.Zero and become an
			// exception.
			IntPtr subsec = PFSDllWrapper.pfsSectionByNum(_sect, sectionNumber);
			if (subsec == IntPtr.Zero)
			{
				// Building the message reads Name, which may make one more native call.
				throw new PFSException("Section number " + sectionNumber + " out of range in section " + this.Name);
			}
			return new PFSSection(subsec);
		}

		/// <summary> Get a PFS section, which is immediately inside this section. </summary>
		/// <param name="sectionName">Name of (next level) section</param>
		/// <param name="sectionNumber">Number of (next level) section from 1 to PFSSection.getSectionsCount</param>
		/// <returns>The section in this section with the input name and relative index.</returns>
		/// <exception cref="PFSException"> Thrown if a section matching the given name and index could not be found in this section. </exception>
		public PFSSection GetSection(string sectionName, int sectionNumber)
		{
			return GetSection(sectionName, sectionNumber, true);
		}

		/// <summary>
		/// Get a PFS section, which is immediately inside this section. </summary>
		/// <param name="sectionName">Name of (next level) section</param>
		/// <param name="sectionNumber">Number of (next level) section from 1 to PFSSection.getSectionsCount</param>
		/// <param name="mandatory">Thrown an exception if the section could not be found. </param>
		/// <returns>The section in this section with the input name and relative index, if one was found. </returns>
		/// <exception cref="PFSException"> Thrown if a section matching the given name and index could not be found in this section and PFSSection.mandatory is true. </exception>
		public PFSSection GetSection(string sectionName, int sectionNumber, bool mandatory)
		{
			// sectionNumber is the 1-based occurrence among children with this name. Zero means no
			// such occurrence.
			var subsec = PFSDllWrapper.pfsSectionByNameNum(_sect, sectionName, sectionNumber);
			if (subsec == IntPtr.Zero)
			{
				if (mandatory)
				{
					throw new PFSException("Section: " + sectionName + " number: " + sectionNumber + " not found in section: " + this.Name);
				}
				return null;
			}
			return new PFSSection(subsec);
		}

		/// <summary>
		/// Get the count of nested child PFS sections with the input name
		/// </summary>
		/// <param name="sectionName">Name of PFS sections nested inside this PFS section</param>
		/// <returns>Number of nested child PFS sections with the input name</returns>
		/// <exception cref="PFSException"> Thrown if the operation to perform failed and the reason is known. </exception>
		public int GetSectionsCount(string sectionName)
		{
			// Built once by walking every child section, with one native lookup and one name fetch
			// per child. Later calls read only the cache.
			if (_sectionsNoMap == null)
			{
				_sectionsNoMap = new Dictionary<string, int>(0, StringComparer.OrdinalIgnoreCase);
				var n = GetSectionsCount();
				for (var i = 1; i <= n; i++)
				{
					var name = GetSection(i).Name;
					// The first spelling seen becomes the key, and lookups ignore case. For
					// example, children A, b, a give {A:2, b:1}, and "a" returns 2.
					if (!_sectionsNoMap.TryGetValue(name, out var no))
					{
						_sectionsNoMap.Add(name, 1);
					}
					else
					{
						_sectionsNoMap[name]++;
					}
				}
			}

			// An unknown name returns 0 instead of throwing.
			_sectionsNoMap.TryGetValue(sectionName, out var retVal); //default 0 if not found
			return retVal;
		}

		/// <summary> Find a nested child PFS section with the input name in this section. </summary>
		/// <param name="sectionName">Name of the section.</param>
		/// <returns>The child section with the input name, if one was found. </returns>
		public PFSSection FindSection(string sectionName)
		{
			// Depth-first search: each child is tested before its descendants, and a child's whole
			// subtree is searched before its next sibling. Returns null when nothing matches.
			var sections = PFSDllWrapper.pfsGetNoSections(_sect);
			for (var i = 1; i <= sections; i++)
			{
				var section = GetSection(i);
				// Matching here ignores case.
				if (StringComparer.OrdinalIgnoreCase.Equals(section.Name, sectionName))
				{
					return section;
				}

				// recurse...
				section = section.FindSection(sectionName);
				if (section != null)
				{
					return section;
				}
			}

			return null;
		}

		/// <summary> Get the count of keywords in this section. </summary>
		/// <returns> The keywords count. </returns>
        public int GetKeywordsCount()
        {
            // Counts only keywords directly in this section.
            return PFSDllWrapper.pfsGetNoKeywords(_sect);
        }


        /// <summary>
        /// Get the PFS keyword with input index in this PFS section (this PFS section's parents is a PFS section) 
        /// </summary>
        /// <param name="keywordNo">Index of keyword between 1 and PFSSection.getKeywordsCount </param>
		/// <returns>PFS keyword with given index</returns>
		/// <exception cref="PFSException">Thrown if the index is out of range</exception>
		public PFSKeyword GetKeyword(int keywordNo)
		{
			// keywordNo is 1-based. A zero handle means it is out of range.
			var keyw = PFSDllWrapper.pfsKeywordByNum(_sect, keywordNo);
			if (keyw == IntPtr.Zero)
			{
				throw new PFSException("Keyword number " + keywordNo + " out of range in section " + Name);
			}
			return new PFSKeyword(keyw);
		}


		/// <summary> Get a PFS keyword with a certain name (this must have a value) contained directly in this PFS section. </summary>
		/// <param name="keywordName">Keyword name</param>
		/// <returns> The keyword contained directly in this section. </returns>
		/// <exception cref="PFSException">Thrown if the keyword was not found in this section</exception>
		public PFSKeyword GetKeyword(string keywordName)
		{
			return GetKeyword(keywordName, 1, true);
		}


		/// <summary>
		/// Get a PFS keyword with a certain name (this must have a value) contained directly in this PFS section. Return the instance with the input index. 
		///  </summary>
		/// <param name="keywordName">Keyword name</param>
		/// <param name="keywordNo">Instance of the keyword with the input name </param>
		/// <returns>The indexed keyword contained directly in this section. </returns>
		/// <exception cref="PFSException">Thrown if the keyword was not found in this section</exception>
        public PFSKeyword GetKeyword(string keywordName, int keywordNo)
        {
            return GetKeyword(keywordName, keywordNo, true);
        }

        /// <summary>
        /// This method will return a keyword by name and number.
        /// If the mandatory input is true and the keyword could not be found, then an exception will be thrown. 
        /// If the mandatory input is false and the keyword could not be found, then null is returned. 
		/// </summary>
		/// <param name="keywordName">Keyword name</param>
		/// <param name="keywordNo">Instance of the keyword with the input name, which should be returned. </param>
		/// <param name="mandatory">Set to true if an exception should be thrown when the keyword could not be found, else null will be returned. </param>
		/// <returns>The keyword in this section with the input name and index.</returns>
		/// <exception cref="PFSException"> Thrown if the operation to perform failed and the reason is known. </exception>
        public PFSKeyword GetKeyword(string keywordName, int keywordNo, bool mandatory)
        {
            // keywordNo is the 1-based occurrence among keywords with this name, not the position
            // in the section.
            var keyw = PFSDllWrapper.pfsKeywordByNameNum(_sect, keywordName, keywordNo);
            if (keyw == IntPtr.Zero)
            {
                if (mandatory)
                {
					throw new PFSException("Keyword: " + keywordName + " number: " + keywordNo + " not found in section: " + Name);
                }
				return null;
            }

			return new PFSKeyword(keyw);
        }

        /// <summary>
        /// Returns the count of keywords with the specific name in this PFSSection.
        /// </summary>
		/// <exception cref="PFSException"> Thrown if the operation to perform failed and the reason is known. </exception>
		public int GetKeywordsCount(string keywordName)
		{
			// Built the same way as the section map: one pass over all keywords, case-insensitive
			// keys, and 0 for names not found.
			if (_keywordsNoMap == null)
			{
				_keywordsNoMap = new Dictionary<string, int>(0, StringComparer.OrdinalIgnoreCase);
				var n = GetKeywordsCount();
				for (var i = 1; i <= n; i++)
				{
					var name = GetKeyword(i).Name;
					if (!_keywordsNoMap.TryGetValue(name, out var no))
					{
						_keywordsNoMap.Add(name, 1);
					}
					else
					{
						_keywordsNoMap[name]++;
					}
				}
			}

			_keywordsNoMap.TryGetValue(keywordName, out var retVal); //if not found, 0 is the default value
			return retVal;
		}


		/// <summary>Delete a keyword with a given index in this PFS section.</summary>
		/// <remarks>
        ///<para>
		/// The keyword is identified by its number in the enclosing section. 
		///</para>
		///<para> 
		///The deleted keyword will not appear in the result file.
		///</para>
		/// </remarks>
        /// <param name="keywNumber">Keyword number in section, where the 1. keyword is 1, the 2 keyword is 2 and so on</param>
       public void DeleteKeyword(int keywNumber)
        {
			PFSDllWrapper.pfseDeleteKeyword( _sect, keywNumber);
			// Deleting changes the per-name counts, so the map is dropped and rebuilt on the next
			// request.
			_keywordsNoMap = null;
        }


		/// <summary>Delete a specified keyword of this PFS section.</summary>
		/// <param name="keywName">Keyword name</param>
		/// <param name="keywNumber">Keyword number in section, where the 1. keyword is 1, the 2 keyword is 2 and so on</param>
		/// <remarks>
        /// <para>
		/// The keyword is identified by its name and number in the enclosing section. </para> 
        ///<para>
		/// The deleted keyword will not appear in the result file.
		///</para>
		///</remarks>
		public void DeleteKeyword(string keywName, int keywNumber)
        {
			PFSDllWrapper.pfseDeleteKeyword( _sect, keywName, keywNumber);
			_keywordsNoMap = null;
        }


		/// <summary>Adds a new keyword to this PFS section.</summary>
		/// <param name="keywName">Keyword name</param>
		/// <param name="position">Position of the new keyword in the enclosing section. </param>
		/// <returns>Return the new PFSKeyword </returns>
		/// <exception cref="PFSException">Thrown when the operation to perform failed (the reason is known)</exception>
        public PFSKeyword InsertNewKeyword (string keywName, int position)
        {
			// The map is cleared before the native call, so it is dropped even when the insert
			// fails.
			this._keywordsNoMap = null;
			var keywNode = PFSDllWrapper.pfseInsertNewKeyword(_sect, keywName, position);
			if (keywNode != IntPtr.Zero)
			{
				return new PFSKeyword(keywNode);
			}

			// The error code is read straight after the failed insert, with no native call in
			// between.
			var errCode = PFSDllWrapper.pfsGetErrorGlb();
			if (errCode != PFSErrorCode.pfs_OK)
			{
				throw new PFSException(PFSDllWrapper.pfsGetErrorMessageFromErrorCode((int) errCode));
			}
			// Reached when no node was returned but no error code was set either.
			throw new PFSException("UnknownException");
        }


		/// <summary> Delete a PFS section of this PFS section. </summary>
		/// <param name="sectionNumber">Number of (next level) section from 1 to getSectionsCount</param>
		/// <example> DeleteSection(2); deletes the second section and its child PFS sections recursively. All PFS keywords in the deleted PFS section(s) will not appear in the result file, since none of the delete methods are a storage operation. </example>
        public void DeleteSection(int sectionNumber)
        {
			// Only the section map is reset. Removing a child section does not change this
			// section's own keyword counts.
			this._sectionsNoMap = null;
            PFSDllWrapper.pfseDeleteSection(_sect, sectionNumber);
        }


		/// <summary>Delete a PFS section of this PFS section.</summary>
		/// <param name="sectName">Name of section</param>
		/// <param name="sectionNumber">Number of (next level) section from 1 to getSectionsCount</param>
		/// <example> DeleteSection(2); deletes the second section and its child PFS sections recursively. All PFS keywords in the deleted PFS section(s) will not appear in the result file, since none of the delete methods are a storage operation.</example>
		public void DeleteSection(string sectName, int sectionNumber)
		{
			this._sectionsNoMap = null;
			PFSDllWrapper.pfseDeleteSection(_sect, sectName, sectionNumber);
		}
        
        
      /// <summary>
		/// Method InsertNewSection inserts a new internal subsection at a requested position.
      /// </summary>
      /// <param name="sectName">Name of the new PFS section</param>
      /// <param name="position">Position of the new PFS section</param>
        public PFSSection InsertNewSection (string sectName, int position)
        {
			//force re-creation
			_sectionsNoMap = null;
			// A zero node is a failure. The error handling below matches InsertNewKeyword.
			var sectNode = PFSDllWrapper.pfseInsertNewSection(_sect, sectName, position);
			if (sectNode != IntPtr.Zero)
			{
				return new PFSSection(sectNode);
			}

			var errCode = PFSDllWrapper.pfsGetErrorGlb();
			if (errCode != PFSErrorCode.pfs_OK)
			{
				throw new PFSException(PFSDllWrapper.pfsGetErrorMessageFromErrorCode((int) errCode));
			}
			throw new PFSException("UnknownException");
        }

		/// <summary>
		/// Modify the PFSSection name <b>Obsolete</b>, use <see cref="Name"/>.
		/// 
		/// This method modifies section name stored in the PFS pointer when
		/// this method runs. This method does not store changes in the
		/// underlying PFS file. 
		/// <para>
		/// <b>Example:</b>
		/// <blockquote><pre>
        /// PFSSection s = t.getSection(1);
		/// s.modifyName("newname");
        /// stx.save("filename_saved");
        /// </pre></blockquote>
        /// Parse "MyFile.pfs" containing only one PFSData section, and the target list
		/// within. Find the first section and rename it to newname. Store the modified
        /// result in file filename_saved.
		/// </para>
		/// </summary>
		/// <param name="newName">New name of this PFSSection </param>
		[Obsolete("Use Name property")]
		public void ModifyName(string newName)
		{
			//We must clear the cached SectionsNo map, since this might have changed
			_sectionsNoMap = null;
			PFSDllWrapper.pfseModifySectionName(_sect, newName);
		}

		internal string GetProjectResultFolder() => PFSDllWrapper.pfsGetProjectResultRoot(_sect);

		internal string GetCustomResultFolder(out bool use)
		{
			// The native side returns the flag as an int. Any non-zero value means true.
			string folder = PFSDllWrapper.pfsGetCustomResultFolder(_sect, out var usedAsInt);
			use = usedAsInt != 0;
			return folder;
		}

		internal string GetResultFolder() => PFSDllWrapper.pfsGetResultFolderPath(_sect);

		/// <summary>
		/// Returns the raw handle. Anyone keeping it depends on the native tree staying alive.
		/// </summary>
		public IntPtr GetInternalPfsNodePointer() => _sect;
	}
}
