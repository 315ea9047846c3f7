/*
 * Shows a paged list of items with a chosen count for each. _giftAllInfo holds two independent
 * states, and _dispToggle (0 or 1) picks the active state and its frame: frameGift01+toggle is the
 * active frame and frameGift02-toggle is the other. Callers fill the active state with
 * InitSetItemNum, SetItemInfo and the sprite setters, which only raise updateFlg bits. Run handles
 * the arrow and plus/minus presses, changes the page or the selectNum, then redraws by flag
 * priority. Counts are capped by GetUpperLimit and carried over by item id from the other state.
 * Init must run first, because it allocates both states.
 */
using UnityEngine;

public class CguiCrCpDspGift : CguiAe {
	//------------------------------enum----------------------------
	public enum eBtnIdx {
		arrowL	= 0,	//	アローL
		arrowR,			//	アローR
		gift,			//	ギフト
		special,		//	スペシャル
		costume,		//	コスチューム
		num,
	}



	//--------------------------private-----------------------------
	//	个别选择项目的信息
	private struct sItemInfo {
		public Sprite	icon;
		public Sprite	eff;
		public Sprite	buyTypeIcn;
		public string	name;
		public long		itemId;
		public int		effSec;
		public int		cost;
		public int		buyCount;
		public int		num;	//表示数
		public bool		newIcon;
		/// <summary>
		/// Count chosen for this item, kept between the floor set in Run and GetUpperLimit.
		/// </summary>
		public int		selectNum;
	}

	//	全体的な情報
	private struct sGiftAllInfo {
		public sItemInfo[]				itemInfo;
		public CguiCrCpFrmGift.eDispType	dispType;
		public int						nowPage;
		public int						maxPage;
		/// <summary>
		/// Bitmask of eUpdateFlg values that Run reads and clears.
		/// </summary>
		public int						updateFlg;

		/// <summary>
		/// itemInfo index of the item drawn as being dragged; -1, set in Init, matches no item.
		/// </summary>
		public int						tempMinNo;
	}

	//	更新フラグ
	private enum eUpdateFlg {
		type		= 1,
		icon		= 2,
		num			= 4,
	}

	//	表示テーブルのLayer
	private enum eTabLayer {
		btn	= 0,	//	ボタン
		num,		//	数
	}

	//	表示テーブルのSprite
	private enum eTabSprite {
		gift	= 0,
		special,
		costume,
		closet,
		num,
	}

	/// <summary>
	/// Several names share values. The button range 0..5 overlaps the tab range 2..5, which gives
	/// btnNum 5, tabNum 3 and frameNum 2.
	/// </summary>
	private enum eChild {
		beginBtn		= 0,
		arrowL	= 0,	//	アローL
		arrowR,			//	アローR
		endBtn			= 5,
		btnNum			= eChild.endBtn - eChild.beginBtn,

		beginTab		= 2,
		tab01		= 2,//	gift
		tab02		= 3,//	special
		tab03		= 4,//	costume
		endTab			= 5,
		tabNum			= eChild.endTab - eChild.beginTab,

		beginGiftFrame	= 5,
		frameGift01	= 5,//	GiftFrame
		frameGift02	= 6,//	SpecialFrame
		endGiftFrame	= 7,
		frameNum		= eChild.endGiftFrame - eChild.beginGiftFrame,

		page			= 7,	//	ページ数表示

		num,
	}

	private enum eFont {
		cost	= 0,
	}

	private enum ePageFont {
		right	= 0,
		slash,
		left,
	}

	//相対切替
	public void SetToggle( int toggle )
	{
		// toggle must be 0 or 1. There are only two states and frames, and 1-_dispToggle is used
		// to reach the other one.
		_dispToggle = toggle;
	}

	/// <summary>
	/// With toggle 0 this opens frameGift01 and closes frameGift02; with toggle 1 it does the
	/// reverse. The type flag makes the next Run do a full DispSetting.
	/// </summary>
	public void ChangeFrame()
	{
		((CguiCrCpFrmGift)_childInfo[(int)eChild.frameGift01 + _dispToggle].gui).OpenFrame();
		((CguiCrCpFrmGift)_childInfo[(int)eChild.frameGift02 - _dispToggle].gui).CloseFrame();

		_giftAllInfo[_dispToggle].updateFlg |= (int)eUpdateFlg.type;
	}

