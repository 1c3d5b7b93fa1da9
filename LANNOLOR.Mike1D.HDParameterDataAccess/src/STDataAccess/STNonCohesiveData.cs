using System.Collections.Generic;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.STDataAccess
{
    /// <summary>
    /// The non-cohesive sediment fractions and the parameters shared by their transport models.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class STNonCohesiveData : AbstractDataAccess
    {
        [DataMember(Name = "Components")]
        private List<STNonCohesiveComponent> _components;

        [DataMember(Name = "ModelParameters")]
        private STNonCohesiveModelParameters _modelParameters;

        public STNonCohesiveData()
        {
            _components = new List<STNonCohesiveComponent>();
            _modelParameters = new STNonCohesiveModelParameters();
        }

        public List<STNonCohesiveComponent> Components
        {
            get { return _components; }
        }

        public STNonCohesiveModelParameters ModelParameters
        {
            get { return _modelParameters; }
        }

        /// <summary>
        /// The per-component checks (porosity, grain size, Egiazaroff) are made by
        /// <see cref="STData.Validate"/>; this adds none of its own.
        /// </summary>
        public IDiagnostics Validate()
        {
            return new Diagnostics("ST non-cohesive data");
        }
    }

    /// <summary>
    /// Parameters shared by the non-cohesive transport models.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class STNonCohesiveModelParameters
    {
        /// <summary>
        /// Use the Egiazaroff hiding correction between fractions; needs two or more fractions.
        /// </summary>
        [DataMember(Name = "UseEgiazaroff")]
        public bool UseEgiazaroff { get; set; }
    }
}
