/*
 * Holds the serializable sediment transport settings of a model: optional cohesive and
 * non-cohesive component data, plus network-wide values such as layer thicknesses, resistance,
 * morphological update and removal structures. Members are data contract members with fixed names,
 * so stored data binds to them by those names. Validate checks the component lists and the layer
 * layout, collects warnings and errors in a Diagnostics object, and may switch off the Egiazaroff
 * option as a side effect. The two Has methods report which transport modes the components use.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.STDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class STData : AbstractDataAccess
    {
        /// <summary>
        /// Either component block may be null; Validate and the Has methods test for null before
        /// reading Components.
        /// </summary>
        [DataMember(Name = "STCohesiveData")] private STCohesiveData _stCohesiveData;

        [DataMember(Name = "STNonCohesiveData")]
        private STNonCohesiveData _stNonCohesiveData;

        /// <summary>
        /// The serialized name differs from the member's name and type, and changing any Name
        /// string here stops previously stored data from binding to the member.
        /// </summary>
        [DataMember(Name = "UseVanRijnSkinFriction")]
        public STSkinFrictionType SkinFrictionType;

        [DataMember(Name = "UseOnlyHD")] public bool UseOnlyHD;
        [DataMember(Name = "RemovalStructures")] public List<STRemovalStructure> RemovalStructures;
        [DataMember(Name = "BasinRemovalCoefs")] public NetworkData<double> BasinRemovalCoefs;
        [DataMember(Name = "MorphologicalUpdate")] public NetworkData<MorphologicalUpdaterType> MorphologicalUpdate = new NetworkData<MorphologicalUpdaterType>();

        /// <summary>
        /// This field is not a data member; the AdditionalOutput property below is serialized in
        /// its place.
        /// </summary>
        private STAdditionalOutput _stAdditionalOutput;

        public STCohesiveData STCohesiveData
        {
            get => _stCohesiveData;
            set => _stCohesiveData = value;
        }

        public STNonCohesiveData STNonCohesiveData
        {
            get => _stNonCohesiveData;
            set => _stNonCohesiveData = value;
        }

        [DataMember(Name = "InitialPassiveLayerThickness")]
        public NetworkData<double> InitialPassiveLayerThickness = new NetworkDataDouble();

        [DataMember(Name = "InitialActiveLayerThickness")]
        public NetworkData<double> InitialActiveLayerThickness = new NetworkDataDouble();

        [DataMember(Name = "SedimentResistance")]
        public NetworkData<double> SedimentResistance = new NetworkDataDouble();

        [DataMember(Name = "SedimentResistanceType")]
        public NetworkData<STResistanceType> SedimentResistanceType = new NetworkData<STResistanceType>();


        [DataMember(Name = "BedLayerLayout")]
        public BedLayerLayout BedLayerLayout = BedLayerLayout.Active;


        [DataMember(Name = "NonScouringBedLevel")]
        public NetworkDataDouble NonScouringBedLevel = new NetworkDataDouble();

        [DataMember(Name = "PassiveSTReaches")]
        public List<string> PassiveSTReaches = new List<string>();

        /// <summary>
        /// Static and not serialized, so it is shared by every STData instance, and an assignment
        /// changes it for all of them.
        /// </summary>
        public static double UnlimitedScouringLevel = -999d;

        [DataMember(Name = "DoMorphologicaUpdate")]
        public bool DoMorphologicalUpdate = true;

        [DataMember(Name = "ActiveLayerEquilibrium")]
        public NetworkDataInterp<STActiveLayerData> ActiveLayerEquilibrium =
            new NetworkDataInterp<STActiveLayerData>(new STActiveLayerDataInterpolatable());

        [DataMember(Name = "MaxConcDueToErosion")]
        public double MaxConcDueToErosion = 50000;

        [DataMember(Name = "RatioD90D50")]
        public double RatioD90D50 = 2;

        public STData()
        {
            // Sets the network-wide default to Uniform for new instances; DataContractSerializer
            // runs no constructor or field initializer when deserializing, so loaded data keeps
            // whatever the stream holds.
            MorphologicalUpdate.GlobalValue = MorphologicalUpdaterType.Uniform;
        }

        [DataMember(Name = "AdditionalOutput")]
        public STAdditionalOutput AdditionalOutput
        {
            get
            {
                // Lazy creation means a null from deserialization or from the setter is replaced
                // by a default object on the next read, so readers never get null.
                if (_stAdditionalOutput == null) _stAdditionalOutput = new STAdditionalOutput();
                return _stAdditionalOutput;
            }
            set => _stAdditionalOutput = value;
        }

        public IDiagnostics Validate()
        {
            var diagnostics = new Diagnostics("ST data");
            var noOfNonCohesiveComps = 0;
            var nOfCohesiveComps = 0;
            if (_stCohesiveData != null)
            {
                nOfCohesiveComps = _stCohesiveData.Components.Count;
                for (var iComp = 0; iComp < _stCohesiveData.Components.Count; iComp++)
                {
                    // Only the global erosion exponent is checked against the range 1 to 5, and a
                    // value outside it raises a warning naming the component by Id.
                    if (_stCohesiveData.Components[iComp].ErosionExponent.GlobalValue > 5 ||
                        _stCohesiveData.Components[iComp].ErosionExponent.GlobalValue < 1)
                        diagnostics.Warning("STM_WAR_ErosionExponent",
                            STCohesiveData.Components[iComp].ErosionExponent.GlobalValue,
                            STCohesiveData.Components[iComp].Id);
                }
            }

            if (_stNonCohesiveData != null)
            {
                noOfNonCohesiveComps = STNonCohesiveData.Components.Count;
                // With zero or one non-cohesive component, the Egiazaroff option is warned about
                // and turned off in place, so Validate changes the data it checks.
                if (noOfNonCohesiveComps <= 1 && STNonCohesiveData.ModelParameters.UseEgiazaroff)
                {
                    diagnostics.Warning("STM_WAR_Egiazaroff");
                    STNonCohesiveData.ModelParameters.UseEgiazaroff = false;
                }

                for (int iComp = 0; iComp < _stNonCohesiveData.Components.Count; iComp++)
                {
                    // Porosity outside 0 to 1 is an error, while a global grain diameter of 0.05
                    // or more only warns; both report the list index, not the Id.
                    if (_stNonCohesiveData.Components[iComp].Porosity < 0 ||
                        _stNonCohesiveData.Components[iComp].Porosity > 1)
                        diagnostics.Error("STM_ERR_Porosity", new DiagnosticsValue(_stNonCohesiveData.Components[iComp].Porosity), iComp);
                    if (_stNonCohesiveData.Components[iComp].GrainDiameter.GlobalValue  >= 0.05)
                        diagnostics.Warning("STM_WAR_GrainSizeBig", new DiagnosticsValue(_stNonCohesiveData.Components[iComp].GrainDiameter.GlobalValue, eumItem.eumIMeanParticleDiameter), iComp);
                }
                diagnostics.Append(_stNonCohesiveData.Validate());
            }

            // Only the first matching rule reports. ActivePassive with one non-cohesive component
            // and no cohesive one gives 0 + 1 = 1 < 2, so STM_ERR_TwoLayers; FullyAlluvial with
            // two non-cohesive components gives STM_ERR_ZeroLayer.
            if (BedLayerLayout == BedLayerLayout.FullyAlluvial && (noOfNonCohesiveComps > 1 || nOfCohesiveComps > 0))
                diagnostics.Error("STM_ERR_ZeroLayer");
            else if (BedLayerLayout == BedLayerLayout.ActivePassive && (nOfCohesiveComps + noOfNonCohesiveComps) < 2)
                diagnostics.Error("STM_ERR_TwoLayers");
            else if (BedLayerLayout > BedLayerLayout.ActivePassive)
                diagnostics.Error("STM_ERR_TooManyLayers");

            // A missing global active layer equilibrium value is an error under every layout.
            if (!ActiveLayerEquilibrium.HasGlobalValue) diagnostics.Error("STM_ERR_ActiveLayerEquilibriumGlobalNotDefined");
            return diagnostics;
        }

        public bool HasSuspendedComponents()
        {
            // Any cohesive component counts as suspended, while a non-cohesive one counts only
            // when its suspension model is not NoModel.
            var hasCohesiveComponents = _stCohesiveData != null && _stCohesiveData.Components.Count > 0;
            var hasSuspendedNonCohesiveComponents = _stNonCohesiveData != null && STNonCohesiveData.Components.Count(nccomp => nccomp.STSuspModel != NonCohesiveSTBedSuspModel.NoModel) > 0;
            return hasCohesiveComponents || hasSuspendedNonCohesiveComponents;

        }

        public bool HasBedLoadComponents()
        {
            // Only non-cohesive components are examined, so cohesive-only or null data returns
            // false.
            if (STNonCohesiveData != null)
            {
                return STNonCohesiveData.Components.Count(nccomp => nccomp.STBedModel != NonCohesiveSTBedSuspModel.NoModel) > 0;
            }

            return false;
        }
    }
}