	/// <summary>
	/// Uses the same frame pairing and flag as ChangeFrame, but calls the Skip variants of open and
	/// close.
	/// </summary>
	public void SkipFrame()
	{
		((CguiCrCpFrmGift)_childInfo[(int)eChild.frameGift01 + _dispToggle].gui).SkipOpenFrame();
		((CguiCrCpFrmGift)_childInfo[(int)eChild.frameGift02 - _dispToggle].gui).SkipCloseFrame();

		_giftAllInfo[_dispToggle].updateFlg |= (int)eUpdateFlg.type;
	}

	public void SetTempMinNo( int infoNo )
	{
		_giftAllInfo[_dispToggle].tempMinNo = infoNo;
		// The icon flag makes the next Run redraw the page, so the new dragged item shows its
		// reduced count and limit.
		_giftAllInfo[_dispToggle].updateFlg |= (int)(eUpdateFlg.icon);
	}

	public int GetSelectBtnIdx()
	{
		CguiCrCpFrmGift giftFrame = _childInfo[(int)eChild.frameGift01 + _dispToggle].gui as CguiCrCpFrmGift;
		return( giftFrame.GetSelectBtn() );
	}

	public int GetSelectInfoNo()
	{
		CguiCrCpFrmGift giftFrame = _childInfo[(int)eChild.frameGift01 + _dispToggle].gui as CguiCrCpFrmGift;
		
		// Turns the frame's on-page button index into an itemInfo index. For example, page 2 with
		// 6 per page and button 1 gives 1 + 6 = 7. It returns -1 when no button is selected.
		int ret = -1;
		if( giftFrame.GetSelectBtn()	!= -1 ) {
			ret = giftFrame.GetSelectBtn() + GetNowPageItemIndex();
		}

		return( ret );
	}

	public string GetRestStr( int index )
	{
		CguiCrCpFrmGift giftFrame = _childInfo[(int)eChild.frameGift01 + _dispToggle].gui as CguiCrCpFrmGift;
		return( giftFrame.GetRestStr( index ) );
	}

	public Vector3 GetItemScale( int index )
	{
		CguiCrCpFrmGift giftFrame = _childInfo[(int)eChild.frameGift01 + _dispToggle].gui as CguiCrCpFrmGift;
		return( giftFrame.GetItemScale( index ) );
	}

	public GameObject GetDragObj( int index )
	{
		CguiCrCpFrmGift giftFrame = _childInfo[(int)eChild.frameGift01 + _dispToggle].gui as CguiCrCpFrmGift;
		return( giftFrame.GetDragObj( index ) );
	}

	public int GetSelectNum( int index )
	{
		// index is an itemInfo index, not an on-page slot, and it is not range-checked.
		return( _giftAllInfo[_dispToggle].itemInfo[index].selectNum );
	}

	public void Skip()
	{
		// Restarts the current animation number at its frame count minus one, which is its last
		// frame.
		Play( GetPlayNo(),false,_ae.GetAnimFrame( GetPlayNo() ) - 1 );
	}

	public void ClearInfo()
	{
		// Leaves dispType, tempMinNo and updateFlg unchanged and does not redraw.
		_giftAllInfo[_dispToggle].nowPage		= 1;
		_giftAllInfo[_dispToggle].maxPage		= 1;
		_giftAllInfo[_dispToggle].itemInfo		= null;
	}

	public void InitSetItemNum( int num )
	{
		// Allocates only when the length changes, so a same-length call keeps the existing entries
		// and counts. A new array starts all zero: itemId 0, selectNum 0, null sprites.
		if( _giftAllInfo[_dispToggle].itemInfo != null ) {
			if( _giftAllInfo[_dispToggle].itemInfo.Length == num ) {
				return;
			}
		}

		_giftAllInfo[_dispToggle].itemInfo = new sItemInfo[num];
	}

	public void SetDispType( CguiCrCpFrmGift.eDispType type )
	{
		// A new type sends the list back to page 1; the same type keeps the current page. No
		// redraw flag is set here.
		if( _giftAllInfo[_dispToggle].dispType != type ) {
			_giftAllInfo[_dispToggle].nowPage = 1;

			_giftAllInfo[_dispToggle].dispType = type;
		}
	}

