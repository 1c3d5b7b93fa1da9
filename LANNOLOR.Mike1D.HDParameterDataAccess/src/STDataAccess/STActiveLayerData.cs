/*
 * Holds serializable active-layer settings in two modes: FactorOnDepth keeps a factor plus a
 * minimum and a maximum thickness, while Depth keeps one fixed thickness.
 */
namespace LANNOLOR.Mike1D.STDataAccess
{
	[System.Runtime.Serialization.DataContract(Namespace = "LANNOLOR.Mike1D")]
	public class STActiveLayerData
	{
		[System.Runtime.Serialization.DataMember(Name = "DepthType")]
		public STActiveLayerDepthType DepthType
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "FactorOnDepth")]
		public double FactorOnDepth
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "Thickness")]
		public double Thickness
		{
			get;
			set;
		}

		[System.Runtime.Serialization.DataMember(Name = "MaxThickness")]
		public double MaxThickness
		{
			get;
			set;
		}

		/// <summary>
		/// The minimum thickness is stored in Thickness, so in this mode Thickness is the lower
		/// bound and MaxThickness the upper one.
		/// </summary>
		public STActiveLayerData(double factor, double minthickness, double maxthickness)
		{
			DepthType = STActiveLayerDepthType.FactorOnDepth;
			FactorOnDepth = factor;
			Thickness = minthickness;
			MaxThickness = maxthickness;
		}

		/// <summary>
		/// Thickness and MaxThickness get the same value, and FactorOnDepth stays 0.
		/// </summary>
		public STActiveLayerData(double thickness)
		{
			DepthType = STActiveLayerDepthType.Depth;
			Thickness = thickness;
			MaxThickness = thickness;
		}

		public STActiveLayerData()
		{
		}
	}
}
