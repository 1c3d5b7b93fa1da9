using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for a simulation catchment
    /// </summary>
    [ComVisible(true)]
    [Guid("C18E43C9-4FFA-413c-A973-B025CEA9BC26")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DCatchment : IRes1DDataSet, INetworkCatchment
    {
        /// <summary>
        /// Gets the type of this simulation catchment
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Gets/Sets the shape of this simulation catchment
        /// </summary>
        IElementSetDefinition Shape { get; set; }

        /// <summary>
        /// Gets the area of this simulation catchment
        /// </summary>
        double Area { get; }

        /// <summary>
        /// Gets the center location of the shape
        /// </summary>
        ICoordinate CenterPoint { get; }

        /// <summary>
        /// Get a collection of all dataitems excluding those related to surfaces
        /// </summary>
        /// <returns>Collection of dataitems</returns>
        IList<IDataItem> GetDataItemsExcludingSurfaces();

        /// <summary>
        /// Get a collection of all dataitems for a surface
        /// </summary>
        /// <param name="surfaceId">The surface ID.</param>
        /// <returns>Collection of dataitems</returns>
        IList<IDataItem> GetDataItemsForSurface(string surfaceId); 
    }
}
