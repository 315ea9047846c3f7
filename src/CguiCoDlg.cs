/*
 * Dialog whose setters all cast child 0 to CguiCoDlgPt and forward to it. GetPushBtn also reads
 * that child's own menu controller rather than this object's. Begin makes button 0 red, so a
 * caller's texture for button 0 takes effect only when set after Begin.
 */
using mtprogram;

using UnityEngine;
using UnityEngine.UI;

public class CguiCoDlg : CguiAe
{
	public enum eTexture
	{
		blue = 0,
		yellow,
		red,
	}

	public CguiCoDlg()
	{
	}

	public void	SetText( string str )
	{
		CguiCoDlgPt ptChild = _childInfo[0].gui as CguiCoDlgPt;

		ptChild.SetText( str );
	}

	public void	SetButtonText( int idx, string str )
	{
		CguiCoDlgPt ptChild = _childInfo[0].gui as CguiCoDlgPt;

		ptChild.SetButtonText( idx, str );
	}
	public void	SetButtonTexture( int idx, eTexture tex )
	{
		CguiCoDlgPt ptChild = _childInfo[0].gui as CguiCoDlgPt;

		ptChild.SetButtonTexture( idx, tex );
	}

	// SE設定。。
	public void	SetSE( int idx, int seNo )
	{
		CguiCoDlgPt ptChild = _childInfo[0].gui as CguiCoDlgPt;

		ptChild.SetSE( idx, seNo );
	}

	//!	クローズ 再使用するならリセットしなければならない...
	public override void	Close()
	{
		// 押下待ちを解除しない
		// 使いまわしの場合は解除したいなら自分でやる
		// 閉じるのが先なので。
		base.Close();
	}

	//!	押下ボタンを取得する。
	public int	GetPushBtn()
	{
		CguiCoDlgPt ptChild = _childInfo[0].gui as CguiCoDlgPt;
		return ptChild.GetMenuCtrl().GetPushBtn();
	}

	//---------------------------------------------------------------
	//! 開始時処理。
	//---------------------------------------------------------------
	protected override void	Begin()
	{
		base.Begin();

		// This runs on every Begin, so a color set for button 0 before Begin is replaced by red.
		SetButtonTexture( 0, eTexture.red );
	}
}
