/*
 * Birth date entry panel with year, month and day boxes that each open into a scroll list, plus
 * skip, back and ok buttons. PullOpen opens one box at a time, growing its board and filling its
 * list, and disables the menu buttons. PullClose shrinks the box back to one line showing the
 * picked text and turns the buttons back on. _state records which box is open, and the
 * state-dependent getters route to that box's scroller. SetType picks the button layout, which
 * Open applies.
 */
using UnityEngine;
using UnityEngine.UI;

public class CguiInpMnBirth : CguiAe {
	//------------------------------------
	public enum eBirth {
		year = 0,
		month,
		day,
	}

	public enum eBtnID {
		skip = 0,
		back,
		ok,
		num,
	}

	public enum eType {
		input_player = 0,
		profile,
	}
	
	//------------------------------------
	private enum eChild {
		font_day = 0,
		font_month,
		font_year,
		board_day,
		board_month,
		board_year,
		btn_start,
		btn_skip = btn_start,
		btn_back,
		btn_ok,
		btn_end,

		num = btn_end,
		btnNum = btn_end - btn_start
	}

	private enum eFont {
		board_txt = 0,
		num,
	}
	
	private enum eState {
		non = -1,
		year = 0,
		month,
		day,
		num,
	}
	
	//------------------------------------
	private eState _state;
	private eType _type;
	
	private const int cITEM_MAX = 5;
	
	//------------------------------------

	public override void Open(float time = 0f) {
		base.Open( time );
		SetBtn();
	}

	/// <summary>
	/// These closed sizes must match the ones PullClose restores. The boards are redrawn when they
	/// next open, not here.
	/// </summary>
	protected override void Init() {
		base.Init();
		//大きさ調整
		CguiInpBirthBoard cgui;
		cgui = _childInfo[(int) eChild.board_year].gui as CguiInpBirthBoard;
		cgui.Width = 150;
		cgui.Height = 50;
		cgui = _childInfo[(int) eChild.board_month].gui as CguiInpBirthBoard;
		cgui.Width = 90;
		cgui.Height = 50;
		cgui = _childInfo[(int) eChild.board_day].gui as CguiInpBirthBoard;
		cgui.Width = 90;
		cgui.Height = 50;
	}

	/// <summary>
	/// Each scroller starts as a single visible line. Day is right-anchored, while month and year
	/// are centred.
	/// </summary>
	protected override void Begin() {
		base.Begin();
		_menuCtrl.InitSetBtnNum( (int) eBtnID.num );
		int i;
		for( i=0; i<(int) eBtnID.num; i++ ) {
			//ボタン設定
			int childIdx = (int) eChild.btn_start + i;
			_menuCtrl.SetBtnInfo( i, _childInfo[childIdx].gui.GetButtonCtrl() , i ); 
		}
		
		CguiGaBtnDlg btnGa;
		btnGa = _childInfo[(int) eChild.btn_ok].gui as CguiGaBtnDlg;
		btnGa.SetTextureButton( CguiGaBtnDlg.eTexture.blue );
		btnGa.SetTextureMoji( CguiGaBtnDlg.eTexture.decision );
		btnGa = _childInfo[(int) eChild.btn_back].gui as CguiGaBtnDlg;
		btnGa.SetTextureButton( CguiGaBtnDlg.eTexture.pink );
		btnGa.SetTextureMoji( CguiGaBtnDlg.eTexture.back );
		btnGa = _childInfo[(int) eChild.btn_skip].gui as CguiGaBtnDlg;
		btnGa.SetTextureButton( CguiGaBtnDlg.eTexture.green );
		btnGa.SetTextureMoji( CguiGaBtnDlg.eTexture.skip );
		
		// スクロールの設定
		CguiInpScrManage scr;
		scr = _childInfo[(int) eChild.font_day].gui as CguiInpScrManage;
		scr.SetScrItemNum( 1 );
		scr.SetTextAnchor( eFontAnchor.mr );
		scr.UpdateSetInfo();
		scr = _childInfo[(int) eChild.font_month].gui as CguiInpScrManage;
		scr.SetScrItemNum( 1 );
		scr.SetTextAnchor( eFontAnchor.mc );
		scr.UpdateSetInfo();
		scr = _childInfo[(int) eChild.font_year].gui as CguiInpScrManage;
		scr.SetScrItemNum( 1 );
		scr.SetTextAnchor( eFontAnchor.mc );
		scr.UpdateSetInfo();
		_state = eState.non;
		// テキストボードの設定
		CfontObject font;
		font = _fontCtrl.GetFontObject( (int) eFont.board_txt );
		font.SetColor( new Color32(85,85,85,255) );
		font.SetLineSpacing( 0.65f );
		font.SetFontSize( 24f );
	}
	