	/// <summary>
	/// Clamps the page to 1..maxPage, where maxPage is the ceiling of item count divided by items
	/// per page, or 1 for a null or empty list. For example, 13 items at 6 per page gives 13/6 = 2
	/// plus a remainder page, so 3; SetPage(5) then becomes 3.
	/// </summary>
	public void SetPage( int now )
	{
		if( now <= 0 ) {
			now = 1;
		}

		int maxPage	= 1;
		if( _giftAllInfo[_dispToggle].itemInfo != null ) {
			if( _giftAllInfo[_dispToggle].itemInfo.Length > 0 ) {
				CguiCrCpFrmGift giftFrame = _childInfo[(int)eChild.frameGift01 + _dispToggle].gui as CguiCrCpFrmGift;
				int dispNumPerPage = giftFrame.GetDispItemNum();

				int page = ( _giftAllInfo[_dispToggle].itemInfo.Length / dispNumPerPage );
				if( _giftAllInfo[_dispToggle].itemInfo.Length % dispNumPerPage != 0 ) {
					page ++;
				}

				maxPage	= page;
			}
		}

		if( now > maxPage ) {
			now = maxPage;
		}

		_giftAllInfo[_dispToggle].nowPage = now;
		_giftAllInfo[_dispToggle].maxPage = maxPage;

		CguiChangeSprite pageFrame = _childInfo[(int)eChild.page].gui as CguiChangeSprite;

		// The left font gets the current page and the right font gets the page total.
		CfontObject f = pageFrame.GetFontObject( (int)ePageFont.left );
		f.SetText( _giftAllInfo[_dispToggle].nowPage.ToString() );
		f = pageFrame.GetFontObject( (int)ePageFont.right );
		f.SetText( _giftAllInfo[_dispToggle].maxPage.ToString() );

		// Each arrow hides at its end of the range; with a single page both hide.
		bool hideL = false;
		bool hideR = false;
		if( now == 1 ) {
			hideL = true;
		}
		if( now	== maxPage ) {
			hideR = true;
		}

		_childInfo[(int)eChild.arrowL].gui.Hide( hideL );
		_childInfo[(int)eChild.arrowR].gui.Hide( hideR );

		_giftAllInfo[_dispToggle].updateFlg |= (int)eUpdateFlg.icon;
	}

	public int GetDispPage()
	{
		return( _giftAllInfo[_dispToggle].nowPage );
	}

	public void SetItemSprite( int idx, Sprite spr )
	{
		// A missing array or an out-of-range idx is ignored silently. The same holds for
		// SetEffectSprite and SetItemInfo.
		if( _giftAllInfo[_dispToggle].itemInfo == null ) {
			return;
		}
		if( idx < 0 || idx >= _giftAllInfo[_dispToggle].itemInfo.Length ) {
			return;
		}

		_giftAllInfo[_dispToggle].itemInfo[idx].icon = spr;

		_giftAllInfo[_dispToggle].updateFlg |= (int)eUpdateFlg.icon;
	}

	public void SetEffectSprite( int idx, Sprite spr )
	{
		if( _giftAllInfo[_dispToggle].itemInfo == null ) {
			return;
		}
		if( idx < 0 || idx >= _giftAllInfo[_dispToggle].itemInfo.Length ) {
			return;
		}

		_giftAllInfo[_dispToggle].itemInfo[idx].eff = spr;

		_giftAllInfo[_dispToggle].updateFlg |= (int)eUpdateFlg.icon;
	}

