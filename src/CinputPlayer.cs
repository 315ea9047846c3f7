/*
 * Walks the player through entering a name, picking a birth date from scrolling pull-down lists
 * and confirming on a document screen. It then sends the data to the server, reads it back and
 * shows a stamp before ending into the next flow. Run drives a two-level state machine: _state
 * picks the screen and _wait picks the step within it. _time counts seconds since SetState or an
 * explicit reset, which gates the 0.3 s and 1.5 s pauses. Begin calls Setting, which caches the
 * three menu GUIs, wires the input tables and resets the inputs. LateRun relabels an open
 * pull-down while it scrolls.
 */
using System;
using UnityEngine;
using elrinex.entity;
public class CinputPlayer : CflowBase
{
	enum eState
	{
		/// <summary>
		/// non is the state from Init until Setting enters name; Run matches no case for it.
		/// </summary>
		non=-1,
		name,
		birth,
		doc,
		connect,
		stamp,
		end,
	}

	enum eGui
	{
		name,
		birth,
		doc,
		stamp,
		bg,
		num
	}

	enum eInput
	{
		main,
		scroll,
	};

	enum eStateType
	{
		main,
	}

	enum eDlgID
	{
		notName,
		connect_playerSet,
		connect_playerGet,
		errorBirth,
		end
	}

	/// <summary>
	/// Defaults for the birth pull-downs, also restored by the birth screen's reset button.
	/// </summary>
	const ushort	cINIT_YEAR		=	1995;
	const byte		cINIT_MONTH		=		1;
	const byte		cINIT_DAY		=		1;
	/// <summary>
	/// The year list holds this many years ending at the current year: with _nowYear 2024 it runs
	/// from 2024-101+1 = 1924 to 2024.
	/// </summary>
	const int		cYEAR_NUM		=		101;
	const int		cMONTH_NUM		=		12;
	enum eConnect
	{
		non	=	-1,
		playerSet,
		playerGet,
	}
	/// <summary>
	/// SetState resets _wait to 0, so each screen's first branch does its one-time setup on the
	/// next Run.
	/// </summary>
	eState	_state;
	byte	_wait;
	float	_time;

	eFlowList		_nextFlow;

	/// <summary>
	/// Which server round the connect screen is on; EndConnect moves it from playerSet to
	/// playerGet.
	/// </summary>
	eConnect		_connectState;

	CguiInpMnName	_menuName;
	CguiInpMnBirth	_menuBirth;
	CguiInpMnDoc	_menuDoc;

	string	_name;
	ushort	_year;
	byte	_month;
	byte	_day;

	/// <summary>
	/// Anchors the year list and the row-to-year mapping for the whole flow.
	/// </summary>
	int		_nowYear;

	/// <summary>
	/// When true, Run adds zero to _time, so every timed wait stalls.
	/// </summary>
	bool	_pause;

	/// <summary>
	/// Index 0 drives the menus, the birth pull-down and the touch stopper; index 1 drives only the
	/// scroll pads.
	/// </summary>
	[SerializeField] prironor.ui.CmtUIEventSystem[]	_inputTable;
	[SerializeField] CbuttonCtrl[]				_scrPad;
	/// <summary>
	/// Shown only while a birth pull-down is open, and hidden again when a row is picked.
	/// </summary>
	[SerializeField] CbuttonCtrl				_touchStopper;


	/// <summary>
	/// Resetting _time here makes each screen's timed waits count from entry.
	/// </summary>
	void SetState( eState state )
	{
		_state=state;
		_wait = 0;
		_time = 0f;
	}

