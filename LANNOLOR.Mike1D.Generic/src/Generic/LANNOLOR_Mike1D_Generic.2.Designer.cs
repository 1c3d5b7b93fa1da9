namespace LANNOLOR.Mike1D.Generic {
    public partial class LANNOLOR_Mike1D_Generic {
        
        public static string BR_WAR_HeatBalanceBoundaryNotSupported {
            get {
                return ResourceManager.GetString("BR_WAR_HeatBalanceBoundaryNotSupported", resourceCulture);
            }
        }

        public static string BR_WAR_HeatBalanceBoundaryNotSupportedVD {
            get {
                return ResourceManager.GetString("BR_WAR_HeatBalanceBoundaryNotSupportedVD", resourceCulture);
            }
        }

        public static string BR_WAR_HeatBalanceGlobalBoundaryNotSupported {
            get {
                return ResourceManager.GetString("BR_WAR_HeatBalanceGlobalBoundaryNotSupported", resourceCulture);
            }
        }

        public static string BR_WAR_HeatBalanceGlobalBoundaryNotSupportedVD {
            get {
                return ResourceManager.GetString("BR_WAR_HeatBalanceGlobalBoundaryNotSupportedVD", resourceCulture);
            }
        }

        public static string BR_WAR_LinkChannelAddStorageClosedBnd {
            get {
                return ResourceManager.GetString("BR_WAR_LinkChannelAddStorageClosedBnd", resourceCulture);
            }
        }

        public static string BR_WAR_LinkChannelAddStorageClosedBndVD {
            get {
                return ResourceManager.GetString("BR_WAR_LinkChannelAddStorageClosedBndVD", resourceCulture);
            }
        }

        public static string BR_WAR_LinkChannelNameAlsoSTID {
            get {
                return ResourceManager.GetString("BR_WAR_LinkChannelNameAlsoSTID", resourceCulture);
            }
        }

        public static string BR_WAR_LinkChannelNameAlsoSTIDVD {
            get {
                return ResourceManager.GetString("BR_WAR_LinkChannelNameAlsoSTIDVD", resourceCulture);
            }
        }

        public static string BR_WAR_M1DAParNotSet {
            get {
                return ResourceManager.GetString("BR_WAR_M1DAParNotSet", resourceCulture);
            }
        }

        public static string BR_WAR_M1DAParNotSetVD {
            get {
                return ResourceManager.GetString("BR_WAR_M1DAParNotSetVD", resourceCulture);
            }
        }

        public static string BR_WAR_MaxAllowedInMisnamedReach {
            get {
                return ResourceManager.GetString("BR_WAR_MaxAllowedInMisnamedReach", resourceCulture);
            }
        }

        public static string BR_WAR_MaxAllowedInMisnamedReachVD {
            get {
                return ResourceManager.GetString("BR_WAR_MaxAllowedInMisnamedReachVD", resourceCulture);
            }
        }

        public static string BR_WAR_MinAllowedInMisnamedReach {
            get {
                return ResourceManager.GetString("BR_WAR_MinAllowedInMisnamedReach", resourceCulture);
            }
        }

        public static string BR_WAR_MinAllowedInMisnamedReachVD {
            get {
                return ResourceManager.GetString("BR_WAR_MinAllowedInMisnamedReachVD", resourceCulture);
            }
        }

        public static string BR_WAR_NoCatchmentSectionFound {
            get {
                return ResourceManager.GetString("BR_WAR_NoCatchmentSectionFound", resourceCulture);
            }
        }

        public static string BR_WAR_NoInflowsInGlobalEvapBoundary {
            get {
                return ResourceManager.GetString("BR_WAR_NoInflowsInGlobalEvapBoundary", resourceCulture);
            }
        }

        public static string BR_WAR_NoInflowsInGlobalEvapBoundaryVD {
            get {
                return ResourceManager.GetString("BR_WAR_NoInflowsInGlobalEvapBoundaryVD", resourceCulture);
            }
        }

        public static string BR_WAR_NoInflowsInGlobalRRBoundary {
            get {
                return ResourceManager.GetString("BR_WAR_NoInflowsInGlobalRRBoundary", resourceCulture);
            }
        }

        public static string BR_WAR_NoInflowsInGlobalRRBoundaryVD {
            get {
                return ResourceManager.GetString("BR_WAR_NoInflowsInGlobalRRBoundaryVD", resourceCulture);
            }
        }

        public static string BR_WAR_NoResultFileName {
            get {
                return ResourceManager.GetString("BR_WAR_NoResultFileName", resourceCulture);
            }
        }

        public static string BR_WAR_NoRoutingReaches {
            get {
                return ResourceManager.GetString("BR_WAR_NoRoutingReaches", resourceCulture);
            }
        }

        public static string BR_WAR_OldXns11File {
            get {
                return ResourceManager.GetString("BR_WAR_OldXns11File", resourceCulture);
            }
        }

        public static string BR_WAR_PRFDuplicateItem {
            get {
                return ResourceManager.GetString("BR_WAR_PRFDuplicateItem", resourceCulture);
            }
        }

        public static string BR_WAR_PRFDuplicateItemVD {
            get {
                return ResourceManager.GetString("BR_WAR_PRFDuplicateItemVD", resourceCulture);
            }
        }

        public static string BR_WAR_ReservoirVolumeFirstNotZero {
            get {
                return ResourceManager.GetString("BR_WAR_ReservoirVolumeFirstNotZero", resourceCulture);
            }
        }

        public static string BR_WAR_ResistanceBoundaryNotSupported {
            get {
                return ResourceManager.GetString("BR_WAR_ResistanceBoundaryNotSupported", resourceCulture);
            }
        }

        public static string BR_WAR_ResistanceBoundaryNotSupportedVD {
            get {
                return ResourceManager.GetString("BR_WAR_ResistanceBoundaryNotSupportedVD", resourceCulture);
            }
        }

        public static string BR_WAR_ResistDuplicateLocation {
            get {
                return ResourceManager.GetString("BR_WAR_ResistDuplicateLocation", resourceCulture);
            }
        }

        public static string BR_WAR_ResistDuplicateLocationHint {
            get {
                return ResourceManager.GetString("BR_WAR_ResistDuplicateLocationHint", resourceCulture);
            }
        }

        public static string BR_WAR_ResistDuplicateLocationVD {
            get {
                return ResourceManager.GetString("BR_WAR_ResistDuplicateLocationVD", resourceCulture);
            }
        }

        public static string BR_WAR_RoutingElementWithNoReach {
            get {
                return ResourceManager.GetString("BR_WAR_RoutingElementWithNoReach", resourceCulture);
            }
        }

        public static string BR_WAR_RoutingElementWithNoReachVD {
            get {
                return ResourceManager.GetString("BR_WAR_RoutingElementWithNoReachVD", resourceCulture);
            }
        }

        public static string BR_WAR_RoutingMethodMuskingumCunge {
            get {
                return ResourceManager.GetString("BR_WAR_RoutingMethodMuskingumCunge", resourceCulture);
            }
        }

        public static string BR_WAR_RoutingMethodMuskingumCungeElevation {
            get {
                return ResourceManager.GetString("BR_WAR_RoutingMethodMuskingumCungeElevation", resourceCulture);
            }
        }

        public static string BR_WAR_RoutingMethodMuskingumCungeElevationVD {
            get {
                return ResourceManager.GetString("BR_WAR_RoutingMethodMuskingumCungeElevationVD", resourceCulture);
            }
        }

        public static string BR_WAR_RoutingMethodMuskingumCungeVD {
            get {
                return ResourceManager.GetString("BR_WAR_RoutingMethodMuskingumCungeVD", resourceCulture);
            }
        }

        public static string BR_WAR_RRHotstartFileNameChanged {
            get {
                return ResourceManager.GetString("BR_WAR_RRHotstartFileNameChanged", resourceCulture);
            }
        }

        public static string BR_WAR_RunningInHDDemoMode {
            get {
                return ResourceManager.GetString("BR_WAR_RunningInHDDemoMode", resourceCulture);
            }
        }

        public static string BR_WAR_RunningInRRDemoMode {
            get {
                return ResourceManager.GetString("BR_WAR_RunningInRRDemoMode", resourceCulture);
            }
        }
        
        public static string BR_WAR_SkippedStaticItem {
            get {
                return ResourceManager.GetString("BR_WAR_SkippedStaticItem", resourceCulture);
            }
        }

        public static string BR_WAR_SkippedStaticItemVD {
            get {
                return ResourceManager.GetString("BR_WAR_SkippedStaticItemVD", resourceCulture);
            }
        }

        public static string BR_WAR_ST11Enabled {
            get {
                return ResourceManager.GetString("BR_WAR_ST11Enabled", resourceCulture);
            }
        }

        public static string BR_WAR_ST11EnabledHint {
            get {
                return ResourceManager.GetString("BR_WAR_ST11EnabledHint", resourceCulture);
            }
        }

        public static string BR_WAR_StartChainageNotDigiPoint {
            get {
                return ResourceManager.GetString("BR_WAR_StartChainageNotDigiPoint", resourceCulture);
            }
        }

        public static string BR_WAR_StartChainageNotDigiPointVD {
            get {
                return ResourceManager.GetString("BR_WAR_StartChainageNotDigiPointVD", resourceCulture);
            }
        }

        public static string BR_WAR_StructureRenamed {
            get {
                return ResourceManager.GetString("BR_WAR_StructureRenamed", resourceCulture);
            }
        }

        public static string BR_WAR_StructureRenamedVD {
            get {
                return ResourceManager.GetString("BR_WAR_StructureRenamedVD", resourceCulture);
            }
        }

        public static string BR_WAR_TimeStepControlNotSupported {
            get {
                return ResourceManager.GetString("BR_WAR_TimeStepControlNotSupported", resourceCulture);
            }
        }

        public static string BR_WAR_TimeStepControlNotSupportedVD {
            get {
                return ResourceManager.GetString("BR_WAR_TimeStepControlNotSupportedVD", resourceCulture);
            }
        }

        public static string BR_WAR_UnableToFindHDSimulationSection {
            get {
                return ResourceManager.GetString("BR_WAR_UnableToFindHDSimulationSection", resourceCulture);
            }
        }

        public static string BR_WAR_UnableToReadIniFile {
            get {
                return ResourceManager.GetString("BR_WAR_UnableToReadIniFile", resourceCulture);
            }
        }

        public static string BR_WAR_UnableToReadIniFileVD {
            get {
                return ResourceManager.GetString("BR_WAR_UnableToReadIniFileVD", resourceCulture);
            }
        }

        public static string BR_WAR_UserDefinedMarkerMissingMarkTitles {
            get {
                return ResourceManager.GetString("BR_WAR_UserDefinedMarkerMissingMarkTitles", resourceCulture);
            }
        }

        public static string BR_WAR_UserMarkerInAsciiOutputIgnored {
            get {
                return ResourceManager.GetString("BR_WAR_UserMarkerInAsciiOutputIgnored", resourceCulture);
            }
        }

        public static string BR_WAR_XSHasRelativeResistanceWithGroundWaterLeakage {
            get {
                return ResourceManager.GetString("BR_WAR_XSHasRelativeResistanceWithGroundWaterLeakage", resourceCulture);
            }
        }

        public static string BR_WAR_XSHasRelativeResistanceWithGroundWaterLeakageVD {
            get {
                return ResourceManager.GetString("BR_WAR_XSHasRelativeResistanceWithGroundWaterLeakageVD", resourceCulture);
            }
        }

        public static string BR_WAR_ZoneLevelOnlyOne {
            get {
                return ResourceManager.GetString("BR_WAR_ZoneLevelOnlyOne", resourceCulture);
            }
        }

        public static string BR_WAR_ZoneLevelOnlyOneVD {
            get {
                return ResourceManager.GetString("BR_WAR_ZoneLevelOnlyOneVD", resourceCulture);
            }
        }

        public static string CO_ERR_LongTermStatisticsNotSupported {
            get {
                return ResourceManager.GetString("CO_ERR_LongTermStatisticsNotSupported", resourceCulture);
            }
        }

        public static string CO_ERR_Mike1DDataNotCreated {
            get {
                return ResourceManager.GetString("CO_ERR_Mike1DDataNotCreated", resourceCulture);
            }
        }

        public static string CO_ERR_NoMike1DDataCreated {
            get {
                return ResourceManager.GetString("CO_ERR_NoMike1DDataCreated", resourceCulture);
            }
        }

        public static string CO_WAR_NoDefaultHDResultSpec {
            get {
                return ResourceManager.GetString("CO_WAR_NoDefaultHDResultSpec", resourceCulture);
            }
        }

        public static string CO_WAR_NoDefaultRRResultSpec {
            get {
                return ResourceManager.GetString("CO_WAR_NoDefaultRRResultSpec", resourceCulture);
            }
        }

        public static string CO_WAR_NoHDResultSpecification {
            get {
                return ResourceManager.GetString("CO_WAR_NoHDResultSpecification", resourceCulture);
            }
        }
        
        public static string CP_ERR_InitializationError {
            get {
                return ResourceManager.GetString("CP_ERR_InitializationError", resourceCulture);
            }
        }
        
        public static string CP_ERR_RunTimeError {
            get {
                return ResourceManager.GetString("CP_ERR_RunTimeError", resourceCulture);
            }
        }
        
        public static string CS_ERR_CrossSectionWithoutLocation {
            get {
                return ResourceManager.GetString("CS_ERR_CrossSectionWithoutLocation", resourceCulture);
            }
        }
        
        public static string CT_ERR_ActHasNoExp {
            get {
                return ResourceManager.GetString("CT_ERR_ActHasNoExp", resourceCulture);
            }
        }

        public static string CT_ERR_ActHasNoExpVD {
            get {
                return ResourceManager.GetString("CT_ERR_ActHasNoExpVD", resourceCulture);
            }
        }

        public static string CT_ERR_ActionExpHasErrors {
            get {
                return ResourceManager.GetString("CT_ERR_ActionExpHasErrors", resourceCulture);
            }
        }

        public static string CT_ERR_ActionExpHasErrorsVD {
            get {
                return ResourceManager.GetString("CT_ERR_ActionExpHasErrorsVD", resourceCulture);
            }
        }

        public static string CT_ERR_ActionHasNoInputExpression {
            get {
                return ResourceManager.GetString("CT_ERR_ActionHasNoInputExpression", resourceCulture);
            }
        }

        public static string CT_ERR_ActionHasNoInputExpression2 {
            get {
                return ResourceManager.GetString("CT_ERR_ActionHasNoInputExpression2", resourceCulture);
            }
        }

        public static string CT_ERR_ActionHasNoInputExpression2VD {
            get {
                return ResourceManager.GetString("CT_ERR_ActionHasNoInputExpression2VD", resourceCulture);
            }
        }

        public static string CT_ERR_ActionHasNoInputExpressionVD {
            get {
                return ResourceManager.GetString("CT_ERR_ActionHasNoInputExpressionVD", resourceCulture);
            }
        }

        public static string CT_ERR_ActionHasNoSetter {
            get {
                return ResourceManager.GetString("CT_ERR_ActionHasNoSetter", resourceCulture);
            }
        }

        public static string CT_ERR_ActionHasNoSetter2 {
            get {
                return ResourceManager.GetString("CT_ERR_ActionHasNoSetter2", resourceCulture);
            }
        }

        public static string CT_ERR_ActionHasNoSetter2VD {
            get {
                return ResourceManager.GetString("CT_ERR_ActionHasNoSetter2VD", resourceCulture);
            }
        }

        public static string CT_ERR_ActionHasNoSetterVD {
            get {
                return ResourceManager.GetString("CT_ERR_ActionHasNoSetterVD", resourceCulture);
            }
        }

        public static string CT_ERR_ActionNotFound {
            get {
                return ResourceManager.GetString("CT_ERR_ActionNotFound", resourceCulture);
            }
        }

        public static string CT_ERR_ActionNotFoundVD {
            get {
                return ResourceManager.GetString("CT_ERR_ActionNotFoundVD", resourceCulture);
            }
        }

        public static string CT_ERR_ActionPIDHasNoCurrentValueGetter {
            get {
                return ResourceManager.GetString("CT_ERR_ActionPIDHasNoCurrentValueGetter", resourceCulture);
            }
        }

        public static string CT_ERR_ActionPIDHasNoCurrentValueGetterVD {
            get {
                return ResourceManager.GetString("CT_ERR_ActionPIDHasNoCurrentValueGetterVD", resourceCulture);
            }
        }

        public static string CT_ERR_ActionValueExpHasErrors {
            get {
                return ResourceManager.GetString("CT_ERR_ActionValueExpHasErrors", resourceCulture);
            }
        }

        public static string CT_ERR_ActionValueExpHasErrorsVD {
            get {
                return ResourceManager.GetString("CT_ERR_ActionValueExpHasErrorsVD", resourceCulture);
            }
        }

        public static string CT_ERR_ActLogicalCond {
            get {
                return ResourceManager.GetString("CT_ERR_ActLogicalCond", resourceCulture);
            }
        }

        public static string CT_ERR_ActLogicalCondVD {
            get {
                return ResourceManager.GetString("CT_ERR_ActLogicalCondVD", resourceCulture);
            }
        }

        public static string CT_ERR_ActReturnTypeWrong {
            get {
                return ResourceManager.GetString("CT_ERR_ActReturnTypeWrong", resourceCulture);
            }
        }

        public static string CT_ERR_ActReturnTypeWrongVD {
            get {
                return ResourceManager.GetString("CT_ERR_ActReturnTypeWrongVD", resourceCulture);
            }
        }

        public static string CT_ERR_CannotReadPhaseLagFile {
            get {
                return ResourceManager.GetString("CT_ERR_CannotReadPhaseLagFile", resourceCulture);
            }
        }

        public static string CT_ERR_CannotReadPhaseLagFileVD {
            get {
                return ResourceManager.GetString("CT_ERR_CannotReadPhaseLagFileVD", resourceCulture);
            }
        }

        public static string CT_ERR_CannotReadQLocation {
            get {
                return ResourceManager.GetString("CT_ERR_CannotReadQLocation", resourceCulture);
            }
        }

        public static string CT_ERR_CannotReadQLocationVD {
            get {
                return ResourceManager.GetString("CT_ERR_CannotReadQLocationVD", resourceCulture);
            }
        }

        public static string CT_ERR_CannotUseCTDemoLicense {
            get {
                return ResourceManager.GetString("CT_ERR_CannotUseCTDemoLicense", resourceCulture);
            }
        }

        public static string CT_ERR_CannotUseHDDemoLicense {
            get {
                return ResourceManager.GetString("CT_ERR_CannotUseHDDemoLicense", resourceCulture);
            }
        }

        public static string CT_ERR_CircularReference {
            get {
                return ResourceManager.GetString("CT_ERR_CircularReference", resourceCulture);
            }
        }

        public static string CT_ERR_CircularReferenceVD {
            get {
                return ResourceManager.GetString("CT_ERR_CircularReferenceVD", resourceCulture);
            }
        }

        public static string CT_ERR_ControllableStructureNotFound {
            get {
                return ResourceManager.GetString("CT_ERR_ControllableStructureNotFound", resourceCulture);
            }
        }

        public static string CT_ERR_ControllableStructureNotFoundVD {
            get {
                return ResourceManager.GetString("CT_ERR_ControllableStructureNotFoundVD", resourceCulture);
            }
        }

        public static string CT_ERR_CouldNotFindTimeSeriesItem {
            get {
                return ResourceManager.GetString("CT_ERR_CouldNotFindTimeSeriesItem", resourceCulture);
            }
        }

        public static string CT_ERR_DuplicateVariable {
            get {
                return ResourceManager.GetString("CT_ERR_DuplicateVariable", resourceCulture);
            }
        }

        public static string CT_ERR_DuplicateVariableVD {
            get {
                return ResourceManager.GetString("CT_ERR_DuplicateVariableVD", resourceCulture);
            }
        }

        public static string CT_ERR_ErrorSim {
            get {
                return ResourceManager.GetString("CT_ERR_ErrorSim", resourceCulture);
            }
        }

        public static string CT_ERR_GridPointDoesNotSupportUseHDQFlag {
            get {
                return ResourceManager.GetString("CT_ERR_GridPointDoesNotSupportUseHDQFlag", resourceCulture);
            }
        }

        public static string CT_ERR_GridPointDoesNotSupportUseHDQFlagVD {
            get {
                return ResourceManager.GetString("CT_ERR_GridPointDoesNotSupportUseHDQFlagVD", resourceCulture);
            }
        }

        public static string CT_ERR_LocQuantNotFound {
            get {
                return ResourceManager.GetString("CT_ERR_LocQuantNotFound", resourceCulture);
            }
        }

        public static string CT_ERR_LocQuantNotFoundNear {
            get {
                return ResourceManager.GetString("CT_ERR_LocQuantNotFoundNear", resourceCulture);
            }
        }

        public static string CT_ERR_LocQuantNotFoundNearVD {
            get {
                return ResourceManager.GetString("CT_ERR_LocQuantNotFoundNearVD", resourceCulture);
            }
        }

        public static string CT_ERR_LocQuantNotFoundVD {
            get {
                return ResourceManager.GetString("CT_ERR_LocQuantNotFoundVD", resourceCulture);
            }
        }

        public static string CT_ERR_MissingTargetDescription {
            get {
                return ResourceManager.GetString("CT_ERR_MissingTargetDescription", resourceCulture);
            }
        }

        public static string CT_ERR_MissingTargetDescriptionVD {
            get {
                return ResourceManager.GetString("CT_ERR_MissingTargetDescriptionVD", resourceCulture);
            }
        }

        public static string CT_ERR_NoActionTargetDescription {
            get {
                return ResourceManager.GetString("CT_ERR_NoActionTargetDescription", resourceCulture);
            }
        }

        public static string CT_ERR_NoActionTargetDescriptionVD {
            get {
                return ResourceManager.GetString("CT_ERR_NoActionTargetDescriptionVD", resourceCulture);
            }
        }

        public static string CT_ERR_Oldm1dxVersion {
            get {
                return ResourceManager.GetString("CT_ERR_Oldm1dxVersion", resourceCulture);
            }
        }

        public static string CT_ERR_OnlyRes1DSupported {
            get {
                return ResourceManager.GetString("CT_ERR_OnlyRes1DSupported", resourceCulture);
            }
        }

        public static string CT_ERR_OnlyRes1DSupportedVD {
            get {
                return ResourceManager.GetString("CT_ERR_OnlyRes1DSupportedVD", resourceCulture);
            }
        }

        public static string CT_ERR_PhaseLagFileDoesNotExist {
            get {
                return ResourceManager.GetString("CT_ERR_PhaseLagFileDoesNotExist", resourceCulture);
            }
        }

        public static string CT_ERR_PhaseLagFileDoesNotExists {
            get {
                return ResourceManager.GetString("CT_ERR_PhaseLagFileDoesNotExists", resourceCulture);
            }
        }

        public static string CT_ERR_PhaseLagFileDoesNotExistsVD {
            get {
                return ResourceManager.GetString("CT_ERR_PhaseLagFileDoesNotExistsVD", resourceCulture);
            }
        }

        public static string CT_ERR_PhaseLagFileDoesNotExistVD {
            get {
                return ResourceManager.GetString("CT_ERR_PhaseLagFileDoesNotExistVD", resourceCulture);
            }
        }

        public static string CT_ERR_PhaseLagFileUndefined {
            get {
                return ResourceManager.GetString("CT_ERR_PhaseLagFileUndefined", resourceCulture);
            }
        }
        
        public static string CT_ERR_PIDControlAttachedToNonVarSpeedPump {
            get {
                return ResourceManager.GetString("CT_ERR_PIDControlAttachedToNonVarSpeedPump", resourceCulture);
            }
        }

        public static string CT_ERR_PIDControlAttachedToNonVarSpeedPumpVD {
            get {
                return ResourceManager.GetString("CT_ERR_PIDControlAttachedToNonVarSpeedPumpVD", resourceCulture);
            }
        }

        public static string CT_ERR_PumpOnNoPump {
            get {
                return ResourceManager.GetString("CT_ERR_PumpOnNoPump", resourceCulture);
            }
        }

        public static string CT_ERR_PumpOnNoPumpVD {
            get {
                return ResourceManager.GetString("CT_ERR_PumpOnNoPumpVD", resourceCulture);
            }
        }

        public static string CT_ERR_QuantityNotFoundOnQGridPoint {
            get {
                return ResourceManager.GetString("CT_ERR_QuantityNotFoundOnQGridPoint", resourceCulture);
            }
        }

        public static string CT_ERR_QuantityNotFoundOnQGridPointVD {
            get {
                return ResourceManager.GetString("CT_ERR_QuantityNotFoundOnQGridPointVD", resourceCulture);
            }
        }

        public static string CT_ERR_QuantityNotOfferedByStructure {
            get {
                return ResourceManager.GetString("CT_ERR_QuantityNotOfferedByStructure", resourceCulture);
            }
        }

        public static string CT_ERR_QuantityNotOfferedByStructureVD {
            get {
                return ResourceManager.GetString("CT_ERR_QuantityNotOfferedByStructureVD", resourceCulture);
            }
        }

        public static string CT_ERR_QuantNotSpecified {
            get {
                return ResourceManager.GetString("CT_ERR_QuantNotSpecified", resourceCulture);
            }
        }

        public static string CT_ERR_QuantNotSpecifiedVD {
            get {
                return ResourceManager.GetString("CT_ERR_QuantNotSpecifiedVD", resourceCulture);
            }
        }

        public static string CT_ERR_SameNameSensor {
            get {
                return ResourceManager.GetString("CT_ERR_SameNameSensor", resourceCulture);
            }
        }

        public static string CT_ERR_SameNameSensorVariable {
            get {
                return ResourceManager.GetString("CT_ERR_SameNameSensorVariable", resourceCulture);
            }
        }

        public static string CT_ERR_SameNameVariable {
            get {
                return ResourceManager.GetString("CT_ERR_SameNameVariable", resourceCulture);
            }
        }

        public static string CT_ERR_SensorDescriptionHasNoLocationID {
            get {
                return ResourceManager.GetString("CT_ERR_SensorDescriptionHasNoLocationID", resourceCulture);
            }
        }

        public static string CT_ERR_SensorDescriptionHasNoLocationIDVD {
            get {
                return ResourceManager.GetString("CT_ERR_SensorDescriptionHasNoLocationIDVD", resourceCulture);
            }
        }

        public static string CT_ERR_SensorDescriptionHasNoQuantity {
            get {
                return ResourceManager.GetString("CT_ERR_SensorDescriptionHasNoQuantity", resourceCulture);
            }
        }

        public static string CT_ERR_SensorDescriptionHasNoQuantityVD {
            get {
                return ResourceManager.GetString("CT_ERR_SensorDescriptionHasNoQuantityVD", resourceCulture);
            }
        }

        public static string CT_ERR_SensorDescriptionHasNoReachLocation {
            get {
                return ResourceManager.GetString("CT_ERR_SensorDescriptionHasNoReachLocation", resourceCulture);
            }
        }

        public static string CT_ERR_SensorDescriptionHasNoReachLocationVD {
            get {
                return ResourceManager.GetString("CT_ERR_SensorDescriptionHasNoReachLocationVD", resourceCulture);
            }
        }

        public static string CT_ERR_SensorDescriptionHasNoTSId {
            get {
                return ResourceManager.GetString("CT_ERR_SensorDescriptionHasNoTSId", resourceCulture);
            }
        }

        public static string CT_ERR_SensorDescriptionTSIdNotFound {
            get {
                return ResourceManager.GetString("CT_ERR_SensorDescriptionTSIdNotFound", resourceCulture);
            }
        }

        public static string CT_ERR_SensorHasNoDescription {
            get {
                return ResourceManager.GetString("CT_ERR_SensorHasNoDescription", resourceCulture);
            }
        }

        public static string CT_ERR_SensorHasNoDescriptionVD {
            get {
                return ResourceManager.GetString("CT_ERR_SensorHasNoDescriptionVD", resourceCulture);
            }
        }

        public static string CT_ERR_SensorLocationNotFound {
            get {
                return ResourceManager.GetString("CT_ERR_SensorLocationNotFound", resourceCulture);
            }
        }

        public static string CT_ERR_SensorLocationNotFoundVD {
            get {
                return ResourceManager.GetString("CT_ERR_SensorLocationNotFoundVD", resourceCulture);
            }
        }

        public static string CT_ERR_SensorNodeNotFound {
            get {
                return ResourceManager.GetString("CT_ERR_SensorNodeNotFound", resourceCulture);
            }
        }

        public static string CT_ERR_SensorNodeNotFoundVD {
            get {
                return ResourceManager.GetString("CT_ERR_SensorNodeNotFoundVD", resourceCulture);
            }
        }

        public static string CT_ERR_SensorPrefixNotSupported {
            get {
                return ResourceManager.GetString("CT_ERR_SensorPrefixNotSupported", resourceCulture);
            }
        }

        public static string CT_ERR_SensorPrefixNotSupportedVD {
            get {
                return ResourceManager.GetString("CT_ERR_SensorPrefixNotSupportedVD", resourceCulture);
            }
        }

        public static string CT_ERR_SensorStartTimeLTEndTime {
            get {
                return ResourceManager.GetString("CT_ERR_SensorStartTimeLTEndTime", resourceCulture);
            }
        }

        public static string CT_ERR_SensorStartTimeLTEndTimeVD {
            get {
                return ResourceManager.GetString("CT_ERR_SensorStartTimeLTEndTimeVD", resourceCulture);
            }
        }

        public static string CT_ERR_SensorStrDownstreamNotFound {
            get {
                return ResourceManager.GetString("CT_ERR_SensorStrDownstreamNotFound", resourceCulture);
            }
        }

        public static string CT_ERR_SensorStrUpstreamNotFound {
            get {
                return ResourceManager.GetString("CT_ERR_SensorStrUpstreamNotFound", resourceCulture);
            }
        }

        public static string CT_ERR_StateWithoutAction {
            get {
                return ResourceManager.GetString("CT_ERR_StateWithoutAction", resourceCulture);
            }
        }

        public static string CT_ERR_StateWithoutTransitionTable {
            get {
                return ResourceManager.GetString("CT_ERR_StateWithoutTransitionTable", resourceCulture);
            }
        }

        public static string CT_ERR_StrNotFound {
            get {
                return ResourceManager.GetString("CT_ERR_StrNotFound", resourceCulture);
            }
        }

        public static string CT_ERR_StrNotFoundForSensor {
            get {
                return ResourceManager.GetString("CT_ERR_StrNotFoundForSensor", resourceCulture);
            }
        }

        public static string CT_ERR_StrNotFoundForSensorVD {
            get {
                return ResourceManager.GetString("CT_ERR_StrNotFoundForSensorVD", resourceCulture);
            }
        }

        public static string CT_ERR_StrNotFoundVD {
            get {
                return ResourceManager.GetString("CT_ERR_StrNotFoundVD", resourceCulture);
            }
        }

        public static string CT_ERR_StrQuantNotFound {
            get {
                return ResourceManager.GetString("CT_ERR_StrQuantNotFound", resourceCulture);
            }
        }

        public static string CT_ERR_StrQuantNotFoundVD {
            get {
                return ResourceManager.GetString("CT_ERR_StrQuantNotFoundVD", resourceCulture);
            }
        }

        public static string CT_ERR_TableLookupNotMonotonicallyIncreasing {
            get {
                return ResourceManager.GetString("CT_ERR_TableLookupNotMonotonicallyIncreasing", resourceCulture);
            }
        }

        public static string CT_ERR_TableLookupXNotMonotonicallyIncreasing {
            get {
                return ResourceManager.GetString("CT_ERR_TableLookupXNotMonotonicallyIncreasing", resourceCulture);
            }
        }

        public static string CT_ERR_TableLookupYNotMonotonicallyIncreasing {
            get {
                return ResourceManager.GetString("CT_ERR_TableLookupYNotMonotonicallyIncreasing", resourceCulture);
            }
        }

        public static string CT_ERR_TooManyItemsReq {
            get {
                return ResourceManager.GetString("CT_ERR_TooManyItemsReq", resourceCulture);
            }
        }

        public static string CT_ERR_TooManyItemsReqVD {
            get {
                return ResourceManager.GetString("CT_ERR_TooManyItemsReqVD", resourceCulture);
            }
        }
    }
}
