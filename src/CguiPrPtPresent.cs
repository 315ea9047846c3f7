/*
 * Vertically scrolling list of present entries that reuses six row children for any number of
 * items. Callers size the list with InitSetObjectNum and fill _itemInfo through the Set methods,
 * and each setter only raises a bit in _updateFlg. Run later consumes those bits: UpdateSetInfo
 * for the setting bit, then UpdateMenuIdx for the info bit, which copies the entries at the
 * current scroll position into the visible rows. The upper and lower frames supply tabs and
 * paging, and their pushes are read back through the push-index getters.
 */
using UnityEngine;
using System.Collections.Generic;

public class CguiPrPtPresent : CguiScrollBase
{
	/// <summary>
	/// Number of row children that Init creates, and the row count that SetupWindowScale lays out.
	/// </summary>
	const int cDispNum = 6;
	const int cBtnNum = 6;
	const float cInfoY = 130.0f;

	const float cCenterScale = 3.03f;
	const float cSideScale = 2.23f;

	enum eChild
	{
		scrbar = 0 ,
		upper ,
		lower ,
		item ,
	};
	
	enum eFont
	{
		nonItem = 0,
		num,
	};

	enum eLayer
	{
		l = 0,
		r,
		c,
		info,
	};

	enum eUpdateFlg
	{
		info = (1<<0),
		setting = (1<<1),
	};

	struct sItemInfo
	{
		public CguiCoIcnAll.eIconType type;
		public long masterId;
		public Sprite icon;
		public Sprite subIcon;
		public Sprite[] ruiIcon;
		public int num;
		public int starNum;
		public int lv;
		public string item;
		public string name;
		public string day;
		public string time;
	};

	/// <summary>
	/// One entry per item, indexed by data index; struct elements are written in place through the
	/// array index.
	/// </summary>
	sItemInfo[] _itemInfo;

	bool _history;
	
	int _updateFlg;

	public CguiPrPtPresent()
	{
	}

	public int GetItemPushIdx()
	{
		int ret;

		int pushIdx = -1;
		// Scans the six rows, slots 0 to 5, and turns the first pushed row into a data index by
		// adding the index of the first visible item, e.g. slot 2 with first item 4 gives 6.
		for( ret=0 ; ret<=m_endScrChildIdx-m_startScrChildIdx ; ++ret )
		{
			CmenuCtrl item = _childInfo[ ret+m_startScrChildIdx ].gui.GetMenuCtrl();
			if( item==null )
			{
				continue;
			}
			
			if( item.GetPushBtn()==0 )
			{
				pushIdx = ret+GetOfsBtnIdx( Offset );
				break;
			}
		}

		return pushIdx;
	}
	
	public int GetTabPushIdx()
	{
		int pushIdx = -1;
		
		CmenuCtrl item = _childInfo[ (int)eChild.upper ].gui.GetMenuCtrl();
		if( item!=null )
		{
			pushIdx = item.GetPushBtn();
		}
		
		return pushIdx;
	}
	
	public int GetLowerPushIdx()
	{
		int pushIdx = -1;
		
		CmenuCtrl item = _childInfo[ (int)eChild.lower ].gui.GetMenuCtrl();
		if( item!=null )
		{
			pushIdx = item.GetPushBtn();
		}
		
		return pushIdx;
	}

	public void SetHistory( bool history )
	{
		_history = history;

		CfontObject font = _fontCtrl.GetFontObject( (int)eFont.nonItem );
		// The empty-list text appears only when ObjNum is 0, and its wording switches between
		// master texts 364 and 127 with the mode.
		font.Hide( ObjNum!=0 );
		if( _history )
		{
			font.SetText( Cserver.GetMasterTextText( 364 ) );
		}
		else
		{
			font.SetText( Cserver.GetMasterTextText( 127 ) );
		}

		for( int i=0 ; i<cDispNum ; ++i )
		{
			CguiPrDspItemInfo child = _childInfo[ i+m_startScrChildIdx ].gui as CguiPrDspItemInfo;
			child.SetHistory( history );
		}

		CguiPrFrmUpper upper = _childInfo[ (int)eChild.upper ].gui as CguiPrFrmUpper;
		upper.SetPresent( !history );

		CguiPrFrmLower lower = _childInfo[ (int)eChild.lower ].gui as CguiPrFrmLower;
		lower.SetHistory( history );
	}
	
