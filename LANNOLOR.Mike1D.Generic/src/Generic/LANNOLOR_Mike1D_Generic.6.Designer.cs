namespace LANNOLOR.Mike1D.Generic {
    public partial class LANNOLOR_Mike1D_Generic {
        
        public static string MU_ERR_NoQHTableForWeirVD {
            get {
                return ResourceManager.GetString("MU_ERR_NoQHTableForWeirVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoSewerNodeUpstreamOfExternalStructure {
            get {
                return ResourceManager.GetString("MU_ERR_NoSewerNodeUpstreamOfExternalStructure", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoSewerNodeUpstreamOfExternalStructureVD {
            get {
                return ResourceManager.GetString("MU_ERR_NoSewerNodeUpstreamOfExternalStructureVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_NotDischargeBoundaryType {
            get {
                return ResourceManager.GetString("MU_ERR_NotDischargeBoundaryType", resourceCulture);
            }
        }
        
        public static string MU_ERR_NotDischargeBoundaryTypeVD {
            get {
                return ResourceManager.GetString("MU_ERR_NotDischargeBoundaryTypeVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoUpstreamNodeIDForWeir {
            get {
                return ResourceManager.GetString("MU_ERR_NoUpstreamNodeIDForWeir", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoUpstreamNodeIDForWeirVD {
            get {
                return ResourceManager.GetString("MU_ERR_NoUpstreamNodeIDForWeirVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoUpstreamNodeInPump {
            get {
                return ResourceManager.GetString("MU_ERR_NoUpstreamNodeInPump", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoUpstreamNodeInPumpVD {
            get {
                return ResourceManager.GetString("MU_ERR_NoUpstreamNodeInPumpVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoXSDefinedOnLink {
            get {
                return ResourceManager.GetString("MU_ERR_NoXSDefinedOnLink", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoXSDefinedOnLinkVD {
            get {
                return ResourceManager.GetString("MU_ERR_NoXSDefinedOnLinkVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_OneDayProfileDataDuplicateEntry {
            get {
                return ResourceManager.GetString("MU_ERR_OneDayProfileDataDuplicateEntry", resourceCulture);
            }
        }
        
        public static string MU_ERR_OneDayProfileDataDuplicateEntryVD {
            get {
                return ResourceManager.GetString("MU_ERR_OneDayProfileDataDuplicateEntryVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_OnlyDynamicWaveSupported {
            get {
                return ResourceManager.GetString("MU_ERR_OnlyDynamicWaveSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_OnlyInflowTypeForSource {
            get {
                return ResourceManager.GetString("MU_ERR_OnlyInflowTypeForSource", resourceCulture);
            }
        }
        
        public static string MU_ERR_OnlyInflowTypeForSourceVD {
            get {
                return ResourceManager.GetString("MU_ERR_OnlyInflowTypeForSourceVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_OnlyOneTargetPerSource {
            get {
                return ResourceManager.GetString("MU_ERR_OnlyOneTargetPerSource", resourceCulture);
            }
        }
        
        public static string MU_ERR_OnlyOneTargetPerSourceVD {
            get {
                return ResourceManager.GetString("MU_ERR_OnlyOneTargetPerSourceVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_OnlyXZClosedInOrifice {
            get {
                return ResourceManager.GetString("MU_ERR_OnlyXZClosedInOrifice", resourceCulture);
            }
        }
        
        public static string MU_ERR_OnlyXZClosedInOrificeVD {
            get {
                return ResourceManager.GetString("MU_ERR_OnlyXZClosedInOrificeVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_OpenSourceBoundaryOnNonOutlet {
            get {
                return ResourceManager.GetString("MU_ERR_OpenSourceBoundaryOnNonOutlet", resourceCulture);
            }
        }
        
        public static string MU_ERR_OpenSourceBoundaryOnNonOutletVD {
            get {
                return ResourceManager.GetString("MU_ERR_OpenSourceBoundaryOnNonOutletVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_OpenXSReversed {
            get {
                return ResourceManager.GetString("MU_ERR_OpenXSReversed", resourceCulture);
            }
        }
        
        public static string MU_ERR_OpenXSReversedVD {
            get {
                return ResourceManager.GetString("MU_ERR_OpenXSReversedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_OptionNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_OptionNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_OrificeGateButNonGateControl {
            get {
                return ResourceManager.GetString("MU_ERR_OrificeGateButNonGateControl", resourceCulture);
            }
        }
        
        public static string MU_ERR_OrificeGateButNonGateControlVD {
            get {
                return ResourceManager.GetString("MU_ERR_OrificeGateButNonGateControlVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_OrificeNoUpstreamNodeID {
            get {
                return ResourceManager.GetString("MU_ERR_OrificeNoUpstreamNodeID", resourceCulture);
            }
        }
        
        public static string MU_ERR_OrificeNoUpstreamNodeIDVD {
            get {
                return ResourceManager.GetString("MU_ERR_OrificeNoUpstreamNodeIDVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_OrificeWeirButNonWeirControl {
            get {
                return ResourceManager.GetString("MU_ERR_OrificeWeirButNonWeirControl", resourceCulture);
            }
        }
        
        public static string MU_ERR_OrificeWeirButNonWeirControlVD {
            get {
                return ResourceManager.GetString("MU_ERR_OrificeWeirButNonWeirControlVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_PeriodicPatternNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_PeriodicPatternNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_PeriodicPatternNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_PeriodicPatternNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_PointSourceMissingLocation {
            get {
                return ResourceManager.GetString("MU_ERR_PointSourceMissingLocation", resourceCulture);
            }
        }
        
        public static string MU_ERR_PointSourceMissingLocationVD {
            get {
                return ResourceManager.GetString("MU_ERR_PointSourceMissingLocationVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_PointSourceMissingNodeID {
            get {
                return ResourceManager.GetString("MU_ERR_PointSourceMissingNodeID", resourceCulture);
            }
        }
        
        public static string MU_ERR_PointSourceMissingNodeIDVD {
            get {
                return ResourceManager.GetString("MU_ERR_PointSourceMissingNodeIDVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_PorosityOutOfRange {
            get {
                return ResourceManager.GetString("MU_ERR_PorosityOutOfRange", resourceCulture);
            }
        }
        
        public static string MU_ERR_PorosityOutOfRangeVD {
            get {
                return ResourceManager.GetString("MU_ERR_PorosityOutOfRangeVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ProjNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_ProjNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_ProjNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_ProjNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_PumpButNonPumpControl {
            get {
                return ResourceManager.GetString("MU_ERR_PumpButNonPumpControl", resourceCulture);
            }
        }
        
        public static string MU_ERR_PumpButNonPumpControlVD {
            get {
                return ResourceManager.GetString("MU_ERR_PumpButNonPumpControlVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_PumpNoDownstreamNodeID {
            get {
                return ResourceManager.GetString("MU_ERR_PumpNoDownstreamNodeID", resourceCulture);
            }
        }
        
        public static string MU_ERR_PumpNoDownstreamNodeIDVD {
            get {
                return ResourceManager.GetString("MU_ERR_PumpNoDownstreamNodeIDVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_PumpNoUpstreamNodeID {
            get {
                return ResourceManager.GetString("MU_ERR_PumpNoUpstreamNodeID", resourceCulture);
            }
        }
        
        public static string MU_ERR_PumpNoUpstreamNodeIDVD {
            get {
                return ResourceManager.GetString("MU_ERR_PumpNoUpstreamNodeIDVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_PumpWithoutId {
            get {
                return ResourceManager.GetString("MU_ERR_PumpWithoutId", resourceCulture);
            }
        }
        
        public static string MU_ERR_QdHPumpNotExternal {
            get {
                return ResourceManager.GetString("MU_ERR_QdHPumpNotExternal", resourceCulture);
            }
        }
        
        public static string MU_ERR_QdHPumpNotExternalVD {
            get {
                return ResourceManager.GetString("MU_ERR_QdHPumpNotExternalVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_QHRelationNotSpecified {
            get {
                return ResourceManager.GetString("MU_ERR_QHRelationNotSpecified", resourceCulture);
            }
        }
        
        public static string MU_ERR_QHRelationNotSpecifiedVD {
            get {
                return ResourceManager.GetString("MU_ERR_QHRelationNotSpecifiedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_QHWeirNotInternalVD {
            get {
                return ResourceManager.GetString("MU_ERR_QHWeirNotInternalVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_RDIParNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_RDIParNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_RDIParNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_RDIParNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_RDIParSetNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_RDIParSetNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_RDIParSetNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_RDIParSetNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ReachWithoutID {
            get {
                return ResourceManager.GetString("MU_ERR_ReachWithoutID", resourceCulture);
            }
        }
        
        public static string MU_ERR_RRCDResultFilenameMissing {
            get {
                return ResourceManager.GetString("MU_ERR_RRCDResultFilenameMissing", resourceCulture);
            }
        }
        
        public static string MU_ERR_RRResultFileExists {
            get {
                return ResourceManager.GetString("MU_ERR_RRResultFileExists", resourceCulture);
            }
        }
        
        public static string MU_ERR_RRResultFileExistsHint {
            get {
                return ResourceManager.GetString("MU_ERR_RRResultFileExistsHint", resourceCulture);
            }
        }
        
        public static string MU_ERR_RRResultFileExistsVD {
            get {
                return ResourceManager.GetString("MU_ERR_RRResultFileExistsVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_RRResultFileNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_RRResultFileNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_RRResultFileNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_RRResultFileNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_RTCNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_RTCNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_RunoffFollowedByNetworkCalcNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_RunoffFollowedByNetworkCalcNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_SensorNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_SensorNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_SensorNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_SensorNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_SensorNotUnique {
            get {
                return ResourceManager.GetString("MU_ERR_SensorNotUnique", resourceCulture);
            }
        }
        
        public static string MU_ERR_SensorNotUniqueVD {
            get {
                return ResourceManager.GetString("MU_ERR_SensorNotUniqueVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_SensorOnStructureNotUnique {
            get {
                return ResourceManager.GetString("MU_ERR_SensorOnStructureNotUnique", resourceCulture);
            }
        }
        
        public static string MU_ERR_SensorOnStructureNotUniqueVD {
            get {
                return ResourceManager.GetString("MU_ERR_SensorOnStructureNotUniqueVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ShortReachWithMultipleDigipoints {
            get {
                return ResourceManager.GetString("MU_ERR_ShortReachWithMultipleDigipoints", resourceCulture);
            }
        }
        
        public static string MU_ERR_ShortReachWithMultipleDigipointsVD {
            get {
                return ResourceManager.GetString("MU_ERR_ShortReachWithMultipleDigipointsVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_SRQNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_SRQNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_STNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_STNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_StorageNodesNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_StorageNodesNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_StorageNodesNotSupportedVD {
            get {
                return ResourceManager.GetString("MU_ERR_StorageNodesNotSupportedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_StormwaterInletHasNoDQRelation {
            get {
                return ResourceManager.GetString("MU_ERR_StormwaterInletHasNoDQRelation", resourceCulture);
            }
        }
        
        public static string MU_ERR_StormwaterInletHasNoDQRelationVD {
            get {
                return ResourceManager.GetString("MU_ERR_StormwaterInletHasNoDQRelationVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_StormwaterInletHasNoQQRelations {
            get {
                return ResourceManager.GetString("MU_ERR_StormwaterInletHasNoQQRelations", resourceCulture);
            }
        }
        
        public static string MU_ERR_StormwaterInletHasNoQQRelationsVD {
            get {
                return ResourceManager.GetString("MU_ERR_StormwaterInletHasNoQQRelationsVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_StormwaterInletNoDownstreamNodeID {
            get {
                return ResourceManager.GetString("MU_ERR_StormwaterInletNoDownstreamNodeID", resourceCulture);
            }
        }
        
        public static string MU_ERR_StormwaterInletNoDownstreamNodeIDVD {
            get {
                return ResourceManager.GetString("MU_ERR_StormwaterInletNoDownstreamNodeIDVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_StormwaterInletNoUpstreamNodeID {
            get {
                return ResourceManager.GetString("MU_ERR_StormwaterInletNoUpstreamNodeID", resourceCulture);
            }
        }
        
        public static string MU_ERR_StormwaterInletNoUpstreamNodeIDVD {
            get {
                return ResourceManager.GetString("MU_ERR_StormwaterInletNoUpstreamNodeIDVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_StormwaterInletWithoutId {
            get {
                return ResourceManager.GetString("MU_ERR_StormwaterInletWithoutId", resourceCulture);
            }
        }
        
        public static string MU_ERR_StructureControlNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_StructureControlNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_StructureControlNotSupportedVD {
            get {
                return ResourceManager.GetString("MU_ERR_StructureControlNotSupportedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_SurfaceAreaOfBasinMustBePositive {
            get {
                return ResourceManager.GetString("MU_ERR_SurfaceAreaOfBasinMustBePositive", resourceCulture);
            }
        }
        
        public static string MU_ERR_SurfaceAreaOfBasinMustBePositiveVD {
            get {
                return ResourceManager.GetString("MU_ERR_SurfaceAreaOfBasinMustBePositiveVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_SurRunCatchNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_SurRunCatchNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_SurRunCatchNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_SurRunCatchNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_UHMModelCurveNumberNotIntegral {
            get {
                return ResourceManager.GetString("MU_ERR_UHMModelCurveNumberNotIntegral", resourceCulture);
            }
        }
        
        public static string MU_ERR_UHMModelCurveNumberNotIntegralVD {
            get {
                return ResourceManager.GetString("MU_ERR_UHMModelCurveNumberNotIntegralVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnableToFindMouseHDSection {
            get {
                return ResourceManager.GetString("MU_ERR_UnableToFindMouseHDSection", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnableToFindMouseRunoffSection {
            get {
                return ResourceManager.GetString("MU_ERR_UnableToFindMouseRunoffSection", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnableToFindRRType {
            get {
                return ResourceManager.GetString("MU_ERR_UnableToFindRRType", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnableToFindTimeStepControlSection {
            get {
                return ResourceManager.GetString("MU_ERR_UnableToFindTimeStepControlSection", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnableToSeResistanceForReach {
            get {
                return ResourceManager.GetString("MU_ERR_UnableToSeResistanceForReach", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnableToSeResistanceForReachVD {
            get {
                return ResourceManager.GetString("MU_ERR_UnableToSeResistanceForReachVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnknownDeviceType {
            get {
                return ResourceManager.GetString("MU_ERR_UnknownDeviceType", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnknownDeviceTypeVD {
            get {
                return ResourceManager.GetString("MU_ERR_UnknownDeviceTypeVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnknownExtension {
            get {
                return ResourceManager.GetString("MU_ERR_UnknownExtension", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnknownExtensionVD {
            get {
                return ResourceManager.GetString("MU_ERR_UnknownExtensionVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnknownFrictionType {
            get {
                return ResourceManager.GetString("MU_ERR_UnknownFrictionType", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnknownFrictionTypeVD {
            get {
                return ResourceManager.GetString("MU_ERR_UnknownFrictionTypeVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnknownInfiltrationType {
            get {
                return ResourceManager.GetString("MU_ERR_UnknownInfiltrationType", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnknownInfiltrationTypeVD {
            get {
                return ResourceManager.GetString("MU_ERR_UnknownInfiltrationTypeVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnknownLicenseError {
            get {
                return ResourceManager.GetString("MU_ERR_UnknownLicenseError", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnknownRRExtensionInBndItem {
            get {
                return ResourceManager.GetString("MU_ERR_UnknownRRExtensionInBndItem", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnknownRRExtensionInBndItemVD {
            get {
                return ResourceManager.GetString("MU_ERR_UnknownRRExtensionInBndItemVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnknownRRModelNumber {
            get {
                return ResourceManager.GetString("MU_ERR_UnknownRRModelNumber", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnknownRRModelNumberVD {
            get {
                return ResourceManager.GetString("MU_ERR_UnknownRRModelNumberVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnknownRRModelType {
            get {
                return ResourceManager.GetString("MU_ERR_UnknownRRModelType", resourceCulture);
            }
        }
        
        public static string MU_ERR_UnknownRRModelTypeVD {
            get {
                return ResourceManager.GetString("MU_ERR_UnknownRRModelTypeVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_UserSpecifiedResultsNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_UserSpecifiedResultsNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_ValveButNonValveControl {
            get {
                return ResourceManager.GetString("MU_ERR_ValveButNonValveControl", resourceCulture);
            }
        }
        
        public static string MU_ERR_ValveButNonValveControlVD {
            get {
                return ResourceManager.GetString("MU_ERR_ValveButNonValveControlVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ValveWithoutId {
            get {
                return ResourceManager.GetString("MU_ERR_ValveWithoutId", resourceCulture);
            }
        }
        
        public static string MU_ERR_ValveWithoutRatingCurve {
            get {
                return ResourceManager.GetString("MU_ERR_ValveWithoutRatingCurve", resourceCulture);
            }
        }
        
        public static string MU_ERR_ValveWithoutRatingCurveVD {
            get {
                return ResourceManager.GetString("MU_ERR_ValveWithoutRatingCurveVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_WaterLevelBndWithLoadItem {
            get {
                return ResourceManager.GetString("MU_ERR_WaterLevelBndWithLoadItem", resourceCulture);
            }
        }
        
        public static string MU_ERR_WaterLevelBndWithLoadItemVD {
            get {
                return ResourceManager.GetString("MU_ERR_WaterLevelBndWithLoadItemVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_WeirButNonWeirControl {
            get {
                return ResourceManager.GetString("MU_ERR_WeirButNonWeirControl", resourceCulture);
            }
        }
        
        public static string MU_ERR_WeirButNonWeirControlVD {
            get {
                return ResourceManager.GetString("MU_ERR_WeirButNonWeirControlVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_WeirCrestTypeNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_WeirCrestTypeNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_WeirCrestTypeNotSupportedVD {
            get {
                return ResourceManager.GetString("MU_ERR_WeirCrestTypeNotSupportedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_WeirHasNoRatingCurve {
            get {
                return ResourceManager.GetString("MU_ERR_WeirHasNoRatingCurve", resourceCulture);
            }
        }
        
        public static string MU_ERR_WeirHasNoRatingCurveVD {
            get {
                return ResourceManager.GetString("MU_ERR_WeirHasNoRatingCurveVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_WeirLossCoefficientNotFoundInNode {
            get {
                return ResourceManager.GetString("MU_ERR_WeirLossCoefficientNotFoundInNode", resourceCulture);
            }
        }
        
        public static string MU_ERR_WeirLossCoefficientNotFoundInNodeVD {
            get {
                return ResourceManager.GetString("MU_ERR_WeirLossCoefficientNotFoundInNodeVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_WeirTypeNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_WeirTypeNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_WeirTypeNotSupportedVD {
            get {
                return ResourceManager.GetString("MU_ERR_WeirTypeNotSupportedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_WeirWithoutID {
            get {
                return ResourceManager.GetString("MU_ERR_WeirWithoutID", resourceCulture);
            }
        }
        
        public static string MU_ERR_WidthOfHWXSMustBePositive {
            get {
                return ResourceManager.GetString("MU_ERR_WidthOfHWXSMustBePositive", resourceCulture);
            }
        }
        
        public static string MU_ERR_WidthOfHWXSMustBePositiveVD {
            get {
                return ResourceManager.GetString("MU_ERR_WidthOfHWXSMustBePositiveVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_WQNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_WQNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_XSDuplicateID {
            get {
                return ResourceManager.GetString("MU_ERR_XSDuplicateID", resourceCulture);
            }
        }
        
        public static string MU_ERR_XSDuplicateIDVD {
            get {
                return ResourceManager.GetString("MU_ERR_XSDuplicateIDVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_XSMinLEXSMax {
            get {
                return ResourceManager.GetString("MU_ERR_XSMinLEXSMax", resourceCulture);
            }
        }
        
        public static string MU_ERR_XSMinLEXSMaxVD {
            get {
                return ResourceManager.GetString("MU_ERR_XSMinLEXSMaxVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_XSTypeNotImplemented {
            get {
                return ResourceManager.GetString("MU_ERR_XSTypeNotImplemented", resourceCulture);
            }
        }
        
        public static string MU_ERR_XSTypeNotImplementedVD {
            get {
                return ResourceManager.GetString("MU_ERR_XSTypeNotImplementedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_XSWithoutID {
            get {
                return ResourceManager.GetString("MU_ERR_XSWithoutID", resourceCulture);
            }
        }
        
        public static string MU_ERR_XSWithoutMaterialID {
            get {
                return ResourceManager.GetString("MU_ERR_XSWithoutMaterialID", resourceCulture);
            }
        }
        
        public static string MU_ERR_XSWithoutMaterialIDVD {
            get {
                return ResourceManager.GetString("MU_ERR_XSWithoutMaterialIDVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_XSZeroDiameter {
            get {
                return ResourceManager.GetString("MU_ERR_XSZeroDiameter", resourceCulture);
            }
        }
        
        public static string MU_ERR_XSZeroDiameterVD {
            get {
                return ResourceManager.GetString("MU_ERR_XSZeroDiameterVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_XSZeroHeight {
            get {
                return ResourceManager.GetString("MU_ERR_XSZeroHeight", resourceCulture);
            }
        }
        
        public static string MU_ERR_XSZeroHeightVD {
            get {
                return ResourceManager.GetString("MU_ERR_XSZeroHeightVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_XSZeroWidth {
            get {
                return ResourceManager.GetString("MU_ERR_XSZeroWidth", resourceCulture);
            }
        }
        
        public static string MU_ERR_XSZeroWidthVD {
            get {
                return ResourceManager.GetString("MU_ERR_XSZeroWidthVD", resourceCulture);
            }
        }
        
        public static string MU_ERROR_EndNodeNotFound {
            get {
                return ResourceManager.GetString("MU_ERROR_EndNodeNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERROR_EndNodeNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERROR_EndNodeNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERROR_StartNodeNotFound {
            get {
                return ResourceManager.GetString("MU_ERROR_StartNodeNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERROR_StartNodeNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERROR_StartNodeNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_INF_ScenarioId {
            get {
                return ResourceManager.GetString("MU_INF_ScenarioId", resourceCulture);
            }
        }
        
        public static string MU_INF_SimulationId {
            get {
                return ResourceManager.GetString("MU_INF_SimulationId", resourceCulture);
            }
        }
        
        public static string MU_LSEFileDoesNotExist {
            get {
                return ResourceManager.GetString("MU_LSEFileDoesNotExist", resourceCulture);
            }
        }
        
        public static string MU_LSEFileDoesNotExistVD {
            get {
                return ResourceManager.GetString("MU_LSEFileDoesNotExistVD", resourceCulture);
            }
        }
        
        public static string MU_LSEFileExistsButCannotBeRead {
            get {
                return ResourceManager.GetString("MU_LSEFileExistsButCannotBeRead", resourceCulture);
            }
        }
        
        public static string MU_LSEFileExistsButCannotBeReadVD {
            get {
                return ResourceManager.GetString("MU_LSEFileExistsButCannotBeReadVD", resourceCulture);
            }
        }
        
        public static string MU_PipeDesignUSUnitsNotSupported {
            get {
                return ResourceManager.GetString("MU_PipeDesignUSUnitsNotSupported", resourceCulture);
            }
        }
        
        public static string MU_PipeDesignUSUnitsNotSupportedVD {
            get {
                return ResourceManager.GetString("MU_PipeDesignUSUnitsNotSupportedVD", resourceCulture);
            }
        }
        
        public static string MU_UnableToReadADPFile {
            get {
                return ResourceManager.GetString("MU_UnableToReadADPFile", resourceCulture);
            }
        }
        
        public static string MU_UnableToReadADPFileVD {
            get {
                return ResourceManager.GetString("MU_UnableToReadADPFileVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_ADHotWithoutHDHot {
            get {
                return ResourceManager.GetString("MU_WAR_ADHotWithoutHDHot", resourceCulture);
            }
        }
    }
}
