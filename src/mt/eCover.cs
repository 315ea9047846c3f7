namespace mt
{
	/// <summary>
	/// Cover slots of the training screens: 1 is the god status (SetGodStatusCover(_coverBase[1])).
	/// </summary>
	public enum eCover
	{
		godstatus	= 1,
	}
}