	public void SetItemInfo( int index , 
	                        CguiCoIcnAll.eIconType type , 
	                        int num ,
	                        int lv ,
	                        int starNum ,
	                        string item , 
	                        string name , 
	                        string day , 
	                        string time )
	{
		// Ignored until InitSetObjectNum has allocated the array, and also ignored when index is
		// out of range.
		if( _itemInfo==null ||
		   ( (index<0) || (_itemInfo.Length<=index) ) )
		{
			return;
		}

		_itemInfo[ index ].num = num;
		_itemInfo[ index ].lv = lv;
		_itemInfo[ index ].starNum = starNum;
		_itemInfo[ index ].item = item;
		_itemInfo[ index ].name = name;
		_itemInfo[ index ].day = day;
		_itemInfo[ index ].time = time;
		_itemInfo[ index ].type = type;

		// Raises the setting bit rather than the info bit, so Run handles this change through
		// UpdateSetInfo.
		_updateFlg |= (int)eUpdateFlg.setting;
	}

	public void SetItemSprite( int index , long masterId , Sprite spr )
	{
		if( _itemInfo==null ||
		   ( (index<0) || (_itemInfo.Length<=index) ) )
		{
			return;
		}

		// Nothing changes when the same sprite arrives again; masterId is then left as it was,
		// even if the new one differs.
		if( _itemInfo[ index ].icon != spr )
		{
			_itemInfo[ index ].masterId = masterId;
			_itemInfo[ index ].icon = spr;
			_updateFlg |= (int)eUpdateFlg.info;
		}
	}

	public void SetSubSprite( int index , Sprite sub )
	{
		if( _itemInfo==null ||
		   ( (index<0) || (_itemInfo.Length<=index) ) )
		{
			return;
		}

		if( _itemInfo[ index ].subIcon != sub )
		{
			_itemInfo[ index ].subIcon = sub;
			_updateFlg |= (int)eUpdateFlg.info;
		}
	}
	
	public void SetRuiIcon( int index , Sprite[] ruiIcon )
	{
		if( _itemInfo==null ||
		   ( (index<0) || (_itemInfo.Length<=index) ) )
		{
			return;
		}

		if( _itemInfo[ index ].ruiIcon != ruiIcon )
		{
			_itemInfo[ index ].ruiIcon = ruiIcon;
			_updateFlg |= (int)eUpdateFlg.info;
		}
	}

	public void SetSelectTab( int idx )
	{
		CguiPrFrmUpper upper = _childInfo[ (int)eChild.upper ].gui as CguiPrFrmUpper;
		upper.SetSelectIdx( idx );
	}

	public void SetUpdateIcon( int idx , bool enable )
	{
		CguiPrFrmUpper upper = _childInfo[ (int)eChild.upper ].gui as CguiPrFrmUpper;
		
		upper.SetUpdateIcon( idx , enable );
	}

	public void SetPageIdx( int now , int max )
	{
		CguiPrFrmLower lower = _childInfo[ (int)eChild.lower ].gui as CguiPrFrmLower;
		
		lower.SetPageIdx( now , max );
	}

	public void SetBarLength( int length )
	{
		CguiScrollBarBase scroll = _childInfo[ (int)eChild.scrbar ].gui as CguiScrollBarBase;
		scroll.SetScrollBarSize( length );
	}

	public override void InitSetObjectNum( int num )
	{
		base.InitSetObjectNum( num );

		// After base.InitSetObjectNum, a fresh array replaces all earlier entries and the scroll
		// returns to the top.
		CreateArray( num );

		Offset = 0;
	}