	/// <summary>
	/// Copies the fields, then chooses the count. It starts at 1, or 0 for an entry with cost 0 and
	/// num 0. If the other state holds the same itemId, the count of the first match replaces it.
	/// The result is then capped by the non-drag limit; for example, a carried count of 5 with
	/// buyCount 3 becomes 3.
	/// </summary>
	public void SetItemInfo( int idx, long itemId, string name, int cost, int buyCount,
								int effSec, int num, bool newIcon , Sprite buyTypeIcn )
	{
		if( _giftAllInfo[_dispToggle].itemInfo == null ) {
			return;
		}
		if( idx < 0 || idx >= _giftAllInfo[_dispToggle].itemInfo.Length ) {
			return;
		}

		_giftAllInfo[_dispToggle].itemInfo[idx].name		= name;
		_giftAllInfo[_dispToggle].itemInfo[idx].itemId		= itemId;
		_giftAllInfo[_dispToggle].itemInfo[idx].cost		= cost;
		_giftAllInfo[_dispToggle].itemInfo[idx].buyCount	= buyCount;
		_giftAllInfo[_dispToggle].itemInfo[idx].effSec		= effSec;
		_giftAllInfo[_dispToggle].itemInfo[idx].num			= num;
		_giftAllInfo[_dispToggle].itemInfo[idx].newIcon		= newIcon;
		_giftAllInfo[_dispToggle].itemInfo[idx].buyTypeIcn	= buyTypeIcn;

		//初期状態から切り替えた時の数はなるべく引き継ぐ。数が多ければ下の方でキャップする。
		int selectNum = 1;
		if( cost == 0 && num == 0 ) {
			//ダミー項目ぽいやつは選択数を0に
			selectNum = 0;
		}

		// 1-_dispToggle is the inactive state.
		if( _giftAllInfo[1-_dispToggle].itemInfo != null ) {
			for( int i=0; i<_giftAllInfo[1-_dispToggle].itemInfo.Length; i++ ) {
				if( itemId == _giftAllInfo[1-_dispToggle].itemInfo[i].itemId ) {
					selectNum = _giftAllInfo[1-_dispToggle].itemInfo[i].selectNum;
					break;
				}
			}
		}

		int upperLimit = GetUpperLimit( ref _giftAllInfo[_dispToggle].itemInfo[idx], false );
		if( selectNum > upperLimit ) {
			selectNum = upperLimit;
		}

		_giftAllInfo[_dispToggle].itemInfo[idx].selectNum = selectNum;
	}

	/// <summary>
	/// A paid item (cost not 0) is limited by buyCount, or 9 when buyCount is -1. A free item is
	/// limited by num. Dragging removes one, and the result is clamped to 0..9. For example, free
	/// num 12 while dragging gives 11, which becomes 9; paid buyCount 0 gives 0.
	/// </summary>
	private int GetUpperLimit( ref sItemInfo itemInfo, bool drag )
	{
		int ret = 9;
		if( itemInfo.cost != 0 ) {
			if( itemInfo.buyCount != -1 ) {
				ret	= itemInfo.buyCount;
			}
		} else {
			ret	= itemInfo.num;
		}
		
		if( drag == true ) {
			ret--;
		}

		//さらに大きい部分を切り詰め
		if( ret > 9 ) {
			ret = 9;
		}
		if( ret < 0 ) {
			ret	= 0;
		}
		
		return( ret );
	}

	/// <summary>
	/// First itemInfo index on the current page; for example, page 3 at 6 per page gives 12.
	/// </summary>
	private int GetNowPageItemIndex()
	{
		CguiCrCpFrmGift giftFrame = _childInfo[(int)eChild.frameGift01 + _dispToggle].gui as CguiCrCpFrmGift;
		return( ( _giftAllInfo[_dispToggle].nowPage - 1 ) * giftFrame.GetDispItemNum() );
	}

