namespace LANNOLOR.Mike1D.Generic {
    public partial class LANNOLOR_Mike1D_Generic {
        
        public static string MU_ERR_ADComponentDoubleInitValue {
            get {
                return ResourceManager.GetString("MU_ERR_ADComponentDoubleInitValue", resourceCulture);
            }
        }
        
        public static string MU_ERR_ADComponentDoubleInitValueVD {
            get {
                return ResourceManager.GetString("MU_ERR_ADComponentDoubleInitValueVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ADDispersionDoubleInitValue {
            get {
                return ResourceManager.GetString("MU_ERR_ADDispersionDoubleInitValue", resourceCulture);
            }
        }
        
        public static string MU_ERR_ADDispersionDoubleInitValueVD {
            get {
                return ResourceManager.GetString("MU_ERR_ADDispersionDoubleInitValueVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ADLoadTypeNotSupp {
            get {
                return ResourceManager.GetString("MU_ERR_ADLoadTypeNotSupp", resourceCulture);
            }
        }
        
        public static string MU_ERR_ADLoadTypeNotSuppVD {
            get {
                return ResourceManager.GetString("MU_ERR_ADLoadTypeNotSuppVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ADNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_ADNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_ADPFileNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_ADPFileNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_ADPFileNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_ADPFileNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ADPNetworkNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_ADPNetworkNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_ADPRunoffNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_ADPRunoffNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_ADResultFileExists {
            get {
                return ResourceManager.GetString("MU_ERR_ADResultFileExists", resourceCulture);
            }
        }
        
        public static string MU_ERR_BndCatchmentNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_BndCatchmentNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_BndCatchmentNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_BndCatchmentNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_BndDiffLoadType {
            get {
                return ResourceManager.GetString("MU_ERR_BndDiffLoadType", resourceCulture);
            }
        }
        
        public static string MU_ERR_BndDiffLoadTypeVD {
            get {
                return ResourceManager.GetString("MU_ERR_BndDiffLoadTypeVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_BndModeNotDefined {
            get {
                return ResourceManager.GetString("MU_ERR_BndModeNotDefined", resourceCulture);
            }
        }
        
        public static string MU_ERR_BndModeNotDefinedVD {
            get {
                return ResourceManager.GetString("MU_ERR_BndModeNotDefinedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_BoundaryIDDuplicate {
            get {
                return ResourceManager.GetString("MU_ERR_BoundaryIDDuplicate", resourceCulture);
            }
        }
        
        public static string MU_ERR_BoundaryIDDuplicateVD {
            get {
                return ResourceManager.GetString("MU_ERR_BoundaryIDDuplicateVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_BoundaryItemNameNotDefined {
            get {
                return ResourceManager.GetString("MU_ERR_BoundaryItemNameNotDefined", resourceCulture);
            }
        }
        
        public static string MU_ERR_BoundaryItemNameNotDefinedVD {
            get {
                return ResourceManager.GetString("MU_ERR_BoundaryItemNameNotDefinedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_BoundaryItemTypeUnknown {
            get {
                return ResourceManager.GetString("MU_ERR_BoundaryItemTypeUnknown", resourceCulture);
            }
        }
        
        public static string MU_ERR_BoundaryItemTypeUnknownVD {
            get {
                return ResourceManager.GetString("MU_ERR_BoundaryItemTypeUnknownVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_BoundarySourceTypeNotHandled {
            get {
                return ResourceManager.GetString("MU_ERR_BoundarySourceTypeNotHandled", resourceCulture);
            }
        }
        
        public static string MU_ERR_BoundarySourceTypeNotHandledVD {
            get {
                return ResourceManager.GetString("MU_ERR_BoundarySourceTypeNotHandledVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_BoundaryWithoutID {
            get {
                return ResourceManager.GetString("MU_ERR_BoundaryWithoutID", resourceCulture);
            }
        }
        
        public static string MU_ERR_CannotMixStormRunoff {
            get {
                return ResourceManager.GetString("MU_ERR_CannotMixStormRunoff", resourceCulture);
            }
        }
        
        public static string MU_ERR_CannotMixStormRunoffVD {
            get {
                return ResourceManager.GetString("MU_ERR_CannotMixStormRunoffVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_CannotReadCatchmentArea {
            get {
                return ResourceManager.GetString("MU_ERR_CannotReadCatchmentArea", resourceCulture);
            }
        }
        
        public static string MU_ERR_CannotReadCatchmentAreaVD {
            get {
                return ResourceManager.GetString("MU_ERR_CannotReadCatchmentAreaVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_CannotUseBothRRModelAndRRCDResults {
            get {
                return ResourceManager.GetString("MU_ERR_CannotUseBothRRModelAndRRCDResults", resourceCulture);
            }
        }
        
        public static string MU_ERR_CannotUseHDDemoLicense {
            get {
                return ResourceManager.GetString("MU_ERR_CannotUseHDDemoLicense", resourceCulture);
            }
        }
        
        public static string MU_ERR_CannotUseHDDemoLicenseVD {
            get {
                return ResourceManager.GetString("MU_ERR_CannotUseHDDemoLicenseVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_CannotUseRRDemoLicense {
            get {
                return ResourceManager.GetString("MU_ERR_CannotUseRRDemoLicense", resourceCulture);
            }
        }
        
        public static string MU_ERR_CannotUseRRDemoLicenseVD {
            get {
                return ResourceManager.GetString("MU_ERR_CannotUseRRDemoLicenseVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_CatchADBndNotSupp {
            get {
                return ResourceManager.GetString("MU_ERR_CatchADBndNotSupp", resourceCulture);
            }
        }
        
        public static string MU_ERR_CatchBndDiffLoadType {
            get {
                return ResourceManager.GetString("MU_ERR_CatchBndDiffLoadType", resourceCulture);
            }
        }
        
        public static string MU_ERR_CatchBndDiffLoadTypeVD {
            get {
                return ResourceManager.GetString("MU_ERR_CatchBndDiffLoadTypeVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_CatchmentConnectionTypeNotDefined {
            get {
                return ResourceManager.GetString("MU_ERR_CatchmentConnectionTypeNotDefined", resourceCulture);
            }
        }
        
        public static string MU_ERR_CatchmentConnectionTypeNotDefinedVD {
            get {
                return ResourceManager.GetString("MU_ERR_CatchmentConnectionTypeNotDefinedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ComponentTypeNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_ComponentTypeNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_ComponentTypeNotSupportedVD {
            get {
                return ResourceManager.GetString("MU_ERR_ComponentTypeNotSupportedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ConditionFuncActiveNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_ConditionFuncActiveNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_ConditionFuncActiveNotUnique {
            get {
                return ResourceManager.GetString("MU_ERR_ConditionFuncActiveNotUnique", resourceCulture);
            }
        }
        
        public static string MU_ERR_ConditionFuncActiveNotUniqueHint {
            get {
                return ResourceManager.GetString("MU_ERR_ConditionFuncActiveNotUniqueHint", resourceCulture);
            }
        }
        
        public static string MU_ERR_ConditionOperatorUndefined {
            get {
                return ResourceManager.GetString("MU_ERR_ConditionOperatorUndefined", resourceCulture);
            }
        }
        
        public static string MU_ERR_ConnectionTypeNoDefined {
            get {
                return ResourceManager.GetString("MU_ERR_ConnectionTypeNoDefined", resourceCulture);
            }
        }
        
        public static string MU_ERR_ConnectionTypeNoDefinedVD {
            get {
                return ResourceManager.GetString("MU_ERR_ConnectionTypeNoDefinedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_CouldNotFindBoundaryItem {
            get {
                return ResourceManager.GetString("MU_ERR_CouldNotFindBoundaryItem", resourceCulture);
            }
        }
        
        public static string MU_ERR_CouldNotFindBoundaryItemVD {
            get {
                return ResourceManager.GetString("MU_ERR_CouldNotFindBoundaryItemVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_CouldNotFindGDBDirectory {
            get {
                return ResourceManager.GetString("MU_ERR_CouldNotFindGDBDirectory", resourceCulture);
            }
        }
        
        public static string MU_ERR_CouldNotFindGDBDirectoryVD {
            get {
                return ResourceManager.GetString("MU_ERR_CouldNotFindGDBDirectoryVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_CouldNotFindMDBFile {
            get {
                return ResourceManager.GetString("MU_ERR_CouldNotFindMDBFile", resourceCulture);
            }
        }
        
        public static string MU_ERR_CouldNotFindMDBFileDV {
            get {
                return ResourceManager.GetString("MU_ERR_CouldNotFindMDBFileDV", resourceCulture);
            }
        }
        
        public static string MU_ERR_CouldNotFindValveEndNode {
            get {
                return ResourceManager.GetString("MU_ERR_CouldNotFindValveEndNode", resourceCulture);
            }
        }
        
        public static string MU_ERR_CouldNotFindValveEndNodeVD {
            get {
                return ResourceManager.GetString("MU_ERR_CouldNotFindValveEndNodeVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_CouldNotFindValveStartNode {
            get {
                return ResourceManager.GetString("MU_ERR_CouldNotFindValveStartNode", resourceCulture);
            }
        }
        
        public static string MU_ERR_CouldNotFindValveStartNodeVD {
            get {
                return ResourceManager.GetString("MU_ERR_CouldNotFindValveStartNodeVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_CouldNotFindXS {
            get {
                return ResourceManager.GetString("MU_ERR_CouldNotFindXS", resourceCulture);
            }
        }
        
        public static string MU_ERR_CouldNotFindXSVD {
            get {
                return ResourceManager.GetString("MU_ERR_CouldNotFindXSVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_CouldNotReachXSForLink {
            get {
                return ResourceManager.GetString("MU_ERR_CouldNotReachXSForLink", resourceCulture);
            }
        }
        
        public static string MU_ERR_CouldNotReachXSForLinkVD {
            get {
                return ResourceManager.GetString("MU_ERR_CouldNotReachXSForLinkVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_CrestLevelBelowBottomLevel {
            get {
                return ResourceManager.GetString("MU_ERR_CrestLevelBelowBottomLevel", resourceCulture);
            }
        }
        
        public static string MU_ERR_CrestLevelBelowBottomLevelVD {
            get {
                return ResourceManager.GetString("MU_ERR_CrestLevelBelowBottomLevelVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_CRSHWNonIncreasingH {
            get {
                return ResourceManager.GetString("MU_ERR_CRSHWNonIncreasingH", resourceCulture);
            }
        }
        
        public static string MU_ERR_CRSHWNonIncreasingHVD {
            get {
                return ResourceManager.GetString("MU_ERR_CRSHWNonIncreasingHVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_CRSHWToFewPoints {
            get {
                return ResourceManager.GetString("MU_ERR_CRSHWToFewPoints", resourceCulture);
            }
        }
        
        public static string MU_ERR_CRSHWToFewPointsVD {
            get {
                return ResourceManager.GetString("MU_ERR_CRSHWToFewPointsVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_DailyPatternDataWithoutID {
            get {
                return ResourceManager.GetString("MU_ERR_DailyPatternDataWithoutID", resourceCulture);
            }
        }
        
        public static string MU_ERR_DailyPatternWithoutID {
            get {
                return ResourceManager.GetString("MU_ERR_DailyPatternWithoutID", resourceCulture);
            }
        }
        
        public static string MU_ERR_DailyPatternWithoutValue {
            get {
                return ResourceManager.GetString("MU_ERR_DailyPatternWithoutValue", resourceCulture);
            }
        }
        
        public static string MU_ERR_DailyPatternWithoutValueVD {
            get {
                return ResourceManager.GetString("MU_ERR_DailyPatternWithoutValueVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_DischargeSensorNotUnique {
            get {
                return ResourceManager.GetString("MU_ERR_DischargeSensorNotUnique", resourceCulture);
            }
        }
        
        public static string MU_ERR_DischargeSensorNotUniqueVD {
            get {
                return ResourceManager.GetString("MU_ERR_DischargeSensorNotUniqueVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_DispersionFactorNotSet {
            get {
                return ResourceManager.GetString("MU_ERR_DispersionFactorNotSet", resourceCulture);
            }
        }
        
        public static string MU_ERR_DuplicateId {
            get {
                return ResourceManager.GetString("MU_ERR_DuplicateId", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabADCompNotDefined {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabADCompNotDefined", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabADCompNotDefinedVD {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabADCompNotDefinedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabADCompNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabADCompNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabADCompNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabADCompNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabCompIDNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabCompIDNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabCompIDNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabCompIDNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabConstNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabConstNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabConstNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabConstNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabConstUnknown {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabConstUnknown", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabConstUnknownVD {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabConstUnknownVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabFileNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabFileNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabFileNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabFileNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabForcingNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabForcingNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabForcingNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabForcingNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabIntMethodInvalid {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabIntMethodInvalid", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabMultipleTemp {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabMultipleTemp", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabTemp {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabTemp", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabTempNotDefined {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabTempNotDefined", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabTempNotDefinedVD {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabTempNotDefinedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabTempUnknown {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabTempUnknown", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabTempUnknownVD {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabTempUnknownVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ECOLabTempVD {
            get {
                return ResourceManager.GetString("MU_ERR_ECOLabTempVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_EnableToOpenESRIWorkspace {
            get {
                return ResourceManager.GetString("MU_ERR_EnableToOpenESRIWorkspace", resourceCulture);
            }
        }
        
        public static string MU_ERR_ESRILicenseError {
            get {
                return ResourceManager.GetString("MU_ERR_ESRILicenseError", resourceCulture);
            }
        }
        
        public static string MU_ERR_ESRILicenseErrorVD {
            get {
                return ResourceManager.GetString("MU_ERR_ESRILicenseErrorVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ESRILicenseNotAvailable {
            get {
                return ResourceManager.GetString("MU_ERR_ESRILicenseNotAvailable", resourceCulture);
            }
        }
        
        public static string MU_ERR_FunctionNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_FunctionNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_FunctionNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_FunctionNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_GeoCompNotSupp {
            get {
                return ResourceManager.GetString("MU_ERR_GeoCompNotSupp", resourceCulture);
            }
        }
        
        public static string MU_ERR_GeoCompNotSuppVD {
            get {
                return ResourceManager.GetString("MU_ERR_GeoCompNotSuppVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_GlobalCrossSectionAlreadyDefined {
            get {
                return ResourceManager.GetString("MU_ERR_GlobalCrossSectionAlreadyDefined", resourceCulture);
            }
        }
        
        public static string MU_ERR_GlobalCrossSectionAlreadyDefinedVD {
            get {
                return ResourceManager.GetString("MU_ERR_GlobalCrossSectionAlreadyDefinedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_HDResultFileExists {
            get {
                return ResourceManager.GetString("MU_ERR_HDResultFileExists", resourceCulture);
            }
        }
        
        public static string MU_ERR_HDResultFileExistsHint {
            get {
                return ResourceManager.GetString("MU_ERR_HDResultFileExistsHint", resourceCulture);
            }
        }
        
        public static string MU_ERR_HDResultFileExistsVD {
            get {
                return ResourceManager.GetString("MU_ERR_HDResultFileExistsVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_InternalQHWeir {
            get {
                return ResourceManager.GetString("MU_ERR_InternalQHWeir", resourceCulture);
            }
        }
        
        public static string MU_ERR_InternalQHWeirVD {
            get {
                return ResourceManager.GetString("MU_ERR_InternalQHWeirVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_InvalidTAMethodNumber {
            get {
                return ResourceManager.GetString("MU_ERR_InvalidTAMethodNumber", resourceCulture);
            }
        }
        
        public static string MU_ERR_InvalidTAMethodNumberVD {
            get {
                return ResourceManager.GetString("MU_ERR_InvalidTAMethodNumberVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ItemNameNotDefined {
            get {
                return ResourceManager.GetString("MU_ERR_ItemNameNotDefined", resourceCulture);
            }
        }
        
        public static string MU_ERR_ItemNameNotDefinedVD {
            get {
                return ResourceManager.GetString("MU_ERR_ItemNameNotDefinedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ItemTypeNotDefined {
            get {
                return ResourceManager.GetString("MU_ERR_ItemTypeNotDefined", resourceCulture);
            }
        }
        
        public static string MU_ERR_ItemTypeNotDefinedVD {
            get {
                return ResourceManager.GetString("MU_ERR_ItemTypeNotDefinedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_JobListGenerationNotSupported {
            get {
                return ResourceManager.GetString("MU_ERR_JobListGenerationNotSupported", resourceCulture);
            }
        }
        
        public static string MU_ERR_LCDoesNotExist {
            get {
                return ResourceManager.GetString("MU_ERR_LCDoesNotExist", resourceCulture);
            }
        }
        
        public static string MU_ERR_LCDoesNotExistVD {
            get {
                return ResourceManager.GetString("MU_ERR_LCDoesNotExistVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_LicenseCapacityExceededRRMU {
            get {
                return ResourceManager.GetString("MU_ERR_LicenseCapacityExceededRRMU", resourceCulture);
            }
        }
        
        public static string MU_ERR_LicenseCapacityExceededRRMUVD {
            get {
                return ResourceManager.GetString("MU_ERR_LicenseCapacityExceededRRMUVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_LoadCategoryNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_LoadCategoryNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_LoadCategoryNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_LoadCategoryNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_ManholeDiameterZero {
            get {
                return ResourceManager.GetString("MU_ERR_ManholeDiameterZero", resourceCulture);
            }
        }
        
        public static string MU_ERR_ManholeDiameterZeroVD {
            get {
                return ResourceManager.GetString("MU_ERR_ManholeDiameterZeroVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_MaterialNotFound {
            get {
                return ResourceManager.GetString("MU_ERR_MaterialNotFound", resourceCulture);
            }
        }
        
        public static string MU_ERR_MaterialNotFoundVD {
            get {
                return ResourceManager.GetString("MU_ERR_MaterialNotFoundVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_MissingMusFile {
            get {
                return ResourceManager.GetString("MU_ERR_MissingMusFile", resourceCulture);
            }
        }
        
        public static string MU_ERR_MissingMusFileVD {
            get {
                return ResourceManager.GetString("MU_ERR_MissingMusFileVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_MissingRunoffBParameters {
            get {
                return ResourceManager.GetString("MU_ERR_MissingRunoffBParameters", resourceCulture);
            }
        }
        
        public static string MU_ERR_MissingRunoffBParametersHint {
            get {
                return ResourceManager.GetString("MU_ERR_MissingRunoffBParametersHint", resourceCulture);
            }
        }
        
        public static string MU_ERR_MissingRunoffBParametersVD {
            get {
                return ResourceManager.GetString("MU_ERR_MissingRunoffBParametersVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_MissingRunoffCParameters {
            get {
                return ResourceManager.GetString("MU_ERR_MissingRunoffCParameters", resourceCulture);
            }
        }
        
        public static string MU_ERR_MissingRunoffCParametersHint {
            get {
                return ResourceManager.GetString("MU_ERR_MissingRunoffCParametersHint", resourceCulture);
            }
        }
        
        public static string MU_ERR_MissingRunoffCParametersVD {
            get {
                return ResourceManager.GetString("MU_ERR_MissingRunoffCParametersVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_MissingTAParameters {
            get {
                return ResourceManager.GetString("MU_ERR_MissingTAParameters", resourceCulture);
            }
        }
        
        public static string MU_ERR_MissingTAParametersHint {
            get {
                return ResourceManager.GetString("MU_ERR_MissingTAParametersHint", resourceCulture);
            }
        }
        
        public static string MU_ERR_MissingTAParametersVD {
            get {
                return ResourceManager.GetString("MU_ERR_MissingTAParametersVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_MUDMFilenameEmpty {
            get {
                return ResourceManager.GetString("MU_ERR_MUDMFilenameEmpty", resourceCulture);
            }
        }
        
        public static string MU_ERR_MUDMFilenameNotValid {
            get {
                return ResourceManager.GetString("MU_ERR_MUDMFilenameNotValid", resourceCulture);
            }
        }
        
        public static string MU_ERR_MUDMFilenameNotValidVD {
            get {
                return ResourceManager.GetString("MU_ERR_MUDMFilenameNotValidVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_MUDMValueNotDefined {
            get {
                return ResourceManager.GetString("MU_ERR_MUDMValueNotDefined", resourceCulture);
            }
        }
        
        public static string MU_ERR_MUDMValueNotDefinedVD {
            get {
                return ResourceManager.GetString("MU_ERR_MUDMValueNotDefinedVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoCapacityCurve {
            get {
                return ResourceManager.GetString("MU_ERR_NoCapacityCurve", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoCapacityCurveData {
            get {
                return ResourceManager.GetString("MU_ERR_NoCapacityCurveData", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoCapacityCurveDataVD {
            get {
                return ResourceManager.GetString("MU_ERR_NoCapacityCurveDataVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoCapacityCurveVD {
            get {
                return ResourceManager.GetString("MU_ERR_NoCapacityCurveVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoConstantFlowValue {
            get {
                return ResourceManager.GetString("MU_ERR_NoConstantFlowValue", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoConstantFlowValueVD {
            get {
                return ResourceManager.GetString("MU_ERR_NoConstantFlowValueVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoDiurnalPattern {
            get {
                return ResourceManager.GetString("MU_ERR_NoDiurnalPattern", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoDiurnalPatternVD {
            get {
                return ResourceManager.GetString("MU_ERR_NoDiurnalPatternVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoDownstreamNodeIDForWeir {
            get {
                return ResourceManager.GetString("MU_ERR_NoDownstreamNodeIDForWeir", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoDownstreamNodeIDForWeirVD {
            get {
                return ResourceManager.GetString("MU_ERR_NoDownstreamNodeIDForWeirVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoECOLabComponent {
            get {
                return ResourceManager.GetString("MU_ERR_NoECOLabComponent", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoECOLabTemplate {
            get {
                return ResourceManager.GetString("MU_ERR_NoECOLabTemplate", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoGeometryForBasin {
            get {
                return ResourceManager.GetString("MU_ERR_NoGeometryForBasin", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoGeometryForBasinVD {
            get {
                return ResourceManager.GetString("MU_ERR_NoGeometryForBasinVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoHeadlossDefined {
            get {
                return ResourceManager.GetString("MU_ERR_NoHeadlossDefined", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoHeadlossDefinedDV {
            get {
                return ResourceManager.GetString("MU_ERR_NoHeadlossDefinedDV", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoHotStartFile {
            get {
                return ResourceManager.GetString("MU_ERR_NoHotStartFile", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoLogicalConditions {
            get {
                return ResourceManager.GetString("MU_ERR_NoLogicalConditions", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoLogicalConditionsVD {
            get {
                return ResourceManager.GetString("MU_ERR_NoLogicalConditionsVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoMinCapacityCurve {
            get {
                return ResourceManager.GetString("MU_ERR_NoMinCapacityCurve", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoMinCapacityCurveVD {
            get {
                return ResourceManager.GetString("MU_ERR_NoMinCapacityCurveVD", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoProjectInDB {
            get {
                return ResourceManager.GetString("MU_ERR_NoProjectInDB", resourceCulture);
            }
        }
        
        public static string MU_ERR_NoQHTableForWeir {
            get {
                return ResourceManager.GetString("MU_ERR_NoQHTableForWeir", resourceCulture);
            }
        }
    }
}
