namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// The kind of a cross section, used by the cross section module and to pick the top slot
    /// type per kind in the HD solver settings.
    /// </summary>
    public enum CrossSectionType
    {
        /// <summary>
        /// Open raw cross section
        /// </summary>
        Open,
        /// <summary>
        /// Closed raw cross section
        /// </summary>
        Closed,
        /// <summary>
        /// Circular cross section
        /// </summary>
        Circular,
        /// <summary>
        /// Rectangular cross section
        /// </summary>
        Rectangle,
        /// <summary>
        /// Closed circular cross section with preprocessed tables
        /// </summary>
        ClosedCircular,
        /// <summary>
        /// Closed rectangular cross section
        /// </summary>
        ClosedRectangular,
        /// <summary>
        /// Closed cross section given as a polygon
        /// </summary>
        ClosedPolygon,
        /// <summary>
        /// Closed cross section of a standard shape
        /// </summary>
        ClosedStandard,
        /// <summary>
        /// Cross section of a standard shape
        /// </summary>
        Standard,
        /// <summary>
        /// Cross section defined specifically for a model
        /// </summary>
        ModelSpecific,
        /// <summary>
        /// Closed cross section whose slot does not protrude above its top
        /// </summary>
        NonProtruding,
        /// <summary>
        /// Polygon cross section with a slot
        /// </summary>
        XSPolygonSlotted
    }
}