	/// <summary>
	/// Fills each frame slot of the current page. Slots past the end of the list are hidden. With
	/// onlyNum true the hide and sprite calls are skipped and only the per-item info is refreshed.
	/// </summary>
	private void UpdateItem( bool onlyNum = false )
	{
		CguiCrCpFrmGift giftFrame = _childInfo[(int)eChild.frameGift01 + _dispToggle].gui as CguiCrCpFrmGift;

		int dispNum = giftFrame.GetDispItemNum();
		
		int startIndex = GetNowPageItemIndex();

		for( int i=0; i<dispNum; i++ ) {
			int infoIndex = startIndex + i;

			if( _giftAllInfo[_dispToggle].itemInfo == null
			||  infoIndex>=_giftAllInfo[_dispToggle].itemInfo.Length ) {

				if( onlyNum == false ) {
					giftFrame.SetItemHide( i, true );
				}

			} else {
				bool dragging = false;
				int num = _giftAllInfo[_dispToggle].itemInfo[infoIndex].num;
				int cost = _giftAllInfo[_dispToggle].itemInfo[infoIndex].cost;
				// For the dragged item, a free item shows num minus selectNum (num 5 with 2 chosen
				// shows 3), and its limit is taken with drag, so it is one lower.
				if( infoIndex == _giftAllInfo[_dispToggle].tempMinNo ) {
					dragging = true;

					if( cost == 0 ) {
						num -= _giftAllInfo[_dispToggle].itemInfo[infoIndex].selectNum;
					}
				}

				if( onlyNum == false ) {
					giftFrame.SetItemHide( i, false );
					giftFrame.SetItemSprite( i, _giftAllInfo[_dispToggle].itemInfo[infoIndex].icon,
																_giftAllInfo[_dispToggle].itemInfo[infoIndex].itemId );
					giftFrame.SetEffectSprite( i, _giftAllInfo[_dispToggle].itemInfo[infoIndex].eff );
				}

				giftFrame.SetItemInfo( i, _giftAllInfo[_dispToggle].itemInfo[infoIndex].name
											,num
											,cost
											,_giftAllInfo[_dispToggle].itemInfo[infoIndex].buyCount
											,_giftAllInfo[_dispToggle].itemInfo[infoIndex].newIcon
											,dragging
											,_giftAllInfo[_dispToggle].itemInfo[infoIndex].buyTypeIcn
											,GetUpperLimit( ref _giftAllInfo[_dispToggle].itemInfo[infoIndex], dragging ) );
			}
		}
	}

	/// <summary>
	/// Re-enables all three tabs first. Closet then hides and disables the special and costume tabs
	/// and uses the closet tab layer; the other types use the gift layer. sprIdx stays 0.
	/// </summary>
	private void DispSetting()
	{
		CguiCrCpFrmGift giftFrame = _childInfo[(int)eChild.frameGift01 + _dispToggle].gui as CguiCrCpFrmGift;
		CguiChangeSprite tabFrame = _childInfo[(int)eChild.beginTab].gui as CguiChangeSprite;
		
		int sprIdx = 0;
		int layerIdx = 0;

		for( int i=0; i<(int)eChild.tabNum; i++ ) {
			_childInfo[(int)eChild.beginTab+i].gui.Hide( false );
			_childInfo[(int)eChild.beginTab+i].gui.GetButtonCtrl().SetBtnEnable( true );
		}

		switch( _giftAllInfo[_dispToggle].dispType ) {
			case CguiCrCpFrmGift.eDispType.gift:
			case CguiCrCpFrmGift.eDispType.special:
			case CguiCrCpFrmGift.eDispType.costume:
			{
				layerIdx = (int)eTabSprite.gift;

				break;
			}
			case CguiCrCpFrmGift.eDispType.closet:
			{
				layerIdx = (int)eTabSprite.closet;

				_childInfo[(int)eChild.beginTab+(int)eTabSprite.special].gui.Hide( true );
				_childInfo[(int)eChild.beginTab+(int)eTabSprite.costume].gui.Hide( true );

				_childInfo[(int)eChild.beginTab+(int)eTabSprite.special].gui.GetButtonCtrl().SetBtnEnable( false );
				_childInfo[(int)eChild.beginTab+(int)eTabSprite.costume].gui.GetButtonCtrl().SetBtnEnable( false );
				break;
			}
		}

		// SetPage has to run before UpdateItem, because it clamps nowPage, and GetNowPageItemIndex
		// builds on nowPage.
		SetPage( _giftAllInfo[_dispToggle].nowPage );

		giftFrame.SetDispType( _giftAllInfo[_dispToggle].dispType );
		UpdateItem( false );

		tabFrame.SetSprite( sprIdx, layerIdx );
	}

	//------------------------本体--------------------------
	private sGiftAllInfo[] _giftAllInfo;

	/// <summary>
	/// Starts at 0, so the first state and frameGift01 are active until SetToggle runs.
	/// </summary>
	private int						_dispToggle;

	public CguiCrCpDspGift()
	: base() {
	}

	//---------------------------publicメソッド-----------------------------
	public override void Open( float time=0.0f )
	{
		base.Open( time );

		DispSetting();

		// Hides the inactive frame after DispSetting has built the active one.
		_childInfo[(int)eChild.frameGift02 - _dispToggle].gui.Hide( true );
	}

