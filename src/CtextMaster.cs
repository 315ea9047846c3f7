/// <summary>
/// Text master ids (Cserver.GetMasterTextText) for the texts that code names.
/// </summary>
public class CtextMaster
{
	public enum eSystem
	{
		rankText	= 12,
		rank		= 13,
	}

	public enum eTextID
	{
		// Separator between the remaining and the total count of a gacha box.
		GACHA_GACHABOX_RIMAIN	= 14,
	}
}
