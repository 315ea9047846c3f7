/*
 * Wraps a single password icon child as a button. The setters and getters forward to that child.
 * Begin registers the child's button controller as the only menu button, and Run flips the icon's
 * enabled-password flag whenever the menu reports a press.
 */
using mtprogram;

using UnityEngine;
using UnityEngine.UI;

public class CguiCoBtnPassword : CguiAe
{
	private enum eChild
	{
		password = 0,
		num
	}
	
	public CguiCoBtnPassword()
	{
	}

	public void	SetBtnEnable( bool enable )
	{
		// Enabling goes straight to the child's button controller, not through _menuCtrl.
		_childInfo[(int)eChild.password].gui.GetButtonCtrl().SetBtnEnable( enable );
	}

	//!	パスワード設定
	public void SetPassword( int password )
	{
		CguiCoIcnPassword passwordIcon = _childInfo[(int)eChild.password].gui as CguiCoIcnPassword;
		passwordIcon.SetPassword( password );
	}

	public void	SetEnablePassword( bool enable )
	{
		CguiCoIcnPassword passwordIcon = _childInfo[(int)eChild.password].gui as CguiCoIcnPassword;
		passwordIcon.SetEnablePassword( enable );
	}

	public bool	GetEnablePassword()
	{
		CguiCoIcnPassword passwordIcon = _childInfo[(int)eChild.password].gui as CguiCoIcnPassword;
		return passwordIcon.GetEnablePassword();
	}

	//---------------------------------------------------------------
	//! 開始時処理。
	//---------------------------------------------------------------
	protected override void	Begin()
	{
		base.Begin();
		// ボタン制御スタート
		_menuCtrl.InitSetBtnNum( 1 );
		// Slot 0 has push id 0, so Run treats any value other than -1 as a press of this one
		// button.
		_menuCtrl.SetBtnInfo( 0, _childInfo[(int)eChild.password].gui.GetButtonCtrl(), 0 );
	}

	//---------------------------------------------------------------
	//! 毎フレーム呼ばれる処理。
	//---------------------------------------------------------------
	protected override void	Run()
	{
		base.Run();
		if( _menuCtrl.GetPushBtn() != -1 )
		{
			CguiCoIcnPassword passwordIcon = _childInfo[(int)eChild.password].gui as CguiCoIcnPassword;
			// Each press inverts the current flag, so two presses bring back the first state.
			passwordIcon.SetEnablePassword( !passwordIcon.GetEnablePassword() );
		}
	}
}
