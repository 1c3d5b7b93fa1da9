/*
 * Holds flood map settings for an HD simulation: flags for producing map output and applying DEM
 * data, the lists of map output files and DEM data, and two nested enums that name output
 * quantities and how they are taken over time. Each property reads or writes its backing field
 * directly, so setting a list property replaces the list reference instead of copying its items.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class FloodMap
    {
        [DataMember(Name = "GenerateMapOutput")] bool _generateMapOutput;
        [DataMember(Name = "ApplyDemData")] bool _applyDemDataRiverXS;
        /// <summary>
        /// Unlike the fields around it, this flag has no DataMember attribute, so the data contract
        /// serializer neither writes nor reads it and its value exists only in memory.
        /// </summary>
        bool _applyDemInputGroundElevation;

        [DataMember(Name = "OutputFiles")] private List<MapOutputFile> _mapOutputFiles = new List<MapOutputFile>();
        [DataMember(Name = "DemData")] private List<DemData> _demData = new List<DemData>();
        

        public List<MapOutputFile> MapOutputFiles
        {
            get { return _mapOutputFiles; }
            set { _mapOutputFiles = value; }
        }

        public List<DemData> DemData
        {
            get { return _demData; }
            set { _demData = value; }
        }

        public bool GenerateMapOutput
        {
            get { return _generateMapOutput; }
            set { _generateMapOutput = value; }
        }

        public bool ApplyDemDataRiverXS
        {
            get { return _applyDemDataRiverXS; }
            set { _applyDemDataRiverXS = value; }
        }

        public bool ApplyDemInputGroundElevation
        {
            get { return _applyDemInputGroundElevation; }
            set { _applyDemInputGroundElevation = value; }
        }


        /// <summary>
        /// Members are serialized by name through EnumMember, so renaming a member changes the text
        /// that is stored.
        /// </summary>
        [DataContract(Namespace = "LANNOLOR.Mike1D")]
        public enum OutputItem
        {
            [EnumMember]
            WaterLevel,
            [EnumMember]
            WaterDepth,
            [EnumMember]
            Velocity,
            [EnumMember]
            VelocityTimesDepth,
            [EnumMember]
            ADComponent,
            [EnumMember]
            DEM,
            [EnumMember]
            HPQ
        }

        [DataContract(Namespace = "LANNOLOR.Mike1D")]
        public enum OutputType
        {
            [EnumMember]
            Maximum,
            [EnumMember]
            Minimum,
            [EnumMember]
            Dynamic
        }
    }
}