	protected void CreateArray( int num )
	{
		_itemInfo = new sItemInfo[ num ];

		CfontObject font = _fontCtrl.GetFontObject( (int)eFont.nonItem );
		// As in SetHistory and Open, the empty-list text is shown only when there are no items.
		font.Hide( ObjNum!=0 );

		_updateFlg |= (int)eUpdateFlg.setting;
	}

	protected override void UpdateMenuIdx()
	{
		int i;

		int btnIdx = GetOfsBtnIdx( Offset );
		
		if( ObjNum==0 )
		{
		}
		else
		{
			for( i=0 ; i<cDispNum ; ++i )
			{
				// idx is the data index for slot i. Negative values are skipped and the loop stops
				// at ObjNum, so with 8 items and first index 4, slots 0 to 3 show items 4 to 7 and
				// slots 4 and 5 are left unchanged.
				int idx = btnIdx+i;
				if( idx<0 )
				{
					continue;
				}
				
				if( ObjNum<=idx )
				{
					break;
				}
				
				CguiPrDspItemInfo child = _childInfo[ i+m_startScrChildIdx ].gui as CguiPrDspItemInfo;
				
				child.SetPresentStr( _itemInfo[ idx ].item , 
				                    _itemInfo[ idx ].name , 
				                    _itemInfo[ idx ].day , 
				                    _itemInfo[ idx ].time );
				
				child.SetItemType( _itemInfo[ idx ].type );
				child.SetItem( _itemInfo[ idx ].masterId , _itemInfo[ idx ].icon );
				child.SetSubIcon( _itemInfo[ idx ].subIcon );
				child.SetItemNum( _itemInfo[ idx ].num );
				child.SetItemLv( _itemInfo[ idx ].lv );
				child.SetItemStarNum( _itemInfo[ idx ].starNum );
				child.SetRuiIcon( _itemInfo[ idx ].ruiIcon );
			}
		}
	}

	protected override void UpdateChildColor( int childIdx , Vector3 ofsVec )
	{
		//上下端の項目は、フェードして消えるように見せる

		int i = childIdx-m_startScrChildIdx;
		// With one column and six rows, dispNum is 6 and topIdx is 1, so only slot 0 fades here.
		// ofsY is the offset from the start position measured in row heights, e.g. an offset of 65
		// gives 0.5, and slot 0 gets alpha 0.5.
		int dispNum = m_dispObjColumn*m_dispObjRow;
		int topIdx = m_dispObjColumn;
		int endIdx = dispNum;
	
		float ofsY = (ofsVec.y-m_initObjPos.y)/m_objSize.y;
		float alpha = 1.0f;
		if( i<topIdx )
		{
			alpha = 1.0f-ofsY;
			_childInfo[ i+m_startScrChildIdx ].gui.SetMasterColor( new Color( 1.0f , 1.0f , 1.0f , alpha ) );
		}
		else if( endIdx<=i )
		{
			alpha = ofsY;
			_childInfo[ i+m_startScrChildIdx ].gui.SetMasterColor( new Color( 1.0f , 1.0f , 1.0f , alpha ) );
		}
	}

	protected override void UpdateChildDisp( int childIdx , bool isDisp )
	{ 
		base.UpdateChildDisp( childIdx , isDisp );
		
		if( isDisp )
		{
			// Rows that become visible are opened immediately, with no transition time.
			_childInfo[ childIdx ].gui.Open(0.0f);
		}
	}

	public override void Open( float time = 0.0f )
	{
		base.Open( time );

		SetupWindowScale( cDispNum );

		CfontObject font = _fontCtrl.GetFontObject( (int)eFont.nonItem );
		font.Hide( ObjNum!=0 );
	}

