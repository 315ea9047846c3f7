/*----------------------------------------------------------*/
/*! @file		CguiLbAll.cs
	@brief		アイテムなどすべて　クラス
	@date		2016/05/19
*/
/*----------------------------------------------------------*/

using UnityEngine;

using System.Collections.Generic;

/// <summary> ガチャ/ポートレートボーナスクラス
/// </summary>
public class CguiLbAll : CguiAe
{
	/// <summary>
	/// Slot order inside _childInfo; Init rebuilds that array before base.Init so these indices
	/// line up with it.
	/// </summary>
	private enum eChild {
		comp = 0,
		bg,
		next,
		item,
	}

	private enum eOrigin {
		comp = 0,
		bg,
		item,
		next,
	}

	private int _bonusNum;

	private const int cItemMax = 25;
	private const int cRow    = 5;    //  行
	private const int cColumn = 5;    //  横
	private const float cOfsX = 118.0f;
	private const float cOfsY = 118.0f;
	

	/// <summary> ガチャボーナスの初期表示
	/// </summary>
	/// <param name="num"></param>
	public void InitSetBonus( int num )
	{
		// The count must be stored before Open, which uses it to choose which of the 25 slots to
		// lay out and which to hide.
		_bonusNum = num;

		Open();
	}

	/// <summary> ガチャボーナス表示の設定
	/// </summary>
	/// <param name="idx"></param>
	/// <param name="type"></param>
	/// <param name="stamp"></param>
	/// <param name="sp"></param>
	/// <param name="val"></param>
	/// <param name="day"></param>
	public void SetBonus( int idx, CguiLbItem.eType type, CguiLbItem.eStamp stamp, Sprite sp, int val, int day, int id, eItemCategory category )
	{
		// Indices at or past the 25 slots are ignored; negative indices are not checked.
		if( idx >= cItemMax )
		{
			return;
		}

		CguiLbItem item = _childInfo[ (int)eChild.item + idx ].gui as CguiLbItem;
		item.SetType( type );
		item.SetStamp( stamp );
		item.SetItem( val, sp, id, category );
		item.SetDay( day );
	}

	/// <summary> ポートレートボーナスの表示設定
	/// </summary>
	/// <param name="idx"></param>
	/// <param name="type"></param>
	/// <param name="stamp"></param>
	/// <param name="sp"></param>
	/// <param name="ele"></param>
	/// <param name="star"></param>
	/// <param name="day"></param>
	public void SetBonus( int idx, CguiLbItem.eType type, CguiLbItem.eStamp stamp, Sprite sp, Sprite ele, int star, int day, int id, bool costume = false )
	{
		if( idx >= cItemMax )
		{
			return;
		}

		CguiLbItem item = _childInfo[ (int)eChild.item + idx ].gui as CguiLbItem;
		item.SetType( type );
		item.SetStamp( stamp );
		item.SetGod( star, sp, ele, id, costume );
		item.SetDay( day );
	}

	/// <summary> スタンプのテクスチャを差し替える
	/// </summary>
	public void SetStamp( Sprite sp )
	{
		for( int ii = 0; ii < cItemMax; ii++ )
		{
			CguiLbItem item = _childInfo[ (int)eChild.item + ii ].gui as CguiLbItem;
			item.SetStampTex( sp );
		}
	}

	/// <summary> 背景を設定する
	/// </summary>
	/// <param name="sp"></param>
	public void SetBG( Sprite sp )
	{
		CguiChangeSprite child = _childInfo[ (int)eChild.bg ].gui as CguiChangeSprite;

		child.SetSprite( 0, sp );
	}

	/// <summary> アイテム獲得したときのスタンプ演出再生
	/// </summary>
	///<param name="idx"></param>
	public void PlayStamp(int idx)
	{
		// Negative index means nothing to stamp; indices of 25 or more are not checked here.
		if ( idx < 0 )
		{
			return;
		}

		CguiLbItem item = _childInfo[ (int)eChild.item + idx ].gui as CguiLbItem;
		item.PlayStamp();
	}

	/// <summary>　完了文字の再生
	/// </summary>
	public void PlayComplete()
	{
		_childInfo[ (int)eChild.comp ].gui.Hide( false );
		_childInfo[ (int)eChild.comp ].gui.Play();

		// Sound id 1036 with the same layer and priority arguments that the item stamp uses with
		// 1048.
		CsoundManagerCri.Instance.Play( 1036, false, layerNo: 8, priority : 5 );


	}

	/// <summary>
	/// 次へを再生
	/// </summary>
	public void	PlayNext()
	{
		_childInfo[ (int)eChild.next ].gui.Hide( false );
		_childInfo[ (int)eChild.next ].gui.Open();
	}

	/// <summary>
	/// 次へを終了
	/// </summary>
	public void	EndNext()
	{
		// Also hides the completion text, so the grid is back to the same state that Open leaves
		// it in.
		_childInfo[ (int)eChild.next ].gui.Hide( true );

		_childInfo[ (int)eChild.comp ].gui.Hide( true );
	}
	



	/// <summary> 初期表示
	/// </summary>
	/// <param name="time"></param>
	public override void Open( float time = 0.0f ) 
	{
		base.Open( time );

		int showItem = 0;

		for( int ii = 0; ii < cItemMax; ii++ )
		{
			// Slots below _bonusNum are packed five per row, e.g. the 8th item (showItem 7) sits
			// at x = 236, y = -118.
			if( ii < _bonusNum )
			{
				// z drops by 1 per slot so later slots sit in front of earlier ones.
				Vector3 pos = new Vector3( cOfsX * ( showItem % cRow ), -cOfsY * ( showItem / cRow ), ii * -1.0f );
				_childInfo[ (int)eChild.item + ii ].gui.SetPosition( pos );
				_childInfo[ (int)eChild.item + ii ].gui.SetScaleXY( new Vector3( 0.95f, 0.95f ) );

				showItem ++;
			}
			else
			{
				_childInfo[ (int)eChild.item + ii ].gui.Hide( true );
			}
		}

		_childInfo[ (int)eChild.comp ].gui.Hide( true );
		_childInfo[ (int)eChild.next ].gui.Hide( true );
	}

	/// <summary> 初期化
	/// </summary>
	protected override void Init()
	{
		// The child array is rebuilt with 25 repeated entries so each grid cell gets its own
		// child. It must be set before base.Init.
		List<sChild> childList = new List<sChild>();
		childList.Add( _childInfo[ (int)eChild.comp ] );
		childList.Add( _childInfo[ (int)eChild.bg ] );
		childList.Add( _childInfo[ (int)eChild.item ] );
		for( int ii = 0; ii < cItemMax; ii++ )
		{
			childList.Add( _childInfo[ (int)eChild.next ] );
		}

		SetChildInfoArray( childList.ToArray() );

		base.Init();
	}

	/// <summary> 始め
	/// </summary>
	protected	override void Begin()
	{
		base.Begin();

		// z of -cItemMax keeps the completion effect in front of every grid slot, whose z runs from 0
		// down to -24.
		_childInfo[ (int)eChild.comp ].gui.SetPosition( new Vector3 ( 0.0f, 0.0f, -(float)cItemMax ) );
	}
}