	//-----------------------------protectedメソッド(オーバーライド用)-------------------------
	//	継承先クラスのイニシャライザ
	protected override void Init()
	{
		base.Init();

		// Two states, one per frame. tempMinNo -1 keeps every item out of the drag state until
		// SetTempMinNo runs.
		_giftAllInfo			= new sGiftAllInfo[2];

		for( int i=0; i<_giftAllInfo.Length; i++ ) {
			_giftAllInfo[i] = new sGiftAllInfo();

			_giftAllInfo[i].tempMinNo		= -1;
			_giftAllInfo[i].nowPage			= 1;
			_giftAllInfo[i].maxPage			= 1;
		}

		RectTransform rc = _childInfo[(int)eChild.arrowL].gui.GetComponent<RectTransform>();
		if( rc != null ) {
			rc.sizeDelta = new Vector2(190,325);
		}
		rc = _childInfo[(int)eChild.arrowR].gui.GetComponent<RectTransform>();
		if( rc != null ) {
			rc.sizeDelta = new Vector2(190,325);
		}
	}

	//	継承先クラスのスタート時に呼ばれるメソッド
	protected override void Begin()
	{
		base.Begin();

		// Registers all five buttons, with child i as button i. This relies on eBtnIdx and eChild
		// lining up.
		_menuCtrl.InitSetBtnNum( (int)eBtnIdx.num );

		for( int i = 0; i < (int)eBtnIdx.num; i++ ) {
			_menuCtrl.SetBtnInfo( i, _childInfo[i].gui.GetButtonCtrl(), i );
		}

		CguiChangeSprite tabFrame = _childInfo[(int)eChild.beginTab].gui		as CguiChangeSprite;

		// Each tab child gets its own sprite layer: gift, special and costume.
		tabFrame.SetSprite( 0, (int)eTabSprite.gift );
		tabFrame = _childInfo[(int)eChild.beginTab+(int)eTabSprite.special].gui	as CguiChangeSprite;
		tabFrame.SetSprite( 0, (int)eTabSprite.special );
		tabFrame = _childInfo[(int)eChild.beginTab+(int)eTabSprite.costume].gui	as CguiChangeSprite;
		tabFrame.SetSprite( 0, (int)eTabSprite.costume );

		CguiChangeSprite pageFrame = _childInfo[(int)eChild.page].gui as CguiChangeSprite;

		CfontObject f = pageFrame.GetFontObject( (int)ePageFont.left );
		f.SetFontSize( 14.0f );
		f.SetAnchor( eFontAnchor.mr );
		f.SetColor( Color.white );
		f.SetOutline(true);
		f.SetOutlineOffset( new Vector2( 1.0f, 1.0f ) );

		f = pageFrame.GetFontObject( (int)ePageFont.right );
		f.SetFontSize( 14.0f );
		f.SetAnchor( eFontAnchor.ml );
		f.SetColor( Color.white );
		f.SetOutline(true);
		f.SetOutlineOffset( new Vector2( 1.0f, 1.0f ) );

		f = pageFrame.GetFontObject( (int)ePageFont.slash );
		f.SetFontSize( 14.0f );
		f.SetAnchor( eFontAnchor.mc );
		f.SetColor( Color.white );
		f.SetOutline(true);
		f.SetOutlineOffset( new Vector2( 1.0f, 1.0f ) );
		f.SetText( Cserver.GetMasterTextText( 14L ) );
	}

