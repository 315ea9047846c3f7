/*
 * Shows a player profile screen and lets the local player edit their own name, one-line message,
 * multi message, title and birth date. Another player's profile can be shown instead if
 * `SetUserData` is called before the flow starts. `Run` drives an outer phase in `_state` and a
 * sub-step in `_wait`. The start phase reads the profile's buttons, opens the keyboard or title
 * cover, and sends the change to the server. On success the shown fields are refreshed from
 * `CuserStatus`; on failure they are restored from `_dispUserData`. The birth phase runs a date
 * editor with year, month and day pull-down lists and sends the date only when OK is pressed.
 */
using UnityEngine;
using prironor.ui;
using elrinex.entity;

public class CplayerProfile : CflowBase
{
	/// <summary>
	/// Number of rows in the year list, which runs from `_nowYear - 100` up to `_nowYear`; with
	/// `_nowYear` 2024 that is 1924 to 2024.
	/// </summary>
	private const int cYEAR_NUM = 101;
	private const int cMONTH_NUM = 12;

	/// <summary>
	/// Outer phase of `Run`: `start` is the profile view and `birth` the date editor. `non` lasts
	/// until `Setting` runs, and `end` does nothing.
	/// </summary>
	private enum eState
	{
		non = -1,
		start = 0,
		birth,
		end,
	};

	private enum eStateType
	{
		main = 0,
	};

	/// <summary>
	/// Sub-steps of the start phase, stored in `_wait`. The birth phase reuses `_wait` with plain
	/// numbers 0 to 5 instead of these values.
	/// </summary>
	private enum eWait
	{
		main = 0,
		input_name,
		input_birth,
		input_pr,
		select_title,
		req_nameBirth,
		wait_nameBirth,
		req_message,
		wait_message,
		input_multi,
		wait_multi,
		dlg_close,
	}

	private enum eDlgID
	{
		notName = 0,
		errorBirth,
		end,
	}

	private enum eType
	{
		myData = 0,
		otherData,
	}

	private enum eGui
	{
		doc = 0,
		birth,
		num,
	}
	private enum eInput
	{
		input = 0,
		scroll,
	}

	private eState _state = eState.non;
	/// <summary>
	/// Holds an `eWait` value in the start phase or a birth editor step number; `SetState` resets
	/// it to 0.
	/// </summary>
	private byte _wait = 0;
	private float _time = 0.0f;
	private eFlowList _nextFlow = eFlowList.non;
	private bool _pause = false;

	[SerializeField]
	private CmtUIEventSystem[]		_input	=new CmtUIEventSystem[(int)eInput.scroll+1];
	[SerializeField]
	private CbuttonCtrl				_pad	= null;
	[SerializeField]
	private CbuttonCtrl[]			_scrPad	= null;
	[SerializeField]
	private CbuttonCtrl				_touchStopper	= null;
	/// <summary>
	/// Working copies of the editable fields, which are shown and sent to the server; on a failed
	/// request they are reloaded from `_dispUserData`.
	/// </summary>
	private string					_inputName	= null;
	private string					_inputPr	= null;
	private string					_inputMulti	= null;
	private long					_titleID	= 0;

	private System.DateTime			_inputBirth		= new System.DateTime();

	/// <summary>
	/// Static, so it outlives the flow object; `SetUserData` sets it before the flow starts and
	/// `UnloadFile` clears it.
	/// </summary>
	private static CuserData		_dispUserData	= null;
	private static eType			_type			= eType.myData;

	private CguiPlpMnDoc			_guiDoc					= null;

	private bool					_titleLoad				= false;
	private CguiInpMnBirth			_menuBirth				= null;

	/// <summary>
	/// Pending date in the birth editor: copied from `_inputBirth` when the editor opens and sent
	/// only on OK.
	/// </summary>
	private int	_year;
	private int	_month;
	private int	_day;
	/// <summary>
	/// Current year, captured once in `Setting`; it anchors the year list and every year index
	/// calculation.
	/// </summary>
	private int	_nowYear;

	// 状態遷移.
	// 引数：state = 遷移先.
	private void SetState(eState state)
	{
		// Resetting `_wait` to 0 makes each phase start at its first step, which in the birth
		// phase seeds the editor.
		_state	= state;
		_wait	= 0;
		_time	= 0.0f;
	}

