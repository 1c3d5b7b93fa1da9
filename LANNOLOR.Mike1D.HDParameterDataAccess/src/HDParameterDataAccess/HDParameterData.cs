/*
 * Root container for HD simulation parameters, bound to the data contract serializer: options,
 * wave approximation, solver settings, initial conditions, bed resistance, user-defined locations
 * and network data, add-ons, wind and groundwater leakage settings, statistics selections and
 * flood map settings. Several sub-objects are created lazily by their getters, so reading those
 * properties never yields null, and where the property itself is the serialized member, writing
 * the object creates them. The user-defined dictionaries are serialized through private array
 * properties that rebuild case-insensitive dictionaries on read. Validate combines
 * initial-condition diagnostics with a check on decoupled HD input.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class HDParameterData : AbstractDataAccess
    {
        /// <summary>
        /// Set once by the static constructor from the BedShearStress environment variable; because
        /// it is static, every instance shares it.
        /// </summary>
        public static bool BedShearStressBackwardsCompatible;

        public int LCRV;

        /// <summary>
        /// Exposed read-only through Options, so callers such as SetMUOptions change option values
        /// on the existing object instead of replacing it.
        /// </summary>
        [DataMember(Name = "Options")] private HDOptions _hdOptions = new HDOptions();

        /// <summary>
        /// The field, not the WaveApproximation property, is the serialized member, so stored data
        /// without this member leaves it null until the property getter first runs.
        /// </summary>
        [DataMember(Name = "WaveApproxomation")]
        private WaveApproximation _waveApproximation;

        /// <summary>
        /// New instances start at 1.31e-6; the value is serialized through the KinematicViscosity
        /// property.
        /// </summary>
        private double _kinematicViscosity = 1.31e-6;
        private SolverSettings _solverSettings;
        private InitialConditions _initialConditions;
        /// <summary>
        /// As created here and as rebuilt on deserialization, both dictionaries compare keys
        /// ignoring case, so 'Culvert' and 'culvert' address the same entry.
        /// </summary>
        private Dictionary<string, IList<IZLocation>> _userDefinedLocations = new Dictionary<string, IList<IZLocation>>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, NetworkDataDouble> _userDefinedLevels = new Dictionary<string, NetworkDataDouble>(StringComparer.OrdinalIgnoreCase);
        [DataMember(Name = "HDAddon")] private HDAddOn _addOns = new HDAddOn();

        /// <summary>
        /// The default of 10 applies to new instances; on deserialization the stored value is used.
        /// </summary>
        [DataMember(Name = "MinReachLength")]
        private double _minimumReachLength = 10;

        [DataMember(Name = "CrossSectionTopSlotWidth")]
        private NetworkDataDouble _crossSectionTopSlotWidth = new NetworkDataDouble();

        private BedResistance _bedResistance;
        private HDAdditionalOutput _additionalOutput;

        /// <summary>
        /// New instances start with a wind friction coefficient of 0.0025; this value and the two
        /// network data fields below are serialized through their properties.
        /// </summary>
        private double _windFrictionCoefficient = 0.0025;
        NetworkDataDouble _windFrictionTopoFactor = new NetworkDataDouble();
        NetworkDataDouble _groundWaterLeakageFactor = new NetworkDataDouble();
        private bool _calculateStatistics;
        private List<string> _showStatisticsReachSelection;
        private List<string> _showStatisticsNodeSelection;

        private bool _writeSurfaceFloodDuration;
        private FloodMap _floodMap = new FloodMap();

        /// <summary>
        /// Any non-empty value of BedShearStress other than the exact string "0" turns the flag on,
        /// so "false" or "00" also count as on; an unset or empty variable leaves it false.
        /// </summary>
        static HDParameterData()
        {
            BedShearStressBackwardsCompatible = false;
            var environmentVariable = Environment.GetEnvironmentVariable("BedShearStress");
            if (!String.IsNullOrEmpty(environmentVariable))
            {
                BedShearStressBackwardsCompatible = environmentVariable != "0";
            }
        }

        public HDParameterData()
        {
            // Per-reach statistics are shown by default; every other ShowStatistics flag starts
            // false.
            ShowStatisticsPerReach = true;
        }

        /// <summary>
        /// Shared default instance built at type initialization; its setter is private, so it
        /// always remains the same object, although its contents can still change.
        /// </summary>
        public static HDParameterData Default { get; private set; } = new HDParameterData();

        public HDOptions Options
        {
            get { return _hdOptions; }
        }

        /// <summary>
        /// Turns on the MU option set but leaves MUNaturalCriticalDepth unchanged, whereas
        /// UnsetMUOptions clears that flag as well.
        /// </summary>
        public void SetMUOptions()
        {
            Options.MUMassBalance = true;
            Options.MUWlBoundaryTime = true;
            Options.MUStructureLagFactor = 0.5;
            Options.ApplyNodeMassCorrection = true;
        }

        public void UnsetMUOptions()
        {
            Options.MUMassBalance = false;
            Options.MUNaturalCriticalDepth = false;
            Options.MUWlBoundaryTime = false;
            Options.MUStructureLagFactor = 0;
            Options.ApplyNodeMassCorrection = false;
        }
        /// <summary>
        /// Neither property is a data member, so the serializer does not store them; Validate
        /// checks them together.
        /// </summary>
        public bool HDDecoupled { get; set; }
        public IFilePath HDDecoupledFile { get; set; }

        [DataMember(Name = "KinematicViscosity")]
        public double KinematicViscosity
        {
            get { return _kinematicViscosity; }
            set { _kinematicViscosity = value; }
        }

        public WaveApproximation WaveApproximation
        {
            // Lazy creation: the first read stores a new WaveApproximation, and a later null
            // assignment is undone by the next read.
            get { return _waveApproximation ?? (_waveApproximation = new WaveApproximation()); }
            set { _waveApproximation = value; }
        }

        /// <summary>
        /// Serialized through the property, so writing this object calls the getter and creates
        /// default SolverSettings if none existed; InitialConditions, BedResistance and
        /// AdditionalOutput work the same way.
        /// </summary>
        [DataMember(Name = "SolverSettings")]
        public SolverSettings SolverSettings
        {
            get { return _solverSettings ?? ( _solverSettings = new SolverSettings()); }
            set { _solverSettings = value; }
        }

        [DataMember(Name = "InitialConditions")]
        public InitialConditions InitialConditions
        {
            get { return _initialConditions ?? (_initialConditions = new InitialConditions()); }
            set { _initialConditions = value; }
        }

        [DataMember(Name = "BedResistance")]
        public BedResistance BedResistance
        {
            get { return _bedResistance ?? (_bedResistance = new BedResistance()); }
            set { _bedResistance = value; }
        }
        #region User Defined Locations
        /// <summary>
        /// Get or set the user defined locations. The key is the user defined location type string, e.g. 'Culvert'.
        /// </summary>
        public Dictionary<string, IList<IZLocation>> UserDefinedLocations
        {
            get { return _userDefinedLocations; }
            set { _userDefinedLocations = value; }
        }

        /// <summary>
        /// Serialization view of UserDefinedLocations: the getter flattens the dictionary into
        /// key/value pairs, and the setter builds a new case-insensitive dictionary that replaces
        /// the current one.
        /// </summary>
        [DataMember(Name = "UserDefinedLocations")]
        private Pair<string, IList<IZLocation>>[] __userDefinedLocations
        {
            get { return Pair.DictionaryToArray(_userDefinedLocations); }
            set { _userDefinedLocations = Pair.DictionaryFromArray(value, StringComparer.OrdinalIgnoreCase); }
        }
        #endregion

        #region Network data double type objects
        /// <summary>
        /// Get or set the user defined network data of type double. These data is a set of user defined data, e.g.
        /// ground elevation, cnst water levels etc. The key is the user defined description of the network data.
        /// </summary>
        public Dictionary<string, NetworkDataDouble> UserDefinedNetworkDatas
        {
            get { return _userDefinedLevels; }
            set { _userDefinedLevels = value; }
        }

        /// <summary>
        /// Get or set the user defined network data of type double. These data is a set of user defined data, e.g.
        /// ground elevation, cnst water levels etc. The key is the user defined description of the network data.
        /// </summary>
        [Obsolete("Renamed: Use instead UserDefinedNetworkDatas")]
        public Dictionary<string, NetworkDataDouble> UserDefinedLevels
        {
            get { return _userDefinedLevels; }
            set { _userDefinedLevels = value; }
        }

        /// <summary>
        /// UserDefinedNetworkDatas and the obsolete UserDefinedLevels share one backing dictionary,
        /// which is stored under the older name UserDefinedLevels.
        /// </summary>
        [DataMember(Name = "UserDefinedLevels")]
        private Pair<string, NetworkDataDouble>[] __userDefinedLevels
        {
            get { return Pair.DictionaryToArray(_userDefinedLevels); }
            set { _userDefinedLevels = Pair.DictionaryFromArray(value, StringComparer.OrdinalIgnoreCase); }
        }
        #endregion


        public HDAddOn AddOns
        {
            get { return _addOns; }
        }

        [DataMember(Name = "HDAdditionalOutput")]
        public HDAdditionalOutput AdditionalOutput
        {
            get { return _additionalOutput ?? (_additionalOutput = new HDAdditionalOutput()); }
            set { _additionalOutput = value; }
        }

        [DataMember(Name = "WriteSurfaceFloodDuration")]
        public bool WriteSurfaceFloodDuration
        {
            get { return _writeSurfaceFloodDuration; }
            set { _writeSurfaceFloodDuration = value; }
        }

        /// <summary>
        /// Returns a diagnostics node named HD Parameters even when it has no issues;
        /// initial-condition issues are attached as a child only when there are some, since
        /// InitialConditions.Validate returns null when it finds none.
        /// </summary>
        public IDiagnostics Validate(DateTime simulationStart, DateTime simulationEnd)
        {
            Diagnostics diag = new Diagnostics("HD Parameters");

            var diagICs = InitialConditions.Validate(simulationStart);
            if (diagICs != null && diagICs.IssueCountRecursive > 0)
            {
                diag.AddChild(diagICs);
            }

            // A decoupled run whose file has no path is reported as an error; nothing is checked
            // when HDDecoupled is false.
            if (HDDecoupled && !HDDecoupledFile.HasPath)
            {
                diag.Error("HD_ERR_HDDecoupledNoFile");
            }
            return diag;
        }

        /// <summary>
        /// Minimum reach segment length
        /// </summary>
        public double MinimumReachLength
        {
            get { return _minimumReachLength; }
            set { _minimumReachLength = value; }
        }

        /// <summary>
        /// Slot width used by river cross sections
        /// </summary>
        public NetworkDataDouble CrossSectionTopSlotWidth
        {
            get { return _crossSectionTopSlotWidth; }
            set { _crossSectionTopSlotWidth = value; }
        }

        [DataMember(Name="IncludeWind")]
        public bool IncludeWind { get; set; }

        [DataMember(Name = "UseEnergyLevelSlope")]
        public bool UseEnergyLevelSlope { get; set; }

        [DataMember(Name = "IncludeGroundWaterLeakage")]
        public bool IncludeGroundWaterLeakage { get; set; }

        [DataMember(Name= "WindFrictionCoefficient")]
        public double WindFrictionCoefficient {
            get { return _windFrictionCoefficient; }
            set { _windFrictionCoefficient = value; }
        }

        [DataMember(Name = "WindFrictionTopoFactor")]
        public NetworkDataDouble WindFrictionTopoFactor
        {
            get { return _windFrictionTopoFactor; }
            set { _windFrictionTopoFactor = value; }
        }

        [DataMember(Name = "GroundWaterLeakageFactor" )]
        public NetworkDataDouble GroundWaterLeakageFactor
        {
            get { return _groundWaterLeakageFactor; }
            set { _groundWaterLeakageFactor = value; }
        }

        [DataMember(Name = "CalculateStatistics")]
        public bool CalculateStatistics
        {
            get { return _calculateStatistics; }
            set { _calculateStatistics = value; }
        }

        #region Statistics summary

        [DataMember(Name = "ShowStatisticsPerReach")]
        public bool ShowStatisticsPerReach { get; set; }

        [DataMember(Name = "ShowStatisticsPerReachInput")]
        public bool ShowStatisticsPerReachInput { get; set; }

        [DataMember(Name = "ShowStatisticsPerGridPointWaterLevel")]
        public bool ShowStatisticsPerGridPointWaterLevel { get; set; }

        [DataMember(Name = "ShowStatisticsPerGridPointDischarge")]
        public bool ShowStatisticsPerGridPointDischarge { get; set; }

        [DataMember(Name = "ShowStatisticsPerGridPointVelocity")]
        public bool ShowStatisticsPerGridPointVelocity { get; set; }

        [DataMember(Name = "ShowStatisticsPerPump")]
        public bool ShowStatisticsPerPump { get; set; }

        [DataMember(Name = "ShowStatisticsPerWeir")]
        public bool ShowStatisticsPerWeir { get; set; }

        [DataMember(Name = "ShowStatisticsPerNode")]
        public bool ShowStatisticsPerNode { get; set; }

        [DataMember(Name = "PressureReachAllowManyGridpoints")]
        public bool PressureReachAllowManyGridpoints { get; set; }

        [DataMember(Name = "PressureReachTopSlotWidth")]
        public double PressureReachTopSlotWidth { get; set; }

        /// <summary>
        /// New instances start with an empty FloodMap; the setter replaces the whole object.
        /// </summary>
        [DataMember(Name = "FloodMap")]
        public FloodMap FloodMap
        {
            get { return _floodMap; }
            set { _floodMap = value;}
        }



        #endregion

        /// <summary>
        /// These selection lists have no default and stay null until they are set or deserialized.
        /// </summary>
        [DataMember(Name = "ShowStatisticsReachSelection")]
        public List<string> ShowStatisticsReachSelection
        {
            get { return _showStatisticsReachSelection; }
            set { _showStatisticsReachSelection = value; }
        }

        [DataMember(Name = "ShowStatisticsNodeSelection")]
        public List<string> ShowStatisticsNodeSelection
        {
            get { return _showStatisticsNodeSelection; }
            set { _showStatisticsNodeSelection = value; }
        }
    }
}
