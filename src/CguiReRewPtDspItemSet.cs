/// <summary>
/// A vertical scroll list that reveals reward items one at a time. InitSetObjectNum sizes the item
/// data array and SetItemInfo fills it. While the GUI is idle, Run opens the next item every 0.2
/// seconds, scrolling a row at a time once a screen's worth is out. It then waits about 0.6 seconds
/// and calls AnimSkip, which opens every item, resets the scroll, re-enables input and marks the
/// effect ended. UpdateMenuIdx redraws the recycled slot children from the data. Init first
/// rebuilds the child table so that the single item template fills every slot.
/// </summary>
public class CguiReRewPtDspItemSet: CguiScrollBase
{
	//子供アクセス用
	private enum eChild
	{
		scrBar = 0,
		back,
		beginItem,
		
		/// <summary>
		/// item takes the template's index 2, equal to beginItem. duplicateItem is 41 and endItem
		/// is 42, so itemNum is 40 slots and num is 42 children.
		/// </summary>
		item = (int)eChildOrigin.item,
		
		duplicateItem = eChild.beginItem + 39,
		endItem,
		
		itemNum = eChild.endItem - eChild.beginItem,
		
		num = endItem,
	}
	
	private enum eChildOrigin
	{
		scrBar = 0,
		back,
		item,
	}

	
	private enum eEffState
	{
		idle = 0,		//      待機状態
		endWait,		//      演出終了待ち
		end,            //      演出終了
	}
	
	private const int cMaxItemNum = (int)eChild.itemNum;
	
	private CguiReRewPtDspItemSet.sItemSprite[] _itemInfo;
	
	private float _timer;
	/// <summary>
	/// _dspCount is the index of the next item to reveal, and _effState holds an eEffState value as
	/// an int.
	/// </summary>
	private int _dspCount;
	private int _effState;
	
	public CguiReRewPtDspItemSet()
	{
	}
	
	public bool IsTouchPad()
	{
		bool touch= IsScroll();
		if ( m_scrBar != null )
		{
			// Either an active scroll or the scroll bar button in select state counts as a touch.
			touch = ( touch ) ? touch : ( m_scrBar.GetButtonCtrl().GetButtonState() == eButtonState.select );
		}
		return touch;
	}
	//子供をアニメの最初の状態にして、アニメを最後まで飛ばす
	public void AnimSkip()
	{
		int ofsIdx = GetOfsBtnIdx(Offset);


		for( int i = 0; i < _childInfo.Length; i ++ )
		{
			// Slot children start at 2, so subtracting 2 maps the first slot to the item at the
			// scroll offset.
			int itemIdx = ofsIdx + i - 2;
			

			CguiAe child = _childInfo[i].gui as CguiAe;

			// The scroll bar is left alone when there is nothing to scroll. Slots with no matching
			// data are also left alone.
			if ( i == (int)eChild.scrBar && m_scrollMax <= 0 )
			{
				continue;
			}

			if ( i >= (int)eChild.item && i < (int)eChild.endItem && ( _itemInfo == null || itemIdx < 0 || itemIdx >= _itemInfo.Length ) )
			{
				continue;
			}

			child.Hide( false );
			child.Play( child.GetOpenIndex(), false, (float)( child.GetAe().GetAnimFrame( child.GetOpenIndex() ) - 1 ), false );
		}
		//個別にあわせて実行
		for ( int i = 0; i < (int)eChild.itemNum; i = i + 1 )
		{
			CguiReRecDspItem seq = (CguiReRecDspItem)_childInfo[ (int)eChildOrigin.item + i  ].gui as CguiReRecDspItem;
			seq.AnimSkip();
		}

		//さっくり開け
		if ( _itemInfo != null )
		{
			// All items are marked open, so later redraws show them opened.
			for ( int i = 0; i < _itemInfo.Length; i++ )
			{
				_itemInfo[i].open = true;
			}
		}
		
		
		// The scroll resets to the top only on the first skip. Once the effect has ended, the
		// current scroll position is kept.
		if ( _effState != (int)eEffState.end )
		{
			SetScrollOfs(0.0f);
			UpdateScroll( Offset, true );
		}
		
		//アニメが終わった場合にボタン操作の有効化
		if ( _buttonCtrl != null )
		{
			// Input that Begin disabled is turned back on here. The scroll bar is enabled only
			// when there is something to scroll.
			_buttonCtrl.SetBtnEnable( true );
		}
		if ( m_scrBar != null && m_scrollMax > 0 )
		{
			m_scrBar.SetTouchEnabled( true );
		}
		if ( m_pad != null )
		{
			m_pad.SetBtnEnable( true );
		}

		_effState = (int)eEffState.end;

	}
	public override void InitSetObjectNum(int itemNum)
	{
		base.InitSetObjectNum(itemNum);
		// Until this runs, _itemInfo is null. In that case SetItemInfo ignores calls and Run marks
		// the effect ended at once.
		_itemInfo = new sItemSprite[itemNum];
	}
	//アイテムをセットする
	public void SetItemInfo(
		int index, long masterId, bool virtue, CguiReRewIcnFirst.eType getType, int num, 
		UnityEngine.Sprite hide, UnityEngine.Sprite item, UnityEngine.Sprite sub, CguiCoIcnAll.eIconType iconType ,UnityEngine.Sprite elementTex , int lv , int starNum , UnityEngine.Sprite[] ruiIcon)
	{
		if (_itemInfo == null ) { return; }
		// Indices outside the data array are ignored.
		if ( index < 0 || index >= _itemInfo.Length) { return; }
		
		_itemInfo[index].masterId = masterId;
		_itemInfo[index].virtue = virtue;
		_itemInfo[index].getType = getType;
		_itemInfo[index].num = num;
		
		_itemInfo[index].hide = hide;
		_itemInfo[index].item = item;
		_itemInfo[index].sub = sub;
		_itemInfo[index].lv = lv;
		_itemInfo[index].starNum = starNum;
		
		_itemInfo[index].ruiIcon = ruiIcon;
		
		_itemInfo[index].itemType = iconType;
		_itemInfo[index].element = elementTex;
	}

