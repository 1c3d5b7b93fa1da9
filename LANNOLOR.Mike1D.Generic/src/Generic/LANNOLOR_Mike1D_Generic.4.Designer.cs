namespace LANNOLOR.Mike1D.Generic {
    public partial class LANNOLOR_Mike1D_Generic {

        public static string EN_ERR_NoCrossSectionAtLocTopo {
            get {
                return ResourceManager.GetString("EN_ERR_NoCrossSectionAtLocTopo", resourceCulture);
            }
        }
        
        public static string EN_ERR_NoCrossSectionAtLocTopoVD {
            get {
                return ResourceManager.GetString("EN_ERR_NoCrossSectionAtLocTopoVD", resourceCulture);
            }
        }
        
        public static string EN_ERR_NoCrossSectionAtStartMuskingumCunge {
            get {
                return ResourceManager.GetString("EN_ERR_NoCrossSectionAtStartMuskingumCunge", resourceCulture);
            }
        }
        
        public static string EN_ERR_NoCrossSectionAtStartMuskingumCungeVD {
            get {
                return ResourceManager.GetString("EN_ERR_NoCrossSectionAtStartMuskingumCungeVD", resourceCulture);
            }
        }

        public static string EN_ERR_NoCrossSectionMuskingumCunge {
            get {
                return ResourceManager.GetString("EN_ERR_NoCrossSectionMuskingumCunge", resourceCulture);
            }
        }
        
        public static string EN_ERR_NoCrossSectionMuskingumCungeVD {
            get {
                return ResourceManager.GetString("EN_ERR_NoCrossSectionMuskingumCungeVD", resourceCulture);
            }
        }

        public static string EN_ERR_NoCrossSectionVD {
            get {
                return ResourceManager.GetString("EN_ERR_NoCrossSectionVD", resourceCulture);
            }
        }
        
        public static string EN_ERR_NoDownstreamXSAtStructureLocation {
            get {
                return ResourceManager.GetString("EN_ERR_NoDownstreamXSAtStructureLocation", resourceCulture);
            }
        }

        public static string EN_ERR_NoDownstreamXSAtStructureLocationVD {
            get {
                return ResourceManager.GetString("EN_ERR_NoDownstreamXSAtStructureLocationVD", resourceCulture);
            }
        }

        public static string EN_ERR_NoNetRainfall {
            get {
                return ResourceManager.GetString("EN_ERR_NoNetRainfall", resourceCulture);
            }
        }
        
        public static string EN_ERR_NoNetRainfallVD {
            get {
                return ResourceManager.GetString("EN_ERR_NoNetRainfallVD", resourceCulture);
            }
        }
        
        public static string EN_ERR_NoReachAtStructureLocation {
            get {
                return ResourceManager.GetString("EN_ERR_NoReachAtStructureLocation", resourceCulture);
            }
        }
        
        public static string EN_ERR_NoReachAtStructureLocationVD {
            get {
                return ResourceManager.GetString("EN_ERR_NoReachAtStructureLocationVD", resourceCulture);
            }
        }
        
        public static string EN_ERR_NoStructureDefined {
            get {
                return ResourceManager.GetString("EN_ERR_NoStructureDefined", resourceCulture);
            }
        }
        
        public static string EN_ERR_NoStructureDefinedVD {
            get {
                return ResourceManager.GetString("EN_ERR_NoStructureDefinedVD", resourceCulture);
            }
        }
        
        public static string EN_ERR_NoTotalRunoff {
            get {
                return ResourceManager.GetString("EN_ERR_NoTotalRunoff", resourceCulture);
            }
        }
        
        public static string EN_ERR_NoTotalRunoffVD {
            get {
                return ResourceManager.GetString("EN_ERR_NoTotalRunoffVD", resourceCulture);
            }
        }
        
        public static string EN_ERR_NoUpstreamXSAtStructureLocation {
            get {
                return ResourceManager.GetString("EN_ERR_NoUpstreamXSAtStructureLocation", resourceCulture);
            }
        }
        
        public static string EN_ERR_NoUpstreamXSAtStructureLocationVD {
            get {
                return ResourceManager.GetString("EN_ERR_NoUpstreamXSAtStructureLocationVD", resourceCulture);
            }
        }
        
        public static string EN_ERR_OpenBndMissing {
            get {
                return ResourceManager.GetString("EN_ERR_OpenBndMissing", resourceCulture);
            }
        }
        
        public static string EN_ERR_OpenBndMissingVD {
            get {
                return ResourceManager.GetString("EN_ERR_OpenBndMissingVD", resourceCulture);
            }
        }

        public static string EN_ERR_OpenBndNodeInternal {
            get {
                return ResourceManager.GetString("EN_ERR_OpenBndNodeInternal", resourceCulture);
            }
        }

        public static string EN_ERR_OpenBndNodeInternalLoc {
            get {
                return ResourceManager.GetString("EN_ERR_OpenBndNodeInternalLoc", resourceCulture);
            }
        }

        public static string EN_ERR_OpenBndNodeInternalLocVD {
            get {
                return ResourceManager.GetString("EN_ERR_OpenBndNodeInternalLocVD", resourceCulture);
            }
        }

        public static string EN_ERR_OpenBndNodeInternalVD {
            get {
                return ResourceManager.GetString("EN_ERR_OpenBndNodeInternalVD", resourceCulture);
            }
        }

        public static string EN_ERR_OpenBoundaryAlreadyAssignedToNode {
            get {
                return ResourceManager.GetString("EN_ERR_OpenBoundaryAlreadyAssignedToNode", resourceCulture);
            }
        }

        public static string EN_ERR_OpenBoundaryAlreadyAssignedToNodeVD {
            get {
                return ResourceManager.GetString("EN_ERR_OpenBoundaryAlreadyAssignedToNodeVD", resourceCulture);
            }
        }
        
        public static string EN_ERR_OrificeTopLevelNotSet {
            get {
                return ResourceManager.GetString("EN_ERR_OrificeTopLevelNotSet", resourceCulture);
            }
        }
        
        public static string EN_ERR_OrificeTopLevelNotSetVD {
            get {
                return ResourceManager.GetString("EN_ERR_OrificeTopLevelNotSetVD", resourceCulture);
            }
        }
        
        public static string EN_ERR_PressureReachConnectedToNonPressureNode {
            get {
                return ResourceManager.GetString("EN_ERR_PressureReachConnectedToNonPressureNode", resourceCulture);
            }
        }
        
        public static string EN_ERR_PressureReachConnectedToNonPressureNodeHint {
            get {
                return ResourceManager.GetString("EN_ERR_PressureReachConnectedToNonPressureNodeHint", resourceCulture);
            }
        }
        
        public static string EN_ERR_PressureReachConnectedToNonPressureNodeVD {
            get {
                return ResourceManager.GetString("EN_ERR_PressureReachConnectedToNonPressureNodeVD", resourceCulture);
            }
        }
        
        public static string EN_ERR_PressureReachInternalNodeHasNormalReach {
            get {
                return ResourceManager.GetString("EN_ERR_PressureReachInternalNodeHasNormalReach", resourceCulture);
            }
        }
        
        public static string EN_ERR_PressureReachInternalNodeHasNormalReachVD {
            get {
                return ResourceManager.GetString("EN_ERR_PressureReachInternalNodeHasNormalReachVD", resourceCulture);
            }
        }
        
        public static string EN_ERR_PressureReachTailNodesRequireNormalReaches {
            get {
                return ResourceManager.GetString("EN_ERR_PressureReachTailNodesRequireNormalReaches", resourceCulture);
            }
        }
        
        public static string EN_ERR_PressureReachTailNodesRequireNormalReachesVD {
            get {
                return ResourceManager.GetString("EN_ERR_PressureReachTailNodesRequireNormalReachesVD", resourceCulture);
            }
        }
        
        public static string EN_ERR_PressureReachTailNodesRequirePressureReaches {
            get {
                return ResourceManager.GetString("EN_ERR_PressureReachTailNodesRequirePressureReaches", resourceCulture);
            }
        }
        
        public static string EN_ERR_PressureReachTailNodesRequirePressureReachesVD {
            get {
                return ResourceManager.GetString("EN_ERR_PressureReachTailNodesRequirePressureReachesVD", resourceCulture);
            }
        }

        public static string EN_ERR_RoutingElementMethodAtStartChainage {
            get {
                return ResourceManager.GetString("EN_ERR_RoutingElementMethodAtStartChainage", resourceCulture);
            }
        }
        
        public static string EN_ERR_RoutingModuleCyclicConnection {
            get {
                return ResourceManager.GetString("EN_ERR_RoutingModuleCyclicConnection", resourceCulture);
            }
        }
        
        public static string EN_ERR_RoutingReachAtStructureLocation {
            get {
                return ResourceManager.GetString("EN_ERR_RoutingReachAtStructureLocation", resourceCulture);
            }
        }

        public static string EN_ERR_RRResultsFileDoesNotContainAnyCatchments {
            get {
                return ResourceManager.GetString("EN_ERR_RRResultsFileDoesNotContainAnyCatchments", resourceCulture);
            }
        }

        public static string EN_ERR_RRResultsFileDoesNotContainAnyCatchmentsVD {
            get {
                return ResourceManager.GetString("EN_ERR_RRResultsFileDoesNotContainAnyCatchmentsVD", resourceCulture);
            }
        }

        public static string EN_ERR_StructureAndHGridPointAtLocation {
            get {
                return ResourceManager.GetString("EN_ERR_StructureAndHGridPointAtLocation", resourceCulture);
            }
        }

        public static string EN_ERR_StructureAndHGridPointAtLocationHint {
            get {
                return ResourceManager.GetString("EN_ERR_StructureAndHGridPointAtLocationHint", resourceCulture);
            }
        }

        public static string EN_ERR_StructureGridPointNeighbours {
            get {
                return ResourceManager.GetString("EN_ERR_StructureGridPointNeighbours", resourceCulture);
            }
        }

        public static string EN_ERR_StructureGridPointNeighboursHint {
            get {
                return ResourceManager.GetString("EN_ERR_StructureGridPointNeighboursHint", resourceCulture);
            }
        }

        public static string EN_ERR_StructureGridPointNeighboursVD {
            get {
                return ResourceManager.GetString("EN_ERR_StructureGridPointNeighboursVD", resourceCulture);
            }
        }

        public static string EN_ERR_UnsuccessfulLicenseCheckInBridge {
            get {
                return ResourceManager.GetString("EN_ERR_UnsuccessfulLicenseCheckInBridge", resourceCulture);
            }
        }

        public static string EN_ERR_UpstreamXSTooFarFromStructureLocation {
            get {
                return ResourceManager.GetString("EN_ERR_UpstreamXSTooFarFromStructureLocation", resourceCulture);
            }
        }

        public static string EN_ERR_UpstreamXSTooFarFromStructureLocationVD {
            get {
                return ResourceManager.GetString("EN_ERR_UpstreamXSTooFarFromStructureLocationVD", resourceCulture);
            }
        }
        
        public static string EN_TXT_HotstartFile {
            get {
                return ResourceManager.GetString("EN_TXT_HotstartFile", resourceCulture);
            }
        }
        
        public static string EN_TXT_HotstartFileVD {
            get {
                return ResourceManager.GetString("EN_TXT_HotstartFileVD", resourceCulture);
            }
        }

        public static string EN_WAR_AdaptiveTimeStepMinReached {
            get {
                return ResourceManager.GetString("EN_WAR_AdaptiveTimeStepMinReached", resourceCulture);
            }
        }
        
        public static string EN_WAR_AdaptiveTimeStepMinReachedVD {
            get {
                return ResourceManager.GetString("EN_WAR_AdaptiveTimeStepMinReachedVD", resourceCulture);
            }
        }

        public static string EN_WAR_CatchAreaZero {
            get {
                return ResourceManager.GetString("EN_WAR_CatchAreaZero", resourceCulture);
            }
        }
        
        public static string EN_WAR_CatchAreaZeroVD {
            get {
                return ResourceManager.GetString("EN_WAR_CatchAreaZeroVD", resourceCulture);
            }
        }

        public static string EN_WAR_CatchConnDuplicateLoc {
            get {
                return ResourceManager.GetString("EN_WAR_CatchConnDuplicateLoc", resourceCulture);
            }
        }
        
        public static string EN_WAR_CatchConnDuplicateLocVD {
            get {
                return ResourceManager.GetString("EN_WAR_CatchConnDuplicateLocVD", resourceCulture);
            }
        }

        public static string EN_WAR_CatchConnDuplicateNode {
            get {
                return ResourceManager.GetString("EN_WAR_CatchConnDuplicateNode", resourceCulture);
            }
        }
        
        public static string EN_WAR_CatchConnDuplicateNodeVD {
            get {
                return ResourceManager.GetString("EN_WAR_CatchConnDuplicateNodeVD", resourceCulture);
            }
        }

        public static string EN_WAR_CatchConnNotFound {
            get {
                return ResourceManager.GetString("EN_WAR_CatchConnNotFound", resourceCulture);
            }
        }
        
        public static string EN_WAR_CatchConnNotFoundVD {
            get {
                return ResourceManager.GetString("EN_WAR_CatchConnNotFoundVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_CatchConnSpanNotFound {
            get {
                return ResourceManager.GetString("EN_WAR_CatchConnSpanNotFound", resourceCulture);
            }
        }
        
        public static string EN_WAR_CatchConnSpanNotFoundVD {
            get {
                return ResourceManager.GetString("EN_WAR_CatchConnSpanNotFoundVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_CircularReach {
            get {
                return ResourceManager.GetString("EN_WAR_CircularReach", resourceCulture);
            }
        }
        
        public static string EN_WAR_CircularReachVD {
            get {
                return ResourceManager.GetString("EN_WAR_CircularReachVD", resourceCulture);
            }
        }

        public static string EN_WAR_CouldNotFindCatchment {
            get {
                return ResourceManager.GetString("EN_WAR_CouldNotFindCatchment", resourceCulture);
            }
        }
        
        public static string EN_WAR_CouldNotFindCatchmentVD {
            get {
                return ResourceManager.GetString("EN_WAR_CouldNotFindCatchmentVD", resourceCulture);
            }
        }

        public static string EN_WAR_CoultNotFindRes1DCatchment {
            get {
                return ResourceManager.GetString("EN_WAR_CoultNotFindRes1DCatchment", resourceCulture);
            }
        }
        
        public static string EN_WAR_CoultNotFindRes1DCatchmentVD {
            get {
                return ResourceManager.GetString("EN_WAR_CoultNotFindRes1DCatchmentVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_CSAtSplitLocation {
            get {
                return ResourceManager.GetString("EN_WAR_CSAtSplitLocation", resourceCulture);
            }
        }
        
        public static string EN_WAR_CSAtSplitLocationVD {
            get {
                return ResourceManager.GetString("EN_WAR_CSAtSplitLocationVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_DistanceBetweenXSsLessThanLengthOfStructure {
            get {
                return ResourceManager.GetString("EN_WAR_DistanceBetweenXSsLessThanLengthOfStructure", resourceCulture);
            }
        }
        
        public static string EN_WAR_DistanceBetweenXSsLessThanLengthOfStructureVD {
            get {
                return ResourceManager.GetString("EN_WAR_DistanceBetweenXSsLessThanLengthOfStructureVD", resourceCulture);
            }
        }

        public static string EN_WAR_DistBndNotFound {
            get {
                return ResourceManager.GetString("EN_WAR_DistBndNotFound", resourceCulture);
            }
        }
        
        public static string EN_WAR_DistBndNotFoundVD {
            get {
                return ResourceManager.GetString("EN_WAR_DistBndNotFoundVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_DistBndSpanNotFound {
            get {
                return ResourceManager.GetString("EN_WAR_DistBndSpanNotFound", resourceCulture);
            }
        }
        
        public static string EN_WAR_DistBndSpanNotFoundVD {
            get {
                return ResourceManager.GetString("EN_WAR_DistBndSpanNotFoundVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_ExtrapolatingXSEnd {
            get {
                return ResourceManager.GetString("EN_WAR_ExtrapolatingXSEnd", resourceCulture);
            }
        }
        
        public static string EN_WAR_ExtrapolatingXSEndVD {
            get {
                return ResourceManager.GetString("EN_WAR_ExtrapolatingXSEndVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_ExtrapolatingXSStart {
            get {
                return ResourceManager.GetString("EN_WAR_ExtrapolatingXSStart", resourceCulture);
            }
        }
        
        public static string EN_WAR_ExtrapolatingXSStartVD {
            get {
                return ResourceManager.GetString("EN_WAR_ExtrapolatingXSStartVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_HPointsVeryClose {
            get {
                return ResourceManager.GetString("EN_WAR_HPointsVeryClose", resourceCulture);
            }
        }
        
        public static string EN_WAR_HPointsVeryCloseVD {
            get {
                return ResourceManager.GetString("EN_WAR_HPointsVeryCloseVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_KinematicWaveBottomLevelSlopeSmall {
            get {
                return ResourceManager.GetString("EN_WAR_KinematicWaveBottomLevelSlopeSmall", resourceCulture);
            }
        }
        
        public static string EN_WAR_KinematicWaveBottomLevelSlopeSmallHint {
            get {
                return ResourceManager.GetString("EN_WAR_KinematicWaveBottomLevelSlopeSmallHint", resourceCulture);
            }
        }
        
        public static string EN_WAR_LeapingWeirNegativeSlope {
            get {
                return ResourceManager.GetString("EN_WAR_LeapingWeirNegativeSlope", resourceCulture);
            }
        }
        
        public static string EN_WAR_LeapingWeirNegativeSlopeVD {
            get {
                return ResourceManager.GetString("EN_WAR_LeapingWeirNegativeSlopeVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_LeapingWeirPositiveSlope {
            get {
                return ResourceManager.GetString("EN_WAR_LeapingWeirPositiveSlope", resourceCulture);
            }
        }
        
        public static string EN_WAR_LeapingWeirPositiveSlopeVD {
            get {
                return ResourceManager.GetString("EN_WAR_LeapingWeirPositiveSlopeVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_ManholeDiameterSmall {
            get {
                return ResourceManager.GetString("EN_WAR_ManholeDiameterSmall", resourceCulture);
            }
        }
        
        public static string EN_WAR_ManholeDiameterSmallVD {
            get {
                return ResourceManager.GetString("EN_WAR_ManholeDiameterSmallVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_PressureReachConnectedToNonPressureNode {
            get {
                return ResourceManager.GetString("EN_WAR_PressureReachConnectedToNonPressureNode", resourceCulture);
            }
        }
        
        public static string EN_WAR_PressureReachTailNodesCrestLevelNotSet {
            get {
                return ResourceManager.GetString("EN_WAR_PressureReachTailNodesCrestLevelNotSet", resourceCulture);
            }
        }
        
        public static string EN_WAR_PressureReachTailNodesCrestLevelNotSetVD {
            get {
                return ResourceManager.GetString("EN_WAR_PressureReachTailNodesCrestLevelNotSetVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_PressureReachTailNodesCrestLevelReset {
            get {
                return ResourceManager.GetString("EN_WAR_PressureReachTailNodesCrestLevelReset", resourceCulture);
            }
        }
        
        public static string EN_WAR_PressureReachTailNodesCrestLevelResetVD {
            get {
                return ResourceManager.GetString("EN_WAR_PressureReachTailNodesCrestLevelResetVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_PressureSectionHasStructure {
            get {
                return ResourceManager.GetString("EN_WAR_PressureSectionHasStructure", resourceCulture);
            }
        }
        
        public static string EN_WAR_PressureSectionHasStructureVD {
            get {
                return ResourceManager.GetString("EN_WAR_PressureSectionHasStructureVD", resourceCulture);
            }
        }

        public static string EN_WAR_ResultfileAndNetworkMismatchNodeCoordinates {
            get {
                return ResourceManager.GetString("EN_WAR_ResultfileAndNetworkMismatchNodeCoordinates", resourceCulture);
            }
        }

        public static string EN_WAR_ResultfileAndNetworkMismatchNodeCoordinatesVD {
            get {
                return ResourceManager.GetString("EN_WAR_ResultfileAndNetworkMismatchNodeCoordinatesVD", resourceCulture);
            }
        }

        public static string EN_WAR_ResultfileAndNetworkMismatchNodes {
            get {
                return ResourceManager.GetString("EN_WAR_ResultfileAndNetworkMismatchNodes", resourceCulture);
            }
        }

        public static string EN_WAR_ResultfileAndNetworkMismatchNodesVD {
            get {
                return ResourceManager.GetString("EN_WAR_ResultfileAndNetworkMismatchNodesVD", resourceCulture);
            }
        }

        public static string EN_WAR_ResultfileAndNetworkMismatchNodeTypes {
            get {
                return ResourceManager.GetString("EN_WAR_ResultfileAndNetworkMismatchNodeTypes", resourceCulture);
            }
        }

        public static string EN_WAR_ResultfileAndNetworkMismatchNodeTypesVD {
            get {
                return ResourceManager.GetString("EN_WAR_ResultfileAndNetworkMismatchNodeTypesVD", resourceCulture);
            }
        }

        public static string EN_WAR_ResultfileAndNetworkMismatchReachesGPMismatch {
            get {
                return ResourceManager.GetString("EN_WAR_ResultfileAndNetworkMismatchReachesGPMismatch", resourceCulture);
            }
        }

        public static string EN_WAR_ResultfileAndNetworkMismatchReachesGPMismatchVD {
            get {
                return ResourceManager.GetString("EN_WAR_ResultfileAndNetworkMismatchReachesGPMismatchVD", resourceCulture);
            }
        }

        public static string EN_WAR_ResultfileAndNetworkMismatchReachesMissing {
            get {
                return ResourceManager.GetString("EN_WAR_ResultfileAndNetworkMismatchReachesMissing", resourceCulture);
            }
        }

        public static string EN_WAR_ResultfileAndNetworkMismatchReachesMissingVD {
            get {
                return ResourceManager.GetString("EN_WAR_ResultfileAndNetworkMismatchReachesMissingVD", resourceCulture);
            }
        }

        public static string EN_WAR_ResultfileAndNetworkMismatchReachesNodeIdMismatch {
            get {
                return ResourceManager.GetString("EN_WAR_ResultfileAndNetworkMismatchReachesNodeIdMismatch", resourceCulture);
            }
        }

        public static string EN_WAR_ResultfileAndNetworkMismatchReachesNodeIdMismatchVD {
            get {
                return ResourceManager.GetString("EN_WAR_ResultfileAndNetworkMismatchReachesNodeIdMismatchVD", resourceCulture);
            }
        }

        public static string EN_WAR_ResultfileAndNetworkMismatchReachesOverlap {
            get {
                return ResourceManager.GetString("EN_WAR_ResultfileAndNetworkMismatchReachesOverlap", resourceCulture);
            }
        }

        public static string EN_WAR_ResultfileAndNetworkMismatchReachesOverlapVD {
            get {
                return ResourceManager.GetString("EN_WAR_ResultfileAndNetworkMismatchReachesOverlapVD", resourceCulture);
            }
        }

        public static string EN_WAR_RoutingQHReusedAtDividePoint {
            get {
                return ResourceManager.GetString("EN_WAR_RoutingQHReusedAtDividePoint", resourceCulture);
            }
        }
        
        public static string EN_WAR_RoutingQHReusedAtDividePointVD {
            get {
                return ResourceManager.GetString("EN_WAR_RoutingQHReusedAtDividePointVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_RRRCatchAreaZero {
            get {
                return ResourceManager.GetString("EN_WAR_RRRCatchAreaZero", resourceCulture);
            }
        }
        
        public static string EN_WAR_RRRCatchAreaZeroVD {
            get {
                return ResourceManager.GetString("EN_WAR_RRRCatchAreaZeroVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_RRResultsCatchmentNotFound {
            get {
                return ResourceManager.GetString("EN_WAR_RRResultsCatchmentNotFound", resourceCulture);
            }
        }
        
        public static string EN_WAR_RRResultsCatchmentNotFoundVD {
            get {
                return ResourceManager.GetString("EN_WAR_RRResultsCatchmentNotFoundVD", resourceCulture);
            }
        }

        public static string EN_WAR_RunningInHDDemoMode {
            get {
                return ResourceManager.GetString("EN_WAR_RunningInHDDemoMode", resourceCulture);
            }
        }

        public static string EN_WAR_SrcBndLocNotFound {
            get {
                return ResourceManager.GetString("EN_WAR_SrcBndLocNotFound", resourceCulture);
            }
        }
        
        public static string EN_WAR_SrcBndLocNotFoundVD {
            get {
                return ResourceManager.GetString("EN_WAR_SrcBndLocNotFoundVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_SrcBndNodeNotFound {
            get {
                return ResourceManager.GetString("EN_WAR_SrcBndNodeNotFound", resourceCulture);
            }
        }
        
        public static string EN_WAR_SrcBndNodeNotFoundVD {
            get {
                return ResourceManager.GetString("EN_WAR_SrcBndNodeNotFoundVD", resourceCulture);
            }
        }
        
        public static string EN_WAR_SrcNotAdded {
            get {
                return ResourceManager.GetString("EN_WAR_SrcNotAdded", resourceCulture);
            }
        }
        
        public static string EN_WAR_SrcNotAddedVD {
            get {
                return ResourceManager.GetString("EN_WAR_SrcNotAddedVD", resourceCulture);
            }
        }
        
        public static string ExceptionPrinter {
            get {
                return ResourceManager.GetString("ExceptionPrinter", resourceCulture);
            }
        }

        public static string FM_ERR_FileItemInvalid {
            get {
                return ResourceManager.GetString("FM_ERR_FileItemInvalid", resourceCulture);
            }
        }
        
        public static string FM_ERR_FileItemInvalidHint {
            get {
                return ResourceManager.GetString("FM_ERR_FileItemInvalidHint", resourceCulture);
            }
        }
        
        public static string FM_ERR_FileItemNotFound {
            get {
                return ResourceManager.GetString("FM_ERR_FileItemNotFound", resourceCulture);
            }
        }
        
        public static string FM_ERR_FileNotFound {
            get {
                return ResourceManager.GetString("FM_ERR_FileNotFound", resourceCulture);
            }
        }

        public static string FM_WAR_NoActiveCells {
            get {
                return ResourceManager.GetString("FM_WAR_NoActiveCells", resourceCulture);
            }
        }
        
        public static string GE_ERR_CompilerFileError {
            get {
                return ResourceManager.GetString("GE_ERR_CompilerFileError", resourceCulture);
            }
        }
        
        public static string GE_ERR_Generic {
            get {
                return ResourceManager.GetString("GE_ERR_Generic", resourceCulture);
            }
        }
        
        public static string GE_ERR_GenericVD {
            get {
                return ResourceManager.GetString("GE_ERR_GenericVD", resourceCulture);
            }
        }

        public static string GE_ERR_MissingSelectionFile {
            get {
                return ResourceManager.GetString("GE_ERR_MissingSelectionFile", resourceCulture);
            }
        }
        
        public static string GE_ERR_MissingSelectionFileVD {
            get {
                return ResourceManager.GetString("GE_ERR_MissingSelectionFileVD", resourceCulture);
            }
        }
        
        public static string GE_ERR_MissingSelectionFileWithLocation {
            get {
                return ResourceManager.GetString("GE_ERR_MissingSelectionFileWithLocation", resourceCulture);
            }
        }
        
        public static string GE_ERR_MissingSelectionFileWithLocationVD {
            get {
                return ResourceManager.GetString("GE_ERR_MissingSelectionFileWithLocationVD", resourceCulture);
            }
        }
        
        public static string GE_ERR_NonChronologicalTimeSeries {
            get {
                return ResourceManager.GetString("GE_ERR_NonChronologicalTimeSeries", resourceCulture);
            }
        }
        
        public static string GE_ERR_NonChronologicalTimeSeriesCount {
            get {
                return ResourceManager.GetString("GE_ERR_NonChronologicalTimeSeriesCount", resourceCulture);
            }
        }
        
        public static string GE_ERR_NonChronologicalTimeSeriesVD {
            get {
                return ResourceManager.GetString("GE_ERR_NonChronologicalTimeSeriesVD", resourceCulture);
            }
        }

        public static string GE_ERR_NonMonotonicDataInXYTable {
            get {
                return ResourceManager.GetString("GE_ERR_NonMonotonicDataInXYTable", resourceCulture);
            }
        }

        public static string GE_ERR_SelectionFileExistsButCannotBeRead {
            get {
                return ResourceManager.GetString("GE_ERR_SelectionFileExistsButCannotBeRead", resourceCulture);
            }
        }
        
        public static string GE_ERR_SelectionFileExistsButCannotBeReadVD {
            get {
                return ResourceManager.GetString("GE_ERR_SelectionFileExistsButCannotBeReadVD", resourceCulture);
            }
        }
        
        public static string GE_ERR_Stop {
            get {
                return ResourceManager.GetString("GE_ERR_Stop", resourceCulture);
            }
        }
        
        public static string GE_ERR_TimeSeriesFileInvalidTimeAxis {
            get {
                return ResourceManager.GetString("GE_ERR_TimeSeriesFileInvalidTimeAxis", resourceCulture);
            }
        }
        
        public static string GE_ERR_TimeSeriesFileNotFound {
            get {
                return ResourceManager.GetString("GE_ERR_TimeSeriesFileNotFound", resourceCulture);
            }
        }
        
        public static string GE_ERR_TimeSeriesFileNotFoundVD {
            get {
                return ResourceManager.GetString("GE_ERR_TimeSeriesFileNotFoundVD", resourceCulture);
            }
        }
        
        public static string GE_ERR_TimeSeriesFileNotFoundWithLocation {
            get {
                return ResourceManager.GetString("GE_ERR_TimeSeriesFileNotFoundWithLocation", resourceCulture);
            }
        }
        
        public static string GE_ERR_TimeSeriesFileNotFoundWithLocationVD {
            get {
                return ResourceManager.GetString("GE_ERR_TimeSeriesFileNotFoundWithLocationVD", resourceCulture);
            }
        }

        public static string GE_ERR_UknownSelectionFileType {
            get {
                return ResourceManager.GetString("GE_ERR_UknownSelectionFileType", resourceCulture);
            }
        }
        
        public static string GE_ERR_UknownSelectionFileTypeVD {
            get {
                return ResourceManager.GetString("GE_ERR_UknownSelectionFileTypeVD", resourceCulture);
            }
        }

        public static string GE_EXP_ArgumentForDerivativeOutsideValidInterval {
            get {
                return ResourceManager.GetString("GE_EXP_ArgumentForDerivativeOutsideValidInterval", resourceCulture);
            }
        }
        
        public static string GE_EXP_ArgumentForInterpolationOutsideValidInterval {
            get {
                return ResourceManager.GetString("GE_EXP_ArgumentForInterpolationOutsideValidInterval", resourceCulture);
            }
        }
        
        public static string GE_EXP_ArgumentForSqrtDerivationOutsideValidInterval {
            get {
                return ResourceManager.GetString("GE_EXP_ArgumentForSqrtDerivationOutsideValidInterval", resourceCulture);
            }
        }

        public static string GE_EXP_LocationFromStringFailure {
            get {
                return ResourceManager.GetString("GE_EXP_LocationFromStringFailure", resourceCulture);
            }
        }
        
        public static string GE_EXP_NoDerivationInVectorsWithDifferentLength {
            get {
                return ResourceManager.GetString("GE_EXP_NoDerivationInVectorsWithDifferentLength", resourceCulture);
            }
        }
        
        public static string GE_EXP_NoDerivationWhenVectorLengthLessThanTwo {
            get {
                return ResourceManager.GetString("GE_EXP_NoDerivationWhenVectorLengthLessThanTwo", resourceCulture);
            }
        }
    }
}
