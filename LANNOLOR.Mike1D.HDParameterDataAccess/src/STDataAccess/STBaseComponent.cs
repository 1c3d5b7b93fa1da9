/*
 * Shared base for sediment components. It holds their serialized identity, grain properties and
 * layer properties, and it works out bed-load and suspended-load availability from the concrete
 * subtype. A static helper computes a settling velocity from density and grain size.
 */
using System;
using LANNOLOR.Mike1D.ADDataAccess;
using LANNOLOR.Mike1D.Generic;
namespace LANNOLOR.Mike1D.STDataAccess
{
	[System.Runtime.Serialization.DataContract(Namespace = "LANNOLOR.Mike1D")]
	public abstract class STBaseComponent : IComponent
	{
		[System.Runtime.Serialization.DataMember(Name = "FallVelocityType")]
		public STFallVelocityType FallVelocityType;

		[System.Runtime.Serialization.DataMember(Name = "FallVelocity")]
		public double FallVelocity;

		[System.Runtime.Serialization.DataMember(Name = "ID")]
		private string _id;

		/// <summary>
		/// DataContractSerializer deserialization runs neither this constructor nor the field
		/// initializers, so after loading, the fraction properties hold only what the serialized
		/// data supplies.
		/// </summary>
		public STBaseComponent()
		{
			this._initialActiveLayerFraction = new NetworkDataDouble();
			this._initialPassiveLayerFraction = new NetworkDataDouble();
		}

		public string Id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}

		public abstract ADScope Scope
		{
			get;
		}

		[System.Runtime.Serialization.DataMember(Name = "RelativeDensity")]
		public double RelativeDensity
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "Porosity")]
		public double Porosity
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "InitialActiveLayerFraction")]
		public NetworkDataDouble InitialActiveLayerFraction
		{
			get
			{
				return this._initialActiveLayerFraction;
			}
			set
			{
				this._initialActiveLayerFraction = value;
			}
		}

		[System.Runtime.Serialization.DataMember(Name = "InitialPassiveLayerFraction")]
		public NetworkDataDouble InitialPassiveLayerFraction
		{
			get
			{
				return this._initialPassiveLayerFraction;
			}
			set
			{
				this._initialPassiveLayerFraction = value;
			}
		}

		/// <summary>
		/// Cohesive components never carry bed load. Any other component is read as
		/// STNonCohesiveComponent, and that type gives the answer.
		/// </summary>
		public bool HasBedLoad
		{
			get
			{
				STCohesiveComponent cohesiveComponent = this as STCohesiveComponent;
				if (cohesiveComponent != null)
				{
					return false;
				}
				return ((STNonCohesiveComponent)this).HasBedLoad;
			}
		}

		/// <summary>
		/// Mirrors HasBedLoad, except that cohesive components always report suspended load.
		/// </summary>
		public bool HasSuspLoad
		{
			get
			{
				STCohesiveComponent cohesiveComponent = this as STCohesiveComponent;
				if (cohesiveComponent != null)
				{
					return true;
				}
				return ((STNonCohesiveComponent)this).HasSuspLoad;
			}
		}

		/// <summary>
		/// Computes sqrt(g'd)·(sqrt(2/3 + 36ν²/(g'd³)) − sqrt(36ν²/(g'd³))), with g' =
		/// (relativeDensity − 1)·9.81. For relativeDensity 2.65 and diameter 0.001 this gives about
		/// 0.096. A relativeDensity below 1 makes num negative, and the result is then NaN.
		/// </summary>
		public static double CalculateRubeyFormulaFallVelocity(double relativeDensity, double grainDiameter, double viscosity = 1.31E-06)
		{
			double num = (relativeDensity - 1.0) * 9.81 * grainDiameter;
			double value = 36.0 * Math.Pow(viscosity, 2.0) / (num * Math.Pow(grainDiameter, 2.0));
			return Math.Sqrt(num) * (Math.Sqrt(0.6666666666666666 + value) - Math.Sqrt(value));
		}

		private NetworkDataDouble _initialActiveLayerFraction = new NetworkDataDouble();

		private NetworkDataDouble _initialPassiveLayerFraction = new NetworkDataDouble();
	}
}
