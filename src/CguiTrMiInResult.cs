/// <summary>
/// Wrapper around the result board; GetChildClass returns its first child cast to CguiTrMiResult.
/// </summary>
public class CguiTrMiInResult : CguiAe
{
	private enum eChild
	{
		result = 0,					//結果文字列
	}
	
	public CguiTrMiResult GetChildClass(){
		return (CguiTrMiResult) _childInfo[ (int)(eChild.result) ].gui;
	}
}
