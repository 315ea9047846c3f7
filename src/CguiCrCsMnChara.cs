/*
 * Menu of six character buttons whose children are stored in reverse: character index i lives at
 * child 5 − i. Begin registers each child's button under that reversed slot and value, so
 * GetPushBtn returns the character index directly. The per-index setters reach icons through
 * GetIcnClass, which applies the same mapping and returns null outside 0–5, so those setters do
 * nothing for bad indices. Status presses are polled from each icon's own menu.
 */
using System;
using UnityEngine;

/// <summary>キャラメニュー：CguiCrCsMnChara</summary>
public class CguiCrCsMnChara : CguiAe
{
	//============================================================
	//[CguiCrCsMnChara メンバ定数]

	//子供
	private enum eChild
	{
		beginBtn = 0,
		chara01 = 0,
		chara02,
		chara03,
		chara04,
		chara05,
		chara06,
		endBtn,
		/// <summary>
		/// btnNum = 6 − 0 = 6, and num also equals 6.
		/// </summary>
		btnNum = eChild.endBtn - eChild.beginBtn,

		num = eChild.endBtn,
	};

	//============================================================
	//[CguiCrCsMnChara メンバ変数]

	//============================================================
	//[CguiCrCsMnChara メンバ関数]

	//コンストラクタ
	public CguiCrCsMnChara(){}

	//--------------------------------------
	/// <summary>押下ボタン取得</summary>
	public int GetPushBtn()
	{
		int	btn = -1;

		if( _menuCtrl != null )
		{
			btn = _menuCtrl.GetPushBtn();
		}

		return( btn );
	}

	/// <summary>ステータス押下ボタン取得</summary>
	public int GetPushStatusBtn()
	{
		int i;
		int btn = -1;

		for( i = 0; i < (int)eChild.btnNum; i++ )
		{
			// When several icons report a press, the highest index wins because the loop does not
			// stop early; -1 means none.
			if( GetIcnClass( i ).GetMenuCtrl().GetPushBtn() != -1 )
			{
				btn = i;
			}
		}

		return( btn );
	}

	/// <summary>ボタンクリア</summary>
	public void ClearBtn()
	{
		// The menu's own buttons and all six icon menus are cleared together.
		_menuCtrl.ClearBtnAll();

		int	i;
		for( i = 0; i < (int)eChild.btnNum; i++ )
		{
			GetIcnClass( i ).GetMenuCtrl().ClearBtnAll();
		}
	}

	/// <summary>キャラ情報の設定</summary>
	public void SetCharaInfo( int index, string name, bool favorite, CmenuUtility.eMotIcon motIcon, CmenuUtility.eEffSize size, int lv )
	{
		CguiCrCsIcnChara	icon = GetIcnClass( index );
		if( icon != null )
		{
			icon.SetCharaInfo( name, favorite, motIcon, size, lv );
		}
	}
	public void SetItemEff( int index, Sprite spr )
	{
		CguiCrCsIcnChara	icon = GetIcnClass( index );
		if( icon != null )
		{
			icon.SetItemEff( spr );
		}
	}
	public void SetEffEndTime( int index, DateTime endTime )
	{
		CguiCrCsIcnChara	icon = GetIcnClass( index );
		if( icon != null )
		{
			icon.SetEffEndTime( endTime );
		}
	}

	/// <summary>キャラスプライトの設定</summary>
	public void SetCharaSprite( int index, Sprite spr, Sprite elem, Sprite frame )
	{
		CguiCrCsIcnChara	icon = GetIcnClass( index );
		if( icon != null )
		{
			icon.SetCharaSprite( spr, elem, frame );
		}
	}

	public void SetUpdateIcon( int index, bool update )
	{
		CguiCrCsIcnChara	icon = GetIcnClass( index );
		if( icon != null )
		{
			icon.SetUpdate( update );
		}
	}

	/// <summary>キャラボタンの有効設定</summary>
	public void SetBtnEnable( int index, bool enable )
	{
		//子はキャラの参照順が逆
		eChild inverseIdx = eChild.chara06 - index;

		// Index 0 uses child 5 and index 5 uses child 0. index must be 0–5 here because it is used
		// directly for the child lookup.
		CbuttonCtrl btn = _childInfo[(int)inverseIdx].gui.GetButtonCtrl();
		if( btn != null )
		{
			btn.SetBtnEnable( enable );
		}

		CguiCrCsIcnChara	icon = GetIcnClass( index );
		if( icon != null )
		{
			icon.SetCharaEnable( enable );
		}
	}

	/// <summary>キャラボタンのクラス取得</summary>
	private CguiCrCsIcnChara GetIcnClass( int index )
	{
		// Out-of-range indices give null, which each setter checks before use.
		if( index < 0 || index >= (int)eChild.btnNum ){ return null; }

		//子はキャラの参照順が逆
		eChild inverseIdx = eChild.chara06 - index;

		CguiCrCsBtnChara	btn = _childInfo[(int)inverseIdx].gui as CguiCrCsBtnChara;
		return( btn.GetIcnClass() );
	}

	//最初の１回目のフレーム実行処理
	protected override void Begin()
	{
		base.Begin();

		//ボタン初期設定が必要ない時には書かなくてよい
		if( _menuCtrl != null )
		{
			//子供は６つ
			_menuCtrl.InitSetBtnNum( 6 );

			int idx;
			for (idx = 0; idx < 6; idx++)
			{
				//子供はキャラの参照順が逆
				eChild inverseIdx = eChild.chara06 - idx;
				// Child idx registers at slot 5 − idx with value 5 − idx; for example, child 0
				// becomes slot 5, matching GetIcnClass(5). Pushes therefore return character
				// indices.
				_menuCtrl.SetBtnInfo((int)inverseIdx, _childInfo[idx].gui.GetButtonCtrl(), (int)inverseIdx);
			}
		}
	}
}
