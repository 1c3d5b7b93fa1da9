using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;

namespace LANNOLOR.Generic.MikeZero.DFS.dfsu
{
    /// <summary>
    /// Interface class for Dfsu files (Flexible Geometric type).
    /// </summary>
    [Guid("038A9600-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IDfsuFile : IDfsFileIO, IDisposable
    {
        /// <summary>
        /// Gets the type of the dfsu file.
        /// </summary>
        DfsuFileType DfsuFileType { get; }

        /// <summary>
        /// Gets the number of layers of the file. 0 if the file does not have layers.
        /// </summary>
        int NumberOfLayers { get; }

        /// <summary>
        /// Gets the number of sigma layers. 0 if the file is not a 3d dfsu.
        /// </summary>
        int NumberOfSigmaLayers { get; }

        /// <summary>
        /// Gets or sets the file title describing the dfs file.
        /// </summary>
        string FileTitle { set; get; }

        /// <summary>
        /// Gets or sets the title of the application who has generated this file.
        /// </summary>
        string ApplicationTitle { set; get; }

        /// <summary>
        /// Gets or sets the version of the application that generated this file.
        /// </summary>
        int ApplicationVersion { set; get; }

        /// <summary>
        /// Gets or Sets the geogrpahical projection of this dfsu file.
        /// </summary>
        IDfsProjection Projection { get; set; }

        /// <summary>
        /// Gets the time axis representing the times of each timestep.
        /// </summary>
        IDfsTemporalAxis TimeAxis { get; }

        /// <summary>
        /// Gets or sets the time of the first timestep.
        /// </summary>
        DateTime StartDateTime { get; set; }

        /// <summary>
        /// Gets or sets the length in seconds of the timestep
        /// </summary>
        double TimeStepInSeconds { get; set; }

        /// <summary>
        /// Gets the number of timesteps in this file
        /// </summary>
        Int32 NumberOfTimeSteps { get; }

        /// <summary>
        /// Gets or sets the delete value.
        /// </summary>
        float DeleteValueFloat { set; get; }

        /// <summary>
        /// Gets the number of nodes in this file.
        /// </summary>
        int NumberOfNodes { get; }

        /// <summary>
        /// Gets the number of elements in this file.
        /// </summary>
        int NumberOfElements { get; }

        /// <summary>
        /// Gets or sets an array of node ids.
        /// </summary>
        int[] NodeIds { get; set; }


        /// <summary>
        /// Gets or sets the array of x coordinates defining the nodes in the dfsu mesh file.
        /// </summary>
        double[] X { set; get; }

        /// <summary>
        /// Gets or sets the array of y coordinates defining the nodes in the dfsu mesh file.
        /// </summary>
        double[] Y { set; get; }

        /// <summary>
        /// Gets or sets the array of z coordinates defining the nodes in the dfsu file.
        /// </summary>
        float[] Z { set; get; }

        /// <summary>
        /// Gets or sets an array of code for the nodes.
        /// </summary>
        int[] Code { get; set; }

        /// <summary>
        /// Gets the unit of the Z.
        /// </summary>
        eumUnit ZUnit { get; }

        /// <summary>
        /// Gets or sets an array of element ids in the file.
        /// </summary>
        int[] ElementIds { get; set; }

        /// <summary>
        /// Gets the element type for each element in the file.
        /// </summary>
        int[] ElementType { get; }

        /// <summary>
        /// Gets the the connectivity between nodes defining the mesh elements.
        /// </summary>
        int[][] ElementTable { get; }

        /// <summary>
        /// Item information. Access dynamic item information for all items in file.
        /// </summary>
        IList<IDfsSimpleDynamicItemInfo> ItemInfo { get; }

    }
}