	private void SetupWindowScale( int num )
	{
		
		Vector3 winScale = Vector3.zero;

		int btnNum = num;
		if( btnNum>cDispNum )
		{
			btnNum = cDispNum;
		}
		// btnNum is capped at cDispNum. For 6 rows the bar length is 780 and winScale.y is
		// (6-1)*130/2+10 = 335; the info layer goes to 325, and the upper and lower frames go to
		// +335 and -335.
		SetBarLength( btnNum*(int)cInfoY );
		winScale.y = ((float)btnNum-1.0f)*cInfoY/2.0f+10.0f;
		winScale.y -= 10.0f;
		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.info ) , winScale );
		winScale.y += 10.0f;	
		_childInfo[ (int)eChild.upper ].gui.SetPositionXY( winScale );
		_childInfo[ (int)eChild.lower ].gui.SetPositionXY( -winScale );
		
		float scale = 0.0f;
		Vector3 scaleVec = Vector3.one;
		
		// Each background layer is stretched vertically so that its scaled sprite height grows by
		// twice winScale.y. With sprite height h, the centre factor is (3.03h+670)/3.03h, e.g.
		// h=100 gives about 3.21; the side layers use 2.23 instead and share one scale vector.
		scale = _ae.GetLayer( ConvLayerIdx( (int)eLayer.c ) ).GetSpriteSize().y*cCenterScale;
		scale = (scale+winScale.y*2.0f)/scale;
		scaleVec.y = scale;
		_ae.SetLayerScale( ConvLayerIdx( (int)eLayer.c ) , scaleVec );
		
		scale = _ae.GetLayer( ConvLayerIdx( (int)eLayer.l ) ).GetSpriteSize().y*cSideScale;
		scale = (scale+winScale.y*2.0f)/scale;
		scaleVec.y = scale;
		_ae.SetLayerScale( ConvLayerIdx( (int)eLayer.l ) , scaleVec );
		_ae.SetLayerScale( ConvLayerIdx( (int)eLayer.r ) , scaleVec );
	}

	protected override void Init()
	{
		List<CguiObject.sChild> childInfo = new List<CguiObject.sChild>();
		// Children 0 to 2 are kept and child 3 is repeated cDispNum times, giving nine entries
		// with the rows at 3 to 8. This runs before base.Init, so base.Init already sees the nine
		// entries.
		childInfo.Add( _childInfo[ 0 ] );
		childInfo.Add( _childInfo[ 1 ] );
		childInfo.Add( _childInfo[ 2 ] );
		for( int i=0; i<cDispNum ; ++i )
		{
			childInfo.Add( _childInfo[ 3 ] );
		}
		SetChildInfoArray( childInfo.ToArray() ); 

		base.Init();

		m_objScrType = CguiScrollBase.eScrollType.vertical;
		m_dispObjColumn = 1;
		m_dispObjRow = cDispNum;
		m_startScrChildIdx = (int)eChild.item;
		m_endScrChildIdx = m_startScrChildIdx+cDispNum-1;
		m_duplicateChild = true;
		m_objSize = new Vector2( 512.0f , cInfoY );
		m_scrStartDragOfsX = 10;
		m_scrStartDragOfsY = 10;
		m_startSetBtn = 0;

		SetScrollBar( _childInfo[ (int)eChild.scrbar ].gui );
	}

	protected override void Begin()
	{
		base.Begin();

		CguiScrollBarBase scroll = _childInfo[ (int)eChild.scrbar ].gui as CguiScrollBarBase;
		scroll.SetScrollType( false );

		CfontObject font = _fontCtrl.GetFontObject( (int)eFont.nonItem );
		font.SetText( Cserver.GetMasterTextText( 127 ) );
		font.SetFontSize( 20.0f );
		font.SetAnchor( eFontAnchor.mc );
		font.SetColor( new Color( 0.33f , 0.33f , 0.33f , 1.0f ) );
	}

	protected override void Run()
	{
		base.Run();
		
		// The setting bit is handled before the info bit, and each bit is cleared before its
		// handler runs.
		if( (_updateFlg&(int)eUpdateFlg.setting)!=0 )
		{
			_updateFlg &= ~((int)eUpdateFlg.setting);
			
			UpdateSetInfo();
		}
		
		if( (_updateFlg&(int)eUpdateFlg.info)!=0 )
		{
			_updateFlg &= ~((int)eUpdateFlg.info);
			
			UpdateMenuIdx();
		}
	}
}
