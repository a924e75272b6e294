namespace JALRERA.Slot
{
	/// <summary>The reel outcomes; SlotPatterns rows name them by Type.</summary>
	public enum SlotReelPatternType
	{
		Empty,
		Ticket,
		Yui,
		FootStamp,
		Cherry,
		BlownCat,
		Bar,
		Seven,
	}

	public enum ReelState
	{
		Rolling,
		Sliding,
		Stoped,
	}
}
