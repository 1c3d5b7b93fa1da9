using System;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;
using System.Xml.Serialization;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
	/// <summary>
	///HDAddOn used to read HDAddOn.cfg parameters, now obsolete, costumer should switch to use bdAdditionalOutput in HDParameters.bxl
	/// </summary>
	[DataContract(Namespace = "LANNOLOR.Mike1D")]
	public class HDAddOn
	{
		/// <summary>Flag for output of mass balance error</summary>
		[DataMember(Name = "MassError")]
		[Obsolete("Use instead HDParameterData AdditionalOutput MassError")]
		public bool MassError;
		/// <summary>Flag for output of velocity</summary>
		[DataMember(Name = "Velocity")]
		[Obsolete("Use instead HDParameterData AdditionalOutput VelocityHPoints")]
		public bool Velocity;
		/// <summary>Flag for output of discharge at h points</summary>
		[DataMember(Name = "DischargeHPoints")]
		[Obsolete("Use instead HDParameterData AdditionalOutput DischargeHPoints")]
		public bool DischargeHPoints;
		/// <summary>Flag for output of Froude number</summary>
		[DataMember(Name = "Froude")]
		[Obsolete("Use instead HDParameterData AdditionalOutput FroudeHPoints")]
		public bool Froude;
		/// <summary>Flag for output of the Reach  WaterLevelSlope (linear derivative).</summary>
		[DataMember(Name = "WaterLevelSlope")]
		[Obsolete("Use instead HDParameterData AdditionalOutput WaterLevelSlope")]
		public bool WaterLevelSlope;
		/// <summary>Flag for output of  calculated Q points energy level.</summary>
		[DataMember(Name = "EnergyLevelSlope")]
		[Obsolete("Use instead HDParameterData AdditionalOutput EnergyLevelSlope")]
		public bool EnergyLevelSlope;
		/// <summary>Flag for the energy level at Q points.</summary>
		[DataMember(Name = "EnergyLevel")]
		[Obsolete("Use instead HDParameterData AdditionalOutput EnergyLevel")]
		public bool EnergyLevel;
		/// <summary>Flag for output of bed shear stress</summary>
		[DataMember(Name = "BedShearStress")]
		[Obsolete("Use instead HDParameterData AdditionalOutput BedShearStress")]
		public bool BedShearStress;
		
	}
}
