/*
 * Runs the splash scene as a state machine advanced once per frame by Run. Begin calls Setting,
 * which prepares the fade, input and warning texts and starts at the warning state. Each Run then
 * advances two switches. The first, keyed by _initState, requests the host URL, sets up global
 * managers one group per frame, loads the common sound effects and checks for maintenance. It then
 * loads the file, sound, event sound and movie lists and the chara icon resource strictly in turn.
 * The second, keyed by _state with _wait as a sub-step counter, plays the fades, waits for loading
 * to finish, fetches master data, runs the terms, device and push prompts, and hands off to the
 * title, download or title movie flow.
 */
using UnityEngine;
using elrinex.entity;
using prironor.ui;

//----------------------------------------
// スプラッシュ.
//----------------------------------------
public class Csplash : CflowBase
{
	//シーン.
	private enum eState
	{
		/// <summary>
		/// Run's main switch has no case for non, so the scene does nothing until Setting moves it
		/// to warning.
		/// </summary>
		non = -1,
		logo,			// ロゴ表示中.
		warning,		// 警告表示中.
		fadein,			// フェードイン中.
		receiveIndex,	// マスターURL取得.
		receiveErr,		// エラーコードマスター取得.
		appCheck,		// アプリバージョンチェック.
		receiveUrl,		// URLマスター取得.
		receiveText,	// テキストマスター取得.
		receiveBgMaster,// 背景マスター取得.
		receiveBg,		// 背景画像取得.
		termCheck,		// 規約チェック.
		termEnd,		// 規約.
		termError,		// 規約同意エラー.
		behaviorCheck,	// 端末情報チェック.
		behaviorEnd,	// 端末情報記録完了.
		initOption,		// オプションマスター.
		pushCheck,		// PUSH通知チェック.
		downloadCheck,	// ダウンロード済みチェック.
		end,			// 終了.
	}

	/// <summary>
	/// Steps of the one-time loading chain. Run advances one step per frame, or when a wait is
	/// satisfied. The chain ends at non on success, or at end when the server reports maintenance.
	/// </summary>
	private enum eInitState
	{
		non = -1,
		hostUrl = 0,
		initialize01,
		initialize02,
		initialize03,
		initialize04,
		initialize05,
		initialize06,
		initialize07,
		initialize08,
		initialize09,
		initialize10,
		seLoadWait,
		maintenanceCheck,
		start,
		filelist,
		filelistInit,
		soundlist,
		eventsoundlist,
		movielist,
		charaLoad,
		charaWait,

		end,
	}
	/// <summary>
	/// Read by the receiveIndex state: non means loading has finished, and end means maintenance,
	/// which sends the player to the title flow.
	/// </summary>
	private Csplash.eInitState _initState;

	private enum eStateType
	{
		main = 0,
	}
	private enum eManagerState
	{
		fade = 0,
		idle,
	}

	/// <summary>
	/// Indices into the main state manager's GUI list. SetDrawWarning shows and hides warning01 to
	/// warning05 and white_bg together.
	/// </summary>
	private enum eGui
	{
		bg = 0,
		fade,
		logo,
		warning01,
		warning02,
		warning03,
		warning04,
		warning05,
		white_bg,

		num,
	}
	private enum eCover
	{
		webView = 0,
	}

	private enum eInput
	{
		input = 0,
		scroll,
	}

	//シーンとマネージャのステータス.
	private eState		_state;

	//ローカル変数.
	private byte		_wait;
	/// <summary>
	/// Seconds spent in the current state. SetState resets it, together with the _wait sub-step,
	/// and Run adds the frame time at its end.
	/// </summary>
	private float		_time;
	private eFlowList	_nextFlow;
	/// <summary>
	/// When true, Run adds zero time, which freezes the logo and warning timers. Init sets it to
	/// false.
	/// </summary>
	private bool		_pause;

	//インターフェースデータ.
	[SerializeField]
	CmtUIEventSystem[]	_input;
	/// <summary>
	/// A fix-button change on this pad lets the player skip the logo or warning wait before its
	/// timer runs out.
	/// </summary>
	[SerializeField]
	CbuttonCtrl			_pad;
	// リソース情報.
	const int			c_charaIcn_resID = 2838;
	/// <summary>
	/// Loaded by the initialize10 step. Its prefab supplies the CsoundResources handed to the sound
	/// manager.
	/// </summary>
	const int			c_se_common_resID = 816;
	/// <summary>
	/// The list resources are loaded in turn by the filelistInit, soundlist and eventsoundlist
	/// steps. EndFlowProc unloads any of them still loading.
	/// </summary>
	public const int	c_soundlist_resID = 3277;
	public const int	c_eventsoundlist_resID = 3278;
	public const int	c_movielist_resID = 3279;

