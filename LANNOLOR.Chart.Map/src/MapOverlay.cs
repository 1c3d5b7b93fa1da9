/*
 * Declares the abstract ZOverlay base for map overlays and its nested option enums for shading,
 * isolines, labels, line kinds, box contours and coloring. Every concrete subclass must hand out a
 * raw pointer to the native overlay object it wraps.
 */
namespace LANNOLOR.Chart.Map
{
    public abstract class MapOverlay : ZOverlay
    {
        /// <summary>
        /// Unsafe because it returns a raw native pointer, and internal, which keeps that pointer
        /// out of the public API.
        /// </summary>
        internal abstract unsafe CMzIMapOverlay* CGetMapOverlay();

        public enum EBoxContourType
        {
            BoxContourRasterized = 0,
            BoxContourVectorized = 1
        }

        public enum EColoringType
        {
            DiscreteColoring = 0,
            ContinuousColoring = 1
        }

        public enum EIsolineLabelType
        {
            TransparentLabel = 0,
            OpaqueLabel = 1,
            FrameOpaqueLabel = 2
        }

        public enum EIsolineType
        {
            NoIsoline = 0,
            IsolineSmooth = 1,
            IsolineSmoothWithLand = 2
        }

        public enum ELineType
        {
            Isoline = 0,
            Mesh = 1,
            Border = 2
        }

        public enum EShadingType
        {
            NoShading = 0,
            BoxContour = 1,
            ShadedContour = 2,
            ShadedContourWithLand = 3,
            BoxContourTransparent = 4
        }
    }
}
