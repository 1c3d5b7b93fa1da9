using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    ///<summary>
    /// Code related to the [SolverSettings] section of the ASCII file.
    ///</summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class SolverSettings : IExtensibleDataObject
    {
        [DataMember(Name = "BottomSlotType")]
        private BottomSlotType _bottomSlotType;
        [DataMember(Name = "TopSlotType")]
        private TopSlotType _topSlotType;
        [DataMember(Name = "TopSlotAngle")]
        private NetworkData<double> _topSlotAngle = new NetworkData<double>();
        [DataMember(Name = "Alpha")]
        private double _alpha;
        [DataMember(Name = "SinkMomentumCorrection")]
        private double _sinkMomentumCorrection;
        [DataMember(Name = "TimeStepIterations")]
        private int _numberOfTimeStepIterations;
        [DataMember(Name = "UseQZeroMethod")]
        private bool _useQZeroMethod;
        [DataMember(Name = "FroudeMax")]
        private double _froudeMax;
        [DataMember(Name = "FroudeExp")]
        private double _froudeExp;
        [DataMember(Name = "GlobalDelta")]
        private double _globalDelta;
        [DataMember(Name = "TopsSlotTypeMap")]
        private Dictionary<CrossSectionType, TopSlotType> _topSlotTypeForCrossSectionTypes;
        [DataMember(Name = "HeadLossCentering")]
        private double _headlossCentering;
        [DataMember(Name = "MaxWaterLevelAboveBanksFactor")]
        private double _maximumWaterDepthAboveXsFactor;
        /// <summary>
        /// This field has no DataMember of its own; it is stored through the
        /// MaximumWaterLevelAboveGroundInNodes property, which carries the attribute.
        /// </summary>
        private double _maximumWaterLevelAboveGround;
        [DataMember(Name = "NonReturnValveReopenTimeSeconds")]
        private double _nonReturnValveReopenTimeInSeconds;
        [DataMember(Name = "DiffusiveWaveEpsilon")]
        private double _diffusiveWaveEpsilon;

        /// <summary>
        /// Creates SolverSettings object with default properties
        /// </summary>
        public SolverSettings()
        {
            SetDefaultValues();
        }

        /// <summary>
        /// The constructor calls this, and so does OnDeserializingMethod before any stored member
        /// is read, so members missing from older files keep these defaults instead of zero or
        /// null.
        /// </summary>
        private void SetDefaultValues()
        {
            _alpha = 1.0;
            // With one iteration, each time step is solved exactly once.
            _numberOfTimeStepIterations = 1;
            Delh = 0.1;
            DelhRelative = 0.01;
            _useQZeroMethod = true;
            FullyDynamicUseAlternativeConvectionSuppression = false;
            // FroudeMax and FroudeExp start at -1 and not 0, so code that reads them can tell the
            // default apart from a value the user set.
            _froudeMax = -1;
            _froudeExp = -1;
            _globalDelta = 0.5;
            _bottomSlotType = BottomSlotType.Classic;
            _topSlotAngle = new NetworkData<double>();
            // The absolute minimum depth defaults to 0, which leaves the relative setting of 0.005
            // below as the only active limit by default.
            MinWaterDepth = 0;
            MinWaterDepthRelative = 0.005;
            UseOscillationDamping = false;
            OscillationHChangeLimit = 0.01;
            OscillationQChangeLimit = 0.01;
            _headlossCentering = 0.2;
            _maximumWaterDepthAboveXsFactor = 4;
            StructureSetWaterLevelsAtTime = StructureSetWaterLevelsAtTime.WaterLevelAtNph;
            AllowOutletFreeOutflow = true;
            _nonReturnValveReopenTimeInSeconds = 60;
            FullyDynamicTheta = 1.0;
            // This assigns through the property, which has the same effect as setting
            // _sinkMomentumCorrection directly.
            SinkMomentumCorrection = 1.0;
            // A new dictionary is made on every call, so a deserialized object never shares this
            // map with another instance; a stored map then replaces it.
            _topSlotTypeForCrossSectionTypes = new Dictionary<CrossSectionType, TopSlotType>();
            // Closed, standard and model specific sections default to a ConstantARW top slot, and
            // only NonProtruding sections use the Angle shape, which reads TopSlotAngle.
            _topSlotTypeForCrossSectionTypes.Add(CrossSectionType.ClosedStandard, TopSlotType.ConstantARW);
            _topSlotTypeForCrossSectionTypes.Add(CrossSectionType.Standard, TopSlotType.ConstantARW);
            _topSlotTypeForCrossSectionTypes.Add(CrossSectionType.ModelSpecific, TopSlotType.ConstantARW);
            _topSlotTypeForCrossSectionTypes.Add(CrossSectionType.NonProtruding, TopSlotType.Angle);
        }

        ///<summary>corresponds to the Type keyword in the ASCII file</summary>
        public BottomSlotType BottomSlotType
        {
            get { return _bottomSlotType; }
            set { _bottomSlotType = value; }
        }

        ///<summary>corresponds to the TopSlotType in the ASCII file</summary>
        public TopSlotType TopSlotType
        {
            get { return _topSlotType; }
            set { _topSlotType = value; }
        }

        /// <summary>
        /// Gets or sets for each branch a value of the angle of the cross-section.
        /// </summary>
        /// <value>For each branch a value  of the angle of the cross-section. <br />
        /// Used for when the TopSlotType is set to Angle and for road profiles.
        /// </value>
        public NetworkData<double> TopSlotAngle
        {
            get { return _topSlotAngle; }
            set { _topSlotAngle = value; }
        }

        /// <summary>
        /// corresponds to the 'ALFA' keyword in the ASCII file
        /// </summary>
        public double Alpha
        {
            get { return _alpha; }
            set { _alpha = value; }
        }

        /// <summary>
        /// Gets or sets the value of the mometum correction coefficient at sinks.
        /// </summary>
        /// <value>The momentum correction coefficient at sinks.</value>
        public double SinkMomentumCorrection
        {
            get { return _sinkMomentumCorrection; }
            set { _sinkMomentumCorrection = value; }
        }

        ///<summary>corresponds to the TimeStepIteration keyword in the ASCII file</summary>
        public int NumberOfTimeStepIterations
        {
            get { return _numberOfTimeStepIterations; }
            set { _numberOfTimeStepIterations = value; }
        }

        ///<summary>corresponds to the UseQZeroMethod keyword in the ASCII file</summary>
        public bool UseQZeroMethod
        {
            get { return _useQZeroMethod; }
            set { _useQZeroMethod = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow outlet free outflow].
        /// </summary>
        /// <value><c>true</c> if [allow outlet free outflow]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "AllowOutletFreeOutflow")]
        public bool AllowOutletFreeOutflow { get; set; }

        /// <summary>
        /// corresponds to the DelH keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "Delh")]
        public double Delh { get; set; }

        /// <summary>
        /// corresponds to the DelH keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "DelhRelative")]
        public double DelhRelative { get; set; }

        /// <summary>
        /// Corresponds to the MinWaterDepth keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "MinWaterDepth")]
        public double MinWaterDepth { get; set; }

        /// <summary>
        /// Corresponds to the 'MinWaterDepthRelative' keyword in the ASCII file. 
        /// It is a relative number compared to the slot volume(volume depends on scheme, DelH and top slot shape)
        /// </summary>
        [DataMember(Name = "MinWaterDepthRelative")]
        public double MinWaterDepthRelative { get; set; }

        /// <summary>
        /// Corresponds to the RelaxedH keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "UseOscillationDetection")]
        public bool UseOscillationDamping { get; set; }

        /// <summary>
        /// Corresponds to the 'OscillationHChangeLimit' keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "OscillationHChangeLimit")]
        public double OscillationHChangeLimit { get; set; }

        /// <summary>
        /// Corresponds to the 'OscillationQChangeLimit' keyword in the ASCII file
        /// </summary>
        [DataMember(Name = "OscillationQChangeLimit")]
        public double OscillationQChangeLimit { get; set; }

        /// <summary>
        /// corresponds to the FrMax keyword in the ASCII file
        /// </summary>
        public double FroudeMax
        {
            get { return _froudeMax; }
            set { _froudeMax = value; }
        }

        /// <summary>
        /// corresponds to the FrExp keyword in the ASCII file
        /// </summary>
        public double FroudeExp
        {
            get { return _froudeExp; }
            set { _froudeExp = value; }
        }

        /// <summary>
        /// Gets or sets the value of the weight parameter for spacial discretionisation of the headloss term in the momentum equations.
        /// </summary>
        /// <value>The spatial discretionistaion weight.</value>
        public double GlobalDelta
        {
            get { return _globalDelta; }
            set { _globalDelta = value; }
        }

        /// <summary>
        /// Gets the spatial discretionistaion weight.
        /// </summary>
        /// <param name="location">The location.</param>
        public double GetDelta(ILocation location)
        {
            return _globalDelta;
        }

        /// <summary>
        /// corresponds to the EpsHL keyword in the ASCII file
        /// </summary>
        public double HeadlossCentering
        {
            get { return _headlossCentering; }
            set { _headlossCentering = value; }
        }

        /// <summary>
        /// corresponds to the YxsFactor keyword in the ASCII file
        /// </summary>
        public double MaximumWaterDepthAboveXSFactor
        {
            get { return _maximumWaterDepthAboveXsFactor; }
            set { _maximumWaterDepthAboveXsFactor = value; }
        }

        /// <summary>
        /// Gets or sets the shape of the topslot for each crosssection type.
        /// </summary>
        /// <value>The type of the topslot.</value>
        public Dictionary<CrossSectionType, TopSlotType> TopSlotTypeForCrossSectionTypes
        {
            get { return _topSlotTypeForCrossSectionTypes; }
            set { _topSlotTypeForCrossSectionTypes = value; }
        }

        /// <summary>
        /// Minimum height of water in branches over the bottom of slot
        /// </summary>
        /// <param name="delh">The delh.</param>
        public double MinWaterDepthFromBottomOfSlot(double delh)
        {
            return 0.01 * delh;
        }

        /// <summary>
        /// corresponds to DepYScheme in the ASCII file
        /// </summary>
        public double DepthOfSlot(double delh)
        {
            return 5.0 * delh;
        }

        /// <summary>
        /// Gets or sets when the structure setting and gate operations at the next time step must be done.
        /// </summary>
        /// <value>Time of the settings.</value>
        [DataMember(Name = "StructureSetWaterLevelsAtTime")]
        public StructureSetWaterLevelsAtTime StructureSetWaterLevelsAtTime { get; set; }

        ///<summary>
        ///corresponds to the MaxWaterLevelAboveGround keyword in the ASCII file
        ///</summary>
        [DataMember(Name = "MaxWaterLevelAboveGroundInNodes")]
        public double MaximumWaterLevelAboveGroundInNodes
        {
            get { return _maximumWaterLevelAboveGround; }
            set { _maximumWaterLevelAboveGround = value; }
        }

        ///<summary>
        ///Gets or sets the non-return valve reopen time in seconds.
        ///</summary>
        public double NonReturnValveReopenTimeInSeconds
        {
            get { return _nonReturnValveReopenTimeInSeconds; }
            set { _nonReturnValveReopenTimeInSeconds = value; }
        }

        /// <summary>
        /// DIffusive wave epsilon. See section 8 in the reference manual.
        /// </summary>
        public double DiffusiveWaveEpsilon
        {
            get { return _diffusiveWaveEpsilon; }
            set { _diffusiveWaveEpsilon = value; }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether the AlternativeConvectionSuppression should be used in fully dynamic scheme 
        /// </summary>
        [DataMember(Name = "FullyDynamicUseAlternativeConvectionSuppression")]
        public bool FullyDynamicUseAlternativeConvectionSuppression { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [higher order friction fully upstream].
        /// </summary>
        /// <value><c>true</c> if [higher order friction fully upstream]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "HigherOrderFrictionFullyUpstream")]
        public bool HigherOrderFrictionFullyUpstream { get; set; }

        /// <summary>
        /// The time offset between t_n and the time the solver is working with.
        /// </summary>
        [DataMember(Name = "FullyDynamicTheta")]
        public double FullyDynamicTheta { get; set; }

        /// <summary>
        /// Called when deserializing starts.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        internal void OnDeserializingMethod(StreamingContext context)
        {
            SetDefaultValues();
        }

        /// <summary>
        /// ExtensionDataObject keeps members this version does not recognise, so they are written
        /// back out unchanged when the object is saved again.
        /// </summary>
        [NonSerialized]
        private ExtensionDataObject theData;

        /// <summary>
        /// Specifies a data serialization structure that can be stored and round-tripped during version changes.
        /// </summary>
        /// <returns>The data serialization structure that can be stored and round-tripped during version changes.
        /// </returns>
        public virtual ExtensionDataObject ExtensionData
        {
            get { return theData; }
            set { theData = value; }
        }
    }
}
