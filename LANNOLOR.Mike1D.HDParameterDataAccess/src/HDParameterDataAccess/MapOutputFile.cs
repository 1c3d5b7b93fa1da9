using System;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    /// <summary>
    /// Summary description for MapOutputFile.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class MapOutputFile
    {
        ///<summary>should refer to the MapOutput attribute of section MapOutput in the ASCII file</summary>
        [DataMember(Name = "Id")]
        public string Id;

        /// <summary>
        /// should refer to the Origin attribute of section MapOutput in the ASCII file.
        /// </summary>
        /// <value>The origin.</value>
        [DataMember(Name = "Origin")]
        public ICoordinate Origin;

        /// <summary>
        /// should refer to the Rotation attribute of section MapOutput in the ASCII file
        /// </summary>
        /// <value>The rotation.</value>
        [DataMember(Name = "Rotation")]
        public double Rotation;

        /// <summary>
        /// should refer to the GridSize attribute of section MapOutput in the ASCII file
        /// </summary>
        /// <value>The grid size.</value>
        [DataMember(Name = "GridSize")]
        public double GridSize;

        /// <summary>
        /// should refer to the Nx attribute of section MapOutput in the ASCII file
        /// </summary>
        [DataMember(Name = "Nx")]
        public int Nx;

        /// <summary>
        /// should refer to the Ny attribute of section MapOutput in the ASCII file
        /// </summary>
        [DataMember(Name = "Ny")]
        public int Ny;

        ///<summary>should refer to the FileName attribute of section MapOutput in the ASCII file</summary>
        [DataMember(Name = "FileName")]
        public IFilePath FilePath;

        ///<summary>should refer to the MapType attribute of section MapOutput in the ASCII file</summary>
        [DataMember(Name = "MapType")]
        public FloodMap.OutputType MapType;

        ///<summary>should refer to the Frequency attribute of section MapOutput in the ASCII file</summary>
        [DataMember(Name = "Frequency")]
        public int Frequency;

        ///<summary>should refer to the MapStoringFrequencyUnit attribute of section MapOutput in the ASCII file</summary>
        [DataMember(Name = "FrequencyUnit")]
        public StoringFrequencyUnitTypes FrequencyType;

        /// <summary>
        /// Should refer to the MapTimeStep attribute fo the section MapOutput in the ASCII file.
        /// </summary>
        [DataMember(Name = "TimeStep")]
        public TimeSpan FrequencySpan;

        ///<summary>should refer to the MapItem attribute of section MapOutput in the ASCII file</summary>
        [DataMember(Name = "Item")]
        public FloodMap.OutputItem MapItem;

        ///<summary>should refer to the MapItemChoice attribute of section MapOutput in the ASCII file</summary>
        [DataMember(Name = "ComponentNumber")]
        public int Component;

        /// <summary>
        /// Gets or sets if whole simulation. Corresponds to IsDefaultPeriod in ASCII file.
        /// </summary>
        /// <value><c>true</c> if [whole simulation]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "IsDefaultPeriod")]
        public bool IsDefaultPeriod;

        /// <summary>
        /// Gets or sets the map start time.
        /// </summary>
        /// <value>The map start time.</value>
        [DataMember(Name = "StartTime")]
        public DateTime MapStartTime;

        /// <summary>
        /// Gets or sets the map end time.
        /// </summary>
        /// <value>The map ending time.</value>
        [DataMember(Name = "EndTime")]
        public DateTime MapEndTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapOutputFile"/> class.
        /// </summary>
        public MapOutputFile()
        {
        }

        ///<summary>constructor</summary>
        public MapOutputFile(ICoordinate origin, double rotation, double gridSize, int nx, int ny, FilePath filePath,
                             FloodMap.OutputType mapType, int frequency, StoringFrequencyUnitTypes frequencyType,
                             TimeSpan frequencySpan, FloodMap.OutputItem mapItem, int component, bool isDefaultPeriod,
                             DateTime mapStartTime, DateTime mapEndTime)
        {
            // Id is not a constructor parameter, so it stays null here and must be set by the
            // caller afterwards.
            Origin = origin;
            Rotation = rotation;
            GridSize = gridSize;
            Nx = nx;
            Ny = ny;
            // The parameter is the concrete FilePath while the field is the IFilePath interface;
            // whatever instance is passed is stored as is, and null is accepted.
            FilePath = filePath;
            MapType = mapType;
            Frequency = frequency;
            FrequencyType = frequencyType;
            // FrequencySpan is stored next to Frequency and FrequencyType with no check that the
            // three agree; the constructor keeps each value exactly as given.
            FrequencySpan = frequencySpan;
            MapItem = mapItem;
            Component = component;
            // When IsDefaultPeriod is true the start and end times below are still stored, even
            // though the flag marks the whole simulation as the output period.
            IsDefaultPeriod = isDefaultPeriod;
            MapStartTime = mapStartTime;
            MapEndTime = mapEndTime;
        }

        /// <summary>
        /// The names of these members are what the data contract writes out, so renaming or
        /// removing one stops older stored files from being read back.
        /// </summary>
        public enum StoringFrequencyUnitTypes
        {
            /// <summary>
            /// PerTimeStep is the first member and so the default value; a field of this type that
            /// is never set reads as PerTimeStep.
            /// </summary>
            PerTimeStep,

            Days,

            Hours,

            Minutes,

            Seconds,
        }
    }
}