	/// <summary>
	/// Runs from `Begin`: it wires event systems and GUI parts, copies the displayed user into the
	/// working fields, fills the screen, and fades in.
	/// </summary>
	private void Setting()
	{
		_menuBirth		= (CguiInpMnBirth)			_stateMgr[0].GetGui((int)CplayerProfile.eGui.birth);

		SetInput(_input[(int)eInput.input]);
		SetScrollInput(_input[(int)eInput.scroll]);
		_stateMgr[0].SetGuiInput((int)eGui.doc, _input[(int)eInput.input]);
		_pad.SetEventSystem(_input[(int)eInput.scroll]);
		_menuBirth.	SetEventSystem(_input[(int)eInput.input]);
		_touchStopper.SetEventSystem(_input[(int)eInput.input]);

		CguiPlpMnDocAll all = (CguiPlpMnDocAll)_stateMgr[0].GetGui((int)CplayerProfile.eGui.doc);
		all.SetScrPad(_pad);

		{
			_menuBirth.GetMenuCtrl().SetBtnEnableAll(true);
			// The touch stopper and scroll pads stay disabled until the birth editor needs them.
			_touchStopper.SetBtnEnable(false);

			for(int i = 0;i < _scrPad.Length;++i)
			{
				_scrPad[i].SetHoldOutSide(true);
				_scrPad[i].SetEventSystem(_input[(int)eInput.scroll]);
				_scrPad[i].SetBtnEnable(false);
			}
			_menuBirth.SetScrolllPad(_scrPad);
			_menuBirth.SetType(CguiInpMnBirth.eType.profile);
		}
		_stateMgr[0].SetState((int)eStateType.main, false);

		_guiDoc =  all.GetDocClass();

		// The document type and telop depend on whether the player's own profile or another
		// player's profile is shown.
		switch(_type)
		{
			case eType.myData:
				_guiDoc.SetType(CguiPlpMnDoc.eType.myData);
				SetTelopID(Cserver.eTelopDisplayID.playerProfile);
				break;
			case eType.otherData:
				_guiDoc.SetType(CguiPlpMnDoc.eType.otherData);
				SetTelopID(Cserver.eTelopDisplayID.friendProfile);
				break;
		}

		// `_titleID` starts as the displayed user's title, and `UnloadFile` later releases the
		// resources of whatever title it holds.
		_inputName		= _dispUserData.name;
		_inputPr		= _dispUserData.message;
		_inputBirth		= _dispUserData.birth;
		_titleID		= _dispUserData.titleId;
		_inputMulti		= _dispUserData.multiMessage;
		_nowYear		= System.DateTime.Now.Year;

		SetPlayerData(_type);

		//開始のフェードイン.
		FadeIn(0.25f);

		SetState(eState.start);
	}

	protected override void Init()
	{
		//フローマネージャーに自分をセット.
		_flowMgr.AttachFlow(eFlowList.player_profile, this);
		_state		= eState.non;
		_time		= 0.0f;
		_pause		= false;

		// Only when no user was handed in through `SetUserData`. Because `UnloadFile` clears
		// `_dispUserData`, each later opening without that call falls back to the player's own
		// profile.
		if(_dispUserData==null)
		{
			_dispUserData	= CuserStatus.GetUserData();
			_type			= eType.myData;
		}
	}

	protected override void Term()
	{
		//フローから自分を外す.
		_flowMgr.DetachFlow( eFlowList.player_profile, false );
	}

	protected override void RequestServer()
	{
	}

	protected override void LoadFile()
	{
		// Loads the flag and frame sprites of the displayed user's title so that `SetPlayerData`
		// can fetch them.
		TitleMasterData titleMaster=Cserver.GetMasterTitle(_dispUserData.titleId);

		if(titleMaster!=null)
		{
			CresourceManager.Instance.Load((int)titleMaster.flagResourceId, false, true, -1);
			CresourceManager.Instance.Load((int)titleMaster.frameResourceId, false, true, -1);
		}
	}

	protected override void UnloadFile()
	{
		// Uses `_titleID` rather than `_dispUserData`, because the select_title step may have
		// swapped to another title's resources.
		TitleMasterData titleMaster=Cserver.GetMasterTitle(_titleID);

		if(titleMaster!=null)
		{
			if(CresourceManager.Instance!=null)
			{
				CresourceManager.Instance.Unload((int)titleMaster.flagResourceId, true);
				CresourceManager.Instance.Unload((int)titleMaster.frameResourceId, true);
			}
		}

		// Clearing this makes the next `Init` fall back to the player's own data unless
		// `SetUserData` is called first.
		_dispUserData=null;
	}

