/*
 * Builds a vertical scrolling list of text buttons from one template child. Init duplicates that
 * child so the list holds cBTN_MAX button entries before the scroll base initializes. Begin
 * registers every entry as a menu button, and Run disables all buttons while a scroll is in
 * progress. Callers set the item count, text and offset, and poll GetUpdataFlag to learn that the
 * base asked for a menu refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using prironor.ui;

//--------------------------------------------------------
//  削除スクロールバー
//--------------------------------------------------------
public class CguiInpScrManage : CguiScrollBase
{	
	public enum eBtn {		// 名前変更
		txtBtn,		// 名前変更のボタン
		num,
	};
	
	private enum  eChild {	
		txtBtn,		// 名前あんてい
		num,		
	};

	private const int cBTN_MAX = 8;

	private bool _updataFlg = false;
	private bool _prevScroll = false;
	protected override void Init(){
		//次へのボタン分プラス
		List<sChild> list = new List<sChild>();
		for( int i = 0 ; i < _childInfo.Length ; i++ ){
			list.Add( _childInfo[i] );
		}

		// Inserting the first child seven times at index 1 yields eight copies at entries 0 to 7,
		// followed by any other original children. This must come before base.Init so the base
		// sees the enlarged array.
		for( int i = 0 ; i < (cBTN_MAX - 1) ; ++i ){
			list.Insert( 1 , _childInfo[(int)eChild.txtBtn] );
		}		
		SetChildInfoArray( list.ToArray() );

		base.Init();
		
		{
			m_objScrType = CguiScrollBase.eScrollType.vertical;
			m_dispObjRow = 6;
			m_dispObjColumn = 1;
			m_objSize = new Vector2( 160, 38 );
			
			//スクロールしなくても複製してみよう
			m_duplicateChild = true;
			m_scrStartDragOfsX = 20;
			m_scrStartDragOfsY = 20;

			SetScrollOfs( 0.0f );	
		}		
		
	}
	protected override void Begin(){
		base.Begin();
		_menuCtrl.InitSetBtnNum( _childInfo.Length );
		
		for( int i = 0 ; i < _childInfo.Length ; ++i ){
			_menuCtrl.SetBtnInfo( i , _childInfo[i].gui.GetButtonCtrl() , i);
		}
	}
	
		
	protected override void Run(){
		base.Run();
		
		bool now = IsScroll();
		// Buttons are toggled only when the scroll state changes, not every frame.
		if( _prevScroll != now ){
			_prevScroll = now;
			_menuCtrl.SetBtnEnableAll( !now );
		}
	}
	
	protected override void UpdateMenuIdx(){
		_updataFlg = true;
	}
	
	public int GetScrIdx(){
		int ret = GetOfsBtnIdx(Offset);
		return ret;
	}
	
	public void SetPad(CbuttonCtrl pad){
		SetScrollPad(pad );
	}
	
	public int GetPushBtn(){ return _menuCtrl.GetPushBtn();}

	//---------------------------------------------------
	// ボタンのビューに表示できる最大数
	//---------------------------------------------------
	public int GetViewMax(){
		return cBTN_MAX;
	}

	/// <summary>
	/// One-shot read: returns whether UpdateMenuIdx ran since the last call, and clears the flag.
	/// </summary>
	public bool GetUpdataFlag() { 
		bool ret = _updataFlg;
		_updataFlg = false;
		return ret;	
	}
	
	//---------------------------------------------------
	// 名前設置
	//---------------------------------------------------
	public void SetTextAnchor( eFontAnchor anchor){
		
		for( int i = 0 ; i < _childInfo.Length ; i++ ){
			CguiInpBirthTxt gui = _childInfo[i].gui as CguiInpBirthTxt;
			gui.SetAnchor(anchor);
		}
	}

	public void SetText( int idx , string txt){		
		CguiInpBirthTxt gui = _childInfo[idx].gui as CguiInpBirthTxt;
		gui.SetText(txt);
	}
	
	public void SetGeometry( bool enable )
	{
		for( int i = 0 ; i < _childInfo.Length ; i++ ){
			CguiInpBirthTxt gui = _childInfo[i].gui as CguiInpBirthTxt;
			gui.SetGeometry( enable );
		}
	}

	public void SetScrItemNum( int num ){
		InitSetObjectNum( num );
		
		for( int i = 0 ; i < _childInfo.Length ; ++i ){
			// Entries at index num and beyond stay in the list but have their buttons disabled;
			// for num 3, only entries 0 to 2 are enabled.
			if( i < num ){		
				_childInfo[i].gui.GetButtonCtrl().SetBtnEnable( true );
			}else{
				_childInfo[i].gui.GetButtonCtrl().SetBtnEnable( false );
			}
		}	

	}
	
	public void SetScrOfs( int idx ){
		Offset = GetHeightToIndexInfo( idx );
	}

}
