using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.PFS
{
    	/// <summary>
    	/// The part of a PFS file that is the target list.
    	/// </summary>
      [ComVisible(true)]
      [Guid("91084A06-3731-433c-A007-20F6A9E8817A")]
      [ClassInterface(ClassInterfaceType.None)]
    public class PFSTarget
    {
        /// <summary>
        /// Handle to the native target. It is only stored and passed on, and nothing here releases
        /// it.
        /// </summary>
        private readonly IntPtr _pfsTarget;
        /// <summary>
        /// The name is cached on first read and never fetched again.
        /// </summary>
        private string _name;

        /// <summary>
        /// Constructor PFSTarget public API
        /// </summary>
        public PFSTarget(IntPtr pfsTarget)
        {
            _pfsTarget = pfsTarget;
        }

        /// <summary>
        ///   Gets the name of the PFSTarget.
        /// </summary>
        /// <returns>Name of the PFSTarget.</returns>
		public string Name => _name ?? (_name = PFSDllWrapper.pfsGetName(_pfsTarget));

        /// <summary>
        /// Gets a PFSTarget by index in the pfs target list
        /// </summary>
        /// <param name="nodeIndex">
        /// Index number of the requested node. 1 gets the first item.
        /// </param>
        public PFSSection this[int nodeIndex] => GetSection(nodeIndex);

		/// <summary>
		/// Gets a PFSTarget by index and name in the pfs target list.
		/// </summary>
		/// <param name="nodeName">Name of section requested</param>
		/// <param name="nodeIndex">Number index</param>
		public PFSSection this[string nodeName, int nodeIndex] => GetSection(nodeName, nodeIndex);

		/// <summary> Gets a section by name, if only one section of the specified name is in the target list. </summary>
		/// <remarks>
		/// <para>
		/// If there are multiple sections at the 2 level with the specified name, the first one will be returned.
		/// Use the GetSection method and GetSectionsCount methods and perform a iteration if you want to work
		/// with multipe child sections
		/// </para>
		/// </remarks>
		/// <param name="nodeName">Name of section requested </param>
		public PFSSection this[string nodeName] => GetSection(nodeName, 1);

		/// <summary>
		/// Gets a section by name from the pfs target list.
		/// </summary>
		/// <param name="nodeName">Name of section requested </param>
		/// <param name="nodeNo">Relative number of PFSsection requested from 1 to number of instances in the list</param>
		/// <returns>The first level PFSSection with the input name and number in the root of this target</returns>
		/// <exception cref="PFSException">Thrown if the section could not be found in the target list</exception>
		public PFSSection GetSection(string nodeName, int nodeNo) => GetSection(nodeName, nodeNo, true);

        /// <summary>
        /// Gets a section by name from the pfs target list.
        /// </summary>
        /// <param name="nodeName">Name of section requested </param>
        /// <param name="nodeNo">Relative number of section requested from 1 to number of instances in the list </param>
        /// <param name="mandatory">True if the section is required </param>
        /// <returns>The first level PFS section with the input name and number in the root of this target. Returns null if mandatory is false and the section was not found</returns>
        /// <exception cref="PFSException">Thrown if the section could not be found in the target list AND mandatory is TRUE</exception>
        public PFSSection GetSection(string nodeName, int nodeNo, bool mandatory)
        {
            // Searches only the sections directly under the target root. nodeNo is the 1-based
            // occurrence of that name.
            IntPtr section = PFSDllWrapper.pfsSectionByNameNum( _pfsTarget, nodeName, nodeNo);
            if (section == IntPtr.Zero)
            {
				if (mandatory)
				{
					// Building the message reads Name, which may make a native call.
					throw new PFSException("Section: " + nodeName + " number: " + nodeNo + " not found in target: " + this.Name);
				}
                return null;
            }
            return new PFSSection(section);
        }

        /// <summary>
        /// Gets the PFSSection at the specified target index in this target.
        /// </summary>
        /// <param name="nodeNo">Number of the node index to get (from 1).  An index of 1 returns the first item.</param>
        /// <returns>The PFSSection at the node index</returns>
        /// <exception cref="PFSException">Thrown if the index is out of range in the target list</exception>
        public PFSSection GetSection(int nodeNo)
        {
            // The index is 1-based, both here and through this[int]. This differs from
            // PFSSection's int indexer, which adds 1 first.
            IntPtr section = PFSDllWrapper.pfsSectionByNum(_pfsTarget, nodeNo);
            if (section == IntPtr.Zero)
            {
                throw new PFSException("Section number " + nodeNo + " out of range in target " + this.Name);
            }
            return new PFSSection(section);
        }
		
		/// <summary>
		/// Finds a section by name in this target (recursive, case insensitive).
		/// </summary>
		/// <param name="nodeName">Name of section requested </param>
		/// <returns>The first PFSSection (recursively) with the input name found in this target</returns>
		public PFSSection FindSection(string nodeName)
		{
			// Depth-first search, in the same order as PFSSection.FindSection: the first match in
			// pre-order wins, and null is returned when there is none.
			var n = PFSDllWrapper.pfsGetNoSections(_pfsTarget);
			for (int i = 1; i <= n; i++)
			{
				var section = this.GetSection(i);
				// Matching here ignores case.
				if (StringComparer.OrdinalIgnoreCase.Equals(section.Name, nodeName))
				{
					return section;
				}

				// recurse...
				section = section.FindSection(nodeName);
				if (section != null)
				{
					return section;
				}
			}

			return null;
		}
    }
}