	//このクラスのメイン機能
	// 引き出しを開く
	public void PullOpen(eBirth birth, int num, int ofsIdx = 0) {
		if( _state == eState.non ) {
			CguiInpBirthBoard cgui = null;
			CguiInpScrManage scr = null;
			switch( birth ) {
				case eBirth.year:
					cgui = _childInfo[(int) eChild.board_year].gui as CguiInpBirthBoard;
					scr = _childInfo[(int) eChild.font_year].gui as CguiInpScrManage;
					//大きさ調整
					cgui.Width = 150;
					cgui.Height = 234;
					_state = eState.year;
					break;

				case eBirth.month:
					cgui = _childInfo[(int) eChild.board_month].gui as CguiInpBirthBoard;
					scr = _childInfo[(int) eChild.font_month].gui as CguiInpScrManage;
					//大きさ調整
					cgui.Width = 90;
					cgui.Height = 234;
					_state = eState.month;
					break;
					
				case eBirth.day:
					cgui = _childInfo[(int) eChild.board_day].gui as CguiInpBirthBoard;
					scr = _childInfo[(int) eChild.font_day].gui as CguiInpScrManage;
					//大きさ調整
					cgui.Width = 90;
					cgui.Height = 234;
					_state = eState.day;
					break;
			}
			cgui.SetBoard();
			scr.SetScrItemNum( num );
			scr.UpdateSetInfo();
			scr.SetScrOfs( ofsIdx );
			//全ボタンの操作を切る
			_menuCtrl.SetBtnEnableAll( false );
		}
	}

	public bool IsPullOpen() {
		if( _state == eState.non ) {
			return false;
		} else {
			return true;
		}
	}
	
	// 引き出しを閉じる
	public void PullClose(string text) {
		if( _state != eState.non ) {
			CguiInpScrManage scr = null;
			CguiInpBirthBoard cgui = null;
			switch( _state ) {
				case eState.year:
					cgui = _childInfo[(int) eChild.board_year].gui as CguiInpBirthBoard;
					scr = _childInfo[(int) eChild.font_year].gui as CguiInpScrManage;
					//大きさ調整
					cgui.Width = 150;
					cgui.Height = 50;
					break;
				case eState.month:
					cgui = _childInfo[(int) eChild.board_month].gui as CguiInpBirthBoard;
					scr = _childInfo[(int) eChild.font_month].gui as CguiInpScrManage;
					//大きさ調整
					cgui.Width = 90;
					cgui.Height = 50;
					break;
				case eState.day:
					cgui = _childInfo[(int) eChild.board_day].gui as CguiInpBirthBoard;
					scr = _childInfo[(int) eChild.font_day].gui as CguiInpScrManage;
					//大きさ調整
					cgui.Width = 90;
					cgui.Height = 50;
					break;
			}
			cgui.SetBoard();
			
			_state = eState.non;
			// スクロールのスライドを1にしておく
			scr.SetScrItemNum( 1 );
			scr.SetScrOfs( 0 );
			scr.UpdateSetInfo();
			scr.SetText( 0, text );
			//全ボタンの操作を許可する
			_menuCtrl.SetBtnEnableAll( true );
		}
	}
	
	// スクロールのテキストを設定
	public void SetBirthPullText(eBirth birth, int idx, string txt ) {
		CguiInpScrManage scr = null;
		switch( birth ) {
			case eBirth.year:
				scr = _childInfo[(int) eChild.font_year].gui as CguiInpScrManage;
				break;
			case eBirth.month:
				scr = _childInfo[(int) eChild.font_month].gui as CguiInpScrManage;
				break;
			case eBirth.day:
				scr = _childInfo[(int) eChild.font_day].gui as CguiInpScrManage;
				break;
		}
		scr.SetText( idx, txt );
	}

	public void SetBoardText(string txt) {
		CfontObject font = _fontCtrl.GetFontObject( (int) eFont.board_txt );
		font.SetText(txt);
	}
	
	public int GetPushBtn() {
		return _menuCtrl.GetPushBtn();
	}

	public void SetBirth(eBirth birth, int num) {
		switch( birth ) {
			case eBirth.year:
				break;
			case eBirth.month:
				break;
			case eBirth.day:
				break;
		}
	}