	//アイテムの表示開始処理
	public void StartItemOpen()
	{

	}
	//アイテムの表示アニメが終わっているか
	public bool IsEndItemOpen()
	{
		return ( _effState == (int)eEffState.end );
	}
	//親オーバーライト	ボタンidxの更新
	protected override	void UpdateMenuIdx()
	{
		int i;
		int ofsIdx = GetOfsBtnIdx(Offset);

		// Walks the 40 slots. Data past the end stops the loop, and negative indices are skipped.
		for ( i = 0; i < (int)eChild.itemNum; i++ )
		{
			int itemIdx = ofsIdx + i;
			
			//データ数オーバー
			if ( itemIdx >= _itemInfo.Length )
			{
				break;
			}
			if ( itemIdx < 0 )
			{
				continue;
			}
			
			

			CguiReRecDspItem seq = (CguiReRecDspItem)_childInfo[ (int)eChild.item + i  ].gui as CguiReRecDspItem;
			if ( seq != null )
			{
				
				  
				// Each slot gets its item data and its open or closed state from the stored open
				// flag.
				CguiReRecDspItemFrm.eItemState state= (_itemInfo[itemIdx].open) ? CguiReRecDspItemFrm.eItemState.open : CguiReRecDspItemFrm.eItemState.close;
				
				seq.SetItemInfo(
					_itemInfo[itemIdx].masterId, _itemInfo[itemIdx].item, _itemInfo[itemIdx].sub, _itemInfo[itemIdx].itemType, _itemInfo[itemIdx].num, _itemInfo[itemIdx].getType,
					true, false, _itemInfo[itemIdx].virtue, false,
					_itemInfo[itemIdx].hide, _itemInfo[itemIdx].element , _itemInfo[itemIdx].lv , _itemInfo[itemIdx].starNum , _itemInfo[itemIdx].ruiIcon
				);
				seq.SetItemState( state );
				// A slot that is not yet idle is opened first. The slot is then snapped to its
				// finished look.
				if ( seq.GetState() != eGuiState.idle )
				{
					seq.Open( 0.0f );
				}
				else if ( seq.GetAe().GetMasterColor() == UnityEngine.Color.white )
				{
					seq.SetMasterColor( new UnityEngine.Color32(255,255,254,255) );
				}
				seq.AnimSkip();
				
			}
			
		}
	}
	//openになったら必ずする処理
	public override void Open( float time = 0.0f )
	{
		// Begin is called explicitly before the base open, which disables input until AnimSkip
		// runs. The passed time is ignored.
		Begin();
		base.Open( 0.0f );
		
	}
	//初期化
	protected override void Init()
	{

		//スクロール設定
		//子供の設定
		CguiObject.sChild [] siblingNewTable = new CguiObject.sChild [ (int)eChild.num ];
		
		//同じ子供を再現する個数に合わせる
		for ( int i = 0; i < (int)eChild.itemNum; i++ )
		{
			// All 40 slots point at the template entry at index 2, and the back and scroll bar
			// entries keep positions 1 and 0. This is done before base.Init, so the base
			// initialises against the expanded table.
			siblingNewTable[ (int)eChild.beginItem + i ] = _childInfo[ (int)eChildOrigin.item ];
		}
		siblingNewTable[ (int)eChild.back ] = _childInfo[(int)eChildOrigin.back];
		siblingNewTable[ (int)eChild.scrBar ] = _childInfo[(int)eChildOrigin.scrBar];
		SetChildInfoArray( siblingNewTable );
		
		//親の初期化
		base.Init();
		
		//スクロール条件値の設定
		m_objScrType = CguiScrollBase.eScrollType.vertical;
		// 7 rows by 4 columns gives 28 items per screen, and each cell is 132 by 103.
		m_dispObjRow = 7;
		m_dispObjColumn = 4;


		// Shifts the reveal target by one row of 4 children in Run.
		m_startSetBtn = 1;
		m_startScrChildIdx = (int)eChild.beginItem;
		m_endScrChildIdx = (int)eChild.duplicateItem;
		
		m_duplicateChild = true;
		
		m_objSize = new UnityEngine.Vector2( 132.0f, 103.0f );

		m_initObjPos = new UnityEngine.Vector2( 10.0f, 0.0f );
		

		m_scrStartDragOfsX = 20;
		m_scrStartDragOfsY = 20;
		m_onePowerOfs = 50;
		
		
		//インデックス用
		_dspCount = 0;
		_effState = (int)eEffState.idle;
	}

