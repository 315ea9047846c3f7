/*
 * Drives one screen, or flow, through a per-frame state machine: an optional tutorial save, one or
 * more server requests, then resource, voice and movie loading, an interactive idle phase, and a
 * timed, faded hand-off of the next flow to CflowManager. Derived screens plug in through the
 * empty virtual hooks, which the Unity callbacks and EndProc call at fixed points. Alongside the
 * main state it runs a queue-driven dialog system in four slots and a stack of error dialogs that
 * suspends the current state and later restores it. A tutorial layer reads CtutorialCtrl records
 * to block input, draw arrows, show text and force game outcomes. Cover objects cloned in Awake
 * get delegates back into this class, so they can end the flow, drive dialogs and issue tutorial
 * commands, and every Update ends by raising all layer managers to the highest layer found.
 */
using UnityEngine;
using System.Collections.Generic;
using elrinex.entity;
using prironor.ui;

public class CflowBase : MonoBehaviour
{
	/// <summary>
	/// Display type that ends GetDispTelop's search: once an entry of this type adds text, the
	/// outer loop stops after this type, so later display types in the master list are not
	/// collected.
	/// </summary>
	public const int c_telopContainOnlyType		= 3001;
	/// <summary>
	/// Display type whose fallback master text is skipped in GetDispTelop; its entries appear only
	/// when the player's telop data carries its own message.
	/// </summary>
	public const int c_telopFriendGachaType		= 8001;

	/// <summary>
	/// Destination written by EndProc; OnDestroy passes it to the motion resource manager's
	/// UnloadFile.
	/// </summary>
	protected eFlowList NextFlowNo
	{
		get
		{
			return _nextFlowInfo.flowNo;
		}
	}

	/// <summary>
	/// Set in Awake from CflowManager.Initialize; it supplies the current and previous flow and
	/// receives the next flow and the exception-flow setting.
	/// </summary>
	protected CflowManager		_flowMgr;
	/// <summary>
	/// Shared purchase view from CpurchaseView.Instance. The AP button or a not-enough-gold error
	/// opens it, it receives input systems and the master layer, and OnDestroy closes it.
	/// </summary>
	protected CpurchaseView		_shopMgr;
	/// <summary>
	/// Exists only while a main or sub tutorial runs, created in Awake or
	/// CheckTutorialDownLoadFlow; most tutorial queries below return their neutral value (false, 0
	/// or -1) while it is null.
	/// </summary>
	CtutorialCtrl		_tutorial = null;

	/// <summary>
	/// Screen-local state managers; UpdateStateLayer includes their maximum layers last, so they
	/// get a layer at least as high as the shared GUI managers.
	/// </summary>
	[SerializeField]
	protected CstateManager[]	_stateMgr;
	/// <summary>
	/// Prefab references that Awake replaces with instances parented to this object; load, ready,
	/// end, unload, term, input and layer calls are forwarded to every non-null entry.
	/// </summary>
	[SerializeField]
	protected CcoverBase[]		_coverBase;
	/// <summary>
	/// Keyboard prefab, replaced in Awake by an instance parented to this object and released
	/// through Term in OnDestroy.
	/// </summary>
	[SerializeField]
	protected Ckeyboard			_keyboard;
	/// <summary>
	/// Motion resource prefab, instantiated in Awake. It is made ready when loading completes, told
	/// of the flow end in EndProc, and unloaded and terminated in OnDestroy.
	/// </summary>
	[SerializeField]
	protected CmotionResManager	_motionResMgr;

	/// <summary>
	/// While set, Update uses zero elapsed time, so the flow timer, dialog timers and tutorial
	/// clock stop, though the state switch still runs each frame.
	/// </summary>
	protected bool						_flowPause = false;
	/// <summary>
	/// Copied from the current tutorial record's pause column; when set, only the tutorial
	/// controller receives zero elapsed time.
	/// </summary>
	protected bool						_tutorialPause = false;
	/// <summary>
	/// Set from value01 by tutorial command 10; IsTutorialNotRecoverClap reports it only while a
	/// tutorial controller exists.
	/// </summary>
	private bool						_tutorialClapLimit = false;
	/// <summary>
	/// Number of request rounds the server state runs before loading. Example with 2: request,
	/// success (index 1), request again, success (index 2), then load. Derived screens raise it to
	/// chain requests from RequestServer.
	/// </summary>
	protected int						_requestServerLoopNum	= 1;	//!< サーバ通信のループ数
	/// <summary>
	/// Rounds finished so far; it grows after each success or close-type error and is compared with
	/// _requestServerLoopNum.
	/// </summary>
	protected int						_requestServerIdx;
	/// <summary>
	/// Lowest layer UpdateStateLayer will use, set from outside through SetMasterLayer.
	/// </summary>
	private short						_masterLayer;
	/// <summary>
	/// Layer chosen by the latest UpdateStateLayer pass, readable through GetCurrentMasterLayer.
	/// </summary>
	private short						_currentMasterLayer;
	/// <summary>
	/// Event system given to SetInput. The tutorial code writes its allowed-touch rectangles into
	/// it, and EndProc disables it so no presses land once the flow starts ending.
	/// </summary>
	private CmtUIEventSystem			_mainMenuInput;
	/// <summary>
	/// Seconds spent in the current flow state; SetFlowState resets it and Update adds the frame
	/// time after the state switch.
	/// </summary>
	private float						_flowTimer;
	/// <summary>
	/// Delay copied from EndProc; the wait state holds until _flowTimer exceeds it.
	/// </summary>
	private float						_waitTime;
	/// <summary>
	/// Read from the flow table's parameter column in Start; enables the parameter bar and menu
	/// buttons and lets RunMainMenu pick destinations.
	/// </summary>
	private bool						_useParameter = false;
	/// <summary>
	/// Current step of the state machine in Update; change it only through SetFlowState so the
	/// timer restarts.
	/// </summary>
	private CflowBase.eFlowState		_flowState;
	/// <summary>
	/// Pending destination; mainMenu marks a destination chosen from the menu bar.
	/// </summary>
	private CflowBase.sNextFlowInfo		_nextFlowInfo;
	/// <summary>
	/// Set by ErrorEndProc. EndProc then does not send flow_next, the flow manager is told the move
	/// is forced, and OnDestroy only drops the resource layer, disconnects CphotonManager and
	/// clears the tutorial ID instead of running the normal unload.
	/// </summary>
	protected bool						_forcinFlowNext = false;
	/// <summary>
	/// Turns on when loading completes and gates Run, CalcGui and the menu bar; an error dialog
	/// turns it off and restores the saved value when dismissed.
	/// </summary>
	private bool						_calcUpdate;
	/// <summary>
	/// When true, the idle state ignores the back button; EndMainMenuProc clears it when a flow
	/// ends.
	/// </summary>
	private bool						_baseBackLock = false;	//!< 戻る操作のロック
	/// <summary>
	/// One slot per eDlgIdx, built in Awake; each holds a page queue, a button history and its own
	/// small state machine run by RunDialog.
	/// </summary>
	private sDlgInfo[]					_dlgInfo;
	/// <summary>
	/// Status of the current request and resource work; its flowServerEnd gates IsEndServer.
	/// </summary>
	private sErrorInfo					_errorInfo;
	/// <summary>
	/// Stack of shown error dialogs; the last entry decides how errDlg reacts and which state is
	/// restored when it closes.
	/// </summary>
	private List<sErrorListInfo>		_errorList;
	/// <summary>
	/// Fade settings chosen in EndProc and applied when the wait state ends, plus the fade-in
	/// progress marker used by FadeIn.
	/// </summary>
	private CflowBase.sFadeInfo			_fadeInfo;

	// 積んだリソースレイヤー番号
	private int							_pushLayerNo;

	/// <summary>
	/// Forced-outcome flags set from value01 by tutorial commands 30, 36 and 35 respectively, read
	/// by game screens through the IsTutorial accessors.
	/// </summary>
	private bool						_gameKillFlg;
	private bool						_gameNotKillFlg;
	private bool						_gameDaikichiFlg;
	/// <summary>
	/// True when Awake found the main tutorial unfinished (finish flag 0 missing or false); passed
	/// to covers and consulted for back-button and forced-exit handling.
	/// </summary>
	private bool						_tutorialFlg = false;

	/// <summary>
	/// Telop display ID last applied; SetTelopID rebuilds notices only when a different ID arrives,
	/// and Awake resets it to 0.
	/// </summary>
	private int							_telopId;
	
	/// <summary>
	/// When set, EndProc marks the transition as an exception flow even if IsExceptionFlow does not
	/// match, provided no earlier branch in EndProc applied.
	/// </summary>
	private bool						_exceptionFlow;
	

	// ================================================================================
	// ユーザー限定継承用関数
	// ================================================================================

	/*! overrideして、画面の初期化処理を記載して下さい。
	 */
	virtual protected void Init(){}


	/*! overrideして、Init内で生成して使用されているクラスを破棄して下さい。
	 */
	virtual protected void Term(){}

	/*! サーバと通信を行う際に制御設定を呼び出して下さい。
	 */
	virtual protected void RequestServer(){}
	/// <summary>
	/// Called after each successful server response, before the round counter advances; a
	/// close-type error also advances the counter but skips this call.
	/// </summary>
	virtual protected void SettingServerInfo(){}

	/*! 使用するファイルを読み込むよう、overrideして設定して下さい。
	 */
	virtual protected void LoadFile(){}


	/*! 使用したファイルを開放処理を呼び、overrideして処理して下さい。
	 */
	virtual protected void UnloadFile(){}

	/*! overrideして、画面のstartに使う処理を記載して下さい。
	 */
	virtual protected void Begin(){}

	/*! overrideして、画面のupdateに使う処理を記載して下さい。
	 */
	virtual protected void Run(){}
	/// <summary>
	/// Called from LateUpdate, and only while the state is idle.
	/// </summary>
	virtual protected void LateRun(){}
	/// <summary>
	/// Called every frame right after Run while _calcUpdate is set.
	/// </summary>
	virtual protected void CalcGui(){}

	/*! 画面が移行する前に呼ばれるので、overrideして処理して下さい。
	 */
	virtual protected void EndFlowProc(){}


	/*! 画面の遷移の処理が終了したかを返すので、overrideして処理して下さい。
	 */
	virtual protected bool IsEndFlow(){ return true; }


	// ================================================================================
	// 継承先用の呼び出し関数
	// ================================================================================

	/*! チュートリアルのフローか確認する
	 */
	protected bool IsTutorial()
	{
		// Reflects only the finish flags read in Awake, not whether a tutorial controller exists.
		return _tutorialFlg;
	}

	/*! チュートリアルIDの取得
	 */
	protected int GetTutorialID()
	{
		// Returns 0 when no controller exists, so callers can treat 0 as no tutorial.
		int ret = 0;
		if( _tutorial != null )
		{
			ret = _tutorial.GetTutorialID();
		}
		return ret;
	}

	/*! チュートリアル中か確認する
	 */
	protected bool IsTutorialNotGameDetail()
	{
		// Any nonzero ID counts, so this is also true for sub tutorials.
		return( 0 != GetTutorialID() );
	}

