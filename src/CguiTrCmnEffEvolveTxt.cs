/// <summary>
/// Like the other text effects, but InitSetAnimation loads its own single animation state in place
/// of the base one.
/// </summary>
public class CguiTrCmnEffEvolveTxt : CguiTrCmnEffLimitTxt{
	
	//アニメ
	private static string[] c_evolveStateStr = new string[]{
			"MIX_text_shinka",//進化成功
		};
	
	protected override void InitSetAnimation()
	{
		if (_animator != null)
		{
			_animator.InitAnimation(c_evolveStateStr);
		}
	}
}
