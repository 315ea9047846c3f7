/// <summary>
/// Switches the button's single child sprite to one of five kinds: SetType passes child index 0 and
/// the eType value as the sprite index, and num counts the kinds.
/// </summary>
public class CguiCoBtnDetail : CguiCoMnButton
{
	private	enum eChild
	{
		btn = 0,
	};

	public	enum eType
	{
		detail = 0,
		sort,
		search,
		help_r,
		help_l,

		num,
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
