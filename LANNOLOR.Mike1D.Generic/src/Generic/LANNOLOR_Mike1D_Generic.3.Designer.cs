namespace LANNOLOR.Mike1D.Generic {
    using System;


    public partial class LANNOLOR_Mike1D_Generic {

        /// <summary>
        ///   Looks up a localized string similar to Result unit conversion from &apos;{0}&apos; to &apos;{1}&apos; failed. Output time series contains NaN values..
        /// </summary>
        public static string CT_ERR_TsUnitconversionFailed {
            get {
                return ResourceManager.GetString("CT_ERR_TsUnitconversionFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Datatype of definition &apos;{0}&apos; does not match datatype of time series &apos;{1}&apos;.
        /// </summary>
        public static string CT_ERR_TypeNoMatch {
            get {
                return ResourceManager.GetString("CT_ERR_TypeNoMatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Datatype of definition index &apos;{0}&apos; does not match datatype of time series &apos;{1}&apos;..
        /// </summary>
        public static string CT_ERR_TypeNoMatchVD {
            get {
                return ResourceManager.GetString("CT_ERR_TypeNoMatchVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot evaluate the expression of the variable &apos;{0}&apos;.
        /// </summary>
        public static string CT_ERR_VarExprErr {
            get {
                return ResourceManager.GetString("CT_ERR_VarExprErr", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{2}). Rule action unit &apos;{1}&apos; does not match rule condition unit &apos;{3}&apos;..
        /// </summary>
        public static string CT_WAR_ActionConditionUnitMismatch {
            get {
                return ResourceManager.GetString("CT_WAR_ActionConditionUnitMismatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{3},#{4}). Rule action unit &apos;{1}&apos; does not match rule condition unit &apos;{2}&apos;..
        /// </summary>
        public static string CT_WAR_ActionConditionUnitMismatchVD {
            get {
                return ResourceManager.GetString("CT_WAR_ActionConditionUnitMismatchVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{2}). Rule actionobject &apos;{1}&apos; is not at desired chainage..
        /// </summary>
        public static string CT_WAR_ActionNotAtDesiredChainage {
            get {
                return ResourceManager.GetString("CT_WAR_ActionNotAtDesiredChainage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{3},#{4}). Rule actionobject &apos;{1}&apos; is not at desired chainage..
        /// </summary>
        public static string CT_WAR_ActionNotAtDesiredChainageVD {
            get {
                return ResourceManager.GetString("CT_WAR_ActionNotAtDesiredChainageVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring Controller &apos;{0}&apos; (#{1})Control unit &apos;{2}&apos; does not match Reference unit&apos;{3}&apos;,but their are in the same registration category&apos;{4}&apos;..
        /// </summary>
        public static string CT_WAR_ActionPIDRefRegUnitMismatch {
            get {
                return ResourceManager.GetString("CT_WAR_ActionPIDRefRegUnitMismatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{2}). Rule action unit &apos;{1}&apos; does not match rule registration unit &apos;{3}&apos;..
        /// </summary>
        public static string CT_WAR_ActionUnitMismatch {
            get {
                return ResourceManager.GetString("CT_WAR_ActionUnitMismatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{3},#{4}). Action unit &apos;{1}&apos; does not match registration unit &apos;{2}&apos;..
        /// </summary>
        public static string CT_WAR_ActionUnitMismatchVD {
            get {
                return ResourceManager.GetString("CT_WAR_ActionUnitMismatchVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{1}). Control chainage &apos;{2}&apos; is not at target location..
        /// </summary>
        public static string CT_WAR_ControlledStructureNotAtTargetLocation {
            get {
                return ResourceManager.GetString("CT_WAR_ControlledStructureNotAtTargetLocation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{2},#{3}). Control chainage &apos;{1}&apos; is not at target location..
        /// </summary>
        public static string CT_WAR_ControlledStructureNotAtTargetLocationVD {
            get {
                return ResourceManager.GetString("CT_WAR_ControlledStructureNotAtTargetLocationVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos;. Discharge &apos;{1}&apos; and inflow boundary &apos;{2}&apos; are at different locations..
        /// </summary>
        public static string CT_WAR_DischargeAtDiffLoc {
            get {
                return ResourceManager.GetString("CT_WAR_DischargeAtDiffLoc", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos;&apos;. Discharge &apos;{1}&apos; and inflow boundary &apos;{2}&apos; are at different locations..
        /// </summary>
        public static string CT_WAR_DischargeAtDiffLocVD {
            get {
                return ResourceManager.GetString("CT_WAR_DischargeAtDiffLocVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{1}). Chainage &apos;{2}&apos; contains more than one structure..
        /// </summary>
        public static string CT_WAR_MultipleStructures {
            get {
                return ResourceManager.GetString("CT_WAR_MultipleStructures", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{2},#{3}). Chainage &apos;{1}&apos; contains more than one structure..
        /// </summary>
        public static string CT_WAR_MultipleStructuresVD {
            get {
                return ResourceManager.GetString("CT_WAR_MultipleStructuresVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{1}). Rule action unit &apos;{2}&apos; does not match rule condition unit &apos;{3}&apos;..
        /// </summary>
        public static string CT_WAR_RuleConditionUnitMismatch {
            get {
                return ResourceManager.GetString("CT_WAR_RuleConditionUnitMismatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{2},#{3}). Unit &apos;{1}&apos; does not match &apos;{2}&apos;..
        /// </summary>
        public static string CT_WAR_RuleConditionUnitMismatchVD {
            get {
                return ResourceManager.GetString("CT_WAR_RuleConditionUnitMismatchVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{1}). Sensor chainage &apos;{2}&apos; is not same as sensor object..
        /// </summary>
        public static string CT_WAR_SensorNotAtDesiredChainage {
            get {
                return ResourceManager.GetString("CT_WAR_SensorNotAtDesiredChainage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{2},#{3}). Sensor chainage &apos;{1}&apos; is not same as sensor object..
        /// </summary>
        public static string CT_WAR_SensorNotAtDesiredChainageVD {
            get {
                return ResourceManager.GetString("CT_WAR_SensorNotAtDesiredChainageVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{1}). Chainage &apos;{2}&apos; contains more than one structure..
        /// </summary>
        public static string CT_WAR_StructureIdMustBeUnique {
            get {
                return ResourceManager.GetString("CT_WAR_StructureIdMustBeUnique", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{2},#{3}). Chainage &apos;{1}&apos; contains more than one structure..
        /// </summary>
        public static string CT_WAR_StructureIdMustBeUniqueVD {
            get {
                return ResourceManager.GetString("CT_WAR_StructureIdMustBeUniqueVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Missing data from 1st time step of simulation at time (in minutes, datum location
        ///in DFS header) &apos;{0}&apos; for: ({1}).
        /// </summary>
        public static string CT_WAR_TimeSeriesEndsLate {
            get {
                return ResourceManager.GetString("CT_WAR_TimeSeriesEndsLate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{2},#{3}). Time series of condition &apos;{1}&apos; ends late..
        /// </summary>
        public static string CT_WAR_TimeSeriesEndsLateVD {
            get {
                return ResourceManager.GetString("CT_WAR_TimeSeriesEndsLateVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Missing data at last time step of simulation (in minutes, datum location
        ///in DFS header) &apos;{0}&apos; for: ({1}).
        /// </summary>
        public static string CT_WAR_TimeSeriesStartsLate {
            get {
                return ResourceManager.GetString("CT_WAR_TimeSeriesStartsLate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring rule with broken definition &apos;{0}&apos; (#{2},#{3}). Time series of condition &apos;{1}&apos; starts late..
        /// </summary>
        public static string CT_WAR_TimeSeriesStartsLateVD {
            get {
                return ResourceManager.GetString("CT_WAR_TimeSeriesStartsLateVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Simulation using demo license: When using a demo license, the first 30 minutes are discarded from result files..
        /// </summary>
        public static string CT_WAR_UsingDemoLicense {
            get {
                return ResourceManager.GetString("CT_WAR_UsingDemoLicense", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Adaptive output component &apos;{0}&apos; with id &apos;{1}&apos; does not contain all necessary data..
        /// </summary>
        public static string DA_ERR_AdComponentDataMissing {
            get {
                return ResourceManager.GetString("DA_ERR_AdComponentDataMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Open boundary &apos;{0}&apos; with branch section &apos;{1}&apos; is missing boundary data..
        /// </summary>
        public static string DA_ERR_BoundaryDataMissing {
            get {
                return ResourceManager.GetString("DA_ERR_BoundaryDataMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Controller &apos;{0}&apos; is missing the structure control data..
        /// </summary>
        public static string DA_ERR_ControlDataMissing {
            get {
                return ResourceManager.GetString("DA_ERR_ControlDataMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data missing from Element &apos;{0}&apos; branch &apos;{1}&apos;..
        /// </summary>
        public static string DA_ERR_ElDataMissing {
            get {
                return ResourceManager.GetString("DA_ERR_ElDataMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start time: &apos;{0}&apos; must be smaller then or equal to the stop time: &apos;{1}&apos;..
        /// </summary>
        public static string DA_ERR_EndtimeLTStarttime {
            get {
                return ResourceManager.GetString("DA_ERR_EndtimeLTStarttime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos; Start time: &apos;{1}&apos; must be smaller then or equal to the stop time: &apos;{2}&apos;..
        /// </summary>
        public static string DA_ERR_EndtimeLTStarttimeVD {
            get {
                return ResourceManager.GetString("DA_ERR_EndtimeLTStarttimeVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Headloss parameter data are missing from reach data on branch &apos;{0}&apos;..
        /// </summary>
        public static string DA_ERR_HdParamDataMissing {
            get {
                return ResourceManager.GetString("DA_ERR_HdParamDataMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid projection system (&apos;{0}&apos;). Modify model or use compatible projection system..
        /// </summary>
        public static string DA_ERR_InvalidProjString {
            get {
                return ResourceManager.GetString("DA_ERR_InvalidProjString", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The projection has a different Geographic coordinate system. This is not supported in the simulation engine. Current GCS: (&apos;{0}&apos;) Primary GCS: (&apos;{1}&apos;)..
        /// </summary>
        public static string DA_ERR_InvalidProjStringGeo {
            get {
                return ResourceManager.GetString("DA_ERR_InvalidProjStringGeo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Structure &apos;{0}&apos; has leaping weir length of 0..
        /// </summary>
        public static string DA_ERR_LeapingWeirLengthIsZero {
            get {
                return ResourceManager.GetString("DA_ERR_LeapingWeirLengthIsZero", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;: Structure &apos;{1}&apos; has leaping weir length of 0..
        /// </summary>
        public static string DA_ERR_LeapingWeirLengthIsZeroVD {
            get {
                return ResourceManager.GetString("DA_ERR_LeapingWeirLengthIsZeroVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Structure &apos;{0}&apos; has leaping weir width of 0..
        /// </summary>
        public static string DA_ERR_LeapingWeirWidthIsZero {
            get {
                return ResourceManager.GetString("DA_ERR_LeapingWeirWidthIsZero", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;: Structure &apos;{1}&apos; has leaping weir width of 0..
        /// </summary>
        public static string DA_ERR_LeapingWeirWidthIsZeroVD {
            get {
                return ResourceManager.GetString("DA_ERR_LeapingWeirWidthIsZeroVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Structure &apos;{0}&apos; has manhole diameter of 0..
        /// </summary>
        public static string DA_ERR_ManholeDiameterIsZero {
            get {
                return ResourceManager.GetString("DA_ERR_ManholeDiameterIsZero", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;: Structure &apos;{1}&apos; has manhole diameter of 0..
        /// </summary>
        public static string DA_ERR_ManholeDiameterIsZeroVD {
            get {
                return ResourceManager.GetString("DA_ERR_ManholeDiameterIsZeroVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Network data missing. A proper model setup should contain: Node, branch and cross sections..
        /// </summary>
        public static string DA_ERR_NetworkDataMissing {
            get {
                return ResourceManager.GetString("DA_ERR_NetworkDataMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Only fixed time step supported.
        ///Time step data unit: &apos;JS&apos; exchange delta in minutes: &apos;{0}&apos;.
        ///Calculation timestep in seconds: &apos;{1}&apos;.
        ///Database timestep in minutes: &apos;{2}&apos;.
        ///Database \ calculation ratio: &apos;{3}&apos;.
        ///Exchange data per timestep in seconds: &apos;{4}&apos;..
        /// </summary>
        public static string DA_ERR_OnlyFixedTimeStepSupported {
            get {
                return ResourceManager.GetString("DA_ERR_OnlyFixedTimeStepSupported", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Outfile &apos;{0}&apos; has the same name as the hotstart output file..
        /// </summary>
        public static string DA_ERR_OutfileNameEqualHotstartFileName {
            get {
                return ResourceManager.GetString("DA_ERR_OutfileNameEqualHotstartFileName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;: Outfile &apos;{1}&apos; has the same name as the hotstart output file..
        /// </summary>
        public static string DA_ERR_OutfileNameEqualHotstartFileNameVD {
            get {
                return ResourceManager.GetString("DA_ERR_OutfileNameEqualHotstartFileNameVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Output file definition: &apos;{0}&apos; has a: &apos;{1}&apos; output of type: &apos;{2}&apos; with the same name as a output of type: &apos;{3}&apos;..
        /// </summary>
        public static string DA_ERR_OutfileNameReused {
            get {
                return ResourceManager.GetString("DA_ERR_OutfileNameReused", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;Output file definition: &apos;{1}&apos; has a: &apos;{2}&apos; output of type: &apos;{3}&apos; with the same name as a output of type: &apos;{4}&apos;..
        /// </summary>
        public static string DA_ERR_OutfileNameReusedVD {
            get {
                return ResourceManager.GetString("DA_ERR_OutfileNameReusedVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to RR Cross sectional data missing..
        /// </summary>
        public static string DA_ERR_RrDataMissing {
            get {
                return ResourceManager.GetString("DA_ERR_RrDataMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cross sectional data missing on branch &apos;{0}&apos;..
        /// </summary>
        public static string DA_ERR_XsDataMissing {
            get {
                return ResourceManager.GetString("DA_ERR_XsDataMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hyper-Threading technology enabled..
        /// </summary>
        public static string DA_WAR_HyperThreading {
            get {
                return ResourceManager.GetString("DA_WAR_HyperThreading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  Consider disabling to get better performance..
        /// </summary>
        public static string DA_WAR_HyperThreadingHint {
            get {
                return ResourceManager.GetString("DA_WAR_HyperThreadingHint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Structure &apos;{0}&apos; has a leaping weir range with length near 0..
        /// </summary>
        public static string DA_WAR_LeapingWeirLengthTooSmall {
            get {
                return ResourceManager.GetString("DA_WAR_LeapingWeirLengthTooSmall", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;: Structure &apos;{1}&apos; has a leaping weir range with length near 0..
        /// </summary>
        public static string DA_WAR_LeapingWeirLengthTooSmallVD {
            get {
                return ResourceManager.GetString("DA_WAR_LeapingWeirLengthTooSmallVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No observations in DFS. When using Scalepack there is not much point in exchanging data with other programs..
        /// </summary>
        public static string DA_WAR_NoObservations {
            get {
                return ResourceManager.GetString("DA_WAR_NoObservations", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rain information defined on overflow time &apos;{0}&apos; falls outside the simulation period..
        /// </summary>
        public static string DA_WAR_RRTimeOutsideSimulation {
            get {
                return ResourceManager.GetString("DA_WAR_RRTimeOutsideSimulation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;. Rain information defined on overflow time &apos;{1}&apos; falls outside the simulation period..
        /// </summary>
        public static string DA_WAR_RRTimeOutsideSimulationVD {
            get {
                return ResourceManager.GetString("DA_WAR_RRTimeOutsideSimulationVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rain information with overflow time &apos;{0}&apos; falls partly outside the simulation period..
        /// </summary>
        public static string DA_WAR_RRTimePartlyOutsideSimulation {
            get {
                return ResourceManager.GetString("DA_WAR_RRTimePartlyOutsideSimulation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;. Rain information with overflow time &apos;{1}&apos; falls partly outside the simulation period..
        /// </summary>
        public static string DA_WAR_RRTimePartlyOutsideSimulationVD {
            get {
                return ResourceManager.GetString("DA_WAR_RRTimePartlyOutsideSimulationVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to More than one link AD forcing for quantity &apos;{0}&apos; id &apos;{1}&apos;.
        /// </summary>
        public static string EL_ERR_ADForcingDuplicate {
            get {
                return ResourceManager.GetString("EL_ERR_ADForcingDuplicate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No acceptable license available for EcoLab module when Water Quality has been activated.
        ///Check that Water Quality module is selected and that a license is availavle both for Water Quality and ECOLab.
        ///Currently simulation runs without Eco.Lab and Water Quality..
        /// </summary>
        public static string EL_ERR_ECOLabLicenseNotAvail {
            get {
                return ResourceManager.GetString("EL_ERR_ECOLabLicenseNotAvail", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Grid file: &apos;{0}&apos; does not contain definitions through the simulation period..
        /// </summary>
        public static string EL_ERR_GridFileDoesNotCoverSimulationTime {
            get {
                return ResourceManager.GetString("EL_ERR_GridFileDoesNotCoverSimulationTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;: Grid file: &apos;{1}&apos; does not contain definitions through the simulation period..
        /// </summary>
        public static string EL_ERR_GridFileDoesNotCoverSimulationTimeVD {
            get {
                return ResourceManager.GetString("EL_ERR_GridFileDoesNotCoverSimulationTimeVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Grid file: &apos;{0}&apos; is invalid. The dynamic item is missing the geometry definition (X and Y variables)..
        /// </summary>
        public static string EL_ERR_GridFileInvalidSpatialDefinition {
            get {
                return ResourceManager.GetString("EL_ERR_GridFileInvalidSpatialDefinition", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos; Grid file: &apos;{1}&apos; is invalid. The dynamic item is missing the geometry definition (X and Y variables)..
        /// </summary>
        public static string EL_ERR_GridFileInvalidSpatialDefinitionVD {
            get {
                return ResourceManager.GetString("EL_ERR_GridFileInvalidSpatialDefinitionVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Grid file: &apos;{0}&apos; could not be found..
        /// </summary>
        public static string EL_ERR_GridFileNotFound {
            get {
                return ResourceManager.GetString("EL_ERR_GridFileNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos; Grid file: &apos;{1}&apos; could not be found..
        /// </summary>
        public static string EL_ERR_GridFileNotFoundVD {
            get {
                return ResourceManager.GetString("EL_ERR_GridFileNotFoundVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ECOLab model incorrect, EL_TEMPL in not pointing to a proper file. Template file name was: &quot;{0}&quot;. Water Quality module will not be active..
        /// </summary>
        public static string EL_ERR_NoTemplate {
            get {
                return ResourceManager.GetString("EL_ERR_NoTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No template file: &quot;{0}&quot; found. Water Quality module will not be active..
        /// </summary>
        public static string EL_ERR_TemplateNotFound {
            get {
                return ResourceManager.GetString("EL_ERR_TemplateNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No data defined in time series file: &apos;{0}&apos;. At least one data entry must be defined..
        /// </summary>
        public static string EL_ERR_TimeSeriesMissing {
            get {
                return ResourceManager.GetString("EL_ERR_TimeSeriesMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown buildin constant id: &apos;{0}&apos;..
        /// </summary>
        public static string EL_ERR_UnknownBuildinConstantId {
            get {
                return ResourceManager.GetString("EL_ERR_UnknownBuildinConstantId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown buildin forcing id: &apos;{0}&apos; for quantity: &apos;{1}&apos;..
        /// </summary>
        public static string EL_ERR_UnknownBuildinForcingId {
            get {
                return ResourceManager.GetString("EL_ERR_UnknownBuildinForcingId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Msg: &apos;{0}&apos; ID:&apos;{1}&apos; Content:&apos;{2}&apos; Model:&apos;{3}&apos; Version:&apos;{4}&apos; File:&apos;{5}&apos; Line:&apos;{6}&apos;..
        /// </summary>
        public static string EL_MSG {
            get {
                return ResourceManager.GetString("EL_MSG", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No link AD forcing specified for boundary quantity &apos;{0}&apos; id &apos;{1}&apos;.
        /// </summary>
        public static string EL_WAR_ADForcingNotFound {
            get {
                return ResourceManager.GetString("EL_WAR_ADForcingNotFound", resourceCulture);
            }
        }

        public static string EN_ERR_BoundaryNotInNetwork {
            get {
                return ResourceManager.GetString("EN_ERR_BoundaryNotInNetwork", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos; Open boundary &apos;{1}&apos; is not connected to the network..
        /// </summary>
        public static string EN_ERR_BoundaryNotInNetworkVD {
            get {
                return ResourceManager.GetString("EN_ERR_BoundaryNotInNetworkVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Open boundary &apos;{0}&apos; connected to node &apos;{1}&apos; with volume &apos;{2}&apos;. Instead connect open boundary to reach (normal type node as calculation node)..
        /// </summary>
        public static string EN_ERR_CannotAssignOpenBoundaryToNodeWithVolume {
            get {
                return ResourceManager.GetString("EN_ERR_CannotAssignOpenBoundaryToNodeWithVolume", resourceCulture);
            }
        }

        public static string EN_ERR_CannotAssignOpenBoundaryToNodeWithVolumeVD {
            get {
                return ResourceManager.GetString("EN_ERR_CannotAssignOpenBoundaryToNodeWithVolumeVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reach &apos;{0}&apos; is connected to itself..
        /// </summary>
        public static string EN_ERR_CannotConnectReachToItself {
            get {
                return ResourceManager.GetString("EN_ERR_CannotConnectReachToItself", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;. Reach &apos;{1}&apos; is connected to itself..
        /// </summary>
        public static string EN_ERR_CannotConnectReachToItselfVD {
            get {
                return ResourceManager.GetString("EN_ERR_CannotConnectReachToItselfVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to It is not allowed to end a branch at a structure. Add a node of some type (internal is default) between structure &apos;{0}&apos;. and reach &apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_CannotConnectToStructureReachEnd {
            get {
                return ResourceManager.GetString("EN_ERR_CannotConnectToStructureReachEnd", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to If you start a branch at node x ending at structure then you must insert a node -0.05 m away. /nNodes at structures are discarded if connected to both ends of the structure..
        /// </summary>
        public static string EN_ERR_CannotConnectToStructureReachEndHint {
            get {
                return ResourceManager.GetString("EN_ERR_CannotConnectToStructureReachEndHint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to It is not allowed to start a branch at a structure. Add a node of some type (internal is default) between structure &apos;{0}&apos;. and reach &apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_CannotConnectToStructureReachStart {
            get {
                return ResourceManager.GetString("EN_ERR_CannotConnectToStructureReachStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to If you start a branch at node x ending at structure then you must insert a node -0.05 m away. /nNodes at structures are discarded if connected to both ends of the structure..
        /// </summary>
        public static string EN_ERR_CannotConnectToStructureReachStartHint {
            get {
                return ResourceManager.GetString("EN_ERR_CannotConnectToStructureReachStartHint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not find a match between node: &apos;{0}&apos; and any reach..
        /// </summary>
        public static string EN_ERR_CannotFindConnectingReachLocation {
            get {
                return ResourceManager.GetString("EN_ERR_CannotFindConnectingReachLocation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;. Could not find a match between node: &apos;{1}&apos; and any reach..
        /// </summary>
        public static string EN_ERR_CannotFindConnectingReachLocationVD {
            get {
                return ResourceManager.GetString("EN_ERR_CannotFindConnectingReachLocationVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot use HD Demo License in HGP mode. Reaches: &apos;{0}&apos; Max:&apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_CannotUseHDDemoLicenseHGP {
            get {
                return ResourceManager.GetString("EN_ERR_CannotUseHDDemoLicenseHGP", resourceCulture);
            }
        }

        public static string EN_ERR_CannotUseHDDemoLicenseHGPVD {
            get {
                return ResourceManager.GetString("EN_ERR_CannotUseHDDemoLicenseHGPVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot use HD Demo License in MIKE 11 mode. M11 Section count: &apos;{0}&apos; Max:&apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_CannotUseHDDemoLicenseInBND {
            get {
                return ResourceManager.GetString("EN_ERR_CannotUseHDDemoLicenseInBND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;. Cannot use HD Demo License in MIKE 11 mode. M11 Section count: &apos;{1}&apos; Max:&apos;{2}&apos;.
        /// </summary>
        public static string EN_ERR_CannotUseHDDemoLicenseInBNDVD {
            get {
                return ResourceManager.GetString("EN_ERR_CannotUseHDDemoLicenseInBNDVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot use HD Demo license in BND(Q), cross-sections: &apos;{0}&apos; Max:&apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_CannotUseHDDemoLicenseQhBND {
            get {
                return ResourceManager.GetString("EN_ERR_CannotUseHDDemoLicenseQhBND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;. Cannot use HD Demo license in BND(Q), cross-sections: &apos;{1}&apos; Max:&apos;{2}&apos;.
        /// </summary>
        public static string EN_ERR_CannotUseHDDemoLicenseQhBNDVD {
            get {
                return ResourceManager.GetString("EN_ERR_CannotUseHDDemoLicenseQhBNDVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot use HD Demo License. Reaches: &apos;{0}&apos; Max:&apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_CannotUseHDDemoLicenseReaches {
            get {
                return ResourceManager.GetString("EN_ERR_CannotUseHDDemoLicenseReaches", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;. Cannot use HD Demo License. Reaches: &apos;{1}&apos; Max:&apos;{2}&apos;.
        /// </summary>
        public static string EN_ERR_CannotUseHDDemoLicenseReachesVD {
            get {
                return ResourceManager.GetString("EN_ERR_CannotUseHDDemoLicenseReachesVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot use HD Demo License. Structures: &apos;{0}&apos; Max:&apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_CannotUseHDDemoLicenseStr {
            get {
                return ResourceManager.GetString("EN_ERR_CannotUseHDDemoLicenseStr", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;Cannot use HD Demo License. Structures: &apos;{1}&apos; Max:&apos;{2}&apos;.
        /// </summary>
        public static string EN_ERR_CannotUseHDDemoLicenseStrVD {
            get {
                return ResourceManager.GetString("EN_ERR_CannotUseHDDemoLicenseStrVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Catchment quantity: &apos;{0}&apos; not found..
        /// </summary>
        public static string EN_ERR_CatchQuantNotFound {
            get {
                return ResourceManager.GetString("EN_ERR_CatchQuantNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos; Catchment quantity: &apos;{1}&apos; not found..
        /// </summary>
        public static string EN_ERR_CatchQuantNotFoundVD {
            get {
                return ResourceManager.GetString("EN_ERR_CatchQuantNotFoundVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to More than one transformation through boundary: &apos;{0}&apos;.
        /// </summary>
        public static string EN_ERR_CatchSeveralBndComp {
            get {
                return ResourceManager.GetString("EN_ERR_CatchSeveralBndComp", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;. More than one transformation through boundary: &apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_CatchSeveralBndCompVD {
            get {
                return ResourceManager.GetString("EN_ERR_CatchSeveralBndCompVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Couldn&apos;t find Res1D CatchmentDrainageCalculator results file- Set regulation coefficient to 1..
        /// </summary>
        public static string EN_ERR_CouldNotFindRes1DCDResults {
            get {
                return ResourceManager.GetString("EN_ERR_CouldNotFindRes1DCDResults", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos; Couldn&apos;t find Res1D CatchmentDrainageCalculator results file - Set regulation coefficient to 1..
        /// </summary>
        public static string EN_ERR_CouldNotFindRes1DCDResultsVD {
            get {
                return ResourceManager.GetString("EN_ERR_CouldNotFindRes1DCDResultsVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Couldn&apos;t find Res1D results file- Set regulation coefficient to 1..
        /// </summary>
        public static string EN_ERR_CouldNotFindRes1DResults {
            get {
                return ResourceManager.GetString("EN_ERR_CouldNotFindRes1DResults", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos; Couldn&apos;t find Res1D results file - Set regulation coefficient to 1..
        /// </summary>
        public static string EN_ERR_CouldNotFindRes1DResultsVD {
            get {
                return ResourceManager.GetString("EN_ERR_CouldNotFindRes1DResultsVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Surface run off quantity: &apos;{0}&apos; not found..
        /// </summary>
        public static string EN_ERR_DistBndLinkNotFound {
            get {
                return ResourceManager.GetString("EN_ERR_DistBndLinkNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos; Surface run off quantity: &apos;{1}&apos; not found..
        /// </summary>
        public static string EN_ERR_DistBndLinkNotFoundVD {
            get {
                return ResourceManager.GetString("EN_ERR_DistBndLinkNotFoundVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Surface run off span: &apos;{0}&apos; not found..
        /// </summary>
        public static string EN_ERR_DistBndSpanNotFound {
            get {
                return ResourceManager.GetString("EN_ERR_DistBndSpanNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos; Surface run off span: &apos;{1}&apos; not found..
        /// </summary>
        public static string EN_ERR_DistBndSpanNotFoundVD {
            get {
                return ResourceManager.GetString("EN_ERR_DistBndSpanNotFoundVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Downstream XS at: &apos;{0}&apos; too far from Structure location: &apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_DownstreamXSTooFarFromStructureLocation {
            get {
                return ResourceManager.GetString("EN_ERR_DownstreamXSTooFarFromStructureLocation", resourceCulture);
            }
        }

        public static string EN_ERR_DownstreamXSTooFarFromStructureLocationVD {
            get {
                return ResourceManager.GetString("EN_ERR_DownstreamXSTooFarFromStructureLocationVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reach: &apos;{0}&apos; XS at &apos;{1}&apos; Cross-section zero-height point on cross-section=0.
        /// </summary>
        public static string EN_ERR_EngineXSZeroHeight {
            get {
                return ResourceManager.GetString("EN_ERR_EngineXSZeroHeight", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos; Branch: &apos;{1}&apos; XS at &apos;{2}&apos; Cross-section zero-height point on cross-section=0.
        /// </summary>
        public static string EN_ERR_EngineXSZeroHeightVD {
            get {
                return ResourceManager.GetString("EN_ERR_EngineXSZeroHeightVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Network with id &apos;{0}&apos; found multiple tail nodes in pressurized section: &apos;{1}&apos; and &apos;{2}&apos;. Network definition not accepted..
        /// </summary>
        public static string EN_ERR_FoundMultipleTailNodesInPressurizedSection {
            get {
                return ResourceManager.GetString("EN_ERR_FoundMultipleTailNodesInPressurizedSection", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To correct the network definition it is possible to place one of the two nodes of interest at chainage zero..
        /// </summary>
        public static string EN_ERR_FoundMultipleTailNodesInPressurizedSectionHint {
            get {
                return ResourceManager.GetString("EN_ERR_FoundMultipleTailNodesInPressurizedSectionHint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Decoupled HD mismatch node &apos;{0}&apos; dt = &apos;{1}&apos;..
        /// </summary>
        public static string EN_ERR_HDDecoupledGridPointMismatch {
            get {
                return ResourceManager.GetString("EN_ERR_HDDecoupledGridPointMismatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Received decoupled HD output, there seems to be a mismatch between Node count HD: &apos;{0}&apos;=Discharge count HD: &apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_HDDecoupledMismatch {
            get {
                return ResourceManager.GetString("EN_ERR_HDDecoupledMismatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Received decoupled HD output, ID mismatch. Node id: &apos;{0}&apos; expected id: &apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_HDDecoupledNodeIDMismatch {
            get {
                return ResourceManager.GetString("EN_ERR_HDDecoupledNodeIDMismatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Received decoupled HD output, Node ID mismatch ∑: &apos;{0}&apos;.
        /// </summary>
        public static string EN_ERR_HDDecoupledNodeIDMismatches {
            get {
                return ResourceManager.GetString("EN_ERR_HDDecoupledNodeIDMismatches", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Received decoupled HD output, no discharge output was received..
        /// </summary>
        public static string EN_ERR_HDDecoupledNoDischarge {
            get {
                return ResourceManager.GetString("EN_ERR_HDDecoupledNoDischarge", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Received decoupled HD Node id mismatch wasn&apos;t present. Possible HD version mismatch. Polling for: &apos;{0}&apos; Last msg from HD: &apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_HDDecoupledNoNodeMismatch {
            get {
                return ResourceManager.GetString("EN_ERR_HDDecoupledNoNodeMismatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Received decoupled HD Reach id mismatch wasn&apos;t present. Possible HD version mismatch. Polling for: &apos;{0}&apos; Last msg from HD: &apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_HDDecoupledNoReachMismatch {
            get {
                return ResourceManager.GetString("EN_ERR_HDDecoupledNoReachMismatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Decoupled HD mismatch node &apos;{0}&apos; quantity &apos;{1}&apos; expected &apos;{2}&apos;..
        /// </summary>
        public static string EN_ERR_HDDecoupledQuantMismatchNode {
            get {
                return ResourceManager.GetString("EN_ERR_HDDecoupledQuantMismatchNode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Decoupled HD mismatch reach &apos;{0}&apos; quantity &apos;{1}&apos; expected &apos;{2}&apos;..
        /// </summary>
        public static string EN_ERR_HDDecoupledQuantMismatchReach {
            get {
                return ResourceManager.GetString("EN_ERR_HDDecoupledQuantMismatchReach", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Received decoupled HD output, ID mismatch. Reach id: &apos;{0}&apos; expected id: &apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_HDDecoupledReachIDMismatch {
            get {
                return ResourceManager.GetString("EN_ERR_HDDecoupledReachIDMismatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Received decoupled HD output, Reach ID mismatch ∑: &apos;{0}&apos;.
        /// </summary>
        public static string EN_ERR_HDDecoupledReachMismatches {
            get {
                return ResourceManager.GetString("EN_ERR_HDDecoupledReachMismatches", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Channel at location: &apos;{0}&apos;. Bottom level slope with unexpected sign: &apos;{1}&apos;. Model parameters: Bottom slope tolerance=&apos;{2}&apos;. Bed level: &apos;{3}&apos;. Zero flow depth &apos;{4}&apos;..
        /// </summary>
        public static string EN_ERR_KinematicWaveBottomLevelSlopeSign {
            get {
                return ResourceManager.GetString("EN_ERR_KinematicWaveBottomLevelSlopeSign", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Consider manual adjustment of model parameters, or use HD hydrodynamic model instead..
        /// </summary>
        public static string EN_ERR_KinematicWaveBottomLevelSlopeSignHint {
            get {
                return ResourceManager.GetString("EN_ERR_KinematicWaveBottomLevelSlopeSignHint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Channel at location: &apos;{0}&apos;. Conveyance slope with unexpected sign: &apos;{1}&apos;. Model parameters: Conveyance slope tolerance=&apos;{2}&apos;. Bed level: &apos;{3}&apos;. Zero flow depth: &apos;{4}&apos;..
        /// </summary>
        public static string EN_ERR_KinematicWaveConveyanceSlopeSign {
            get {
                return ResourceManager.GetString("EN_ERR_KinematicWaveConveyanceSlopeSign", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Consider manual adjustment of model parameters, or use HD hydrodynamic model instead..
        /// </summary>
        public static string EN_ERR_KinematicWaveConveyanceSlopeSignHint {
            get {
                return ResourceManager.GetString("EN_ERR_KinematicWaveConveyanceSlopeSignHint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trying to create more M11 cross-sections than license allows. Created: &apos;{0}&apos; Max: &apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_LicenseCapacityExceededM11 {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseCapacityExceededM11", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;. Trying to create more M11 cross-sections than license allows. Created: &apos;{1}&apos; Max: &apos;{2}&apos;.
        /// </summary>
        public static string EN_ERR_LicenseCapacityExceededM11VD {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseCapacityExceededM11VD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trying to create more M1D cross-sections than license allows. Created: &apos;{0}&apos; Max: &apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_LicenseCapacityExceededM1D {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseCapacityExceededM1D", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;. Trying to create more M1D cross-sections than license allows. Created: &apos;{1}&apos; Max: &apos;{2}&apos;.
        /// </summary>
        public static string EN_ERR_LicenseCapacityExceededM1DVD {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseCapacityExceededM1DVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trying to create more 1D cross-sections than license allows. Created: &apos;{0}&apos; Max: &apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_LicenseCapacityExceededMU {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseCapacityExceededMU", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trying to use more controlls than license allows. Created: &apos;{0}&apos; Max: &apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_LicenseCapacityExceededMUControl {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseCapacityExceededMUControl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;Trying to use more controlls than license allows. Created: &apos;{1}&apos; Max: &apos;{2}&apos;.
        /// </summary>
        public static string EN_ERR_LicenseCapacityExceededMUControlVD {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseCapacityExceededMUControlVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;. Trying to create more 1D cross-sections than license allows. Created: &apos;{1}&apos; Max: &apos;{2}&apos;.
        /// </summary>
        public static string EN_ERR_LicenseCapacityExceededMUVD {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseCapacityExceededMUVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error checking modules in a license file. Error code:&apos;{0}&apos;.
        /// </summary>
        public static string EN_ERR_LicenseConfirmationError {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseConfirmationError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos; Error checking modules in a license file. Error code:&apos;{1}&apos;.
        /// </summary>
        public static string EN_ERR_LicenseConfirmationErrorVD {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseConfirmationErrorVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error reading license file!.
        /// </summary>
        public static string EN_ERR_LicenseContentError {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseContentError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License dongle error. Note for USB keys: Rehost the license after any time the USB key is moved to a different USB port!.
        /// </summary>
        public static string EN_ERR_LicenseDongleError {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseDongleError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The wrong license-dongle is used!.
        /// </summary>
        public static string EN_ERR_LicenseDongleNumber {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseDongleNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Function calls have failed because the timelimits have expired..
        /// </summary>
        public static string EN_ERR_LicenseExpired {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseExpired", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;. Function calls have failed because the timelimits have expired..
        /// </summary>
        public static string EN_ERR_LicenseExpiredVD {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseExpiredVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License File Error..
        /// </summary>
        public static string EN_ERR_LicenseFileError {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseFileError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License is already in use..
        /// </summary>
        public static string EN_ERR_LicenseInUse {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseInUse", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;. License is already in use..
        /// </summary>
        public static string EN_ERR_LicenseInUseVD {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseInUseVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The license-dll isn&apos;t of the version that works with this program. Date format error in license .
        /// </summary>
        public static string EN_ERR_LicenseInvalidDll {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseInvalidDll", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid Release Number error. Rehost according to manual .
        /// </summary>
        public static string EN_ERR_LicenseInvalidReleaseNumber {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseInvalidReleaseNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid Service Release Number error. Rehost according to manual .
        /// </summary>
        public static string EN_ERR_LicenseInvalidServiceReleaseNumber {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseInvalidServiceReleaseNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Function calls have failed because the limits of the license have been exceeded..
        /// </summary>
        public static string EN_ERR_LicenseLimitsExceeded {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseLimitsExceeded", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos; Function calls have failed because the limits of the license have been exceeded..
        /// </summary>
        public static string EN_ERR_LicenseLimitsExceededVD {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseLimitsExceededVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The license has no access to the requested module..
        /// </summary>
        public static string EN_ERR_LicenseModuleNotFound {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseModuleNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos; The license has no access to the requested module..
        /// </summary>
        public static string EN_ERR_LicenseModuleNotFoundVD {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseModuleNotFoundVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No license file was selected!.
        /// </summary>
        public static string EN_ERR_LicenseNoSelection {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseNoSelection", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error reading license file!.
        /// </summary>
        public static string EN_ERR_LicenseReadError {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseReadError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown license file type error .
        /// </summary>
        public static string EN_ERR_LicenseUnknownType {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseUnknownType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The wrong key-number is used!.
        /// </summary>
        public static string EN_ERR_LicenseWrongKeyNumber {
            get {
                return ResourceManager.GetString("EN_ERR_LicenseWrongKeyNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Network found multiple tail nodes in pressurized section: &apos;{0}&apos; &apos;{1}&apos;. Network definition not accepted..
        /// </summary>
        public static string EN_ERR_MultipleTailNodesInPressurizedSection {
            get {
                return ResourceManager.GetString("EN_ERR_MultipleTailNodesInPressurizedSection", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  Owner &apos;{0}&apos; Network found multiple tail nodes in pressurized section: &apos;{1}&apos; &apos;{2}&apos; Network definition not accepted..
        /// </summary>
        public static string EN_ERR_MultipleTailNodesInPressurizedSectionVD {
            get {
                return ResourceManager.GetString("EN_ERR_MultipleTailNodesInPressurizedSectionVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No discharge output for catchment with id : &apos;{0}&apos; at location: &apos;{1}&apos;. Please check PFS configuration file content. Make sure that connection to catchment is defined..
        /// </summary>
        public static string EN_ERR_NoCatchmentDischarge {
            get {
                return ResourceManager.GetString("EN_ERR_NoCatchmentDischarge", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos;. No discharge output for catchment with id : &apos;{1}&apos; at location: &apos;{2}&apos;..
        /// </summary>
        public static string EN_ERR_NoCatchmentDischargeVD {
            get {
                return ResourceManager.GetString("EN_ERR_NoCatchmentDischargeVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No connecting reaches were found in node: &apos;{0}&apos; during Makenet..
        /// </summary>
        public static string EN_ERR_NoConnectignReachesInNode {
            get {
                return ResourceManager.GetString("EN_ERR_NoConnectignReachesInNode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Owner: &apos;{0}&apos; No connecting reaches were found in node: &apos;{1}&apos; during Makenet..
        /// </summary>
        public static string EN_ERR_NoConnectignReachesInNodeVD {
            get {
                return ResourceManager.GetString("EN_ERR_NoConnectignReachesInNodeVD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No cross-sections in the network..
        /// </summary>
        public static string EN_ERR_NoCrossSection {
            get {
                return ResourceManager.GetString("EN_ERR_NoCrossSection", resourceCulture);
            }
        }
    }
}