	protected override void Begin()
	{
		Setting();
	}

	protected override void Run()
	{
		int idx;
		float deltaTime = Ctime.GetUpdate();

		// Pause only stops `_time` from advancing; the steps below still run.
		if(_pause)
		{
			deltaTime=0.0f;
		}

		switch(_state)
		{
			// 開始.
			case eState.start:
				CguiPlpMnDocAll guiDocAll	=	(CguiPlpMnDocAll)_stateMgr[0].GetGui((int)CplayerProfile.eGui.doc);

				// After a title swap, the title name and sprites are set every frame until the
				// resource manager reports loading finished. The frame that clears the flag still
				// sets them once with the loaded assets.
				if(_titleLoad)
				{
					_titleLoad=!CresourceManager.Instance.IsEnd(false);

					TitleMasterData titleMaster= Cserver.GetMasterTitle(_titleID);

					if(titleMaster!=null)
					{
						_guiDoc.SetCognomen(
							titleMaster.name,
							CresourceManager.Instance.GetAsset((int)titleMaster.flagResourceId) as UnityEngine.Sprite,
							CresourceManager.Instance.GetAsset((int)titleMaster.frameResourceId) as UnityEngine.Sprite);
					}
					else
					{
						_guiDoc.SetCognomen(string.Empty, null, null);
					}
				}

				_guiDoc = guiDocAll.GetDocClass();
				if( _wait == (int)eWait.main )
				{
					// Button indices: 0 multi message, 1 one-line message, 2 birth date, 3 name, 4
					// title.
					idx = _guiDoc.GetPushBtn();

					switch( idx )
					{
						case 3://名前
								//キーボード呼び出し.
							Ckeyboard.Instance.Open( "", "", TouchScreenKeyboardType.Default, false, false, false );
							_wait = (int)eWait.input_name;
							break;

						case 2://誕生日
							// Moves to the birth phase, shows draw layer 1 and disables the pad
							// and the profile menu so that only the editor takes input.
							SetState(eState.birth);
							_stateMgr[0].SetDraw(1,true,0.0f);
							_pad.SetBtnEnable(false);
							_guiDoc.GetMenuCtrl().SetBtnEnableAll(false);
							break;

						case 1://ひとこと
								//キーボード呼び出し.
							Ckeyboard.Instance.Open( "", "", TouchScreenKeyboardType.Default, false, false, false );
							_wait = (int)eWait.input_pr;
							break;

						case 4:
							_wait = (int)eWait.select_title;
							_coverBase[ 0 ].Open();
							break;

						case 0:
						Ckeyboard.Instance.Open( "", "", TouchScreenKeyboardType.Default, false, false, false );
							_wait = (int)eWait.input_multi;
							break;
					}
				}
					// 名前入力.
				else if( _wait == (int)eWait.input_name )
				{
					if( Ckeyboard.Instance.IsEnd() )
					{
						if( !Ckeyboard.Instance.IsCancel() )
						{
							string	kb;

							kb = Ckeyboard.Instance.InputText;

							// Names are cut to 10 characters. Empty or unchanged input goes back
							// to main without a server call.
							if(kb.Length>10)
							{
								kb=kb.Substring(0, 10);
							}

							if( !string.Equals( kb, _inputName ) && !string.IsNullOrEmpty( kb ) )
							{
								_inputName = kb;
								// The request step sends the new name together with the current
								// `_inputBirth`, so the date is resent unchanged.
								_wait = (int)eWait.req_nameBirth;
							}
							else
							{
								_wait = (int)eWait.main;
							}
						}
						else
						{
							_wait = (int)eWait.main;
						}
					}
				}
					// ひとこと入力.
				else if( _wait == (int)eWait.input_pr )
				{
					if( Ckeyboard.Instance.IsEnd() )
					{
						if( !Ckeyboard.Instance.IsCancel() )
						{
							string	kb;

							kb = Ckeyboard.Instance.InputText;

							// Compared with the stored message before trimming. A 30-character
							// entry is kept whole and gets a line break after character 20, giving
							// 31 characters.
							if( !string.Equals( kb, _inputPr ) )
							{
								if(kb.Length>40)
								{
									kb=kb.Substring(0, 40);
								}
								if(kb.Length>20)
								{
									kb=kb.Insert(20, "\n");
								}

								_inputPr = kb;

								_wait = (int)eWait.req_message;
							}
							else
							{
								_wait = (int)eWait.main;
							}
						}
						else
						{
							_wait = (int)eWait.main;
						}
					}
				}
				else if( _wait == (int)eWait.select_title )
				{
					// When the title cover closes, the title now held in `CuserStatus` is compared
					// with the one whose sprites are loaded.
					if( _coverBase[ 0 ].IsEnd() )
					{
						//呼称が変わっていたなら新しく読み込み
						long titleID = CuserStatus.GetUserData().titleId;

						if( _titleID != titleID )
						{
							// Old sprites are unloaded before `_titleID` changes. The new ones are
							// then loaded and `_titleLoad` is set, so the block at the top of the
							// start phase fills them in.
							TitleMasterData titleMaster = Cserver.GetMasterTitle(_titleID);

							if(titleMaster!=null)
							{
								if(CresourceManager.Instance!=null)
								{
									CresourceManager.Instance.Unload((int)titleMaster.flagResourceId, true);
									CresourceManager.Instance.Unload((int)titleMaster.frameResourceId, true);
								}
							}

							_titleID = titleID;
							titleMaster= Cserver.GetMasterTitle(_titleID);

							if(titleMaster!=null)
							{
								if(CresourceManager.Instance!=null)
								{
									CresourceManager.Instance.Load((int)titleMaster.flagResourceId, true, true, -1);
									CresourceManager.Instance.Load((int)titleMaster.frameResourceId, true, true, -1);
									_titleLoad=true;
								}
							}
						}
						_wait = (int)eWait.main;
					}
				}
				else if( _wait == (int)eWait.req_nameBirth )
				{
					// Runs for a single frame and then waits for the reply.
					Cserver.SendSetPlayerInfo(_inputName, _inputBirth);
					_wait = (int)eWait.wait_nameBirth;
				}
				else if( _wait == (int)eWait.wait_nameBirth )
				{
					if(IsEndServer())
					{
						// On success, data is re-read from `CuserStatus` so the screen shows what
						// the server stored. On failure, name and date fall back to the previous
						// `_dispUserData`.
						if(Cserver.IsSuccess)
						{
							_wait = (int)eWait.main;
							//名前を反映.
							_dispUserData = CuserStatus.GetUserData();
							_inputBirth		= _dispUserData.birth;
							_guiDoc.SetText( CguiPlpMnDoc.eFont.name, _dispUserData.name );
							_guiDoc.SetText(CguiPlpMnDoc.eFont.birth_year, _inputBirth.Year.ToString());
							_guiDoc.SetText(CguiPlpMnDoc.eFont.birth_month, _inputBirth.Month.ToString());
							_guiDoc.SetText(CguiPlpMnDoc.eFont.birth_day, _inputBirth.Day.ToString());
						}
						else
						{
							_inputName = _dispUserData.name;
							_inputBirth	= _dispUserData.birth;
							_wait = (int)eWait.main;
						}
					}
				}
				else if( _wait == (int)eWait.req_message )
				{
					// Sends the trimmed, line-broken message built in the input_pr step.
					Cserver.RequestSetPlayerMessage( _inputPr );
					_wait = (int)eWait.wait_message;
				}
				else if( _wait == (int)eWait.wait_message )
				{
					if( IsEndServer() )
					{
						if( Cserver.IsSuccess )
						{
							_wait = (int)eWait.main;
							//ひとことを反映.

							_dispUserData = CuserStatus.GetUserData();
							_inputPr = _dispUserData.message;
							_guiDoc.SetText(CguiPlpMnDoc.eFont.profile, _inputPr);
						}
						else
						{
							_inputPr = _dispUserData.message;
							_wait = (int)eWait.main;
						}
					}
				}
				else if( _wait == (int)eWait.input_multi )
				{
					if( Ckeyboard.Instance.IsEnd() )
					{
						if( !Ckeyboard.Instance.IsCancel() )
						{
							string	kb;

							kb = Ckeyboard.Instance.InputText;

							// Multi messages are cut to 20 characters, and the request is sent
							// here without a separate request step.
							if( !string.Equals( kb, _inputMulti ) )
							{
								if(kb.Length>20)
								{
									kb=kb.Substring(0, 20);
								}

								_inputMulti = kb;

								_wait = (int)eWait.wait_multi;

								Cserver.RequestSetPlayerMultiMessage( _inputMulti );
							}
							else
							{
								_wait = (int)eWait.main;
							}
						}
						else
						{
							_wait = (int)eWait.main;
						}
					}
				}
				else if( _wait == (int)eWait.wait_multi )
				{
					if( IsEndServer() )
					{
						if( Cserver.IsSuccess )
						{
							// The success and failure handling here mirrors the message steps
							// above.
							_dispUserData = CuserStatus.GetUserData();
							_inputMulti = _dispUserData.multiMessage;
							_guiDoc.SetText(CguiPlpMnDoc.eFont.multi, _inputMulti);

							_wait = (int)eWait.main;
						}
						else
						{
							_inputMulti = _dispUserData.multiMessage;
							_wait = (int)eWait.main;
						}
					}
				}
				else if( _wait == (int)eWait.dlg_close )
				{
					//ダイアログのボタン入力.
					idx = GetDlgPushBtn( GetDispDialogIdx() );

					if( idx != -1 )
					{
						_wait = (int)eWait.main;
					}
				}

				_nextFlow = eFlowList.non;
				break;

				//誕生日.
			case eState.birth:
				if(_wait==(int)eWait.main)
				{
					// Step 0: seeds the editor from `_inputBirth` each time it opens, so an
					// earlier cancelled edit is discarded.
					_year = _inputBirth.Year;
					_month = _inputBirth.Month;
					_day = _inputBirth.Day;
					_menuBirth.SetBoardText(Cserver.GetMasterTextText(319));
					_menuBirth.SetBirthPullText(CguiInpMnBirth.eBirth.year, 0, _year.ToString());
					_menuBirth.SetBirthPullText(CguiInpMnBirth.eBirth.month, 0, _month.ToString());
					_menuBirth.SetBirthPullText(CguiInpMnBirth.eBirth.day, 0, _day.ToString());
					_wait		= 1;
					_menuBirth.GetMenuCtrl().SetBtnEnableAll(true);
					for(int i = 0;i < _scrPad.Length;++i)
					{
						_scrPad[i].SetBtnEnable(true);
					}
				}
				// 入力待ち.
				else if(_wait==1)
				{	
					// A scroll button opens a list only if none is open. The row count is the days
					// in the current month, 12, or 101, and the start row comes from `GetIdx`;
					// June opens the month list at row 5.
					idx=_menuBirth.GetPushScrBtn();
					if(idx!=-1)
					{
						if(!_menuBirth.IsPullOpen())
						{
							int pos =-1;

							if(idx==(int)CguiInpMnBirth.eBirth.day)
							{
								pos = GetIdx(CguiInpMnBirth.eBirth.day, _day);
								_menuBirth.PullOpen(CguiInpMnBirth.eBirth.day, GetDayCount(_year, _month), pos);
							}
							else if(idx==(int)CguiInpMnBirth.eBirth.month)
							{
								pos = GetIdx(CguiInpMnBirth.eBirth.month, _month);
								_menuBirth.PullOpen(CguiInpMnBirth.eBirth.month, cMONTH_NUM, pos);
							}
							else if(idx==(int)CguiInpMnBirth.eBirth.year)
							{
								pos = GetIdx(CguiInpMnBirth.eBirth.year, _year);
								_menuBirth.PullOpen(CguiInpMnBirth.eBirth.year, cYEAR_NUM, pos);
							}

							UpDateScrText(_menuBirth.GetOpenState(), _menuBirth.GetScrIdx());

							// Step 2 waits for a pick from the open list, and the touch stopper
							// stays on while the list is open.
							_wait = 2;

							_touchStopper.SetBtnEnable(true);
						}
					}
					else
					{
						idx = _menuBirth.GetPushBtn();
						
						switch( idx )
						{
							case (int)CguiInpMnBirth.eBtnID.ok://決定
								// Accepted only if not later than now, so any date up to today
								// passes. The name is resent unchanged, and a future date opens
								// the error dialog at step 5.
								System.DateTime inputDay = new System.DateTime(_year, _month, _day);
								System.DateTime nowDay = System.DateTime.Now;
								

								if(inputDay.CompareTo(nowDay)<=0)
								{
									_wait = 3;
									_time = 0;
									_menuBirth.GetMenuCtrl().SetBtnEnableAll(false);
									_touchStopper.SetBtnEnable(false);
									Cserver.SendSetPlayerInfo(_inputName, new System.DateTime(_year, _month, _day));
								}
								else
								{
									_wait = 5;

									DialogSetting(eDlgID.errorBirth);
									StartDialog();
								}
								
								break;
									
							case (int)CguiInpMnBirth.eBtnID.back://キャンセル
								_wait = 4;
								_time = 0;
								_menuBirth.GetMenuCtrl().SetBtnEnableAll(false);
								_touchStopper.SetBtnEnable(false);
								break;
						}

						// Escape acts like the back button, but only in a frame where no menu
						// button was pressed.
						if(idx==-1 && Input.GetKeyDown(KeyCode.Escape))
						{
							_wait = 4;
							_time = 0;
							_menuBirth.GetMenuCtrl().SetBtnEnableAll(false);
							_touchStopper.SetBtnEnable(false);
						}
					}
				}
				// プルダウン選択待ち.
				else if(_wait==2)
				{	
					idx=_menuBirth.GetPushScrBtn();
					if(idx!=-1)
					{
						switch(_menuBirth.GetOpenState())
						{
							case CguiInpMnBirth.eBirth.year:
								// Value = row + scroll offset + first year: row 3 at offset 60
								// with `_nowYear` 2024 gives 1987. If the day no longer fits, it
								// resets to 1, so 29 February 1988 changed to 1987 becomes the
								// 1st.
								_year = (ushort)(idx + _menuBirth.GetScrIdx() + (_nowYear-cYEAR_NUM+1));
								if(!CheckBirth(_year, _month, _day))
								{
									_day = 1;
									_menuBirth.SetBirthPullText(CguiInpMnBirth.eBirth.day, 0, _day.ToString());
								}
								_menuBirth.PullClose(_year.ToString());
								break;
							
							case CguiInpMnBirth.eBirth.month:
								// Row 0 is January; a changed month rechecks the day the same way
								// as a changed year.
								_month = (byte)(idx + _menuBirth.GetScrIdx()+1);
								if(!CheckBirth(_year, _month, _day))
								{
									_day = 1;
									_menuBirth.SetBirthPullText(CguiInpMnBirth.eBirth.day, 0, _day.ToString());
								}
								_menuBirth.PullClose(_month.ToString());
								break;
							
							case CguiInpMnBirth.eBirth.day:
								// The day list was opened with only as many rows as the month has,
								// so any picked day is valid.
								_day = (byte)(idx + _menuBirth.GetScrIdx()+1);
								_menuBirth.PullClose(_day.ToString());
								break;
						}

						// Closes the touch stopper and returns to step 1 to wait for the next
						// button.
						_wait = 1;

						_touchStopper.SetBtnEnable(false);
					}
				}
				// 送信待ち.
				else if(_wait==3)
				{
					if(IsEndServer())
					{
						// On success the profile's date texts are updated and the editor closes,
						// the same way step 4 does.
						if(Cserver.IsSuccess)
						{
							_dispUserData = CuserStatus.GetUserData();
							_inputBirth		= _dispUserData.birth;
							_guiDoc.SetText(CguiPlpMnDoc.eFont.birth_year, _inputBirth.Year.ToString());
							_guiDoc.SetText(CguiPlpMnDoc.eFont.birth_month, _inputBirth.Month.ToString());
							_guiDoc.SetText(CguiPlpMnDoc.eFont.birth_day, _inputBirth.Day.ToString());

							SetState(eState.start);
							_stateMgr[0].SetDraw(1,false,0.0f);
							_pad.SetBtnEnable(true);
							_guiDoc.GetMenuCtrl().SetBtnEnableAll(true);
							for(int i = 0;i < _scrPad.Length;++i)
							{
								_scrPad[i].SetBtnEnable(false);
							}
						}
						else
						{
							// On failure the editor stays open at step 1 with its pending date,
							// and the buttons disabled at OK are re-enabled.
							_inputName = _dispUserData.name;
							_inputBirth	= _dispUserData.birth;
							_menuBirth.GetMenuCtrl().SetBtnEnableAll(true);
							_wait = 1;
						}
					}
				}
				// 閉じる.
				else if(_wait==4)
				{
					// Step 4 closes the editor: draw layer 1 is hidden, the profile controls are
					// restored, and the scroll pads are disabled again.
					SetState(eState.start);
					_stateMgr[0].SetDraw(1,false,0.0f);
					_pad.SetBtnEnable(true);
					_guiDoc.GetMenuCtrl().SetBtnEnableAll(true);
					for(int i = 0;i < _scrPad.Length;++i)
					{
						_scrPad[i].SetBtnEnable(false);
					}
				}
				else if(_wait == 5)
				{
					//ダイアログのボタン入力.
					idx = GetDlgPushBtn( GetDispDialogIdx() );

					if( idx != -1 )
					{
						_wait = 1;
					}
				}
				break;

			// 終了.
			case eState.end:
				break;
		}
		
		_time += deltaTime;
	}

