/*
 * Holds one component's serialized settings: ID, description, scope, EUM quantity, and two network
 * value sets for initial values and decay coefficients. Quantity builds a fresh IQuantity from
 * these on every read. ADAdditionalOutput relies on Quantity and on DecayCoefficient.HasValues to
 * decide which results exist.
 */
using System.Runtime.Serialization;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ADDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class ADComponent : IComponent
    {
        [DataMember(Name = "ID")] private string _id;
        [DataMember(Name = "Description")] private string _description;
        [DataMember(Name = "DecayCoefficients")] private NetworkDataDouble _decayCoefficient;
        [DataMember(Name = "InitialValues")] private NetworkDataDouble _initialValues;
        [DataMember(Name = "Scope")] private ADScope _scope;
        /// <summary>
        /// Stays UnDefined until set.
        /// </summary>
        [DataMember(Name = "EumQuantity")] private eumQuantity _eumQuantity = eumQuantity.UnDefined;

        public ADComponent()
        {
            _initialValues = new NetworkDataDouble();
            _decayCoefficient = new NetworkDataDouble();
        }

        public string Id
        {
            get => _id;
            set => _id = value;
        }

        public string Description
        {
            get => _description;
            set => _description = value;
        }

        /// <summary>
        /// A null description falls back to the ID, so Id "Salt" with no description gives a
        /// quantity described as "Salt". Because the quantity is built anew on each call, later
        /// changes to the ID or EUM quantity show up.
        /// </summary>
        public IQuantity Quantity => new Quantity(_id, _description ?? _id, _eumQuantity.Item, _eumQuantity.Unit);

        public eumQuantity EumQuantity
        {
            get => _eumQuantity;
            set => _eumQuantity = value;
        }

        public NetworkDataDouble DecayCoefficient => _decayCoefficient;

        public NetworkDataDouble InitialValues => _initialValues;

        public ADScope Scope
        {
            get => _scope;
            set => _scope = value;
        }
    }
}
