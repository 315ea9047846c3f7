/*
 * Item button effect made of two CguiCrEffItem children, an added effect (0) and the item (1). The
 * sprite and size go to both children, while the end time goes only to the item child.
 */
using System;
using UnityEngine;

public class CguiCrBtnItemEff : CguiAe
{
	[Serializable]
	private enum eChild
	{
		addEff = 0,
		item = 1,
		num = 2
	}

	public void SetItemSpr(Sprite spr)
	{
		CguiCrEffItem cguiCrEffItem = _childInfo[0].gui as CguiCrEffItem;
		cguiCrEffItem.SetItemSpr(spr);
		cguiCrEffItem = (_childInfo[1].gui as CguiCrEffItem);
		cguiCrEffItem.SetItemSpr(spr);
	}

	public void SetEffSize(CmenuUtility.eEffSize type)
	{
		CguiCrEffItem cguiCrEffItem = _childInfo[0].gui as CguiCrEffItem;
		cguiCrEffItem.SetEffSize(type);
		cguiCrEffItem = (_childInfo[1].gui as CguiCrEffItem);
		cguiCrEffItem.SetEffSize(type);
	}

	public void SetEffEndTime(DateTime endTime)
	{
		CguiCrEffItem cguiCrEffItem = _childInfo[1].gui as CguiCrEffItem;
		cguiCrEffItem.SetEffEndTime(endTime);
	}
}