	/**	名前、生年月日入力処理
	 */
	void Setting()
	{
		//	メニュー回り初期設定
		_menuName	= _stateMgr[ (int)eStateType.main ].GetGui((int)eGui.name).GetChildInfo(0).gui as CguiInpMnName;
		_menuBirth	= _stateMgr[ (int)eStateType.main ].GetGui((int)eGui.birth).GetChildInfo(0).gui as CguiInpMnBirth;
		_menuDoc	= _stateMgr[ (int)eStateType.main ].GetGui((int)eGui.doc).GetChildInfo(0).gui as CguiInpMnDoc;

		// All three menu GUIs share _inputTable[0] as their event system.
		_stateMgr[ (int)eStateType.main ].SetGuiInput(0,_inputTable[0]);
		_stateMgr[ (int)eStateType.main ].GetGui((int)eGui.name).GetChildInfo(0).gui.SetEventSystem(_inputTable[0]);
		_stateMgr[ (int)eStateType.main ].GetGui((int)eGui.birth).GetChildInfo(0).gui.SetEventSystem(_inputTable[0]);
		_stateMgr[ (int)eStateType.main ].GetGui((int)eGui.doc).GetChildInfo(0).gui.SetEventSystem(_inputTable[0]);

		_menuBirth.SetPullEventSystem(_inputTable[0]);
		SetMainMenuInput(_inputTable[0]);

		_touchStopper.SetEventSystem(_inputTable[0]);
		_touchStopper.gameObject.SetActive(false);

		SetScrollInput(_inputTable[1]);
		for ( int i=0; i<_scrPad.Length; i++ )
		{
			// Pads keep their hold state when the touch slides outside them.
			_scrPad[i].SetHoldOutSide(true);
			_scrPad[i].SetEventSystem(_inputTable[1]);
		}
		_menuBirth.SetScrolllPad(_scrPad);
		_menuBirth.SetType(CguiInpMnBirth.eType.input_player);

		CguiDlDispFull bg = _stateMgr[(int)eStateType.main].GetGui((int)eGui.bg) as CguiDlDispFull;
		bg.SetBG(true);
		
		// 初期化
		_name = string.Empty;
		_year = cINIT_YEAR;
		_month = cINIT_MONTH;
		_day = cINIT_DAY;
		// Taken once from the local clock, so the year range is fixed for this flow.
		_nowYear = System.DateTime.Now.Year;
		_connectState = eConnect.non;
		// EndProc in the end state hands over to this flow.
		_nextFlow = eFlowList.download;

		FadeIn( 0.25f );
		_stateMgr[ (int)eStateType.main ].SetDraw((int)eGui.bg,true,0f,false);
		
		SetState(eState.name);
	}

	protected override void Init()
	{
		// Term detaches the same key, so the two must stay paired.
		_flowMgr.AttachFlow(eFlowList.title,this);

		_state = eState.non;
		_time = 0f;
		_wait = 0;

		_pause = false;
	}
	protected override void Term()
	{
		_flowMgr.DetachFlow( eFlowList.title, false );
	}


	// セットアップ前処理
	protected override void Begin()
	{
		Setting();
	}

