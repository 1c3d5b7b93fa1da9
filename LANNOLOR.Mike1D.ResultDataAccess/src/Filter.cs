using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [Guid("5CF72FAD-287D-425f-A1A0-ECB1BF98F8BD")]
    [ClassInterface(ClassInterfaceType.None)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [ComVisible(true)]
    public class Filter : IFilter, IExtensibleDataObject
    {
        /// <summary>
        /// The selected periods on the extracted file (TMplusTS).
        /// </summary>
        [DataMember(Name = "Periods")]
        IPeriods _periods = new Periods();

        /// <summary>
        /// Specifies that only data from every 'every' 'th' time step should be extracted. The default is 1, specifying that all time steps should be extracted.
        /// </summary>
        [DataMember(Name = "loadStep")]
        int _loadStep;

        /// <summary>
        /// List of IDataItemFilters.
        /// </summary>
        [DataMember(Name = "DataItemFilters")]
        List<IDataItemFilter> _dataItemFilters = new List<IDataItemFilter>();

        /// <summary>
        /// The selected periods on the res1d file.
        /// </summary>
        public IPeriods Periods
        {
            get => _periods;
            set => _periods = value;
        }

        /// <summary>
        /// Specifies that ony data from every 'every' 'th' time step should be extracted. The default is 1, specifying that all time steps should be extracted.
        /// </summary>
        public int LoadStep
        {
            get => _loadStep;
            set => _loadStep = value;
        }

        /// <summary>
        /// List of IDataItemFilters.
        /// </summary>
        public IList<IDataItemFilter> DataItemFilters => _dataItemFilters;

        /// <summary>
        /// Adds a new generic DataItem filter to the list of filters.
        /// </summary>
        public void AddDataItemFilter(IDataItemFilter filter)
        {
            _dataItemFilters.Add(filter);
        }

        /// <summary>
        /// Is time filter defined.
        /// </summary>
        public bool TimeFilter => _loadStep > 1 || Periods.Count > 0;

        /// <summary>
        /// Returns whether a dataitem should be included
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="timestepIndex"></param>
        public bool Include(DateTime dateTime, int timestepIndex)
        {
            if (_loadStep > 1)
            {
                // With LoadStep 3 only indices 0, 3, 6 and so on pass; values of 1 or less keep
                // every step.
                if (timestepIndex % _loadStep != 0)
                    return false;
            }
            // Each step must also fall within the periods; how an empty period set answers is left
            // to Periods.
            return Periods.Include(dateTime);
        }

        /// <summary>
        /// Returns whether a dataitem should be included
        /// </summary>
        /// <param name="dataItem"></param>
        public bool Include(IDataItem dataItem)
        {
            // All filters must accept the item; an empty list accepts everything.
            foreach (var filter in _dataItemFilters)
            {
                if (!filter.Include(dataItem))
                    return false;
            }
            return true;
        }

        #region Extensibility

        /// <summary>
        /// Holds unknown data members on deserialization so they are written back on serialization.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
        {
            get => theData;
            set => theData = value;
        }

        private ExtensionDataObject theData;

        #endregion
    }
}
