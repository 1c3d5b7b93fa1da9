using System.Runtime.InteropServices;
using System.Runtime.Serialization;


namespace LANNOLOR.Mike1D.Generic
{
   /// <summary>
   /// Markers that can be attached to a reach label. Members are serialized by name, so renaming
   /// one changes stored data.
   /// </summary>
   [ComVisible(true)]
   [DataContract(Namespace = "LANNOLOR.Mike1D")]
   public enum PreDefinedMarker
   {
      /// <summary>
      /// No predefined marker associated with the reach label
      /// </summary>
      [EnumMember]
      NoMarker,

      /// <summary>
      /// Marker for the left-hand levee bank
      /// </summary>
      [EnumMember]
      LeftLeveeBank,

      /// <summary>
      /// Marker for the low point
      /// </summary>
      [EnumMember]
      LowestPoint,

      /// <summary>
      /// Marker for the right-hand levee bank
      /// </summary>
      [EnumMember]
      RightLeveeBank,

      /// <summary>
      /// Marker for the left-hand low flow section
      /// </summary>
      [EnumMember]
      LeftLowFlowBank,

      /// <summary>
      /// Marker for the right-hand low flow section
      /// </summary>
      [EnumMember]
      RightLowFlowBank,
      
      /// <summary>
      /// Marker for the left hand coordinate
      /// </summary>
      [EnumMember]
      LeftCoordinateMarker,

      /// <summary>
      /// Marker for the right hand coordinate
      /// </summary>
      [EnumMember]
      RightCoordinateMarker
   }
}
