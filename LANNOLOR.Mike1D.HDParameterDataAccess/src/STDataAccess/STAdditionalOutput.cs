/*
 * Maps the boolean output switches of a sediment transport setup to the list of quantities to
 * write. GetOutputQuantities tests the switches one by one. For each switch it adds either one
 * model-wide quantity or, through AddToQuantities and AddToQuantitiesConditional, one quantity per
 * sediment component taken from the cohesive and non-cohesive data of an STData. The list order
 * comes from the sequence of tests, not from the order in which the properties are declared.
 * Within each group of per-component entries, cohesive components come before non-cohesive ones.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;
namespace LANNOLOR.Mike1D.STDataAccess
{
	/// <summary>
	/// Every switch is a plain boolean that defaults to false, so a new instance asks for no extra
	/// output. The same holds for a deserialized instance whose data leaves out a member.
	/// </summary>
	[System.Runtime.Serialization.DataContract(Namespace = "LANNOLOR.Mike1D")]
	public class STAdditionalOutput
	{
		[System.Runtime.Serialization.DataMember(Name = "SedimentVolumeChange")]
		public bool SedimentVolumeChange
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "ActiveLayerFraction")]
		public bool ActiveLayerFraction
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "PassiveLayerFraction")]
		public bool PassiveLayerFraction
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "MassError")]
		public bool MassError
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "BedLevel")]
		public bool BedLevel
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "BedLevelChange")]
		public bool BedLevelChange
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "TotalShearStress")]
		public bool TotalShearStress
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "SkinShearStress")]
		public bool SkinShearStress
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "D50")]
		public bool D50
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "D90")]
		public bool D90
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "DimensionlessBedShearStress")]
		public bool DimensionlessBedShearStress
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "GeometricMeanDiameter")]
		public bool GeometricMeanDiameter
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "BedLoadIOF")]
		public bool BedLoadIOF
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "SuspendedLoadIOF")]
		public bool SuspendedLoadIOF
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "TotalLoadIOF")]
		public bool TotalLoadIOF
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "ConcentrationIOF")]
		public bool ConcentrationIOF
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "ActiveLayerThicknessIOF")]
		public bool ActiveLayerThicknessIOF
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "PassiveLayerThicknessIOF")]
		public bool PassiveLayerThicknessIOF
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "TotalLayerThicknessIOF")]
		public bool TotalLayerThicknessIOF
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "FractionalActiveLayerMass")]
		public bool FractionalActiveLayerMass
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "FractionalPassiveLayerMass")]
		public bool FractionalPassiveLayerMass
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "FractionalTotalLayerMass")]
		public bool FractionalTotalLayerMass
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "FractionalActiveLayerThickness")]
		public bool FractionalActiveLayerThickness
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "FractionalPassiveLayerThickness")]
		public bool FractionalPassiveLayerThickness
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "FractionalTotalLayerThickness")]
		public bool FractionalTotalLayerThickness
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "FractionalBedLoad")]
		public bool FractionalBedLoad
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "FractionalSuspendedLoad")]
		public bool FractionalSuspendedLoad
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "FractionalSedimentConcentration")]
		public bool FractionalSedimentConcentration
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "FractionalTotalLoad")]
		public bool FractionalTotalLoad
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "FractionalTotalLoadAccumulated")]
		public bool FractionalTotalLoadAccumulated
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "FractionalMassTransportAccumulated")]
		public bool FractionalMassTransportAccumulated
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "FractionalBedLoadRemovalAccumulated")]
		public bool FractionalBedLoadRemovalAccumulated
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "TotalLoadIOFAccumulated")]
		public bool TotalLoadIOFAccumulated
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "MassTransportIOFAccumulated")]
		public bool MassTransportIOFAccumulated
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "BedLoadRemovalIOFAccumulated")]
		public bool BedLoadRemovalIOFAccumulated
		{
			get;
			set;
		}

		/// <summary>
		/// Reads the switches from stData.AdditionalOutput, so one STData supplies both the
		/// components and the selection.
		/// </summary>
		public static List<IQuantity> GetOutputQuantities(STData stData)
		{
			return STAdditionalOutput.GetOutputQuantities(stData, stData.AdditionalOutput);
		}

		/// <summary>
		/// Builds a new list on each call. addOut may be a different switch set from the one stored
		/// on stData, but the components still come from stData. When no switch is set, the result
		/// is an empty list, not null.
		/// </summary>
		public static List<IQuantity> GetOutputQuantities(STData stData, STAdditionalOutput addOut)
		{
			List<IQuantity> list = new List<IQuantity>();
			// Each switch from here through GeometricMeanDiameter adds exactly one quantity,
			// however many components there are.
			if (addOut.BedLevel)
			{
				list.Add(Quantity.Create(PredefinedQuantity.BedLevel));
			}
			if (addOut.BedLevelChange)
			{
				list.Add(STComponentQuantities.BedLevelChange());
			}
			if (addOut.SedimentVolumeChange)
			{
				list.Add(STComponentQuantities.SedimentVolumeChange());
			}
			if (addOut.TotalShearStress)
			{
				list.Add(Quantity.Create(PredefinedQuantity.TotalShearStress));
			}
			if (addOut.SkinShearStress)
			{
				list.Add(STComponentQuantities.SkinFriction());
			}
			if (addOut.D50)
			{
				list.Add(STComponentQuantities.d50());
			}
			if (addOut.D90)
			{
				list.Add(STComponentQuantities.d90());
			}
			if (addOut.DimensionlessBedShearStress)
			{
				list.Add(STComponentQuantities.DimensionlessBedShearStress());
			}
			if (addOut.GeometricMeanDiameter)
			{
				list.Add(STComponentQuantities.GeometricMeanDiameter());
			}
			// Bed load is added only for components whose HasBedLoad is true. Cohesive components
			// report false, so only non-cohesive components with bed load appear. For example, two
			// cohesive components and three non-cohesive ones, two of which have bed load, add two
			// quantities.
			if (addOut.FractionalBedLoad)
			{
				STAdditionalOutput.AddToQuantitiesConditional(list, stData, (STBaseComponent st) => STComponentQuantities.BedLoad(st, ""), (STBaseComponent st) => st.HasBedLoad);
			}
			if (addOut.BedLoadIOF)
			{
				list.Add(STComponentQuantities.BedLoadIOF());
			}
			// HasSuspLoad is true for every cohesive component, so all cohesive components are
			// listed, plus the non-cohesive ones that have suspended load.
			if (addOut.FractionalSuspendedLoad)
			{
				STAdditionalOutput.AddToQuantitiesConditional(list, stData, (STBaseComponent st) => STComponentQuantities.SuspLoad(st, ""), (STBaseComponent st) => st.HasSuspLoad);
			}
			if (addOut.SuspendedLoadIOF)
			{
				list.Add(STComponentQuantities.SuspLoadIOF());
			}
			// Passing false skips the cohesive components, so total load is listed for
			// non-cohesive components only. With two cohesive and three non-cohesive components
			// this adds three quantities, while the concentration switch below adds five.
			if (addOut.FractionalTotalLoad)
			{
				STAdditionalOutput.AddToQuantities(list, stData, (STBaseComponent st) => STComponentQuantities.TotalLoad(st, ""), false);
			}
			if (addOut.TotalLoadIOF)
			{
				list.Add(STComponentQuantities.TotalLoadIOF());
			}
			if (addOut.FractionalSedimentConcentration)
			{
				STAdditionalOutput.AddToQuantities(list, stData, (STBaseComponent st) => STComponentQuantities.FractionalConcentration(st, ""));
			}
			if (addOut.ConcentrationIOF)
			{
				list.Add(STComponentQuantities.ConcentrationIOF());
			}
			// The layer thickness, layer mass, layer fraction and mass error switches list every
			// component, cohesive and non-cohesive alike, with cohesive components first.
			if (addOut.FractionalActiveLayerThickness)
			{
				STAdditionalOutput.AddToQuantities(list, stData, (STBaseComponent st) => STComponentQuantities.FractionalActiveLayerThickness(st, ""));
			}
			if (addOut.ActiveLayerThicknessIOF)
			{
				list.Add(STComponentQuantities.ActiveLayerThicknessIOF());
			}
			if (addOut.FractionalPassiveLayerThickness)
			{
				STAdditionalOutput.AddToQuantities(list, stData, (STBaseComponent st) => STComponentQuantities.FractionalPassiveLayerThickness(st, ""));
			}
			if (addOut.PassiveLayerThicknessIOF)
			{
				list.Add(STComponentQuantities.PassiveLayerThicknessIOF());
			}
			if (addOut.FractionalTotalLayerThickness)
			{
				STAdditionalOutput.AddToQuantities(list, stData, (STBaseComponent st) => STComponentQuantities.FractionalTotalLayerThickness(st, ""));
			}
			if (addOut.TotalLayerThicknessIOF)
			{
				list.Add(STComponentQuantities.TotalLayerThicknessIOF());
			}
			if (addOut.FractionalActiveLayerMass)
			{
				STAdditionalOutput.AddToQuantities(list, stData, (STBaseComponent st) => STComponentQuantities.FractionalActiveLayerMass(st, ""));
			}
			if (addOut.FractionalPassiveLayerMass)
			{
				STAdditionalOutput.AddToQuantities(list, stData, (STBaseComponent st) => STComponentQuantities.FractionalPassiveLayerMass(st, ""));
			}
			if (addOut.FractionalTotalLayerMass)
			{
				STAdditionalOutput.AddToQuantities(list, stData, (STBaseComponent st) => STComponentQuantities.FractionalTotalLayerMass(st, ""));
			}
			if (addOut.ActiveLayerFraction)
			{
				STAdditionalOutput.AddToQuantities(list, stData, (STBaseComponent st) => STComponentQuantities.ActiveLayerFraction(st, ""));
			}
			if (addOut.PassiveLayerFraction)
			{
				STAdditionalOutput.AddToQuantities(list, stData, (STBaseComponent st) => STComponentQuantities.PassiveLayerFraction(st, ""));
			}
			if (addOut.MassError)
			{
				STAdditionalOutput.AddToQuantities(list, stData, (STBaseComponent st) => STComponentQuantities.MassError(st, ""));
			}
			if (addOut.FractionalTotalLoadAccumulated)
			{
				STAdditionalOutput.AddToQuantities(list, stData, (STBaseComponent st) => STComponentQuantities.TotalLoadAccumulated(st, ""));
			}
			if (addOut.FractionalMassTransportAccumulated)
			{
				STAdditionalOutput.AddToQuantities(list, stData, (STBaseComponent st) => STComponentQuantities.MassTransportAccumulated(st, ""));
			}
			// These two accumulated totals are built from PredefinedQuantityST through
			// STQuantities rather than from STComponentQuantities. Each is added once, not once
			// per component.
			if (addOut.TotalLoadIOFAccumulated)
			{
				list.Add(STQuantities.Create(PredefinedQuantityST.TotalLoadIOFAccumulated));
			}
			if (addOut.MassTransportIOFAccumulated)
			{
				list.Add(STQuantities.Create(PredefinedQuantityST.MassTransportIOFAccumulated));
			}
			return list;
		}

		/// <summary>
		/// Adds one quantity per component by calling quantityCreator on it. Cohesive components
		/// come first when addCohesive is true, then non-cohesive ones, each group in its own list
		/// order. A missing cohesive or non-cohesive data block is skipped, so a model with only
		/// one kind of sediment still works, and if both blocks are null nothing is added.
		/// </summary>
		public static void AddToQuantities(List<IQuantity> quantities, STData stData, Func<STBaseComponent, IQuantity> quantityCreator, bool addCohesive = true)
		{
			if (addCohesive && stData.STCohesiveData != null)
			{
				foreach (STCohesiveComponent component in stData.STCohesiveData.Components)
				{
					// quantityCreator receives both cohesive and non-cohesive components, so it
					// has to handle both subtypes of STBaseComponent.
					quantities.Add(quantityCreator(component));
				}
			}
			if (stData.STNonCohesiveData != null)
			{
				foreach (STNonCohesiveComponent component in stData.STNonCohesiveData.Components)
				{
					quantities.Add(quantityCreator(component));
				}
			}
		}

		/// <summary>
		/// Works like AddToQuantities, except that cohesive components are always included. It
		/// first calls condition on each component and runs quantityCreator only where condition
		/// returns true, so excluded components never reach the creator.
		/// </summary>
		public static void AddToQuantitiesConditional(List<IQuantity> quantities, STData stData, Func<STBaseComponent, IQuantity> quantityCreator, Func<STBaseComponent, bool> condition)
		{
			if (stData.STCohesiveData != null)
			{
				foreach (STCohesiveComponent component in stData.STCohesiveData.Components)
				{
					if (condition(component))
					{
						quantities.Add(quantityCreator(component));
					}
				}
			}
			if (stData.STNonCohesiveData != null)
			{
				foreach (STNonCohesiveComponent component in stData.STNonCohesiveData.Components)
				{
					if (condition(component))
					{
						quantities.Add(quantityCreator(component));
					}
				}
			}
		}
	}
}