	//規約.
	private int				_termUrlVer;
	/// <summary>
	/// Set when the terms page is accepted. downloadCheck then writes the accepted version and the
	/// push flag to save data in one place.
	/// </summary>
	private bool			_termSave;

	//表示時間.
	const float cFW_TIME = 2.0f;
	/// <summary>
	/// Seconds the warnings stay up before fading out on their own; cFW_TIME plays the same role
	/// for the logo.
	/// </summary>
	const float cWARNING_TIME = 4.0f;
	
	/// <summary>
	/// Taken from the cover list in Setting. It shows the terms page and the device info page, and
	/// gets its margins set during fadein.
	/// </summary>
	CwebViewManager _webView;

	//--------------------------------------------
	//Private
	//--------------------------------------------
	//初期化ステートを変更.
	void SetInitState( eInitState state )
	{
		// Only stores the step. Unlike SetState it leaves _wait and _time alone, because the
		// loading steps use neither.
		_initState = state;
	}
	//ステートを変更.
	void SetState( eState state )
	{
		// Resetting _wait to 0 lets each state issue its request or dialog exactly once on entry.
		// Resetting _time starts its timer fresh.
		_state = state;
		_wait = 0;
		_time = 0.0f;
	}

	//警告描画設定
	void SetDrawWarning(bool draw)
	{
		// The five warning texts and their white background are always toggled together.
		_stateMgr[0].SetDraw((int)eGui.warning01, draw);
		_stateMgr[0].SetDraw((int)eGui.warning02, draw);
		_stateMgr[0].SetDraw((int)eGui.warning03, draw);
		_stateMgr[0].SetDraw((int)eGui.warning04, draw);
		_stateMgr[0].SetDraw((int)eGui.warning05, draw);
		_stateMgr[0].SetDraw((int)eGui.white_bg, draw);
	}
	
	//セッティング.
	void Setting()
	{
		// Error dialogs stay limited until fadein has requested the version-check dialog, where
		// this is switched back off.
		SetLimitErrorDialog( true );
		
		// The fade is white with a 0.5 s in-time and zero out-time. The logo and warning states
		// set the out-time to 0.5 before opening it.
		CfadeCtrl gui = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.fade ) as CfadeCtrl;
		gui.SetFadeColor( Color.white );
		gui.SetInTime( 0.5f );
		gui.SetOutTime( 0.0f );
		
		// One event system drives the flow input, the main GUI and the pad, so they all see the
		// same touches.
		SetInput( _input[(int)eInput.input] );
		SetScrollInput( _input[(int)eInput.scroll] );
		
		_stateMgr[ (int)eStateType.main ].SetGuiInput( (int)eStateType.main, _input[(int)eInput.input] );

		_pad.SetEventSystem( _input[(int)eInput.input] );
		_pad.SetRectScreenAll( true );

