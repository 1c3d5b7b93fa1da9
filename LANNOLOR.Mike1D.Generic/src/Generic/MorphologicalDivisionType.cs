/*
 * Data-contract enum with the values 0, 1 and 4, serialized by member name through EnumMember.
 */
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
	[DataContract(Namespace = "LANNOLOR.Mike1D")]
	public enum MorphologicalDivisionType
	{
      [EnumMember]
		None,

      [EnumMember]
		Level,

      [EnumMember]
		LowFlowMarkers = 4
   }
}
