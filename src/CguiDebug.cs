/*
 * A debug screen with a single back button: it registers that button with the menu controller and
 * sets its texture.
 */
using _TIT02;
using UnityEngine;

public class CguiDebug : CguiAe
{
	public enum eBtn
	{
		back,
		num
	}

	protected override void Begin()
	{
		base.Begin();
		// Only child 0 is registered, as button index 0 with value 0.
		_menuCtrl.InitSetBtnNum(1);
		for (int i = 0; i < 1; i++)
		{
			_menuCtrl.SetBtnInfo(i, _childInfo[i].gui.GetButtonCtrl(), i);
		}
		// Child 0 must be a CguiDeBtn, because the cast result is used without a check.
		CguiDeBtn cguiDeBtn = _childInfo[0].gui as CguiDeBtn;
		cguiDeBtn.SetTexture(CguiDeBtn.eTexture.back);
	}

	public override void Open(float time = 0f)
	{
		base.Open(time);
	}
}
