/*
 * Blends two active-layer settings linearly by bRatio, so that 0 gives aValue's numbers and 1
 * gives bValue's. CanInterpolate accepts any pair without looking at it.
 */
using LANNOLOR.Mike1D.Generic;
namespace LANNOLOR.Mike1D.STDataAccess
{
	[System.Runtime.Serialization.DataContract(Namespace = "LANNOLOR.Mike1D")]
	public class STActiveLayerDataInterpolatable : IInterpolatable<STActiveLayerData>
	{
		public bool CanInterpolate(double bRatio, STActiveLayerData aValue, STActiveLayerData bValue)
		{
			return true;
		}

		public STActiveLayerData Interpolate(double bRatio, STActiveLayerData aValue, STActiveLayerData bValue)
		{
			STActiveLayerData result = new STActiveLayerData();
			// All three numbers are blended only when both ends are factor-based. For example,
			// bRatio 0.25 with thicknesses 0.2 and 0.6 gives 0.3. A mixed or depth-only pair gives
			// a Depth result in which only Thickness is blended, and MaxThickness and
			// FactorOnDepth stay 0.
			if (aValue.DepthType == STActiveLayerDepthType.FactorOnDepth && bValue.DepthType == STActiveLayerDepthType.FactorOnDepth)
			{
				result.DepthType = STActiveLayerDepthType.FactorOnDepth;
				result.FactorOnDepth = (1.0 - bRatio) * aValue.FactorOnDepth + bRatio * bValue.FactorOnDepth;
				result.Thickness = (1.0 - bRatio) * aValue.Thickness + bRatio * bValue.Thickness;
				result.MaxThickness = (1.0 - bRatio) * aValue.MaxThickness + bRatio * bValue.MaxThickness;
			}
			else
			{
				result.DepthType = STActiveLayerDepthType.Depth;
				result.Thickness = (1.0 - bRatio) * aValue.Thickness + bRatio * bValue.Thickness;
			}
			return result;
		}
	}
}