	//開始
	protected override void Begin()
	{

		base.Begin();
		SetScrollBar(_childInfo[(int)eChild.scrBar].gui);
		if ( _buttonCtrl != null )
		{
			_buttonCtrl.SetBtnEnable( false );
		}
		if (m_pad != null )
		{
			m_pad.SetBtnEnable( false );
		}

		CguiScrollBarBase scrBarBase = _childInfo[(int)eChild.scrBar].gui as CguiScrollBarBase;

		scrBarBase.SetScrollType( false );
		scrBarBase.SetScrollBarSize( 730 );
		scrBarBase.SetTouchEnabled( false );

	}

	//毎フレーム更新
	//一定間隔でアイテムを一つずつ表示する
	protected	override	void Run()
	{
		base.Run();
		// Elapsed time scaled by animation speed; it is zero while paused.
		float ratePerSec = Ctime.GetUpdate() * _animSpeed;
		if (_pause == true)
		{
			ratePerSec = 0.0f;
		}
		//初期化済み
		if ( _itemInfo != null )
		{
			
			if ( _guiState == eGuiState.idle )
			{
				if ( _effState == (int)eEffState.idle )
				{
					float dspInterval = 0.2f;


					// An item is revealed on each frame where the timer crosses a multiple of 0.2
					// seconds. For example, going from 0.19 to 0.21 moves the index from 0 to 1.
					int beforeIdx = (int)(_timer / dspInterval);
					int afterIdx = (int)((_timer + ratePerSec) / dspInterval);
					
					//一画面の表示数
					int oneSight = m_dispObjColumn * m_dispObjRow;
					
					if ( beforeIdx != afterIdx )
					{
						// The target skips one leading row, so item 0 maps to child 2 + 0 + 4 = 6.
						int childInfo = (int)eChild.item + _dspCount + m_startSetBtn * m_dispObjColumn;
						
						if ( ( 0 <= _dspCount ) && ( (_dspCount) < _itemInfo.Length ) )
						{
							_itemInfo[ _dspCount ].open = true;
							// Past the first 28 items, the list scrolls one row per new row, and
							// the item goes into the last visible row. For example, at _dspCount
							// 28: moveRow = (28 - 28 + 4) / 4 = 1, the scroll is 103, and the
							// child is 2 + 0 + 28 - 4 + 4 = 30.
							if ( _dspCount >= oneSight )
							{
								int moveRow = ( ( _dspCount - oneSight + m_dispObjColumn ) / m_dispObjColumn );
								
								SetScrollOfs( moveRow * m_objSize.y );
								childInfo = (int)eChild.item + ( _dspCount % m_dispObjColumn ) + oneSight - m_dispObjColumn + m_startSetBtn * m_dispObjColumn;
							}
							
							
							CguiReRecDspItem seq = (CguiReRecDspItem)_childInfo[ childInfo ].gui as CguiReRecDspItem;
							seq.SetItemState( CguiReRecDspItemFrm.eItemState.open );
							seq.Hide( false );
							//表示
							seq.Open();
							seq.PlayGetEff();
							
							//チュイーンって音出して！
								((CsoundManager)CsoundManagerCri.Instance).Play( 96, false, 0.0f, 8, 0, 5 );
						}
						else if ( _dspCount >= _itemInfo.Length + 1 )
						{
							_timer = 0;
							_effState = (int)eEffState.endWait;
						}
						_dspCount++;
					}
				}
				else if( _effState == (int)eEffState.endWait )
				{
					// About 0.6 seconds after endWait begins, AnimSkip finishes the reveal and
					// sets end.
					if (_timer > 0.60f)
					{
						
						//アイコンを表示して終了
						AnimSkip();
					}
				}

				// The timer advances only while the GUI is idle.
				_timer += ratePerSec;
			}
		}
		else
		{
			// With no data array there is nothing to reveal, so the effect counts as ended at
			// once.
			_effState = (int)eEffState.end;
		}
	}
	/// <summary>
	/// Per-item data kept apart from the recycled slot children, so redraws after scrolling can
	/// restore each item. open records whether the item was revealed.
	/// </summary>
	private struct sItemSprite
	{
		public bool open;

		public long masterId;
		public bool virtue;
		public CguiReRewIcnFirst.eType getType;
		public int num;
		public int lv;
		public int starNum;
		public UnityEngine.Sprite hide;
		public UnityEngine.Sprite item;
		public UnityEngine.Sprite sub;
		public UnityEngine.Sprite element;
		public UnityEngine.Sprite[] ruiIcon;
		public CguiCoIcnAll.eIconType itemType;
	}
}
