using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero.DFS.mesh;

namespace LANNOLOR.Generic.MikeZero.DFS.dfsu
{
    /// <summary>
    /// Builder interface for dfsu (flexible geometry) files.
    /// </summary>
    [Guid("038A9610-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IDfsuBuilder
    {
        /// <summary>
        /// Title describing dfs file
        /// </summary>
        string FileTitle { set; get; }

        /// <summary>
        /// The title of the application that generated this file. (Set by constructor automatically)
        /// </summary>
        string ApplicationTitle { set; get; }

        /// <summary>
        /// Gets or sets the version of the application that generated this file.
        /// </summary>
        int ApplicationVersion { set; get; }

        /// <summary>
        /// Sets the projection on this file.
        /// </summary>
        /// <param name="projection">The geogrpahical projection of this dfsu file.</param>
        void SetProjection(IDfsProjection projection);

        /// <summary>
        /// Sets the time information of this file
        /// </summary>
        /// <param name="startDateTime">The time of the first timestep</param>
        /// <param name="timeStepInSeconds">The length in seconds of the timestep</param>
        void SetTimeInfo(DateTime startDateTime, double timeStepInSeconds);

        /// <summary>
        /// Sets the number of timesteps in this file
        /// </summary>
        /// <param name="numberOfTimeSteps">The number of timesteps</param>
        void SetNumberOfTimeSteps(int numberOfTimeSteps);

        /// <summary>
        /// Sets all the nodes defining this file.
        /// </summary>
        /// <param name="x">An array containing all the x values of the nodes</param>
        /// <param name="y">An array containing all the y values of the nodes</param>
        /// <param name="z">An array containing all the z values of the nodes</param>
        /// <param name="code">An array containing all the code for each node</param>
        void SetNodes(double[] x, double[] y, float[] z, int[] code);

        /// <summary>
        /// Sets the z unit.
        /// </summary>
        /// <param name="zUnit">The unit of the z value.</param>
        void SetZUnit(eumUnit zUnit);

        /// <summary>
        /// Sets the nodeIds
        /// </summary>
        /// <param name="nodeIds">The node ids.</param>
        void SetNodeIds(int[] nodeIds);

        /// <summary>
        /// Sets the connectivity between the nodes in the form of elements.
        /// </summary>
        /// <param name="connectivity">The connectivity.</param>
        void SetElements(int[][] connectivity);

        /// <summary>
        /// Sets the element ids.
        /// </summary>
        /// <param name="elementIds">The element ids.</param>
        void SetElementIds(int[] elementIds);

        /// <summary>
        /// Sets the nodes and elements of a file from a mesh file.
        /// </summary>
        /// <param name="meshFile">The mesh file.</param>
        void SetFromMeshFile(MeshFile meshFile);

        /// <summary>
        /// Adds a dynamic item to the file.
        /// </summary>
        /// <param name="itemName">Name of the item.</param>
        /// <param name="quantity">The quantity of the item.</param>
        void AddDynamicItem(string itemName, eumQuantity quantity);

        /// <summary>
        /// Checks the file is valid for generation of dfs file.
        /// Throws exception if file is not valid.
        /// </summary>
        string[] Validate();

        /// <summary>
        /// Creates the actual file on the disk given the filename
        /// </summary>
        /// <param name="filename">The full path to the file on disk.</param>
        /// <returns>Dfsu version 2 file object</returns>
        DfsuFile CreateFile(string filename);

        /// <summary>
        /// Creates the stream to write to.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        /// <returns>Dfsu version 2 file object</returns>
        DfsuFile CreateStream(Stream stream);
    }
}
