//==============================
// メニューのお知らせバナー
//==============================
public class CcmnMenuBanner
{
	/// <summary>
	/// Update-icon (news) types: the menu shop's store types run up to MENU; the chara room's
	/// (103, 104) lie above it.
	/// </summary>
	public enum NEWS_TYPE
	{
		MENU	= 100,
	}
}