	/*! 初回ゲートのチュートリアルか確認
	 */
	protected bool IsOnlyFirstGate()
	{
		// True when the finish flags are missing or empty, or when flag 1 is unset.
		bool ret = false;
		if( CuserStatus.GetUserData().tutorialFinishFlag == null ||
			CuserStatus.GetUserData().tutorialFinishFlag.Length == 0 ||
			!CuserStatus.GetUserData().tutorialFinishFlag[ 1 ] )
		{
			// 初回しか使いません
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// Chooses the flow to resume at while the first tutorial (flag 0) is unfinished, otherwise
	/// returns home. It creates the controller if needed, seeding the start ID when no flags exist
	/// yet, and mirrors the ID into CmenuStatus. It then returns the record's flowID, with a side
	/// effect per target flow; a missing record also yields home.
	/// </summary>
	protected eFlowList CheckTutorialDownLoadFlow()
	{
		eFlowList ret = eFlowList.home;
		if( CuserStatus.GetUserData().tutorialFinishFlag == null ||
			CuserStatus.GetUserData().tutorialFinishFlag.Length == 0 ||
			!CuserStatus.GetUserData().tutorialFinishFlag[ 0 ] )
		{
			// 最初のチュートリアル途中だった場合
			if( _tutorial == null )
			{
				_tutorial = new CtutorialCtrl();
				if( CuserStatus.GetUserData().tutorialFinishFlag == null ||
					CuserStatus.GetUserData().tutorialFinishFlag.Length == 0 )
				{
					// 初回時
					CuserStatus.GetUserData().tutorialID = CtutorialCtrl.c_startTutorialID;
				}
				// An existing controller keeps its ID; only a new one is seeded from the saved ID.
				_tutorial.InitSetTutorialID( (int)CuserStatus.GetUserData().tutorialID );
			}
			CmenuStatus.tutorialID = CuserStatus.GetUserData().tutorialID;

			ZDS_TTutorialList tutorialData = CdataTable.Instance.GetTutorialList( (int)CuserStatus.GetUserData().tutorialID );
			if( tutorialData != null )
			{
				ret = (eFlowList)tutorialData.flowID;
				// Resuming into game02 marks the game as a resume; event_select with value01 of 1
				// switches the scenario menu to 1; eventt stores the record's scenario for the
				// story loader.
				switch( ret )
				{
				case eFlowList.game02:
					// ゲーム画面から開始の場合は復帰にする
					CgameStatus.resume = true;
					break;
				case eFlowList.event_select:
					// メニューが違うときは変更する
					if( tutorialData.value01 == 1 )
					{
						CscenarioStatus.menuNo = 1;
					}
					break;
				case eFlowList.eventt:
					// イベント直開始はストーリーに反映しておく
					Cevent.SetLoadScenarioID( tutorialData.scenarioId );
					break;
				}
			}
		}
		return ret;
	}

	/*! ゲーム系のチュートリアルデータの読み込んで良いタイミングで呼ぶ
	 */
	protected void LoadTutorialGameData()
	{
		if( _tutorial != null )
		{
			// The same first-stage load the load state performs, for screens that need the
			// tutorial game data at another point.
			_tutorial.Load( true, (int)_flowMgr.GetFlow() );
		}
	}

	/*! コマンドの設定
	 * @param		command		CtutorialCtrl.eCommand		各画面でコマンドの認識
	 * @param		success		bool						コマンド成功
	 * @param		delay		float						コマンド実行後の待機時間
	 * @retval		更新があった場合true リストビューの生成が必要など
	 */
	protected bool SetTutorialCommand( CtutorialCtrl.eCommand command, bool success = true, float delay = 0.0f )
	{
		// Reports a command for the current flow. If the controller moves to a new record,
		// CheckTutorialSetting applies it at once, and since most record actions report their own
		// completion through this method again, several consecutive records can apply within one
		// call. Returns whether the record changed, which callers use to rebuild views.
		bool ret = false;
		if( _tutorial != null )
		{
			_tutorial.SetCommand( _flowMgr.GetFlow(), command, success, delay );
			ret = _tutorial.IsUpdateTutorial();
			if( ret )
			{
				CheckTutorialSetting( _tutorial.GetTutorial() );
			}
		}
		return ret;
	}

	/*! チュートリアルのセーブを行う
	 * @param		local		bool		チュートリアルの進行度をローカルにのみ保存
	 */
	protected void StartTutorialSave( bool local = false )
	{
		// Entered from the tutorialSave state. When the current record is a save step for this
		// flow, it sets finish flag 0 once the end tutorial ID is reached. It then sends progress
		// to the server, or for a local save keeps only value01 as the stored ID, and writes local
		// save data. Otherwise it sends any pending sub-tutorial flags.
		if( IsSaveTutorial() )
		{
			// Read before flag 0 can change, so FinishTutorial is reported only on the save that
			// turns the flag from false to true.
			bool bTutorialEnd = CuserStatus.GetUserData().tutorialFinishFlag != null &&
				CuserStatus.GetUserData().tutorialFinishFlag.Length > 0 &&
				CuserStatus.GetUserData().tutorialFinishFlag[ 0 ];
			int nextTutorialID = _tutorial.GetTutorialID();
			int localSaveTutorialID = nextTutorialID;
			// For a local save, the stored resume ID is the record's value01 rather than the
			// controller's next ID.
			if( _tutorial.GetTutorial() != null )
			{
				localSaveTutorialID = _tutorial.GetTutorial().value01;
			}

			// TutorialFinishFlagの値を操作
			if( CuserStatus.GetUserData().tutorialFinishFlag == null ||
				CuserStatus.GetUserData().tutorialFinishFlag.Length == 0 )
			{
				// Twenty flags are allocated on the first save; command 33 only reserves
				// sub-tutorial indices below the array length.
				CuserStatus.GetUserData().tutorialFinishFlag = new bool[ 20 ];
			}
			// The OR keeps flag 0 set once any save has set it.
			CuserStatus.GetUserData().tutorialFinishFlag[ 0 ] =
				CuserStatus.GetUserData().tutorialFinishFlag[ 0 ] || ( nextTutorialID == CtutorialCtrl.c_endTutorialID );

			if( !local )
			{
				if( !bTutorialEnd && CuserStatus.GetUserData().tutorialFinishFlag[ 0 ] )
				{
					// チュートリアルを終えた
					CadjustManager.Instance.FinishTutorial();
				}
				// チュートリアル進行度の保存
				Cserver.RequestSetPlayerProgress( nextTutorialID, 1, CuserStatus.GetUserData().tutorialFinishFlag );
				// On the server path, the stored ID becomes the controller's next ID once the
				// progress request is queued.
				CuserStatus.GetUserData().tutorialID = (long)nextTutorialID;
			}
			else
			{
				 CuserStatus.GetUserData().tutorialID = localSaveTutorialID;
			}

			// ローカルセーブ
			CloginState.Save();
			CsaveData.Save();
		}
		else if( CmenuStatus.subTutorialSave )
		{
			// セーブ禁止の途中のデータが入っていたりここに入る
			if( CuserStatus.GetUserData().tutorialFinishFlag != null &&
				CmenuStatus.GetFinishFlag() != null &&
				CuserStatus.GetUserData().tutorialFinishFlag.Length == CmenuStatus.GetFinishFlag().Length )
			{
				//　チュートリアルIDは前のままで、フラグを保存
				Cserver.RequestSetPlayerProgress( (int)CuserStatus.GetUserData().tutorialID, 1, CmenuStatus.GetFinishFlag() );
				CmenuStatus.subTutorialSave = false;
			}
		}

		// Reported even when nothing was saved, so the controller always receives a save command
		// from this state.
		if( local )
		{
			// コマンド終了
			SetTutorialCommand( CtutorialCtrl.eCommand.local_save );
		}
		else
		{
			// コマンド終了
			SetTutorialCommand( CtutorialCtrl.eCommand.save );
		}
	}

	/*! チュートリアルで、今からデータをセーブする場かを確認する
	 */
	protected bool IsSaveTutorial()
	{
		// True only when the record belongs to the current flow and its command is 8 or 9, which
		// the inline notes mark as save_end and local_save_end.
		bool ret = false;
		if( _tutorial != null )
		{
			ZDS_TTutorialList tutorialData = _tutorial.GetTutorial();
			if( tutorialData != null && tutorialData.flowID == (int)_flowMgr.GetFlow() )
			{
				if( 8 == _tutorial.GetTutorialCommand() ||	// save_end
					9 == _tutorial.GetTutorialCommand() )	// local_save_end
				{
					ret = true;
				}
			}
		}
		return ret;
	}

	/*! チュートリアルの初期画面か確認する
	 */
	protected bool IsNotStatusTutorial()
	{
		// True when the record's flowID is 17 or 0; requires a current record whenever a
		// controller exists.
		bool ret = false;
		if( _tutorial != null )
		{
			if( 17 == _tutorial.GetTutorial().flowID ||
				0 == _tutorial.GetTutorial().flowID )
			{
				ret = true;
			}
		}
		return ret;
	}

	/*! チュートリアル【交流ゲート】プレゼント終わりを設定する
	 */
	protected void SetTutorialClosePresent()
	{
		// Sends present_close with its success argument set to true.
		bool block = true;
		SetTutorialCommand( CtutorialCtrl.eCommand.present_close, block );
	}

	/*! 守護石の位置を設定するチュートリアルか確認する
	 */
	protected bool IsTutorialSetGodPos()
	{
		// Matches flowID 14, noted inline as game_talk.
		bool ret = false;
		if( _tutorial != null &&
			14 == _tutorial.GetTutorial().flowID )	// 14: game_talk
		{
			ret = true;
		}
		return ret;
	}

	/*! ゲームの文初期位置の設定
	 *
	 * @param		charaIdx		int		キャラクターのインデックス番号
	 */
	protected void SetTutorialBunStart( int charaIdx )
	{
		if( _tutorial != null )
		{
			// The controller returns an arrow index to hide, or -1 for none; any record change it
			// caused is applied afterwards.
			int SetCharaIndex = _tutorial.SetBunStart( charaIdx );
			if( SetCharaIndex != -1 )
			{
				DrawTutorialArrow( false, SetCharaIndex );
			}

			if( _tutorial.IsUpdateTutorial() )
			{
				CheckTutorialSetting( _tutorial.GetTutorial() );
			}
		}
	}

	/*! 【絆ゲーム頭突き】指定の文が出きるまで弾かせないようにする
	 *
	 * @retval		判定する数 -1で制限解除
	 */
	protected int GetTutorialLimitStepNum()
	{
		// Returns the record's value01 while command 37 is active, otherwise -1, meaning no limit.
		int ret = -1;
		if( _tutorial != null &&
			37 == _tutorial.GetTutorialCommand() )	// game_bun_ignore
		{
			ret = _tutorial.GetTutorial().value01;
		}
		return ret;
	}

	/*! 【絆ゲーム強制大吉】フラグの確認
	 *
	 * @retval		true:大吉 false:大吉でない
	 */
	protected bool IsTutorialForcingDaikichi()
	{
		return _gameDaikichiFlg;
	}

	/*! 押出し位置の設定
	 *
	 * @param		charaIdx		int		位置座標を設定するキャラクターのインデックス
	 * @param		position		Vector3	設定座標
	 */
	protected void SetTutorialCharaPosition( int charaIdx, Vector3 position )
	{
		if( _tutorial != null )
		{
			_tutorial.SetPosition( charaIdx, position );
		}
	}

	/*! 【絆ゲーム頭突き】指定の文が出きるまで弾かせないようにする
	 */
	protected int GetTutorialLimitCatapult()
	{
		// Returns value01 while command 17 is active, otherwise -1.
		int ret = -1;
		if( _tutorial != null && 
			17 == _tutorial.GetTutorialCommand() )	// test_enemy_limit
		{
			ret = _tutorial.GetTutorial().value01;
		}
		return ret;
	}

	/*! 【絆ゲーム頭突き】発射できない様に制限をかける
	 *
	 */
	protected bool IsTutorialLimitBun()
	{
		// True only while command 21 is active.
		bool ret = false;
		if( _tutorial != null && 
			21 == _tutorial.GetTutorialCommand() )	//test_bun_limit
		{
			ret = true;
		}
		return ret;
	}

	/*! 文を強制回復させる
	 */
	protected bool IsTutorialRecoverBun()
	{
		// True only while command 20 is active.
		bool ret = false;
		if( _tutorial != null && 
			20 == _tutorial.GetTutorialCommand() )	//test_bun_recover
		{
			ret = true;
		}
		return ret;
	}

	/*! 拍手を回数回復させない
	 */
	protected bool IsTutorialNotRecoverClap()
	{
		// The flag set by command 10 is reported only while a controller exists; with none it
		// reads false.
		bool ret = false;
		if( _tutorial != null)
		{
			ret = _tutorialClapLimit;
		}
		return ret;
	}

	/*! 【絆ゲーム拍手】拍手を強制回復させる
	 */
	protected bool IsTutorialRecoverClap()
	{
		// True only while command 23 is active.
		bool ret = false;
		if( _tutorial != null && 
			23 == _tutorial.GetTutorialCommand() )	//test_clap_recover
		{
			ret = true;
		}
		return ret;
	}
	
	/*! 何ターン分強制回復させるかを取得
	 * @retval		負の値：回復させない 0以上:指定のターンまで回復させる
	 */
	protected int GetTutorialRecoverSkill()
	{
		// Returns a fixed 3 while command 25 is active and -1 otherwise; the record's values are
		// not consulted.
		int ret = -1;
		if( _tutorial != null &&
			25 == _tutorial.GetTutorialCommand()	//test_skill_recover
			)
		{
			ret = 3;
		}

		return ret;
	}

	/*! 敵を倒す
	 */
	protected bool IsTutorialKillEnemy()
	{
		return _gameKillFlg;
	}

	/*! 敵を必ず出さない flag
	 */
	protected bool IsTutorialNotKillEnemy()
	{
		return _gameNotKillFlg;
	}

	/*! 通信だけ行う
	 */
	protected bool IsTutorialRequestOnly()
	{
		// True only while command 28 is active.
		bool ret = false;
		if( _tutorial != null &&
			28 == _tutorial.GetTutorialCommand()
		)
		{
			ret = true;
		}
		
		return ret;
	}

	/*! デッキ編成のスクロールをロックする flag
	 */
	protected bool IsTutorialLockDeckScroll()
	{
		// True when the current record's flowID is 14 or 15; no command check is made.
		bool ret = false;
		if( _tutorial != null && _tutorial.GetTutorial() != null)
		{
			if(_tutorial.GetTutorial().flowID == 15 || _tutorial.GetTutorial().flowID == 14)
			{
				 ret = true;
			}
		}
		return ret;
	}

	/*! Tipsを表示する
	 */
	protected bool IsTutorialDispTips()
	{
		// True while command 2 is active.
		bool ret = false;
		if( _tutorial != null )
		{
			ret = ( 2 == _tutorial.GetTutorialCommand() );
		}
		return ret;
	}

	/*! チュートリアルデータの更新があるか確認する
	 */
	protected bool IsUpdateTutorial()
	{
		bool ret = false;
		if( _tutorial != null )
		{
			ret = _tutorial.IsUpdateTutorial();
		}
		return ret;
	}

	/*! 共通チュートリアル設定確認
	 * @param		tutorialData	ZDS_TTutorialList		チュートリアルデータ
	 */
	private void CheckTutorialSetting( ZDS_TTutorialList tutorialData )
	{
		// inputのブロック設定
		CheckTutorialInput( tutorialData );

		// A null record stops here after CheckTutorialInput above has already lifted all input
		// restrictions.
		if( tutorialData == null ) { return; }

		// Records for another flow are skipped; flowID 0 applies to whichever flow is current.
		if( tutorialData.flowID != (int)_flowMgr.GetFlow() && tutorialData.flowID != 0)
		{
			return;
		}

		// update
		_tutorialPause = !( tutorialData.pause == 0 );

		// pos
		CautoReplace.eVPosition pos = CautoReplace.eVPosition.Center;

		// posSetting 1, 2 or 3 picks the horizontal anchor used to shift positions; other values
		// keep Center.
		switch( tutorialData.posSetting )
		{
		case 1:
			pos = CautoReplace.eVPosition.Center;
			break;

		case 2:
			pos = CautoReplace.eVPosition.Left;
			break;

		case 3:
			pos = CautoReplace.eVPosition.Right;
			break;

		default:
			break;
		}

		// Offset
		Vector2 ofs = CautoReplace.GetOfsReplace( pos, 9.0f, 16.0f, 640.0f );

		// cmd selects the action. Most cases report their completion command at once so the
		// controller can move on. The text case 2 completes later through dlg_close, sent when the
		// dialog or tips close (RunDialog, OpenTips or the idle state).
		switch( tutorialData.cmd )
		{
		case 2:	// テキスト表示
		{
			string text = "##テキストの設定がされていないか取得できません##";
			if( tutorialData.value01 != 0 )
			{
				text = Cserver.GetMasterTextText( tutorialData.value01 );
			}

			// The narumi slot is reset and one page is queued per textID entry, stopping at the
			// first 0.
			ClearDialogInfo( (int)eDlgIdx.narumi );
			bool tipsBtn = false;
			Sprite[] tipsSpr = null;
			for( int i = 0 ; i < tutorialData.textID.Length ; ++i )
			{
				// A 0 in the first entry means the record shows tips images instead of text; a 0
				// later only ends the page list.
				if( 0 == tutorialData.textID[ i ] )
				{
					if( 0 == i )
					{
						tipsSpr = _tutorial.GetTipsSpr();
						tipsBtn = true;
					}
					break;
				}
				text = Cserver.GetMasterTextText( tutorialData.textID[ i ] );
				RequestDialog( (int)eDlgIdx.narumi, CguiCoDlgConv.eTitle.confirm, text,
					new sDlgConvBtnInfo[]{ new sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink ) },
					null );
			}

			// Dialog depth is -900 normally and -1260 on game02; StartDialog and OpenTips put the
			// fade 10 units behind, for example -1250 on the game screen.
			float zPos = -900.0f;
			// ゲーム画面の時は位置を調整
			if( eFlowList.game02 == _flowMgr.GetFlow() )
			{
				zPos = -1260.0f;
			}

			if( tipsBtn )
			{
				// Tips表示
				OpenTips( tipsSpr, zPos );
			}
			else
			{
				// 通常ダイアログ
				StartDialog( (int)eDlgIdx.narumi, zPos );
			}
			break;
		}

		// Command 10 turns the clap limit on when value01 is nonzero.
		case 10: // 拍手回数の制限
			_tutorialClapLimit = !( tutorialData.value01 == 0 );
			SetTutorialCommand( CtutorialCtrl.eCommand.clap_limit );
			break;

		// Arrow value01 is shown at the record's position shifted by the anchor offset in x and y;
		// z and degree are used as given.
		case 4: // 矢印を出す
			DrawTutorialArrow( true, tutorialData.value01, tutorialData.position[ 0 ] + ofs.x, tutorialData.position[ 1 ] + ofs.y, tutorialData.position[ 2 ], tutorialData.degree );
			SetTutorialCommand( CtutorialCtrl.eCommand.arrow_open );
			break;

		// Hides arrow value01 and passes the record's delay to the completion command.
		case 5: // 矢印を消す
			DrawTutorialArrow( false, tutorialData.value01 );
			SetTutorialCommand( CtutorialCtrl.eCommand.arrow_close, true, tutorialData.delay );
			break;

		// Arrow 0 goes 80 units above the position the controller stored for index value01, at
		// depth -850, pointing at 270 degrees; a stored (100, 200) gives an arrow at (100, 280,
		// -850).
		case 6: // 矢印を神様に出す
		{
			Vector3 pos2 = _tutorial.GetPosition( tutorialData.value01 );
			DrawTutorialArrow( true, 0, pos2.x, pos2.y + 80.0f, -850.0f, 270.0f );
			SetTutorialCommand( CtutorialCtrl.eCommand.arrow_open_gameGod );
			break;
		}

		// Arrow 0 goes 94 units above stored position 0. Input is limited to one rectangle of
		// rect01's width and height centred there, replacing what CheckTutorialInput set; position
		// (0, 0) with size 200 by 100 gives Rect(-100, -50, 200, 100).
		case 7: // 矢印を新キャラに出す
		{
			Vector3 pos2 = _tutorial.GetPosition( 0 );
			DrawTutorialArrow( true, 0, pos2.x, pos2.y + 94.0f, pos2.z, 270.0f );
			Rect[] rectArray = new Rect[1];
			rectArray[0] = new Rect( pos2.x - tutorialData.rect01[2] / 2.0f, pos2.y - tutorialData.rect01[3] / 2.0f, tutorialData.rect01[2], tutorialData.rect01[3]);
			_mainMenuInput.SetRectArray( rectArray );
			SetTutorialCommand( CtutorialCtrl.eCommand.arrow_open_boxNewChara );
			break;
		}

		// Commands 30, 35 and 36 copy value01 into the kill, daikichi and not-kill flags read by
		// game screens.
		case 30:
			_gameKillFlg = !( tutorialData.value01 == 0 );
			SetTutorialCommand( CtutorialCtrl.eCommand.kill_flg );
			break;
		
		// Only reserves the save: the finish flags with index value01 go to CmenuStatus and
		// subTutorialSave is set, and StartTutorialSave sends them later when it is not on a save
		// step. An index outside the flag array reserves nothing but still reports end_sub.
		case 33:
			// サブチュートリアルの終了フラグを保存予約
			if( CuserStatus.GetUserData().tutorialFinishFlag != null &&
				tutorialData.value01 < CuserStatus.GetUserData().tutorialFinishFlag.Length )
			{
				CmenuStatus.subTutorialSave = true;
				CmenuStatus.SetSaveFinishFlag( CuserStatus.GetUserData().tutorialFinishFlag, tutorialData.value01 );
			}
			SetTutorialCommand( CtutorialCtrl.eCommand.end_sub );
			break;

		case 35:
			_gameDaikichiFlg = !( tutorialData.value01 == 0 );
			SetTutorialCommand( CtutorialCtrl.eCommand.forcing_daikichi_flg );
			break;

		case 36:
			_gameNotKillFlg = !( tutorialData.value01 == 0 );
			SetTutorialCommand( CtutorialCtrl.eCommand.not_kill_flg );
			break;

		}
	}

	/*! チュートリアル用のArrow出現を制御する
	 * @param		draw			出すかどうか
	 * @param		arrowIdx		設定を行うArrowIndex
	 * @param		posX			位置X
	 * @param		posY			位置Y
	 * @param		posZ			位置Z
	 * @param		degree			回転向き
	 */
	private void DrawTutorialArrow( bool draw, int arrowIdx, float posX = 0.0f, float posY = 0.0f, float posZ = 0.0f, float degree = 0.0f )
	{
		// Arrow GUIs are numbered consecutively from tutorialArrowNo, so arrowIdx is an offset;
		// OnDestroy hides offsets 0 to 2.
		CmainMenu.Instance.GetStateMgr().SetDraw( (int)CstateManager.eMainGui.tutorialArrowNo + arrowIdx, draw, 0.0f, false );
		if( draw )
		{
			CguiGaIcnBossVec arrow = CmainMenu.Instance.GetStateMgr().GetGui( (int)CstateManager.eMainGui.tutorialArrowNo + arrowIdx ) as CguiGaIcnBossVec;
			if( arrow != null )
			{
				arrow.SetPosition( new Vector3( posX, posY, posZ ) );
				// The icon's angle is degree plus 180, so the 270 used by callers becomes 450.
				arrow.SetDegree( degree + 180.0f );
			}
		}
	}

	/*! チュートリアル用のインプット制御設定指示
	 * @param		tutorialData	ZDS_TTutorialList		チュートリアルデータ
	 */
	private void CheckTutorialInput( ZDS_TTutorialList tutorialData )
	{
		// Without an input system nothing changes, not even a clear.
		if( _mainMenuInput == null ) { return; }

		// InputBlockの設定
		if( tutorialData == null )
		{
			// 制限を完全解除
			_mainMenuInput.SetRectArray( null );
			return;
		}
		if( tutorialData.flowID != (int)_flowMgr.GetFlow() && tutorialData.flowID != 0 )
		{
			return;
		}

		// rect01Setting 0 leaves any previous restriction in place rather than clearing it.
		if( 0 == tutorialData.rect01Setting )
		{
			return;
		}

		// rect01 counts only with at least four values and a positive width. rect02 is considered
		// only after rect01 counted and needs its own nonzero setting and four values, giving 0, 1
		// or 2 rectangles.
		int count = 0;
		if( tutorialData.rect01 != null &&
			tutorialData.rect01.Length >= 4 &&
			tutorialData.rect01[ 2 ] > 0.0f
			)
		{
			count++;
			if( 0 != tutorialData.rect02Setting &&
				tutorialData.rect02 != null &&
				tutorialData.rect02.Length >= 4 )
			{
				count++;
			}
		}

		// No usable rectangle lifts the restriction entirely.
		if( count == 0 )
		{
			// 制限を完全解除
			_mainMenuInput.SetRectArray( null );
			return;
		}

		// 制限がかかる時
		Rect[] rectArray = new Rect[ count ];
		Rect rect = new Rect();
		int design = 0;
		for( int i = 0 ; i < count ; ++i )
		{
			switch( i )
			{
			// default shares case 0; i only takes the values 0 and 1 here.
			default:
			case 0:
				design = tutorialData.rect01Setting;
				rect = new Rect( tutorialData.rect01[ 0 ], tutorialData.rect01[ 1 ], tutorialData.rect01[ 2 ], tutorialData.rect01[ 3 ] );
				break;
			case 1:
				design = tutorialData.rect02Setting;
				rect = new Rect( tutorialData.rect02[ 0 ], tutorialData.rect02[ 1 ], tutorialData.rect02[ 2 ], tutorialData.rect02[ 3 ] );
				break;
			}
			CautoReplace.eVPosition pos = CautoReplace.eVPosition.Center;

			// Each rectangle's setting picks its own anchor; 0 or unknown values keep Center.
			switch( design )
			{
			default:
				break;
			case 1:	// 中央
				pos = CautoReplace.eVPosition.Center;
				break;

			case 2:	// 左
				pos = CautoReplace.eVPosition.Left;
				break;

			case 3:	// 右
				pos = CautoReplace.eVPosition.Right;
				break;
			}

			// Only x and y are shifted, and width and height stay as stored; with setting 2, the
			// rectangle moves by the Left anchor offset.
			Vector2 ofs = CautoReplace.GetOfsReplace( pos, 9.0f, 16.0f, 640.0f );
			rect.x += ofs.x;
			rect.y += ofs.y;
			rectArray[ i ] = rect;
		}
		_mainMenuInput.SetRectArray( rectArray );
	}

	/*! 通信の終了フラグを返す
	 * @retval		bool		終了フラグ
	 */
	protected bool IsEndServer()
	{
		// True only when Cserver has finished and Update has handled the result with no error
		// dialog left, because flowServerEnd is cleared while a request runs and set once its
		// outcome is handled.
		return Cserver.IsEnd && _errorInfo.flowServerEnd;
	}

	protected bool IsSuccessServer()
	{
		return Cserver.IsSuccess;
	}

	/// <summary>
	/// These flags come from the dismissed error entry (notGold, notResumeGame) and are cleared
	/// whenever a new request is running.
	/// </summary>
	protected bool IsNotEnoughError()
	{
		return _errorInfo.notEnoughError;
	}

	protected bool IsNotResumeGame()
	{
		return _errorInfo.notResumeGame;
	}

	/// <summary>
	/// Pushes an entry with the current state, the calc flag and whether the normal dialog was
	/// hidden, shows the err slot with buttons chosen by type, and switches to errDlg. Entries
	/// stack, and a later dismissal restores the saved state.
	/// </summary>
	private void StartErrorDialog( int errorType, string message )
	{
		sErrorListInfo info;
		info = new sErrorListInfo();
		// Run, CalcGui and the menu bar stop while the error is shown; the old value returns with
		// the entry.
		info.preCalcUpdate = _calcUpdate;
		_calcUpdate = false;
		// Restarts the buy-button staging used by the notGold case in errDlg.
		_errorInfo.wait = 0;
		info.backState = _flowState;
		info.errorType = errorType;
		info.closeCmnDlg = false;
		// A running normal dialog is hidden under the error and shown again once the last error
		// closes.
		if( !IsEndDialog( (int)eDlgIdx.normal ) )
		{
			info.closeCmnDlg = true;
			CmainMenu.Instance.GetStateMgr().SetDraw( _dlgInfo[ (int)eDlgIdx.normal ].dlgGuiNo , false, 0.0f, false );
		}
		sDlgConvBtnInfo[] btn = null;
		switch( errorType )
		{
		case (int)eErrorType.notError:
			//エラー無しを設定
			break;
		case (int)eErrorType.retry:
		case (int)eErrorType.assetBandle:
		case (int)eErrorType.soundDownload:
		case (int)eErrorType.movieDownload:
			btn = new sDlgConvBtnInfo[]{
				new sDlgConvBtnInfo( (int)eErrorDlgRetryBtn.retry, CguiGaBtnDlg.eTexture.connect_retry, CguiGaBtnDlg.eTexture.yellow ),
				new sDlgConvBtnInfo( (int)eErrorDlgRetryBtn.title, CguiGaBtnDlg.eTexture.title, CguiGaBtnDlg.eTexture.yellow ) };
			break;
		
		case (int)eErrorType.close:
			btn = new sDlgConvBtnInfo[]{
				new sDlgConvBtnInfo( (int)eErrorDlgCloseBtn.close, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink ) };
			break;
		case (int)eErrorType.notGold:
			btn = new sDlgConvBtnInfo[]{
				new sDlgConvBtnInfo( (int)eErrorDlgNotBtn.buy, CguiGaBtnDlg.eTexture.purchase, CguiGaBtnDlg.eTexture.yellow ),
				new sDlgConvBtnInfo( (int)eErrorDlgNotBtn.close, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink ) };
			info.notEnoughError = true;
			break;
		case (int)eErrorType.home:
			btn = new sDlgConvBtnInfo[]{
				new sDlgConvBtnInfo( (int)eErrorDlgMoveBtn.move, CguiGaBtnDlg.eTexture.home, CguiGaBtnDlg.eTexture.yellow )
			};
			break;
		case (int)eErrorType.title:
			btn = new sDlgConvBtnInfo[]{
				new sDlgConvBtnInfo( (int)eErrorDlgMoveBtn.move, CguiGaBtnDlg.eTexture.title, CguiGaBtnDlg.eTexture.yellow ) };
			break;
		case (int)eErrorType.maintenance:
			btn = new sDlgConvBtnInfo[]{
				new sDlgConvBtnInfo( (int)eErrorDlgCloseBtn.close, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink ) };
			break;
		case (int)eErrorType.notResumeGame:
			info.notResumeGame = true;
			btn = new sDlgConvBtnInfo[]{
				new sDlgConvBtnInfo( (int)eErrorDlgCloseBtn.close, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink ) };
			break;
		case (int)eErrorType.storePage:
			btn = new sDlgConvBtnInfo[]{
				new sDlgConvBtnInfo( (int)eErrorDlgAppUpdateBtn.store, CguiGaBtnDlg.eTexture.store, CguiGaBtnDlg.eTexture.yellow ) };
			break;
		case (int)eErrorType.storePageFAQ:
			btn = new sDlgConvBtnInfo[]{
				new sDlgConvBtnInfo( (int)eErrorDlgAppUpdateBtn.store, CguiGaBtnDlg.eTexture.store, CguiGaBtnDlg.eTexture.yellow ) };
			break;
		// Unknown types are rewritten to retry, so errDlg handles them with the retry and title
		// buttons.
		default:
			// 不明なエラーはリトライ扱い
			info.errorType = (int)eErrorType.retry;
			btn = new sDlgConvBtnInfo[]{
				new sDlgConvBtnInfo( (int)eErrorDlgRetryBtn.retry, CguiGaBtnDlg.eTexture.connect_retry, CguiGaBtnDlg.eTexture.yellow ),
				new sDlgConvBtnInfo( (int)eErrorDlgRetryBtn.title, CguiGaBtnDlg.eTexture.title, CguiGaBtnDlg.eTexture.yellow ) };
			break;
		}

		ClearDialogInfo( (int)eDlgIdx.err );
		RequestDialog( (int)eDlgIdx.err, CguiCoDlgConv.eTitle.confirm, message, btn, null );
		// Errors open at depth -950, with their fade 10 units behind at -940.
		StartDialog( (int)eDlgIdx.err, -950.0f );
		SetFlowState( eFlowState.errDlg );

		_errorList.Add( info );
	}

	private void OpenTips( Sprite[] spr, float zPos )
	{
		// With no sprites, dlg_close is reported at once so the tutorial is not left on tips that
		// cannot show.
		if( spr == null || spr.Length == 0 )
		{
			// リクエストだけされてtips画像が取得できなかった時
			SetTutorialCommand( CtutorialCtrl.eCommand.dlg_close );
			return;
		}

		// tips設定
		CguiTuTiDspAll tips = CmainMenu.Instance.GetStateMgr().GetGui( (int)CstateManager.eMainGui.tutorialTipsAll ) as CguiTuTiDspAll;
		CguiObject fade = CmainMenu.Instance.GetStateMgr().GetGui( (int)CstateManager.eMainGui.masterHide );
		tips.SetTips( spr );
		tips.SetPosition( new Vector3( 0.0f, 0.0f, zPos ) );
		tips.UpdateTransform();
		CmainMenu.Instance.GetStateMgr().SetDraw( (int)CstateManager.eMainGui.tutorialTipsAll, true, 0.0f, false );
		// Opened before UpdateStateLayer so the tips take part in the layer pass; the darkening
		// masterHide then goes 10 units behind them.
		tips.Open( 0.0f );
		UpdateStateLayer();

		// 暗幕オン
		CmainMenu.Instance.GetStateMgr().SetDraw( (int)CstateManager.eMainGui.masterHide, true, 0.0f, false );
		fade.SetPosition( new Vector3( 0.0f, 0.0f, zPos + 10.0f ) );
		fade.UpdateTransform();
	}

	/*! 極限エラー
	 */
	protected void SetLimitErrorDialog( bool limit )
	{
		// While set, Update shows no connecting indicator and skips its end-of-request and
		// end-of-resource handling, so neither raises an error dialog and flowServerEnd keeps its
		// last value.
		_errorInfo.limit = limit;
	}

	/*! デフォルトのダイアログに情報を送る
	 * @param		title		string		タイトル文字列
	 * @param		text		string		テキスト文字列
	 * @param		btnInfo		sDlgConvBtnInfo		ボタン情報
	 */
	protected void RequestDialog( string title, string text, params sDlgConvBtnInfo[] btnInfo )
	{
		// Both short overloads queue on slot 0, the normal dialog.
		RequestDialog( 0, title, text, btnInfo );
	}
	protected void RequestDialog( CguiCoDlgConv.eTitle title, string text, params sDlgConvBtnInfo[] btnInfo )
	{
		RequestDialog( 0, title, text, btnInfo );
	}

	/*! ダイアログに情報を送る
	 * @param		idx			int			ダイアログインデックス
	 * @param		title		string		タイトル文字列
	 * @param		text		string		テキスト文字列
	 * @param		btnInfo		sDlgConvBtnInfo		ボタン情報
	 */
	protected void RequestDialog( int idx, string title, string text, sDlgConvBtnInfo[] btnInfo, sDlgConvItemInfo[] itemInfo = null )
	{
		// The string-title form stores texture non, which tells RunDialog to use the string title.
		sDlgConvDispInfo info = new sDlgConvDispInfo();
		info.title = title;
		info.text = text;
		info.btnInfoArray = btnInfo;
		info.itemInfoArray = itemInfo;
		info.texture = CguiCoDlgConv.eTitle.non;
		_dlgInfo[ idx ].dispNewInfoList.Add( info );
	}
	protected void RequestDialog( int idx, CguiCoDlgConv.eTitle title, string text, sDlgConvBtnInfo[] btnInfo, sDlgConvItemInfo[] itemInfo = null )
	{
		// The texture form leaves title null, and RunDialog shows the texture title.
		sDlgConvDispInfo info = new sDlgConvDispInfo();
		info.texture = title;
		info.text = text;
		info.btnInfoArray = btnInfo;
		info.itemInfoArray = itemInfo;
		_dlgInfo[ idx ].dispNewInfoList.Add( info );
	}
	
	protected void RequestDialog( int idx, sDlgConvDispInfo info )
	{
		_dlgInfo[ idx ].dispNewInfoList.Add( info );
	}

	/*! 押されたボタンのidを記録しておくリストをクリアする：0
	 */
	protected void ClearDialogInfo()
	{
		// Pages queued by RequestDialog accumulate, so callers clear a slot before queuing a new
		// sequence.
		ClearDialogInfo( 0 ); 
	}
	/*! 押されたボタンのidを記録しておくリストをクリアする：Idx指定
	 */
	protected void ClearDialogInfo( int idx )
	{
		_dlgInfo[ idx ].dispIdx = 0;
		_dlgInfo[ idx ].pushBtnList.Clear();
		_dlgInfo[ idx ].dispNewInfoList.Clear();
	}

	/*! ダイアログに情報を送った後、表示を開始する
	 */
	protected void StartDialog( float zPos = -900.0f )
	{
		StartDialog( (int)eDlgIdx.normal, zPos );
	}

	/*! ダイアログに情報を送った後、表示を開始する
	 * @param		idx						int						ダイアログインデックス
	 */
	protected void StartDialog( int idx, float zPos )
	{
		// A slot already showing is hidden first, so the setting state waits for the GUI to close
		// before showing the new page. Queued pages are kept; only the page index and button
		// history reset.
		if( !IsEndDialog( idx ) )
		{
			CmainMenu.Instance.GetStateMgr().SetDraw( _dlgInfo[ idx ].dlgGuiNo , false, 0.0f, false );
		}
		CguiObject dialog = CmainMenu.Instance.GetStateMgr().GetGui( _dlgInfo[ idx ].dlgGuiNo );
		CguiObject fade = CmainMenu.Instance.GetStateMgr().GetGui( _dlgInfo[ idx ].fadeGuiNo );

		dialog.SetPosition( new Vector3( 0.0f, 0.0f, zPos ) );
		dialog.UpdateTransform();
		// The fade sits 10 units behind the dialog.
		fade.SetPosition( new Vector3( 0.0f, 0.0f, zPos + 10.0f ) );
		fade.UpdateTransform();
		_dlgInfo[ idx ].dispIdx = 0;
		_dlgInfo[ idx ].pushBtnList.Clear();
		// RunDialog does the actual setup on the next Update.
		SetDialogState( idx, eDlgState.setting );
	}

	protected void OpenDialogFade( float zPos )
	{
		// Shows masterHide as 70 percent black at the given depth, independent of any dialog slot.
		CfadeCtrl fade = CmainMenu.Instance.GetStateMgr().GetGui( (int)CstateManager.eMainGui.masterHide ) as CfadeCtrl;
		fade.SetPosition( new Vector3( 0.0f, 0.0f, zPos ) );
		fade.SetFadeColor( new Color( 0.0f, 0.0f, 0.0f, 0.7f ) );
		fade.UpdateTransform();
		CmainMenu.Instance.GetStateMgr().SetDraw( (int)CstateManager.eMainGui.masterHide, true, 0.0f, false );
	}
	protected void CloseDialogFade() { CmainMenu.Instance.GetStateMgr().SetDraw( (int)CstateManager.eMainGui.masterHide, false, 0.0f, false ); }

	/*! 次のダイアログ情報を再生する
	 * @param		pushIdx					押されたボタンのindex
	 */
	protected void NextDialog( int pushIdx = -1 )
	{
		// Acts only while the normal dialog is idle: records pushIdx as that page's press and
		// moves to wait. Unlike SetDialogState it keeps the slot timer, so time already spent idle
		// counts toward the 0.2 second wait.
		if( _dlgInfo[ (int)eDlgIdx.normal ].state != eDlgState.idle ) { return; }
		_dlgInfo[ (int)eDlgIdx.normal ].pushBtnList.Add( pushIdx );
		_dlgInfo[ (int)eDlgIdx.normal ].state = eDlgState.wait;
	}

	/*! ConvDialogのStateを取得する
	 * @retval		eGuiState				ダイアログステータス
	 */
	protected eGuiState GetDialogGuiState()
	{
		// Reads the dialogConv GUI directly, whichever slot is in use.
		return CmainMenu.Instance.GetStateMgr().GetGui( (int)CstateManager.eMainGui.dialogConv ).GetState();
	}

	/*! ダイアログを進行し終わり、なくなったかを確認する
	 * @retval		bool		終了ならTrue
	 */
	protected bool IsEndDialog() { return IsEndDialog( (int)eDlgIdx.normal ); }
	protected bool IsEndErrorDialog() { return IsEndDialog( (int)eDlgIdx.err ); }
	/// <summary>
	/// Only state non counts as ended; the end state still waits for the GUI to finish closing.
	/// </summary>
	protected bool IsEndDialog( int idx ) { return _dlgInfo[ idx ].state == eDlgState.non; }

 	/*! 表示中のダイアログ情報の番号を取得する
	 */
	protected int GetDispDialogIdx()
	{
		return _dlgInfo[ (int)eDlgIdx.normal ].dispIdx;
	}

	/*! ダイアログの戻り値を取得する
	 * @param		index					int						ダイアログのボタンの配列の添え字番号
	 * @retval		ダイアログの管理番号	int						ダイアログで管理している番号
	 */
	protected int GetDlgPushBtn( int index ) 
	{
		return GetDlgPushBtn( (int)eDlgIdx.normal, index );
	}
	/// <summary>
	/// index is the page number, and entry n is the press recorded for page n; returns -1 when
	/// fewer presses are recorded.
	/// </summary>
	protected int GetDlgPushBtn( int dlgIdx, int index ) 
	{
		int result = -1;
		if( index >= _dlgInfo[ dlgIdx ].pushBtnList.Count ) { return result; }
		return _dlgInfo[ dlgIdx ].pushBtnList[index];
	}
	protected int[] GetDlgPushBtn() { return _dlgInfo[ (int)eDlgIdx.normal ].pushBtnList.ToArray(); }

	/*! フェード演出を開始
	 *
	 * @param		fadeTime		float	フェード全体にかかる秒数
	 */
	protected void FadeIn( float fadeTime = 0.25f )
	{
		// Marks the fade-in as started. Update moves the marker to 2 on the next frame, then polls
		// IsFadeIn and reports fadein to the tutorial once the fade has ended.
		CfadeManager.Instance.FadeIn( fadeTime );
		_fadeInfo.fadein = 1;	// 開始
	}

	/*! 押されたバックボタンの取得
	 * @retval		戻るメニューの管理番号	index	基本画面の戻るフロー
	 */
	protected int GetPushBackBtn()
	{
		// Returns the container menu's pressed button, or -1. On Android, Escape while the
		// container accepts presses returns 0, except on title, where it opens the quit dialog;
		// while the main tutorial runs, Escape counts only on title.
		int ret = -1;
		CstateManager stateMgr = CmainMenu.Instance.GetStateMgr();
		CguiCoCont cont = stateMgr.GetGui( (int)( CstateManager.eMainGui.container ) ) as CguiCoCont;
		if( cont != null )
		{
			CmenuCtrl menuCtrl = cont.GetMenuCtrl();
			if( menuCtrl != null )
			{
				ret = menuCtrl.GetPushBtn();
			}
		}

		if( Application.platform == RuntimePlatform.Android &&
			cont.IsPush() )
		{
			// チュートリアル中は、タイトル以外では受け取らない
			if( !IsTutorial() || eFlowList.title == _flowMgr.GetFlow() )
			{
				// MenuがPushを受け取る時でだけ処理が行う
				if( Input.GetKeyDown( KeyCode.Escape ) )
				{
					// 押されている
					if( eFlowList.title == _flowMgr.GetFlow() )
					{
						// ゲームを終了する
						ClearDialogInfo();
						// The quit question goes to the normal slot, and quitDlg then waits for it
						// to close.
						RequestDialog( CguiCoDlgConv.eTitle.confirm, 
							CdataTable.Instance.GetLocalText( eLocalTextList.dlg_quit_app ),
							new sDlgConvBtnInfo[] {
								new sDlgConvBtnInfo( (int)eQuitDlgBtn.yes, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue ),
								new sDlgConvBtnInfo( (int)eQuitDlgBtn.no, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink )
							} );
						StartDialog();
						SetFlowState( CflowBase.eFlowState.quitDlg );
					}
					else
					{
						// 通常の戻る
						ret = 0;
					}
				}
			}
		}
		return ret;
	}

	/*! 基本コンテナにテクスチャを設定する
	 * @param		texture		画面に出すテクスチャ名
	 */
	protected void SetContainTexture( CguiCoCont.eTexture texture )
	{
		CstateManager stateMgr = CmainMenu.Instance.GetStateMgr();
		CguiCoCont cont = stateMgr.GetGui( (int)( CstateManager.eMainGui.container ) ) as CguiCoCont;
		if( cont != null )
		{
			cont.SetTexture( texture );
		}
	}

	/*! 戻るボタンの基本状態をロックする
	 */
	protected void SetBaseBackLock( bool backLock ) { _baseBackLock = backLock; }

	/*! 遷移リストから戻る画面を求める
	 */
	private eFlowList GetPrevFlow( eFlowList nowFlow )
	{
		// Resolution order: no flow-table row gives non; the flow manager's exception return flow
		// wins; then the table's prevFlow; then the per-flow rules below. A non result makes the
		// idle state ignore the back press.
		eFlowList ret = eFlowList.non;
		ZDS_TFlowList list = CdataTable.Instance.GetFlowList( (int)nowFlow );
		if( list == null ){ return eFlowList.non; }

		ret = _flowMgr.GetExceptionPrevFlow();
		//例外で戻るべき画面が設定されていない場合は通常の戻るを探す
		if( ret == eFlowList.non )
		{
			ret = (eFlowList)list.prevFlow;
			if( ret == eFlowList.non )
			{
				// CflowManager.prevFlowで取ると戻り先が変になるので、管理する
				switch( nowFlow )
				{
					// 前の画面に戻る
				case eFlowList.multi_room:
				case eFlowList.shop:
				case eFlowList.player_profile:
				case eFlowList.item_box:
					// These screens return to wherever the flow manager says they came from.
					ret = _flowMgr.GetPrev();
					break;

				case eFlowList.select:
				{
					// If the previous flow is deck_edit, an exception pair for select, the flow
					// that started the exception is used instead. Home or multi_select then
					// returns home, and anything else goes to ikesu; for example, previous
					// deck_edit with exception start home gives home.
					eFlowList backFlow = _flowMgr.GetPrev();
					if( IsExceptionFlow( eFlowList.select, backFlow, _flowMgr.GetPrev() ) )
					{
						// 例外パターンの時は違う値を探す
						backFlow = _flowMgr.GetStartExceptionPrev();
					}
					if( backFlow != eFlowList.home &&
						backFlow != eFlowList.multi_select
						)
					{
						// 絆ゲー選択から戻る時はイケス選択に戻る
						ret = eFlowList.ikesu;
					}
					else
					{
						// ホームから絆ゲー選択に来た時はそのまま戻る
						ret = eFlowList.home;
					}
					break;
				}
				case eFlowList.god_box:
				case eFlowList.chara_box:
					// Coming back from a training sub-screen or mix returns to training_top;
					// otherwise it returns to the previous flow, and with none the result stays
					// non.
					if( _flowMgr.GetPrev() == eFlowList.training_evolve ||
						_flowMgr.GetPrev() == eFlowList.training_limit ||
						_flowMgr.GetPrev() == eFlowList.training_offering ||
						_flowMgr.GetPrev() == eFlowList.training_skill ||
						_flowMgr.GetPrev() == eFlowList.training_strong ||
						_flowMgr.GetPrev() == eFlowList.training_virtue ||
						_flowMgr.GetPrev() == eFlowList.mix
						)
					{
						ret = eFlowList.training_top;
					}
					else if( _flowMgr.GetPrev() != eFlowList.non )
					{
						ret = _flowMgr.GetPrev();
					}
					break;

				case eFlowList.ikesu:
					// The area master entry for the current ikesuTopId decides: type 5, noted as
					// the main event, returns to ikesu_event, and any other type or a missing
					// entry returns to ikesu_top.
					AreaTopMasterData globalData = Cserver.GetMasterAreaTop( CmenuStatus.ikesuTopId );
					if( ( globalData != null ) && ( globalData.type == 5 ) )	// メインイベント
					{
						ret = eFlowList.ikesu_event;
					}
					else
					{
						ret = eFlowList.ikesu_top;
					}
					break;
				}
			}
		}

		return ret;
	}


	/*! 例外遷移をクリアするフローかを求める
	 * @retval		bool		クリアするフローならtrue
	 */
	protected bool ClearExceptionFlow( eFlowList flow )
	{
		// EndProc turns exception routing off when heading to any of these flows.
		bool ret = false;
		switch( flow )
		{
		case eFlowList.eventt:
		case eFlowList.game02:
		case eFlowList.download:
		case eFlowList.load_game:
		case eFlowList.title:
		case eFlowList.gacha_anim:
			ret = true;
			break;
		}
		return ret;
	}
	
	/*! 遷移リストから画面が例外かを求める
	 * @param		now				eFlowList		現在の画面
	 * @param		next			eFlowList		指定の画面
	 * @param		before			eFlowList		さらに一つ前の画面
	 * @retval		bool		例外遷移ならtrue
	 */
	protected bool IsExceptionFlow( eFlowList now, eFlowList next, eFlowList before = eFlowList.non )
	{
		// Matches (now, next) pairs, plus the earlier flow for god_box: (select, deck_edit) is an
		// exception, while (god_box, training_top) counts only when before is deck_edit.
		bool ret = false;
		switch( now )
		{
		case eFlowList.ikesu:
		case eFlowList.ikesu_confirm:
			if( next == eFlowList.deck_edit )
			{
				ret = true;
			}
			break;
			// アイテム選択から購入に飛んだ時
		case eFlowList.item_select:
			if( next == eFlowList.shop )
			{
				ret = true;
			}
			break;

			// 絆選択からデッキ編成に飛んで、例外を処理したい時
		case eFlowList.select:
			if( next == eFlowList.deck_edit )
			{
				ret = true;
			}
			break;

		case eFlowList.deck_edit:
			if ( next == eFlowList.god_box )
		    {
				ret = true;
			}
		    break;

			// デッキから合成に飛んで、例外を送りたい時
		case eFlowList.god_box:
			if( next == eFlowList.training_top &&
				before == eFlowList.deck_edit )
			{
				ret = true;
			}
			break;

			// イベントの中からデッキ編集画面→戻ってきて、例外画面に飛びたい場合
		case eFlowList.ikesu_event:
			if( next == eFlowList.deck_edit ||
				next == eFlowList.gacha ||
				next == eFlowList.ikesu )
			{
				ret = true;
			}
			break;
		}
		return ret;
	}

	/*! 例外遷移を使用するかを設定する
	 * @param		exception		bool		例外遷移を使用するならtrue
	 */
	protected void SetExceptionFlow( bool exception )
	{
		_exceptionFlow = exception;
	}

	/*! フロー制御の終了処理
	 * @param		nextFlow		eFlowList		遷移先のフロー番号
	 * @param		waitTime		float			フローが終了するまでの待ち時間
	 * @param		fadeTime		float			フェード全体にかかる秒数
	 * @param		useFade			bool			フェードを使用するか
	 */
	protected void EndProc( eFlowList nextFlow, float waitTime = 0.0f, float fadeTime = 0.25f, bool useFade = true )
	{
		// Records the destination, then applies the first routing rule that fits. A tutorial
		// flow_next advance replaces the destination with the record's flowID. An active command 1
		// checks the destination against value01 without changing it. A menu-bar choice or a
		// ClearExceptionFlow target turns exception routing off, and an exception pair or
		// _exceptionFlow turns it on.
		_nextFlowInfo.flowNo = nextFlow;
		// With a forced end, flow_next is not sent, so the tutorial cannot redirect the
		// destination.
		if( !_forcinFlowNext && SetTutorialCommand( CtutorialCtrl.eCommand.flow_next ) )
		{
			if( _tutorial.GetTutorial() != null )
			{
				_nextFlowInfo.flowNo = (eFlowList)_tutorial.GetTutorial().flowID;
				// The tutorial's destination takes priority, so exception routing is dropped.
				_flowMgr.SetExceptionFlow( false );		// チュートリアルのフローを優先したいので、捨てる
			}
		}
		else if( _tutorial != null && 1 == _tutorial.GetTutorialCommand() )
		{
			// 遷移の確認を行った上で、成否をおくる
			bool success = false;
			// Success means the chosen destination equals the record's value01; the destination is
			// kept either way.
			if( _tutorial.GetTutorial().value01 == (int)_nextFlowInfo.flowNo )
			{
				success = true;
			}
			SetTutorialCommand( CtutorialCtrl.eCommand.flow_check, success );
		}
		else if( _nextFlowInfo.mainMenu )
		{
			_flowMgr.SetExceptionFlow( false );	// メインメニューのフローが返ってきたら、例外を利用しない
		}
		else if( ClearExceptionFlow( _nextFlowInfo.flowNo ) )
		{
			_flowMgr.SetExceptionFlow( false );
		}
		else if( IsExceptionFlow( _flowMgr.GetFlow(), _nextFlowInfo.flowNo, _flowMgr.GetPrev() ) || _exceptionFlow )
		{
			// 特殊遷移
			_flowMgr.SetExceptionFlow( true );
		}

		// The hand-off happens in later states; nothing changes flow until waitResource calls
		// SetNextFlow.
		_waitTime = waitTime;
		SetFlowState( eFlowState.wait );
		// 継承先の終了処理
		EndFlowProc();
		// メインメニューの終了処理
		EndMainMenuProc();
		// Input is switched off so nothing is pressed while the screen winds down; some screens
		// have no input system.
		if( _mainMenuInput != null ) { _mainMenuInput.Enabled = false; }// 画面によってはInputが存在しない時がある
		// motion
		if( _motionResMgr != null ) { _motionResMgr.EndFlow(); }
		// Covers learn the final destination, including any tutorial redirection.
		if( _coverBase != null )
		{
			for( int i = 0 ; i < _coverBase.Length ; ++i )
			{
				if( _coverBase[i] == null ) { continue; }
				_coverBase[i].CoverEndProc( _nextFlowInfo.flowNo );
			}
		}
		// When the tutorial moved on, data the next flow needs is handed over: the scenario for
		// eventt, or the ikesu and gate IDs from ikesuId[0] and [1] for ikesu_confirm.
		if( IsUpdateTutorial() && _tutorial.GetTutorial() != null )
		{
			if( _nextFlowInfo.flowNo == eFlowList.eventt )
			{
				Cevent.SetLoadScenarioID( _tutorial.GetTutorial().scenarioId );
			}
			else if( _nextFlowInfo.flowNo == eFlowList.ikesu_confirm )
			{
				if( null != _tutorial.GetTutorial().ikesuId )
				{
					CgameStatus.ikesuID = _tutorial.GetTutorial().ikesuId[ 0 ];
					CgameStatus.gateID = _tutorial.GetTutorial().ikesuId[ 1 ];
				}
			}
		}
		if( useFade )
		{
			// fadeTypeNo starts at 1 and becomes 0 (fade only) when the menu columns differ or are
			// both 0. Menu 2 to menu 2 keeps 1, menu 2 to menu 0 gives 0, and a missing table row
			// keeps 1.
			int fadeTypeNo = 1;	// 遷移画面表示のタイプ指定
			ZDS_TFlowList prev = CdataTable.Instance.GetFlowList( (int)_flowMgr.GetFlow() );
			ZDS_TFlowList next = CdataTable.Instance.GetFlowList( (int)_nextFlowInfo.flowNo );
			if( prev != null && next != null )
			{
				if( prev.menu != next.menu )
				{
					fadeTypeNo = 0;	// メニュー違いはフェードのみ
				}
				else if( prev.menu == 0 && next.menu == 0 )
				{
					fadeTypeNo = 0;	// メニューなしはフェードのみ
				}
			}
			// fadeGuiNo is 0 when leaving load_game or title_movie, or when entering title_movie
			// or splash; otherwise it is 1.
			int fadeGuiNo = 1;	// どの遷移画面を表示するか
			if( _flowMgr.GetFlow() == eFlowList.load_game ||
				_flowMgr.GetFlow() == eFlowList.title_movie ||
				_nextFlowInfo.flowNo == eFlowList.title_movie ||
				_nextFlowInfo.flowNo == eFlowList.splash
				)
			{
				fadeGuiNo =	0;
			}
			// Clears any pending fade-in report; the fade-out itself starts only when the wait
			// state times out.
			_fadeInfo.fadein = 0;
			_fadeInfo.use = true;
			_fadeInfo.fadeGui = fadeGuiNo;
			_fadeInfo.fadeType = fadeTypeNo;
			_fadeInfo.fadeTime = fadeTime;
		}
	}

	/*! エラーが発生した時のエラーdialog用にフロー制御の終了処理
	 * @param		nextFlow		eFlowList		遷移先のフロー番号
	 * @param		waitTime		float			フローが終了するまでの待ち時間
	 * @param		fadeTime		float			フェード全体にかかる秒数
	 * @param		useFade			bool			フェードを使用するか
	 */
	private void ErrorEndProc( eFlowList nextFlow, float waitTime = 0.0f, float fadeTime = 0.25f, bool useFade = true )
	{
		// The forced flag is set before EndProc so that flow_next is not sent.
		_forcinFlowNext = true;
		EndProc( nextFlow, waitTime, fadeTime, useFade );
	}


	// ================================================================================
	// 内部で使用するメソッド
	// ================================================================================
	/*! 終了チェックを行う
	 * @retval		bool		遷移の終了を取ったかどうかを返す
	 */
	protected bool IsEndGui()
	{
		// All three must hold: derived IsEndFlow, the main menu (always true here) and no fade-out
		// running.
		bool ret = IsEndFlow();
		if( ret ) { ret = IsEndMainMenu(); }
		if( ret ) ret = !CfadeManager.Instance.IsFadeOut();
		return ret;
	}

	/*! 終了チェックを行う
	 * @retval		bool		リソース終了チェック
	 */
	protected bool IsEndResourceManager()
	{
		// False while the resource manager is cancelling; otherwise all loads must be finished.
		bool ret = !CresourceManager.Instance.IsCancel();
		if( ret ) { ret = CresourceManager.Instance.IsEnd( true );}
		return ret;
	}

	/*! 
	 */
	public void SetMasterLayer( short masterLayer )
	{
		_masterLayer = masterLayer;
	}
	public short GetCurrentMasterLayer() { return _currentMasterLayer; }

	/*! コントローラの状態を設定する
	 */
	private void SetFlowState( eFlowState state ) 
	{
		// Every state change restarts _flowTimer, so waits are measured from entry into the state.
		_flowState = state;
		_flowTimer = 0.0f;
	}
	protected eFlowState GetFlowState() { return _flowState; }

	/*! 入室したメッセージを送る
	 */
	public void SetNoticeStrInfo( CguiHoPrmStatus.sNoticeStrInfo[] info )
	{
	}
	/*! 入室表示の状態を設定する
	 */
	public void SetNoticeStrState( int state )
	{
	}

	/*! 通知メッセージを表示する
	 */
	public void SetNoticeDisp( int[] disp)
	{
	}

	/*! mainmenuのイベント設定を行う
	 * @param		eventSystem		CmtUIEventSystem	UiEvent
	 */
	protected void SetMainMenuInput( CmtUIEventSystem eventSystem )
	{
		SetInput( eventSystem );
	}

	/*! mainmenuのイベント設定を行う
	 * @param		eventSystem		CmtUIEventSystem	UiEvent
	 */
	protected void SetInput( CmtUIEventSystem eventSystem )
	{
		// Hands the event system to the shared GUIs, the shop and every cover, then reapplies the
		// current tutorial's input rectangles so the new system starts with the same blocking.
		CstateManager stateMgr = CmainMenu.Instance.GetStateMgr();

		_mainMenuInput = eventSystem;
		
		if( stateMgr != null )
		{
			stateMgr.SetGuiInput( (int)CstateManager.eMainGui.menuBtn, eventSystem );
			stateMgr.SetGuiInput( (int)CstateManager.eMainGui.parameter, eventSystem );
			stateMgr.SetGuiInput( (int)CstateManager.eMainGui.container, eventSystem );

			stateMgr.SetGuiInput( (int)CstateManager.eMainGui.dialogConv, eventSystem );
			stateMgr.SetGuiInput( (int)CstateManager.eMainGui.dialogConvItem, eventSystem );
			stateMgr.SetGuiInput( (int)CstateManager.eMainGui.dialogConvFisNavi, eventSystem );
			stateMgr.SetGuiInput( (int)CstateManager.eMainGui.tutorialTipsAll, eventSystem );
		}

		if( _shopMgr != null )
		{
			_shopMgr.SetEventSystem( eventSystem );
		}
		if( _coverBase != null )
		{
			for( int i = 0 ; i < _coverBase.Length ; ++i )
			{
				if( _coverBase[i] == null ) { continue; }
				_coverBase[i].SetGuiInput( eventSystem );
			}
		}
		if (_tutorial != null )
		{
			CheckTutorialInput( _tutorial.GetTutorial() );
		}
	}

	/// <summary>
	/// Passes a scroll or pad event system to the shop, the covers and the conversation dialog.
	/// </summary>
	protected void SetScrollInput( CmtUIEventSystem eventSystem )
	{
		if( _shopMgr != null )
		{
			_shopMgr.SetScrollEventSystem( eventSystem );
		}

		if( _coverBase != null )
		{
			for( int i = 0 ; i < _coverBase.Length ; ++i )
			{
				if( _coverBase[i] == null ) { continue; }
				_coverBase[i].SetScrollInput( eventSystem );
			}
		}

		CstateManager stateMgr = CmainMenu.Instance.GetStateMgr();
		if( stateMgr != null )
		{
			CguiCoDlgConv dlgConv = stateMgr.GetGui( (int)CstateManager.eMainGui.dialogConv ) as CguiCoDlgConv;
			if( dlgConv != null )
			{
				dlgConv.SetPadEventSystem( eventSystem );
			}
		}
	}

	/*! 下ボタンアップデート通知
	 */
	protected void SetMenuBtnUpdate( CguiHoDspMenuBtn.eBtnIdx btn, bool update )
	{
		// Toggles the update marker on one bottom menu button.
		CstateManager stateMgr = CmainMenu.Instance.GetStateMgr();
		if( stateMgr != null )
		{
			CguiHoDspMenuBtn menuBtn = stateMgr.GetGui( (int)CstateManager.eMainGui.menuBtn ) as CguiHoDspMenuBtn;
			if( menuBtn != null )
			{
				menuBtn.SetUpdateIcon( (int)btn, update );
			}
		}
	}

	protected void SetTelopID( Cserver.eTelopDisplayID telopId )
	{
		SetTelopID( (int)telopId );
	}

	/*! ID指定を遷移で設定したい場合は、こちらからオーバーロード
	 */
	protected void SetTelopID( int telopId )
	{
		// Rebuilds notices only when the ID changes. Each string's display index equals its
		// position, so three strings give {0, 1, 2}. With no telop data both arrays are passed as
		// null, and an empty match gives zero-length arrays.
		if( _telopId != telopId )
		{
			_telopId = telopId;
			int i;

			// 取得テロップの設定
			int[] telopDispArray = null;
			CguiHoPrmStatus.sNoticeStrInfo[] telopInfoArray = null;
			string[] telopDispText = GetDispTelop( CmenuStatus.telopData, telopId );
			if( telopDispText != null )
			{
				telopDispArray = new int[ telopDispText.Length ];
				telopInfoArray = new CguiHoPrmStatus.sNoticeStrInfo[ telopDispText.Length ];
				for( i = 0 ; i < telopInfoArray.Length ; ++i )
				{
					telopInfoArray[ i ].str = telopDispText[ i ];
					telopDispArray[ i ] = (int)i; 
				}
			}

			// テロップに設定
			CstateManager stateMgr = CmainMenu.Instance.GetStateMgr();
			CguiHoDspParameter	prm = stateMgr.GetGui( (int)CstateManager.eMainGui.parameter ) as CguiHoDspParameter;
			prm.SetNotice( telopInfoArray );
			prm.SetNoticeDisp( telopDispArray );
		}
	}

	protected int GetPushMenuBtn()
	{
		CstateManager stateMgr = CmainMenu.Instance.GetStateMgr();
		CguiHoDspMenuBtn	menuBtn = stateMgr.GetGui( (int)CstateManager.eMainGui.menuBtn ) as CguiHoDspMenuBtn;
		// Returns the bottom menu's pressed button index; RunMainMenu treats -1 as no press.
		return menuBtn.GetPushBtn();
	}

	/*! MainMenuの設定を行う
	 */
	private void SettingMainMenu()
	{
		// Fills rank, experience bar, current flow and resources, then shows the menu bar. Exp 150
		// with nextExp 600 gives 25 percent and 450 still needed. Without rank data nextExp stays
		// 0, so the percent is 0 and the needed value is -150.
		CstateManager stateMgr = CmainMenu.Instance.GetStateMgr();
		if( stateMgr != null )
		{
			CguiHoDspParameter	prm = stateMgr.GetGui( (int)CstateManager.eMainGui.parameter ) as CguiHoDspParameter;
			// レベル設定
			CuserData userData = CuserStatus.GetUserData();
			prm.SetLv( userData.rank );

			// 経験値設定
			int nowExp = (int)userData.exp;
			int nextExp = 0;
			PlayerRankMasterData rankData = Cserver.GetMasterPlayerRankRank( userData.rank );
			if( rankData != null )
			{
				nextExp = (int)rankData.nextExp;
			}
			int percent = 0;
			if( nextExp != 0 )
			{
				// Computed in double and truncated toward zero.
				percent = (int)( ( (double)nowExp / (double)nextExp ) * 100 );
			}
			prm.SetNeedExp( nextExp - nowExp, percent );
			// MainMenu連携を設定
			CguiHoDspMenuBtn btn = stateMgr.GetGui( (int)CstateManager.eMainGui.menuBtn ) as CguiHoDspMenuBtn;
			btn.SetNowFlow( _flowMgr.GetFlow() );
		}

		// 燃料設定
		UpdateParameter();

		stateMgr.SetDraw( (int)CstateManager.eMainGui.menuBtn, true, 0.0f, false );
		stateMgr.SetDraw( (int)CstateManager.eMainGui.parameter, true, 0.0f, false );
	}

	/*! コンテナのセットアップ
	 * @param		type	GUIのステータス。2はHide
	 */
	private void SettingContain( int type )
	{
		// The container texture follows the current flow; type 2 hides its contents, and any other
		// nonzero type shows them.
		CstateManager stateMgr = CmainMenu.Instance.GetStateMgr();
		CguiCoCont cont = stateMgr.GetGui( (int)CstateManager.eMainGui.container ) as CguiCoCont;
		bool conHide = false;
		//セッティング
		cont.SetTexture( _flowMgr.GetFlow() );
		stateMgr.SetDraw( (int)CstateManager.eMainGui.container, true, 0.0f, false );

		if( type == 2 )
		{
			conHide = true;
		}
		//非表示に設定
		cont.SetHide( conHide );
	}

	/*! 燃料設定を行う
	 */
	private void UpdateParameter()
	{
		// Pushes name, AP, diamonds (paid plus free) and coins to the parameter bar; CalcMainMenu
		// also calls it every calc frame.
		CstateManager stateMgr = CmainMenu.Instance.GetStateMgr();
		if( stateMgr != null )
		{
			CguiHoDspParameter	prm = stateMgr.GetGui( (int)CstateManager.eMainGui.parameter ) as CguiHoDspParameter;
			// 情報設定
			CuserData userData = CuserStatus.GetUserData();
			prm.SetPlayerName( userData.name );
			prm.SetAp( CuserStatus.Ap, CuserStatus.GetUserData().maxAp, CuserStatus.ApRest );	// AP設定
			// ダイヤは無償有償の合計金額表示
			prm.SetDiaNum( userData.payDia + userData.freeDia, 0 );				// ダイヤ設定
			// コインは金額設定
			prm.SetCoinNum( userData.money );
		}
	}

	/*! メインメニューの計算を行う
	 */
	private void CalcMainMenu()
	{
		// 燃料設定
		UpdateParameter();
	}

	/*! メインメニューの押出しを実行する
	 * @retval		Flow			移行の必要があるならフローの番号を返す
	 *									移行しない時は non
	 */
	private eFlowList RunMainMenu()
	{
		// Bottom buttons map to fixed flows; if none gives a flow, parameter-bar button 0 opens
		// the shop. Any press plays the same sound. Update ends the flow only if the result
		// differs from the current flow, so pressing the current screen's button only plays the
		// sound.
		int pushIdx = -1;
		CstateManager stateMgr = CmainMenu.Instance.GetStateMgr();
		eFlowList nextFlow = eFlowList.non;

		// 下ボタン処理
		if( nextFlow == eFlowList.non )
		{
			pushIdx = GetPushMenuBtn();
			switch( pushIdx )
			{
			case (int)CguiHoDspMenuBtn.eBtnIdx.home:		nextFlow = eFlowList.home;				break;	// ホーム
			case (int)CguiHoDspMenuBtn.eBtnIdx.fishery:		nextFlow = eFlowList.ikesu_top;			break;	// イケス
			case (int)CguiHoDspMenuBtn.eBtnIdx.scenario:		nextFlow = eFlowList.event_select;		break;	// イベント
			case (int)CguiHoDspMenuBtn.eBtnIdx.training:	nextFlow = eFlowList.training_top;		break;	// 合成
			case (int)CguiHoDspMenuBtn.eBtnIdx.gacha:		nextFlow = eFlowList.gacha;				break;	//	ガチャ
			case (int)CguiHoDspMenuBtn.eBtnIdx.shop:		nextFlow = eFlowList.shop;				break;	// ショップ
			default:break;
			}

			if( pushIdx != -1 )
			{
				// SE再生
				((CsoundManager)CsoundManagerCri.Instance).Play( 97, false, 0.0f, 8, 0, 5 );
			}
		}


		if( nextFlow == eFlowList.non )
		{
			// パラメータバー処理
			CguiHoDspParameter	prm = stateMgr.GetGui( (int)CstateManager.eMainGui.parameter ) as CguiHoDspParameter;
			pushIdx = prm.GetPushBtn();

			switch( pushIdx )
			{
			case 0:	// AP0
				{
					// 設定されているか
					if( _shopMgr != null )
					{
						_shopMgr.Open( CpurchaseView.eType.purchase );
					}
				}
				break;
			}
			// pushがあったらSE
			if( pushIdx != -1 )
			{
				// SE再生
				((CsoundManager)CsoundManagerCri.Instance).Play( 97, false, 0.0f, 8, 0, 5 );
			}
		}
		return nextFlow;
	}

	/*! ダイアログの状態を設定する
	 */
	private void SetDialogState( int idx, eDlgState state ) 
	{
		// Restarting the slot timer makes RunDialog's 0.2 second wait count from entry into wait.
		_dlgInfo[ idx ].state = state;
		_dlgInfo[ idx ].timer = 0.0f;
	}

	/*! ダイアログの進行を実行する
	 * @param		update			float		秒数
	 */
	private void RunDialog( float update )
	{
		// Each active slot cycles from setting to idle to wait, then back to setting for the next
		// page or on to end, and finally to non; update drives the per-slot timer.
		if( _dlgInfo == null ) { return; }
		for( int i = 0 ; i < _dlgInfo.Length ; ++i )
		{
			if( _dlgInfo[ i ].state == eDlgState.non ) { continue; }
			int j;
			CstateManager stateMgr = CmainMenu.Instance.GetStateMgr();
			CguiCoDlgConv dialog = stateMgr.GetGui( _dlgInfo[ i ].dlgGuiNo ) as CguiCoDlgConv;
			CfadeCtrl fade = stateMgr.GetGui( _dlgInfo[ i ].fadeGuiNo ) as CfadeCtrl;

			switch( _dlgInfo[ i ].state )
			{
			case eDlgState.setting:
				// Open前なら設定を開始
				if( dialog.GetState() == eGuiState.non || (int)CstateManager.eMainGui.dialogConvFisNavi == _dlgInfo[ i ].dlgGuiNo )
				{
					bool guiStart = true;
					// フェード色
					fade.SetFadeColor( new Color( 0.0f, 0.0f, 0.0f, 0.7f ) );

					// ダイアログ設定
					// タイトル
					if( _dlgInfo[ i ].dispNewInfoList[ _dlgInfo[ i ].dispIdx ].texture != CguiCoDlgConv.eTitle.non )
					{
						dialog.SetTitle( _dlgInfo[ i ].dispNewInfoList[ _dlgInfo[ i ].dispIdx ].texture );
					}
					else
					{
						dialog.SetTitle( _dlgInfo[ i ].dispNewInfoList[ _dlgInfo[ i ].dispIdx ].title );
					}
					// テキスト
					dialog.SetText( _dlgInfo[ i ].dispNewInfoList[ _dlgInfo[ i ].dispIdx ].text );
					// アイテムアイコン
					if( (int)CstateManager.eMainGui.dialogConvItem == _dlgInfo[ i ].dlgGuiNo )
					{
						// Item icons are filled only for the item slot, and only when the page has
						// items.
						CguiCoDlgItem itemDlg = dialog as CguiCoDlgItem;
						if( itemDlg != null )
						{
							if( _dlgInfo[ i ].dispNewInfoList[ _dlgInfo[ i ].dispIdx ].itemInfoArray != null )
							{
								int num = _dlgInfo[ i ].dispNewInfoList[ _dlgInfo[ i ].dispIdx ].itemInfoArray.Length;
								itemDlg.SetDispItemNum( num );
								for( j = 0 ; j < num ; ++j )
								{
									sDlgConvItemInfo info = _dlgInfo[ i ].dispNewInfoList[ _dlgInfo[ i ].dispIdx ].itemInfoArray[ j ];
									itemDlg.SetItemSprite( j, info.masterId, info.type, info.itemSpr, info.subSpr, info.num, info.lv, info.starNum, info.ruiIcon );
								}
							}
						}
					}

					// backBtn is the array position of the last button using a close, no, back,
					// cancel or confirm texture, and Escape records it as the press; -1 disables
					// Escape.
					_dlgInfo[ i ].backBtn = -1;
					// ボタン設定
					if( _dlgInfo[ i ].dispNewInfoList[ _dlgInfo[ i ].dispIdx ].btnInfoArray != null )
					{
						dialog.SetButtonNum( _dlgInfo[ i ].dispNewInfoList[ _dlgInfo[ i ].dispIdx ].btnInfoArray.Length );
						for( j = 0 ; j < _dlgInfo[ i ].dispNewInfoList[ _dlgInfo[ i ].dispIdx ].btnInfoArray.Length ; ++j )
						{
							sDlgConvBtnInfo btnInfo = _dlgInfo[ i ].dispNewInfoList[ _dlgInfo[ i ].dispIdx ].btnInfoArray[ j ];
							// Buttons without a texture use their text label.
							if( btnInfo.texture == CguiGaBtnDlg.eTexture.non )
							{
								dialog.ButtonSetting( btnInfo.index, btnInfo.color, btnInfo.text, btnInfo.enable );
							}
							else
							{
								dialog.ButtonSetting( btnInfo.index, btnInfo.color, btnInfo.texture, btnInfo.enable );
								if( CguiGaBtnDlg.eTexture.close == btnInfo.texture ||
									CguiGaBtnDlg.eTexture.no == btnInfo.texture ||
									CguiGaBtnDlg.eTexture.back == btnInfo.texture ||
									CguiGaBtnDlg.eTexture.cancel == btnInfo.texture ||
									CguiGaBtnDlg.eTexture.confirm == btnInfo.texture
								)
								{
									_dlgInfo[ i ].backBtn = j;
								}
							}
						}
					}
					else
					{
						dialog.SetButtonNum( 0 );
					}
					// チュートリアルのナビダイアログ
					if( (int)CstateManager.eMainGui.dialogConvFisNavi == _dlgInfo[ i ].dlgGuiNo && null != _tutorial )
					{
						_dlgInfo[ i ].backBtn = 0;
						CguiFisNavi narumi = dialog as CguiFisNavi;
						string str = null;
						StudentMasterData data = Cserver.GetMasterChara( 3001 );
						if( data != null )
						{
							str = data.name;
						}
						narumi.SetName( str );

						// 前音声が残っていれば停止する
						if( -1 != _dlgInfo[ i ].playSoundID )
						{
							CsoundManagerCri.Instance.Stop( _dlgInfo[ i ].playSoundID, 0.0f );
							_dlgInfo[ i ].playSoundID = -1;
						}
						
						// 音声の準備ができていれば再生する
						if( _tutorial.IsTutorialCriEnd( _dlgInfo[ i ].dispIdx ) )
						{
							_dlgInfo[ i ].playSoundID = CsoundManagerCri.Instance.Play(
									_tutorial.GetTutorialCri( _dlgInfo[ i ].dispIdx ),
									false, 0.0f,
									(int)CsoundManagerCri.eCategory.voice, 0, (int)CsoundManagerCri.eCue.mstr_stop );
						}
						else
						{
							guiStart = false;
						}
					}

					// 表示ONにする
					if( guiStart )
					{
						// The navi GUI opens only when it was never opened or is closed, so it
						// stays up across pages.
						if( (int)CstateManager.eMainGui.dialogConvFisNavi == _dlgInfo[ i ].dlgGuiNo )
						{
							// フェードイン
							if( eGuiState.non == dialog.GetState() || eGuiState.close == dialog.GetState() )
							{
								dialog.Open( 0.0f );
								UpdateStateLayer();
							}
						}
						stateMgr.SetDraw( _dlgInfo[ i ].dlgGuiNo , true, 0.0f, false );
						stateMgr.SetDraw( _dlgInfo[ i ].fadeGuiNo, true, 0.0f, false );
						SetDialogState( i, CflowBase.eDlgState.idle );
					}
				}
				break;
			case eDlgState.idle:
				// The first press is recorded for the current page; with none, Escape counts as
				// the back button if one exists.
				if( dialog.GetPushBtn() != -1 )
				{
					_dlgInfo[ i ].pushBtnList.Add( dialog.GetPushBtn() );
					SetDialogState( i, CflowBase.eDlgState.wait );
				}
				else if( -1 != _dlgInfo[ i ].backBtn )
				{
					if( Input.GetKeyDown( KeyCode.Escape ) )
					{
						// バックボタン
						_dlgInfo[ i ].pushBtnList.Add( _dlgInfo[ i ].backBtn );
						SetDialogState( i, CflowBase.eDlgState.wait );
					}
				}
				break;

			case eDlgState.wait:
				// Normal slots wait more than 0.2 seconds before moving on; the navi slot moves on
				// at once. After the last page both GUIs hide and the slot ends; otherwise the
				// next page is set up, with non-navi dialogs hidden first.
				if( _dlgInfo[ i ].timer > 0.2f ||
					(int)CstateManager.eMainGui.dialogConvFisNavi == _dlgInfo[ i ].dlgGuiNo )
				{
					// 前音声が残っていれば停止する
					if( -1 != _dlgInfo[ i ].playSoundID )
					{
						CsoundManagerCri.Instance.Stop( _dlgInfo[ i ].playSoundID, 0.0f );
						_dlgInfo[ i ].playSoundID = -1;
					}
					if( _dlgInfo[ i ].dispIdx + 1 >= _dlgInfo[ i ].dispNewInfoList.Count )
					{
						stateMgr.SetDraw( _dlgInfo[ i ].dlgGuiNo , false, 0.0f, false );
						stateMgr.SetDraw( _dlgInfo[ i ].fadeGuiNo, false, 0.0f, false );
						SetDialogState( i, CflowBase.eDlgState.end );
					}
					else
					{
						// ナビ以外は一度閉じる
						if( (int)CstateManager.eMainGui.dialogConvFisNavi != _dlgInfo[ i ].dlgGuiNo )
						{
							stateMgr.SetDraw( _dlgInfo[ i ].dlgGuiNo , false, 0.0f, false );
						}
						_dlgInfo[ i ].dispIdx++;
						SetDialogState( i, CflowBase.eDlgState.setting );
					}
				}
				break;

			case eDlgState.end:
				// Once the GUI reports closed, the slot becomes free and dlg_close is reported;
				// this happens for every slot, not only tutorial ones.
				if( dialog.GetState() == eGuiState.non )
				{
					SetDialogState( i, CflowBase.eDlgState.non );
					// ダイアログ終了判定を返す
					SetTutorialCommand( CtutorialCtrl.eCommand.dlg_close );
				}
				break;
			}
			// Added after the switch, so a state entered this frame already carries this frame's
			// time.
			_dlgInfo[ i ].timer += update;
		}
	}

	/*! MainMenuフローの終了処理を行う
	 */
	private void EndMainMenuProc()
	{
		// 通知を全て破棄
		CstateManager stateMgr = CmainMenu.Instance.GetStateMgr();
		// Clears the notices and releases the back lock for the next flow.
		if( stateMgr != null )
		{
			CguiHoDspParameter	prm = stateMgr.GetGui( (int)CstateManager.eMainGui.parameter ) as CguiHoDspParameter;
			prm.SetNoticeDisp( null );
		}

		SetBaseBackLock( false );
	}

	/*! MainMenuフローの終了処理
	 */
	private bool IsEndMainMenu()
	{
		return true;
	}
	
	/*! 画面生成処理
	 */
	private void Awake()
	{
		// Covers, keyboard and motion manager are instantiated and the dialog slots are built
		// before Init, and the tutorial setup below runs after Init.
		_flowMgr = CflowManager.Initialize();
		_shopMgr = CpurchaseView.Instance;

		// ライトの設定　初期値に戻す
		RenderSettings.ambientLight = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

		// Cover生成
		int i;
		if( _coverBase != null )
		{
			for( i = 0 ; i < _coverBase.Length ; ++i )
			{
				if( _coverBase[i] == null ) { continue; }
				string coverInheritName = _coverBase[i].name;
				// Instantiate names the clone with a (Clone) suffix, so the prefab name is
				// restored; the array now holds the instance.
				_coverBase[i] = (CcoverBase)Instantiate( _coverBase[ i ] );
				_coverBase[i].name = coverInheritName;
				_coverBase[i].transform.SetParent( transform, false );
				// Delegates give each cover access to this flow's ending, dialogs, tutorial
				// commands, saves and server state.
				_coverBase[i].SetEndProc( this.EndProc );
				_coverBase[i].SetStartDlgFunc( this.StartDialog );
				_coverBase[i].SetClearDlgFunc( this.ClearDialogInfo );
				_coverBase[i].SetRequestDlgFunc( this.RequestDialog );
				_coverBase[i].SetIsEndDlgFunc( this.IsEndDialog );
				_coverBase[i].SetSetTutorialCommand( this.SetTutorialCommand );
				_coverBase[i].SetStartTutorialSave( this.StartTutorialSave );
				_coverBase[i].SetIsEndServer( this.IsEndServer );
				_coverBase[i].SetGetDlgPushBtn( this.GetDlgPushBtn );
			}
		}

		// MainKeyboardControlの生成
		if( _keyboard != null )
		{
			string keyboardName = _keyboard.name;
			_keyboard = (Ckeyboard)Instantiate( _keyboard );
			_keyboard.name = keyboardName;
			_keyboard.transform.SetParent( transform, false );
		}

		if( _motionResMgr != null )
		{
			string mgrName = _motionResMgr.name;
			_motionResMgr = (CmotionResManager)Instantiate( _motionResMgr );
			_motionResMgr.name = mgrName;
			_motionResMgr.transform.SetParent( transform, false );
		}

		// テロップIDの初期化
		_telopId = 0;

		// Pauseを初期化
		_flowPause = false;

		// フェードの設定を初期化
		_fadeInfo = new sFadeInfo();
		_fadeInfo.use = false;

		// ダイアログの初期化
		_dlgInfo = new sDlgInfo[ (int)eDlgIdx.num ];
		for( i = 0 ; i < (int)eDlgIdx.num ; ++i )
		{
			_dlgInfo[ i ] = new sDlgInfo();
			// The err slot uses its own dialog and fade GUIs; the other slots share masterHide as
			// their fade.
			if( i == (int)eDlgIdx.err )
			{
				_dlgInfo[ i ].dlgGuiNo = (int)CstateManager.eMainGui.dialogConvNetErr;
				_dlgInfo[ i ].fadeGuiNo = (int)CstateManager.eMainGui.dialogConvNetErrFade;
			}
			else if( i == (int)eDlgIdx.item )
			{
				_dlgInfo[ i ].dlgGuiNo = (int)CstateManager.eMainGui.dialogConvItem;
				_dlgInfo[ i ].fadeGuiNo = (int)CstateManager.eMainGui.masterHide;
			}
			else if( i == (int)eDlgIdx.narumi )
			{
				_dlgInfo[ i ].dlgGuiNo = (int)CstateManager.eMainGui.dialogConvFisNavi;
				_dlgInfo[ i ].fadeGuiNo = (int)CstateManager.eMainGui.masterHide;
			}
			else
			{
				_dlgInfo[ i ].dlgGuiNo = (int)CstateManager.eMainGui.dialogConv;
				_dlgInfo[ i ].fadeGuiNo = (int)CstateManager.eMainGui.masterHide;
			}
			// -1 means no voice is playing.
			_dlgInfo[ i ].playSoundID = -1;
			_dlgInfo[ i ].state = eDlgState.non;
			_dlgInfo[ i ].dispNewInfoList = new List<sDlgConvDispInfo>();
			_dlgInfo[ i ].pushBtnList = new List<int>();
		}

		// 積んだレイヤー番号の初期化
		_pushLayerNo = -1;
		
		// Starts true so IsEndServer can pass before any request has been made.
		_errorInfo.flowServerEnd = true;
		_errorList = new List<sErrorListInfo>();
		_forcinFlowNext = false;

		_exceptionFlow = false;

		// Server flags are cleared before the derived Init runs.
		Cserver.ClearFlag();
		// 派生先の初期化
		Init();

		_tutorialPause = false;
		_tutorialFlg = false;
		if( CuserStatus.GetUserData().tutorialFinishFlag == null ||
			CuserStatus.GetUserData().tutorialFinishFlag.Length == 0 ||
			!CuserStatus.GetUserData().tutorialFinishFlag[ 0 ] )
		{
			_tutorialFlg = true;
		}

		// With the main tutorial done, a sub tutorial may start for this flow, except on a shop
		// reached as an exception return. Without one, a tutorial ID carried in CmenuStatus
		// resumes. With the main tutorial unfinished, a carried ID continues the main tutorial.
		if( CuserStatus.GetUserData().tutorialFinishFlag != null &&
			 CuserStatus.GetUserData().tutorialFinishFlag.Length > 0 &&
			 CuserStatus.GetUserData().tutorialFinishFlag[ 0 ] )
		{
			int subTutorialID = CtutorialCtrl.GetStartSubTutorialID( (int)_flowMgr.GetFlow(), CuserStatus.GetUserData().tutorialFinishFlag, CmenuStatus.tutorialType );
			// ショップからの復帰（例外フロー）の場合、サブチュートリアルは開始しない。
			if( eFlowList.shop == _flowMgr.GetFlow() &&
				eFlowList.non != _flowMgr.GetExceptionPrevFlow() )
			{
				subTutorialID = 0;
			}
			
			if( subTutorialID != 0 )
			{
				_tutorial = new CtutorialCtrl();
				_tutorial.InitSetTutorialID( subTutorialID, 0, (int)CmenuStatus.tutorialID, CmenuStatus.tutorialType );
				SetTutorialCommand( CtutorialCtrl.eCommand.start_sub );
				// Applying the first record now sets input blocking and pause before Start runs.
				CheckTutorialSetting( _tutorial.GetTutorial() );
			}
			else if( CmenuStatus.tutorialID != 0 )
			{
				_tutorial = new CtutorialCtrl();
				_tutorial.InitSetTutorialID( (int)CmenuStatus.tutorialID, CmenuStatus.tutorialType );
				SetTutorialCommand( CtutorialCtrl.eCommand.start_sub );
				CheckTutorialSetting( _tutorial.GetTutorial() );
			}
		}
		else if( CmenuStatus.tutorialID != 0 )
		{
			_tutorial = new CtutorialCtrl();
			_tutorial.InitSetTutorialID( (int)CmenuStatus.tutorialID );
			CheckTutorialSetting( _tutorial.GetTutorial() );
		}

		// Covers are told the flow and tutorial flag only after tutorial setup.
		if( _coverBase != null )
		{
			for( i = 0 ; i < _coverBase.Length ; ++i )
			{
				if( _coverBase[i] == null ) { continue; }
				_coverBase[i].SetNowFlow( _flowMgr.GetFlow() );
				_coverBase[i].SetTutorialFlg( _tutorialFlg );
			}
		}
	}

	/*! デストロイ処理
	 */
	private void OnDestroy()
	{
		// Hides any dialog still open and the three tutorial arrows so they do not carry into the
		// next flow.
		if( CmainMenu.Instance != null )
		{
			CstateManager stateMgr = CmainMenu.Instance.GetStateMgr();
			if( stateMgr != null )
			{
				int i;
				for( i = 0 ; i < (int)eDlgIdx.num ; ++i )
				{
					if( !IsEndDialog( i ) )
					{
						stateMgr.SetDraw( _dlgInfo[ i ].dlgGuiNo , false, 0.0f, false );
						stateMgr.SetDraw( _dlgInfo[ i ].fadeGuiNo, false, 0.0f, false );
					}
				}
				// チュートリアル矢印を消す
				for( i = 0 ; i < 3 ; ++i )
				{
					stateMgr.SetDraw( (int)CstateManager.eMainGui.tutorialArrowNo + i, false, 0.0f, false );
				}
			}
		}

		if( _shopMgr != null )
		{
			_shopMgr.Close();
		}

		if( CresourceManager.Instance != null )
		{
			// A forced end drops the resource layer and pending loads without calling the unload
			// hooks.
			if( _forcinFlowNext )
			{
				// 無理やり遷移を行う場合は、アンロード処理を行わず、リソースの破棄のみを行う
				if( _pushLayerNo != -1 ) { CresourceManager.Instance.UnloadLayer( _pushLayerNo ); }
				if( CloadManager.Instance != null ) { CloadManager.Instance.Clear(); }
			}
			else
			{
				UnloadFile();
				if( _coverBase != null )
				{
					for( int i = 0 ; i < _coverBase.Length ; ++i )
					{
						if( _coverBase[i] == null ) { continue; }
						_coverBase[i].Unload();
					}
				}
				// Nulling here means the Term call further down runs only when this branch was
				// skipped.
				if( _motionResMgr != null ) { _motionResMgr.UnloadFile(  NextFlowNo ); _motionResMgr = null; }
				if( _tutorial != null ) { _tutorial.Unload(); }
			}
			// The layer pushed in the load state is popped on both paths; -1 means none was
			// pushed, as on splash or when loading never started.
			if( _pushLayerNo != -1 ) { CresourceManager.Instance.Pop( _pushLayerNo ); }
		}
		Term();
		if( _coverBase != null )
		{
			for( int i = 0 ; i < _coverBase.Length ; ++i )
			{
				if( _coverBase[i] == null ) { continue; }
				_coverBase[i].CoverTerm();
			}
		}
		// A forced end disconnects CphotonManager and, during the main tutorial, resets the
		// carried ID to 0; a normal end carries the controller's ID and type to the next flow's
		// Awake.
		if(_forcinFlowNext)
		{
			if( CphotonManager.Instance != null ) { CphotonManager.Instance.Disconnect(); }
			if( IsTutorial() )
			{
				// 無理やり終了したらIDを0に戻す
				CmenuStatus.tutorialID = 0;
			}
		}
		else
		{
			if( _tutorial != null )
			{
				CmenuStatus.tutorialID = _tutorial.GetTutorialID();
				CmenuStatus.tutorialType = _tutorial.GetTutorialFlgType();
			}
		}

		if( _keyboard != null )
		{
			_keyboard.Term();
			_keyboard = null;
		}
		if( _motionResMgr != null )
		{
			_motionResMgr.Term();
			_motionResMgr = null;
		}

		if( CresourceManager.Instance != null )
		{
			// Streaming is switched back on for whatever loads next.
			CresourceManager.Instance.streaming = true;
			CresourceManager.Instance.DispLog();
		}
	}

	/*!
	 */
	private void Start()
	{
		// A tutorial controller or pending sub-tutorial flags start in tutorialSave; otherwise the
		// flow goes straight to request.
		if( _tutorial != null )
		{
			SetFlowState( eFlowState.tutorialSave );
		}
		else if( CmenuStatus.subTutorialSave )
		{
			SetFlowState( eFlowState.tutorialSave );
		}
		else
		{
			SetFlowState( eFlowState.request );
		}

		// The current flow's table row sets the menu bar, container, touch effect and side
		// blackout.
		ZDS_TFlowList data = CdataTable.Instance.GetFlowList( (int)_flowMgr.GetFlow() );
		_useParameter = !( data.parameter == 0 );
		if( _useParameter )
		{
			// 燃料計算
			SettingMainMenu();
		}
		if( data.contain != 0 )
		{
			// コンテナの設定
			SettingContain( data.contain );
		}
		// タッチエフェクトの設定
		CmainMenu.Instance.SetTouchEffect( !( data.touchEff == 0 ) );
		// 側面黒の設定
		CmainMenu.Instance.SetSideBlack( !( data.sideBlack == 0 ) );
		CfadeManager.Instance.SetSideBlack( !( data.sideBlack == 0 ) );
		if( eFlowList.title_movie == _flowMgr.GetFlow() )
		{
			// 上の黒見えないように
			CmainMenu.Instance.SetTopBlack( false );
		}
		else
		{
			CmainMenu.Instance.SetTopBlack( true );
		}

		if( _shopMgr != null )
		{
			Vector3 movePos = Vector3.zero;
			if( _flowMgr.GetFlow() == eFlowList.game02 )
			{
				// The game screen puts the shop at z -100; other flows reset it to the origin.
				movePos = new Vector3( 0.0f, 0.0f, -100.0f );// ゲーム画面は前側に持って来る必要がある
			}
			_shopMgr.transform.localPosition = movePos;
		}
	}

	/*!
	 */
	private void Update()
	{
		// 経過時間を取得
		float update = Ctime.GetUpdate();
		int i;
		// Destination chosen this frame by the back button or the menu bar; acted on only while
		// _calcUpdate is set.
		eFlowList pushFlow = eFlowList.non;

		// Pause時は中身を止める
		if( _flowPause ) { update = 0.0f; }

		// 状態に応じて、処理を行う
		switch( _flowState )
		{
		// The save runs once; the next state waits for the server.
		case eFlowState.tutorialSave:
			{
				StartTutorialSave();
				SetFlowState( eFlowState.tutorialSaveWait );
				break;
			}
		case eFlowState.tutorialSaveWait:
			{
				// Moves on to request only after the save request ends and its result was handled.
				if( IsEndServer() ) { SetFlowState( eFlowState.request ); }
				break;
			}
		case eFlowState.request:
			{
				//サーバー通信を開始する
				RequestServer();
				SetFlowState( eFlowState.server );	
				break;
			}
		// Waits for the response. Success runs SettingServerInfo and counts a round, and a
		// close-type error counts the round without it. Other errors keep the state here while the
		// error handling further down shows a dialog, whose retry sends the request again.
		case eFlowState.server:
			{
				// サーバーとの通信が終了するのを待つ
				if( Cserver.IsEnd )
				{
					if( IsSuccessServer() )
					{
						// 情報設定
						SettingServerInfo();
						_requestServerIdx++;
						if( _requestServerIdx >= _requestServerLoopNum )
						{
							SetFlowState( eFlowState.load );
						}
						else
						{
							SetFlowState( eFlowState.request );
						}
					}
					else
					{
						ErrorCodeMasterData errorData = Cserver.GetMasterErrorCode( Cserver.ErrorCode );
						if( errorData != null )
						{
							if( errorData.type == (int)eErrorType.close )
							{
								_requestServerIdx++;
								if( _requestServerIdx >= _requestServerLoopNum )
								{
									SetFlowState( eFlowState.load );
								}
								else
								{
									SetFlowState( eFlowState.request );
								}
							}
						}
					}
				}
				break;
			}
		case eFlowState.load:
			{
				// Flow先のファイルの読み込みを行う
				_flowMgr.LoadFlowFile();
				//splashから呼び出されないなら
				if( _flowMgr.GetFlow() != eFlowList.splash )
				{
					// A resource layer is pushed for every flow except splash; OnDestroy pops it.
					_pushLayerNo = CresourceManager.Instance.Push();
				}
				// The tutorial's first-stage data loads before the screen's own files.
				if( _tutorial != null )
				{
					// まずはチュートリアルデータを読み込む
					_tutorial.Load( true, (int)_flowMgr.GetFlow() );
				}
				LoadFile();
				if( _coverBase != null )
				{
					for( i = 0 ; i < _coverBase.Length ; ++i )
					{
						if( _coverBase[i] == null ) { continue; }
						_coverBase[i].Load();
					}
				}
				SetFlowState( eFlowState.loadWait );
				break;
			}
		case eFlowState.loadWait:
			{
				// リソースの読み込みが終了しているのを確認する
				if( CresourceManager.Instance.IsEnd( false ) )
				{
					SetFlowState( eFlowState.loadSound );
				}
				break;
			}
		// Voice and then movie downloads run strictly after resources, each waited on before the
		// next.
		case eFlowState.loadSound:
			{
				// キャラクター音声ダウンロード開始
				CstreamingManager.Instance.Download();
				SetFlowState( eFlowState.loadSoundWait );
				break;
			}
		case eFlowState.loadSoundWait:
			{
				// キャラクター音声ダウンロード待ち
				if( CstreamingManager.Instance.IsEnd( true ) )
				{
					SetFlowState( eFlowState.loadMovie );
				}
				break;
			}
		case eFlowState.loadMovie:
			{
				// キャラクターMOVIEダウンロード開始
				CmovieDownloader.Instance.Download();
				SetFlowState( eFlowState.loadMovieWait );
				break;
			}
		case eFlowState.loadMovieWait:
			{
				// キャラクターMOVIEダウンロード待ち
				if( CmovieDownloader.Instance.IsEnd( true ) )
				{
					// After every download comes flow data setup, the second-stage tutorial load,
					// Begin, cover and motion Ready, then calc on and idle.
					_flowMgr.SetupLoadFlowData();
					if( _tutorial != null )
					{
						// 次のプランから開始して良いチュートリアルを登録する
						float st = Time.realtimeSinceStartup;
						_tutorial.Load( false, (int)_flowMgr.GetFlow() );
					}
					// 開始プロセス
					Begin();
					if( _coverBase != null )
					{
						for( i = 0 ; i < _coverBase.Length ; ++i )
						{
							if( _coverBase[i] == null ) { continue; }
							_coverBase[i].Ready();
						}
					}
					if( _motionResMgr != null ) { _motionResMgr.Ready(); }
					// 読み込んだ情報のCalcUpdateを有効にする
					_calcUpdate = true;
					CmainMenu.Instance.SetConnectGui( false );
					SetFlowState( eFlowState.idle );
				}
				break;
			}
		case eFlowState.idle:
			{
				if( pushFlow == eFlowList.non )
				{
					int pushBtn;
					if( !_baseBackLock )
					{
						// A back press that resolves to non leaves pushFlow non, so nothing
						// happens.
						pushBtn = GetPushBackBtn();
						if( pushBtn != -1 )	// 通常の戻る = 0
						{
							pushFlow = GetPrevFlow( _flowMgr.GetFlow() );
						}
					}

					// Tipsの閉じる確認
					CguiTuTiDspAll tips = CmainMenu.Instance.GetStateMgr().GetGui( (int)CstateManager.eMainGui.tutorialTipsAll ) as CguiTuTiDspAll;
					// Tips GUI button value 2 closes the tips and the darkening and reports
					// dlg_close.
					if( 2 == tips.GetPushBtn() )
					{
						// tips設定
						CmainMenu.Instance.GetStateMgr().SetDraw( (int)CstateManager.eMainGui.tutorialTipsAll, false, 0.0f, false );
						// 暗幕オフ
						CmainMenu.Instance.GetStateMgr().SetDraw( (int)CstateManager.eMainGui.masterHide, false, 0.0f, false );
						SetTutorialCommand( CtutorialCtrl.eCommand.dlg_close );
					}
				}
				break;
			}
		case eFlowState.quitDlg:
			{
				// 終了の回答まち
				if( IsEndDialog() )
				{
					// Any answer but yes returns to idle.
					if( GetDlgPushBtn( 0 ) == (int)eQuitDlgBtn.yes )
					{
						// はいなら終了
						Application.Quit();
					}
					else
					{
						SetFlowState( eFlowState.idle );
					}
				}
				break;
			}
		// With waitTime 0.5, the flow holds at least half a second of unpaused time, and a fade-in
		// still running holds it longer before the fade-out starts.
		case eFlowState.wait:
			{
				// 終了される待ち
				if( _flowTimer > _waitTime )
				{
					//In待ちならOut待ちのFadeの後処理はしない
					if( !CfadeManager.Instance.IsFadeIn() )
					{
						if( _fadeInfo.use )
						{
							CfadeManager.Instance.FadeOut( _fadeInfo.fadeGui, _fadeInfo.fadeType, _fadeInfo.fadeTime );
						}
						SetFlowState( eFlowState.preEndProc );
					}
				}
				break;
			}
		// Spends one frame before the end checks begin.
		case eFlowState.preEndProc:
			{
				// 終了開始判定前処理
				SetFlowState( eFlowState.endProc );
				break;
			}
		case eFlowState.endProc:
			{
				// 終了プロセスの待機
				if( IsEndGui() )
				{
					// Once the screen reports ended, all pending resource loads are cancelled, and
					// waitResource waits for the cancel to settle.
					CresourceManager.Instance.CancelAll();
					SetFlowState( eFlowState.waitResource );
				}
				break;
			}
		case eFlowState.waitResource:
			{
				// 終了プロセスの待機
				if( IsEndResourceManager() )
				{
					ZDS_TFlowList tmpList = CdataTable.Instance.GetFlowList( (int)_nextFlowInfo.flowNo );

					if( tmpList != null )
					{
						CstateManager stateMgr = CmainMenu.Instance.GetStateMgr();
						if( stateMgr != null )
						{
							// Menu bar and container are hidden only when the next flow's row does
							// not use them, so shared GUI stays up between flows that both use it.
							if( tmpList.parameter == 0 )
							{
								// メニューを消さなければならなければ
								stateMgr.SetDraw( (int)CstateManager.eMainGui.menuBtn ,		false, 0.0f, false );
								stateMgr.SetDraw( (int)CstateManager.eMainGui.parameter ,	false, 0.0f, false );
							}
							if( tmpList.contain == 0 )
							{
								// コンテナを消さなければならなければ
								stateMgr.SetDraw( (int)CstateManager.eMainGui.container ,	false, 0.0f, false );
							}
						}
					}
					// 遷移
					_flowMgr.SetNextFlow( _nextFlowInfo.flowNo, _forcinFlowNext );
					SetFlowState( eFlowState.end );
				}
				break;
			}
		case eFlowState.errDlg:
			{
				if( IsEndDialog( (int)eDlgIdx.err ) )
				{
					// The first press recorded on the err slot decides the action.
					int buttonNum = GetDlgPushBtn( (int)eDlgIdx.err, 0 );
					// pushBtn確認
					bool endErr = false;
					switch( _errorList[ _errorList.Count - 1 ].errorType )
					{
					default:
					case (int)eErrorType.notError:
						break;
					case (int)eErrorType.retry:
						switch( buttonNum )
						{
						case (int)eErrorDlgRetryBtn.title:
							// Title ends the flow through ErrorEndProc, which leaves errDlg for
							// wait; endErr stays false, so the entry is not popped.
							ErrorEndProc( eFlowList.title );
							break;
						case (int)eErrorDlgRetryBtn.retry:
							// Retry sends the failed request again and closes this error.
							Cserver.RequestRetry();
							endErr = true;
							break;
						}
						break;
					case (int)eErrorType.assetBandle:
						switch( buttonNum )
						{
						case (int)eErrorDlgRetryBtn.title:
							ErrorEndProc( eFlowList.title );
							break;
						case (int)eErrorDlgRetryBtn.retry:
							// While the manager is cancelling, nothing happens and the state stays
							// in errDlg.
							if( !CresourceManager.Instance.IsCancel() )
							{
								CresourceManager.Instance.Retry();
								endErr = true;
							}
							break;
						}
						break;
					case (int)eErrorType.soundDownload:
						switch( buttonNum )
						{
						case (int)eErrorDlgRetryBtn.title:
							ErrorEndProc( eFlowList.title );
							break;
						case (int)eErrorDlgRetryBtn.retry:
							if( !CstreamingManager.Instance.IsCancel() )
							{
								CstreamingManager.Instance.Download();
								endErr = true;
							}
							break;
						}
						break;
					case (int)eErrorType.movieDownload:
						switch( buttonNum )
						{
						case (int)eErrorDlgRetryBtn.title:
							ErrorEndProc( eFlowList.title );
							break;
						case (int)eErrorDlgRetryBtn.retry:
							if( !CmovieDownloader.Instance.IsCancel() )
							{
								CmovieDownloader.Instance.Download();
								endErr = true;
							}
							break;
						}
						break;
					case (int)eErrorType.notGold:
						switch( buttonNum )
						{
						case (int)eErrorDlgNotBtn.buy:
							// ここでSHOPに引き渡す
							if( _shopMgr != null )
							{
								// Buy is staged across frames: the first pass only bumps the
								// counter, the second opens the shop, and later passes wait for
								// the shop to end before closing the error with notEnoughError
								// set. Without a shop manager the error just closes.
								if( _errorInfo.wait == 0 )
								{
									// 一回目は無視
									_errorInfo.wait += 1;
								}
								else if( _errorInfo.wait == 1 )
								{
									// 二回目でSHOPオープン
									_shopMgr.Open( CpurchaseView.eType.purchase );
									_errorInfo.wait += 1;
								}
								else
								{
									// 以降はShopのEndを待つ
									if( _shopMgr.IsEnd() )
									{
										_errorInfo.notEnoughError = true;
										endErr = true;
									}
								}
							}
							else
							{
								endErr = true;
							}
							break;
						case (int)eErrorDlgNotBtn.close:
							endErr = true;
							break;
						}
						break;
					case (int)eErrorType.close:
						if( buttonNum == (int)eErrorDlgCloseBtn.close )
						{
							endErr = true;
						}
						break;
					case (int)eErrorType.title:
						if( buttonNum == (int)eErrorDlgMoveBtn.move )
						{
							ErrorEndProc( eFlowList.title );
						}
						break;
					case (int)eErrorType.home:
						if( buttonNum == (int)eErrorDlgMoveBtn.move )
						{
							ErrorEndProc( eFlowList.home );
						}
						break;
					// On title with maintenance already flagged, the dialog just closes; elsewhere
					// maintenance is flagged and the flow goes to title.
					case (int)eErrorType.maintenance:
						if( buttonNum == (int)eErrorDlgCloseBtn.close )
						{
							// メインテナンス状態
							if( Cserver.maintenance && eFlowList.title == _flowMgr.GetFlow() )
							{
								endErr = true;
							}
							else
							{
								Cserver.maintenance = true;
								ErrorEndProc( eFlowList.title );
							}
						}
						break;
					case (int)eErrorType.notResumeGame:
						if( buttonNum == (int)eErrorDlgCloseBtn.close )
						{
							endErr = true;
						}
						break;
					case (int)eErrorType.storePage:
						if( buttonNum == (int)eErrorDlgAppUpdateBtn.store)
						{
							// The flow heads to splash and the store page taken from local text is
							// opened.
							ErrorEndProc( eFlowList.splash );
							Application.OpenURL( CdataTable.Instance.GetLocalText( eLocalTextList.store_url_android ) );
						}
						break;

					case (int)eErrorType.storePageFAQ:
						switch( buttonNum )
						{
							case (int)eErrorDlgAppUpdateBtn.store:
								ErrorEndProc( eFlowList.splash );
								Application.OpenURL( CdataTable.Instance.GetLocalText( eLocalTextList.store_url_android ) );
								break;
							case (int)eErrorDlgAppUpdateBtn.faq:
								ErrorEndProc( eFlowList.splash );
								// The URL comes from master URL entry 49, noted inline as the FAQ.
								var url = Cserver.GetMasterURL( 49 );	// FAQ
								Application.OpenURL( url.path );
								break;
						}
						break;
					}
					// Closing restores the saved state and flags and pops the entry. The server
					// end is marked only when no errors remain, and the normal dialog is shown
					// again if this error had hidden it.
					if( endErr )
					{
						SetFlowState( _errorList[ _errorList.Count - 1 ].backState );
						_calcUpdate = _errorList[ _errorList.Count - 1 ].preCalcUpdate;
						_errorInfo.notEnoughError = _errorList[ _errorList.Count - 1 ].notEnoughError;
						_errorInfo.notResumeGame = _errorList[ _errorList.Count - 1 ].notResumeGame;
						bool cmnDlgUp = _errorList[ _errorList.Count - 1 ].closeCmnDlg;
						_errorList.RemoveAt( _errorList.Count - 1 );
						// エラーが無くなったら通常ダイアログを再表示する
						_errorInfo.flowServerEnd = ( _errorList.Count == 0 );
						if( cmnDlgUp && _errorList.Count == 0 )
						{
							CmainMenu.Instance.GetStateMgr().SetDraw( _dlgInfo[ (int)eDlgIdx.normal ].dlgGuiNo , true, 0.0f, false );
						}
					}
				}
				break;
			}
		case eFlowState.end:
			break;
		}

		// 経過時間の足しこみ
		_flowTimer += update;

		// Fade-in marker: FadeIn sets 1; from the next frame it is 2 until the fade manager stops
		// fading in, then it returns to 0 with a fadein tutorial report.
		if( _fadeInfo.fadein == 1 )
		{
			_fadeInfo.fadein = 2;
		}
		else if( _fadeInfo.fadein == 2 )
		{
			if( !CfadeManager.Instance.IsFadeIn() )
			{
				_fadeInfo.fadein = 0;
				SetTutorialCommand( CtutorialCtrl.eCommand.fadein );
			}
		}

		// ダイアログの回答制御
		RunDialog( update );

		// Only after loading: the menu bar is read when no back press chose a flow, then derived
		// Run, CalcGui and the menu bar refresh follow.
		if( _calcUpdate )
		{
			if( _useParameter )
			{
				if( pushFlow == eFlowList.non )
				{
					// 押出し
					pushFlow = RunMainMenu();
					if( pushFlow != eFlowList.non )
					{
						// mainMenu makes EndProc drop exception routing, and the pending
						// CmenuStatus.NextFlow is cleared.
						_nextFlowInfo.mainMenu = true;
						CmenuStatus.NextFlow = eFlowList.non;
					}
				}
			}

			// 押出しした結果、現在のフローと違うフローが帰ってきたら、移行する
			if( pushFlow != eFlowList.non && ( pushFlow != CflowManager.Instance.GetFlow() ) )
			{
				// Choosing the current flow is ignored; Run still executes in the frame EndProc is
				// called.
				EndProc( pushFlow );
			}
			// 継承先の画面を計算
			Run();
			CalcGui();

			// MainMenu連携
			CalcMainMenu();
		}

		if( _tutorial != null )
		{
			float tmp = update;
			// The tutorial clock pauses on _tutorialPause as well as _flowPause; a true result
			// means a new record to apply.
			if( _tutorialPause ) { tmp = 0.0f; }
			if( _tutorial.Calc( tmp ) )
			{
				// チュートリアルが更新された場合
				CheckTutorialSetting( _tutorial.GetTutorial() );
			}
		}

		// エラー管理 CserverのUpdateが帰ってきてから実行
		bool serverEnd = Cserver.IsEnd;
		// While a request runs, the per-request flags and flowServerEnd are cleared and the
		// connecting indicator is shown, except on load_game, download, title_movie or with limit
		// set.
		if( (Cserver.sameFrame && !serverEnd) || !serverEnd )
		{
			_errorInfo.notEnoughError = false;
			_errorInfo.notResumeGame = false;
			_errorInfo.flowServerEnd = false;
			_errorInfo.movingCserver = true;
			if( !_errorInfo.limit && _flowMgr.GetFlow() != eFlowList.load_game && _flowMgr.GetFlow() != eFlowList.download && _flowMgr.GetFlow() != eFlowList.title_movie )
			{
				CmainMenu.Instance.SetConnectGui( true );
			}
		}
		else if( _errorInfo.movingCserver && !_errorInfo.limit )
		{
			// On the first frame after the request ends, the indicator hides and the result is
			// handled once.
			_errorInfo.movingCserver = false;
			CmainMenu.Instance.SetConnectGui( false );
			if( !Cserver.IsSuccess )
			{
				// 成功しなかった場合は、エラーコードに応じて表示する
				ErrorCodeMasterData data = Cserver.GetMasterErrorCode( Cserver.ErrorCode );
				if( data != null )
				{
					switch( data.type )
					{
					// An error type of notError is treated as finished after clearing the server
					// flags.
					case (int)eErrorType.notError:
						// 同じフレーム終了の処理
						Cserver.ClearFlag();
						_errorInfo.flowServerEnd = true;
						break;
					case (int)eErrorType.title:
						// A title error during the master data check on the title screen is
						// accepted: the file list is flagged for reload instead of showing a
						// dialog.
						if( Cserver.prevReq == Cserver.eRequestType.checkMasterData && _flowMgr.GetFlow() == eFlowList.title )
						{
							// マスターデータのチェック時、現在がタイトルの時だけ許容
							Cserver.ClearFlag();
							CmenuStatus.loadFileList = true;
							_errorInfo.flowServerEnd = true;
						}
						else
						{
							StartErrorDialog( data.type, Cserver.ErrorMsg );
						}
						break;
					default:
						StartErrorDialog( data.type, Cserver.ErrorMsg );
						break;
					}
				}
				else
				{
					// A code with no master entry falls back to a retry dialog.
					Debug.LogError( "エラーコード取得失敗" );
					StartErrorDialog( (int)eErrorType.retry, Cserver.ErrorMsg );
				}
			}
			else
			{
				// Success opens the gate for IsEndServer.
				_errorInfo.flowServerEnd = true;
			}
		}

		// サーバ通信が終わっていても、リソースがDLなど時間のかかる処理をしている時があるので、リソースが終わってからFlowを終える為の演出表示
		if( CresourceManager.Instance != null )
		{
			// Resource work can outlast the request, so the indicator also stays up while
			// resources load, and a load error when they finish raises an assetBandle dialog.
			if( !CresourceManager.Instance.IsEnd( true ) )
			{
				if( !_errorInfo.limit && _flowMgr.GetFlow() != eFlowList.load_game && _flowMgr.GetFlow() != eFlowList.download && _flowMgr.GetFlow() != eFlowList.title_movie )
				{
					CmainMenu.Instance.SetConnectGui( true );
				}
				_errorInfo.movingResourceMgr = true;
			}
			else if( _errorInfo.movingResourceMgr && !_errorInfo.limit )
			{
				if( CresourceManager.Instance.IsError() )
				{
					StartErrorDialog( (int)eErrorType.assetBandle, CdataTable.Instance.GetLocalText( eLocalTextList.resource_error ) );
				}
				CmainMenu.Instance.SetConnectGui( false );
				_errorInfo.movingResourceMgr = false;
			}
		}

		// The indicator is also forced on in all loading and request states, except on load_game,
		// download, splash, title_movie or with limit set; the layer pass runs afterwards.
		if( !_errorInfo.limit && _flowMgr.GetFlow() != eFlowList.load_game && _flowMgr.GetFlow() != eFlowList.download && _flowMgr.GetFlow() != eFlowList.splash && _flowMgr.GetFlow() != eFlowList.title_movie )
		{
			switch( _flowState )
			{
			case eFlowState.tutorialSave:
			case eFlowState.tutorialSaveWait:
			case eFlowState.request:
			case eFlowState.load:
			case eFlowState.loadWait:
			case eFlowState.loadSound:
			case eFlowState.loadSoundWait:
			case eFlowState.loadMovie:
			case eFlowState.loadMovieWait:
			case eFlowState.server:
				CmainMenu.Instance.SetConnectGui( true );
				break;
			}
		}

		// 高さの一番高いビューを検索する
		UpdateStateLayer();
	}
	
	/*! 高さの一番高いビューを検索する
	 */
	private void UpdateStateLayer()
	{
		// Starts at _masterLayer and takes the highest of main menu, fade, covers and shop,
		// assigns that to them, then raises it further with the screen's state managers. Master
		// 10, main menu 12, fade 15, cover 11 and shop 9 give 15 for the shared ones; a screen
		// manager at 18 then sets all screen managers and _currentMasterLayer to 18.
		int i;
		// フローの初期値を持ってくる
		short layer = _masterLayer;

		// 各コントローラを検索
		short controllerLayer = CmainMenu.Instance.GetStateMgr().GetMaxLayer();
		if( layer < controllerLayer ) { layer = controllerLayer; }

		// FadeのLayerカウント検索
		controllerLayer = CfadeManager.Instance.GetMaxLayer();
		if( layer < controllerLayer ) { layer = controllerLayer; }

		if( _coverBase != null )
		{
			// CoverのLayerカウント検索
			for( i = 0 ; i < _coverBase.Length ; ++i )
			{
				if( _coverBase[i] == null ) { continue; }
				controllerLayer = _coverBase[i].GetMaxLayer();
				if( layer < controllerLayer ) { layer = controllerLayer; }
			}
		}

		if( _shopMgr != null )
		{
			// ShopMgrのLayerカウント検索
			controllerLayer = _shopMgr.GetMaxLayer();
			if( layer < controllerLayer ) { layer = controllerLayer; }
		}

		if( _coverBase != null )
		{
			// Coverの表示情報をセットアップする
			for( i = 0 ; i < _coverBase.Length ; ++i )
			{
				if( _coverBase[i] == null ) { continue; }
				_coverBase[i].SetMasterLayer( layer );
			}
		}
		if( _shopMgr != null )
		{
			// ShopMgrの表示情報を設定
			_shopMgr.SetMasterLayer( layer );
		}

		// メインメニューの表示情報を設定
		CmainMenu.Instance.GetStateMgr().SetMasterLayer( layer );
		// Screen managers are checked after the shared ones were set, so only they can end up
		// higher.
		if( _stateMgr != null )
		{
			// StateManagerのLayerカウント検索
			for( i = 0 ; i < _stateMgr.Length ; ++i )
			{
				if( _stateMgr[i] != null )
				{
					controllerLayer = _stateMgr[i].GetMaxLayer();
					if( layer < controllerLayer ) { layer = controllerLayer; }
				}
			}

			// 全体が上を設定されたらセットアップする
			for( i = 0 ; i < _stateMgr.Length ; ++i )
			{
				if( _stateMgr[i] != null )
				{
					_stateMgr[i].SetMasterLayer( layer );
				}
			}
		}

		_currentMasterLayer = layer;
	}

	/*! Update後の反映処理
	 */
	private void LateUpdate()
	{
		// LateRun runs only in idle.
		switch( _flowState )
		{
		case eFlowState.idle:
			LateRun();
			break;
		}
	}
	
	/*! 表示するテロップ文字列を取得する
	 */
	private string[] GetDispTelop( List<elrinex.entity.TelopData> telopData, int dispTelopId )
	{
		// Returns null when there is no telop data or the display ID has no types; otherwise it
		// returns an array, possibly empty.
		if( telopData == null || telopData.Count == 0 ) { return null; }

		// このIDは画面に必要か
		elrinex.entity.TelopDisplayMasterData dispData = Cserver.GetMasterTelopDisplay( dispTelopId );
		if( dispData == null || dispData.dispTelopType == null || dispData.dispTelopType.Length == 0 ) { return null; }

		elrinex.entity.TelopContentMasterData text = null;
		List<string> retTelop = new List<string>();

		int i, j;
		bool containFlag = false;
		// Display types are scanned in master order, and for each one all telops whose content
		// type matches are collected, with a telop's own message winning over master content.
		// Types {5, 3001, 7} collect the type 5 entries, then the 3001 entries, and stop before 7
		// if any 3001 entry added text.
		for( i = 0 ; i < dispData.dispTelopType.Length ; ++i )
		{
			for( j = 0 ; j < telopData.Count ; ++j )
			{
				// マスターのTypeとの対応を探す
				text = Cserver.GetMasterTelopContentDic( telopData[ j ].telopId );
				if( text == null ) { continue; }
				// 一致しているか
				if( dispData.dispTelopType[ i ] == text.type )
				{
					// メッセージがセットされている場合はそれを使用
					if( telopData[j].message != null && telopData[j].message.Length > 0 )
					{
						if( dispData.dispTelopType[ i ] == (int)c_telopContainOnlyType )
						{
							// 出力判定
							containFlag = true;
						}
						retTelop.Add( telopData[j].message );
					}
					// メッセージがセットされていない場合はマスターの内容使用
					else
					{
						if( text.content != null && text.content.Length > 0 )
						{
							// The skip applies only to the master-content fallback; a friend gacha
							// telop with its own message was already added above.
							if( dispData.dispTelopType[ i ] == (int)c_telopFriendGachaType )
							{
								// スキップ
								continue;
							}

							if( dispData.dispTelopType[ i ] == (int)c_telopContainOnlyType )
							{
								// 出力判定
								containFlag = true;
							}
							retTelop.Add( text.content );
						}
					}
				}
			}

			if( containFlag )
			{
				// 単独表示のテロップが来たらその場で終了
				break;
			}
		}

		return retTelop.ToArray();
	}

	// ================================================================================
	// 
	// ================================================================================
	/*! Dialogのボタン設定用構造体
	 */
	public struct sDlgConvBtnInfo
	{
		/// <summary>
		/// Passed to the dialog GUI's ButtonSetting; quit and error handlers compare recorded
		/// presses with the same enum values.
		/// </summary>
		public int				index;			// 管理ID
		public string			text;			// ボタンの文章
		public CguiGaBtnDlg.eTexture		color;			// ボタンのデザイン
		/// <summary>
		/// non means the text label is used instead of a texture.
		/// </summary>
		public CguiGaBtnDlg.eTexture texture;		// ボタンの文字テクスチャ
		public bool				enable;			// 有効

		/*! 通常コンストラクタ
		 * @param		index			integer		ボタンID
		 * @param		text			string		ボタンの文章
		 * @param		color			eTexture	ボタンデザイン番号
		 */
		public sDlgConvBtnInfo( int index, string text, CguiGaBtnDlg.eTexture color, bool enable = true )
		{
			// Text-label form; texture is set to non so RunDialog uses the text.
			this.index = index;
			this.text = text;
			this.enable = enable;
			
			this.color = color;
			texture = CguiGaBtnDlg.eTexture.non;
		}

		public sDlgConvBtnInfo( int index, CguiGaBtnDlg.eTexture texture, CguiGaBtnDlg.eTexture color = CguiGaBtnDlg.eTexture.pink, bool enable=true )
		{
			// Texture form; text is null and the colour defaults to pink.
			this.index = index;
			this.text = null;
			this.enable = enable;
			
			this.color = color;
			this.texture = texture;
		}

	}
	public struct sDlgConvItemInfo
	{
		public long 					masterId;							// アイテムIcon用ID
		public CguiCoIcnAll.eIconType	type;						// アイテムIcon用Type
		public Sprite					itemSpr;					// アイテムのSprite
		public Sprite					subSpr;						// アイテムのサブのSprite
		public Sprite[]					ruiIcon;					// アイテム進化値
		public int						num;						// アイテム数
		public int						lv;							// アイテムのレベル
		public int						starNum;					// アイテムのスターカウント

		public sDlgConvItemInfo( CguiCoIcnAll.eIconType type, Sprite itemSpr, int num=-1, long masterId = 0 )
		{
			// Level and star count default to -1, and num to -1 unless given.
			this.masterId = masterId;
			this.type = type;
			this.itemSpr = itemSpr;
			this.num = num;
			this.subSpr = null;
			this.lv = -1;
			this.starNum = -1;
			this.ruiIcon = null;
		}
	}

	public struct sDlgConvDispInfo
	{
		/// <summary>
		/// non selects the string title.
		/// </summary>
		public CguiCoDlgConv.eTitle texture;
		public string title;
		public string text;
		public sDlgConvBtnInfo[] btnInfoArray;
		public sDlgConvItemInfo[] itemInfoArray;
	}

	/*! Dialog管理用の構造体
	 */
	protected struct sDlgInfo
	{
		/// <summary>
		/// GUI pair for the slot; dispIdx is the page shown, playSoundID is -1 with no voice, timer
		/// counts seconds in the current state, backBtn is the Escape target or -1, and pushBtnList
		/// holds one press per page.
		/// </summary>
		public int					dlgGuiNo;
		public int					fadeGuiNo;
		public eDlgState			state;
		public int					dispIdx;
		public int					playSoundID;
		public float				timer;
		public int					backBtn;
		public List<sDlgConvDispInfo> dispNewInfoList;
		public List<int>			pushBtnList;
	}

	/*! ダイアログのインデックス
	 */
	public enum eDlgIdx
	{
		/// <summary>
		/// num gives the slot count; Awake and RunDialog index slots by these values.
		/// </summary>
		normal = 0,
		item,
		narumi,
		err,
		num
	}
	protected enum eDlgState
	{
		/// <summary>
		/// non is free, setting waits to fill and show the next page, idle waits for a press, wait
		/// is the short delay before the next page, and end waits for the GUI to close.
		/// </summary>
		non = -1,
		setting = 0,
		idle = 1,
		wait = 2,
		end = 3,
	}

	// データ通信の際の識別子
	private enum eRequestType										//!< リクエストタイプ
	{
		login = 0,													//!< ログイン
		logout,														//!< ログアウト
		signup,														//!< サインアップ
		masterDataIndex,											//!< マスターデータ
		masterData,													//!< マスターデータ
		setPlayerInfo,												//!< プレイヤー情報設定
		getPlayerInfo,												//!< プレイヤー情報取得
		godList,													//!< 守護石一覧
		charaList,													//!< キャラ一覧
		charaProfile,												//!< キャラプロフィール
		deckList,													//!< デッキ一覧
		setDeck,													//!< デッキ保存
		setDeckName,												//!< デッキ名設定
		enemyList,													//!< 敵一覧
		areaList,													//!< イケス一覧
		itemList,													//!< 所持アイテム一覧
		useItem,													//!< アイテム使用
		getItemQuantity,											//!< アイテム所持数取得
		getUrl,														//!< サイトURL取得
		costumeList,												//!< 衣装リスト
		setDeckMain,												//!< デッキメイン変更
		areaStart,													//!< イケス開始
		areaHelpList,												//!< イケスヘルプ
		presentList,												//!< プレゼント取得
		presentReceive,												//!< プレゼント物品取得
		non = -1
	}
	private enum eErrorDlgRetryBtn
	{
		/// <summary>
		/// Values handed to dialog buttons and compared with recorded presses in errDlg; the other
		/// button enums below are used the same way.
		/// </summary>
		retry = 0,
		title,
		num
	}
	private enum eErrorDlgCloseBtn
	{
		close = 0,
		num
	}
	private enum eErrorDlgMoveBtn
	{
		move = 0,
		close,
		num
	}
	protected enum eFlowState
	{
		/// <summary>
		/// Numeric order differs from run order: server, entered after request, and errDlg come out
		/// of sequence.
		/// </summary>
		tutorialSave = 0,	// チュートリアルの前データをセーブする
		tutorialSaveWait,	// チュートリアルの前データのセーブ待ち
		request = 2,		// リクエスト
		load,				// 読み込み
		loadWait,			// 読み込みの待機
		loadSound,			//!< キャラクター音声ダウンロード読み込み開始
		loadSoundWait,		//!< キャラクター音声ダウンロード読み込み待ち
		loadMovie,			//!< MOVIEダウンロード読み込み開始
		loadMovieWait,		//!< MOVIEダウンロード読み込み待ち
		idle,				// 操作可能な状態
		quitDlg,			// 終了の選択中
		wait,				// 終了処理まち
		preEndProc,			// 終了プロセスの開始前
		endProc,			// 終了プロセスの開始
		waitResource,		// リソースが終わるのを待つ
		server,				// サーバ経由
		errDlg,				// エラーダイアログ
		end,				// 次の画面へ移動完了
		non = -1
	}
	private enum eQuitDlgBtn
	{
		yes = 0,
		no,
		num,
	}
	private enum eErrorDlgNotBtn
	{
		buy = 0,
		close,
		num
	}
	private enum eErrorDlgAppUpdateBtn
	{
		store = 0,
		faq,
		num
	}
	enum eErrorType
	{
		/// <summary>
		/// Values up to storePageFAQ match the type column of error-code master data and are
		/// compared directly in Update; values from 1000 mark asset and download errors.
		/// </summary>
		notError = 0,
		retry,
		notGold,
		yesNo,
		close,
		home,
		title,
		maintenance,
		storePage,
		notResumeGame,
		storePageFAQ,
		assetBandle = 1000,
		soundDownload = 1001,
		movieDownload = 1002,
	}

	/*! エラー時の制御用ステータス
	 */
	private struct sErrorInfo
	{
		public eFlowState		backState;
		public int				wait;
		public int				errorType;
		public int				purchaseType;
		public bool				preCalcUpdate;
		/// <summary>
		/// Gates IsEndServer: cleared while a request runs, set once its outcome is handled and no
		/// error dialog remains.
		/// </summary>
		public bool				flowServerEnd;
		public bool				notEnoughError;
		public bool				notResumeGame;
		/// <summary>
		/// Marks resource loading seen in progress, so its completion is handled once.
		/// </summary>
		public bool				movingResourceMgr;
		public bool				movingSoundDownload;
		public bool				movingMovieDownload;
		/// <summary>
		/// Marks a request seen in progress, so its result is handled on the first frame after it
		/// ends.
		/// </summary>
		public bool				movingCserver;
		public bool				closeCmnDlg;
		/// <summary>
		/// Set through SetLimitErrorDialog.
		/// </summary>
		public bool				limit;
	}
	private struct sErrorListInfo
	{
		/// <summary>
		/// Snapshot taken when an error dialog opens and restored when it closes.
		/// </summary>
		public eFlowState		backState;
		public int				wait;
		public int				errorType;
		public bool				preCalcUpdate;
		public bool				notEnoughError;
		public bool				notResumeGame;
		public bool				closeCmnDlg;
	}
	private struct sNextFlowInfo
	{
		public eFlowList		flowNo;
		/// <summary>
		/// True when the destination came from the menu bar; EndProc then drops exception routing.
		/// </summary>
		public bool				mainMenu;
	}

	/*! フェード設定
	 */
	struct sFadeInfo
	{
		/// <summary>
		/// use says whether to run the fade-out; fadein is 0 when idle, 1 when started and 2 while
		/// waiting for the end; fadeGui and fadeType are chosen in EndProc, and fadeTime is in
		/// seconds.
		/// </summary>
		public bool			use;
		public int			fadein;
		public int			fadeGui;
		public int			fadeType;
		public float		fadeTime;
	}
}
