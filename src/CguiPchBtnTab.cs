/*
 * Drives a tab button whose tab child is a multi-layer sprite. SetTabType picks the label sprite,
 * SetSelect puts selected or idle art on both button layers, and SetUpdateIcon shows or hides the
 * update icon child. The selected and icon flags are kept in fields so that Open can reapply the
 * btn02 visibility and the icon state after the base open.
 */
using UnityEngine;

public class CguiPchBtnTab : CguiAe
{
	//	Child
	enum eChild
	{
		updIcn,						//	アップデート情報のアイコン
		tab,						//	内容のアイコン
		num							//	Child数
	}

	private enum eTabLayer
	{
		btn01 = 0,
		btn02,
		txt,	
		num,
	}

	private enum eTabSprite
	{
		btn_select = 0,
		btn_idle,
		txt_money,
		txt_item,
		txt_other	,
	}

	public enum eTabType
	{
		money = 0,
		item ,
		other,
		num,
	}

	bool _select;

	bool _iconEnable;

	public CguiPchBtnTab()
	{

	}

	public void SetTabType( eTabType type)
	{
		CguiChangeSprite sprite = _childInfo[(int)eChild.tab].gui as CguiChangeSprite;

		int texIdx = 0;

		switch( type)
		{
			case eTabType.money:
				texIdx = (int)eTabSprite.txt_money;	
				break;
			case eTabType.item:
				texIdx = (int)eTabSprite.txt_item;	
				break;
			case eTabType.other:
				texIdx = (int)eTabSprite.txt_other;
				break;
		}
		sprite.SetSprite( (int)eTabLayer.txt, texIdx);
	}
	
	public void SetSelect( bool select)
	{
		_select = select;

		CguiChangeSprite sprite = _childInfo[(int)eChild.tab].gui as CguiChangeSprite;

		int texIdx = (int)eTabSprite.btn_select;

		if (_select == false)
		{
			texIdx = (int)eTabSprite.btn_idle;
		}

		sprite.SetSprite( (int)eTabLayer.btn01, texIdx);
		sprite.SetSprite( (int)eTabLayer.btn02, texIdx);
		// btn02 is visible only while selected, so an idle tab shows btn01 alone.
		sprite.SetLayerActive( (int)eTabLayer.btn02, _select);
	}

	public void SetUpdateIcon( bool enable)
	{
		_iconEnable = enable;
		_childInfo[(int)eChild.updIcn].gui.Hide( !_iconEnable);
	}

	public override void Open( float time = 0.0f)
	{
		base.Open(time);

		CguiChangeSprite sprite = _childInfo[(int)eChild.tab].gui as CguiChangeSprite;
		sprite.SetLayerActive( (int)eTabLayer.btn02, _select);
		_childInfo[(int)eChild.updIcn].gui.Hide( !_iconEnable);
	}
}
