/*
 * Shows a fixed set of three character icons and turns on both the icon button and the character
 * button of each one.
 */
using _TIT02;
using UnityEngine;

public class CguiDeDspCharaAll : CguiDsDspCharaAll
{
	private enum eDeChild
	{
		chara01,
		chara02,
		chara03,
		num
	}

	protected override void Init()
	{
		base.Init();
		// Overrides the count that the base class set, after base.Init has run.
		_charaNum = 3;
	}

	protected override void Begin()
	{
		base.Begin();
		// Assumes the first three children are CguiDsIcnChara, since each cast result is used
		// without a null check.
		for (int i = 0; i < 3; i++)
		{
			CguiDsIcnChara cguiDsIcnChara = _childInfo[i].gui as CguiDsIcnChara;
			cguiDsIcnChara.SetBtnUse(true);
			cguiDsIcnChara.SetCharaBtnUse(true);
		}
	}
}
