namespace elrinex.entity
{
	/// <summary>
	/// EventDisplayDetailMasterData.type: how the event ranks players (as CguiIeAll.eType).
	/// </summary>
	public static class eEventDisplayType
	{
		public const int point		= 0;	// by points earned
		public const int ranking	= 1;	// by ranking place
	}
}
