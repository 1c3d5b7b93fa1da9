namespace LANNOLOR.Mike1D.Generic {
    public partial class LANNOLOR_Mike1D_Generic {
        
        public static string ND_WAR_ReachEndNodeTopLevelMismatchVD {
            get {
                return ResourceManager.GetString("ND_WAR_ReachEndNodeTopLevelMismatchVD", resourceCulture);
            }
        }
        
        public static string ND_WAR_ReachStartNodeTopLevelMismatch {
            get {
                return ResourceManager.GetString("ND_WAR_ReachStartNodeTopLevelMismatch", resourceCulture);
            }
        }
        
        public static string ND_WAR_ReachStartNodeTopLevelMismatchVD {
            get {
                return ResourceManager.GetString("ND_WAR_ReachStartNodeTopLevelMismatchVD", resourceCulture);
            }
        }
        
        public static string ND_WAR_RemovableStructureLocationNotFound {
            get {
                return ResourceManager.GetString("ND_WAR_RemovableStructureLocationNotFound", resourceCulture);
            }
        }
        
        public static string ND_WAR_RemovableStructureLocationNotFoundVD {
            get {
                return ResourceManager.GetString("ND_WAR_RemovableStructureLocationNotFoundVD", resourceCulture);
            }
        }
        
        public static string ND_WAR_RemovableStructureReachNotFound {
            get {
                return ResourceManager.GetString("ND_WAR_RemovableStructureReachNotFound", resourceCulture);
            }
        }
        
        public static string ND_WAR_RemovableStructureReachNotFoundVD {
            get {
                return ResourceManager.GetString("ND_WAR_RemovableStructureReachNotFoundVD", resourceCulture);
            }
        }
        
        public static string ND_WAR_RoutingElementsWillBeSorted {
            get {
                return ResourceManager.GetString("ND_WAR_RoutingElementsWillBeSorted", resourceCulture);
            }
        }
        
        public static string PD_ERR_CrossSectionNotFound {
            get {
                return ResourceManager.GetString("PD_ERR_CrossSectionNotFound", resourceCulture);
            }
        }
        
        public static string PD_ERR_CrossSectionNotFoundVD {
            get {
                return ResourceManager.GetString("PD_ERR_CrossSectionNotFoundVD", resourceCulture);
            }
        }
        
        public static string PD_ERR_InvalidElementInPDResultFile {
            get {
                return ResourceManager.GetString("PD_ERR_InvalidElementInPDResultFile", resourceCulture);
            }
        }
        
        public static string PD_ERR_InvalidElementInPDResultFileVD {
            get {
                return ResourceManager.GetString("PD_ERR_InvalidElementInPDResultFileVD", resourceCulture);
            }
        }
        
        public static string PD_ERR_OnlyManningsMSupported {
            get {
                return ResourceManager.GetString("PD_ERR_OnlyManningsMSupported", resourceCulture);
            }
        }
        
        public static string PD_ERR_OnlyManningsMSupportedVD {
            get {
                return ResourceManager.GetString("PD_ERR_OnlyManningsMSupportedVD", resourceCulture);
            }
        }
        
        public static string PD_ERR_ReachIdNotSet {
            get {
                return ResourceManager.GetString("PD_ERR_ReachIdNotSet", resourceCulture);
            }
        }
        
        public static string PD_ERR_ReachIsNotCircular {
            get {
                return ResourceManager.GetString("PD_ERR_ReachIsNotCircular", resourceCulture);
            }
        }
        
        public static string PD_ERR_ReachIsNotCircularVD {
            get {
                return ResourceManager.GetString("PD_ERR_ReachIsNotCircularVD", resourceCulture);
            }
        }
        
        public static string PD_ERR_ReachNotFoundInPDResultLoad {
            get {
                return ResourceManager.GetString("PD_ERR_ReachNotFoundInPDResultLoad", resourceCulture);
            }
        }
        
        public static string PD_ERR_ReachNotFoundInPDResultLoadVD {
            get {
                return ResourceManager.GetString("PD_ERR_ReachNotFoundInPDResultLoadVD", resourceCulture);
            }
        }
        
        public static string PD_ERR_TabulatedFlowresistanceCannotBeUsedInPipeDesign {
            get {
                return ResourceManager.GetString("PD_ERR_TabulatedFlowresistanceCannotBeUsedInPipeDesign", resourceCulture);
            }
        }
        
        public static string PD_ERR_TabulatedFlowresistanceCannotBeUsedInPipeDesignVD {
            get {
                return ResourceManager.GetString("PD_ERR_TabulatedFlowresistanceCannotBeUsedInPipeDesignVD", resourceCulture);
            }
        }
        
        public static string PD_ERR_UnableToReadPDResultFile {
            get {
                return ResourceManager.GetString("PD_ERR_UnableToReadPDResultFile", resourceCulture);
            }
        }
        
        public static string PD_ERR_UnableToReadPDResultFileVD {
            get {
                return ResourceManager.GetString("PD_ERR_UnableToReadPDResultFileVD", resourceCulture);
            }
        }
        
        public static string PD_ERR_UnableToWritePDResultFile {
            get {
                return ResourceManager.GetString("PD_ERR_UnableToWritePDResultFile", resourceCulture);
            }
        }
        
        public static string PD_ERR_UnableToWritePDResultFileVD {
            get {
                return ResourceManager.GetString("PD_ERR_UnableToWritePDResultFileVD", resourceCulture);
            }
        }
        
        public static string PD_WAR_InvertLevelsNotAdjust {
            get {
                return ResourceManager.GetString("PD_WAR_InvertLevelsNotAdjust", resourceCulture);
            }
        }
        
        public static string PD_WAR_InvertLevelsNotAdjustVD {
            get {
                return ResourceManager.GetString("PD_WAR_InvertLevelsNotAdjustVD", resourceCulture);
            }
        }
        
        public static string PD_WAR_ReachNotFound {
            get {
                return ResourceManager.GetString("PD_WAR_ReachNotFound", resourceCulture);
            }
        }
        
        public static string PD_WAR_ReachNotFoundVD {
            get {
                return ResourceManager.GetString("PD_WAR_ReachNotFoundVD", resourceCulture);
            }
        }
        
        public static string RD_ERR_FileNotFound {
            get {
                return ResourceManager.GetString("RD_ERR_FileNotFound", resourceCulture);
            }
        }
        
        public static string RD_ERR_FileNotFoundVD {
            get {
                return ResourceManager.GetString("RD_ERR_FileNotFoundVD", resourceCulture);
            }
        }
        
        public static string RD_ERR_NoConnection {
            get {
                return ResourceManager.GetString("RD_ERR_NoConnection", resourceCulture);
            }
        }
        
        public static string RD_ERR_PRFMissingNetworkData {
            get {
                return ResourceManager.GetString("RD_ERR_PRFMissingNetworkData", resourceCulture);
            }
        }
        
        public static string RD_WAR_CouldNotDetermineRes1dBridgeVersion {
            get {
                return ResourceManager.GetString("RD_WAR_CouldNotDetermineRes1dBridgeVersion", resourceCulture);
            }
        }
        
        public static string RD_WAR_CouldNotDetermineRes1dBridgeVersionVD {
            get {
                return ResourceManager.GetString("RD_WAR_CouldNotDetermineRes1dBridgeVersionVD", resourceCulture);
            }
        }
        
        public static string RD_WAR_NoDataItemsInResultFile {
            get {
                return ResourceManager.GetString("RD_WAR_NoDataItemsInResultFile", resourceCulture);
            }
        }
        
        public static string RD_WAR_NoDataItemsInResultFileVD {
            get {
                return ResourceManager.GetString("RD_WAR_NoDataItemsInResultFileVD", resourceCulture);
            }
        }
        
        public static string RD_WAR_NotAReadBridge {
            get {
                return ResourceManager.GetString("RD_WAR_NotAReadBridge", resourceCulture);
            }
        }
        
        public static string RD_WAR_NotAReadBridgeVD {
            get {
                return ResourceManager.GetString("RD_WAR_NotAReadBridgeVD", resourceCulture);
            }
        }
        
        public static string RD_WAR_UsingOldRes1DBridge {
            get {
                return ResourceManager.GetString("RD_WAR_UsingOldRes1DBridge", resourceCulture);
            }
        }
        
        public static string RD_WAR_UsingOldRes1DBridgeVD {
            get {
                return ResourceManager.GetString("RD_WAR_UsingOldRes1DBridgeVD", resourceCulture);
            }
        }
        
        public static string RES_ERR_AppendFileItemMisMatch {
            get {
                return ResourceManager.GetString("RES_ERR_AppendFileItemMisMatch", resourceCulture);
            }
        }
        
        public static string RES_ERR_AppendFileItemMisMatchVD {
            get {
                return ResourceManager.GetString("RES_ERR_AppendFileItemMisMatchVD", resourceCulture);
            }
        }
        
        public static string RES_ERR_AppendFileNotExist {
            get {
                return ResourceManager.GetString("RES_ERR_AppendFileNotExist", resourceCulture);
            }
        }
        
        public static string RES_ERR_AppendFileNotExistVD {
            get {
                return ResourceManager.GetString("RES_ERR_AppendFileNotExistVD", resourceCulture);
            }
        }
        
        public static string RES_ERR_AppendFileStartTime {
            get {
                return ResourceManager.GetString("RES_ERR_AppendFileStartTime", resourceCulture);
            }
        }
        
        public static string RES_ERR_AppendFileStartTimeVD {
            get {
                return ResourceManager.GetString("RES_ERR_AppendFileStartTimeVD", resourceCulture);
            }
        }
        
        public static string RES_ERR_AppendFileVersionMismatch {
            get {
                return ResourceManager.GetString("RES_ERR_AppendFileVersionMismatch", resourceCulture);
            }
        }
        
        public static string RES_ERR_AppendNodeQuantitySizeMismatch {
            get {
                return ResourceManager.GetString("RES_ERR_AppendNodeQuantitySizeMismatch", resourceCulture);
            }
        }
        
        public static string RES_ERR_AppendNodeQuantitySizeMismatchVD {
            get {
                return ResourceManager.GetString("RES_ERR_AppendNodeQuantitySizeMismatchVD", resourceCulture);
            }
        }
        
        public static string RES_ERR_AppendQuantityMismatch {
            get {
                return ResourceManager.GetString("RES_ERR_AppendQuantityMismatch", resourceCulture);
            }
        }
        
        public static string RES_ERR_AppendQuantityMismatchVD {
            get {
                return ResourceManager.GetString("RES_ERR_AppendQuantityMismatchVD", resourceCulture);
            }
        }
        
        public static string RES_ERR_AppendQuantitySizeMismatch {
            get {
                return ResourceManager.GetString("RES_ERR_AppendQuantitySizeMismatch", resourceCulture);
            }
        }
        
        public static string RES_ERR_AppendQuantitySizeMismatchVD {
            get {
                return ResourceManager.GetString("RES_ERR_AppendQuantitySizeMismatchVD", resourceCulture);
            }
        }
        
        public static string RES_ERR_AppendReachQuantitySizeMismatch {
            get {
                return ResourceManager.GetString("RES_ERR_AppendReachQuantitySizeMismatch", resourceCulture);
            }
        }
        
        public static string RES_ERR_AppendReachQuantitySizeMismatchVD {
            get {
                return ResourceManager.GetString("RES_ERR_AppendReachQuantitySizeMismatchVD", resourceCulture);
            }
        }
        
        public static string RES_ERR_CatchmentNotFound {
            get {
                return ResourceManager.GetString("RES_ERR_CatchmentNotFound", resourceCulture);
            }
        }
        
        public static string RES_ERR_CatchmentNotFoundVD {
            get {
                return ResourceManager.GetString("RES_ERR_CatchmentNotFoundVD", resourceCulture);
            }
        }
        
        public static string RES_ERR_QuantityNotFound {
            get {
                return ResourceManager.GetString("RES_ERR_QuantityNotFound", resourceCulture);
            }
        }
        
        public static string RES_ERR_QuantityNotFoundInFile {
            get {
                return ResourceManager.GetString("RES_ERR_QuantityNotFoundInFile", resourceCulture);
            }
        }
        
        public static string RES_ERR_QuantityNotFoundInFileVD {
            get {
                return ResourceManager.GetString("RES_ERR_QuantityNotFoundInFileVD", resourceCulture);
            }
        }
        
        public static string RES_ERR_QuantityNotFoundVD {
            get {
                return ResourceManager.GetString("RES_ERR_QuantityNotFoundVD", resourceCulture);
            }
        }
        
        public static string RES_ERR_Res11BridgeOpenFailed {
            get {
                return ResourceManager.GetString("RES_ERR_Res11BridgeOpenFailed", resourceCulture);
            }
        }
        
        public static string RES_ERR_Res11BridgeOpenFailedVD {
            get {
                return ResourceManager.GetString("RES_ERR_Res11BridgeOpenFailedVD", resourceCulture);
            }
        }
        
        public static string RES_ERR_RRRestulFileNotFound {
            get {
                return ResourceManager.GetString("RES_ERR_RRRestulFileNotFound", resourceCulture);
            }
        }
        
        public static string RES_ERR_RRRestulFileNotFoundVD {
            get {
                return ResourceManager.GetString("RES_ERR_RRRestulFileNotFoundVD", resourceCulture);
            }
        }
        
        public static string RES_TXT_ResultDataFilePath {
            get {
                return ResourceManager.GetString("RES_TXT_ResultDataFilePath", resourceCulture);
            }
        }
        
        public static string RES_TXT_ResultDataFilePathVD {
            get {
                return ResourceManager.GetString("RES_TXT_ResultDataFilePathVD", resourceCulture);
            }
        }
        
        public static string RES_WAR_QuantityNotFound {
            get {
                return ResourceManager.GetString("RES_WAR_QuantityNotFound", resourceCulture);
            }
        }
        
        public static string RES_WAR_QuantityNotFoundVD {
            get {
                return ResourceManager.GetString("RES_WAR_QuantityNotFoundVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_AreaBeZeroInLinearReservoir {
            get {
                return ResourceManager.GetString("RR_ERR_AreaBeZeroInLinearReservoir", resourceCulture);
            }
        }
        
        public static string RR_ERR_AreaBeZeroInLinearReservoirVD {
            get {
                return ResourceManager.GetString("RR_ERR_AreaBeZeroInLinearReservoirVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_AreaFracNegative {
            get {
                return ResourceManager.GetString("RR_ERR_AreaFracNegative", resourceCulture);
            }
        }
        
        public static string RR_ERR_AreaFracNegativeVD {
            get {
                return ResourceManager.GetString("RR_ERR_AreaFracNegativeVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_AutoCalibratioNotSupported {
            get {
                return ResourceManager.GetString("RR_ERR_AutoCalibratioNotSupported", resourceCulture);
            }
        }
        
        public static string RR_ERR_AutoCalibratioNotSupportedVD {
            get {
                return ResourceManager.GetString("RR_ERR_AutoCalibratioNotSupportedVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_AutoCalObsFileMissing {
            get {
                return ResourceManager.GetString("RR_ERR_AutoCalObsFileMissing", resourceCulture);
            }
        }
        
        public static string RR_ERR_AutoCalObsFileNotFound {
            get {
                return ResourceManager.GetString("RR_ERR_AutoCalObsFileNotFound", resourceCulture);
            }
        }
        
        public static string RR_ERR_BndSourceItemMissing {
            get {
                return ResourceManager.GetString("RR_ERR_BndSourceItemMissing", resourceCulture);
            }
        }
        
        public static string RR_ERR_BndSourceItemMissingVD {
            get {
                return ResourceManager.GetString("RR_ERR_BndSourceItemMissingVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_BoundaryDataTypeNotSupported {
            get {
                return ResourceManager.GetString("RR_ERR_BoundaryDataTypeNotSupported", resourceCulture);
            }
        }
        
        public static string RR_ERR_BoundaryDataTypeNotSupportedVD {
            get {
                return ResourceManager.GetString("RR_ERR_BoundaryDataTypeNotSupportedVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_BoundarySourceScaleFactorOnCatchment {
            get {
                return ResourceManager.GetString("RR_ERR_BoundarySourceScaleFactorOnCatchment", resourceCulture);
            }
        }
        
        public static string RR_ERR_BoundarySourceScaleFactorOnCatchmentHint {
            get {
                return ResourceManager.GetString("RR_ERR_BoundarySourceScaleFactorOnCatchmentHint", resourceCulture);
            }
        }
        
        public static string RR_ERR_BoundarySourceScaleFactorOnCatchmentVD {
            get {
                return ResourceManager.GetString("RR_ERR_BoundarySourceScaleFactorOnCatchmentVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_CalculateLagtime {
            get {
                return ResourceManager.GetString("RR_ERR_CalculateLagtime", resourceCulture);
            }
        }
        
        public static string RR_ERR_CalibrationPlotNotSupported {
            get {
                return ResourceManager.GetString("RR_ERR_CalibrationPlotNotSupported", resourceCulture);
            }
        }
        
        public static string RR_ERR_CalibrationPlotNotSupportedVD {
            get {
                return ResourceManager.GetString("RR_ERR_CalibrationPlotNotSupportedVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_CalibrationPlotObservedDataMissing {
            get {
                return ResourceManager.GetString("RR_ERR_CalibrationPlotObservedDataMissing", resourceCulture);
            }
        }
        
        public static string RR_ERR_CalibrationPlotObservedDataMissingVD {
            get {
                return ResourceManager.GetString("RR_ERR_CalibrationPlotObservedDataMissingVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_CannotUseRRDemoLicense {
            get {
                return ResourceManager.GetString("RR_ERR_CannotUseRRDemoLicense", resourceCulture);
            }
        }
        
        public static string RR_ERR_CannotUseRRDemoLicenseVD {
            get {
                return ResourceManager.GetString("RR_ERR_CannotUseRRDemoLicenseVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_CantFindSubCatchment {
            get {
                return ResourceManager.GetString("RR_ERR_CantFindSubCatchment", resourceCulture);
            }
        }
        
        public static string RR_ERR_CantFindSubCatchmentVD {
            get {
                return ResourceManager.GetString("RR_ERR_CantFindSubCatchmentVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_CatchmentAreaLTZero {
            get {
                return ResourceManager.GetString("RR_ERR_CatchmentAreaLTZero", resourceCulture);
            }
        }
        
        public static string RR_ERR_CatchmentAreaLTZeroVD {
            get {
                return ResourceManager.GetString("RR_ERR_CatchmentAreaLTZeroVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_CatchmentDischargeBoundary {
            get {
                return ResourceManager.GetString("RR_ERR_CatchmentDischargeBoundary", resourceCulture);
            }
        }
        
        public static string RR_ERR_CatchmentDischargeBoundaryVD {
            get {
                return ResourceManager.GetString("RR_ERR_CatchmentDischargeBoundaryVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_CatchmentForBoundaryNotFound {
            get {
                return ResourceManager.GetString("RR_ERR_CatchmentForBoundaryNotFound", resourceCulture);
            }
        }
        
        public static string RR_ERR_CatchmentForBoundaryNotFoundVD {
            get {
                return ResourceManager.GetString("RR_ERR_CatchmentForBoundaryNotFoundVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_CatchmentSourceBoundaryType {
            get {
                return ResourceManager.GetString("RR_ERR_CatchmentSourceBoundaryType", resourceCulture);
            }
        }
        
        public static string RR_ERR_CatchmentSourceBoundaryTypeVD {
            get {
                return ResourceManager.GetString("RR_ERR_CatchmentSourceBoundaryTypeVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_CollAreaLessLID {
            get {
                return ResourceManager.GetString("RR_ERR_CollAreaLessLID", resourceCulture);
            }
        }
        
        public static string RR_ERR_CollAreaLessLIDVD {
            get {
                return ResourceManager.GetString("RR_ERR_CollAreaLessLIDVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_CombinaisonHydrographLagtime {
            get {
                return ResourceManager.GetString("RR_ERR_CombinaisonHydrographLagtime", resourceCulture);
            }
        }
        
        public static string RR_ERR_CombinaisonHydrographLagtimeVD {
            get {
                return ResourceManager.GetString("RR_ERR_CombinaisonHydrographLagtimeVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_EndInfiltrationNoSet {
            get {
                return ResourceManager.GetString("RR_ERR_EndInfiltrationNoSet", resourceCulture);
            }
        }
        
        public static string RR_ERR_EndtimeLTStarttime {
            get {
                return ResourceManager.GetString("RR_ERR_EndtimeLTStarttime", resourceCulture);
            }
        }
        
        public static string RR_ERR_EndtimeLTStarttimeVD {
            get {
                return ResourceManager.GetString("RR_ERR_EndtimeLTStarttimeVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorKinematicWaveCalculations {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorKinematicWaveCalculations", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorKinematicWaveCalculationsVD {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorKinematicWaveCalculationsVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorLinearReservoirCoefficientCalculation {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorLinearReservoirCoefficientCalculation", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorReservoirTimeConstantCalculation {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorReservoirTimeConstantCalculation", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetAreaFraction {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetAreaFraction", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetAreaFractionVD {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetAreaFractionVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetDryHortonExponent {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetDryHortonExponent", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetDryHortonExponentVD {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetDryHortonExponentVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetFinalInfiltration {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetFinalInfiltration", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetFinalInfiltrationVD {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetFinalInfiltrationVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetInitialInfiltration {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetInitialInfiltration", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetInitialInfiltrationVD {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetInitialInfiltrationVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetManningNb {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetManningNb", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetManningNbVD {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetManningNbVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetStorageCapacity {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetStorageCapacity", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetStorageCapacityVD {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetStorageCapacityVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetWetHortonExponent {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetWetHortonExponent", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetWetHortonExponentVD {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetWetHortonExponentVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetWettingCapacity {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetWettingCapacity", resourceCulture);
            }
        }
        
        public static string RR_ERR_ErrorSetWettingCapacityVD {
            get {
                return ResourceManager.GetString("RR_ERR_ErrorSetWettingCapacityVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_GlobalSourceBoundaryTypes {
            get {
                return ResourceManager.GetString("RR_ERR_GlobalSourceBoundaryTypes", resourceCulture);
            }
        }
        
        public static string RR_ERR_GlobalSourceBoundaryTypesVD {
            get {
                return ResourceManager.GetString("RR_ERR_GlobalSourceBoundaryTypesVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_GWFailedForGrid {
            get {
                return ResourceManager.GetString("RR_ERR_GWFailedForGrid", resourceCulture);
            }
        }
        
        public static string RR_ERR_GWFileError {
            get {
                return ResourceManager.GetString("RR_ERR_GWFileError", resourceCulture);
            }
        }
        
        public static string RR_ERR_HasGapInWeightedTS {
            get {
                return ResourceManager.GetString("RR_ERR_HasGapInWeightedTS", resourceCulture);
            }
        }
        
        public static string RR_ERR_HotStartFileTypeNotSupported {
            get {
                return ResourceManager.GetString("RR_ERR_HotStartFileTypeNotSupported", resourceCulture);
            }
        }
        
        public static string RR_ERR_HotStartFileTypeNotSupportedVD {
            get {
                return ResourceManager.GetString("RR_ERR_HotStartFileTypeNotSupportedVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_HotstartTimeMismatch {
            get {
                return ResourceManager.GetString("RR_ERR_HotstartTimeMismatch", resourceCulture);
            }
        }
        
        public static string RR_ERR_HotstartTimeMismatchVD {
            get {
                return ResourceManager.GetString("RR_ERR_HotstartTimeMismatchVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_HydrographFilenameIsNull {
            get {
                return ResourceManager.GetString("RR_ERR_HydrographFilenameIsNull", resourceCulture);
            }
        }
        
        public static string RR_ERR_HydrographFilenameIsNullVD {
            get {
                return ResourceManager.GetString("RR_ERR_HydrographFilenameIsNullVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_ImperviousAreaCannotBeZeroInLinearReservoir {
            get {
                return ResourceManager.GetString("RR_ERR_ImperviousAreaCannotBeZeroInLinearReservoir", resourceCulture);
            }
        }
        
        public static string RR_ERR_ImperviousAreaCannotBeZeroInLinearReservoirVD {
            get {
                return ResourceManager.GetString("RR_ERR_ImperviousAreaCannotBeZeroInLinearReservoirVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_InvalidCatchmentLength {
            get {
                return ResourceManager.GetString("RR_ERR_InvalidCatchmentLength", resourceCulture);
            }
        }
        
        public static string RR_ERR_InvalidCatchmentLengthHint {
            get {
                return ResourceManager.GetString("RR_ERR_InvalidCatchmentLengthHint", resourceCulture);
            }
        }
        
        public static string RR_ERR_InvalidCatchmentLengthVD {
            get {
                return ResourceManager.GetString("RR_ERR_InvalidCatchmentLengthVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_InvalidEffectiveArea {
            get {
                return ResourceManager.GetString("RR_ERR_InvalidEffectiveArea", resourceCulture);
            }
        }
        
        public static string RR_ERR_InvalidEffectiveAreaVD {
            get {
                return ResourceManager.GetString("RR_ERR_InvalidEffectiveAreaVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_InvalidHydrographModel {
            get {
                return ResourceManager.GetString("RR_ERR_InvalidHydrographModel", resourceCulture);
            }
        }
        
        public static string RR_ERR_InvalidHydrographModelVD {
            get {
                return ResourceManager.GetString("RR_ERR_InvalidHydrographModelVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_InvalidLagTimeModel {
            get {
                return ResourceManager.GetString("RR_ERR_InvalidLagTimeModel", resourceCulture);
            }
        }
        
        public static string RR_ERR_InvalidLagTimeModelVD {
            get {
                return ResourceManager.GetString("RR_ERR_InvalidLagTimeModelVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_InvalidLagtimeType {
            get {
                return ResourceManager.GetString("RR_ERR_InvalidLagtimeType", resourceCulture);
            }
        }
        
        public static string RR_ERR_InvalidLagtimeTypeVD {
            get {
                return ResourceManager.GetString("RR_ERR_InvalidLagtimeTypeVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_InvalidLossModel {
            get {
                return ResourceManager.GetString("RR_ERR_InvalidLossModel", resourceCulture);
            }
        }
        
        public static string RR_ERR_InvalidLossModelVD {
            get {
                return ResourceManager.GetString("RR_ERR_InvalidLossModelVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_InvalidTimestep {
            get {
                return ResourceManager.GetString("RR_ERR_InvalidTimestep", resourceCulture);
            }
        }
        
        public static string RR_ERR_InvalidTimestepVD {
            get {
                return ResourceManager.GetString("RR_ERR_InvalidTimestepVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_KdryNotSet {
            get {
                return ResourceManager.GetString("RR_ERR_KdryNotSet", resourceCulture);
            }
        }
        
        public static string RR_ERR_KwetNotSet {
            get {
                return ResourceManager.GetString("RR_ERR_KwetNotSet", resourceCulture);
            }
        }
        
        public static string RR_ERR_LengthCannotBeZeroInLinearReservoir {
            get {
                return ResourceManager.GetString("RR_ERR_LengthCannotBeZeroInLinearReservoir", resourceCulture);
            }
        }
        
        public static string RR_ERR_LengthCannotBeZeroInLinearReservoirVD {
            get {
                return ResourceManager.GetString("RR_ERR_LengthCannotBeZeroInLinearReservoirVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_LIDAreaTooLarge {
            get {
                return ResourceManager.GetString("RR_ERR_LIDAreaTooLarge", resourceCulture);
            }
        }
        
        public static string RR_ERR_LIDAreaTooLargeVD {
            get {
                return ResourceManager.GetString("RR_ERR_LIDAreaTooLargeVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_LIDCollectAreaTooLarge {
            get {
                return ResourceManager.GetString("RR_ERR_LIDCollectAreaTooLarge", resourceCulture);
            }
        }
        
        public static string RR_ERR_LIDCollectAreaTooLargeVD {
            get {
                return ResourceManager.GetString("RR_ERR_LIDCollectAreaTooLargeVD", resourceCulture);
            }
        }
        
        public static string RR_ERR_LIDControlDeploy {
            get {
                return ResourceManager.GetString("RR_ERR_LIDControlDeploy", resourceCulture);
            }
        }
        
    }
}
