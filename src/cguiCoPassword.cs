/*
 * Wraps one password button child. It forwards the password value and the enable flags to that
 * child and registers the child as the only menu button.
 */
using _TIT02;
using UnityEngine;

public class CguiCoPassword : CguiAe
{
	public enum eBtnIdx
	{
		password,
		num
	}

	private enum eChild
	{
		password,
		num
	}

	public void SetPassword(int password)
	{
		// Each method here treats child 0 as a CguiCoBtnPassword without a null check.
		CguiCoBtnPassword cguiCoBtnPassword = _childInfo[0].gui as CguiCoBtnPassword;
		cguiCoBtnPassword.SetPassword(password);
	}

	public void SetEnablePassword(bool enable)
	{
		CguiCoBtnPassword cguiCoBtnPassword = _childInfo[0].gui as CguiCoBtnPassword;
		cguiCoBtnPassword.SetEnablePassword(enable);
	}

	public bool GetEnablePassword()
	{
		CguiCoBtnPassword cguiCoBtnPassword = _childInfo[0].gui as CguiCoBtnPassword;
		return cguiCoBtnPassword.GetEnablePassword();
	}

	/// <summary>
	/// Sets the child's own enable flag and also the enable state of its button controller, so the
	/// display and the input stay in step.
	/// </summary>
	public void SetBtnEnable(bool enable)
	{
		CguiCoBtnPassword cguiCoBtnPassword = _childInfo[0].gui as CguiCoBtnPassword;
		cguiCoBtnPassword.SetBtnEnable(enable);
		_childInfo[0].gui.GetButtonCtrl().SetBtnEnable(enable);
	}

	protected override void Begin()
	{
		base.Begin();
		_menuCtrl.InitSetBtnNum(1);
		// Registers child 0 as button index 0, with value 0.
		_menuCtrl.SetBtnInfo(0, _childInfo[0].gui.GetButtonCtrl(), 0);
	}
}