	protected override void CalcGui()
	{
	}

	protected override void LateRun()
	{
		switch(_state)
		{
			//誕生日
			case eState.birth:
				// While a list is open, the visible rows are rewritten whenever the list has
				// scrolled.
				if(_wait==2)
				{
					if(_menuBirth.GetScrUpdate())
					{
						UpDateScrText(_menuBirth.GetOpenState(), _menuBirth.GetScrIdx());
					}
				}
				break;
		}
	}

	/// <summary>
	/// Fills every text slot from `_dispUserData`. For another player, the birth slots show the
	/// registration date instead of the birth date.
	/// </summary>
	private void SetPlayerData(eType type)
	{
		_guiDoc.SetText( CguiPlpMnDoc.eFont.name,		_dispUserData.name	);
		_guiDoc.SetText( CguiPlpMnDoc.eFont.rank,		_dispUserData.rank.ToString());
		_guiDoc.SetText( CguiPlpMnDoc.eFont.friendCode, _dispUserData.friendCode);
		_guiDoc.SetText( CguiPlpMnDoc.eFont.profile,	_dispUserData.message);
		_guiDoc.SetText( CguiPlpMnDoc.eFont.multi,		_dispUserData.multiMessage);
		
		if(type==eType.myData)
		{
			_guiDoc.SetText( CguiPlpMnDoc.eFont.birth_year,	_dispUserData.birth.Year.ToString());
			_guiDoc.SetText( CguiPlpMnDoc.eFont.birth_month,	_dispUserData.birth.Month.ToString());
			_guiDoc.SetText( CguiPlpMnDoc.eFont.birth_day,	_dispUserData.birth.Day.ToString());
		}
		else
		{
			_guiDoc.SetText(CguiPlpMnDoc.eFont.birth_year, _dispUserData.registDatetime.Year.ToString());
			_guiDoc.SetText(CguiPlpMnDoc.eFont.birth_month, _dispUserData.registDatetime.Month.ToString());
			_guiDoc.SetText(CguiPlpMnDoc.eFont.birth_day, _dispUserData.registDatetime.Day.ToString());
		}
		

		string[]	places		   ;
		string		playerPlaceText;

		// Master text 30 is split into lines with empty lines dropped; each line fills one group
		// of three slots in the loop below.
		playerPlaceText=Cserver.GetMasterTextText(30);
		Cstring.SplitCodeNewLine(out places, playerPlaceText, System.StringSplitOptions.RemoveEmptyEntries);
		
		for(int i=0; i<places.Length; i++)
		{
			// Each line of the master text is laid out as two digits, two more digits, then free
			// text, and fills three consecutive text slots per line, so line i uses slots i*3 to
			// i*3+2 from license0_year.
			_guiDoc.SetText((CguiPlpMnDoc.eFont)((int)CguiPlpMnDoc.eFont.license0_year+(i*3)),	int.Parse(places[i].Substring(0,2)).ToString()	);
			_guiDoc.SetText((CguiPlpMnDoc.eFont)((int)CguiPlpMnDoc.eFont.license0_year+(i*3)+1),	int.Parse(places[i].Substring(2,2)).ToString()	);
			_guiDoc.SetText((CguiPlpMnDoc.eFont)((int)CguiPlpMnDoc.eFont.license0_year+(i*3)+2),	places[i].Substring(4,places[i].Length-4)			);
		}

		// Sets the title name and sprites from the resources loaded in `LoadFile`, or blanks them
		// when the title is unknown.
		TitleMasterData titleMaster=Cserver.GetMasterTitle(_dispUserData.titleId);

		if(titleMaster!=null)
		{
			_guiDoc.SetCognomen(
				titleMaster.name,
				CresourceManager.Instance.GetAsset((int)titleMaster.flagResourceId) as Sprite,
				CresourceManager.Instance.GetAsset((int)titleMaster.frameResourceId) as Sprite);
		}
		else
		{
			_guiDoc.SetCognomen(string.Empty, null, null);
		}
	}

