/// <summary>
/// Sound numbers for CsoundManager.Play.
/// </summary>
public static class eCategory
{
	// Scroll sound.
	public const int SE_V_VoiceManage = 94;
}
