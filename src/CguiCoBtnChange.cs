/// <summary>
/// Switches the button's single child sprite to one of six kinds: SetType passes child index 0 and
/// the eType value, so each member's position is used directly as the sprite index.
/// </summary>
public class CguiCoBtnChange : CguiCoMnButton
{
	private	enum eChild
	{
		btn = 0,
	};

	public	enum eType
	{
		change = 0,
		search,
		sort,
		sort_b,
		reject,
		list,
	};

	//-------------------------------------------------------
	//!	ボタンの種類を設定する。
	//-------------------------------------------------------
	public void	SetType( eType type )
	{
		CguiChangeSprite change = _childInfo[(int)eChild.btn].gui as CguiChangeSprite;
		change.SetSprite( (int)eChild.btn, (int)type );
	}
}