	// メイン更新
	protected override void Run()
	{
		float fDeltaTime = Ctime.GetUpdate();

		if ( _pause )
		{
			fDeltaTime = 0f;
		}

		// In every case, a _wait value with no branch does nothing, and the screen holds until
		// another step changes it.
		switch( _state )
		{
		case eState.name:
		{
			if ( _wait == 0 )
			{
				_menuName.SetBoard(Cserver.GetMasterTextText(28));
				_menuName.SetName(_name);
				
				_stateMgr[(int)eStateType.main].SetState((int)eGui.name,false);

				_wait = 1;
				_menuName.GetMenuCtrl().SetBtnEnableAll(true);
			}
			else if ( _wait == 1 )
			{
				// Button 1 is next and button 0 opens the keyboard; any other value leaves _wait
				// at 1, so polling continues next frame.
				int sel = _menuName.GetPushBtn();

				switch( sel )
				{
				case 1:	//	次
					// An empty name shows the notName dialog instead of advancing; buttons are
					// disabled either way and re-enabled when the dialog closes.
					if(!string.IsNullOrEmpty(_name))
					{
						_wait = 3;
						_time = 0f;
					}
					else
					{
						_wait = 4 ;
						DialogSetting(eDlgID.notName);
						StartDialog();
					}
					_menuName.GetMenuCtrl().SetBtnEnableAll(false);

					break;
				case 0:	//	名前入力
					_wait=2;
					Ckeyboard.Instance.Open(_name);
					_menuName.GetMenuCtrl().SetBtnEnableAll(false);

					break;
				}
			}
			else if( _wait == 2 )
			{
				// Cancelling the keyboard keeps the previous name.
				if ( Ckeyboard.Instance.IsEnd() )
				{
					if ( !Ckeyboard.Instance.IsCancel() )
					{
						_name = Ckeyboard.Instance.InputText;

						// Input is cut to its first 10 characters, so a 12-character entry keeps
						// 10.
						if( _name.Length>10)	//	10文字制限
						{
							_name= _name.Substring(0,10);
						}

						_menuName.SetName(_name);

					}

					_menuName.GetMenuCtrl().SetBtnEnableAll(true);
					_wait=1;
				}
			}
			else if ( _wait == 3 )
			{
				if (_time > 0.3f)
				{
					SetState(eState.birth);
				}
			}
			else if ( _wait == 4 )
			{
				// Any dialog button returns to the name menu.
				int sel = GetDlgPushBtn(GetDispDialogIdx());
				if( sel != -1 )
				{
					_wait = 1;
					_menuName.GetMenuCtrl().SetBtnEnableAll(true);
				}
				break;

			}
			break;
		}
		case eState.birth:
		{
			if ( _wait == 0 )
			{
				//	あらかじめプルドロの情報をリフレッシュしておく
				_menuBirth.SetBoardText(Cserver.GetMasterTextText(29));
				_stateMgr[(int)eStateType.main].SetState((int)eGui.birth,false);
				// Row 0 of each closed pull-down shows the current value.
				_menuBirth.SetBirthPullText(CguiInpMnBirth.eBirth.year, 0, _year.ToString());
				_menuBirth.SetBirthPullText(CguiInpMnBirth.eBirth.month, 0, _month.ToString());
				_menuBirth.SetBirthPullText(CguiInpMnBirth.eBirth.day, 0, _day.ToString());

				_wait = 1;
				_menuBirth.GetMenuCtrl().SetBtnEnableAll(true);
			}
			else if ( _wait == 1 )
			{
				// Scroll buttons map as 0 day, 1 month, 2 year; they only open a list when none is
				// open.
				int sel = _menuBirth.GetPushScrBtn();
				if ( sel != -1 )
				{
					// プルドロが開いていない場合
					if ( !_menuBirth.IsPullOpen() )
					{
						int idx=-1;
						if ( sel == 0 )
						{
							//	ソート対象indexに変換
							idx = GetIdx( CguiInpMnBirth.eBirth.day, _day );	
							// The row count follows the current year and month, so February 2000
							// opens 29 rows.
							_menuBirth.PullOpen( CguiInpMnBirth.eBirth.day, GetDayCount(_year,_month), idx );
							
						}
						else if ( sel == 1 )
						{
							//	ソート対象indexに変換
							idx = GetIdx( CguiInpMnBirth.eBirth.month, _month );	
							_menuBirth.PullOpen( CguiInpMnBirth.eBirth.month, cMONTH_NUM, idx );
						}
						else if ( sel == 2 )
						{
							//	ソート対象indexに変換
							idx = GetIdx( CguiInpMnBirth.eBirth.year, _year );	
							// GetIdx turns the value into a row: 1995 with _nowYear 2024 gives
							// 1995-1924 = 71.
							_menuBirth.PullOpen( CguiInpMnBirth.eBirth.year, cYEAR_NUM, idx );
						}

						// Labels are filled at once, not waiting for LateRun's scroll update.
						UpDateScrText( _menuBirth.GetOpenState(), _menuBirth.GetScrIdx() );

						// タッチフィールド有効に
						_wait=2;
						_touchStopper.gameObject.SetActive(true);

					}
				}else{
					//	各種入力受付け
					sel = _menuBirth.GetPushBtn();

					switch( sel )
					{
					case 2:	//	次
						{
							// The day is always valid for the month here, because year and month
							// picks reset an invalid day to 1.
							DateTime birth = new DateTime( _year, _month, _day );
							DateTime now = DateTime.Now;

							if( birth.CompareTo( now ) <= 0 )
							{
								_wait=4;
								_time = 0f;
								_menuBirth.GetMenuCtrl().SetBtnEnableAll(false);
							}
							else
							{
								_wait = 5 ;
								DialogSetting(eDlgID.errorBirth);
								StartDialog();
							}

						}
						break;
					case 1:	//	戻る
						_wait=3;
						_time = 0f;
						_menuBirth.GetMenuCtrl().SetBtnEnableAll(false);
						break;
					case 0:	//	初期化
						// Returning to step 0 redraws the labels with the defaults and re-enables
						// the buttons.
						_wait=0;
						_time = 0f;
						
						_year	= cINIT_YEAR;
						_month	= cINIT_MONTH;
						_day	= cINIT_DAY;
						_menuBirth.GetMenuCtrl().SetBtnEnableAll(false);
						
						break;
					}

					// Escape acts as back only on a frame with no button press.
					if( sel == -1 && Input.GetKeyDown(KeyCode.Escape) )
					{
						_wait=3;
						_time = 0f;
						_menuBirth.GetMenuCtrl().SetBtnEnableAll(false);
					}
				}

			}
			else if ( _wait == 2 )
			{	
				int sel = _menuBirth.GetPushScrBtn();
				
				if ( sel != -1 )
				{
					switch( _menuBirth.GetOpenState() )
					{
					case	CguiInpMnBirth.eBirth.year:
						// A row's value is its position plus the scroll offset: year list, row 3,
						// offset 70, _nowYear 2024 gives 3+70+1924 = 1997.
						_year = (ushort)(sel + _menuBirth.GetScrIdx() + (_nowYear-cYEAR_NUM+1));
						// 日付入力とのチェック
						if( !CheckBirth( _year, _month, _day ) )
						{
							_day = cINIT_DAY;
							_menuBirth.SetBirthPullText(CguiInpMnBirth.eBirth.day, 0, _day.ToString());
						}
						_menuBirth.PullClose(_year.ToString());
						break;
					case	CguiInpMnBirth.eBirth.month:
						_month = (byte)(sel + _menuBirth.GetScrIdx()+1);
						// 日付入力とのチェック
						if( !CheckBirth( _year, _month, _day ) )
						{
							_day = cINIT_DAY;
							_menuBirth.SetBirthPullText(CguiInpMnBirth.eBirth.day, 0, _day.ToString());
						}
						_menuBirth.PullClose(_month.ToString());
						break;
					case	CguiInpMnBirth.eBirth.day:
						// Day and month rows start at 1, so row 0 at offset 0 is 1.
						_day = (byte)(sel + _menuBirth.GetScrIdx()+1);
						_menuBirth.PullClose(_day.ToString());
						break;
					}
					_wait=1;
					//	タッチフィールド無効に
					_touchStopper.gameObject.SetActive(false);
				}
			}
			else if ( _wait == 3 )
			{
				if (_time > 0.3f)
				{
					SetState(eState.name);
				}
			}
			else if ( _wait == 4 )
			{
				if (_time > 0.3f)
				{
					SetState(eState.doc);
				}
			}
			else if ( _wait == 5 )
			{
				// The buttons stayed enabled while this dialog was shown, so returning to step 1
				// is enough.
				int sel = GetDlgPushBtn(GetDispDialogIdx());
				if( sel != -1 )
				{
					_wait = 1;
				}
			}
			break;
		}
		case eState.doc:
		{
			if( _wait == 0 )
			{
				_menuDoc.SetLicense(Cserver.GetMasterTextText(30));
				_menuDoc.SetDate(_name, _year, _month, _day );

				_stateMgr[(int)eStateType.main].SetState((int)eGui.doc,false);
				
				_wait = 1;
				_menuDoc.GetMenuCtrl().SetBtnEnableAll(true);
			}
			else if( _wait == 1 )
			{
				// Button 1 accepts and button 0 goes back to the name screen after 0.3 s, as does
				// Escape.
				int sel = _menuDoc.GetPushBtn();

				switch( sel )
				{
				case 1:
					_menuDoc.GetMenuCtrl().SetBtnEnableAll(false);
					
					_wait = 2;
					_time = 0f;
					break;
				case 0:
					_wait = 3;
					_time = 0f;
					break;
				}
				
				if( Input.GetKeyDown(KeyCode.Escape) )
				{
					_wait = 3;
					_time = 0f;
				}
			}
			else if( _wait == 2 )
			{
				_menuDoc.SetBtnHide(true);

				SetState(eState.connect);
				// Set after SetState, so the connect screen begins with the send round.
				_connectState = eConnect.playerSet;
			}
			else if( _wait == 3 && _time > 0.3f )
			{
				SetState(eState.name);
			}
			
			break;
		}
		case eState.connect:
		{
			if( _wait == 0 )
			{
				// Waits until any earlier dialog is finished before showing the message for the
				// current round.
				if( IsEndDialog() )
				{
					switch( _connectState )
					{
					case eConnect.playerSet :
						DialogSetting(eDlgID.connect_playerSet);
						break;
					case eConnect.playerGet :
						DialogSetting(eDlgID.connect_playerGet);
						break;
					}
					
					StartDialog();
					_wait = 1;
				}
			}
			else if ( _wait == 1 )
			{
				// ダイアログが動いてなかったら
				if( GetDialogGuiState() == eGuiState.idle )
				{
					switch( _connectState )
					{
					case eConnect.playerGet :
						Cserver.ReceiveGetPlayerInfo();
						break;
					case eConnect.playerSet :
						Cserver.SendSetPlayerInfo( _name, new DateTime(_year, _month, _day) );
						break;

					}
					_wait = 2;
				}
			}
			else if ( _wait == 2 )
			{
				// On failure the flow restarts at the name screen, and the entered name and date
				// are kept because Setting is not run again.
				if( IsEndServer() )
				{
					NextDialog();

					if( IsSuccessServer() )
					{
						EndConnect(_connectState);
					}
					else
					{
						SetState(eState.name);
					}
				}
			}

			break;
		}
		case eState.stamp:
		{
			if( _wait == 0 )
			{
				if( IsEndDialog() )
				{
					// Shows the stamp and plays its sound, then waits 1.5 s before ending.
					_stateMgr[(int)eStateType.main].SetDraw((int)eGui.stamp,true,0f,false);

					((CsoundManager)CsoundManagerCri.Instance).Play( 1048, false, 0f, 8, 0, 5);

					_wait=1;
					_time = 0;
				}
			}
			else if(_wait == 1)
			{
				if(_time > 1.5f)
				{
					SetState(eState.end);
				}
			}
			break;
		}
		case eState.end:
		{
			// Disables every input table, then starts the hand-off once; _wait 1 blocks a repeat.
			if( _wait == 0 && IsEndDialog() )
			{
				for( int i=0; i<_inputTable.Length; i++ )
				{
					_inputTable[i].Enabled = false;
				}
				
				EndProc( _nextFlow, 0f, 0.25f );
				_wait = 1;
				_time = 0f;
			}
			break;
		}
		}
		// Added after the switch, so a step that zeroes _time ends the frame at this frame's
		// delta.
		_time += fDeltaTime;
	}