	/// <summary>
	/// Must be called before the flow's `Init`; it makes the screen show the given user as another
	/// player's profile.
	/// </summary>
	public static void SetUserData( CuserData user ) 
	{ 
		_dispUserData = user;
		_type = eType.otherData;
	}

	/// <summary>
	/// Converts a value to a zero-based list row. A year becomes `year - (_nowYear - 100)`, so 1990
	/// with 2024 gives row 66; a month or day is reduced by one.
	/// </summary>
	public int GetIdx( CguiInpMnBirth.eBirth birth, int val )
	{
		int i = val;
		switch(birth)
		{
			case CguiInpMnBirth.eBirth.year:
				i = val-(_nowYear-cYEAR_NUM+1);
				break;
							
			case CguiInpMnBirth.eBirth.month:
				--i;
				break;
							
			case CguiInpMnBirth.eBirth.day:
				--i;
				break;
		}
		return i;
	}

	
	/// <summary>
	/// Uses the month table plus the Gregorian leap rule: 2000 and 2024 give 29 for February, and
	/// 1900 gives 28. A month outside 1 to 12 returns 0.
	/// </summary>
	private byte GetDayCount(int year, int month)
	{
		byte maxday;
		byte[] everymonthmaxday=new byte[] {31,28,31,30,31,30,31,31,30,31,30,31} ;

		if(month<1 || month>cMONTH_NUM)
		{
			return(0);
		}

		maxday = everymonthmaxday[month-1];

		if(month==2)
		{
			if(year%4==0 && year%100!=0 || year%400==0) 
			{
				maxday = 29;
			}
		}
		return(maxday);
	}

