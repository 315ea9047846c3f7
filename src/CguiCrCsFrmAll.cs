/*
 * Splits character-select work between two children. The lower frame's menu reports the close
 * press, and the character menu receives all per-character data and reports character and status
 * presses. Each method fetches the child it needs and forwards the call, passing indices through
 * unchanged so the menu's reversed child order stays hidden from callers.
 */
using System;
using UnityEngine;

/// <summary>キャラ選択画面全体 指示画面：CguiCrCsFrmAll</summary>
public class CguiCrCsFrmAll : CguiAe
{
	//============================================================
	//[CguiCrCsFrmAll メンバ定数]

	//子供
	private enum eChild
	{
		upper = 0,
		lower,
		charaMenu,
	};

	//============================================================
	//[CguiCrCsFrmAll メンバ変数]

	//============================================================
	//[CguiCrCsFrmAll メンバ関数]

	/// コンストラクタ
	public CguiCrCsFrmAll(){}

	//--------------------------------------
	//キャラ表示押下ボタン取得
	public int GetPushCharaBtn()
	{
		CguiCrCsMnChara	chara = _childInfo[(int)eChild.charaMenu].gui as CguiCrCsMnChara;
		// Returns the character menu's push value, which defaults to -1 when that menu has no menu
		// control.
		return( chara.GetPushBtn() );
	}

	//キャラステータス押下ボタン取得
	public int GetPushCharaStatusBtn()
	{
		CguiCrCsMnChara	chara = _childInfo[(int)eChild.charaMenu].gui as CguiCrCsMnChara;
		return( chara.GetPushStatusBtn() );
	}


	//枠外押下ボタン取得
	public int GetPushFrameBtn()
	{
		CguiCrCsFrmLower	lower = _childInfo[(int)eChild.lower].gui as CguiCrCsFrmLower;
		// The lower frame registers only its close button, as slot 0 with value 0, so 0 here means
		// close was pressed.
		return( lower.GetMenuCtrl().GetPushBtn() );
	}

	//--------------------------------------
	//---------------
	//ボタンクリア
	public void ClearBtn()
	{
		CguiCrCsMnChara	chara = _childInfo[(int)eChild.charaMenu].gui as CguiCrCsMnChara;
		// Clears both the menu's own buttons and every icon's status button, so stale presses are
		// dropped.
		chara.ClearBtn();
	}

	//---------------
	//キャラ情報の設定
	public void SetCharaInfo( int index, string name, bool favorite, CmenuUtility.eMotIcon motIcon, CmenuUtility.eEffSize size, int lv )
	{
		CguiCrCsMnChara	chara = _childInfo[(int)eChild.charaMenu].gui as CguiCrCsMnChara;
		chara.SetCharaInfo( index, name, favorite, motIcon, size, lv );
	}
	public void SetItemEff( int index, Sprite spr )
	{
		CguiCrCsMnChara	chara = _childInfo[(int)eChild.charaMenu].gui as CguiCrCsMnChara;
		chara.SetItemEff( index, spr );
	}
	public void SetEffEndTime( int index, DateTime endTime )
	{
		CguiCrCsMnChara	chara = _childInfo[(int)eChild.charaMenu].gui as CguiCrCsMnChara;
		chara.SetEffEndTime( index, endTime );
	}

	//---------------
	//キャラスプライトの設定
	public void SetCharaSprite( int index, Sprite spr, Sprite elem, Sprite frame )
	{
		CguiCrCsMnChara	chara = _childInfo[(int)eChild.charaMenu].gui as CguiCrCsMnChara;
		chara.SetCharaSprite( index, spr, elem, frame );
	}
	public void SetUpdateIcon( int index, bool update )
	{
		CguiCrCsMnChara	chara = _childInfo[(int)eChild.charaMenu].gui as CguiCrCsMnChara;
		chara.SetUpdateIcon( index, update );
	}

	//--------------------------------------
	//キャラボタンの有効設定
	public void SetBtnEnable( int index, bool enable )
	{
		CguiCrCsMnChara	chara = _childInfo[(int)eChild.charaMenu].gui as CguiCrCsMnChara;
		chara.SetBtnEnable( index, enable );
	}
}
