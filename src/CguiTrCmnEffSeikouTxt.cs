/// <summary>
/// Loads its own single animation state in place of the base one; the base Init calls this
/// override.
/// </summary>
public class CguiTrCmnEffSeikouTxt : CguiTrCmnEffLimitTxt{
	
	//アニメ
	private static string[] c_seikouStateStr = new string[]{
			"MIX_text_seikou",//成功
		};
	
	protected override void InitSetAnimation()
	{
		if (_animator != null)
		{
			_animator.InitAnimation(c_seikouStateStr);
		}
	}
}
