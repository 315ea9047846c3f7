/*
 * Outer character-select display that forwards every query and setter to its single frame child,
 * CguiCrCsFrmAll, so callers never deal with the child layout. Skip jumps the current animation to
 * its last frame.
 */
using System;
using UnityEngine;

/// <summary>キャラ選択画面全体 情報画面管理：CguiCrCsDspAll</summary>
public class CguiCrCsDspAll : CguiAe
{
	//============================================================
	//[CguiCrCsDspAll メンバ定数]

	//子供
	private enum eChild
	{
		frame = 0,

		num,
	};

	//============================================================
	//[CguiCrCsDspAll メンバ変数]

	//============================================================
	//[CguiCrCsDspAll メンバ関数]

	//コンストラクタ
	public CguiCrCsDspAll(){}

	//--------------------------------------
	//再生終了まで飛ばす
	public void Skip()
	{
		// GetAnimFrame − 1 is the final frame of the animation now playing, so the animation ends
		// at once in its finished state.
		Play( GetPlayNo(), false, _ae.GetAnimFrame( GetPlayNo() ) - 1.0f, false );
	}

	//全体押下ボタン取得
	public int GetPushFrameBtn()
	{
		return( GetFrameClass().GetPushFrameBtn() );
	}

	//キャラ選択押下ボタン取得
	public int GetPushCharaBtn()
	{
		return( GetFrameClass().GetPushCharaBtn() );
	}

	//キャラステータス押下ボタン取得
	public int GetPushCharaStatusBtn()
	{
		return( GetFrameClass().GetPushCharaStatusBtn() );
	}


	//--------------------------------------
	//---------------
	//ボタンクリア
	public void ClearBtn()
	{
		GetFrameClass().ClearBtn();
	}

	//---------------
	//キャラ情報の設定
	public void SetCharaInfo( int index, string name, bool favorite, CmenuUtility.eMotIcon motIcon, CmenuUtility.eEffSize size, int lv )
	{
		GetFrameClass().SetCharaInfo( index, name, favorite, motIcon, size, lv );
	}
	public void SetItemEff( int index, Sprite spr )
	{
		GetFrameClass().SetItemEff( index, spr );
	}
	public void SetEffEndTime( int index, DateTime endTime )
	{
		GetFrameClass().SetEffEndTime( index, endTime );
	}
	public void SetCharaHide( int index )
	{
		// A null name makes the icon's SetCharaInfo hide the whole icon, so this clears a slot.
		// The other arguments are neutral values.
		GetFrameClass().SetCharaInfo( index, null, false, CmenuUtility.eMotIcon.non, CmenuUtility.eEffSize.non, 0 );
	}


	//---------------
	//キャラスプライトの設定
	public void SetCharaSprite( int index, Sprite spr, Sprite elem, Sprite frame )
	{
		GetFrameClass().SetCharaSprite( index, spr, elem, frame );
	}
	public void SetUpdateIcon( int index, bool update )
	{
		GetFrameClass().SetUpdateIcon( index, update );
	}

	//--------------------------------------
	//キャラボタンの有効設定
	public void SetBtnEnable( int index, bool enable )
	{
		GetFrameClass().SetBtnEnable( index, enable );
	}

	//--------------------------------------
	/// <summary>フレームクラス取得</summary>
	private CguiCrCsFrmAll GetFrameClass()
	{
		// Every forwarder relies on child 0 being a CguiCrCsFrmAll; the as cast yields null
		// otherwise.
		CguiCrCsFrmAll	obj = _childInfo[(int)eChild.frame].gui as CguiCrCsFrmAll;
		return( obj );
	}
}
