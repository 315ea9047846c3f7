/*
 * Conversation dialog whose first child is an item panel; both public methods pass their arguments
 * straight to that panel.
 */
using UnityEngine;

public class CguiCoDlgItem : CguiCoDlgConv
{
	public CguiCoDlgItem() {}

	public void SetDispItemNum(int num)
	{
		var item = _childInfo[(int)eItChild.dlg].gui as CguiCoPtDlgItem;
		item.SetDispItemNum(num);
	}

	public void SetItemSprite(int idx, long masterId, CguiCoIcnAll.eIconType type,
		Sprite itemSpr, Sprite subSpr, int num, int lv, int starNum,
		Sprite[] ruiIcon)
	{
		var ctrl = _childInfo[(int)eItChild.dlg].gui as CguiCoPtDlgItem;
		ctrl.SetItemSprite(idx, masterId, type, itemSpr, subSpr, num, lv, starNum, ruiIcon);
	}

	#region --- private/protected Member ---

	private enum eItChild
	{
		dlg = 0,
		num
	}

	#endregion

}
