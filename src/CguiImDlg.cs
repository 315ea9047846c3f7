/*----------------------------------------------------------*/
/*! @file		CguiImDlg.cs
	@brief		アイテム取引　クラス
	@date		2016/5/17
*/
/*----------------------------------------------------------*/
using UnityEngine;
using System.Collections.Generic;

/// <summary> アイテム取引の種類を表示するクラス
/// 継承ScrollBase
/// </summary>
public class CguiImDlg : CguiScrollBase
{
	//	子供GUIのタグ
	private enum eChild
	{
		/// <summary>
		/// Each value indexes _childInfo, and Init lays the children out in this order, so pur is
		/// the first of the cPurNum item windows and pur + ii addresses item slot ii.
		/// </summary>
		scrbar = 0,	//	スクロールバー
		upper,		//	アイテムが入るウィンドウ
		lower,		//	左右に移動するボタン
		pur,		//	アイテムに情報が入るウィンドウ
	}

	//	レイヤーのタグ
	private enum eLayer
	{
		/// <summary>
		/// These values are layer numbers inside this object and are always passed through
		/// ConvLayerIdx before they reach _ae.
		/// </summary>
		l = 0,		//	左ボタン
		r,			//	右ボタン
		c,			//	ウィンドウの背景画像
		info,		//	オブジェクトの背景画像
	}

	/// <summary> 所持アイテムの情報をセットする構造体
	/// </summary>
	private struct sInfo
	{
		public string	name;		// アイテム名	
		public string	explain;	// アイテム説明
		public int		type;		// 種類
		public bool		use;		// ボタンを使うか
		public int		quantity;	// オブジェクト数
		
		public Sprite	sp;			//  スプライト
		public long		itemID;		// アイテムのID
		public bool		enable;		//　アイテムボタンが使うかどうか
	};

	/// <summary>
	/// Sized by SetInfoNum to hold every owned item, not just one page; UpdateMenuIdx does nothing
	/// while this is still null.
	/// </summary>
	private	sInfo[] _info;			//	アイテムの情報
	/// <summary>
	/// Index of the first item on the current page of 10; Run moves it in steps of 10 and wraps it
	/// at both ends.
	/// </summary>
	private int		_current;		//	ページの表示開始位置
	private int		_infoMax;		//　所有アイテムの数
	/// <summary>
	/// Set by SetPageText when there are no items, and read by Open to hide the arrow buttons.
	/// </summary>
	private bool	_hideArrow;		//  矢印を隠すかどうかのフラグ
	/// <summary>
	/// Redraw request raised by SetSprite on a changed sprite and by a page change; Run consumes it
	/// once and clears it.
	/// </summary>
	private	bool	_update;		//	更新するかどうか


	//	ウィンドウの情報
	protected	const int		cPurNum		= 9;		//	オブジェクトの数
	/// <summary>
	/// SetupWindowScale also caps its own row count at 6, which matches this value.
	/// </summary>
	protected	const int		cDispNum	= 6;		//	表示数
	private 	const float		cInfoY		= 130f;		//	ウィンドウのサイズ
	private		const float		cCenterScale= 3.03f;	//	真ん中のオブジェクトの拡大値
	private		const float		cSideScale	= 2.23f;	//	横にあるオブジェクトのサイズ値


	/// <summary> タブ中身参照
	/// </summary>
	public CguiImUnder GetImUnder() 
	{
		// The `as` cast yields null if the lower child is not a CguiImUnder.
		return _childInfo[ (int)eChild.lower ].gui as CguiImUnder;
	}

	/// <summary> リロード
	/// </summary>
	public void Reload()
	{
		// Scrolls back to the top before the visible data and slots are rebuilt.
		Offset = 0.0f;
		UpdateSetInfo();
		UpdateMenuIdx();
	}

	/// <summary> ボタンを押したかどうか
	/// </summary>
	/// <returns>押されていない場合は-1、押されている場合はそのアイテムの番号を返す</returns>
	public int GetPushUseBtn()
	{
		// If several slots report a press, the last one checked wins; the result is slot + first
		// visible index + page start, e.g. slot 2, offset index 3, _current 10 gives item 15.
		int ret = -1;
		for ( int ii = 0; ii < cPurNum; ii++ )
		{
			if ( _childInfo[ (int)eChild.pur + ii ].gui.GetMenuCtrl().GetPushBtn() == 1)
			{
				ret = ii + GetOfsBtnIdx(Offset) + _current;
			}
		}

		return ret;
	}

	/// <summary> 選ばれたアイテムの名前を取得する
	/// </summary>
	/// <param name="idx"></param>
	/// <returns></returns>
	public string GetName( int idx )
	{
		// There is no bounds check; idx must be a valid index into the array created by
		// SetInfoNum.
		return _info[ idx ].name;
	}