	//	継承先クラスの起動中に繰り返し呼ばれるメソッド
	protected override void Run()
	{
		base.Run();

		//左右ボタン操作
		int pushBtnIdx = _menuCtrl.GetPushBtn();

		// SetPage clamps, so arrowL on page 1 stays on page 1 and still refreshes the arrows and
		// the icon flag.
		switch( pushBtnIdx ) {
			case (int)eBtnIdx.arrowL: {
				SetPage( _giftAllInfo[_dispToggle].nowPage - 1 );
				break;
			}
			case (int)eBtnIdx.arrowR: {
				SetPage( _giftAllInfo[_dispToggle].nowPage + 1 );
				break;
			}
		}

		CguiCrCpFrmGift giftFrame = _childInfo[(int)eChild.frameGift01 + _dispToggle].gui as CguiCrCpFrmGift;
		int nowPageStartIndex = GetNowPageItemIndex();

		// The plus press is checked only when no menu button was pushed, and the minus press only
		// when neither was, so at most one change happens per Run.
		if( pushBtnIdx == -1 ) {
			pushBtnIdx = giftFrame.GetPushPlusBtn();
			if( pushBtnIdx	!= -1 ) {
				// Raises the count, then caps it. For example, with limit 3 a count of 3 goes to 4
				// and back to 3.
				_giftAllInfo[_dispToggle].itemInfo[nowPageStartIndex+pushBtnIdx].selectNum++;

				int upperLimit = GetUpperLimit( ref _giftAllInfo[_dispToggle].itemInfo[nowPageStartIndex+pushBtnIdx], false );
				if( _giftAllInfo[_dispToggle].itemInfo[nowPageStartIndex+pushBtnIdx].selectNum > upperLimit ) {
					_giftAllInfo[_dispToggle].itemInfo[nowPageStartIndex+pushBtnIdx].selectNum = upperLimit;
				}

				_giftAllInfo[_dispToggle].updateFlg	|= (int)eUpdateFlg.num;
			}
		}
		if( pushBtnIdx == -1 ) {
			pushBtnIdx = giftFrame.GetPushMinusBtn();
			if( pushBtnIdx	!= -1 ) {
				// After lowering, the floor is 0 when the limit source is 0 (paid buyCount 0 or
				// free num 0) and 1 otherwise. A paid item with buyCount -1 therefore also keeps
				// 1.
				_giftAllInfo[_dispToggle].itemInfo[nowPageStartIndex+pushBtnIdx].selectNum--;

				if( _giftAllInfo[_dispToggle].itemInfo[nowPageStartIndex+pushBtnIdx].cost != 0 ) {
					if( _giftAllInfo[_dispToggle].itemInfo[nowPageStartIndex+pushBtnIdx].buyCount == 0 ) {
						_giftAllInfo[_dispToggle].itemInfo[nowPageStartIndex+pushBtnIdx].selectNum = 0;
					} else if( _giftAllInfo[_dispToggle].itemInfo[nowPageStartIndex+pushBtnIdx].selectNum < 1 ) {
						_giftAllInfo[_dispToggle].itemInfo[nowPageStartIndex+pushBtnIdx].selectNum = 1;
					}
				} else {
					if( _giftAllInfo[_dispToggle].itemInfo[nowPageStartIndex+pushBtnIdx].num == 0 ) {
						_giftAllInfo[_dispToggle].itemInfo[nowPageStartIndex+pushBtnIdx].selectNum = 0;
					} else if( _giftAllInfo[_dispToggle].itemInfo[nowPageStartIndex+pushBtnIdx].selectNum < 1 ) {
						_giftAllInfo[_dispToggle].itemInfo[nowPageStartIndex+pushBtnIdx].selectNum = 1;
					}
				}

				_giftAllInfo[_dispToggle].updateFlg	|= (int)eUpdateFlg.num;
			}
		}

		//表示の更新
		if( ( _giftAllInfo[_dispToggle].updateFlg & (int)eUpdateFlg.type ) != 0 ) {
			DispSetting();
			_giftAllInfo[_dispToggle].updateFlg &= ~(int)(eUpdateFlg.type|eUpdateFlg.icon|eUpdateFlg.num);
		}

		if( ( _giftAllInfo[_dispToggle].updateFlg & (int)eUpdateFlg.icon ) != 0 ) {
			UpdateItem( false );
			_giftAllInfo[_dispToggle].updateFlg &= ~(int)(eUpdateFlg.icon|eUpdateFlg.num);
		}

		if( ( _giftAllInfo[_dispToggle].updateFlg & (int)eUpdateFlg.num ) != 0 ) {
			UpdateItem( true );
			_giftAllInfo[_dispToggle].updateFlg &= ~(int)eUpdateFlg.num;
		}

		// Once the inactive state's frame is on play number 1 and has stopped playing, it is
		// hidden. This is checked on every Run.
		if( _childInfo[(int)eChild.frameGift01+(1-_dispToggle)].gui.GetPlayNo() == 1 
		&& _childInfo[(int)eChild.frameGift01+(1-_dispToggle)].gui.IsPlaying() == false ) {

			_childInfo[(int)eChild.frameGift01+(1-_dispToggle)].gui.Hide( true );
		}
	}
}