	protected override void LateRun()
	{
		switch( _state )
		{
		case eState.birth  :
			// Only while a birth pull-down is open.
			if ( _wait == 2 )
			{
				// 少しオープンしたら数値書き換え
				if( _menuBirth.GetScrUpdate())
				{
					UpDateScrText( _menuBirth.GetOpenState(), _menuBirth.GetScrIdx() );
				}
			}
			break;
		}
	}

	//	UIの入力を受けて、処理するやつ
	override protected void CalcGui() {}

	// エンド時の処理
	protected override void EndFlowProc() {}

	/**	指定日数を算出
	 */
	byte GetDayCount(
		ushort year,
		byte month )
	{
		byte day = 0;
		// 月日の判定式
		byte[] baDAY = new byte[12] { 31,28,31,30,31,30,31,31,30,31,30,31 };

		// Months outside 1–12 yield 0, which makes CheckBirth fail for any day.
		if( month < 1 || month > cMONTH_NUM )
		{
			return 0;
		}

		day = baDAY[month-1];
		// 年から閏年の判定	
		if( month == 2 )
		{
			// Gregorian rule: 2000 and 2024 get 29 days, 1900 gets 28.
			if( (year%4 == 0 && year%100 != 0) || year%400 == 0 )
			{
				day = 29;
			}
		}
	
		return day;
	}

