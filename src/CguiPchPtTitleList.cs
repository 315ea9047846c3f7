/*
 * Vertical scrolling list of text rows built on CguiScrollBase. Init rebuilds the child table as
 * scroll bar, upper frame and lower frame, followed by 27 copies of one item entry, so the scroll
 * rows are children 3 to 29. SetTextList stores the strings and resets the object count and
 * offset. Each time UpdateMenuIdx runs, every row is rewritten from the list, starting at
 * GetScrIdx. The upper and lower frames are menus that are polled for pushed buttons, and the
 * lower frame also receives the page label.
 */
using UnityEngine;
using System.Collections.Generic;

public class CguiPchPtTitleList : CguiScrollBase
{
	//****************************************
	//	Global 

	const int cDispNum = 27;		//	画面にのせる配列の数
	const int cBtnNum = 27;			//	ボタン配置する数

	/// <summary>
	/// Row height, used for m_objSize.y, for the row spacing in SetupWindowScale and for
	/// m_ofsScrEnd.
	/// </summary>
	const float cInfoY = 30f;				//	１アイテムのXYサイズ
	const float cCenterScale = 3.03f;		//	中央のスケール
	const float cSideScale = 2.23f;			//	左右のスケール

	//	Child
	private enum eChild
	{
		scrbar , 	//	スクロールバー
		upper,		//	上限の枠
		lower,		//	下限の枠

		item,		//	表示アイテム
	}

	private enum eFont
	{
		nonItem = 0,
		num,
	}

	private enum eLayer
	{
		l,
		r,
		c,
		info,
	}

	/// <summary>
	/// Child order as authored, before Init reorders the table into the eChild order.
	/// </summary>
	private enum eOriginChild
	{
		scrbar,
		item,
		upper,
		lower,
	}

	//	更新フラグ
	private enum eUpdateFlg
	{
		info		= 1 << 0,
		setting		= 1 << 1,
	}

	int _updateFlg;
	
	//***********************************

	public CguiPchPtTitleList()
	{
		
	}

	//	インフォのクリックチェック
	public int GetItemPushIdx()
	{
		int ret = -1;

		// Walks the 27 scroll children (3 to 29). The first one whose ChangeButtonState(fix)
		// returns true is mapped to a list index by adding the scroll index: row 2 at scroll index
		// 10 gives 12. The result is -1 when no row matches.
		for( int i = 0; i< m_endScrChildIdx - m_startScrChildIdx + 1; i++)
		{
			CbuttonCtrl btn = _childInfo[ i + m_startScrChildIdx].gui.GetButtonCtrl();
			
			if( btn == null){
				continue;
			}

			if( btn.ChangeButtonState(eButtonState.fix)){
				ret = i + GetOfsBtnIdx( Offset);
				break;
			}
		}
		return ret;
	}

	public int GetTabPushIdx()
	{
		int push = -1;
		// Returns the pushed button of the upper frame's menu, or -1 when that frame has no menu
		// control.
		CmenuCtrl menu = _childInfo[(int)eChild.upper].gui.GetMenuCtrl();
		
		if (menu != null)
		{
			push = menu.GetPushBtn();
		}
		
		return push;

	}

	public int GetLowerPushIdx()
	{
		int push = -1;
		CmenuCtrl menu = _childInfo[(int)eChild.lower].gui.GetMenuCtrl();
		
		if (menu != null)
		{
			push = menu.GetPushBtn();
		}
		
		return push;
	}

	public void SetPageIdx( int now, int max)
	{
		CguiPchFrmLower ctrl = _childInfo[ (int)eChild.lower].gui as CguiPchFrmLower;
		ctrl.SetPageIdx( now, max);
	}

	public override void InitSetObjectNum( int num)
	{
		base.InitSetObjectNum( num);

		// Offset is reset after the base call, so every new object count starts from the first
		// row.
		Offset = 0;
	}

	string[] _textList;
	public void SetTextList( string[] text)
	{
		_textList = text;

		// Through the override above, this sets the object count to the list length and resets
		// Offset to 0.
		InitSetObjectNum( _textList.Length);
	}

	private void UpdateText()
	{
		for( int i = 0; i < cDispNum ; i++){
			
			// Row i shows list entry GetScrIdx()+i. For example, scroll index 5 puts entry 5 in
			// row 0 and entry 31 in the last row.
			CguiChangeSprite gui = _childInfo[ (int)eChild.item + i].gui as CguiChangeSprite;
			
			// The list is read from the scroll index. Rows outside the list are
			// cleared to an empty string rather than left with stale text.
			int idx = GetScrIdx() + i;

			if( idx > -1 && idx < _textList.Length){
				gui.SetText((int)eFont.nonItem , _textList[ idx] );
			}else{
				gui.SetText((int)eFont.nonItem , string.Empty );
			}			
		}	
	}

	protected override void UpdateMenuIdx()
	{
		// In this class this hook is the only caller of UpdateText, and _textList must be set
		// before it first runs.
		UpdateText();		
	}

	protected override void UpdateChildDisp ( int childIdx, bool isDisp )
	{
		base.UpdateChildDisp(childIdx, isDisp);
		
		if (isDisp)
		{
			// A row that becomes visible is opened again after the base display update.
			_childInfo[childIdx].gui.Open();
		}
	}

