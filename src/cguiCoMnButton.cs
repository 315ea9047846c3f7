/*
 * A menu parent that registers every child that has a button controller with the menu controller,
 * and can swap a child's sprite through CguiChangeSprite.
 */
using _TIT02;
using UnityEngine;

public class CguiCoMnButton : CguiParent
{
	public void SetSprite(int idx, int spIdx)
	{
		CguiChangeSprite cguiChangeSprite = _childInfo[idx].gui as CguiChangeSprite;
		// Children that are not CguiChangeSprite are skipped silently.
		if (cguiChangeSprite != null)
		{
			cguiChangeSprite.SetSprite(0, spIdx);
		}
	}

	protected override void Begin()
	{
		base.Begin();
		// Uses two passes: the first counts the children that have buttons, so the menu can be
		// sized before anything is registered.
		int num = 0;
		for (int i = 0; i < _childInfo.Length; i++)
		{
			CbuttonCtrl buttonCtrl = _childInfo[i].gui.GetButtonCtrl();
			if (buttonCtrl != null)
			{
				num++;
			}
		}
		_menuCtrl.InitSetBtnNum(num);
		num = 0;
		for (int j = 0; j < _childInfo.Length; j++)
		{
			CbuttonCtrl buttonCtrl2 = _childInfo[j].gui.GetButtonCtrl();
			if (buttonCtrl2 != null)
			{
				// Buttons get dense indices in child order. With children [button, none, button],
				// the buttons are registered as 0 and 1.
				_menuCtrl.SetBtnInfo(num, buttonCtrl2, num);
				num++;
			}
		}
	}
}
