namespace LANNOLOR.Mike1D.Generic {
    public partial class LANNOLOR_Mike1D_Generic {
        
        public static string ST_TXT_TabulatedStructureLocationVD {
            get {
                return ResourceManager.GetString("ST_TXT_TabulatedStructureLocationVD", resourceCulture);
            }
        }
        
        public static string ST_TXT_UnderflowGateIdLocation {
            get {
                return ResourceManager.GetString("ST_TXT_UnderflowGateIdLocation", resourceCulture);
            }
        }
        
        public static string ST_TXT_UnderflowGateIdLocationVD {
            get {
                return ResourceManager.GetString("ST_TXT_UnderflowGateIdLocationVD", resourceCulture);
            }
        }
        
        public static string ST_TXT_UnderflowGateLocation {
            get {
                return ResourceManager.GetString("ST_TXT_UnderflowGateLocation", resourceCulture);
            }
        }
        
        public static string ST_TXT_UnderflowGateLocationVD {
            get {
                return ResourceManager.GetString("ST_TXT_UnderflowGateLocationVD", resourceCulture);
            }
        }
        
        public static string ST_TXT_ValveIdLocation {
            get {
                return ResourceManager.GetString("ST_TXT_ValveIdLocation", resourceCulture);
            }
        }
        
        public static string ST_TXT_ValveIdLocationVD {
            get {
                return ResourceManager.GetString("ST_TXT_ValveIdLocationVD", resourceCulture);
            }
        }
        
        public static string ST_TXT_ValveLocation {
            get {
                return ResourceManager.GetString("ST_TXT_ValveLocation", resourceCulture);
            }
        }
        
        public static string ST_TXT_ValveLocationVD {
            get {
                return ResourceManager.GetString("ST_TXT_ValveLocationVD", resourceCulture);
            }
        }
        
        public static string ST_TXT_VillemonteWeirIdLocation {
            get {
                return ResourceManager.GetString("ST_TXT_VillemonteWeirIdLocation", resourceCulture);
            }
        }
        
        public static string ST_TXT_VillemonteWeirIdLocationVd {
            get {
                return ResourceManager.GetString("ST_TXT_VillemonteWeirIdLocationVd", resourceCulture);
            }
        }
        
        public static string ST_TXT_VillemonteWeirLocation {
            get {
                return ResourceManager.GetString("ST_TXT_VillemonteWeirLocation", resourceCulture);
            }
        }
        
