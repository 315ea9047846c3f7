/// <summary>
/// State of a button (CbuttonCtrl). wait, select, fix and flick index the button's start and
/// end animation slots (four of them), so their values start at 0; non (not updated yet) is -1.
/// </summary>
public enum eButtonState
{
	non = -1,	//!< 未更新
	wait,		//!< 待機
	select,		//!< 押下中
	fix,		//!< 決定
	flick,		//!< フリック
	/// <summary>
	/// Not being handled: the idle state, so a state other than none means the button is in use.
	/// </summary>
	none = wait,
}
