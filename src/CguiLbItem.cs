/*----------------------------------------------------------*/
/*! @file		CguiLbItem.cs
	@brief		ガチャ/ポートレートボーナス表示　クラス
	@date		2016/05/19
*/
/*----------------------------------------------------------*/
using UnityEngine;

/// <summary> ガチャ/ポートレートボーナスを一つだけ表示するクラス
/// </summary>
public class CguiLbItem : CguiAe
{
	/// <summary>
	/// These values index _childInfo: the stamp effect, the day number and the icon container.
	/// </summary>
	private enum eChild {
		stamp = 0,
		day,
		item,
	}

	/// <summary>
	/// waku is the frame layer whose sprite is swapped; the ukiwa and ikari layers are switched on
	/// and off against each other.
	/// </summary>
	private enum eLayer {
		waku = 0,
		ukiwa,
		ikari,
	}

	public enum eType {
		ukiwa = 0,
		ikari,
	}

	public enum eStamp {
		non = 0,
		end,
		get,
	}

	private enum eTex {
		normal = 0,
		rare,
	}

	/// <summary>
	/// Written by SetStamp and read by Open to decide whether the stamp is shown.
	/// </summary>
	private eStamp	_stamp;
	private bool	_get;
	private float   _time;

	/// <summary> アイテムの表示タイプを指定する
	/// </summary>
	/// <param name="type"></param>
	public void SetType( eType type )
	{
		// Each type sets its own frame sprite.
		switch( type ) {
		// ukiwa uses _changeSprite[1] as its frame and ikari uses _changeSprite[0]; any other
		// value changes nothing.
		case eType.ukiwa:
			_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.ukiwa ), true );
			_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.ikari ), false );

			_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.waku ), _changeSprite[ 1 ] );
		break;
		case eType.ikari:
			_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.ukiwa ), false );
			_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.ikari ), true );

			_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.waku ), _changeSprite[ 0 ] );
		break;
		}
	}

	/// <summary> スタンプを指定する
	/// </summary>
	/// <param name="stamp"></param>
	public void SetStamp( eStamp stamp )
	{
		// Reopening applies the new stamp state at once, so SetStamp triggers a full Open of this
		// item.
		_stamp = stamp;

		Open();
	}

	/// <summary> スタンプテクスチャを指定する
	/// </summary>
	/// <param name="sp"></param>
	public void SetStampTex( Sprite sp )
	{
	}

	/// <summary>	スタンプアニメを再生
	/// </summary>
	public void PlayStamp()
	{
		// The stamp child is unhidden before it plays, because Open hides it for the non and get
		// states.
		_childInfo[ (int)eChild.stamp ].gui.Hide( false );
		_childInfo[ (int)eChild.stamp ].gui.Play();
		CsoundManagerCri.Instance.Play( 1048, false, layerNo: 8, priority: 5 );
	}

	/// <summary> アイテムを指定する
	/// </summary>
	/// <param name="val"></param>
	/// <param name="sp"></param>
	public void SetItem( int val, Sprite sp, int id, eItemCategory category )
	{
		// Switches the icon to the item type before setting the count and the sprite on its inner
		// item set.
		CguiCoIcnAll item = _childInfo[ (int)eChild.item ].gui as CguiCoIcnAll;
		item.SetIconType( CguiCoIcnAll.eIconType.item );
		item.SetItemNum( val );

        CguiCoItemSet itemSet = item.GetIconItem() as CguiCoItemSet;
        itemSet.SetItem(sp, id, category );
    }

	/// <summary> 神を指定する
	/// </summary>
	/// <param name="star"></param>
	/// <param name="sp"></param>
	/// <param name="ele"></param>
	public void SetGod( int star, Sprite sp, Sprite ele, int id, bool costume = false )
	{
		CguiCoIcnAll item = _childInfo[ (int)eChild.item ].gui as CguiCoIcnAll;
		// The costume flag picks the costume icon; otherwise the god icon is used.
		if( costume )
		{
			item.SetIconType( CguiCoIcnAll.eIconType.costume );
		}
		else
		{
			item.SetIconType( CguiCoIcnAll.eIconType.god );
		}

		item.SetMainIcon( sp, id );
		item.SetItemStarNum( star, false );
	}

	/// <summary> 日数を指定する
	/// </summary>
	/// <param name="day"></param>
	public void SetDay( int day )
	{
		CguiNumberBase num = _childInfo[ (int)eChild.day ].gui as CguiNumberBase;
		num.SetValue( day );
	}

	/// <summary> 初期表示
	/// </summary>
	/// <param name="time"></param>
	public override void Open( float time = 0.0f ) 
	{
		base.Open( time );

		// The non and get states both start with the stamp hidden, so get shows only after
		// PlayStamp; end plays the stamp at once.
		switch( _stamp ) {
		case eStamp.non:
		case eStamp.get:
			_childInfo[ (int)eChild.stamp ].gui.Hide( true );
		break;
		case eStamp.end:
			_childInfo[ (int)eChild.stamp ].gui.Play( 0, 10.0f );
		break;
		}
	}

	/// <summary> 初期化　アイコンのボタンを無効にする
	/// </summary>
	protected	override void Begin()
	{
		base.Begin();
		// Buttons are disabled on the container and on each inner icon; the enemy icon uses
		// SetBtnEnable instead of SetBtnUse.
		CguiCoIcnAll item = _childInfo[ (int)eChild.item ].gui as CguiCoIcnAll;
		item.SetBtnUse( false );
		
		//  あらゆるアイコンのボタン無効化
		item.GetIconChara().SetBtnUse(false);
		item.GetIconEnemy().SetBtnEnable(false);
		item.GetIconGod().SetBtnUse(false);
		item.GetIconItem().SetBtnUse(false);
	}

	/// <summary> 動かす
	/// </summary>
	protected override void Run()
	{
		base.Run();
	}
}
