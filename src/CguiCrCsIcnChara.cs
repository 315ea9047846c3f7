/*
 * One character icon in the select menu. SetCharaInfo pushes name, level, effect size, favorite
 * and motivation into the children and records name and favorite; SetUpdate records the update
 * badge state. Open reapplies these hidden states each time the icon opens. A null name hides the
 * whole icon, and Init starts with null, so an icon stays hidden until info arrives. Begin
 * disables the character child's own button and registers the status button as this icon's only
 * menu button, which the parent menu polls.
 */
using System;
using UnityEngine;

/// <summary>キャラアイコン：CguiCrCsIcnChara</summary>
public class CguiCrCsIcnChara : CguiAe
{
	//============================================================
	//[CguiCrCsIcnChara メンバ定数]

	//子供
	private enum eChild
	{
		statusBtn = 0,
		updateIcn,
		itemEff,
		motivation,
		favorite,
		chara,

		num,
	};

	//ボタン入力番号
	public enum eBtnIdx
	{
		status = 0,

		num,
	};


	//============================================================
	//[CguiCrCsIcnChara メンバ変数]
	private string _name;
	/// <summary>
	/// Kept so Open can reapply the favorite badge visibility.
	/// </summary>
	private bool _favorite;
	/// <summary>
	/// Update badge state: SetUpdate applies it at once, and Open reapplies it.
	/// </summary>
	private bool _update;

	//============================================================
	//[CguiCrCsIcnChara メンバ関数]

	/// コンストラクタ
	public CguiCrCsIcnChara(){}

	//--------------------------------------
	/// <summary>更新状態の設定</summary>
	public void SetUpdate( bool update )
	{
		_update = update;
		_childInfo[(int)eChild.updateIcn].gui.Hide( !_update );
	}

	/// <summary>
	/// Forwards the enable state to the character display; the parent's SetBtnEnable calls this
	/// alongside its button toggle.
	/// </summary>
	public void SetCharaEnable( bool enable )
	{
		CguiTrCmnPtDspChara	chara = _childInfo[(int)eChild.chara].gui as CguiTrCmnPtDspChara;
		chara.SetCharaEnable( enable );
	}

	/// <summary>キャラ情報の設定</summary>
	public void SetCharaInfo( string name, bool favorite, CmenuUtility.eMotIcon motIcon, CmenuUtility.eEffSize size, int lv )
	{
		CguiTrCmnPtDspChara	chara = _childInfo[(int)eChild.chara].gui as CguiTrCmnPtDspChara;
		chara.SetCharaName( name );
		chara.SetLevel( lv );

		CguiCrEffItem	itemEff = _childInfo[(int)eChild.itemEff].gui as CguiCrEffItem;
		itemEff.SetEffSize( size );

		CguiCoBtnFavorite	fav = _childInfo[(int)eChild.favorite].gui as CguiCoBtnFavorite;
		fav.SetFavorite( favorite );

		CguiCoBtnMotivation	mot = _childInfo[(int)eChild.motivation].gui as CguiCoBtnMotivation;
		mot.SetMotivationIcn( motIcon );

		//非表示にするかどうか
		_favorite= favorite;
		_name = name;

		_childInfo[(int)eChild.favorite].gui.Hide( !favorite );
		// Hides the whole icon; SetCharaInfo(null, ...) as sent by SetCharaHide clears the slot
		// this way.
		Hide( name == null );
	}

	/// <summary>アイテムエフェクト情報の設定</summary>
	public void SetItemEff( Sprite spr )
	{
		CguiCrEffItem	itemEff = _childInfo[(int)eChild.itemEff].gui as CguiCrEffItem;
		itemEff.SetItemSpr( spr );
	}

	/// <summary>効果終了時間の設定</summary>
	public void SetEffEndTime( System.DateTime endTime )
	{
		CguiCrEffItem	itemEff = _childInfo[(int)eChild.itemEff].gui as CguiCrEffItem;
		itemEff.SetEffEndTime( endTime );
	}

	/// <summary>キャラスプライトの設定</summary>
	public void SetCharaSprite( Sprite chara, Sprite element, Sprite frame )
	{
		CguiTrCmnPtDspChara	charaObj = _childInfo[(int)eChild.chara].gui as CguiTrCmnPtDspChara;
		charaObj.SetCharaSprite( chara );
		charaObj.SetElement( element );
		charaObj.SetFrame( frame );
	}

	//表示
	public override void Open( float time = 0.0f )
	{
		base.Open( time );

		//キャラボタンをリセット
		CguiTrCmnPtDspChara	chara = _childInfo[(int)eChild.chara].gui as CguiTrCmnPtDspChara;
		// Returns the character display to its wait animation each time the icon opens.
		chara.WaitAnim();

		//更新状態の設定
		_childInfo[(int)eChild.updateIcn].gui.Hide( !_update );
		_childInfo[(int)eChild.favorite].gui.Hide( !_favorite );
		Hide( _name == null );
	}

	//--------------------------------------
	//初期化
	protected override void Init()
	{
		base.Init();

		_name = null;
	}

	//最初の１回目のフレーム実行処理
	protected override void Begin()
	{
		base.Begin();

		//キャラボタンの情報無効を設定
		CguiTrCmnPtDspChara	chara = _childInfo[(int)eChild.chara].gui as CguiTrCmnPtDspChara;
		// The character child's own button is disabled so it takes no input itself.
		chara.GetButtonCtrl().SetBtnEnable( false );

		//子供のボタンを使用する場合、マスターだけボタン押下状態にしてください。
		CguiCrBtnChara	btnChara = _childInfo[(int)eChild.statusBtn].gui as CguiCrBtnChara;
		btnChara.SetBtnType( CguiCrBtnChara.eBtnType.status );
		btnChara.SetUpdate( false );

		_menuCtrl.InitSetBtnNum( (int)eBtnIdx.num );	//自身の使用するボタン数で初期化して下さい。
		// Slot 0 reports value 0, so any push other than -1 from this icon's menu means status was
		// pressed.
		_menuCtrl.SetBtnInfo( (int)eBtnIdx.status, _childInfo[(int)eChild.statusBtn].gui.GetButtonCtrl(), (int)eBtnIdx.status );	//マスターボタンを現す番号を引数に設定してください。
	}
}
