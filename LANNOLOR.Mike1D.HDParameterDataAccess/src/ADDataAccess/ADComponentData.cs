/*
 * Holds the AD component list, dispersion parameters over the network, hotstart entries and
 * additional-output switches, all serialized. GetComponentIndex finds components by
 * case-insensitive ID, and GetComponent builds on it. Validate reports repeated IDs and more than
 * one component with the WaterAgeEumItem EUM item. AdditionalOutput and HotstartInfos create empty
 * objects on first read when no value is stored.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ADDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class ADComponentData : AbstractDataAccess
    {
        /// <summary>
        /// Compared against the integer value of each component's EUM item in Validate.
        /// </summary>
        private const int WaterAgeEumItem = 100399;

        [DataMember(Name = "Components")] private List<ADComponent> _components;
        [DataMember(Name = "DispersionParameters")] private NetworkData<ADDispersionParameters> _dispersionParameters;

        [DataMember(Name = "HotstartInfos")] private List<HotstartInfo> _hotstartInfos;

        [DataMember(Name = "AdditionalOutput")]private ADAdditionalOutput _adAdditionalOutput;

        public List<ADComponent> Components => _components;

        public NetworkData<ADDispersionParameters> DispersionParameters => _dispersionParameters;

        /// <summary>
        /// Both dispersion switches default to true for objects built through the constructor.
        /// </summary>
        private bool _dispersionInNodes = true;
        [DataMember(Name = "DispersionInNodes")]
        public bool DispersionInNodes { get { return _dispersionInNodes; } set { _dispersionInNodes = value; } }

        private bool _dispersionOverOpenBoundaries = true;
        [DataMember(Name = "DispersionOverOpenBoundaries")]
        public bool DispersionOverOpenBoundaries { get { return _dispersionOverOpenBoundaries; } set {  _dispersionOverOpenBoundaries = value; } }

        public ADAdditionalOutput AdditionalOutput
        {
            get
            {
                if(_adAdditionalOutput == null)
                    _adAdditionalOutput = new ADAdditionalOutput();
                return _adAdditionalOutput;
            }
        }

        public ADComponentData()
        {
            _components = new List<ADComponent>();
            // Passing ADDispersionParametersInterpolatable gives the network data its way of
            // blending two parameter sets by a ratio.
            _dispersionParameters = new NetworkData<ADDispersionParameters>(new ADDispersionParametersInterpolatable());
        }
        /// <summary>
        /// Compares a freshly built Quantity of each component with the argument using Equals, and
        /// returns the first match or -1.
        /// </summary>
        [Obsolete("Use ID and eumQuantity")]
        public int GetComponentIndex(IQuantity quantity)
        {
            for (int i = 0; i < _components.Count; i++)
            {
                if (_components[i].Quantity.Equals(quantity))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// The comparison is ordinal and case-insensitive, so "salt" finds a component with Id
        /// "SALT". The first match wins, which makes later duplicates unreachable here. Returns -1
        /// when nothing matches.
        /// </summary>
        public int GetComponentIndex(string componentId)
        {
            for (int i = 0; i < _components.Count; i++)
            {
                ADComponent component = _components[i];
                if (StringComparer.OrdinalIgnoreCase.Equals(component.Id, componentId))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Returns null rather than throwing when no ID matches.
        /// </summary>
        public ADComponent GetComponent(string componentId)
        {
            int index = GetComponentIndex(componentId);
            if (index >= 0)
                return _components[index];
            return null;
        }

        public List<HotstartInfo> HotstartInfos
        {
            // A null stored list, including one set through the setter, is replaced by an empty
            // list on the next read.
            get => _hotstartInfos ?? (_hotstartInfos = new List<HotstartInfo>());
            set => _hotstartInfos = value;
        }

        /// <summary>
        /// Reports problems as diagnostics instead of throwing. Each repeat of an ID after its
        /// first occurrence adds one error, compared case-insensitively, so IDs "A", "a", "A" give
        /// two errors. More than one water-age component gives a single warning carrying the count,
        /// for example 3.
        /// </summary>
        public IDiagnostics Validate()
        {
            var diagnostics = new Diagnostics("AD Data");

            int waterAgeComponentCount = 0;
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < _components.Count; i++)
            {
                var comp = _components[i];

                if (names.Contains(comp.Id))
                {
                    diagnostics.Error("AD_ERR_DuplicateComponents", comp.Id);
                }
                else
                {
                    names.Add(comp.Id);
                }

                  if ((int)comp.EumQuantity.Item == WaterAgeEumItem)
                    waterAgeComponentCount++;
            }
            if(waterAgeComponentCount > 1)
            {
                diagnostics.Warning("AD_WAR_TooManyWaterAgeComp", waterAgeComponentCount);
            }

            return diagnostics;
        }

    }
}