        public static string ST_TXT_VillemonteWeirLocationVD {
            get {
                return ResourceManager.GetString("ST_TXT_VillemonteWeirLocationVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_BCWeirMaxIterationsExceeded {
            get {
                return ResourceManager.GetString("ST_WAR_BCWeirMaxIterationsExceeded", resourceCulture);
            }
        }
        
        public static string ST_WAR_BCWeirMaxIterationsExceededVD {
            get {
                return ResourceManager.GetString("ST_WAR_BCWeirMaxIterationsExceededVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_BridgeInconsistentGeometry {
            get {
                return ResourceManager.GetString("ST_WAR_BridgeInconsistentGeometry", resourceCulture);
            }
        }
        
        public static string ST_WAR_BridgeInconsistentGeometryVD {
            get {
                return ResourceManager.GetString("ST_WAR_BridgeInconsistentGeometryVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_BridgeStagnationPoints {
            get {
                return ResourceManager.GetString("ST_WAR_BridgeStagnationPoints", resourceCulture);
            }
        }
        
        public static string ST_WAR_BridgeStagnationPointsUpdatedDown {
            get {
                return ResourceManager.GetString("ST_WAR_BridgeStagnationPointsUpdatedDown", resourceCulture);
            }
        }
        
        public static string ST_WAR_BridgeStagnationPointsUpdatedDownVD {
            get {
                return ResourceManager.GetString("ST_WAR_BridgeStagnationPointsUpdatedDownVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_BridgeStagnationPointsUpdatedUp {
            get {
                return ResourceManager.GetString("ST_WAR_BridgeStagnationPointsUpdatedUp", resourceCulture);
            }
        }
        
        public static string ST_WAR_BridgeStagnationPointsUpdatedUpVD {
            get {
                return ResourceManager.GetString("ST_WAR_BridgeStagnationPointsUpdatedUpVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_BridgeStagnationPointsVD {
            get {
                return ResourceManager.GetString("ST_WAR_BridgeStagnationPointsVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_BridgeWaterWayBlocking {
            get {
                return ResourceManager.GetString("ST_WAR_BridgeWaterWayBlocking", resourceCulture);
            }
        }
        
        public static string ST_WAR_BridgeWaterWayBlockingVD {
            get {
                return ResourceManager.GetString("ST_WAR_BridgeWaterWayBlockingVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_DamBreakBreachFinalBottomLevelBelowBottomLevel {
            get {
                return ResourceManager.GetString("ST_WAR_DamBreakBreachFinalBottomLevelBelowBottomLevel", resourceCulture);
            }
        }
        
        public static string ST_WAR_DamBreakBreachFinalBottomLevelBelowBottomLevelVD {
            get {
                return ResourceManager.GetString("ST_WAR_DamBreakBreachFinalBottomLevelBelowBottomLevelVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_DambreakOutsideTSApplicationInterval {
            get {
                return ResourceManager.GetString("ST_WAR_DambreakOutsideTSApplicationInterval", resourceCulture);
            }
        }
        
        public static string ST_WAR_DambreakOutsideTSApplicationIntervalVD {
            get {
                return ResourceManager.GetString("ST_WAR_DambreakOutsideTSApplicationIntervalVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_GateLevelLessThanSilllevel {
            get {
                return ResourceManager.GetString("ST_WAR_GateLevelLessThanSilllevel", resourceCulture);
            }
        }
        
        public static string ST_WAR_GateLevelLessThanSilllevelVD {
            get {
                return ResourceManager.GetString("ST_WAR_GateLevelLessThanSilllevelVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_InitialDischargeLargerThanMax {
            get {
                return ResourceManager.GetString("ST_WAR_InitialDischargeLargerThanMax", resourceCulture);
            }
        }
        
        public static string ST_WAR_MaximumGateLevelBelowSilllevel {
            get {
                return ResourceManager.GetString("ST_WAR_MaximumGateLevelBelowSilllevel", resourceCulture);
            }
        }
        
        public static string ST_WAR_MaximumGateLevelBelowSilllevelVD {
            get {
                return ResourceManager.GetString("ST_WAR_MaximumGateLevelBelowSilllevelVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_NoDownstreamXSInCulvert {
            get {
                return ResourceManager.GetString("ST_WAR_NoDownstreamXSInCulvert", resourceCulture);
            }
        }
        
        public static string ST_WAR_NoDownstreamXSInCulvertVD {
            get {
                return ResourceManager.GetString("ST_WAR_NoDownstreamXSInCulvertVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_NonDecreasingPumpQ {
            get {
                return ResourceManager.GetString("ST_WAR_NonDecreasingPumpQ", resourceCulture);
            }
        }
        
        public static string ST_WAR_NonDecreasingPumpQVD {
            get {
                return ResourceManager.GetString("ST_WAR_NonDecreasingPumpQVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_NonDecreasingQ {
            get {
                return ResourceManager.GetString("ST_WAR_NonDecreasingQ", resourceCulture);
            }
        }
        
        public static string ST_WAR_NonDecreasingQVD {
            get {
                return ResourceManager.GetString("ST_WAR_NonDecreasingQVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_NonIncreasingPumpQ {
            get {
                return ResourceManager.GetString("ST_WAR_NonIncreasingPumpQ", resourceCulture);
            }
        }
        
        public static string ST_WAR_NonIncreasingPumpQVD {
            get {
                return ResourceManager.GetString("ST_WAR_NonIncreasingPumpQVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_NonIncreasingQ {
            get {
                return ResourceManager.GetString("ST_WAR_NonIncreasingQ", resourceCulture);
            }
        }
        
        public static string ST_WAR_NonIncreasingQVD {
            get {
                return ResourceManager.GetString("ST_WAR_NonIncreasingQVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_NoUpstreamXSInCulvert {
            get {
                return ResourceManager.GetString("ST_WAR_NoUpstreamXSInCulvert", resourceCulture);
            }
        }
        
        public static string ST_WAR_NoUpstreamXSInCulvertVD {
            get {
                return ResourceManager.GetString("ST_WAR_NoUpstreamXSInCulvertVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_PipeTopBelowBreachLevel {
            get {
                return ResourceManager.GetString("ST_WAR_PipeTopBelowBreachLevel", resourceCulture);
            }
        }
        
        public static string ST_WAR_PipeTopBelowBreachLevelVD {
            get {
                return ResourceManager.GetString("ST_WAR_PipeTopBelowBreachLevelVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_SimulationStartTimeNotSet {
            get {
                return ResourceManager.GetString("ST_WAR_SimulationStartTimeNotSet", resourceCulture);
            }
        }
        
        public static string ST_WAR_SimulationStartTimeNotSetVD {
            get {
                return ResourceManager.GetString("ST_WAR_SimulationStartTimeNotSetVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_SWInletZeroHeight {
            get {
                return ResourceManager.GetString("ST_WAR_SWInletZeroHeight", resourceCulture);
            }
        }
        
        public static string ST_WAR_SWInletZeroHeightVD {
            get {
                return ResourceManager.GetString("ST_WAR_SWInletZeroHeightVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_SWInletZeroWidth {
            get {
                return ResourceManager.GetString("ST_WAR_SWInletZeroWidth", resourceCulture);
            }
        }
        
        public static string ST_WAR_SWInletZeroWidthVD {
            get {
                return ResourceManager.GetString("ST_WAR_SWInletZeroWidthVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabBridgeStrucDischargeFactorNotPositive {
            get {
                return ResourceManager.GetString("ST_WAR_TabBridgeStrucDischargeFactorNotPositive", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabBridgeStrucDischargeFactorNotPositiveVD {
            get {
                return ResourceManager.GetString("ST_WAR_TabBridgeStrucDischargeFactorNotPositiveVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabBridgeStrucQInColumnHeaderMustIncrease {
            get {
                return ResourceManager.GetString("ST_WAR_TabBridgeStrucQInColumnHeaderMustIncrease", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabBridgeStrucQInColumnHeaderMustIncreaseVD {
            get {
                return ResourceManager.GetString("ST_WAR_TabBridgeStrucQInColumnHeaderMustIncreaseVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabBridgeStrucQMustDecreaseInRow {
            get {
                return ResourceManager.GetString("ST_WAR_TabBridgeStrucQMustDecreaseInRow", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabBridgeStrucQMustDecreaseInRowVD {
            get {
                return ResourceManager.GetString("ST_WAR_TabBridgeStrucQMustDecreaseInRowVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabBridgeStrucQMustIncreaseInCol {
            get {
                return ResourceManager.GetString("ST_WAR_TabBridgeStrucQMustIncreaseInCol", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabBridgeStrucQMustIncreaseInColVD {
            get {
                return ResourceManager.GetString("ST_WAR_TabBridgeStrucQMustIncreaseInColVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabBridgeStrucWLHigherThanTable {
            get {
                return ResourceManager.GetString("ST_WAR_TabBridgeStrucWLHigherThanTable", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabBridgeStrucWLHigherThanTableVD {
            get {
                return ResourceManager.GetString("ST_WAR_TabBridgeStrucWLHigherThanTableVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabBridgeStrucWLLowerThanTable {
            get {
                return ResourceManager.GetString("ST_WAR_TabBridgeStrucWLLowerThanTable", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabBridgeStrucWLLowerThanTableVD {
            get {
                return ResourceManager.GetString("ST_WAR_TabBridgeStrucWLLowerThanTableVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabStrucDischargeFactorNotPositive {
            get {
                return ResourceManager.GetString("ST_WAR_TabStrucDischargeFactorNotPositive", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabStrucDischargeFactorNotPositiveVD {
            get {
                return ResourceManager.GetString("ST_WAR_TabStrucDischargeFactorNotPositiveVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabStrucQInColumnHeaderMustIncrease {
            get {
                return ResourceManager.GetString("ST_WAR_TabStrucQInColumnHeaderMustIncrease", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabStrucQInColumnHeaderMustIncreaseVD {
            get {
                return ResourceManager.GetString("ST_WAR_TabStrucQInColumnHeaderMustIncreaseVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabStrucQMustDecreaseInRow {
            get {
                return ResourceManager.GetString("ST_WAR_TabStrucQMustDecreaseInRow", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabStrucQMustDecreaseInRowVD {
            get {
                return ResourceManager.GetString("ST_WAR_TabStrucQMustDecreaseInRowVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabStrucQMustIncreaseInCol {
            get {
                return ResourceManager.GetString("ST_WAR_TabStrucQMustIncreaseInCol", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabStrucQMustIncreaseInColVD {
            get {
                return ResourceManager.GetString("ST_WAR_TabStrucQMustIncreaseInColVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabStrucWLHigherThanTable {
            get {
                return ResourceManager.GetString("ST_WAR_TabStrucWLHigherThanTable", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabStrucWLHigherThanTableVD {
            get {
                return ResourceManager.GetString("ST_WAR_TabStrucWLHigherThanTableVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabStrucWLLowerThanTable {
            get {
                return ResourceManager.GetString("ST_WAR_TabStrucWLLowerThanTable", resourceCulture);
            }
        }
        
        public static string ST_WAR_TabStrucWLLowerThanTableVD {
            get {
                return ResourceManager.GetString("ST_WAR_TabStrucWLLowerThanTableVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_ValveFlowFactorTableCouldBeDisorderly {
            get {
                return ResourceManager.GetString("ST_WAR_ValveFlowFactorTableCouldBeDisorderly", resourceCulture);
            }
        }
        
        public static string ST_WAR_ValveFlowFactorTableCouldBeDisorderlyVD {
            get {
                return ResourceManager.GetString("ST_WAR_ValveFlowFactorTableCouldBeDisorderlyVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_WeirHasZeroWidth {
            get {
                return ResourceManager.GetString("ST_WAR_WeirHasZeroWidth", resourceCulture);
            }
        }
        
        public static string ST_WAR_WeirHasZeroWidthVD {
            get {
                return ResourceManager.GetString("ST_WAR_WeirHasZeroWidthVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroControlledFreeFlowCoefficient {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroControlledFreeFlowCoefficient", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroControlledFreeFlowCoefficientVD {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroControlledFreeFlowCoefficientVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroControlledFreeFlowExponent {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroControlledFreeFlowExponent", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroControlledFreeFlowExponentVD {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroControlledFreeFlowExponentVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroControlledSubmergedFlowCoefficient {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroControlledSubmergedFlowCoefficient", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroControlledSubmergedFlowCoefficientVD {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroControlledSubmergedFlowCoefficientVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroControlledSubmergedFlowExponent {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroControlledSubmergedFlowExponent", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroControlledSubmergedFlowExponentVD {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroControlledSubmergedFlowExponentVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroUncontrolledFreeFlowCoefficient {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroUncontrolledFreeFlowCoefficient", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroUncontrolledFreeFlowCoefficientVD {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroUncontrolledFreeFlowCoefficientVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroUncontrolledSubmergedFlowCoefficient {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroUncontrolledSubmergedFlowCoefficient", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroUncontrolledSubmergedFlowCoefficientVD {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroUncontrolledSubmergedFlowCoefficientVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroUncontrolledSubmergedFlowExponent {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroUncontrolledSubmergedFlowExponent", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroUncontrolledSubmergedFlowExponentVD {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroUncontrolledSubmergedFlowExponentVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroWeirCoefficient {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroWeirCoefficient", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroWeirCoefficientVD {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroWeirCoefficientVD", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroWeirHeight {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroWeirHeight", resourceCulture);
            }
        }
        
        public static string ST_WAR_ZeroWeirHeightVD {
            get {
                return ResourceManager.GetString("ST_WAR_ZeroWeirHeightVD", resourceCulture);
            }
        }
        
        public static string STM_ERR_ActiveLayerEquilibriumGlobalNotDefined {
            get {
                return ResourceManager.GetString("STM_ERR_ActiveLayerEquilibriumGlobalNotDefined", resourceCulture);
            }
        }
        
        public static string STM_ERR_BndIDNotFound {
            get {
                return ResourceManager.GetString("STM_ERR_BndIDNotFound", resourceCulture);
            }
        }
        
        public static string STM_ERR_OnlyManningInMU {
            get {
                return ResourceManager.GetString("STM_ERR_OnlyManningInMU", resourceCulture);
            }
        }
        
        public static string STM_ERR_Porosity {
            get {
                return ResourceManager.GetString("STM_ERR_Porosity", resourceCulture);
            }
        }
        
        public static string STM_ERR_STDataMissing {
            get {
                return ResourceManager.GetString("STM_ERR_STDataMissing", resourceCulture);
            }
        }
        
        public static string STM_ERR_STLicenseNotAvail {
            get {
                return ResourceManager.GetString("STM_ERR_STLicenseNotAvail", resourceCulture);
            }
        }
        
        public static string STM_ERR_TooManyLayers {
            get {
                return ResourceManager.GetString("STM_ERR_TooManyLayers", resourceCulture);
            }
        }
        
        public static string STM_ERR_TotalTransNotSupp {
            get {
                return ResourceManager.GetString("STM_ERR_TotalTransNotSupp", resourceCulture);
            }
        }
        
        public static string STM_ERR_TwoLayers {
            get {
                return ResourceManager.GetString("STM_ERR_TwoLayers", resourceCulture);
            }
        }
        
        public static string STM_ERR_ZeroLayer {
            get {
                return ResourceManager.GetString("STM_ERR_ZeroLayer", resourceCulture);
            }
        }
        
        public static string STM_HINT_UseRubeyFormula {
            get {
                return ResourceManager.GetString("STM_HINT_UseRubeyFormula", resourceCulture);
            }
        }
        
        public static string STM_HINT_UseRubeyFormulaVD {
            get {
                return ResourceManager.GetString("STM_HINT_UseRubeyFormulaVD", resourceCulture);
            }
        }
        
        public static string STM_WAR_BedloadSTLimited {
            get {
                return ResourceManager.GetString("STM_WAR_BedloadSTLimited", resourceCulture);
            }
        }
        
        public static string STM_WAR_BedloadSTLimitedVD {
            get {
                return ResourceManager.GetString("STM_WAR_BedloadSTLimitedVD", resourceCulture);
            }
        }
        
        public static string STM_WAR_Egiazaroff {
            get {
                return ResourceManager.GetString("STM_WAR_Egiazaroff", resourceCulture);
            }
        }
        
        public static string STM_WAR_ErosionExponent {
            get {
                return ResourceManager.GetString("STM_WAR_ErosionExponent", resourceCulture);
            }
        }
        
        public static string STM_WAR_GrainSizeBig {
            get {
                return ResourceManager.GetString("STM_WAR_GrainSizeBig", resourceCulture);
            }
        }
        
        public static string STM_WAR_InitPipeFilled {
            get {
                return ResourceManager.GetString("STM_WAR_InitPipeFilled", resourceCulture);
            }
        }
        
        public static string STM_WAR_InitPipeFilledVD {
            get {
                return ResourceManager.GetString("STM_WAR_InitPipeFilledVD", resourceCulture);
            }
        }
        
        public static string STM_WAR_PipeFilled {
            get {
                return ResourceManager.GetString("STM_WAR_PipeFilled", resourceCulture);
            }
        }
        
        public static string STM_WAR_PipeFilledVD {
            get {
                return ResourceManager.GetString("STM_WAR_PipeFilledVD", resourceCulture);
            }
        }
        
        public static string STM_WAR_RelDensity {
            get {
                return ResourceManager.GetString("STM_WAR_RelDensity", resourceCulture);
            }
        }
        
        public static string STM_WAR_SedimentTransportLimited {
            get {
                return ResourceManager.GetString("STM_WAR_SedimentTransportLimited", resourceCulture);
            }
        }
        
        public static string STM_WAR_SedimentTransportLimitedVD {
            get {
                return ResourceManager.GetString("STM_WAR_SedimentTransportLimitedVD", resourceCulture);
            }
        }
        
        public static string STM_WAR_ShearVelocity {
            get {
                return ResourceManager.GetString("STM_WAR_ShearVelocity", resourceCulture);
            }
        }
        
        public static string STM_WAR_SusploadSTLimited {
            get {
                return ResourceManager.GetString("STM_WAR_SusploadSTLimited", resourceCulture);
            }
        }
        
        public static string STM_WAR_SusploadSTLimitedVD {
            get {
                return ResourceManager.GetString("STM_WAR_SusploadSTLimitedVD", resourceCulture);
            }
        }
        
        public static string STM_WAR_TotalLoad {
            get {
                return ResourceManager.GetString("STM_WAR_TotalLoad", resourceCulture);
            }
        }
        
        public static string SWQ_ERR_ComponentNotMatching {
            get {
                return ResourceManager.GetString("SWQ_ERR_ComponentNotMatching", resourceCulture);
            }
        }
        
        public static string SWQ_ERR_ComponentNotMatchingVD {
            get {
                return ResourceManager.GetString("SWQ_ERR_ComponentNotMatchingVD", resourceCulture);
            }
        }
        
        public static string SWQ_ERR_ImproperItem {
            get {
                return ResourceManager.GetString("SWQ_ERR_ImproperItem", resourceCulture);
            }
        }
        
        public static string SWQ_ERR_ImproperItemVD {
            get {
                return ResourceManager.GetString("SWQ_ERR_ImproperItemVD", resourceCulture);
            }
        }
        
        public static string SWQ_ERR_NoCatchment {
            get {
                return ResourceManager.GetString("SWQ_ERR_NoCatchment", resourceCulture);
            }
        }
        
        public static string SWQ_ERR_NoCatchmentVD {
            get {
                return ResourceManager.GetString("SWQ_ERR_NoCatchmentVD", resourceCulture);
            }
        }
        
        public static string SWQ_ERR_NoComponent {
            get {
                return ResourceManager.GetString("SWQ_ERR_NoComponent", resourceCulture);
            }
        }
        
        public static string SWQ_ERR_NoComponentVD {
            get {
                return ResourceManager.GetString("SWQ_ERR_NoComponentVD", resourceCulture);
            }
        }
        
        public static string SWQ_ERR_NoPollutant {
            get {
                return ResourceManager.GetString("SWQ_ERR_NoPollutant", resourceCulture);
            }
        }
        
        public static string SWQ_ERR_NoPollutantVD {
            get {
                return ResourceManager.GetString("SWQ_ERR_NoPollutantVD", resourceCulture);
            }
        }
        
        public static string SWQ_ERR_NoSediment {
            get {
                return ResourceManager.GetString("SWQ_ERR_NoSediment", resourceCulture);
            }
        }
        
        public static string SWQ_ERR_NoSedimentVD {
            get {
                return ResourceManager.GetString("SWQ_ERR_NoSedimentVD", resourceCulture);
            }
        }
        
        public static string TestMessage1 {
            get {
                return ResourceManager.GetString("TestMessage1", resourceCulture);
            }
        }
        
        public static string TestMessage2 {
            get {
                return ResourceManager.GetString("TestMessage2", resourceCulture);
            }
        }
        
        public static string TestMessage3 {
            get {
                return ResourceManager.GetString("TestMessage3", resourceCulture);
            }
        }
        
        public static string TestMessage3Hint {
            get {
                return ResourceManager.GetString("TestMessage3Hint", resourceCulture);
            }
        }
        
        public static string TestResource {
            get {
                return ResourceManager.GetString("TestResource", resourceCulture);
            }
        }
        
        public static string TestResourceHint {
            get {
                return ResourceManager.GetString("TestResourceHint", resourceCulture);
            }
        }
        
        public static string TestResourceVD {
            get {
                return ResourceManager.GetString("TestResourceVD", resourceCulture);
            }
        }
        
        public static string TS_ERR_BridgeDoesNotExist {
            get {
                return ResourceManager.GetString("TS_ERR_BridgeDoesNotExist", resourceCulture);
            }
        }
        
        public static string TS_ERR_CannotConvert {
            get {
                return ResourceManager.GetString("TS_ERR_CannotConvert", resourceCulture);
            }
        }
        
        public static string TS_ERR_CannotConvertVD {
            get {
                return ResourceManager.GetString("TS_ERR_CannotConvertVD", resourceCulture);
            }
        }
        
        public static string TS_ERR_CannotHandleDeleteValue {
            get {
                return ResourceManager.GetString("TS_ERR_CannotHandleDeleteValue", resourceCulture);
            }
        }
        
        public static string TS_ERR_CannotHandleDeleteValueVD {
            get {
                return ResourceManager.GetString("TS_ERR_CannotHandleDeleteValueVD", resourceCulture);
            }
        }
        
        public static string TS_ERR_FileDoesNotExist {
            get {
                return ResourceManager.GetString("TS_ERR_FileDoesNotExist", resourceCulture);
            }
        }
        
        public static string TS_ERR_FileDoesNotExistVD {
            get {
                return ResourceManager.GetString("TS_ERR_FileDoesNotExistVD", resourceCulture);
            }
        }
        
        public static string TS_ERR_TsWithDeleteValues {
            get {
                return ResourceManager.GetString("TS_ERR_TsWithDeleteValues", resourceCulture);
            }
        }
        
        public static string TS_ERR_TsWithInvalidValues {
            get {
                return ResourceManager.GetString("TS_ERR_TsWithInvalidValues", resourceCulture);
            }
        }
        
        public static string TS_TXT_TimeSeriesFileName {
            get {
                return ResourceManager.GetString("TS_TXT_TimeSeriesFileName", resourceCulture);
            }
        }
        
        public static string TS_TXT_TimeSeriesFileNameVD {
            get {
                return ResourceManager.GetString("TS_TXT_TimeSeriesFileNameVD", resourceCulture);
            }
        }
        
        public static string TS_WAR_TsDeleteValuesToZero {
            get {
                return ResourceManager.GetString("TS_WAR_TsDeleteValuesToZero", resourceCulture);
            }
        }
        
        public static string WAR_ST_OrificeGateLevelAboveMax {
            get {
                return ResourceManager.GetString("WAR_ST_OrificeGateLevelAboveMax", resourceCulture);
            }
        }
        
        public static string WAR_ST_OrificeGateLevelAboveMaxVD {
            get {
                return ResourceManager.GetString("WAR_ST_OrificeGateLevelAboveMaxVD", resourceCulture);
            }
        }
        
        public static string WAR_ST_OrificeGateLevelBelowMin {
            get {
                return ResourceManager.GetString("WAR_ST_OrificeGateLevelBelowMin", resourceCulture);
            }
        }
        
        public static string WAR_ST_OrificeGateLevelBelowMinVD {
            get {
                return ResourceManager.GetString("WAR_ST_OrificeGateLevelBelowMinVD", resourceCulture);
            }
        }
        
        public static string XS_ERR_ColebrookWhiteNonCircular {
            get {
                return ResourceManager.GetString("XS_ERR_ColebrookWhiteNonCircular", resourceCulture);
            }
        }
        
        public static string XS_ERR_CoordDuplicates {
            get {
                return ResourceManager.GetString("XS_ERR_CoordDuplicates", resourceCulture);
            }
        }
        
        public static string XS_ERR_CoordDuplicatesVD {
            get {
                return ResourceManager.GetString("XS_ERR_CoordDuplicatesVD", resourceCulture);
            }
        }
        
        public static string XS_ERR_CoordMNotIncreasing {
            get {
                return ResourceManager.GetString("XS_ERR_CoordMNotIncreasing", resourceCulture);
            }
        }
    }
}
