//==============================
// デバッグメニュー
//==============================
public static class CdebugMenu
{
	// スティック入力
	public enum eStick
	{
		/// <summary>
		/// non means no stick input, and the directions count up from 0.
		/// </summary>
		non		= -1,
		up		= 0,
		down,
		left,
		right,
		curUp,		//!< 10件上
		curDown,	//!< 10件下
		cross,
	}
}
