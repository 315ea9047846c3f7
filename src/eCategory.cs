/// <summary>
/// Sound numbers for CsoundManager.Play; constants, since Play takes an int.
/// </summary>
public static class eCategory
{
	// The scroll sound that the other scrolling menus play (CguiEvsMainMenu, CguiGacMenu).
	public const int SE_V_VoiceManage = 94;
}