	public long GetItemID( int idx )
	{
		return _info[ idx ].itemID;
	}

	/// <summary> アイテムの情報を表示する
	/// </summary>
	/// <param name="idx">オブジェクトの番号</param>
	/// <param name="name">アイテム名</param>
	/// <param name="explain">アイテム説明</param>
	/// <param name="use">アイテムを所持しているかどうか</param>
	/// <param name="enable">アイテム取り扱いボタンは使用できるか</param>
	public void SetInfo( int idx, long itemID, int type, string name, string explain, bool use, bool enable )
	{
		// Neither the sprite nor the quantity is touched, and no redraw is flagged, so the slots
		// change only on the next UpdateMenuIdx.
		_info[ idx ].itemID		= itemID;
		_info[ idx ].type		= type;
		_info[ idx ].name		= name;
		_info[ idx ].explain	= explain;
		_info[ idx ].use		= use;
		_info[ idx ].enable		= enable;
	}

	/// <summary> スプライトを一致させる
	/// </summary>
	/// <param name="idx"> </param>
	/// <param name="sp"> </param>
	public void SetSprite( int idx, Sprite sp )
	{
		// Only a different sprite flags a redraw, so setting the same sprite again costs nothing
		// on the next Run.
		if ( _info[ idx ].sp != sp ) {
			_update = true;
		}

		_info[ idx ].sp = sp;
	}

	public void SetQuantity( int idx, int quantity )
	{
		// Unlike SetSprite, this does not raise _update.
		_info[ idx ].quantity = quantity;
	}

	/// <summary> タブのタイトルを合わせる
	/// </summary>
	/// <param name="btn">どのタブか選択したか</param>
	public void SetTitle( eItemCategory btn )
	{
	}


	/// <summary> 所持アイテムの情報を持っておく数
	/// </summary>
	public void	SetInfoNum( int num )
	{
		// Replaces all earlier item data and returns to the first page, so it must run before
		// SetInfo, SetSprite or SetQuantity for the new list.
		_info = new sInfo[ num ];

		_current = 0;
		_infoMax = num;
		SetPageText();
		// With no items, font 0 of this dialog shows the empty-list message in grey, centred.
		if ( num == 0 ) {
			CfontObject font = _fontCtrl.GetFontObject( 0 );
			font.SetFontSize( 20.0f );
			font.SetAnchor( eFontAnchor.mc );
			font.SetColor( new Color( 0.33f, 0.33f, 0.33f, 1.0f ) );
			font.SetText( "所持している消費アイテム\nはありません。" );
		}
	}

