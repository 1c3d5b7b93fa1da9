namespace LANNOLOR.Mike1D.Generic {
    public partial class LANNOLOR_Mike1D_Generic {
        
        public static string MU_WAR_ADPNodeDoesNotExist {
            get {
                return ResourceManager.GetString("MU_WAR_ADPNodeDoesNotExist", resourceCulture);
            }
        }
        
        public static string MU_WAR_ADPNodeDoesNotExistVD {
            get {
                return ResourceManager.GetString("MU_WAR_ADPNodeDoesNotExistVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_BoundaryDeleted {
            get {
                return ResourceManager.GetString("MU_WAR_BoundaryDeleted", resourceCulture);
            }
        }
        
        public static string MU_WAR_BoundaryDeletedVD {
            get {
                return ResourceManager.GetString("MU_WAR_BoundaryDeletedVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_BoundaryHasNoItems {
            get {
                return ResourceManager.GetString("MU_WAR_BoundaryHasNoItems", resourceCulture);
            }
        }
        
        public static string MU_WAR_BoundaryHasNoItemsVD {
            get {
                return ResourceManager.GetString("MU_WAR_BoundaryHasNoItemsVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_BoundaryLocationDeleted {
            get {
                return ResourceManager.GetString("MU_WAR_BoundaryLocationDeleted", resourceCulture);
            }
        }
        
        public static string MU_WAR_BoundaryLocationDeletedVD {
            get {
                return ResourceManager.GetString("MU_WAR_BoundaryLocationDeletedVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_CannotExtractFromDB {
            get {
                return ResourceManager.GetString("MU_WAR_CannotExtractFromDB", resourceCulture);
            }
        }
        
        public static string MU_WAR_CatchmentLoadNoNotSupported {
            get {
                return ResourceManager.GetString("MU_WAR_CatchmentLoadNoNotSupported", resourceCulture);
            }
        }
        
        public static string MU_WAR_CatchmentLoadNoNotSupportedVD {
            get {
                return ResourceManager.GetString("MU_WAR_CatchmentLoadNoNotSupportedVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_CatchmentNotActive {
            get {
                return ResourceManager.GetString("MU_WAR_CatchmentNotActive", resourceCulture);
            }
        }
        
        public static string MU_WAR_CatchmentNotActiveVD {
            get {
                return ResourceManager.GetString("MU_WAR_CatchmentNotActiveVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_ChangingCRFtoRes1d {
            get {
                return ResourceManager.GetString("MU_WAR_ChangingCRFtoRes1d", resourceCulture);
            }
        }
        
        public static string MU_WAR_ChangingCRFtoRes1dHint {
            get {
                return ResourceManager.GetString("MU_WAR_ChangingCRFtoRes1dHint", resourceCulture);
            }
        }
        
        public static string MU_WAR_ChangingCRFtoRes1dVD {
            get {
                return ResourceManager.GetString("MU_WAR_ChangingCRFtoRes1dVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_ComponentNotFoundForInitalCondition {
            get {
                return ResourceManager.GetString("MU_WAR_ComponentNotFoundForInitalCondition", resourceCulture);
            }
        }
        
        public static string MU_WAR_ComponentNotFoundForInitalConditionVD {
            get {
                return ResourceManager.GetString("MU_WAR_ComponentNotFoundForInitalConditionVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_CrestLevelNotQHStart {
            get {
                return ResourceManager.GetString("MU_WAR_CrestLevelNotQHStart", resourceCulture);
            }
        }
        
        public static string MU_WAR_CrestLevelNotQHStartVD {
            get {
                return ResourceManager.GetString("MU_WAR_CrestLevelNotQHStartVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_DailyPatternDataWithoutPattern {
            get {
                return ResourceManager.GetString("MU_WAR_DailyPatternDataWithoutPattern", resourceCulture);
            }
        }
        
        public static string MU_WAR_DuplicateID {
            get {
                return ResourceManager.GetString("MU_WAR_DuplicateID", resourceCulture);
            }
        }
        
        public static string MU_WAR_DuplicateIDVD {
            get {
                return ResourceManager.GetString("MU_WAR_DuplicateIDVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_HotstartFileTypeChangedToRes1d {
            get {
                return ResourceManager.GetString("MU_WAR_HotstartFileTypeChangedToRes1d", resourceCulture);
            }
        }
        
        public static string MU_WAR_HotstartFileTypeChangedToRes1dVD {
            get {
                return ResourceManager.GetString("MU_WAR_HotstartFileTypeChangedToRes1dVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_HotstartTimeNotSpecified {
            get {
                return ResourceManager.GetString("MU_WAR_HotstartTimeNotSpecified", resourceCulture);
            }
        }
        
        public static string MU_WAR_InvalidDailyPatternValue {
            get {
                return ResourceManager.GetString("MU_WAR_InvalidDailyPatternValue", resourceCulture);
            }
        }
        
        public static string MU_WAR_InvalidDailyPatternValueVD {
            get {
                return ResourceManager.GetString("MU_WAR_InvalidDailyPatternValueVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_KmixNegative {
            get {
                return ResourceManager.GetString("MU_WAR_KmixNegative", resourceCulture);
            }
        }
        
        public static string MU_WAR_KmixNegativeVD {
            get {
                return ResourceManager.GetString("MU_WAR_KmixNegativeVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_KWSlopeMinimum {
            get {
                return ResourceManager.GetString("MU_WAR_KWSlopeMinimum", resourceCulture);
            }
        }
        
        public static string MU_WAR_LeveeEndPointsNotAtSameHeight {
            get {
                return ResourceManager.GetString("MU_WAR_LeveeEndPointsNotAtSameHeight", resourceCulture);
            }
        }
        
        public static string MU_WAR_LeveeEndPointsNotAtSameHeightVD {
            get {
                return ResourceManager.GetString("MU_WAR_LeveeEndPointsNotAtSameHeightVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_LTSNoRuntimeStopConditions {
            get {
                return ResourceManager.GetString("MU_WAR_LTSNoRuntimeStopConditions", resourceCulture);
            }
        }
        
        public static string MU_WAR_LTSNoRuntimeStopConditionsVD {
            get {
                return ResourceManager.GetString("MU_WAR_LTSNoRuntimeStopConditionsVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_MissingDataForPeriodicScheduler {
            get {
                return ResourceManager.GetString("MU_WAR_MissingDataForPeriodicScheduler", resourceCulture);
            }
        }
        
        public static string MU_WAR_MissingDataForPeriodicSchedulerVD {
            get {
                return ResourceManager.GetString("MU_WAR_MissingDataForPeriodicSchedulerVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_MoreThanOneActiveHDProject {
            get {
                return ResourceManager.GetString("MU_WAR_MoreThanOneActiveHDProject", resourceCulture);
            }
        }
        
        public static string MU_WAR_MoreThanOneActiveHDProjectVD {
            get {
                return ResourceManager.GetString("MU_WAR_MoreThanOneActiveHDProjectVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_MoreThanOneActiveProject {
            get {
                return ResourceManager.GetString("MU_WAR_MoreThanOneActiveProject", resourceCulture);
            }
        }
        
        public static string MU_WAR_MoreThanOneActiveProjectVD {
            get {
                return ResourceManager.GetString("MU_WAR_MoreThanOneActiveProjectVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_MUDMValueNotDefinedSkipped {
            get {
                return ResourceManager.GetString("MU_WAR_MUDMValueNotDefinedSkipped", resourceCulture);
            }
        }
        
        public static string MU_WAR_NAMInitialRootZoneStorageIsOutOfRange {
            get {
                return ResourceManager.GetString("MU_WAR_NAMInitialRootZoneStorageIsOutOfRange", resourceCulture);
            }
        }
        
        public static string MU_WAR_NAMInitialRootZoneStorageIsOutOfRangeVD {
            get {
                return ResourceManager.GetString("MU_WAR_NAMInitialRootZoneStorageIsOutOfRangeVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_NoActiveProject {
            get {
                return ResourceManager.GetString("MU_WAR_NoActiveProject", resourceCulture);
            }
        }
        
        public static string MU_WAR_NoMinCapacityCurve {
            get {
                return ResourceManager.GetString("MU_WAR_NoMinCapacityCurve", resourceCulture);
            }
        }
        
        public static string MU_WAR_NoMinCapacityCurveVD {
            get {
                return ResourceManager.GetString("MU_WAR_NoMinCapacityCurveVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_NoXSAtEnd {
            get {
                return ResourceManager.GetString("MU_WAR_NoXSAtEnd", resourceCulture);
            }
        }
        
        public static string MU_WAR_NoXSAtEndVD {
            get {
                return ResourceManager.GetString("MU_WAR_NoXSAtEndVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_NoXSAtStart {
            get {
                return ResourceManager.GetString("MU_WAR_NoXSAtStart", resourceCulture);
            }
        }
        
        public static string MU_WAR_NoXSAtStartVD {
            get {
                return ResourceManager.GetString("MU_WAR_NoXSAtStartVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_OnlyRectangularWeir {
            get {
                return ResourceManager.GetString("MU_WAR_OnlyRectangularWeir", resourceCulture);
            }
        }
        
        public static string MU_WAR_OnlyRectangularWeirVD {
            get {
                return ResourceManager.GetString("MU_WAR_OnlyRectangularWeirVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_PeriodicPatternIdNotDefined {
            get {
                return ResourceManager.GetString("MU_WAR_PeriodicPatternIdNotDefined", resourceCulture);
            }
        }
        
        public static string MU_WAR_PeriodicPatternIdNotDefinedVD {
            get {
                return ResourceManager.GetString("MU_WAR_PeriodicPatternIdNotDefinedVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_PorosityZero {
            get {
                return ResourceManager.GetString("MU_WAR_PorosityZero", resourceCulture);
            }
        }
        
        public static string MU_WAR_PorosityZeroVD {
            get {
                return ResourceManager.GetString("MU_WAR_PorosityZeroVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_PumpQdHRelationNotIncreasing {
            get {
                return ResourceManager.GetString("MU_WAR_PumpQdHRelationNotIncreasing", resourceCulture);
            }
        }
        
        public static string MU_WAR_PumpQdHRelationNotIncreasingVD {
            get {
                return ResourceManager.GetString("MU_WAR_PumpQdHRelationNotIncreasingVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_PumpQHRelationNotIncreasing {
            get {
                return ResourceManager.GetString("MU_WAR_PumpQHRelationNotIncreasing", resourceCulture);
            }
        }
        
        public static string MU_WAR_PumpQHRelationNotIncreasingVD {
            get {
                return ResourceManager.GetString("MU_WAR_PumpQHRelationNotIncreasingVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_QHBoundaryWaterLevelNotIncreasing {
            get {
                return ResourceManager.GetString("MU_WAR_QHBoundaryWaterLevelNotIncreasing", resourceCulture);
            }
        }
        
        public static string MU_WAR_QHBoundaryWaterLevelNotIncreasingVD {
            get {
                return ResourceManager.GetString("MU_WAR_QHBoundaryWaterLevelNotIncreasingVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_RRConnectionsButNoData {
            get {
                return ResourceManager.GetString("MU_WAR_RRConnectionsButNoData", resourceCulture);
            }
        }
        
        public static string MU_WAR_RunningInHDDemoMode {
            get {
                return ResourceManager.GetString("MU_WAR_RunningInHDDemoMode", resourceCulture);
            }
        }
        
        public static string MU_WAR_RunningInRRDemoMode {
            get {
                return ResourceManager.GetString("MU_WAR_RunningInRRDemoMode", resourceCulture);
            }
        }
        
        public static string MU_WAR_ShortReach {
            get {
                return ResourceManager.GetString("MU_WAR_ShortReach", resourceCulture);
            }
        }
        
        public static string MU_WAR_ShortReachVD {
            get {
                return ResourceManager.GetString("MU_WAR_ShortReachVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_SoftStartIgnored {
            get {
                return ResourceManager.GetString("MU_WAR_SoftStartIgnored", resourceCulture);
            }
        }
        
        public static string MU_WAR_SoftStartIgnoredVD {
            get {
                return ResourceManager.GetString("MU_WAR_SoftStartIgnoredVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_SqnOverlapInCRS {
            get {
                return ResourceManager.GetString("MU_WAR_SqnOverlapInCRS", resourceCulture);
            }
        }
        
        public static string MU_WAR_SqnOverlapInCRSVD {
            get {
                return ResourceManager.GetString("MU_WAR_SqnOverlapInCRSVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_TimesNotIncreasingInTACurve {
            get {
                return ResourceManager.GetString("MU_WAR_TimesNotIncreasingInTACurve", resourceCulture);
            }
        }
        
        public static string MU_WAR_TimesNotIncreasingInTACurveVD {
            get {
                return ResourceManager.GetString("MU_WAR_TimesNotIncreasingInTACurveVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_UnableToFindIniFile {
            get {
                return ResourceManager.GetString("MU_WAR_UnableToFindIniFile", resourceCulture);
            }
        }
        
        public static string MU_WAR_UnableToFindIniFileVD {
            get {
                return ResourceManager.GetString("MU_WAR_UnableToFindIniFileVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_UnableToSeUnitProvider {
            get {
                return ResourceManager.GetString("MU_WAR_UnableToSeUnitProvider", resourceCulture);
            }
        }
        
        public static string MU_WAR_ValveRatingCurveRatingNotIncreasing {
            get {
                return ResourceManager.GetString("MU_WAR_ValveRatingCurveRatingNotIncreasing", resourceCulture);
            }
        }
        
        public static string MU_WAR_ValveRatingCurveRatingNotIncreasingVD {
            get {
                return ResourceManager.GetString("MU_WAR_ValveRatingCurveRatingNotIncreasingVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_WaterLevelOfBasinMustBeIncreasing {
            get {
                return ResourceManager.GetString("MU_WAR_WaterLevelOfBasinMustBeIncreasing", resourceCulture);
            }
        }
        
        public static string MU_WAR_WaterLevelOfBasinMustBeIncreasingVD {
            get {
                return ResourceManager.GetString("MU_WAR_WaterLevelOfBasinMustBeIncreasingVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_WeirQHRelationHNotIncreasing {
            get {
                return ResourceManager.GetString("MU_WAR_WeirQHRelationHNotIncreasing", resourceCulture);
            }
        }
        
        public static string MU_WAR_WeirQHRelationHNotIncreasingVD {
            get {
                return ResourceManager.GetString("MU_WAR_WeirQHRelationHNotIncreasingVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_XSAtEndInterpolated {
            get {
                return ResourceManager.GetString("MU_WAR_XSAtEndInterpolated", resourceCulture);
            }
        }
        
        public static string MU_WAR_XSAtEndInterpolatedVD {
            get {
                return ResourceManager.GetString("MU_WAR_XSAtEndInterpolatedVD", resourceCulture);
            }
        }
        
        public static string MU_WAR_XSAtStartInterpolated {
            get {
                return ResourceManager.GetString("MU_WAR_XSAtStartInterpolated", resourceCulture);
            }
        }
        
        public static string MU_WAR_XSAtStartInterpolatedVD {
            get {
                return ResourceManager.GetString("MU_WAR_XSAtStartInterpolatedVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_BasinFlowAreaNegative {
            get {
                return ResourceManager.GetString("ND_ERR_BasinFlowAreaNegative", resourceCulture);
            }
        }
        
        public static string ND_ERR_BasinFlowAreaNegativeVD {
            get {
                return ResourceManager.GetString("ND_ERR_BasinFlowAreaNegativeVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_BasinLevelsNotIncreasing {
            get {
                return ResourceManager.GetString("ND_ERR_BasinLevelsNotIncreasing", resourceCulture);
            }
        }
        
        public static string ND_ERR_BasinLevelsNotIncreasingVD {
            get {
                return ResourceManager.GetString("ND_ERR_BasinLevelsNotIncreasingVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_BasinPorosityWrong {
            get {
                return ResourceManager.GetString("ND_ERR_BasinPorosityWrong", resourceCulture);
            }
        }
        
        public static string ND_ERR_BasinPorosityWrongVD {
            get {
                return ResourceManager.GetString("ND_ERR_BasinPorosityWrongVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_BasinSurfaceAreaIsNotMonotonouslyIncreasing {
            get {
                return ResourceManager.GetString("ND_ERR_BasinSurfaceAreaIsNotMonotonouslyIncreasing", resourceCulture);
            }
        }
        
        public static string ND_ERR_BasinSurfaceAreaIsNotMonotonouslyIncreasingVD {
            get {
                return ResourceManager.GetString("ND_ERR_BasinSurfaceAreaIsNotMonotonouslyIncreasingVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_BasinSurfAreaWrong {
            get {
                return ResourceManager.GetString("ND_ERR_BasinSurfAreaWrong", resourceCulture);
            }
        }
        
        public static string ND_ERR_BasinSurfAreaWrongVD {
            get {
                return ResourceManager.GetString("ND_ERR_BasinSurfAreaWrongVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_BasinXSAreaIsNotMonotonouslyIncreasing {
            get {
                return ResourceManager.GetString("ND_ERR_BasinXSAreaIsNotMonotonouslyIncreasing", resourceCulture);
            }
        }
        
        public static string ND_ERR_BasinXSAreaIsNotMonotonouslyIncreasingVD {
            get {
                return ResourceManager.GetString("ND_ERR_BasinXSAreaIsNotMonotonouslyIncreasingVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_BottomLevelAboveGroundLevel {
            get {
                return ResourceManager.GetString("ND_ERR_BottomLevelAboveGroundLevel", resourceCulture);
            }
        }
        
        public static string ND_ERR_BottomLevelAboveGroundLevelVD {
            get {
                return ResourceManager.GetString("ND_ERR_BottomLevelAboveGroundLevelVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_CatchConnNodeNotFound {
            get {
                return ResourceManager.GetString("ND_ERR_CatchConnNodeNotFound", resourceCulture);
            }
        }
        
        public static string ND_ERR_CatchConnNodeNotFoundVD {
            get {
                return ResourceManager.GetString("ND_ERR_CatchConnNodeNotFoundVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_CatchConnNodeWithoutVolume {
            get {
                return ResourceManager.GetString("ND_ERR_CatchConnNodeWithoutVolume", resourceCulture);
            }
        }
        
        public static string ND_ERR_CatchConnNodeWithoutVolumeVD {
            get {
                return ResourceManager.GetString("ND_ERR_CatchConnNodeWithoutVolumeVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_CatchConnReachNotFound {
            get {
                return ResourceManager.GetString("ND_ERR_CatchConnReachNotFound", resourceCulture);
            }
        }
        
        public static string ND_ERR_CatchConnReachNotFoundVD {
            get {
                return ResourceManager.GetString("ND_ERR_CatchConnReachNotFoundVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_DigiNotIncreasing {
            get {
                return ResourceManager.GetString("ND_ERR_DigiNotIncreasing", resourceCulture);
            }
        }
        
        public static string ND_ERR_DigiNotIncreasingVD {
            get {
                return ResourceManager.GetString("ND_ERR_DigiNotIncreasingVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_DigipointsMissing {
            get {
                return ResourceManager.GetString("ND_ERR_DigipointsMissing", resourceCulture);
            }
        }
        
        public static string ND_ERR_DigipointsMissingVD {
            get {
                return ResourceManager.GetString("ND_ERR_DigipointsMissingVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_DigipointsTooClose {
            get {
                return ResourceManager.GetString("ND_ERR_DigipointsTooClose", resourceCulture);
            }
        }
        
        public static string ND_ERR_DigipointsTooCloseVD {
            get {
                return ResourceManager.GetString("ND_ERR_DigipointsTooCloseVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_DigiReversDirection {
            get {
                return ResourceManager.GetString("ND_ERR_DigiReversDirection", resourceCulture);
            }
        }
        
        public static string ND_ERR_EndNodeNotInNetwork {
            get {
                return ResourceManager.GetString("ND_ERR_EndNodeNotInNetwork", resourceCulture);
            }
        }
        
        public static string ND_ERR_EndNodeNotInNetworkVD {
            get {
                return ResourceManager.GetString("ND_ERR_EndNodeNotInNetworkVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_IdenticalReaches {
            get {
                return ResourceManager.GetString("ND_ERR_IdenticalReaches", resourceCulture);
            }
        }
        
        public static string ND_ERR_LeapingWeirNoOutletReach {
            get {
                return ResourceManager.GetString("ND_ERR_LeapingWeirNoOutletReach", resourceCulture);
            }
        }
        
        public static string ND_ERR_LeapingWeirNoOutletReachId {
            get {
                return ResourceManager.GetString("ND_ERR_LeapingWeirNoOutletReachId", resourceCulture);
            }
        }
        
        public static string ND_ERR_LeapingWeirNoOutletReachIdVD {
            get {
                return ResourceManager.GetString("ND_ERR_LeapingWeirNoOutletReachIdVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_LeapingWeirNoOutletReachVD {
            get {
                return ResourceManager.GetString("ND_ERR_LeapingWeirNoOutletReachVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_LeapingWeirOutletReachNotConnected {
            get {
                return ResourceManager.GetString("ND_ERR_LeapingWeirOutletReachNotConnected", resourceCulture);
            }
        }
        
        public static string ND_ERR_LeapingWeirOutletReachNotConnectedVD {
            get {
                return ResourceManager.GetString("ND_ERR_LeapingWeirOutletReachNotConnectedVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_LeapingWeirOutletReachTooMany {
            get {
                return ResourceManager.GetString("ND_ERR_LeapingWeirOutletReachTooMany", resourceCulture);
            }
        }
        
        public static string ND_ERR_LeapingWeirOutletReachTooManyVD {
            get {
                return ResourceManager.GetString("ND_ERR_LeapingWeirOutletReachTooManyVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_LeapingWeirWrongReachCount {
            get {
                return ResourceManager.GetString("ND_ERR_LeapingWeirWrongReachCount", resourceCulture);
            }
        }
        
        public static string ND_ERR_LeapingWeirWrongReachCountVD {
            get {
                return ResourceManager.GetString("ND_ERR_LeapingWeirWrongReachCountVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_MaximumDxIsZero {
            get {
                return ResourceManager.GetString("ND_ERR_MaximumDxIsZero", resourceCulture);
            }
        }
        
        public static string ND_ERR_MaximumDxIsZeroVD {
            get {
                return ResourceManager.GetString("ND_ERR_MaximumDxIsZeroVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_MuskingumShapeParameterBadValue {
            get {
                return ResourceManager.GetString("ND_ERR_MuskingumShapeParameterBadValue", resourceCulture);
            }
        }
        
        public static string ND_ERR_MuskingumShapeParameterBadValueVD {
            get {
                return ResourceManager.GetString("ND_ERR_MuskingumShapeParameterBadValueVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_NodeIdDuplicate {
            get {
                return ResourceManager.GetString("ND_ERR_NodeIdDuplicate", resourceCulture);
            }
        }
        
        public static string ND_ERR_NodeIdDuplicateVD {
            get {
                return ResourceManager.GetString("ND_ERR_NodeIdDuplicateVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_NoReaches {
            get {
                return ResourceManager.GetString("ND_ERR_NoReaches", resourceCulture);
            }
        }
        
        public static string ND_ERR_OverlappingReaches {
            get {
                return ResourceManager.GetString("ND_ERR_OverlappingReaches", resourceCulture);
            }
        }
        
        public static string ND_ERR_OverlappingReachesVD {
            get {
                return ResourceManager.GetString("ND_ERR_OverlappingReachesVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_ReachConnecedToItself {
            get {
                return ResourceManager.GetString("ND_ERR_ReachConnecedToItself", resourceCulture);
            }
        }
        
        public static string ND_ERR_ReachConnecedToItselfVD {
            get {
                return ResourceManager.GetString("ND_ERR_ReachConnecedToItselfVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_ReachEndNodeLevelMismatch {
            get {
                return ResourceManager.GetString("ND_ERR_ReachEndNodeLevelMismatch", resourceCulture);
            }
        }
        
        public static string ND_ERR_ReachEndNodeLevelMismatchVD {
            get {
                return ResourceManager.GetString("ND_ERR_ReachEndNodeLevelMismatchVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_ReachForStructureNotFound {
            get {
                return ResourceManager.GetString("ND_ERR_ReachForStructureNotFound", resourceCulture);
            }
        }
        
        public static string ND_ERR_ReachForStructureNotFoundVD {
            get {
                return ResourceManager.GetString("ND_ERR_ReachForStructureNotFoundVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_ReachNonReturnStructure {
            get {
                return ResourceManager.GetString("ND_ERR_ReachNonReturnStructure", resourceCulture);
            }
        }
        
        public static string ND_ERR_ReachNonReturnStructureVD {
            get {
                return ResourceManager.GetString("ND_ERR_ReachNonReturnStructureVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_ReachReverseKineNotSupp {
            get {
                return ResourceManager.GetString("ND_ERR_ReachReverseKineNotSupp", resourceCulture);
            }
        }
        
        public static string ND_ERR_ReachReverseKineNotSuppVD {
            get {
                return ResourceManager.GetString("ND_ERR_ReachReverseKineNotSuppVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_ReachStartNodeLevelMismatch {
            get {
                return ResourceManager.GetString("ND_ERR_ReachStartNodeLevelMismatch", resourceCulture);
            }
        }
        
        public static string ND_ERR_ReachStartNodeLevelMismatchVD {
            get {
                return ResourceManager.GetString("ND_ERR_ReachStartNodeLevelMismatchVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_StartNodeNotInNetwork {
            get {
                return ResourceManager.GetString("ND_ERR_StartNodeNotInNetwork", resourceCulture);
            }
        }
        
        public static string ND_ERR_StartNodeNotInNetworkVD {
            get {
                return ResourceManager.GetString("ND_ERR_StartNodeNotInNetworkVD", resourceCulture);
            }
        }
        
        public static string ND_ERR_StructureAtEndOfReach {
            get {
                return ResourceManager.GetString("ND_ERR_StructureAtEndOfReach", resourceCulture);
            }
        }
        
        public static string ND_ERR_StructureAtStartOfReach {
            get {
                return ResourceManager.GetString("ND_ERR_StructureAtStartOfReach", resourceCulture);
            }
        }
        
        public static string ND_TXT_Basin {
            get {
                return ResourceManager.GetString("ND_TXT_Basin", resourceCulture);
            }
        }
        
        public static string ND_TXT_BasinVD {
            get {
                return ResourceManager.GetString("ND_TXT_BasinVD", resourceCulture);
            }
        }
        
        public static string ND_TXT_LeapingWeir {
            get {
                return ResourceManager.GetString("ND_TXT_LeapingWeir", resourceCulture);
            }
        }
        
        public static string ND_TXT_LeapingWeirVD {
            get {
                return ResourceManager.GetString("ND_TXT_LeapingWeirVD", resourceCulture);
            }
        }
        
        public static string ND_TXT_Manhole {
            get {
                return ResourceManager.GetString("ND_TXT_Manhole", resourceCulture);
            }
        }
        
        public static string ND_TXT_ManholeVD {
            get {
                return ResourceManager.GetString("ND_TXT_ManholeVD", resourceCulture);
            }
        }
        
        public static string ND_TXT_Node {
            get {
                return ResourceManager.GetString("ND_TXT_Node", resourceCulture);
            }
        }
        
        public static string ND_TXT_NodeVD {
            get {
                return ResourceManager.GetString("ND_TXT_NodeVD", resourceCulture);
            }
        }
        
        public static string ND_TXT_SewerNode {
            get {
                return ResourceManager.GetString("ND_TXT_SewerNode", resourceCulture);
            }
        }
        
        public static string ND_TXT_SewerNodeVD {
            get {
                return ResourceManager.GetString("ND_TXT_SewerNodeVD", resourceCulture);
            }
        }
        
        public static string ND_WAR_NoReachesConnected {
            get {
                return ResourceManager.GetString("ND_WAR_NoReachesConnected", resourceCulture);
            }
        }
        
        public static string ND_WAR_NoReachesConnectedVD {
            get {
                return ResourceManager.GetString("ND_WAR_NoReachesConnectedVD", resourceCulture);
            }
        }
        
        public static string ND_WAR_ReachConnectedToItself {
            get {
                return ResourceManager.GetString("ND_WAR_ReachConnectedToItself", resourceCulture);
            }
        }
        
        public static string ND_WAR_ReachConnectedToItselfVD {
            get {
                return ResourceManager.GetString("ND_WAR_ReachConnectedToItselfVD", resourceCulture);
            }
        }
        
        public static string ND_WAR_ReachEndNodeTopLevelMismatch {
            get {
                return ResourceManager.GetString("ND_WAR_ReachEndNodeTopLevelMismatch", resourceCulture);
            }
        }
    }
}
