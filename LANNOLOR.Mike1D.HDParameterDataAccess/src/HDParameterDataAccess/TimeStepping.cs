using System;
using LANNOLOR.Mike1D.Generic;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    ///<summary>
    ///Code related to the [TimeStepping] section of the ASCII file. 
    ///((see TimeStepping section in the reference manual))
    ///</summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class TimeStepping 
    {
        /// <summary>
        /// These initializers take effect only through constructor-style creation; deserialization
        /// does not run them, so on load only SetDefaultValues supplies defaults.
        /// </summary>
        private TimeSteppingType _type = default(TimeSteppingType);
        private double _timeStepIncreaseMax = 2.0;
        private TimeSpan _initialTimeStep;
        private FilePath _tabulatedTSFile;
        private int _ItemNo = default(int);
        private TimeSpan _dtMin = default(TimeSpan);
        private TimeSpan _dtMax = default(TimeSpan);
        private TimeSpan _dtFixed = TimeSpan.Zero;
        private double _adaptiveSafeFactor = 0.9;

        /// <summary>
        /// The flags and limits from here down to the Courant settings have no initializer and
        /// default to false or 0 until they are set or read from a stored file.
        /// </summary>
        private bool _performBoundaryCheck;
        private bool _performRunoffCheck;
        private double _boundaryMaxRelativeChange;
        private double _boundaryMaxRelativeChangeLimit;

        private bool _performDischargeCheck;
        private double _dischargeMaxChange;
        private bool _performDischargeRelativeCheck;
        private double _dischargeMaxRelativeChange;
        private double _delQ_QLim;

        private bool _performWaterLevelCheck;
        private double _waterLevelMaxChange;
        private bool _performWaterLevelRelativeCheck;
        private double _waterLevelMaxRelativeChange;
        private double _waterLevelMaxRelativeChangeLimit;

        private bool _performCourantHDCheck;
        private double _courantHDMax;
        private bool _performCourantADCheck;
        private double _courantADMax;

        /// <summary>
        /// This group is serialized through its private fields, while the public properties below
        /// carry no DataMember of their own.
        /// </summary>
        [DataMember(Name="PerformStructureCheck")]
        private bool _performStructureCheck;
        [DataMember(Name="PumpAccDecVarDtRel")]
        private double _pumpAccDecVarDtRel;
        [DataMember(Name="PerformDepthRelativeCheck")]
        private bool _performDepthRelativeCheck;
        [DataMember(Name="DepthMaxRelativeChange")]
        private double _depthMaxRelativeChange;
        [DataMember(Name="PerformCrossSectionChecks")]
        private bool _performCrossSectionChecks;
        [DataMember(Name="CrossSectionMaxRelativeVariation")]
        private double _crossSectionMaxRelativeVariation;
        [DataMember(Name="CrossSectionRelativeDepthLimit")]
        private double _crossSectionRelativeDepthLimit;
        [DataMember(Name="CrossSectionRelativeToMaxValues")]
        private bool _crossSectionChecksRelativeToMaximumValues;
        /// <summary>
        /// A new instance starts with a 10 second flush interval, but SetDefaultValues uses 15
        /// minutes, so an older file without this member loads with 15 minutes.
        /// </summary>
        private TimeSpan _fileFlushInterval = TimeSpan.FromSeconds(10d);

        /// <summary>
        /// This runs only during deserialization. It restores the values that the field
        /// initializers would give a new instance, apart from the flush interval.
        /// </summary>
        void SetDefaultValues()
        {
            _timeStepIncreaseMax = 2.0;
            _adaptiveSafeFactor = 0.9;
            _fileFlushInterval = TimeSpan.FromMinutes(15.0);
            _dtFixed = TimeSpan.Zero;
        }

        /// <summary>
        /// corresponds to the ‘Type’ keyword in the ASCII file
        /// </summary>
        [DataMember(Name="Type")]
        public TimeSteppingType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Corresponds to ‘TimeStepIncreaseMax’ keyword in the ASCI file.
        /// </summary>
        [DataMember(Name = "TimeStepIncreaseMax")]
        public double TimeStepIncreaseMax
        {
            get { return _timeStepIncreaseMax; }
            set { _timeStepIncreaseMax = value; }
        }

        /// <summary>
        /// corresponds to the ‘InitialTimeStep’ keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "InitialTimeStep")]
        public TimeSpan InitialTimeStep
        {
            get { return _initialTimeStep; }
            set { _initialTimeStep = value; }
        }

        ///<summary>
        /// corresponds to the ‘TabulatedTimeSeriesFileName’ keyword in the ASCII file
        ///</summary>
        [DataMember(Name = "TabulatedTimeSeriesFile")]
        public FilePath TabulatedTSFile
        {
            get { return _tabulatedTSFile; }
            set { _tabulatedTSFile = value; }
        }
        /// <summary>
        /// Gets the filename of the TabulatedTSFile.
        /// </summary>
        [Obsolete("Use TabulatedTSFile")]
        public string TabulatedTSFilename
        {
            // This returns null when no file has been set, and never creates a FilePath when it is
            // read.
            get { return _tabulatedTSFile != null ? _tabulatedTSFile.Path : null; }
            set
            {
                // An existing FilePath is changed in place, so every holder of the same instance
                // sees the new path; a new FilePath is created only when none exists.
                if (_tabulatedTSFile != null)
                    _tabulatedTSFile.Path = value;
                else
                    _tabulatedTSFile = new FilePath(value);
            }
        }

        //Just used for serialization at the moment
        [DataMember(Name = "TabulatedTimeSeriesFileName", EmitDefaultValue = false)]
        private string __tabulatedTSFilename
        {
            // The getter always returns null, so with EmitDefaultValue false this member is never
            // written; it exists only to accept the file name member from older stored data.
            get { return null; }
            set
            {
                // An older file name value read on load is folded into TabulatedTSFile, and when
                // both members are present the one read last wins.
                if (_tabulatedTSFile != null)
                    _tabulatedTSFile.Path = value;
                else
                    _tabulatedTSFile = new FilePath(value);
            }
        }

        /// <summary>
        /// corresponds to the ‘TabulatedTimeSeriesItemNumber’ keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "TabulatedTimeSeriesItemNumber")]
        public int ItemNo
        {
            get { return _ItemNo; }
            set { _ItemNo = value; }
        }

        /// <summary>
        /// Corresponds to 'MinDt' keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "MinDt")]
        public TimeSpan DtMin
        {
            get { return _dtMin; }
            set { _dtMin = value; }
        }

        /// <summary>
        /// Corresponds to 'MaxDt' keyword in the ASCII file.
        /// </summary>
        [DataMember(Name = "MaxDt")]
        public TimeSpan DtMax
        {
            get { return _dtMax; }
            set { _dtMax = value; }
        }

        /// <summary>
        /// Corresponds to 'FixedDt' keyword in the ASCII file.
        /// </summary>
        [DataMember(Name = "FixedDt")]
        public TimeSpan DtFixed
        {
            get { return _dtFixed; }
            set { _dtFixed = value; }
        }

        /// <summary>
        /// corresponds to the ‘AdaptiveSafeFactor’ keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "AdaptiveSafeFactor")]
        public double AdaptiveSafeFactor
        {
            get { return _adaptiveSafeFactor; }
            set { _adaptiveSafeFactor = value; }
        }

        /// <summary>
        /// Perform Boundary Check
        /// </summary>
        [DataMember(Name = "PerformBoundaryCheck")]
        public bool PerformBoundaryCheck
        {
            get { return _performBoundaryCheck; }
            set { _performBoundaryCheck = value; }
        }

        ///<summary>corresponds to the PerformRunoffCheck keyword in the ASCII file</summary>
        [DataMember(Name = "PerformRunoffCheck")]
        public bool PerformRunoffCheck
        {
            get { return _performRunoffCheck; }
            set { _performRunoffCheck = value; }
        }

        /// <summary>
        /// corresponds to the 'BoundaryMaxRelativeChange' keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "BoundaryMaxRelativeChange")]
        public double BoundaryMaxRelativeChange
        {
            get { return _boundaryMaxRelativeChange; }
            set { _boundaryMaxRelativeChange = value; }
        }

        /// <summary>
        /// corresponds to the 'BoundaryMaxRelativeChangeLimit' keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "BoundaryMaxRelativeChangeLimit")]
        public double BoundaryMaxRelativeChangeLimit
        {
            get { return _boundaryMaxRelativeChangeLimit; }
            set { _boundaryMaxRelativeChangeLimit = value; }
        }

        /// <summary>
        /// Corresponds to the ‘PerformDischargeCheck’ keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "PerformDischargeCheck")]
        public bool PerformDischargeCheck
        {
            get { return _performDischargeCheck; }
            set { _performDischargeCheck = value; }
        }

        /// <summary>
        /// Corresponds to the ‘DischargeMaxChange’ keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "DischargeMaxChange")]
        public double DischargeMaxChange
        {
            get { return _dischargeMaxChange; }
            set { _dischargeMaxChange = value; }
        }

        /// <summary>
        /// Corresponds to the ‘PerformDischargeRelativeCheck’ keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "PerformDischargeRelativeCheck")]
        public bool PerformDischargeRelativeCheck
        {
            get { return _performDischargeRelativeCheck; }
            set { _performDischargeRelativeCheck = value; }
        }

        /// <summary>
        /// Corresponds to the 'DischargeMaxRelativeChange' keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "DischargeMaxRelativeChange")]
        public double DischargeMaxRelativeChange
        {
            get { return _dischargeMaxRelativeChange; }
            set { _dischargeMaxRelativeChange = value; }
        }

        /// <summary>
        /// Corresponds to the 'DischargeMaxRelativeChangeLimit' keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "DischargeMaxRelativeChangeLimit")]
        public double DischargeMaxRelativeChangeLimit
        {
            get { return _delQ_QLim; }
            set { _delQ_QLim = value; }
        }

        /// <summary>
        /// corresponds to the ‘PerformWaterLevelCheck’ keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "PerformWaterLevelCheck")]
        public bool PerformWaterLevelCheck
        {
            get { return _performWaterLevelCheck; }
            set { _performWaterLevelCheck = value; }
        }


        /// <summary>
        /// corresponds to the ‘WaterLevelMaxChange’ keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "WaterLevelMaxChange")]
        public double WaterLevelMaxChange
        {
            get { return _waterLevelMaxChange; }
            set { _waterLevelMaxChange = value; }
        }


        /// <summary>
        /// corresponds to the ‘PerformWaterLevelRelativeCheck’ keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "PerformWaterLevelRelativeCheck")]
        public bool PerformWaterLevelRelativeCheck
        {
            get { return _performWaterLevelRelativeCheck; }
            set { _performWaterLevelRelativeCheck = value; }
        }


        /// <summary>
        /// corresponds to the 'WaterLevelMaxRelativeChange' keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "WaterLevelMaxRelativeChange")]
        public double WaterLevelMaxRelativeChange
        {
            get { return _waterLevelMaxRelativeChange; }
            set { _waterLevelMaxRelativeChange = value; }
        }

        /// <summary>
        /// corresponds to the 'WaterLevelMaxRelativeChangeLimit' keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "WaterLevelMaxRelativeChangeLimit")]
        public double WaterLevelMaxRelativeChangeLimit
        {
            get { return _waterLevelMaxRelativeChangeLimit; }
            set { _waterLevelMaxRelativeChangeLimit = value; }
        }

        /// <summary>
        /// Corresponds to the ‘PerformCourantHDCheck’ keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "PerformCourantHDCheck")]
        public bool PerformCourantHDCheck
        {
            get { return _performCourantHDCheck; }
            set { _performCourantHDCheck = value; }
        }


        /// <summary>
        /// corresponds to the ‘CourantHDMax’ keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "CourantHDMax")]
        public double CourantHDMax
        {
            get { return _courantHDMax; }
            set { _courantHDMax = value; }
        }


        /// <summary>
        /// Corresponds to the ‘PerformCourantADCheck’ keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "PerformCourantADCheck")]
        public bool PerformCourantADCheck
        {
            get { return _performCourantADCheck; }
            set { _performCourantADCheck = value; }
        }


        /// <summary>
        /// corresponds to the ‘CourantADMax’ keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "CourantADMax")]

        public double CourantADMax
        {
            get { return _courantADMax; }
            set { _courantADMax = value; }
        }


        /// <summary>
        /// Corresponds to the ‘PerformStructureCheck’ keyword in the ASCII file
        /// </summary>
        public bool PerformStructureCheck
        {
            get { return _performStructureCheck; }
            set { _performStructureCheck = value; }
        }

        /// <summary>
        /// This is stored under PumpAccDecVarDtRel through its field.
        /// </summary>
        public double PumpAccDecVarDtRel
        {
            get { return _pumpAccDecVarDtRel; }
            set { _pumpAccDecVarDtRel = value; }
        }


        /// <summary>
        /// Corresponds to the ‘PerformDepthRelativeCheck’ keyword in the ASCII file
        /// </summary>
        public bool PerformDepthRelativeCheck
        {
            get { return _performDepthRelativeCheck; }
            set { _performDepthRelativeCheck = value; }
        }


        /// <summary>
        /// corresponds to the ‘DepthMaxRelativeChange’ keyword in the ASCII file
        /// </summary>
        public double DepthMaxRelativeChange
        {
            get { return _depthMaxRelativeChange; }
            set { _depthMaxRelativeChange = value; }
        }

        /// <summary>
        /// corresponds to PerformCrossSectionChecks keyword in the ASCII file
        /// </summary>
        public bool PerformCrossSectionChecks
        {
            get { return _performCrossSectionChecks; }
            set { _performCrossSectionChecks = value; }
        }

        /// <summary>
        /// Corresponds to 'CrossSectionMaxRelativeVariation' keyword in the ASCII file
        /// </summary>
        public double CrossSectionMaxRelativeVariation
        {
            get { return _crossSectionMaxRelativeVariation; }
            set { _crossSectionMaxRelativeVariation = value; }
        }

        /// <summary>
        /// Corresponds to the 'CrossSect-RelDepthLimit'  keyword in the ASCII file
        /// </summary>
        public double CrossSectionRelativeDepthLimit
        {
            get { return _crossSectionRelativeDepthLimit; }
            set { _crossSectionRelativeDepthLimit = value; }
        }

        /// <summary>
        /// Corresponds to the 'CrossSectionRelativeToMaxValues' keyword in the ASCII file
        /// </summary>
        public bool CrossSectionChecksRelativeToMaximumValues
        {
            get { return _crossSectionChecksRelativeToMaximumValues; }
            set { _crossSectionChecksRelativeToMaximumValues = value; }
        }

        ///<summary>
        /// corresponds to the 'FileFlushInterval' keyword in the ASCII file
        ///</summary>
        [DataMember(Name = "FileFlushInterval")]
        public TimeSpan FileFlushInterval
        {
            get { return _fileFlushInterval; }
            set { _fileFlushInterval = value; }
        }

        /// <summary>
        /// This runs before any stored member is applied, so members missing from the stream keep
        /// the SetDefaultValues values.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext c)
        {
            SetDefaultValues();
        }
    }
}