	/// <summary> ウィンドウの拡大縮小値の調整
	/// </summary>
	protected virtual void SetupWindowScale( int num )
	{
		Vector3 pos = Vector3.zero;
		pos.z = 5.0f;

		// At most 6 rows are laid out, and the bar length is 130 per row, which equals cInfoY.
		int maxNum = num;
		if ( maxNum > 6 ) {
			maxNum = 6;
		}

		SetBarLength( maxNum * 130 );
		// Example for 6 rows: 5 * 130 / 2 + 10 = 335; the info layer sits 10 lower at 325, the
		// upper child at 335, and the lower child at the fully negated vector (-335 and z -5).
		pos.y = ( maxNum - 1 ) * cInfoY / 2.0f + 10.0f;

		pos.y -= 10.0f;
		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.info ), pos );
		pos.y += 10.0f;

		_childInfo[ (int)eChild.upper ].gui.SetPositionXY( pos );
		_childInfo[ (int)eChild.lower ].gui.SetPosition( - pos );

		float	tmp		= 0.0f;
		Vector3	scale	= Vector3.one;

		// The sprite height times its scale factor is the base height; dividing base + 2 * pos.y
		// by it stretches the layer by exactly 2 * pos.y. For example, a base of 300 with pos.y
		// 335 gives 970 / 300 ≈ 3.23.
		tmp = _ae.GetLayer( ConvLayerIdx( (int)eLayer.c ) ).GetSpriteSize().y * cCenterScale;
		tmp = ( tmp + pos.y * 2.0f ) / tmp;
		scale.y = tmp;
		_ae.SetLayerScale( ConvLayerIdx( (int)eLayer.c ), scale );

		// The side layers use the same formula with cSideScale, and one scale is shared by the
		// left and right layers.
		tmp = _ae.GetLayer( ConvLayerIdx( (int)eLayer.l ) ).GetSpriteSize().y * cSideScale;
		tmp = ( tmp + pos.y * 2.0f ) / tmp;
		scale.y = tmp;
		_ae.SetLayerScale( ConvLayerIdx( (int)eLayer.l ), scale );
		_ae.SetLayerScale( ConvLayerIdx( (int)eLayer.r ), scale );
	}


	/// <summary> 表示させたいプロパティの数
	/// </summary>
	/// <param name="length">表示させたい長さ。Y軸方向に表示数と等しい数になるように計算して指定する</param>
	public void SetBarLength( int length )
	{
		CguiScrollBarBase createBarChild = _childInfo[ (int)eChild.scrbar ].gui as CguiScrollBarBase;
		createBarChild.SetScrollBarSize( length );
	}

	/// <summary> 初期表示
	/// </summary>
	public override void Open( float time = 0 )
	{
		// The base open runs first, then the window is laid out for cDispNum rows, and the arrows
		// are hidden if the last SetPageText found no items.
		base.Open( time );

		//	オブジェクト数
		SetupWindowScale( cDispNum );

		if( _hideArrow == true )
		{
			CguiImUnder u = _childInfo[ (int)eChild.lower ].gui as CguiImUnder;
			u.HideArrow();
		}
	}

	/// <summary> オブジェクトに文字とスプライトを設定する
	/// </summary>
	protected override void UpdateMenuIdx()
	{
		if ( _info == null ) {
			return ;
		}

		// GetOfsBtnIdx turns the scroll offset into the index of the first visible item. Slot ii
		// shows item tmp + ii + _current, and slots past the end of _info keep their previous
		// contents.
		int tmp = GetOfsBtnIdx( Offset );
		int ii;
		for ( ii = 0; ii < cPurNum; ii++ )
		{
			int idx = tmp + ii + _current;
			if ( idx >= _info.Length ) {
				 break;
			}
			
			UpdateInfo( ii, idx );
		}
	}

	/// <summary> オブジェクトの情報を更新する
	/// </summary>
	protected void UpdateInfo( int ii, int idx )
	{
		CguiImInfo info = _childInfo[ (int)eChild.pur + ii ].gui as CguiImInfo;
		// A negative index leaves the slot unchanged.
		if ( idx >= 0 ) {
			info.SetType( _info[ idx ].type );
			info.SetName( _info[ idx ].name );
			info.SetExplain( _info[ idx ].explain );
			info.SetUseBtn( _info[ idx ].use, _info[ idx ].enable );
			// The long item ID is narrowed to int here.
			info.SetSprite( _info[ idx ].sp, (int) _info[ idx ].itemID );
			info.SetQuantity( _info[ idx ].quantity );
		}
	}

	/// <summary> 左右のボタンにページ数を表示する
	/// </summary>
	private void SetPageText()
	{
		CguiImUnder child	= _childInfo[ (int)eChild.lower ].gui as CguiImUnder;
		
		int	current	= _current;
		int	max		= _infoMax;
		
		// Moves a page start (a multiple of 10) up by one so the ceiling gives the right page, and an
		// empty count up to one. Example: current 10 and max 25 give "2 / 3"; an empty list gives "1 / 1".
		if( current % 10 == 0 )
		{
			current ++;
		}
		
		if( max == 0 )
		{
			max ++;
		}
		
		string text =	Mathf.CeilToInt( (float)current / 10.0f ).ToString() + " / " + 
						Mathf.CeilToInt( (float)max / 10.0f ).ToString();
		
		// The two page buttons are enabled only when at least one item exists.
		bool		use	= ( _infoMax > 0 ) ? true : false;
		
		child.GetMenuCtrl().SetBtnEnable( 0, use );
		child.GetMenuCtrl().SetBtnEnable( 1, use );
		
		child.SetPageText( text );
		
		// 10個以下の場合は無効
		if( _infoMax <= 10 )
		{
			// This only switches the arrows off; nothing here switches them back on when the count
			// rises above 10.
			child.SetActiveArrow( false );
		}
		
		_hideArrow = !use;
	}


	/// <summary> ウィンドウを拡大縮小する
	/// </summary>
	/// <param name="childIdx"></param>
	/// <param name="ofsVec"></param>
	protected	override void UpdateChildColor( int childIdx, Vector3 ofsVec )
	{
		// There is 1 column and 7 rows (cDispNum + 1), so bottom is 6, upper is 1 and lower is 7.
		// tmpY is the share of one object height that has been scrolled.
		int tmp		= childIdx - m_startScrChildIdx;		// スクロールする後の数
		int bottom	= m_dispObjColumn * m_dispObjRow - 1;	// 子供の数
		int upper	= m_dispObjColumn;						// 上にある数
		int lower	= bottom + m_startSetBtn;

        float tmpY = ofsVec.y / m_objSize.y;
        float alpha = 1.0f;
		
		//	範囲外オブジェクト　上のみ
		if( tmp < upper )
		{
            alpha = 0.5f - Clerp.LerpSub(tmpY, 0.25f) * 0.5f;
		}
		//	上端のオブジェクト
		else if( tmp == upper )
		{
			// For the top-edge slot the alpha is 1.5 - tmpY, e.g. tmpY 0.5 gives 1.0.
			alpha = 1.0f - tmpY + 0.5f;
		}
		//	下端のオブジェクト
		else if( lower == tmp )
		{
			alpha = 0.25f + Clerp.LerpAdd( tmpY, 1.0f ) * ( 1.25f - 0.5f );
		}
		//	範囲外オブジェクト下のみ
		else if( lower < tmp )
		{
			alpha = -1.5f + Clerp.Lerp( tmpY, 1.0f ) * ( 1.25f + 0.5f );
		}
		//	範囲内オブジェクト
		else
		{
			alpha = 1.0f;
		}

		// tmp + m_startScrChildIdx is just childIdx again.
		_childInfo[ tmp + m_startScrChildIdx ].gui.SetMasterColor( new Color(1.0f, 1.0f, 1.0f, alpha) );
	}

	/// <summary> 初期化
	/// </summary>
	protected override void Init()
	{
		// Builds the child array as scrbar, upper and lower followed by cPurNum copies of the pur
		// entry, so the item windows are duplicated from one template.
		List<sChild> childList = new List<sChild>();
		childList.Add(_childInfo[ (int)eChild.scrbar ]);
		childList.Add(_childInfo[ (int)eChild.upper ]);
		childList.Add(_childInfo[ (int)eChild.lower ]);
		for( int ii = 0; ii < cPurNum; ii++ )
		{
			childList.Add(_childInfo[ (int)eChild.pur ]);
		}
		
		SetChildInfoArray( childList.ToArray() );

		base.Init();

		m_objScrType			= eScrollType.vertical;
		m_dispObjColumn			= 1;
		// One extra row beyond the visible 6 allows partial scrolling; the end index works out to
		// 3 + 7 + 1 = 11.
		m_dispObjRow			= cDispNum + 1;
		m_startScrChildIdx		= (int)eChild.pur;
		m_endScrChildIdx		= m_startScrChildIdx + m_dispObjRow + 1;
		m_duplicateChild		= true;
		// The 130 height matches cInfoY, which the bar length and the window layout also use.
		m_objSize				= new Vector2( 512.0f, cInfoY );
		m_scrStartDragOfsX		= 10;
		m_scrStartDragOfsY		= 10;
		m_startSetBtn			= 1;
		m_ofsScrEnd				= cInfoY;
		
		SetScrollBar( _childInfo[ (int)eChild.scrbar ].gui );

		_current				= 0;
	}

	/// <summary> 子供をもつまで初期化をしない
	/// </summary>
	protected override void Begin()
	{
		base.Begin();

		CguiScrollBarBase scrollChild = _childInfo[ (int)eChild.scrbar ].gui as CguiScrollBarBase;
		// The scroll bar is configured here, after the base Begin has run.
		scrollChild.SetScrollType( false );
	}

	/// <summary> 動かす
	/// </summary>
	protected override void Run()
	{
		base.Run();

		// Passes the absolute index of the first visible item to the load manager on every frame.
		CloadManager.Instance.SetCurrent( GetOfsBtnIdx( Offset ) + _current );

		//	10個を超える場合は、左右ボタンはタップできる
		if ( _infoMax > 10 ) {
			
			//　左右の矢印ボタン番号
			CguiImUnder child = _childInfo[ (int)eChild.lower ].gui as CguiImUnder;

			int pushBtn = child.GetMenuCtrl().GetPushBtn();
			if ( pushBtn != -1 ) {
				switch( pushBtn ) {
				case 1:
					// Button 1 steps back; stepping below zero wraps to the last page start, e.g.
					// _infoMax 25 gives floor(24 / 10) * 10 = 20.
					_current -= 10;
					if( _current < 0 )
					{
					    float max = Mathf.Floor( (float)(_infoMax-1) / 10.0f );
						_current = (int)max * 10;
					}
					break;
				case 0:
					// Button 0 steps forward and wraps to 0 once it reaches the count, e.g. 20 + 10
					// = 30 >= 25.
					_current += 10;
					if( _current >= _infoMax )
					{
						_current = 0;
					}
					break;
				}

	            // A full page holds 10 items, and the last page holds the rest, e.g. _current 20
	            // with 25 items gives 5.
	            int infonum;
	            if ( _current + 10 <= _infoMax )
	            {
		            infonum = 10;
	            }
	            else
	            {
	                infonum = _infoMax - _current; 
	            }

				InitSetObjectNum( infonum );
				UpdateSetInfo();
				SetPageText();
				_update = true;
			}
		}

		
		// The redraw flag is consumed at most once per frame.
		if ( _update ) {
			UpdateMenuIdx();
			_update = ( false );
		}
	}
}