	/// <summary>
	/// Writes the 8 visible rows starting at scroll offset `idx`; for months with `idx` 4, the rows
	/// show 5 to 12.
	/// </summary>
	private void UpDateScrText(CguiInpMnBirth.eBirth birth, int idx)
	{
		int cnt;
		int val = 0;
		for(cnt= 0 ; cnt<8; ++cnt)
		{
			switch(birth)
			{
				case CguiInpMnBirth.eBirth.year:
					val = idx + (_nowYear-cYEAR_NUM+1) + cnt;
					break;
							
				case CguiInpMnBirth.eBirth.month:
					val = (idx + 1) + cnt;
					break;
							
				case CguiInpMnBirth.eBirth.day:
					val = (idx + 1) + cnt;
					break;
			}
			_menuBirth.SetBirthPullText(birth, cnt, val.ToString());
		}	
	}

	/// <summary>
	/// A day is valid only from 1 up to the month's day count, so any day fails for a month out of
	/// range.
	/// </summary>
	private bool CheckBirth(int year, int month, int day)
	{
		byte dayCount = GetDayCount(year, month);
		if(day < 1 || day > dayCount)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Clears earlier dialog info, then requests a confirm dialog with one close button and the
	/// master text for the given ID; the caller then starts it.
	/// </summary>
	private void DialogSetting(eDlgID state)
	{
		string dialogText= string.Empty;

		ClearDialogInfo();

		switch(state)
		{
			case eDlgID.notName:
				dialogText = Cserver.GetMasterTextText(50);
				RequestDialog(
						CguiCoDlgConv.eTitle.confirm,
						dialogText,
						new CflowBase.sDlgConvBtnInfo( 0,
														CguiGaBtnDlg.eTexture.close,
														CguiGaBtnDlg.eTexture.pink,
														true ));
				break;

			case eDlgID.errorBirth:
				dialogText = Cserver.GetMasterTextText(384);
				RequestDialog(
						CguiCoDlgConv.eTitle.confirm,
						dialogText,
						new CflowBase.sDlgConvBtnInfo( 0,
														CguiGaBtnDlg.eTexture.close,
														CguiGaBtnDlg.eTexture.pink,
														true ));
				break;
		}
	}
}
