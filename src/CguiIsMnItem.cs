/*
 * Scrolls a 3-by-4 grid of item cells over a list of items and tracks which ones are selected, up
 * to cOrderMax. _itemInfo holds per-item data, and _order lists selected item indices in selection
 * order; each item's order field mirrors its position there, or -1. UpdateButton toggles an item,
 * renumbers the orders and updates the shared used-item set, and UpdateMenuIdx then pushes count,
 * check and order into the twelve visible cells. Each Run saves the animation position of the
 * visible cells so the next refresh can resume them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using prironor.ui;
using common;

//--------------------------------------------------------
//  アイテムメニュー
//--------------------------------------------------------
public class CguiIsMnItem : CguiScrollBase
{
	struct sItem{
		public int	itemID;
		public int  groupID;
		public int 	num;
		public Sprite sp;
		public bool use;
		public float backPos;
		public int listIdx;

		public int order;
	};

	private CguiIsMnItem.sItem[] _itemInfo;

	private int _end = 0;
	private int _num = 0;
	public int GetOrderCount(int idx ) { return _itemInfo[idx].order ;}

	private bool[]	_btnEnable;

	private enum  eChild {	
		scrbar,
		item,
	};

	private List<int> _order;

	static int cItemNum = 12;

	public const int cOrderMax = 3;

	public void UpdateItem(){

		Offset = 0;
		// Rebuilds _order by scanning items in index order, so items at indices 2 and 5 with
		// stored orders 1 and 0 give [2, 5].
		_order.Clear();
		for( int i = 0 ; i < _itemInfo.Length ; ++i ){
			if( _itemInfo[i].order >= 0 ){
				_order.Add( i );
			}
		}
		
		UpdateScroll(Offset , false );
		
		UpdateMenuIdx();
		
		UpdateSetInfo();

	}
	
	public void SetPadEventSystem(CmtUIEventSystem eventSystem)
	{
		m_pad.SetEventSystem(eventSystem);
	}

	public override void InitSetObjectNum(int num) {
		base.InitSetObjectNum(num);

		// Replaces the array, so it must run before any setter; every entry starts unselected with
		// order -1.
		_itemInfo = new sItem[num];
		Offset = 0;
		
		_num = num;
		
		for( int i = 0 ; i < num ; ++i){
			_itemInfo[i].order = -1;
		}
	}
	
	/// <summary>
	/// Unlike GetUse and GetListIdx, this index is relative to the first visible item.
	/// </summary>
	public int	GetItemID(int idx ) { return _itemInfo[idx + GetOfsBtnIdx(Offset) ].itemID ;}
	public bool	GetUse(int idx) { return _itemInfo[idx].use ;}
	public int GetListIdx( int idx) { return _itemInfo[idx].listIdx;}
	public int GetInfoCount(){ return _itemInfo.Length ;}

	public void SetExplain( bool explain ){
		
	}
	
	public void SetItemInfo( int idx , int ID , int listIdx , int groupID){
		
		_itemInfo[idx].itemID = ID;
		_itemInfo[idx].groupID = groupID;
		
		_itemInfo[idx].listIdx = listIdx;
		
	}
	
	public void SetUse( int idx , bool use){		
		
		_itemInfo[idx].use = use;
		
		// Only items already in _order get an order, namely their position there; otherwise the
		// stored order is left unchanged.
		if( use && _order.Contains(idx) ){
			_itemInfo[idx].order = _order.FindIndex(
				delegate( int a) {
					return a == idx;
				});
		}

	} 
	
	public void SetNum( int idx , int num ){
		
		_itemInfo[idx].num = num;
		
	}
	
	public void SetOrderCount( int idx , int order ){
		_itemInfo[idx].order = order;
	}
	//--------------------------------------------------------
	// クリア
	//--------------------------------------------------------
	public void SetClear(){
		//いつものあれ
		for( int i = 0 ; i < _itemInfo.Length ; ++i ){
			_itemInfo[i].use = false;
		}
		
		//順番を解除
		for( int i = 0 ; i < _order.Count ; ++i ){
			_itemInfo[_order[i]].order = -1; 
		}
		
		_order.Clear();

		UpdateMenuIdx();
		// Also empties the shared used-item id set so that it matches the cleared selection.
		CmenuStatus.item.useItemID.Clear();
	}
	
	public int UpdateButton( int btn ){
		
		int ret = -1;
		
		int idx = GetOfsBtnIdx(Offset) + btn;
		
		bool change = false;
		int changeIdx = -1;
		//selectさせたいボタンの場所に違うグループのアイテムがあったら変更出来るようにしておく
		for( int i = 0 ; i < _order.Count ; ++i ){
			 // Rejects the tap if any selected item shares this item's group but has a different
			 // id. With group 4 id 10 tapped and group 4 id 11 already selected, CANTCHANGE_ITEM
			 // is returned before anything toggles.
			 if( _itemInfo[idx].itemID != _itemInfo[_order[i]].itemID && _itemInfo[idx].groupID == _itemInfo[_order[i]].groupID )
			 {
			 	changeIdx = _order[i];
			 	change = true;
			 	ret = (int)ui_info.eChkResult.CANTCHANGE_ITEM;
			 	return ret;
			 }
		}
		


		if( idx < _itemInfo.Length ){
			// Allowed when deselecting or when fewer than three items are selected; otherwise ret
			// stays -1, as it also does for an index past the end.
			if( _itemInfo[idx].use == true || _order.Count < cOrderMax || change == true){
				ret = (int)ui_info.eChkResult.OK;
			}

			if( ret == (int)ui_info.eChkResult.OK ){				
				_itemInfo[idx].use = !_itemInfo[idx].use;

				//煌びやかを開始
				CguiIsBtnItem gui =  _childInfo[ (int)eChild.item + btn ].gui as CguiIsBtnItem;
				// Called while the cell still holds the old check state, so its animation plays
				// only when selecting.
				gui.CheckAnim( _itemInfo[idx].use );
				

				//使用時は順番追加
				if( _itemInfo[idx].use == true){
					_order.Add(idx);
				}else{
					_order.Remove(idx);
					_itemInfo[idx].order = -1; 
				}
			
				// Renumbers from 0: removing 7 from [3, 7, 9] leaves [3, 9], with orders 0 and 1.
				for( int i = 0 ; i < _order.Count ; ++i ){
					_itemInfo[_order[i]].order = i; 
				}

				UpdateMenuIdx();
				
				//アイテムの状態更新
				if( CmenuStatus.item.useItemID.Contains( _itemInfo[idx].itemID ) ){
					CmenuStatus.item.useItemID.Remove( _itemInfo[idx].itemID );
				}else{
					CmenuStatus.item.useItemID.Add( _itemInfo[ idx].itemID );
				}
			}
		}
		
		return ret;
	}
	
	private void SetBtnEnabled( bool enabled ){
		if( _itemInfo == null ){
			return;
		}
		int startIdx = GetOfsBtnIdx(Offset);
		for(int cnt = 0; cnt < cItemNum; ++cnt){
			int idx = startIdx + cnt;
			_childInfo[(int)eChild.item + cnt].gui.GetButtonCtrl().SetBtnEnable(enabled && (idx < _itemInfo.Length));
		}
	}
	
	protected override void UpdateMenuIdx(){

		int i = 0;
		
		int startIdx = GetOfsBtnIdx( Offset );
		
		for(  i = 0 ; i < cItemNum ; ++i ){
			int idx = startIdx + i;
			
			if( idx >= _itemInfo.Length ){
				break;
			}
			
			CguiIsBtnItem gui = _childInfo[ (int)eChild.item + i ].gui as CguiIsBtnItem;
			
			
			if( idx >= 0 ){

				//再開
				if( _itemInfo[idx].backPos > 0.0f ){
					// A position saved by the last Run resumes the cell. Otherwise the wait
					// animation restarts only when the top item changed since the previous call,
					// as when scrolling from top index 0 to 3.
					gui.PlayFix( _itemInfo[idx].backPos );
				}else if( _end != startIdx  ){
					//最初動いてないとき
					gui.PlayWait();
				}

				gui.SetNum( _itemInfo[idx].num );
				gui.SetCheck( _itemInfo[idx].use );
				gui.SetOrderNum( _itemInfo[idx].order );
			}
		}
		

		_end = startIdx;
	}
	
	
	
	public override void Open( float time = 0.0f ) {
		base.Open( time );
		
	}
	
	
	private void SetSprite(){
		
		int i = 0;
		
		int startIdx = GetOfsBtnIdx( Offset );
		
		for(  i = 0 ; i < cItemNum ; ++i ){
			int idx = startIdx + i;
			
			if( idx >= _itemInfo.Length ){
				break;
			}

			CguiIsBtnItem gui = _childInfo[ (int)eChild.item + i ].gui as CguiIsBtnItem;
			
			if( gui != null && idx >= 0 ){
				
				// Sprites are looked up by listIdx; a null result hides both item layers.
				Sprite tmp = CloadManager.Instance.GetAsset(_itemInfo[idx].listIdx) as Sprite;
				if(tmp != null){
					gui.SetItem(tmp, _itemInfo[idx].itemID);
				}else{
					gui.itemActive(false);
				}
				
			}
		}		
		
	}

	protected override void Init(){
		//次へのボタン分プラス
		List<sChild> list = new List<sChild>();
		
		// Child 0 is the scroll bar and child 1 the cell template, copied twelve times so the
		// cells occupy entries 1 to 12.
		list.Add( _childInfo[0] );
		for( int i = 0 ; i < cItemNum ; ++i ){
			list.Add( _childInfo[1] );
		}
		SetChildInfoArray( list.ToArray() );
		
		base.Init();
		
		{
			m_objScrType = CguiScrollBase.eScrollType.vertical;
			m_dispObjColumn = 3;
			m_dispObjRow = 4;
			
			m_startScrChildIdx = (int)eChild.item;
			m_endScrChildIdx = m_startScrChildIdx + m_dispObjColumn*m_dispObjRow - 1;
			
			//スクロールしなくても複製してみよう
			m_duplicateChild = true;
			m_objSize = new Vector2( 146 , 121 );
			m_scrStartDragOfsX = 10;
			m_scrStartDragOfsY = 10;

			m_startSetBtn = 0;
			
			//一番上のステータス書いてるやつコピーして追加(仕方ない)
			m_ofsScrEnd = 121;

			SetScrollBar( _childInfo[0].gui);
		}
		_btnEnable = new bool[cItemNum];
		_order = new List<int>();
	}	
	protected override void Begin(){
		base.Begin();

		CguiScrollBarBase sb = _childInfo[0].gui as CguiScrollBarBase;
		sb.SetScrollType(false);
		sb.SetScrollBarSize(410);
		_menuCtrl.InitSetBtnNum( cItemNum );
		
		for( int i = 0 ; i < cItemNum ; ++i ){
			_menuCtrl.SetBtnInfo( i , _childInfo[1 + i].gui.GetButtonCtrl() , i);
		}
	}
	protected override void Run(){
		
		// Runs before base.Run, so cell buttons are already disabled while a scroll is active.
		SetBtnEnabled(!IsScroll());
		//ここに居るのはカーソルが動くのでスクロールにもイベントさせる
		
		base.Run();

		
		CloadManager.Instance.SetCurrent(GetOfsBtnIdx(Offset));
		//スプライト更新
		SetSprite();

		if( _num > 0 ){
			int idx = _menuCtrl.GetPushBtn();
			if( idx != -1 ){
	
			}
		}

		// Every saved position is cleared first, and then only visible items record one; items out
		// of view keep no resume position.
		for( int i = 0 ; i < _itemInfo.Length ; ++i ){
			_itemInfo[i].backPos = 0.0f;
		}
		int startIdx = GetOfsBtnIdx(Offset);

		for(  int i = 0 ; i < cItemNum ; ++i ){
			int idx = startIdx + i;
			
			if( idx >= _itemInfo.Length ){
				break;
			}
			
			CguiIsBtnItem gui = _childInfo[ (int)eChild.item + i ].gui as CguiIsBtnItem;
			
			if( idx >= 0 ){
				
				_itemInfo[idx].backPos = gui.GetBackPos();
	
			}
		}
	}

	protected override void UpdateChildColor(int childIdx, Vector3 ofsVec)
	{
		Debug.Assert(ofsVec.y > 0);
		if(_itemInfo == null || _itemInfo.Length <= 0)
		{
			return;
		}
		int idx = childIdx - m_startScrChildIdx;
		//要素の高さで割る
		float rate = ofsVec.y / m_objSize.y;
		
		//色変更
		float destColor = 1.0f;
		// idx is the cell slot, and slots 9 to 11 form the bottom row. Their _btnEnable flag is
		// true only when the brightness exceeds 0.7, so a LerpSub result of 0.6 gives exactly 0.7
		// and stays false.
		if(9 <= idx)
		{
			//父ルートの範囲外にいるアイテムが透明になる
			//↓要素
			//|		→viewPort
			//|-------→GUI外部(ここら辺のアイテムは透明)
			
			//(0.4 ～ 0.9 → 1 ～ 0.25 に補間)
			destColor = (0.25f + Clerp.LerpSub(rate, 1) * (1 - 0.25f));
			_btnEnable[idx] = (destColor > 0.7f);
		}else{
			//_cBTN_MAX より上の段のなんやらはnull判定になって色も変わらないし、タッチ判定も死ぬので強制的に有効にしてしまう。
			_btnEnable[idx] = (idx < _itemInfo.Length);
		}
	}
}