	/// <summary>
	/// True only when the day lies between 1 and the month's length for that year.
	/// </summary>
	bool CheckBirth( ushort year, byte month, byte day )
	{
		byte count = GetDayCount( year, month );
		if( day < 1 || day > count )
		{
			return false;
		}

		return true;
	}

	/***
	 * プルダウンメニュー更新
	 */
	void UpDateScrText( CguiInpMnBirth.eBirth birth, int idx )
	{
		int num=0;

		// Writes the eight visible rows from offset idx; a month list at offset 3 shows 4 through
		// 11.
		for ( int j=0; j<8; j++ )
		{
			switch( birth )
			{
			case CguiInpMnBirth.eBirth.year:
				num = idx + (_nowYear-cYEAR_NUM+1)+j;
				break;
			case CguiInpMnBirth.eBirth.month:
				num = idx + 1 + j;
				break;
			case CguiInpMnBirth.eBirth.day:
				num = idx + 1 + j;
				break;
			}

			_menuBirth.SetBirthPullText(birth,j,num.ToString());
		}
	}

	/***
	 * ソートされている順番に変換
	 */
	int GetIdx( CguiInpMnBirth.eBirth birth, int val )
	{
		// The inverse of the row mapping in Run: years are offset from the first listed year, and
		// months and days drop by one.
		int idx = val;
		switch( birth )
		{
		case CguiInpMnBirth.eBirth.year:
			idx = val - ( _nowYear-cYEAR_NUM+1);
			break;
		case CguiInpMnBirth.eBirth.month:
			idx --;
			break;
		case CguiInpMnBirth.eBirth.day:
			idx --;
			break;

		}
		return idx;
	}

