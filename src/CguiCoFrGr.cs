//==============================
// 共通フレーム
//==============================
/// <summary>
/// A frame around one content element.
/// </summary>
public class CguiCoFrGr : CguiAe
{
	// 子
	public enum eFrame
	{
		scr		= 0,	//!< 中身
	}
}
