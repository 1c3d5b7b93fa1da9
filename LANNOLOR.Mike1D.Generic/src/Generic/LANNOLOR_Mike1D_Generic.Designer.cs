namespace LANNOLOR.Mike1D.Generic {
    public partial class LANNOLOR_Mike1D_Generic {
        
        public static string BD_WAR_LocationScaleFactorNegativeVD {
            get {
                return ResourceManager.GetString("BD_WAR_LocationScaleFactorNegativeVD", resourceCulture);
            }
        }
        
        public static string BD_WAR_LocationScaleFactorZero {
            get {
                return ResourceManager.GetString("BD_WAR_LocationScaleFactorZero", resourceCulture);
            }
        }
        
        public static string BD_WAR_LocationScaleFactorZeroVD {
            get {
                return ResourceManager.GetString("BD_WAR_LocationScaleFactorZeroVD", resourceCulture);
            }
        }
        
        public static string BD_WAR_NoItemsForSource {
            get {
                return ResourceManager.GetString("BD_WAR_NoItemsForSource", resourceCulture);
            }
        }
        
        public static string BD_WAR_NoLinksForSource {
            get {
                return ResourceManager.GetString("BD_WAR_NoLinksForSource", resourceCulture);
            }
        }
        
        public static string BD_WAR_NoLocationsForSource {
            get {
                return ResourceManager.GetString("BD_WAR_NoLocationsForSource", resourceCulture);
            }
        }
        
        public static string BD_WAR_OutletBoundaryHasItems {
            get {
                return ResourceManager.GetString("BD_WAR_OutletBoundaryHasItems", resourceCulture);
            }
        }
        
        public static string BD_WAR_PeriodicPatternEmptyMap {
            get {
                return ResourceManager.GetString("BD_WAR_PeriodicPatternEmptyMap", resourceCulture);
            }
        }
        
        public static string BD_WAR_QValuesNotDecreasingForQHBoundary {
            get {
                return ResourceManager.GetString("BD_WAR_QValuesNotDecreasingForQHBoundary", resourceCulture);
            }
        }
        
        public static string BD_WAR_QValuesNotIncreasingForQHBoundary {
            get {
                return ResourceManager.GetString("BD_WAR_QValuesNotIncreasingForQHBoundary", resourceCulture);
            }
        }
        
        public static string BD_WAR_RemovedBndItem {
            get {
                return ResourceManager.GetString("BD_WAR_RemovedBndItem", resourceCulture);
            }
        }
        
        public static string BD_WAR_RemovedBndItemVD {
            get {
                return ResourceManager.GetString("BD_WAR_RemovedBndItemVD", resourceCulture);
            }
        }
        
        public static string BD_WAR_TimeSeriesValueTypeNotInstantaneous {
            get {
                return ResourceManager.GetString("BD_WAR_TimeSeriesValueTypeNotInstantaneous", resourceCulture);
            }
        }
        
        public static string BR_ERR_ADBndNegative {
            get {
                return ResourceManager.GetString("BR_ERR_ADBndNegative", resourceCulture);
            }
        }
        
        public static string BR_ERR_ADBndNegativeVD {
            get {
                return ResourceManager.GetString("BR_ERR_ADBndNegativeVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_ADBndNotFound {
            get {
                return ResourceManager.GetString("BR_ERR_ADBndNotFound", resourceCulture);
            }
        }
        
        public static string BR_ERR_ADBndNotFoundVD {
            get {
                return ResourceManager.GetString("BR_ERR_ADBndNotFoundVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_ADComponentDoubleDecayValue {
            get {
                return ResourceManager.GetString("BR_ERR_ADComponentDoubleDecayValue", resourceCulture);
            }
        }
        
        public static string BR_ERR_ADComponentDoubleDecayValueVD {
            get {
                return ResourceManager.GetString("BR_ERR_ADComponentDoubleDecayValueVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_ADComponentDoubleInitValue {
            get {
                return ResourceManager.GetString("BR_ERR_ADComponentDoubleInitValue", resourceCulture);
            }
        }
        
        public static string BR_ERR_ADComponentDoubleInitValueVD {
            get {
                return ResourceManager.GetString("BR_ERR_ADComponentDoubleInitValueVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_ADDispersionDoubleValue {
            get {
                return ResourceManager.GetString("BR_ERR_ADDispersionDoubleValue", resourceCulture);
            }
        }
        
        public static string BR_ERR_ADDispersionDoubleValueVD {
            get {
                return ResourceManager.GetString("BR_ERR_ADDispersionDoubleValueVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_AddOutAcumMassErrorTotalNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_AddOutAcumMassErrorTotalNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_AddOutBedShearStressNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_AddOutBedShearStressNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_AddOutFloodAreaHPointsNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_AddOutFloodAreaHPointsNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_AddOutFloodAreaTotalNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_AddOutFloodAreaTotalNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_AddOutGroundwaterHeadNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_AddOutGroundwaterHeadNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_AddOutLateralInflowHPointsSupported {
            get {
                return ResourceManager.GetString("BR_ERR_AddOutLateralInflowHPointsSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_AddOutMassErrorHPointsNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_AddOutMassErrorHPointsNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_AddOutMassErrorTotalNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_AddOutMassErrorTotalNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_AddOutTimeStepNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_AddOutTimeStepNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_AddOutVolumeTotalNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_AddOutVolumeTotalNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_AddToFileNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_AddToFileNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_AddToRes11File {
            get {
                return ResourceManager.GetString("BR_ERR_AddToRes11File", resourceCulture);
            }
        }
        
        public static string BR_ERR_ADSensorButADNotDefined {
            get {
                return ResourceManager.GetString("BR_ERR_ADSensorButADNotDefined", resourceCulture);
            }
        }
        
        public static string BR_ERR_ADSensorComponentNoOutOfRange {
            get {
                return ResourceManager.GetString("BR_ERR_ADSensorComponentNoOutOfRange", resourceCulture);
            }
        }
        
        public static string BR_ERR_ADSensorComponentNoOutOfRangeVD {
            get {
                return ResourceManager.GetString("BR_ERR_ADSensorComponentNoOutOfRangeVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_ADSensorLogicalConditionComponentNoOutOfRange {
            get {
                return ResourceManager.GetString("BR_ERR_ADSensorLogicalConditionComponentNoOutOfRange", resourceCulture);
            }
        }
        
        public static string BR_ERR_ADSensorLogicalConditionComponentNoOutOfRangeVD {
            get {
                return ResourceManager.GetString("BR_ERR_ADSensorLogicalConditionComponentNoOutOfRangeVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_BndLoadFail {
            get {
                return ResourceManager.GetString("BR_ERR_BndLoadFail", resourceCulture);
            }
        }
        
        public static string BR_ERR_BndNoInflowsFound {
            get {
                return ResourceManager.GetString("BR_ERR_BndNoInflowsFound", resourceCulture);
            }
        }
        
        public static string BR_ERR_BndNoResFac {
            get {
                return ResourceManager.GetString("BR_ERR_BndNoResFac", resourceCulture);
            }
        }
        
        public static string BR_ERR_BoundaryNoSelectedItem {
            get {
                return ResourceManager.GetString("BR_ERR_BoundaryNoSelectedItem", resourceCulture);
            }
        }
        
        public static string BR_ERR_BoundaryNoSelectedItemVD {
            get {
                return ResourceManager.GetString("BR_ERR_BoundaryNoSelectedItemVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_BranchNotFound {
            get {
                return ResourceManager.GetString("BR_ERR_BranchNotFound", resourceCulture);
            }
        }
        
        public static string BR_ERR_BranchNotFoundVD {
            get {
                return ResourceManager.GetString("BR_ERR_BranchNotFoundVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_BridgeNotKnown {
            get {
                return ResourceManager.GetString("BR_ERR_BridgeNotKnown", resourceCulture);
            }
        }
        
        public static string BR_ERR_BridgeNotKnownVD {
            get {
                return ResourceManager.GetString("BR_ERR_BridgeNotKnownVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_BrNotKnown {
            get {
                return ResourceManager.GetString("BR_ERR_BrNotKnown", resourceCulture);
            }
        }
        
        public static string BR_ERR_BRToolsNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_BRToolsNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotLoadCatchment {
            get {
                return ResourceManager.GetString("BR_ERR_CannotLoadCatchment", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotLoadCatchmentVD {
            get {
                return ResourceManager.GetString("BR_ERR_CannotLoadCatchmentVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotReadBnd11File {
            get {
                return ResourceManager.GetString("BR_ERR_CannotReadBnd11File", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotReadBnd11FileVD {
            get {
                return ResourceManager.GetString("BR_ERR_CannotReadBnd11FileVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotReadControlLimitsFile {
            get {
                return ResourceManager.GetString("BR_ERR_CannotReadControlLimitsFile", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotReadControlLimitsFileVD {
            get {
                return ResourceManager.GetString("BR_ERR_CannotReadControlLimitsFileVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotReadFile {
            get {
                return ResourceManager.GetString("BR_ERR_CannotReadFile", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotReadFileFormat {
            get {
                return ResourceManager.GetString("BR_ERR_CannotReadFileFormat", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotReadNodeIDs {
            get {
                return ResourceManager.GetString("BR_ERR_CannotReadNodeIDs", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotReadNodeIDsVD {
            get {
                return ResourceManager.GetString("BR_ERR_CannotReadNodeIDsVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotUseBothRRModelAndRRResults {
            get {
                return ResourceManager.GetString("BR_ERR_CannotUseBothRRModelAndRRResults", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotUseHDDemoLicenseBND {
            get {
                return ResourceManager.GetString("BR_ERR_CannotUseHDDemoLicenseBND", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotUseHDDemoLicenseBNDVD {
            get {
                return ResourceManager.GetString("BR_ERR_CannotUseHDDemoLicenseBNDVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotUseHDDemoLicenseCTR {
            get {
                return ResourceManager.GetString("BR_ERR_CannotUseHDDemoLicenseCTR", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotUseHDDemoLicenseDamBreak {
            get {
                return ResourceManager.GetString("BR_ERR_CannotUseHDDemoLicenseDamBreak", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotUseHDDemoLicenseHGP {
            get {
                return ResourceManager.GetString("BR_ERR_CannotUseHDDemoLicenseHGP", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotUseHDDemoLicenseHGPVD {
            get {
                return ResourceManager.GetString("BR_ERR_CannotUseHDDemoLicenseHGPVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotUseHDDemoLicenseReaches {
            get {
                return ResourceManager.GetString("BR_ERR_CannotUseHDDemoLicenseReaches", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotUseHDDemoLicenseReachesVD {
            get {
                return ResourceManager.GetString("BR_ERR_CannotUseHDDemoLicenseReachesVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotUseHDDemoLicenseStr {
            get {
                return ResourceManager.GetString("BR_ERR_CannotUseHDDemoLicenseStr", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotUseHDDemoLicenseStrVD {
            get {
                return ResourceManager.GetString("BR_ERR_CannotUseHDDemoLicenseStrVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotUseRRDemoLicense {
            get {
                return ResourceManager.GetString("BR_ERR_CannotUseRRDemoLicense", resourceCulture);
            }
        }
        
        public static string BR_ERR_CannotUseRRDemoLicenseVD {
            get {
                return ResourceManager.GetString("BR_ERR_CannotUseRRDemoLicenseVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_CatchmentConnectionArea {
            get {
                return ResourceManager.GetString("BR_ERR_CatchmentConnectionArea", resourceCulture);
            }
        }
        
        public static string BR_ERR_CatchmentConnectionAreaVD {
            get {
                return ResourceManager.GetString("BR_ERR_CatchmentConnectionAreaVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_ChainageCouldNotBeParsed {
            get {
                return ResourceManager.GetString("BR_ERR_ChainageCouldNotBeParsed", resourceCulture);
            }
        }
        
        public static string BR_ERR_ChainageCouldNotBeParsedVD {
            get {
                return ResourceManager.GetString("BR_ERR_ChainageCouldNotBeParsedVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_ConStrLongPhase {
            get {
                return ResourceManager.GetString("BR_ERR_ConStrLongPhase", resourceCulture);
            }
        }
        
        public static string BR_ERR_ConStrLongPhaseVD {
            get {
                return ResourceManager.GetString("BR_ERR_ConStrLongPhaseVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_ControlLogicalConditionPriorityConflict {
            get {
                return ResourceManager.GetString("BR_ERR_ControlLogicalConditionPriorityConflict", resourceCulture);
            }
        }
        
        public static string BR_ERR_ControlLogicalConditionPriorityConflictVD {
            get {
                return ResourceManager.GetString("BR_ERR_ControlLogicalConditionPriorityConflictVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_CouldNotCreateFile {
            get {
                return ResourceManager.GetString("BR_ERR_CouldNotCreateFile", resourceCulture);
            }
        }
        
        public static string BR_ERR_CouldNotCreateFileVD {
            get {
                return ResourceManager.GetString("BR_ERR_CouldNotCreateFileVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_CouldNotFindChainage {
            get {
                return ResourceManager.GetString("BR_ERR_CouldNotFindChainage", resourceCulture);
            }
        }
        
        public static string BR_ERR_CouldNotFindChainageVD {
            get {
                return ResourceManager.GetString("BR_ERR_CouldNotFindChainageVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DABndNotFound {
            get {
                return ResourceManager.GetString("BR_ERR_DABndNotFound", resourceCulture);
            }
        }
        
        public static string BR_ERR_DABndNotFoundVD {
            get {
                return ResourceManager.GetString("BR_ERR_DABndNotFoundVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DABndTypeForceNotSupp {
            get {
                return ResourceManager.GetString("BR_ERR_DABndTypeForceNotSupp", resourceCulture);
            }
        }
        
        public static string BR_ERR_DABndTypeForceNotSuppVD {
            get {
                return ResourceManager.GetString("BR_ERR_DABndTypeForceNotSuppVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DABndTypeNotSupp {
            get {
                return ResourceManager.GetString("BR_ERR_DABndTypeNotSupp", resourceCulture);
            }
        }
        
        public static string BR_ERR_DABndTypeNotSuppVD {
            get {
                return ResourceManager.GetString("BR_ERR_DABndTypeNotSuppVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DACatchConnNotFound {
            get {
                return ResourceManager.GetString("BR_ERR_DACatchConnNotFound", resourceCulture);
            }
        }
        
        public static string BR_ERR_DACatchConnNotFoundVD {
            get {
                return ResourceManager.GetString("BR_ERR_DACatchConnNotFoundVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DACompIndNotFound {
            get {
                return ResourceManager.GetString("BR_ERR_DACompIndNotFound", resourceCulture);
            }
        }
        
        public static string BR_ERR_DACompIndNotFoundVD {
            get {
                return ResourceManager.GetString("BR_ERR_DACompIndNotFoundVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DACompTypeDouble {
            get {
                return ResourceManager.GetString("BR_ERR_DACompTypeDouble", resourceCulture);
            }
        }
        
        public static string BR_ERR_DACompTypeDoubleVD {
            get {
                return ResourceManager.GetString("BR_ERR_DACompTypeDoubleVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DAInvalidADcomp {
            get {
                return ResourceManager.GetString("BR_ERR_DAInvalidADcomp", resourceCulture);
            }
        }
        
        public static string BR_ERR_DAInvalidADcompVD {
            get {
                return ResourceManager.GetString("BR_ERR_DAInvalidADcompVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DAM1DBndNotFound {
            get {
                return ResourceManager.GetString("BR_ERR_DAM1DBndNotFound", resourceCulture);
            }
        }
        
        public static string BR_ERR_DAM1DBndNotFoundVD {
            get {
                return ResourceManager.GetString("BR_ERR_DAM1DBndNotFoundVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DAM1DBndWithForceNotFound {
            get {
                return ResourceManager.GetString("BR_ERR_DAM1DBndWithForceNotFound", resourceCulture);
            }
        }
        
        public static string BR_ERR_DAM1DBndWithForceNotFoundVD {
            get {
                return ResourceManager.GetString("BR_ERR_DAM1DBndWithForceNotFoundVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DANotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_DANotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_DARequiresMeasurements {
            get {
                return ResourceManager.GetString("BR_ERR_DARequiresMeasurements", resourceCulture);
            }
        }
        
        public static string BR_ERR_DAStdDefTypeNotFound {
            get {
                return ResourceManager.GetString("BR_ERR_DAStdDefTypeNotFound", resourceCulture);
            }
        }
        
        public static string BR_ERR_DAStdNotFound {
            get {
                return ResourceManager.GetString("BR_ERR_DAStdNotFound", resourceCulture);
            }
        }
        
        public static string BR_ERR_DAStdNotFoundVD {
            get {
                return ResourceManager.GetString("BR_ERR_DAStdNotFoundVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DayOfMonthOutOfRange {
            get {
                return ResourceManager.GetString("BR_ERR_DayOfMonthOutOfRange", resourceCulture);
            }
        }
        
        public static string BR_ERR_DayOfMonthOutOfRangeVD {
            get {
                return ResourceManager.GetString("BR_ERR_DayOfMonthOutOfRangeVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DayOfWeekOutOfRange {
            get {
                return ResourceManager.GetString("BR_ERR_DayOfWeekOutOfRange", resourceCulture);
            }
        }
        
        public static string BR_ERR_DayOfWeekOutOfRangeVD {
            get {
                return ResourceManager.GetString("BR_ERR_DayOfWeekOutOfRangeVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DayOfYearOutOfRange {
            get {
                return ResourceManager.GetString("BR_ERR_DayOfYearOutOfRange", resourceCulture);
            }
        }
        
        public static string BR_ERR_DayOfYearOutOfRangeVD {
            get {
                return ResourceManager.GetString("BR_ERR_DayOfYearOutOfRangeVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DidNotFindStaticItem {
            get {
                return ResourceManager.GetString("BR_ERR_DidNotFindStaticItem", resourceCulture);
            }
        }
        
        public static string BR_ERR_DidNotFindStaticItemVD {
            get {
                return ResourceManager.GetString("BR_ERR_DidNotFindStaticItemVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DigipointNotFound {
            get {
                return ResourceManager.GetString("BR_ERR_DigipointNotFound", resourceCulture);
            }
        }
        
        public static string BR_ERR_DigipointNotFoundVD {
            get {
                return ResourceManager.GetString("BR_ERR_DigipointNotFoundVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DirectoryNotFound {
            get {
                return ResourceManager.GetString("BR_ERR_DirectoryNotFound", resourceCulture);
            }
        }
        
        public static string BR_ERR_DistributedSourceAdBoundaryNotUnique {
            get {
                return ResourceManager.GetString("BR_ERR_DistributedSourceAdBoundaryNotUnique", resourceCulture);
            }
        }
        
        public static string BR_ERR_DistributedSourceAdBoundaryNotUniqueVD {
            get {
                return ResourceManager.GetString("BR_ERR_DistributedSourceAdBoundaryNotUniqueVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_DynamicCouldNotBeParsed {
            get {
                return ResourceManager.GetString("BR_ERR_DynamicCouldNotBeParsed", resourceCulture);
            }
        }
        
        public static string BR_ERR_DynamicCouldNotBeParsedVD {
            get {
                return ResourceManager.GetString("BR_ERR_DynamicCouldNotBeParsedVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_ECOLabIDUnknown {
            get {
                return ResourceManager.GetString("BR_ERR_ECOLabIDUnknown", resourceCulture);
            }
        }
        
        public static string BR_ERR_ECOLabIDUnknownVD {
            get {
                return ResourceManager.GetString("BR_ERR_ECOLabIDUnknownVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_ECOLabIntMethodInvalid {
            get {
                return ResourceManager.GetString("BR_ERR_ECOLabIntMethodInvalid", resourceCulture);
            }
        }
        
        public static string BR_ERR_ELWithoutAD {
            get {
                return ResourceManager.GetString("BR_ERR_ELWithoutAD", resourceCulture);
            }
        }
        
        public static string BR_ERR_EncroachmentNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_EncroachmentNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_EnergyEquationSupported {
            get {
                return ResourceManager.GetString("BR_ERR_EnergyEquationSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_ErrorsInReading {
            get {
                return ResourceManager.GetString("BR_ERR_ErrorsInReading", resourceCulture);
            }
        }
        
        public static string BR_ERR_ErrorsInReadingVD {
            get {
                return ResourceManager.GetString("BR_ERR_ErrorsInReadingVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_FFNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_FFNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_FileFormatOld {
            get {
                return ResourceManager.GetString("BR_ERR_FileFormatOld", resourceCulture);
            }
        }
        
        public static string BR_ERR_FileFormatOldVD {
            get {
                return ResourceManager.GetString("BR_ERR_FileFormatOldVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_FileIsReadOnly {
            get {
                return ResourceManager.GetString("BR_ERR_FileIsReadOnly", resourceCulture);
            }
        }
        
        public static string BR_ERR_FileIsReadOnlyVD {
            get {
                return ResourceManager.GetString("BR_ERR_FileIsReadOnlyVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_FileNotFound {
            get {
                return ResourceManager.GetString("BR_ERR_FileNotFound", resourceCulture);
            }
        }
        
        public static string BR_ERR_FileNotFoundVD {
            get {
                return ResourceManager.GetString("BR_ERR_FileNotFoundVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_FilePathNotDefined {
            get {
                return ResourceManager.GetString("BR_ERR_FilePathNotDefined", resourceCulture);
            }
        }
        
        public static string BR_ERR_FilePathNotDefinedVD {
            get {
                return ResourceManager.GetString("BR_ERR_FilePathNotDefinedVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_FileVersionWrong {
            get {
                return ResourceManager.GetString("BR_ERR_FileVersionWrong", resourceCulture);
            }
        }
        
        public static string BR_ERR_FileVersionWrongVD {
            get {
                return ResourceManager.GetString("BR_ERR_FileVersionWrongVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_FullyDynamicWaveApproxNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_FullyDynamicWaveApproxNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_GroundWaterHeadSpatialNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_GroundWaterHeadSpatialNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_HeatBalanceNotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_HeatBalanceNotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_HourOfDayOutOfRange {
            get {
                return ResourceManager.GetString("BR_ERR_HourOfDayOutOfRange", resourceCulture);
            }
        }
        
        public static string BR_ERR_HourOfDayOutOfRangeVD {
            get {
                return ResourceManager.GetString("BR_ERR_HourOfDayOutOfRangeVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_ICENotSupported {
            get {
                return ResourceManager.GetString("BR_ERR_ICENotSupported", resourceCulture);
            }
        }
        
        public static string BR_ERR_InvalidItemsFoundInGroundWaterHeadBoundary {
            get {
                return ResourceManager.GetString("BR_ERR_InvalidItemsFoundInGroundWaterHeadBoundary", resourceCulture);
            }
        }
        
        public static string BR_ERR_InvalidItemsInWindBoundary {
            get {
                return ResourceManager.GetString("BR_ERR_InvalidItemsInWindBoundary", resourceCulture);
            }
        }
        
        public static string BR_ERR_InvalidItemsInWindBoundaryVD {
            get {
                return ResourceManager.GetString("BR_ERR_InvalidItemsInWindBoundaryVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_ItemNotHandled {
            get {
                return ResourceManager.GetString("BR_ERR_ItemNotHandled", resourceCulture);
            }
        }
        
        public static string BR_ERR_LinkChannelAddStor {
            get {
                return ResourceManager.GetString("BR_ERR_LinkChannelAddStor", resourceCulture);
            }
        }
        
        public static string BR_ERR_LinkChannelAddStorAddProcData {
            get {
                return ResourceManager.GetString("BR_ERR_LinkChannelAddStorAddProcData", resourceCulture);
            }
        }
        
        public static string BR_ERR_LinkChannelAddStorAddProcDataVD {
            get {
                return ResourceManager.GetString("BR_ERR_LinkChannelAddStorAddProcDataVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_LinkChannelAddStorageAndConnection {
            get {
                return ResourceManager.GetString("BR_ERR_LinkChannelAddStorageAndConnection", resourceCulture);
            }
        }
        
        public static string BR_ERR_LinkChannelAddStorageAndConnectionVD {
            get {
                return ResourceManager.GetString("BR_ERR_LinkChannelAddStorageAndConnectionVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_LinkChannelAddStorProcData {
            get {
                return ResourceManager.GetString("BR_ERR_LinkChannelAddStorProcData", resourceCulture);
            }
        }
        
        public static string BR_ERR_LinkChannelAddStorProcDataVD {
            get {
                return ResourceManager.GetString("BR_ERR_LinkChannelAddStorProcDataVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_LinkChannelAddStorVD {
            get {
                return ResourceManager.GetString("BR_ERR_LinkChannelAddStorVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_LinkChannelAddStorZeroDownstream {
            get {
                return ResourceManager.GetString("BR_ERR_LinkChannelAddStorZeroDownstream", resourceCulture);
            }
        }
        
        public static string BR_ERR_LinkChannelAddStorZeroUpstream {
            get {
                return ResourceManager.GetString("BR_ERR_LinkChannelAddStorZeroUpstream", resourceCulture);
            }
        }
        
        public static string BR_ERR_LinkChannelBedLevelBelowBLDownstream {
            get {
                return ResourceManager.GetString("BR_ERR_LinkChannelBedLevelBelowBLDownstream", resourceCulture);
            }
        }
        
        public static string BR_ERR_LinkChannelBedLevelBelowBLUpstream {
            get {
                return ResourceManager.GetString("BR_ERR_LinkChannelBedLevelBelowBLUpstream", resourceCulture);
            }
        }
        
        public static string BR_ERR_LinkChannelClosedBnd {
            get {
                return ResourceManager.GetString("BR_ERR_LinkChannelClosedBnd", resourceCulture);
            }
        }
        
        public static string BR_ERR_LinkChannelClosedBndVD {
            get {
                return ResourceManager.GetString("BR_ERR_LinkChannelClosedBndVD", resourceCulture);
            }
        }
        
        public static string BR_ERR_LinkChannelNoGeometry {
            get {
                return ResourceManager.GetString("BR_ERR_LinkChannelNoGeometry", resourceCulture);
            }
        }
    }
}
