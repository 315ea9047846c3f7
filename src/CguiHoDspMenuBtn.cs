/*
 * Forwards menu queries and settings to the single child gui. It casts that child to
 * CguiHoMnSystem for update icons and the current-flow highlight, and reads the pressed button
 * from its menu controller.
 */
using UnityEngine;

/// <summary>
/// メニューのボタン表示のギア
/// メニューで設定されているInfo情報を参照できるようにしている
/// </summary>
public class CguiHoDspMenuBtn : CguiAe {

	enum eChild {
		menu = 0,

		num,
	}

	/**
	 * @breif ボタンのインデックス定義
	*/
	public enum eBtnIdx
	{
		home = 0,		//ホーム

		fishery,		//漁業

		scenario,		//シナリオ

		training,		//ティマグチ

		gacha,			//ガチャ

		shop,			//棚
	}

	public CguiHoDspMenuBtn()
	{
	}

	//!ボタンの押下状態取得
	public int GetPushBtn()
	{
		// The value is whatever the child's menu controller reports; no offset is added to it.
		CmenuCtrl ctrl = _childInfo[(int)eChild.menu].gui.GetMenuCtrl();
		return ctrl.GetPushBtn();
	}

	//! アップデートのアイコン表示更新
	public void SetUpdateIcon( int btnNo, bool enable ) 
	{
		CguiHoMnSystem mn = _childInfo[(int)eChild.menu].gui as CguiHoMnSystem;
		mn.SetUpdateIcon( btnNo, enable );
	}

	public void SetNowFlow( eFlowList nowFlow ) {
		CguiHoMnSystem mn = _childInfo[(int)eChild.menu].gui as CguiHoMnSystem;
		mn.SetNowFlow( nowFlow );
	}
}
