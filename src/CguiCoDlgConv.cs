/*
 * Confirmation dialog wrapper. Each method casts child 0 to CguiCoDlgConvPT and forwards the call,
 * so the child holds the text, title, buttons, sounds and pad event system. The methods are
 * virtual, so a subclass can replace any forwarding step. GetPushBtn returns the child's menu
 * controller result, numbered as described by eResult. SetSize has an empty body, so sizes passed
 * to it have no effect.
 */
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;


using mtprogram;

public class CguiCoDlgConv : CguiAe {

	/// <summary>
	/// non is -1, outside the 0-based range of real titles.
	/// </summary>
	public enum eTitle
	{
		non = -1,
		confirm = 0,
		one,
		friend,
		tips,
	};

	/// Button IDs (sDlgConvBtnInfo.index) by position: the first button is 0, the next 1.
	public enum eResult { btn0 = 0, btn1, };
	/// <summary>
	/// Left and right positions take the values 0 and 1, the same numbers as btn0 and btn1.
	/// </summary>
	public enum eBtnLoc { left = 0, right, };
	public enum eSelect { ok = 0, };

	public CguiCoDlgConv () {
	
	}

	virtual public int GetPushBtn()
	{
		CguiCoDlgConvPT ptChild = _childInfo[0].gui as CguiCoDlgConvPT;
		// The value follows the child's button numbering, so compare it with eResult values.
		return ptChild.GetMenuCtrl().GetPushBtn();
	}
	
	virtual public void SetButtonNum( int num )
	{
		CguiCoDlgConvPT ptChild = _childInfo[0].gui as CguiCoDlgConvPT;
		ptChild.SetButtonNum( num );
	}

	public void SetSize( float x, float y )
	{
	}

	virtual public void SetText( string str )
	{
		CguiCoDlgConvPT ptChild = _childInfo[0].gui as CguiCoDlgConvPT;
		ptChild.SetText( str );
	}

	virtual public void SetTitle( string str )
	{
		CguiCoDlgConvPT ptChild = _childInfo[0].gui as CguiCoDlgConvPT;
		ptChild.SetTitle( str );
	}
	virtual public void SetTitle( eTitle title )
	{
		CguiCoDlgConvPT ptChild = _childInfo[0].gui as CguiCoDlgConvPT;
		ptChild.SetTitle( title );
	}

	/// <summary>
	/// The label comes from a texture in this overload and from a string in the next one. In both,
	/// enabled defaults to true.
	/// </summary>
	virtual public void ButtonSetting( int idx, CguiGaBtnDlg.eTexture color, CguiGaBtnDlg.eTexture moji, bool enabled = true )
	{
		CguiCoDlgConvPT ptChild = _childInfo[0].gui as CguiCoDlgConvPT;
		ptChild.ButtonSetting( idx, color, moji, enabled );
	}

	virtual public void ButtonSetting( int idx, CguiGaBtnDlg.eTexture color, string text, bool enabled = true )
	{
		CguiCoDlgConvPT ptChild = _childInfo[0].gui as CguiCoDlgConvPT;
		ptChild.ButtonSetting( idx, color, text, enabled );
	}


	
	// SE設定。。
	virtual public void SetSE( int idx, int seNo )
	{
		CguiCoDlgConvPT ptChild = _childInfo[0].gui as CguiCoDlgConvPT;
		ptChild.SetSE( idx, seNo );
	}
	
	//---------------------------------------------------------------
	//! パッドのイベントシステムを設定する
	//---------------------------------------------------------------
	public void	SetPadEventSystem( prironor.ui.CmtUIEventSystem eventSystem )
	{
		// The pad event system is handed to the child because the child owns the dialog's buttons.
		CguiCoDlgConvPT ptChild = _childInfo[0].gui as CguiCoDlgConvPT;
		ptChild.SetPadEventSystem( eventSystem );
	}
}
