/*
 * Initial-condition settings for an HD run: flags that choose how the run starts (steady state,
 * hot start, parameter values, depression filling and related options), spatially interpolated
 * initial discharge and water level/depth data, and a list of hotstart files. SetDefaultValues
 * sets the defaults and runs both from the constructor and before deserialization. Validate walks
 * the hotstart list, reports missing files and passes existing ones to ValidateHotstartTime, which
 * checks a hotstart time against the file's time axis.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class InitialConditions : IExtensibleDataObject
    {
        bool _useSteadyStateSolution;
        bool _enforceNaturalFlow;
        bool _enforceMinimumNodeWaterlevelFromReaches;
        bool _interpolateNodeValueInReach;

        bool _fillDepressions;
        bool _useHotStartSolution;
        bool _useParameterSolution;

        /// <summary>
        /// Serialized through the field because Discharge and WaterLevelDepth have getters only;
        /// callers edit the returned objects in place.
        /// </summary>
        [DataMember(Name = "Discharge")]
        NetworkDataInterp<HDInitDischarge> _discharge;

        [DataMember(Name = "WaterLevelDepth")]
        NetworkDataInterp<HDWaterLevelDepth> _waterLevelDepth;

        /// <summary>
        /// Created lazily by HotstartInfos, so it is null until it is first read or deserialized.
        /// </summary>
        List<HotstartInfo> _hotstartInfos;

        public InitialConditions()
        {
            SetDefaultValues();
        }


        /// <summary>
        /// Parameter solution and node interpolation are on and all other flags are off; each
        /// network data object gets its interpolator and an ExtrapolationDistance of 0.01.
        /// </summary>
        private void SetDefaultValues()
        {
            _useSteadyStateSolution = false;
            _useHotStartSolution = false;
            _useParameterSolution = true;
            _fillDepressions = false;
            _enforceNaturalFlow = false;
            _enforceMinimumNodeWaterlevelFromReaches = false;
            _interpolateNodeValueInReach = true;
            _discharge = new NetworkDataInterp<HDInitDischarge>(new HDInitDischargeInterpolatable())
            {
                ExtrapolationDistance = 0.01
            };
            // A global value is filled in, but HasGlobalValue is false, so the value is stored
            // while flagged as absent.
            _discharge.GlobalValue = HDInitDischarge.Create(0);
            _discharge.HasGlobalValue = false;
            _waterLevelDepth = new NetworkDataInterp<HDWaterLevelDepth>(new HDWaterLevelDepthInterpolatable())
            {
                ExtrapolationDistance = 0.01
            };
            _waterLevelDepth.GlobalValue = new HDWaterLevelDepth(false, 0);
            _waterLevelDepth.HasGlobalValue = false;
        }

        /// <summary>
        /// Get or set if natural flow shall be enforced when solving the HD equations.
        /// </summary>
        [DataMember(Name = "EnforceNaturalFlow")]
        public bool EnforceNaturalFlow
        {
            get { return _enforceNaturalFlow; }
            set { _enforceNaturalFlow = value; }
        }

        /// <summary>
        /// Get or set the minimum boundary water levels as the minimum of the reaches attached to the node, for all simulation times.
        /// </summary>
        [DataMember(Name = "EnforceMinNodeWaterLevelFromReaches")]
        public bool EnforceMinimumNodeWaterLevelFromReaches
        {
            get { return _enforceMinimumNodeWaterlevelFromReaches; }
            set { _enforceMinimumNodeWaterlevelFromReaches = value; }
        }

        /// <summary>
        /// Get or set if node data shall be interpolated along reaches.
        /// </summary>
        [DataMember(Name = "InterpolateNodeValueInReach")]
        public bool InterpolateNodeValueInReach
        {
            get { return _interpolateNodeValueInReach; }
            set { _interpolateNodeValueInReach = value; }
        }

	    /// <summary>
	    /// Get or set if steady state shall be used to find the starting point of the continuous simulation.
	    /// </summary>
	    [DataMember(Name = "UseSteadeStateSolution")]
        public bool UseSteadyStateSolution
        {
            get { return _useSteadyStateSolution; }
            set { _useSteadyStateSolution = value; }
        }

        /// <summary>
        /// Get or set if a hot start solution shall be used as the initial condition.
        /// </summary>
        [DataMember(Name = "UseHotStartSolution")]
        public bool UseHotStartSolution
        {
            get { return _useHotStartSolution; }
            set { _useHotStartSolution = value; }
        }

        /// <summary>
        /// Get or set if the initial conditions shall be given by initial data in the parameter file.
        /// </summary>
        [DataMember(Name = "UseParameterSolution")]
        public bool UseParameterSolution
        {
            get { return _useParameterSolution; }
            set { _useParameterSolution = value; }
        }

         /// <summary>
        /// Get or set if to fill up depression areas along the reaches.
        /// </summary>
        [DataMember(Name = "FillUpDepressions")]
        public bool FillUpDepressions
        {
            get { return _fillDepressions; }
            set { _fillDepressions = value; }
        }

        public NetworkDataInterp<HDInitDischarge> Discharge
        {
            get { return _discharge; }
        }

        public NetworkDataInterp<HDWaterLevelDepth> WaterLevelDepth
        {
            get { return _waterLevelDepth; }
        }

        /// <summary>
        /// List of hotstart informations per hotstart file
        /// </summary>
        [DataMember(Name = "HotstartInfos")]
        public List<HotstartInfo> HotstartInfos
        {
            // Reading never returns null: a null field, including one assigned through the setter,
            // is replaced by a new empty list.
            get { return _hotstartInfos ?? (_hotstartInfos = new List<HotstartInfo>()); }
            set { _hotstartInfos = value; }
        }
        
        public IDiagnostics Validate(DateTime simulationStart)
        {
            var diag = new Diagnostics("Initial conditions");

            // Each hotstart entry is checked in list order; a missing file produces
            // HotstartFileNotFound with its full path and skips the time check for that entry.
            foreach (var hi in HotstartInfos)
            {
                if (!Util.FileExists(hi.FileName))
                {
                    diag.Error(new DiagnosticItemID("HD_ERR_HotstartFileNotFound", hi.FileName.FullFilePath));
                    continue;
                }
                ValidateHotstartTime(hi, DateTime.MinValue, diag);
            }

            // Returns null when there are no issues, and HDParameterData.Validate checks for null
            // before adding the result as a child.
            return diag.IssueCountRecursive > 0 ? diag : null;
        }
        
        /// <summary>
        /// Adds errors to the given diagnostics instead of throwing: one if the hotstart time falls
        /// outside the file's calendar range, and one if the file has no time steps.
        /// </summary>
        public static void ValidateHotstartTime(HotstartInfo hotstartInfo, DateTime simulationStart, Diagnostics diagnostics)
        {
            IConnection connection = hotstartInfo.Connection;
            DateTime hotstartTime = hotstartInfo.Time;
            // DateTime.MinValue means no time was set, so the entry falls back to simulationStart;
            // if that is also MinValue there is nothing to compare and the method returns without
            // checking.
            if (hotstartTime == DateTime.MinValue)
            {
                hotstartTime = simulationStart;
            }
            if (hotstartTime == DateTime.MinValue)
            {
                return;
            }

            // The range starts unbounded, so for bridges other than res1d and res11, whose files
            // are not opened, no mismatch can be reported.
            DateTime fileStart = DateTime.MinValue, fileEnd = DateTime.MaxValue;
            if (StringComparer.OrdinalIgnoreCase.Equals(connection.BridgeName, "res1d") || StringComparer.OrdinalIgnoreCase.Equals(connection.BridgeName, "res11"))
            {
                var dfsFile = DfsFileFactory.DfsGenericOpen(hotstartInfo.FileName.FullFilePath);
                var ta = dfsFile.FileInfo.TimeAxis;
                // Only calendar axes, equidistant or not, narrow the range; any other axis leaves
                // it unbounded, although an empty file is still reported.
                if (ta.IsCalendar())
                {
                    var eqAxis = ta as IDfsEqCalendarAxis;
                    var neqAxis = ta as IDfsNonEqCalendarAxis;
                    if (eqAxis != null)
                    {
                        fileStart = eqAxis.StartDateTime;
                        fileEnd   = eqAxis.EndDateTime();
                    }
                    else if (neqAxis != null)
                    {
                        fileStart = neqAxis.StartDateTime;
                        fileEnd   = neqAxis.EndDateTime();
                    }
                }
                if (ta.NumberOfTimeSteps == 0) {
                    diagnostics.Error(new DiagnosticItemID("HD_ERR_HotstartFileEmpty", hotstartInfo.FileName.FileName));
                }
                dfsFile.Close();
            }
            // Example: if the axis runs from hour 0 to hour 6 of its first day and the hotstart
            // time is hour 7, the time is past fileEnd and a HotstartTimeMismatch error is added.
            if (hotstartTime < fileStart || hotstartTime > fileEnd)
            {
                diagnostics.Error(new DiagnosticItemID("HD_ERR_HotstartTimeMismatch", hotstartTime, hotstartInfo.FileName.FileName));
            }
        }

        #region DataContract events
        /// <summary>
        /// The data contract serializer creates the object without running its constructor, so the
        /// defaults are applied here first and any members present in the data then overwrite them.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext c)
        {
            SetDefaultValues();
        }

        #endregion
        #region IExtensibleDataObject Members
        /// <summary>
        /// Holds members found in stored data that this class does not declare, so the serializer
        /// can write them back out on a round trip.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData { get { return theData; } set { theData = value; } }
        ExtensionDataObject theData;
        #endregion IExtensibleDataObject Members
    }
}