	public override void Open( float time = 0.0f)
	{
		base.Open( time);

		// Sizes the window for 20 rows, whatever the list length.
		SetupWindowScale( 20);

		_childInfo[ (int)eChild.scrbar].gui.SetPositionXY( new Vector3( 0, - 267     , 0));
	}

	private void SetupWindowScale( int num  )
	{	
		Vector3 pos = Vector3.zero;	
		
		int dispNum = num;

		// Counts above cDispNum are clamped to 27.
		if( dispNum > cDispNum)
		{
			dispNum = cDispNum;
		}

		// With 20 rows: (19*30)/2 + 10 = 295. The info layer gets 285, the upper frame goes to
		// +295 and the lower frame to -295.
		pos.y = ( ( dispNum - 1 ) * cInfoY )  / 2.0f + 10;		//	微修正

		pos.y -= 10 ;	//	微修正

		_ae.SetLayerPosition( ConvLayerIdx((int)eLayer.info), pos);

		pos.y += 10;		//	微修正

		_childInfo[ (int)eChild.upper].gui.SetPositionXY( pos);
		_childInfo[ (int)eChild.lower].gui.SetPositionXY( -pos);
		
		float centerYSize = 0.0f;
		
		Vector3 scale = Vector3.one;
		
		// Each column layer is stretched so that its scaled height grows by the 2*y gap between
		// the frames: scale.y = (h + 2y) / h, where h is the sprite height times the base scale.
		// For example, h=100 and y=295 give a scale of 6.9.
		centerYSize = _ae.GetLayer( ConvLayerIdx((int)eLayer.c) ).GetSpriteSize().y * cCenterScale;
		
		centerYSize = ( centerYSize + pos.y * 2.0f) / centerYSize;
		
		scale.y = centerYSize;
		
		_ae.SetLayerScale( ConvLayerIdx((int)eLayer.c), scale);
		
		// The l and r layers share one scale computed with cSideScale.
		centerYSize = _ae.GetLayer( ConvLayerIdx((int)eLayer.l) ).GetSpriteSize().y * cSideScale;
		
		centerYSize = ( centerYSize + pos.y * 2.0f) / centerYSize;
		
		scale.y = centerYSize;
		
		_ae.SetLayerScale( ConvLayerIdx((int)eLayer.l), scale);
		_ae.SetLayerScale( ConvLayerIdx((int)eLayer.r), scale);

	}
	
	protected override void Init()
	{
		List<sChild> newTable = new List<sChild>();
		
		// The frames come before the rows in the new table, and every row reuses the same item
		// entry from the authored table.
		newTable.Add( _childInfo[ (int)eOriginChild.scrbar]);
		newTable.Add( _childInfo[ (int)eOriginChild.upper]);
		newTable.Add( _childInfo[ (int)eOriginChild.lower]);
		
		SetChildPosZ(1, -40.0f);
		
		for (int i = 0; i < cDispNum ; i++)
		{
			newTable.Add( _childInfo[ (int)eOriginChild.item]);			
		}
		
		// The table is replaced before base.Init runs, so base.Init sees the 30-entry table.
		SetChildInfoArray( newTable.ToArray());	
		
		base.Init();
		
		m_objScrType     = eScrollType.vertical;
		
		m_dispObjColumn  = 1;
		m_dispObjRow     = 25;
		
		// These bounds match eChild.item (3) and the 27 row copies that follow it (3 + 27 - 1 =
		// 29).
		m_startScrChildIdx = 3;
		m_endScrChildIdx   = 29;

		m_duplicateChild = true;
		
		m_objSize		 = new Vector2( 512, cInfoY );
		m_initObjPos     = new Vector3( -255 , 370 , 0.0f );
		
		m_scrStartDragOfsX = 10;
		m_scrStartDragOfsY = 10;
		
		m_startSetBtn = ( int )eOriginChild.item;

		m_ofsScrEnd	  = cInfoY;

		SetScrollBar( _childInfo[ (int)eOriginChild.scrbar].gui);
		
	}

	protected override void Begin()
	{
		base.Begin();

		CguiScrollBarBase scrBar = _childInfo[ (int)eChild.scrbar].gui as CguiScrollBarBase;

		scrBar.SetScrollBarSize( 700);			//	バー生成サイズ
		scrBar.SetScrollType( false);			//	右ボタン 強制変更

		int i;
		for (i = 0 ; i < cDispNum ; i++)
		{
			// Every row gets the same left-middle anchor, size 22 and grey text.
			CguiChangeSprite itemObj = _childInfo[ (int)eChild.item + i].gui as CguiChangeSprite;
			CfontObject fontObj = itemObj.GetFontObject( (int)eFont.nonItem);
			fontObj.SetAnchor( eFontAnchor.ml	);
			fontObj.SetFontSize( 22f);
			fontObj.SetColor( new Color32( 85, 85, 85, 255));		//	文字色修正
		}				
	}

	protected override void Run()
	{
		base.Run();
	}


	
	public int GetScrIdx()
	{
		// Turns the scroll Offset into the first visible list index. GetItemPushIdx and UpdateText
		// base their row numbers on the same conversion.
		return GetOfsBtnIdx( Offset);
	}

}
