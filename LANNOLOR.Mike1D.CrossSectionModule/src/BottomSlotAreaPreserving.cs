namespace LANNOLOR.Mike1D.CrossSectionModule
{
	/// <summary>
	/// Bottom slot whose constant width is chosen so that its area at the slot top equals the
	/// cross-section's area there, giving a continuous area across the slot top.
	/// </summary>
	internal class BottomSlotAreaPreserving : BottomSlotClassic
	{
		public BottomSlotAreaPreserving(ICrossSection crossSection, double slotStartDepth)
			: base(crossSection, slotStartDepth)
		{
		}

		public override double GetStorageWidth(double waterLevel)
		{
			return SlotStartDepth > 0 ? _crossSection.GetFlowArea(SlotTopLevel) / SlotStartDepth : base.GetStorageWidth(waterLevel);
		}
	}
}