		//警告表示
		CguiChangeSprite changeGui = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.warning01 ) as CguiChangeSprite;
		// Each warning line takes its text from the local text table and shares one color, with
		// sizes alternating between 32 and 28.
		CfontObject fontObject = changeGui.GetFontObject(0);
		fontObject.SetText( CdataTable.Instance.GetLocalText( eLocalTextList.sp_warning01 ) );
		fontObject.SetColor( new Color32( 71, 97, 122, 255 ) );
		fontObject.SetFontSize( 32.0f );
		
		changeGui = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.warning02 ) as CguiChangeSprite;
		fontObject = changeGui.GetFontObject(0);
		fontObject.SetText( CdataTable.Instance.GetLocalText( eLocalTextList.sp_warning02 ) );
		fontObject.SetColor( new Color32( 71, 97, 122, 255 ) );
		fontObject.SetFontSize( 28.0f );
		
		changeGui = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.warning03 ) as CguiChangeSprite;
		fontObject = changeGui.GetFontObject(0);
		fontObject.SetText( CdataTable.Instance.GetLocalText( eLocalTextList.sp_warning03 ) );
		fontObject.SetColor( new Color32( 71, 97, 122, 255 ) );
		fontObject.SetFontSize( 32.0f );
		
		changeGui = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.warning04 ) as CguiChangeSprite;
		fontObject = changeGui.GetFontObject(0);
		fontObject.SetText( CdataTable.Instance.GetLocalText( eLocalTextList.sp_warning04 ) );
		fontObject.SetColor( new Color32( 71, 97, 122, 255 ) );
		fontObject.SetFontSize( 28.0f );

		changeGui = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.warning05 ) as CguiChangeSprite;
		fontObject = changeGui.GetFontObject(0);
		fontObject.SetText( CdataTable.Instance.GetLocalText( eLocalTextList.sp_warning05 ) );
		fontObject.SetColor( new Color32( 71, 97, 122, 255 ) );
		fontObject.SetFontSize( 32.0f );

		// Sets up the main GUI state and starts the fade-in that the warning state waits on while
		// its _wait is 0.
		_stateMgr[ (int)eStateType.main ].SetState( (int)eStateType.main, false );
		FadeIn();
		
		// Starts at warning, which skips the logo state.
		SetState( eState.warning );

		// Starting the chain at hostUrl makes the first Run send the host URL request.
		SetInitState( eInitState.hostUrl );
		_webView = _coverBase[ (int)eCover.webView ] as CwebViewManager;
	}
	
	//--------------------------------------------
	//基底クラスオーバライド
	//--------------------------------------------
	//初期化.
	protected override void Init()
	{
		CmenuStatus.tutorialID = 0;
	
		//レジストします.
		_flowMgr.AttachFlow( eFlowList.splash, this );
		
		// _state stays non until Begin runs Setting.
		_state			= eState.non;
		_time			= 0.0f;
		_wait			= 0;
		_pause			= false;
		_termSave		= false;
	}

	//削除.
	protected override void Term()
	{
		//レジストを解除します.
		_flowMgr.DetachFlow( eFlowList.splash, false );
	}
	
	//始まるとき.
	protected override void Begin()
	{
		//セッティング.
		Setting();
	}
	
	//サーバーリクエスト.
	protected override void RequestServer()
	{
	}
	
	//実行.
	protected override void Run()
	{
		// While paused the delta is zero. The delta is added after the switches, so a state
		// entered this frame, with _time reset to 0, still ends the frame holding this frame's
		// delta.
		float time = Ctime.GetUpdate();
		if( _pause )
		{
			time = 0.0f;
		}

		//-------------------
		//一回だけの処理。
		//-------------------
		switch( _initState )
		{
			// The host URL request is sent once. initialize01 waits for IsEndServer before
			// creating the effect and load managers.
			case eInitState.hostUrl:
				Cserver.RequestGetHostUrl();
				SetInitState( eInitState.initialize01 );
				break;
				
			case eInitState.initialize01:
				//---------------------------------
				// ここで先に初期化したいものたち.
				//---------------------------------
				if (IsEndServer()) 
				{
					//演出管理.
					CeffectManager.Initialize( "system/effectMgr" );
					CeffectManager.Instance.SetScale( 50.0f );
					
					//ロード管理.
					CloadManager.Initialize( "system/loadMgr" );

					SetInitState (eInitState.initialize02);
				}
				break;
				
			// The manager and box setup is spread over initialize02 to initialize10, one group per
			// frame, in a fixed order.
			case eInitState.initialize02:
				CmissionManager.Initialize();
				
				//キャラBOX.
				CcharaBox.Initialize();
				SetInitState( eInitState.initialize03 );
				break;
				
			case eInitState.initialize03:
				//GOD BOX.
				CgodBox.Initialize();

				//アイテムBOX.
				CitemBox.Initialize();
				SetInitState( eInitState.initialize04 );
				break;
				
			
			case eInitState.initialize04:
				//ギフトBOX.
				CgiftBox.Initialize();

				//衣装BOX.
				CcostumeBox.Initialize();
				SetInitState( eInitState.initialize05 );
				break;
				
			case eInitState.initialize05:
				//敵BOX.
				CenemyBox.Initialize();
				SetInitState( eInitState.initialize06 );	
				break;

			case eInitState.initialize06:	
				//ワールドBOX.
				CbaseParam<GateData>.Initialize();
				
				//表彰箱.
				CorbBox.Initialize();
				SetInitState( eInitState.initialize07 );
				break;
				
			case eInitState.initialize07:
				//タイトルシナリオBOX.
				CbaseParam<TitleData>.Initialize();
				
				//シナリオDATA.
				CbaseParam<ScenarioDetailData>.Initialize();
				SetInitState( eInitState.initialize08 );
				break;
				
			case eInitState.initialize08:
				//テストクラス初期化.
				Ctest.Initialize();
				SetInitState( eInitState.initialize09 );
				break;

			case eInitState.initialize09:
				//デッキ
				CdeckStatus.Initialize( 10 );
				//IAP
				CiapManager.Initialize("system/iapMgr");
				SetInitState( eInitState.initialize10 );
				break;

			case eInitState.initialize10:
				//フォトンマネージャー.
				CphotonManager.Initialize( "system/photonMgr" );
				// 購入要求を行うView
				CpurchaseView.Initialize("system/PurchaseView" );

				//push通知確認.
				if (CsaveData.PushCheck == false) 
				{
					// Asks for notification permission early when no push check is saved. The
					// pushCheck state repeats this check before showing its own prompt.
					CpushNotification.CheckPermit();
				}

				// バトルSEの読み込み
				CresourceManager.Instance.Load( c_se_common_resID, true, true );
				SetInitState( eInitState.seLoadWait );
				break;

			case eInitState.seLoadWait:
				if( CresourceManager.Instance.IsEnd( c_se_common_resID ) )
				{
					GameObject prefab = CresourceManager.Instance.GetAsset( c_se_common_resID ) as GameObject;
					// If the prefab is missing, no sound resources are added, but the chain still
					// moves on to the maintenance check.
					if( prefab != null )
					{
						CsoundResources resources = prefab.GetComponent<CsoundResources>();
						CsoundManagerCri.Instance.AddResources( resources );
					}
					SetInitState( eInitState.maintenanceCheck );
				}
				break;
				
			case eInitState.maintenanceCheck:
				// The start step waits for Cserver.IsEnd before it reads the maintenance flag.
				Cserver.RequestMaintenanceEndCheck ();
				SetInitState( eInitState.start );
				break;

			case eInitState.start:
				if( Cserver.IsEnd )
				{
					// Under maintenance the chain jumps to end, and no lists are loaded.
					if (Cserver.maintenance == false) {
						ZDS_TFileList filelist_list = CdataTable.Instance.GetFileListList();
						// Unloading before loading makes the list be read fresh. The sound, event
						// sound and movie lists follow the same pattern.
						CresourceManager.Instance.Unload( filelist_list.fileID, true );
						CresourceManager.Instance.Load( filelist_list.fileID, true, false );
						SetInitState( eInitState.filelist );
					} else {
						SetInitState( eInitState.end );
					}
				}
				break;				
			
			case eInitState.filelist:
				// Waits on the resource manager's IsEnd(false) rather than on a single ID, then
				// parses the text asset into the data table.
				if( CresourceManager.Instance.IsEnd(false) )
				{
					ZDS_TFileList filelist_list = CdataTable.Instance.GetFileListList();
					TextAsset text = CresourceManager.Instance.GetAsset(filelist_list.fileID) as TextAsset;
					CdataTable.Instance.InitFileList( text );
					SetInitState( eInitState.filelistInit );
				}
				break;
				
			// Each step waits until the previous table has finished initializing before it loads
			// the next list. Loading and parsing therefore overlap by one list at most.
			case eInitState.filelistInit:
				if( CdataTable.Instance.IsEndInitFileList() )
				{
					CresourceManager.Instance.Unload(c_soundlist_resID);
					CresourceManager.Instance.Load( c_soundlist_resID, true, false );
					SetInitState( eInitState.soundlist );
				}
				break;

			case eInitState.soundlist:
				if( CresourceManager.Instance.IsEnd(false) )
				{
					TextAsset text = CresourceManager.Instance.GetAsset(c_soundlist_resID) as TextAsset;
					CdataTable.Instance.InitSoundList( text );

					CresourceManager.Instance.Unload(c_eventsoundlist_resID);
					CresourceManager.Instance.Load( c_eventsoundlist_resID, true, false );
					SetInitState( eInitState.eventsoundlist );
				}
				break;
			
			case eInitState.eventsoundlist:
				if( CresourceManager.Instance.IsEnd(false) 
					&& CdataTable.Instance.IsEndInitSoundList() )
				{
					TextAsset text = CresourceManager.Instance.GetAsset(c_eventsoundlist_resID) as TextAsset;
					CdataTable.Instance.InitEventSoundList( text );

					CresourceManager.Instance.Unload(c_movielist_resID);
					CresourceManager.Instance.Load( c_movielist_resID, true, false );
					SetInitState( eInitState.movielist );
				}
				break;
				
			case eInitState.movielist:
				if( CresourceManager.Instance.IsEnd(false) 
					&& CdataTable.Instance.IsEndInitEventSoundList() )
				{
					TextAsset text = CresourceManager.Instance.GetAsset(c_movielist_resID) as TextAsset;
					CdataTable.Instance.InitMovieList( text );
					SetInitState( eInitState.charaLoad );
				}
				break;

			case eInitState.charaLoad:
				if (CdataTable.Instance.IsEndInitMovieList())
				{
					CresourceManager.Instance.Load(c_charaIcn_resID, true, true);
					
					SetInitState( eInitState.charaWait );
				}

				break;
			
			case eInitState.charaWait:
				if( CresourceManager.Instance.IsEnd(c_charaIcn_resID) )
				{
					// non marks the whole chain as finished, which releases the receiveIndex
					// state.
					SetInitState( eInitState.non );
				}
				
				break;
				
			// end is terminal. receiveIndex reacts to it by leaving for the title flow.
			case eInitState.end:
				break;
		}

		//-------------------
		//メインの処理。
		//-------------------
		CfadeCtrl fade = (CfadeCtrl)_stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.fade );
		// Most states use _wait as sub-steps. The display states go through 0: wait for the fade
		// to idle, 1: show and wait for the timer or a button, 2: fade out and move on.
		switch( _state )
		{
			// With cFW_TIME at 2.0, the logo leaves once _time exceeds 2.0 s, or as soon as the
			// fix button is pressed.
			case eState.logo:
				//ロゴの表示。
				if( _wait == 0 )
				{
					if( fade.GetState() == eGuiState.idle )
					{
						_time = 0.0f;
						_wait = 1;
						_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.logo, true );
						_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.fade, false );
					}
				}
				else if( _wait == 1 )
				{
					if( _time > cFW_TIME
						|| _pad.ChangeButtonState( eButtonState.fix ) )
					{
						_wait = 2;
						// Open starts covering the screen. Once IsFadeOut turns false, the logo is
						// hidden and the warning state begins.
						fade.Open();
						fade.SetOutTime( 0.5f );
						_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.fade, true );
					}
				}
				else
				{
					if( fade.IsFadeOut() == false )
					{
						_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.logo, false );
						SetState( eState.warning );
					}
				}
				break;
				
			case eState.warning:
				if( _wait == 0 )
				{
					if( fade.GetState() == eGuiState.idle )
					{
						_time = 0.0f;
						_wait = 1;
						SetDrawWarning( true );
						_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.fade, false );
					}
				}
				else if( _wait == 1 )
				{
					if( _time > cWARNING_TIME
						|| _pad.ChangeButtonState( eButtonState.fix ) )
					{
						_wait = 2;
						// Switches the fade to black before covering the warnings, so the
						// following fadein works from black instead of white.
						fade.SetFadeColor( Color.black );
						fade.SetOutTime( 0.5f );
						fade.Open();
						_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.fade, true );
					}
				}
				else
				{
					if( fade.IsFadeOut() == false )
					{
						SetDrawWarning( false );
						SetState( eState.fadein );
					}
				}
				break;
				
			case eState.fadein:
				if( _wait == 0 )
				{
					if( fade.GetState() == eGuiState.idle )
					{
						_stateMgr[ (int)eStateType.main ].SetState( (int)eGui.fade, false );
						_wait = 1;
					}
				}
				else if(  _wait == 1)
				{
					// The resolution is changed once per run, guarded by CmenuStatus.resolution.
					// The original screen size is saved first.
					if (CmenuStatus.resolution == false) 
					{
						CmenuStatus.resolution = true;

						//ベースサイズを保存.
						CmenuStatus.BaseWidth = Screen.width;
						CmenuStatus.BaseHeight = Screen.height;

						//解像度の変更.
						if (Screen.height > 1136.0f) 
						{
							// Example: on a 1440 by 2560 screen the aspect is 0.5625. The height
							// is capped to 1136 and the width becomes 639, with the cast
							// truncating.
							float aspect = (float)Screen.width / (float)Screen.height;
							float height = 1136.0f;
							float width = height * aspect;
							Screen.SetResolution ((int)width, (int)height, false);
						}
					}
					_wait = 2;
				}
				else if(  _wait == 2)
				{
					// Margins are set one frame after the possible resolution change.
					_webView.SetMargins();
					_wait = 3;
				}
				else if( _wait == 3 )
				{
					_wait = 4;
					// Close starts revealing the screen. When IsFadeIn turns false, the
					// version-check dialog is shown.
					fade.Close();
					fade.SetOutTime( 0.5f );
					_stateMgr[ (int)eStateType.main ].SetDraw( (int)eGui.fade, false );
				}
				else
				{
					if( fade.IsFadeIn() == false )
					{
						ClearDialogInfo();
						
						// This dialog stays up while master data is received. appCheck later calls
						// NextDialog(-1) and waits for IsEndDialog.
						RequestDialog (CguiCoDlgConv.eTitle.confirm, CdataTable.Instance.GetLocalText(eLocalTextList.version_check), null);
						StartDialog( -900.0f );
						SetLimitErrorDialog( false );
						
						SetState( eState.receiveIndex );
					}
				}
				break;
				
			case eState.receiveIndex:
				// The master index request goes out only after the loading chain reaches non. It
				// is sent once, on the _wait 0 frame.
				if( _initState == eInitState.non )
				{
					if( _wait == 0 )
					{
						Cserver.ReceiveMasterDataIndex( false );
						_wait = 1;
					}
					else if( IsEndServer() )
					{
						SetState( eState.receiveErr );
					}
				}
				else if( _initState == eInitState.end )
				{
					// Maintenance path: goes straight to the title flow, with no master data
					// fetched.
					EndProc( eFlowList.title, 0.0f, 0.25f );
					
					SetState( eState.end );
				}
				break;
				
			case eState.receiveErr:
				if( _wait == 0 )
				{
					_wait = 1;
					Cserver.ReceiveMasterData( Cserver.eMasterDataType.errorCode );
				}
				else if( IsEndServer() )
				{
					SetState( eState.appCheck );
				}
				break;
				
			// The first frame only advances _wait. The dialog is advanced once the server is idle.
			case eState.appCheck:
				if( _wait == 0 )
				{
					_wait = 1;
				}
				else if( IsEndServer() )
				{
					if( _wait == 1 )
					{
						NextDialog( -1 );
						_wait = 2;
					}
					else if( IsEndDialog() )
					{
						SetState( eState.receiveUrl );
					}
				}
				break;
				
				
				
			// The URL master fetched here is what GetMasterURL reads in termCheck and
			// behaviorCheck.
			case eState.receiveUrl:
				if( _wait == 0 )
				{
					Cserver.ReceiveMasterData( Cserver.eMasterDataType.url );
					_wait = 1;
				}
				else if( IsEndServer() )
				{
					SetState( eState.receiveText );
				}
				break;
				
			case eState.receiveText:
				if( _wait == 0 )
				{
					Cserver.ReceiveMasterData( Cserver.eMasterDataType.text );
					_wait = 1;
				}
				else if( IsEndServer() )
				{
					SetState( eState.receiveBgMaster );
				}
				break;
				
			// The background master is fetched first, then the home background list is requested
			// without a session.
			case eState.receiveBgMaster:
				if( _wait == 0 )
				{
					Cserver.ReceiveMasterData( Cserver.eMasterDataType.bg );
					_wait = 1;
				}
				else if( IsEndServer() )
				{
					SetState( eState.receiveBg );
				}
				
				break;
				
			case eState.receiveBg:
				if( _wait == 0 )
				{
					Cserver.RequestHomeBgListNoSession();
					_wait = 1;
				}
				else if( IsEndServer() )
				{
					SetState( eState.termCheck );
				}
				
				break;
				
			case eState.termCheck:
				// The terms page opens only if URL master entry 4 exists and its version differs
				// from the saved AgreementVer. For example, saved 2 against master 3 opens it,
				// while a missing entry skips to behaviorCheck.
				UrlMasterData term = Cserver.GetMasterURL(4);
				if( term != null 
				 	&& CsaveData.AgreementVer != term.version )
				{
					// The version is kept here and written to save data only in downloadCheck.
					_termUrlVer = term.version;
					_webView.SetUrlId( term.id );
					_webView.Open();
					
					SetState( eState.termEnd );
				}
				else
				{
					SetState( eState.behaviorCheck );
				}
				break;
				
			case eState.termEnd:
				if( _webView.IsEnd() )
				{
					// A pushId of 0 counts as acceptance. Any other value shows the text 349 and
					// 350 dialog, and termError then returns to termCheck, which reopens the page.
					if( _webView.pushId == 0 )
					{
						_termSave = true;
						SetState( eState.behaviorCheck );
					}
					else
					{
						ClearDialogInfo();
						RequestDialog( Cserver.GetMasterTextText( 349 ), Cserver.GetMasterTextText( 350 ), new sDlgConvBtnInfo[] { new sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.confirm, CguiGaBtnDlg.eTexture.blue, true ) } );
						StartDialog( -900.0f );
						SetState( eState.termError );
					}
				}
				
				break;
				
			case eState.termError:
				if( IsEndDialog() )
				{
					SetState( eState.termCheck );
				}
				break;
				
			case eState.behaviorCheck:
				// The device info page opens at most once per save data, because DeviceCheck is
				// set before it opens.
				if( CsaveData.DeviceCheck == false )
				{
					UrlMasterData urlMaster = Cserver.GetMasterURL( 9 );
					if( urlMaster != null 
						&& string.IsNullOrEmpty(urlMaster.path) == false )
					{
						CsaveData.DeviceCheck = true;
						_webView.SetUrlId( urlMaster.id );
						_webView.Open();
					}
					else
					{
						SetState( eState.pushCheck );
					}
				}
				SetState( eState.behaviorEnd );
				break;
				
			// Waits for the web view to close before reading option defaults.
			case eState.behaviorEnd:
				if( _webView.IsEnd() )
				{
					SetState( eState.initOption );
				}
				break;

			case eState.initOption:
				// The option master is fetched only while no push check is saved. Otherwise _wait
				// 2 goes straight on to pushCheck.
				if( _wait == 0 )
				{
					if( CsaveData.PushCheck == false )
					{
						Cserver.ReceiveMasterData( Cserver.eMasterDataType.option );
						_wait = 1;
					}
					else
					{
						_wait = 2;
					}
				}
				else if( _wait == 1 )
				{
					if( IsEndServer() )
					{
						OptionMasterData master = Cserver.GetMasterOption( 1 );
						// If option master entry 1 is missing, the current options are kept.
						if( master != null )
						{
							// Each volume array is indexed by eOptVoice bgm, se and voice,
							// separately for the game, menu and event contexts.
							CmenuStatus.option.gameBgmVolume	= master.gameVolume[ (int)eOptVoice.bgm ];
							CmenuStatus.option.gameSeVolume		= master.gameVolume[ (int)eOptVoice.se ];
							CmenuStatus.option.gameVoiceVolume	= master.gameVolume[ (int)eOptVoice.voice ];
							CmenuStatus.option.menuBgmVolume	= master.menuVolume[ (int)eOptVoice.bgm ];
							CmenuStatus.option.menuSeVolume		= master.menuVolume[ (int)eOptVoice.se ];
							CmenuStatus.option.menuVoiceVolume	= master.menuVolume[ (int)eOptVoice.voice ];
							CmenuStatus.option.eventBgmVolume	= master.eventVolume[ (int)eOptVoice.bgm ];
							CmenuStatus.option.eventSeVolume	= master.eventVolume[ (int)eOptVoice.se ];
							CmenuStatus.option.eventVoiceVolume	= master.eventVolume[ (int)eOptVoice.voice ];
							
							CmenuStatus.option.hitSeverity		= master.sensitivity;
							CmenuStatus.option.vibration		= master.vibrationFlag;

							CmenuStatus.option.pushAp			= master.apPushFlag;
							CmenuStatus.option.pushBp			= master.bpPushFlag;
							CmenuStatus.option.pushLimited		= master.areaPushFlag;
							CmenuStatus.option.pushSchedule		= master.eventPushFlag;
							CmenuStatus.option.pushInfo			= master.notificationPushFlag;
							
							CmenuStatus.option.rejectTimeEnable	= master.timerEnableFlag;
							// The start and end times are two-element arrays, copied element by
							// element.
							CmenuStatus.option.rejectStart[0]	= master.timerStartTime[0];
							CmenuStatus.option.rejectStart[1]	= master.timerStartTime[1];
							CmenuStatus.option.rejectEnd[0]		= master.timerEndTime[0];
							CmenuStatus.option.rejectEnd[1]		= master.timerEndTime[1];
							
							
						}
						_wait = 2;
					}
				}
				else
				{
					SetState( eState.pushCheck );
				}
				break;

			case eState.pushCheck:
				// Sub-steps: 0 asks, or skips to 4 once a push check is saved. 1 reads the answer.
				// 2 shows the follow-up text 381 after a refusal. 3 waits for a button. 4 moves
				// on.
				if( _wait == 0 )
				{
					if( CsaveData.PushCheck == false )
					{
						CpushNotification.CheckPermit();
						
						ClearDialogInfo();
						RequestDialog( CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText( 380 ), new sDlgConvBtnInfo[] 
												{ new sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true ), 
												  new sDlgConvBtnInfo( 1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true )} );
						StartDialog( -900.0f );
						_wait = 1;
					}
					else
					{
						_wait = 4;
					}
				}
				else if( _wait == 1 )
				{
					// -1 means no button has been pressed yet.
					int btn_id = GetDlgPushBtn( GetDispDialogIdx() );
					
					if( btn_id != -1 )
					{
						bool flag = false;
						// Button 0 (yes) goes straight to 3. Any other button goes to 2, which
						// first shows the follow-up dialog.
						if( btn_id == 0 )
						{
							//OK
							flag = true;
							_wait = 3;
						}
						else
						{
							//NG
							flag = false;
							_wait = 2;
						}

						// The single answer sets all five push categories at once.
						CmenuStatus.option.pushAp			= flag;
						CmenuStatus.option.pushBp			= flag;
						CmenuStatus.option.pushInfo			= flag;
						CmenuStatus.option.pushLimited		= flag;
						CmenuStatus.option.pushSchedule		= flag;
						
					}
				}
				else if( _wait == 2 )
				{
					if( IsEndDialog() )
					{
						ClearDialogInfo();
						RequestDialog( CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText( 381 ), new sDlgConvBtnInfo[] { new sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.confirm, CguiGaBtnDlg.eTexture.blue, true ) } );
						StartDialog( -900.0f );
						_wait = 3;
					}
				}
				else if( _wait == 3 )
				{
					int btn_id = GetDlgPushBtn( GetDispDialogIdx() );

					if( btn_id != -1 )
					{
						_wait = 4;
					}
				}
				else if( _wait == 4 )
				{
					SetState( eState.downloadCheck );
				}

				break;
				
			case eState.downloadCheck:
				
				// In this flow, PushCheck is set true only together with a terms acceptance.
				// AgreementVer is written here rather than when the page closes.
				if( _termSave )
				{
					_termSave = false;
					CsaveData.AgreementVer = _termUrlVer;
					CsaveData.PushCheck = true;
				}
				
				// Without a title movie, the 352 dialog is shown and then the download flow
				// starts. Otherwise the title movie flow starts at once.
				if( false == CtitleMovie.IsMovieExist() )
				{
					if( _wait == 0 )
					{
						_wait = 1;
						ClearDialogInfo();
						RequestDialog( CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText( 352 ), new sDlgConvBtnInfo[] { new sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.confirm, CguiGaBtnDlg.eTexture.blue, true ) } );
						StartDialog( -900.0f );
					}
					else if( IsEndDialog() )
					{
						// BGダウンロードへ遷移
						EndProc( eFlowList.download, 0.0f, 0.25f );
						SetState( eState.end );
					}
				}
				else
				{
					EndProc( eFlowList.title_movie, 0.0f, 0.25f );
					
					SetState( eState.end );
				}
				break;
				
			// Idles after EndProc until the flow is switched.
			case eState.end:
				break;
		}

		_time += time;
	}
	
	//GUI計算.
	protected override void CalcGui()
	{
		
	}
	
	//終了処理.
	protected override void EndFlowProc()
	{
		// Disables every input, then unloads each list resource whose load has not finished, so no
		// load is left pending after the scene ends.
		for( int i=0; i<_input.Length; i++ )
		{
			_input[i].Enabled = false;
		}
		ZDS_TFileList filelist_list = CdataTable.Instance.GetFileListList();
		if( CresourceManager.Instance.IsEnd( filelist_list.fileID, false ) == false )
		{
			CresourceManager.Instance.Unload( filelist_list.fileID, true );
		}
		if( CresourceManager.Instance.IsEnd( c_soundlist_resID, false ) == false )
		{
			CresourceManager.Instance.Unload( c_soundlist_resID, true );
		}
		if( CresourceManager.Instance.IsEnd( c_movielist_resID, false ) == false )
		{
			CresourceManager.Instance.Unload( c_movielist_resID, true );
		}
		if( CresourceManager.Instance.IsEnd( c_eventsoundlist_resID, false ) == false )
		{
			CresourceManager.Instance.Unload( c_eventsoundlist_resID, true );
		}
	}
}
