/// <summary>
/// Loads its own single animation state in place of the base text animation; the base Init calls
/// this override.
/// </summary>
public class CguiTrCmnEffDaiseikouTxt : CguiTrCmnEffLimitTxt{
	
	//アニメ
	private static string[] c_daiseikouStateStr = new string[]{
			"MIX_text_DAISEIKOU",//大成功
		};
	
	protected override void InitSetAnimation()
	{
		if (_animator != null)
		{
			_animator.InitAnimation(c_daiseikouStateStr);
		}
	}
}
