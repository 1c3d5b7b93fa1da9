/*
 * Res1DGlobalData holds the file-wide data of a res1d result as a data set that is also exposed to
 * COM. It adds no members of its own beyond the extension data that data contract deserialization
 * fills.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Global data object for res1d files
    /// </summary>
    [ClassInterface(ClassInterfaceType.None),
     ComVisible(true),
     Guid("308D0619-EEB7-4dae-9136-FAC197A7E371")]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class Res1DGlobalData : Res1DAbstractDataSet, IRes1DGlobalData, IExtensibleDataObject
    {
        #region Implementation of IExtensibleDataObject
        /// <summary>
        /// Holds members read during data contract deserialization that this type does not declare,
        /// so they can be written back out on serialization.
        /// </summary>
        private ExtensionDataObject theData;

        public virtual ExtensionDataObject ExtensionData
        {
            get => theData;
            set => theData = value;
        }
        #endregion
    }
}