	/// <summary>
	/// When a box is open, this returns that scroller's pressed item. When none is open, it returns
	/// the child index of the last pressed scroller, where 0 is day, 1 is month and 2 is year, or
	/// -1 if none.
	/// </summary>
	public int GetPushScrBtn() {
		CguiInpScrManage scr = null;
		int idx = -1;
		if( _state != eState.non ) {
			switch( _state ) {
				case eState.year:
					scr = _childInfo[(int) eChild.font_year].gui as CguiInpScrManage;
					break;
				case eState.month:
					scr = _childInfo[(int) eChild.font_month].gui as CguiInpScrManage;
					break;
				case eState.day:
					scr = _childInfo[(int) eChild.font_day].gui as CguiInpScrManage;
					break;
			}
			idx = scr.GetPushBtn();
		} else {
			for( int i=0; i<(int) eChild.btnNum; i++ ) {
				scr = _childInfo[i].gui as CguiInpScrManage;
				if( scr.GetPushBtn() != -1 ) {
					idx = i;
				}
			}
		}
		return idx;
	}

	/// <summary>
	/// Returns -1 when no box is open.
	/// </summary>
	public int GetScrIdx() {
		CguiInpScrManage scr = null;
		int idx = -1;
		if( _state != eState.non ) {
			switch( _state ) {
				case eState.year:
					scr = _childInfo[(int) eChild.font_year].gui as CguiInpScrManage;
					break;
				case eState.month:
					scr = _childInfo[(int) eChild.font_month].gui as CguiInpScrManage;
					break;
				case eState.day:
					scr = _childInfo[(int) eChild.font_day].gui as CguiInpScrManage;
					break;
			}
			idx = scr.GetScrIdx();
		}
		return idx;
	}
	
	// サインパッドをスクロールに当てはめる
	public void SetScrolllPad(CbuttonCtrl[] pad) {
		int i;
		for( i=0; i<(int) eChild.btnNum; i++ ) {
			CguiInpScrManage scr;
			scr = _childInfo[i].gui as CguiInpScrManage;
			scr.SetPad( pad[(int) eChild.btnNum -1 -i ] );
		}
	}
	
	// スクロールのイベントシステムを設定
	public void SetPullEventSystem(prironor.ui.CmtUIEventSystem eventSystem) {
		for( int i=0; i<(int) eChild.btnNum; i++ ) {
			_childInfo[i].gui.SetEventSystem( eventSystem );
		}
	}

	/// <summary>
	/// With no box open, this logs a warning and reports year, so callers should check IsPullOpen
	/// first.
	/// </summary>
	public eBirth GetOpenState() {
		switch( _state ) {
			case eState.year:
				return eBirth.year;
			case eState.month:
				return eBirth.month;
			case eState.day:
				return eBirth.day;
			default:
				Debug.LogWarning( "CguiInpMnBirth.GetOpenState: stateの値が不正です" );
				return eBirth.year;
		}
	}
	
	// スクロールの更新を取得
	public bool GetScrUpdate() {
		CguiInpScrManage scr = null;
		bool flg = false;
		if( _state != eState.non ) {
			switch( _state ) {
				case eState.year:
					scr = _childInfo[(int) eChild.font_year].gui as CguiInpScrManage;
					break;
				case eState.month:
					scr = _childInfo[(int) eChild.font_month].gui as CguiInpScrManage;
					break;
				case eState.day:
					scr = _childInfo[(int) eChild.font_day].gui as CguiInpScrManage;
					break;
			}
			flg = scr.GetUpdataFlag();
		}
		return flg;
	}
	
	public void SetType(eType type) {
		_type = type;
	}
	
	/// <summary>
	/// The profile layout moves ok, back and skip to x 70, 140 and 210, then hides and disables
	/// skip. The input_player layout only shows skip again and leaves the positions alone.
	/// </summary>
	public void SetBtn() {
		switch( _type ) {
			case eType.profile:
				_childInfo[(int) eChild.btn_ok].gui.SetPosition( new Vector3( 70, 0, 0) );
				_childInfo[(int) eChild.btn_back].gui.SetPosition( new Vector3( 140, 0, 0) );
				_childInfo[(int) eChild.btn_skip].gui.SetPosition( new Vector3( 210, 0, 0) );
				_childInfo[(int) eChild.btn_skip].gui.Hide( true );
				_childInfo[(int) eChild.btn_skip].gui.GetButtonCtrl().SetBtnEnable( false );
				break;
			case eType.input_player:
				_childInfo[(int) eChild.btn_skip].gui.Hide( false );
				_childInfo[(int) eChild.btn_skip].gui.GetButtonCtrl().SetBtnEnable( true );
				break;
		}
	}
}
