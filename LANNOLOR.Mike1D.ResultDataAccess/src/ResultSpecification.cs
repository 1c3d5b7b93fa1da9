using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Collections;
using LANNOLOR.Mike1D.Generic.Xml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Describing what to save to a result file
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [ComVisible(true)]
    [Guid("8E5B5448-16A3-44aa-8119-E177C0D539A7")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ResultSpecification
    {
        /// <summary>
        /// The mode of the result file
        /// </summary>
        public enum FileMode
        {
            /// <summary>
            /// Create the file
            /// </summary>
            Create,
            /// <summary>
            /// Overwrite the file
            /// </summary>
            Overwrite,
            /// <summary>
            /// Append to the file
            /// </summary>
            Append
        }

        [DataMember(Name="Id")] private string _id;
        [DataMember(Name="Description")] private string _description;
        /// <summary>
        /// A new Connection is the default, so Connection is never null unless it is set to null.
        /// </summary>
        [DataMember(Name="Connection")]
        private IConnection _connection = new Connection();
        
        /// <summary>
        /// The result type to store
        /// </summary>
        [DataMember(Name = "ResultType")]
        public ResultTypes ResultType;
      
        /// <summary>
        /// Result type HD
        /// </summary>
        [DataMember(Name = "SaveHD", EmitDefaultValue = false)]
        // ReSharper disable once InconsistentNaming
        bool __saveHD
        {
            // Always reads false, and with EmitDefaultValue false it is never written. It only
            // lets older files that set SaveHD map onto ResultType.
            get { return false; }
            set
            {
                // If RR is already set, HD is added to it; otherwise the type becomes HD.
                if (value)
                    ResultType = ResultType == ResultTypes.RR
                        ? ResultTypes.HDRR // RR & HD
                        : ResultTypes.HD; // only HD
            }
        }

        /// <summary>
        /// Result type RR
        /// </summary>
        [DataMember(Name = "SaveRR", EmitDefaultValue = false)]
        // ReSharper disable once InconsistentNaming
        bool __saveRR
        {
            get { return false; }
            set
            {
                // If HD is already set, RR is added to it; otherwise the type becomes RR.
                if (value)
                    ResultType = ResultType == ResultTypes.HD
                        ? ResultTypes.HDRR // HD & RR
                        : ResultTypes.RR;
            }
        }

        /// <summary>
        /// File handling mode
        /// </summary>
        [DataMember(Name = "Mode")]
        public FileMode Mode { get; set; }
        
        [DataMember(Name = "Quantities")]
        private List<IQuantity> _what;
        /// <summary>
        /// 1 by default, read in the unit given by StoringFrequencyType.
        /// </summary>
        [DataMember(Name = "StoringFrequency")]
        private int _storingFrequency = 1;
        /// <summary>
        /// MinValue is the default when no start time is set.
        /// </summary>
        [DataMember(Name = "StartTime")]
        private DateTime _startTime = DateTime.MinValue;
        [DataMember(Name = "EndTime")]
        private DateTime _endTime = DateTime.MinValue;
        [DataMember(Name = "StoringFrequencyType")]
        private StoringFrequencyUnitTypes _storingFrequencyType;
        [DataMember(Name = "SpatialFilters")]
        private readonly Dictionary<IQuantity, IRes1DSpatialFilter> _spatialFilters = new Dictionary<IQuantity, IRes1DSpatialFilter>();
        [DataMember(Name = "DefaultSpatialFilter")] 
        private IRes1DSpatialFilter _defaultSpatialFilter;
        
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ResultSpecification()
        {
            // New specifications overwrite an existing file unless Mode is changed.
            Mode = FileMode.Overwrite;
        }

        /// <summary>
        /// ID of the specification
        /// </summary>
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Description of the specification
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Connection of the specification
        /// </summary>
        public IConnection Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        /// <summary>
        /// Specify storing frequency in days, hours, minutes, seconds or number of time steps
        /// </summary>
        public int StoringFrequency
        {
            get { return _storingFrequency; }
            set { _storingFrequency = value; }
        }

        /// <summary>
        /// First date to save
        /// </summary>
        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        /// <summary>
        /// Last date to save
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// The unit of the storing frequency, set to calculation directly to save every time step
        /// </summary>
        public StoringFrequencyUnitTypes StoringFrequencyType
        {
            get { return _storingFrequencyType; }
            set { _storingFrequencyType = value; }
        }

        /// <summary>
        /// Calculate a timespan from the <see cref="StoringFrequencyType"/> and <see cref="StoringFrequency"/> values
        /// </summary>
        /// <returns></returns>
        public TimeSpan GetStoringFrequencySpan()
        {
            return CalculateStoringFrequencySpan(_storingFrequencyType, _storingFrequency);
        }
        
        /// <summary>
        /// Calculate a timespan from the given frequency type and frequency magnitude
        /// </summary>
        /// <param name="storingFrequencyType"></param>
        /// <param name="storingFrequency"></param>
        /// <returns></returns>
        public static TimeSpan CalculateStoringFrequencySpan(StoringFrequencyUnitTypes storingFrequencyType, int storingFrequency)
        {
            switch (storingFrequencyType)
            {
                case StoringFrequencyUnitTypes.PerTimeStep:
                    // Per time step counts steps, not time, so it has no fixed span.
                    throw new ConstraintException("Can not be used for StoringFrequencyUnitTypes.PerTimeStep");
                case StoringFrequencyUnitTypes.Days:
                    // For example, Days with frequency 2 gives a span of 48 hours.
                    return TimeSpan.FromDays(storingFrequency);
                case StoringFrequencyUnitTypes.Hours:
                    return TimeSpan.FromHours(storingFrequency);
                case StoringFrequencyUnitTypes.Minutes:
                    return TimeSpan.FromMinutes(storingFrequency);
                case StoringFrequencyUnitTypes.Seconds:
                    return TimeSpan.FromSeconds(storingFrequency);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Describes what to save to a file with this specification
        /// </summary>
        public List<IQuantity> What
        {
            get
            {
                // Created on first access, so What is never null even after deserialization leaves
                // the field empty.
                if (_what == null) _what = new List<IQuantity>();
                return _what;
            }
            set { _what = value; }
        }

        /// <summary>
        /// The default filter for quantities not defined in <see cref="SetFilter"/>
        /// </summary>
        public IRes1DSpatialFilter DefaultFilter
        {
            get
            {
                // With no default set, a new filter that takes everything is returned on every
                // call and not stored.
                return _defaultSpatialFilter ?? new Res1DSpatialFilterAll();
            }
            set
            {
                _defaultSpatialFilter = value;
            }
        }

        /// <summary>
        /// If true, all variables will be calculated, interpolated and saved to file at the regular intervals
        /// that are specified in <see cref="StoringFrequency"/> and <see cref="StoringFrequencyType"/>.
        /// If false, each variable will be computed on the internally optimal calculation points and saved
        /// to file as it is when it is computed.
        /// </summary>
        [DataMember(Name = "Interpolate")]
        public bool Interpolate { get; set; }

        /// <summary>
        /// Get the <see cref="IRes1DSpatialFilter"/> associated with the specified quantity
        /// </summary>
        /// <param name="quantity"></param>
        /// <returns></returns>
        public IRes1DSpatialFilter GetFilter(IQuantity quantity)
        {
            IRes1DSpatialFilter filter;
            // Quantities must match the stored keys by the quantity's own equality.
            return _spatialFilters.TryGetValue(quantity, out filter) ? filter : DefaultFilter;
        }

        /// <summary>
        /// Set the <see cref="IRes1DSpatialFilter"/> associated with the specified quantity
        /// </summary>
        /// <param name="quantity"></param>
        /// <param name="filter"></param>
        public void SetFilter(IQuantity quantity, IRes1DSpatialFilter filter)
        {
            _spatialFilters[quantity] = filter;
            // LTS quantities also hold their filter, so it is set on the quantity too to keep both
            // in step.
            var lts = quantity as LTSResultQuantity;
            if (lts != null) lts.Filter = filter;
        }

        /// <summary>
        /// String representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "ResultSpecification: " + _id;
        }
    }
}