	void DialogSetting(eDlgID state )
	{
		string text = string.Empty;
		// Clears previous dialog info so each request starts fresh.
		ClearDialogInfo( );
		
		switch( state )
		{
		// The name and birth errors use a confirm title and one close button; the connect dialogs
		// use a title and body text only.
		case eDlgID.notName :
			text = Cserver.GetMasterTextText(50);
			//	「名前かながのこっほ」
			RequestDialog(
				CguiCoDlgConv.eTitle.confirm,
				text,
				new sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true )
				);
			break;
		case eDlgID.connect_playerSet :
			RequestDialog(
				Cserver.GetMasterTextText(367),
				Cserver.GetMasterTextText(368)
				);
			break;
		case eDlgID.connect_playerGet :
			RequestDialog(
				Cserver.GetMasterTextText(367),
				Cserver.GetMasterTextText(369)
				);
			break;
		case eDlgID.errorBirth :
			//	「生年月日がおかしいこっほ！」
			text = Cserver.GetMasterTextText(384);
			RequestDialog(
				CguiCoDlgConv.eTitle.confirm,
				text,
				new sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true )
				);
			break;

		}
	}

	/// <summary>
	/// After the send round it switches to playerGet and sets _wait to 0 without SetState, so the
	/// connect screen reruns with the read round; after that round it moves to stamp.
	/// </summary>
	void EndConnect(eConnect state )
	{
		switch( state )
		{
		case eConnect.playerSet :
			_connectState = eConnect.playerGet;
			_wait = (byte)0;
			break;
		case eConnect.playerGet :
			this.SetState( eState.stamp );
			break;
		}
	}
}
