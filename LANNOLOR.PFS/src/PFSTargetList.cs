using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.PFS
{
      /// <summary>
      /// The PFSTargetList
      /// </summary> 
	[ComVisible(true)]
	[Guid("288BA758-D6AA-4EE5-BFCC-CFB9EAFAA281")]
	[ClassInterface(ClassInterfaceType.None)]
    public class PFSTargetList
    {
      /// <summary>
      /// Handle to the native target list root. It is only stored and passed on, and nothing here
      /// releases it.
      /// </summary>
      protected readonly IntPtr _nodeHandle;
      /// <summary>
      /// The name is cached on first read and never fetched again.
      /// </summary>
      protected string _name;

      public PFSTargetList(IntPtr node) 
      {
         _nodeHandle = node;
      }

	    /// <summary> Gets the name of the target list root.  </summary>
		public string Name => _name ?? (_name = PFSDllWrapper.pfsGetName(_nodeHandle));

	    /// <summary> Gets the count of sections in this target list. </summary>
		public int GetSectionsCount() => PFSDllWrapper.pfsGetNoSections(_nodeHandle);     

		/// <summary> Gets the PFS section from this list by number. </summary>
		public PFSSection GetSection(int nodeNo)
		{
			// nodeNo is 1-based. A zero handle means it is out of range and becomes an exception.
			var section = PFSDllWrapper.pfsSectionByNum(_nodeHandle, nodeNo);
			if (section == IntPtr.Zero)
			{
				throw new PFSException("Section number " + nodeNo + " out of range " + Name);
			}
			return new PFSSection(section);
		}
	
		/// <summary> Gets the PFS section from this list by name and number. </summary>
        public PFSSection GetSection(string nodeName, int nodeNo)
        {
            return GetSection(nodeName, nodeNo, true);
        }

		/// <summary>
		/// Gets the PFS section from this list.
		/// </summary>
		/// <param name="nodeName">Name of section</param>
		/// <param name="nodeNo">Non-zero one-based index of occurrence</param>
		/// <param name="mandatory">True if the section is required</param>
		/// <returns>The named section with the specified index</returns>
		/// <exception cref="PFSException">Mandatory section or index not found</exception>
		public PFSSection GetSection(string nodeName, int nodeNo, bool mandatory)
        {
            // nodeNo is the 1-based occurrence among sections with this name. Zero means none was
            // found.
            var section = PFSDllWrapper.pfsSectionByNameNum(_nodeHandle, nodeName, nodeNo);
            if (section == IntPtr.Zero)
            {
				if (mandatory)
				{
					throw new PFSException("Section: " + nodeName + " number: " + nodeNo + " not found in target list: " + Name);
				}
                return null;
            }
            return new PFSSection(section);
        }

		/// <summary>
		/// This method removes an editable sub section in the target list.
		/// </summary>
		/// <param name="numNo1">
		/// Number of node in target list, i.e. a value of 2 will indicate removal of the second node in the target list. This method does not change the numbering of sections still in the target list — only the given section will be removed. Allowed values are 1 to PFSTarget.getSectionsCount()
		/// </param>
		public void deleteSection(int numNo1)
        {
          // This class keeps no per-name count cache, so nothing has to be reset after a delete.
          PFSDllWrapper.pfseDeleteSection(_nodeHandle, numNo1);
        }
      
		/// <summary>
		/// This method removes named editable sub section in the target list.
		/// </summary>
		/// <param name="sectName">Name of node</param>
		/// <param name="numNo1">number of node in target list, i.e. a value of 2 will indicate removal of the second node in the target list. This method does not change the numbering of sections still in the target list — only the given section will be removed. Allowed values are 1 to PFSTarget.getSectionsCount() </param>
		public void deleteSection(string sectName, int numNo1)
        {
          PFSDllWrapper.pfseDeleteSection(_nodeHandle, sectName, numNo1);
        }
        
        /// <summary>
		/// Method InsertNewSection inserts a new PFS section into the target
        /// list at the requested position.
        /// 
        /// <para>
		/// Insertion is only allowed as child of target list. New section will
        /// get a new instance number, so that the result writer always can
        /// recognize the section as a new one. All other operations on instance
        /// sections must be before insertion call.
		/// </para>
		/// </summary>
		/// <param name="sectName">Name of the new PFS section.</param>
		/// <param name="numNo1">Position into target list of new section</param>
		public PFSSection InsertNewSection (string sectName, int numNo1)
        {
          // A zero node becomes an exception with fixed text. The native error code is not read
          // here, unlike PFSSection.InsertNewSection.
          var sectNode = PFSDllWrapper.pfseInsertNewSection(_nodeHandle, sectName, numNo1);
		  if (sectNode != IntPtr.Zero)
		  {
		  	return new PFSSection(sectNode);
		  }
		  throw new PFSException("ErrorMessage");
        }
	}
}
