/*
 * Plays one scenario event as a flow: it loads the event's script text, resource prefab and sound
 * resource prefab by ID, builds a CeventCtrl child that runs the script, and routes player input
 * to it each frame. Loaded assets and the controller live in static fields, so they outlive one
 * flow instance until Unload clears them. The calls must run in order: LoadEvent queues the loads,
 * LoadEventResource picks up the assets, CreateEndCheck must turn true before InitEvent, and Play
 * starts the controller. Run steps through the states Load, EventInit, Start, Play and End, and
 * hands per-frame input to RunPlay. RunPlay switches between the message, choice, log and volume
 * screens. Alongside this, Run streams the event's sound entries one at a time with retries and
 * records each name as a success or a failure, and the log voice buttons consult that record.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using elrinex.entity;

/// <summary>
/// Flow registered under eFlowList.eventt. Only the instance fields reset per flow; the static
/// fields keep the current event loaded across instances.
/// </summary>
public class Cevent : CflowBase
{
	/// <summary>
	/// Handed to the controller in InitEvent, as is _guiCamera.
	/// </summary>
	[SerializeField] private Camera[] _worldCamera;
	[SerializeField] private Camera[] _guiCamera;
	/// <summary>
	/// Input source for the message, choice, log, bottom menu, volume, auto and skip GUIs. It is
	/// detached (set to null) while a dialog, fade, movie, log or volume screen takes over, and
	/// reattached afterwards.
	/// </summary>
	[SerializeField] private prironor.ui.CmtUIEventSystem _uiEventSystem;
	/// <summary>
	/// Given to SetMainMenuInput when a script dialog opens.
	/// </summary>
	[SerializeField] private prironor.ui.CmtUIEventSystem _mainMenuEventSystem;
	[SerializeField] private prironor.ui.CmtUIEventSystem _effectEventSystem;
	/// <summary>
	/// A fix press on this pad advances the message. _effectTouchPad is polled only to bring back a
	/// GUI the player has hidden.
	/// </summary>
	[SerializeField] private CbuttonCtrl _uiTouchPad;
	[SerializeField] private CbuttonCtrl _effectTouchPad;
	/// <summary>
	/// Set to black while loading and cleared once the message font is ready. It is also handed to
	/// the controller in InitEvent.
	/// </summary>
	[SerializeField] private SpriteRenderer _fadeSprite;
	[SerializeField] private Transform _live2DDir;
	[SerializeField] private Transform _objectDirUnder;
	[SerializeField] private Transform _objectDirOver;
	/// <summary>
	/// Scene sound set, added to the sound manager in Begin and removed in Term.
	/// </summary>
	[SerializeField] private CsoundResourcesCri _soundRes;
	/// <summary>
	/// Each prefab, parent and instance triple below is built lazily in InitEvent, and only when
	/// the script uses the matching command. The instance is then reused by later events run by
	/// this flow.
	/// </summary>
	[SerializeField] private CguiEvPresent _presentPrefab;
	[SerializeField] private Transform _presentParent;
	private CguiEvPresent _presentGui = null;
	[SerializeField] private CguiEvPlace _telopPrefab;
	[SerializeField] private Transform _telopParent;
	private CguiEvPlace _telopGui = null;
	[SerializeField] private CguiObject _popupImgPrefab;
	[SerializeField] private Transform _popupImgParent;
	private CguiObject _popupImgGui = null;
	[SerializeField] private CriManaMovieController _movieControllerPrefab;
	[SerializeField] private Transform _movieControllerParent;
	private CriManaMovieController _movieController = null;

	/// <summary>
	/// IDs set by LoadEvent and reused by LoadEventResource and Unload. The load calls cast them to
	/// int.
	/// </summary>
	private static long _eventFileID;
	private static long _eventResourceID;
	private static long _eventSoundResourceID;
	/// <summary>
	/// Filled by LoadEventResource and cleared by Unload. While _eventFile is non-null, LoadFile
	/// treats the event as already loaded and starts no new load.
	/// </summary>
	private static TextAsset _eventFile = null;
	private static GameObject _eventResource = null;
	private static GameObject _eventSoundResourceObj = null;
	private static CsoundResourcesCri _eventSoundResource = null;
	/// <summary>
	/// Created in InitEvent as a child of this flow's transform and destroyed in Unload.
	/// </summary>
	private static CeventCtrl _eventCtrl = null;

	/// <summary>
	/// Flow passed to EndProc when the event finishes. It is static, so it can be set before the
	/// flow exists.
	/// </summary>
	protected static eFlowList _eventAfterFlow;

	/// <summary>
	/// Load means LoadFile started a load this time. Begin then fetches the assets only in that
	/// case, and Run waits in EventInit until the controller's resources are ready.
	/// </summary>
	private enum eState
	{
		None,
		Load,
		EventInit,
		Start,
		Play,
		End,
	};
	private eState _state = eState.None;

	/// <summary>
	/// Values are used directly as GUI indices in _stateMgr[0], so reordering them changes which
	/// GUI each name reaches.
	/// </summary>
	private enum eGui
	{
		msg,
		select2,
		select3,
		select4,
		selectTime,
		log,
		bg,
		bottomMenu,
		blackBack,
		logBlackBack,
		volume,
		autoButton,
		skipButton,
		description,
		select1,
		_Num,
	};
	
	/// <summary>
	/// Values are also passed to _stateMgr[0].SetState as state numbers. _guiStateNoPrev remembers
	/// which screen the volume screen returns to.
	/// </summary>
	private enum eGuiStateNo
	{
		Msg,
		Select2,
		Select3,
		Select4,
		Log,
		VolumeCtrl,
		Select1,
		_Num,
	};
	private eGuiStateNo _guiStateNo = eGuiStateNo.Msg;
	private eGuiStateNo _guiStateNoPrev = eGuiStateNo.Msg;
	
	/// <summary>
	/// Tracks whether the next-page marker is open, so that OpenNext and CloseNext are each called
	/// once per change of IsMessageStay.
	/// </summary>
	private enum eMsgNextState
	{
		None,
		Open,
		Close,
	};
	private eMsgNextState _msgNextState = eMsgNextState.None;

	/// <summary>
	/// Play id of the looping time-limit sound. -1 means none is playing; this lets the loop start
	/// once per choice and be stopped when the choice ends.
	/// </summary>
	private int _selectTimeSoundPlayId = -1;
	/// <summary>
	/// True only when the scenario's detail data has a nonzero state and playPossibleFlag set. It
	/// gates the bottom menu's end button.
	/// </summary>
	private bool _endButtonPossible = false;
	/// <summary>
	/// _skipUsed decides whether the end is recorded as EVENT_SKIP_END or EVENT_PLAY_END. _allSkip,
	/// set by the end button, ends the event on the same Run call.
	/// </summary>
	private bool _skipUsed = false;
	private bool _allSkip = false;
	/// <summary>
	/// _guiHide is set by the player's remove button, and _guiHideCommand by the script. Each moves
	/// the GUIs out to x 2560, and the GUIs return to x 0 only when the other flag does not still
	/// want them hidden.
	/// </summary>
	private bool _guiHide = false;
	private bool _guiHideCommand = false;

	private enum eFadeCommandState
	{
		None,
		Out,
		In,
	};
	/// <summary>
	/// Moves None to Out when a FadeOut command plays, Out to In when FadeIn plays, and In back to
	/// None when FadeIn stops. Input stays detached from Out until the return to None.
	/// </summary>
	private eFadeCommandState _fadeCommandState = eFadeCommandState.None;

	private bool _moviePlaying;

	/// <summary>
	/// Number of extra requests per sound entry. An entry is requested at most 1 + 3 = 4 times
	/// before it is recorded as failed.
	/// </summary>
	private const int StreamingDownloadRetryMaxCount = 3;
	/// <summary>
	/// Saved in Begin and restored at the end if the event changed it.
	/// </summary>
	private ScreenOrientation _orientationOld;
	/// <summary>
	/// Index into _eventSoundResource.res of the entry currently downloading, and the retries used
	/// on it. Both reset in InitEvent.
	/// </summary>
	private int _soundResourceDLProcCount = 0;
	private int _soundResourceDLErrorCount = 0;
	/// <summary>
	/// Null until InitEvent runs, and Run's download pump does nothing while they are null.
	/// </summary>
	private List<string> _soundResourceDLSuccessList = null;
	private List<string> _soundResourceDLFailedList = null;

	/// <summary>
	/// The time-limit loop starts once GetSelectDoneTimeRate reaches 1 - 0.95, that is about 0.05.
	/// </summary>
	private const float SelectTimeSoundRate = 0.95f;
	private const float PrezentZ = -40.0f;
	private const float TelopZ = -40.0f;
	private const float PopupImgZ = -40.0f;
	private const float MovieControllerX = 0.0f;
	private const float MovieControllerY = 0.0f;
	/// <summary>
	/// Pushed far forward in z, and InitEvent also creates the controller at zero scale.
	/// </summary>
	private const float MovieControllerZ = -550;
	private const float WipeZ = -500;

	/// <summary>
	/// Stores the scenario ID that LoadEvent and Begin read from CscenarioStatus.selectSceDataID.
	/// </summary>
	public static void SetLoadScenarioID(long sceID)
	{
		CscenarioStatus.selectSceDataID = sceID;
	}

	public static void SetEventAfterFlow(eFlowList flow)
	{
		_eventAfterFlow = flow;
	}

	/// <summary>
	/// Registers this flow with the flow manager. Term detaches it again.
	/// </summary>
	protected override void Init()
	{
		base.Init();
		
		_flowMgr.AttachFlow(eFlowList.eventt, this);
	}
	
	/// <summary>
	/// Stops the event's BGM and last voice and drops the scene sound set. The loaded event assets
	/// remain until UnloadFile calls Unload.
	/// </summary>
	protected override void Term()
	{
		base.Term();
		_flowMgr.DetachFlow(eFlowList.eventt, false);
		Stop();
		
		if(_soundRes != null)
		{
			CsoundManagerCri.Instance.RemoveResources(_soundRes);
		}
	}
	
	/// <summary>
	/// Starts a load only when no event file is held. If the assets were loaded beforehand through
	/// the static calls, _state stays None and Begin skips LoadEventResource.
	/// </summary>
	protected override void LoadFile()
	{
		base.LoadFile();
		
		if(_eventFile == null)
		{
			LoadEvent();//load from CscenarioStatus
			_state = eState.Load;
			_fadeSprite.color = Color.black;
		}
	}
	
	protected override void UnloadFile()
	{
		base.UnloadFile();
		
		// Releases the static event assets and the controller.
		Unload();
	}
	
	protected override void Begin()
	{
		base.Begin();

		// Every input-taking GUI starts attached to _uiEventSystem. RunPlay later detaches and
		// reattaches the message, auto and skip GUIs, and sometimes the bottom menu.
		_effectTouchPad.SetEventSystem(_effectEventSystem);
		_uiTouchPad.SetEventSystem(_uiEventSystem);
		_stateMgr[0].GetGui((int)eGui.msg).SetEventSystem(_uiEventSystem);
		_stateMgr[0].GetGui((int)eGui.select1).SetEventSystem(_uiEventSystem);
		_stateMgr[0].GetGui((int)eGui.select2).SetEventSystem(_uiEventSystem);
		_stateMgr[0].GetGui((int)eGui.select3).SetEventSystem(_uiEventSystem);
		_stateMgr[0].GetGui((int)eGui.select4).SetEventSystem(_uiEventSystem);
		_stateMgr[0].GetGui((int)eGui.log).SetEventSystem(_uiEventSystem);
		_stateMgr[0].GetGui((int)eGui.bottomMenu).SetEventSystem(_uiEventSystem);
		_stateMgr[0].GetGui((int)eGui.volume).SetEventSystem(_uiEventSystem);
		_stateMgr[0].GetGui((int)eGui.autoButton).SetEventSystem(_uiEventSystem);
		_stateMgr[0].GetGui((int)eGui.skipButton).SetEventSystem(_uiEventSystem);
		
		if(_soundRes != null)
		{
			CsoundManagerCri.Instance.AddResources(_soundRes);
		}

		CmenuOption option = CmenuStatus.option;
		// Initialises the volume sliders from the saved event volumes. The VolumeCtrl screen
		// writes them back each frame.
		CguiEvControlVol guiVol = _stateMgr[0].GetGui((int)eGui.volume) as CguiEvControlVol;
		guiVol.SetRate(CguiEvControlVol.eButton.bgm, option.eventBgmVolume);
		guiVol.SetRate(CguiEvControlVol.eButton.se, option.eventSeVolume);
		guiVol.SetRate(CguiEvControlVol.eButton.voice, option.eventVoiceVolume);

		ScenarioDetailData scenarioDetailData = CbaseParam<ScenarioDetailData>.GetParam(CscenarioStatus.selectSceDataID);
		_endButtonPossible = false;
		// A missing detail record leaves the end button unavailable.
		if(scenarioDetailData != null)
		{
			if(scenarioDetailData.state != 0 && scenarioDetailData.playPossibleFlag)
			{
				_endButtonPossible = true;
			}
		}
		
		// The assets are fetched only if LoadFile started the load in this flow.
		if(_state == eState.Load)
		{
			LoadEventResource();
		}
		_orientationOld = Screen.orientation;
		// EventInit is set even when no load was started, so Run goes on to wait for CeventCtrl's
		// resources in either case.
		_state = eState.EventInit;
		_fadeSprite.color = Color.black;
	}
	
	protected override void Run()
	{
		base.Run();
		
		switch(_state)
		{
		case eState.Load:
			break;
		case eState.EventInit:
			// Waits for the controller resources started by LoadEventResource, then builds the
			// controller, starts it and fades in.
			if(CreateEndCheck() == true)
			{
				InitEvent();
				Play();
				FadeIn(0.25f);
				_state = eState.Start;
			}
			break;
		case eState.Start:
			// Playing does not start until the message GUI has a font object, because RunPlay
			// passes that font and the text control to the controller on its first call.
			CguiEvMnMsg guimsg = _stateMgr[0].GetGui((int)eGui.msg) as CguiEvMnMsg;
			//フォント作成待ち
			if(guimsg != null && guimsg.GetFontObject() != null)
			{
				FadeIn(0.25f);
				_fadeSprite.color = Color.clear;
				RunPlay();
				_state = eState.Play;
				
				CguiEvMnButton guiAutoButton = _stateMgr[0].GetGui((int)eGui.autoButton) as CguiEvMnButton;
				guiAutoButton.SetAuto(CmenuStatus.option.scenarioAuto);

				// Test settings can hide the auto, skip and bottom menu buttons and the message
				// window. They are hidden once, when play starts.
				if(!Ctest.GetTestData().eventButton)
				{
					guiAutoButton.Hide(true);
					CguiEvMnButton guiSkipButton = _stateMgr[0].GetGui((int)eGui.skipButton) as CguiEvMnButton;
					guiSkipButton.Hide(true);
					CguiEvMnUnder guiUnder = _stateMgr[0].GetGui((int)eGui.bottomMenu) as CguiEvMnUnder;
					guiUnder.Hide(true);
				}
				if(!Ctest.GetTestData().eventMessage)
				{
					guimsg.Hide(true);
				}
			}
			break;
		case eState.Play:
			RunPlay();
			
			// Finishes either when the controller reports its end or when the end button set
			// _allSkip. The latter happens in the same call, since RunPlay runs just above.
			if(IsCtrlEnd() == true || _allSkip == true)
			{
				// Stores the chosen choice indices and whether a skip was used, for whoever reads
				// CscenarioStatus after the flow ends.
				int[] selectNo = _eventCtrl.GetSelectChoicedIndex();
				CscenarioStatus.selectNo = selectNo;//complete
				if(_skipUsed == true)
				{
					CscenarioStatus.state = (int)eSceenarioState.EVENT_SKIP_END;
				}
				else
				{
					CscenarioStatus.state = (int)eSceenarioState.EVENT_PLAY_END;
				}
				_state = eState.End;
				CsoundManagerCri.Instance.StopLayer(CsoundLayer.EV_VOICE2, 0.0f);//last voice stop

				//回転を戻して
				if(Screen.orientation != _orientationOld)
				{
					Screen.orientation = _orientationOld;
				}

				EndProc(_eventAfterFlow, 0.0f, 0.25f, true);
			}
			break;
		case eState.End:
			break;
		}

		// Streams the event's sound entries one at a time. InitEvent requests entry 0, and each
		// finished entry triggers the request for the next.
		if(_eventSoundResource != null && _eventSoundResource.res != null && _eventSoundResource.res.Length > 0
		   && _soundResourceDLSuccessList != null && _soundResourceDLFailedList != null
		   && _soundResourceDLProcCount < _eventSoundResource.res.Length)
		{
			int soundID = _eventSoundResource.res[_soundResourceDLProcCount].soundID;
			string soundName = _eventSoundResource.res[_soundResourceDLProcCount].criData.name;
			//終了待ち
			if(CstreamingManager.Instance.IsEnd(soundID, true))
			{
				//エラーの場合は_soundResourceDLErrorCountが上限に達するまでリトライ
				if(CstreamingManager.Instance.IsError(soundID) == true && _soundResourceDLErrorCount < StreamingDownloadRetryMaxCount)
				{
					CstreamingManager.Instance.Request(soundID);
					CstreamingManager.Instance.Download();
					_soundResourceDLErrorCount++;
				}
				else
				{
					if(CstreamingManager.Instance.IsError(soundID))
					{
						// Names are only added once, so an entry whose name repeats in res does
						// not duplicate list entries.
						if(!_soundResourceDLFailedList.Contains(soundName))
						{
							_soundResourceDLFailedList.Add(soundName);
						}
					}
					else
					{
						if(!_soundResourceDLSuccessList.Contains(soundName))
						{
							_soundResourceDLSuccessList.Add(soundName);
						}
					}
					//失敗 or 成功 で次のをリクエスト
					_soundResourceDLProcCount++;
					// The retry budget is per entry, so it restarts for each new entry.
					_soundResourceDLErrorCount = 0;
					if(_soundResourceDLProcCount < _eventSoundResource.res.Length)
					{
						soundID = _eventSoundResource.res[_soundResourceDLProcCount].soundID;
						CstreamingManager.Instance.Request(soundID);
						CstreamingManager.Instance.Download();
					}
				}
			}
		}
	}

	/// <summary>
	/// Handles one frame of play: controller stepping, the touch and menu buttons, the next-page
	/// marker, and the active screen. When the controller has ended, only BGM stopping runs.
	/// </summary>
	protected void RunPlay()
	{
		CguiEvMnMsg guimsg = _stateMgr[0].GetGui((int)eGui.msg) as CguiEvMnMsg;
		CguiEvMnButton guiAutoButton = _stateMgr[0].GetGui((int)eGui.autoButton) as CguiEvMnButton;
		CguiCoMnButton guiSkipButton = _stateMgr[0].GetGui((int)eGui.skipButton) as CguiCoMnButton;
		CguiEvMnUnder guiUnder = _stateMgr[0].GetGui((int)eGui.bottomMenu) as CguiEvMnUnder;
		CguiChangeSprite guiDescription = _stateMgr[0].GetGui((int)eGui.description) as CguiChangeSprite;
		
		if(_eventCtrl != null)
		{
			// Runs on the first call after the controller is created, while its name font is still
			// unset.
			if(_eventCtrl.GetMessageNameFont() == null)
			{
				_eventCtrl.SetMessageNameFont(guimsg.GetFontObject());
				_eventCtrl.SetMessageTextCtrl(guimsg.GetFontMessage());
				_eventCtrl.SetDescriptionFont(guiDescription.GetFontObject(0));
			}
			
			// The controller is stepped only on the message and choice screens, so opening the log
			// or volume screen pauses the script.
			switch(_guiStateNo)
			{
			case eGuiStateNo.Msg:
			case eGuiStateNo.Select2:
			case eGuiStateNo.Select3:
			case eGuiStateNo.Select4:
			case eGuiStateNo.Select1:
				_eventCtrl.Run();
				break;
			}

			if(_eventCtrl.IsEnd() == true)
			{
				if(_eventCtrl.IsPlayBgm() == true)
				{
					_eventCtrl.StopBgm();
				}
			}
			else
			{
				// A tap or the message's next button advances only on the message screen with the
				// GUI shown.
				if(_uiTouchPad.ChangeButtonState(eButtonState.fix) == true || guimsg.IsDown() == CguiEvMnMsg.eBtn.next)
				{
					if(_guiStateNo == eGuiStateNo.Msg && _guiHide == false)
					{
						_eventCtrl.Proceed();
					}
				}
				
				// While the player has hidden the GUI, a tap on the effect pad brings it back. If
				// the script is also hiding it, the GUIs stay off-screen and only _guiHide is
				// cleared.
				if(_effectTouchPad.ChangeButtonState(eButtonState.fix) == true && _guiHide == true)
				{
					if(_guiStateNo == eGuiStateNo.Msg
					   || _guiStateNo == eGuiStateNo.Log
					   || _guiStateNo == eGuiStateNo.VolumeCtrl)
					{
						if(_guiHideCommand == false)
						{
							Vector3 pos = guimsg.transform.localPosition;
							pos.x = 0;
							guimsg.transform.localPosition = pos;
							
							pos = guiAutoButton.transform.localPosition;
							pos.x = 0;
							guiAutoButton.transform.localPosition = pos;
							
							pos = guiSkipButton.transform.localPosition;
							pos.x = 0;
							guiSkipButton.transform.localPosition = pos;
							
							pos = guiUnder.transform.localPosition;
							pos.x = 0;
							guiUnder.transform.localPosition = pos;

							CguiEvLog guiLog = _stateMgr[0].GetGui((int)eGui.log) as CguiEvLog;
							pos = guiLog.transform.localPosition;
							pos.x = 0;
							guiLog.transform.localPosition = pos;
				
							CguiObject logBlackBack = _stateMgr[0].GetGui((int)eGui.logBlackBack);
							pos = logBlackBack.transform.localPosition;
							pos.x = 0;
							logBlackBack.transform.localPosition = pos;
				
							CguiObject volume = _stateMgr[0].GetGui((int)eGui.volume);
							pos = volume.transform.localPosition;
							pos.x = 0;
							volume.transform.localPosition = pos;
						}
						CsoundManagerCri.Instance.Play((int)CsoundBootSheet.eSe.OPEN_MENU, false, 0.0f, (int)eEventVoicePlayId.SE, 0, (int)CsoundLayer.EV_SE);
						_guiHide = false;
					}
				}
				
				// The remove button moves every GUI out to x 2560. It plays the close sound even
				// when the GUI is already hidden.
				switch(guiUnder.GetMenuCtrl().GetPushBtn())
				{
				case (int)CguiEvMnUnder.eButton.back:
					break;
				case (int)CguiEvMnUnder.eButton.remove:
					if(_guiHide == false)
					{
						Vector3 pos = guimsg.transform.localPosition;
						pos.x = 2560.0f;
						guimsg.transform.localPosition = pos;
						
						pos = guiAutoButton.transform.localPosition;
						pos.x = 2560.0f;
						guiAutoButton.transform.localPosition = pos;
						
						pos = guiSkipButton.transform.localPosition;
						pos.x = 2560.0f;
						guiSkipButton.transform.localPosition = pos;
						
						pos = guiUnder.transform.localPosition;
						pos.x = 2560.0f;
						guiUnder.transform.localPosition = pos;
				
						CguiEvLog guiLog = _stateMgr[0].GetGui((int)eGui.log) as CguiEvLog;
						pos = guiLog.transform.localPosition;
						pos.x = 2560.0f;
						guiLog.transform.localPosition = pos;
				
						CguiObject logBlackBack = _stateMgr[0].GetGui((int)eGui.logBlackBack);
						pos = logBlackBack.transform.localPosition;
						pos.x = 2560.0f;
						logBlackBack.transform.localPosition = pos;
				
						CguiObject volume = _stateMgr[0].GetGui((int)eGui.volume);
						pos = volume.transform.localPosition;
						pos.x = 2560.0f;
						volume.transform.localPosition = pos;

						_guiHide = true;
					}
					CsoundManagerCri.Instance.Play((int)CsoundBootSheet.eSe.CLOSE_MENU, false, 0.0f, (int)eEventVoicePlayId.SE, 0, (int)CsoundLayer.EV_SE);
					break;
				case (int)CguiEvMnUnder.eButton.end:
					// Ending is allowed only from the message screen and when the scenario permits
					// it. It counts as a skip, so the end state becomes EVENT_SKIP_END.
					if(_guiStateNo == eGuiStateNo.Msg && _endButtonPossible == true)
					{
						_skipUsed = true;
						_allSkip = true;
						if(_eventCtrl.IsPlayBgm() == true)
						{
							_eventCtrl.StopBgm();
						}
						CsoundManagerCri.Instance.Play((int)CsoundBootSheet.eSe.CLOSE_MENU, false, 0.0f, (int)eEventVoicePlayId.SE, 0, (int)CsoundLayer.EV_SE);
					}
					break;
				}
				
				// The first frame moves None to Close. After that, the marker opens when the
				// controller waits on a message and closes when it stops waiting.
				switch(_msgNextState)
				{
				case eMsgNextState.None:
					_msgNextState = eMsgNextState.Close;
					break;
				case eMsgNextState.Open:
					if(_eventCtrl.IsMessageStay() == false)
					{
						guimsg.CloseNext();
						_msgNextState = eMsgNextState.Close;
					}
					break;
				case eMsgNextState.Close:
					if(_eventCtrl.IsMessageStay() == true)
					{
						guimsg.OpenNext();
						_msgNextState = eMsgNextState.Open;
					}
					break;
				}
				
				switch(_guiStateNo)
				{
				case eGuiStateNo.Msg:
					// Once the end button was pressed, no screen changes or inputs are handled.
					if(_allSkip == true)
					{
						break;
					}
					
					// This else-if chain allows only one transition per frame, and each branch's
					// order sets its priority. Dialogs come first, then fades, movies, script GUI
					// hiding, choice requests, and finally player menu input.
					if(_eventCtrl.DialogOpenRequest == true)
					{
						//ダイアログ
						SetMainMenuInput(_mainMenuEventSystem);
						ClearDialogInfo();
						// A single close button, pushed by NextDialog(0) when the script asks for
						// an automatic close.
						RequestDialog(_eventCtrl.DialogTitle, _eventCtrl.DialogText, new sDlgConvBtnInfo[1]{new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true)});
						StartDialog(-900.0f);
						_eventCtrl.DialogOpenRequest = false;
						_eventCtrl.DialogOpened = true;
						_eventCtrl.DialogClosed = false;
						_eventCtrl.DialogAutoCloseRequest = false;
						// Detaches message, auto and skip input so taps don't advance the script
						// behind the dialog. They are restored when IsEndDialog reports the dialog
						// closed.
						_stateMgr[0].GetGui((int)eGui.msg).SetEventSystem(null);
						_stateMgr[0].GetGui((int)eGui.autoButton).SetEventSystem(null);
						_stateMgr[0].GetGui((int)eGui.skipButton).SetEventSystem(null);
					}else if(_eventCtrl.DialogOpened == true)
					{
						if(_eventCtrl.DialogAutoCloseRequest == true)
						{
							NextDialog(0);
						}
						if(IsEndDialog())
						{
							_eventCtrl.DialogOpened = false;
							_eventCtrl.DialogClosed = true;
							_stateMgr[0].GetGui((int)eGui.msg).SetEventSystem(_uiEventSystem);
							_stateMgr[0].GetGui((int)eGui.autoButton).SetEventSystem(_uiEventSystem);
							_stateMgr[0].GetGui((int)eGui.skipButton).SetEventSystem(_uiEventSystem);
						}
					}else if(_fadeCommandState == eFadeCommandState.None
					   && _eventCtrl.IsCommandPlay(eEventCommand.FadeOut) == true)
					{
						//フェードを使うイベント
						_fadeCommandState = eFadeCommandState.Out;
						// The bottom menu is detached too, so no log, option or end input reaches
						// the event until the fade-in command has stopped.
						_stateMgr[0].GetGui((int)eGui.msg).SetEventSystem(null);
						_stateMgr[0].GetGui((int)eGui.autoButton).SetEventSystem(null);
						_stateMgr[0].GetGui((int)eGui.skipButton).SetEventSystem(null);
						_stateMgr[0].GetGui((int)eGui.bottomMenu).SetEventSystem(null);
					}else if(_fadeCommandState == eFadeCommandState.Out && _eventCtrl.IsCommandPlay(eEventCommand.FadeIn) == true)
					{
						_fadeCommandState = eFadeCommandState.In;
					}else if(_fadeCommandState == eFadeCommandState.In && _eventCtrl.IsCommandPlay(eEventCommand.FadeIn) == false)
					{
						_fadeCommandState = eFadeCommandState.None;
						_stateMgr[0].GetGui((int)eGui.msg).SetEventSystem(_uiEventSystem);
						_stateMgr[0].GetGui((int)eGui.autoButton).SetEventSystem(_uiEventSystem);
						_stateMgr[0].GetGui((int)eGui.skipButton).SetEventSystem(_uiEventSystem);
						_stateMgr[0].GetGui((int)eGui.bottomMenu).SetEventSystem(_uiEventSystem);
					}else if(_moviePlaying == false && _eventCtrl.IsCommandPlay(eEventCommand.MoviePlay) == true)
					{
						// Movie playback detaches the same four GUIs, and SetTopBlack is switched
						// off for the movie and back on when it stops.
						_moviePlaying = true;
						_stateMgr[0].GetGui((int)eGui.msg).SetEventSystem(null);
						_stateMgr[0].GetGui((int)eGui.autoButton).SetEventSystem(null);
						_stateMgr[0].GetGui((int)eGui.skipButton).SetEventSystem(null);
						_stateMgr[0].GetGui((int)eGui.bottomMenu).SetEventSystem(null);
						if(_eventCtrl.IsMovieLandscape() == true)
						{
						}
						CmainMenu.Instance.SetTopBlack(false);
					}else if(_moviePlaying == true && _eventCtrl.IsCommandPlay(eEventCommand.MoviePlay) == false)
					{
						_moviePlaying = false;
						_stateMgr[0].GetGui((int)eGui.msg).SetEventSystem(_uiEventSystem);
						_stateMgr[0].GetGui((int)eGui.autoButton).SetEventSystem(_uiEventSystem);
						_stateMgr[0].GetGui((int)eGui.skipButton).SetEventSystem(_uiEventSystem);
						_stateMgr[0].GetGui((int)eGui.bottomMenu).SetEventSystem(_uiEventSystem);
						if(_eventCtrl.IsMovieLandscape() == true)
						{
						}
						CmainMenu.Instance.SetTopBlack(true);
					}else if(_guiHideCommand == false && _eventCtrl.IsGuiHideAll() == true)
					{
						// The script's hide moves the GUIs only if the player has not already
						// hidden them. The flag is kept either way, so the next branch knows to
						// restore them.
						_guiHideCommand = true;
						if(_guiHide == false)
						{
							Vector3 pos = guimsg.transform.localPosition;
							pos.x = 2560.0f;
							guimsg.transform.localPosition = pos;
							
							pos = guiAutoButton.transform.localPosition;
							pos.x = 2560.0f;
							guiAutoButton.transform.localPosition = pos;
							
							pos = guiSkipButton.transform.localPosition;
							pos.x = 2560.0f;
							guiSkipButton.transform.localPosition = pos;
							
							pos = guiUnder.transform.localPosition;
							pos.x = 2560.0f;
							guiUnder.transform.localPosition = pos;
				
							CguiEvLog guiLog = _stateMgr[0].GetGui((int)eGui.log) as CguiEvLog;
							pos = guiLog.transform.localPosition;
							pos.x = 2560.0f;
							guiLog.transform.localPosition = pos;
				
							CguiObject logBlackBack = _stateMgr[0].GetGui((int)eGui.logBlackBack);
							pos = logBlackBack.transform.localPosition;
							pos.x = 2560.0f;
							logBlackBack.transform.localPosition = pos;
				
							CguiObject volume = _stateMgr[0].GetGui((int)eGui.volume);
							pos = volume.transform.localPosition;
							pos.x = 2560.0f;
							volume.transform.localPosition = pos;
						}
					}else if(_guiHideCommand == true && _eventCtrl.IsGuiHideAll() == false)
					{
						// The GUIs are put back only if the player has not hidden them meanwhile.
						// Otherwise the effect pad tap restores them later.
						_guiHideCommand = false;
						if(_guiHide == false)
						{
							Vector3 pos = guimsg.transform.localPosition;
							pos.x = 0;
							guimsg.transform.localPosition = pos;
							
							pos = guiAutoButton.transform.localPosition;
							pos.x = 0;
							guiAutoButton.transform.localPosition = pos;
							
							pos = guiSkipButton.transform.localPosition;
							pos.x = 0;
							guiSkipButton.transform.localPosition = pos;
							
							pos = guiUnder.transform.localPosition;
							pos.x = 0;
							guiUnder.transform.localPosition = pos;
				
							CguiEvLog guiLog = _stateMgr[0].GetGui((int)eGui.log) as CguiEvLog;
							pos = guiLog.transform.localPosition;
							pos.x = 0;
							guiLog.transform.localPosition = pos;
				
							CguiObject logBlackBack = _stateMgr[0].GetGui((int)eGui.logBlackBack);
							pos = logBlackBack.transform.localPosition;
							pos.x = 0;
							logBlackBack.transform.localPosition = pos;
				
							CguiObject volume = _stateMgr[0].GetGui((int)eGui.volume);
							pos = volume.transform.localPosition;
							pos.x = 0;
							volume.transform.localPosition = pos;
						}
					}else if(_eventCtrl.IsSelectStay() == true)
					{
						//選択要求
						_guiStateNoPrev = _guiStateNo;
						// Switches to the choice screen that matches the controller's button
						// count. Counts of 1, 2 and 3 map directly, and any other count uses the
						// four-choice GUI.
						CmenuCtrl ctrl;
						
						switch(_eventCtrl.GetSelectButtonNum())
						{
						case 1:
							_guiStateNo = eGuiStateNo.Select1;
							ctrl = _stateMgr[0].GetGui((int)eGui.select1).GetMenuCtrl();
							break;
						case 2:
							_guiStateNo = eGuiStateNo.Select2;
							ctrl = _stateMgr[0].GetGui((int)eGui.select2).GetMenuCtrl();
							break;
						case 3:
							_guiStateNo = eGuiStateNo.Select3;
							ctrl = _stateMgr[0].GetGui((int)eGui.select3).GetMenuCtrl();
							break;
						default:
							_guiStateNo = eGuiStateNo.Select4;
							ctrl = _stateMgr[0].GetGui((int)eGui.select4).GetMenuCtrl();
							break;
						}
						// Clears old button presses so a stale push is not read as the choice.
						ctrl.ClearBtnAll();
						_stateMgr[0].SetState((int)_guiStateNo);
					}else
					{
						// No menu input is taken while the choice input wait runs or while the
						// player has hidden the GUI.
						if(_eventCtrl.IsSelectReady() == true || _guiHide == true)
						{
							//選択選択肢入力の待ち時間または GUIを隠している時 はキャンセルやメニュー操作は受け付けない
						}else if((Input.GetKeyDown(KeyCode.Escape) == true && _guiHideCommand == false && _fadeCommandState == eFadeCommandState.None)
						   || guimsg.IsDown() == CguiEvMnMsg.eBtn.log)//括弧の位置次第でGUI隠し中にキャンセルが使えるととジャマになるのでgui隠し中はキャンセルキーは効かないように
						{
							//ログ要求
							_guiStateNoPrev = _guiStateNo;
							// Entering the log detaches the message, auto and skip input, and
							// leaves only the back button on the bottom menu.
							_guiStateNo = eGuiStateNo.Log;
							_stateMgr[0].SetState((int)_guiStateNo);
							_stateMgr[0].GetGui((int)eGui.msg).SetEventSystem(null);
							_stateMgr[0].GetGui((int)eGui.autoButton).SetEventSystem(null);
							_stateMgr[0].GetGui((int)eGui.skipButton).SetEventSystem(null);
							CsoundManagerCri.Instance.Play((int)CsoundBootSheet.eSe.CLOSE_MENU, false, 0.0f, (int)eEventVoicePlayId.SE, 0, (int)CsoundLayer.EV_SE);
							guiUnder.ShowBackBtn(true);
							guiUnder.ShowEndBtn(false);
							guiUnder.ShowRemoveBtn(false);
							guiUnder.ShowOptionBtn(false);
						}else if(guiSkipButton.GetMenuCtrl().GetPushBtn() >= 0)
						{
							// Skip marks the run as skipped, so the final state becomes
							// EVENT_SKIP_END even if the event then plays to its end.
							_eventCtrl.Skip();
							_skipUsed = true;
							CsoundManagerCri.Instance.Play((int)CsoundBootSheet.eSe.CLOSE_MENU, false, 0.0f, (int)eEventVoicePlayId.SE, 0, (int)CsoundLayer.EV_SE);
						}else if(guiAutoButton.GetMenuCtrl().GetPushBtn() >= 0)
						{
							// The auto button's new state is saved into the options and applied to
							// the controller.
							CmenuStatus.option.scenarioAuto = guiAutoButton.IsAuto();
							_eventCtrl.SetAutoPlay(CmenuStatus.option.scenarioAuto);
							CsoundManagerCri.Instance.Play((int)CsoundBootSheet.eSe.CLOSE_MENU, false, 0.0f, (int)eEventVoicePlayId.SE, 0, (int)CsoundLayer.EV_SE);
						}else if(guiUnder.GetMenuCtrl().GetPushBtn() == (int)CguiEvMnUnder.eButton.option)
						{
							//ボリューム変更要求
							_guiStateNoPrev = _guiStateNo;
							// _guiStateNoPrev is Msg here, so closing the volume screen returns to
							// the message screen and restores its input.
							_guiStateNo = eGuiStateNo.VolumeCtrl;
							_stateMgr[0].SetState((int)_guiStateNo);
							_stateMgr[0].GetGui((int)eGui.msg).SetEventSystem(null);
							_stateMgr[0].GetGui((int)eGui.autoButton).SetEventSystem(null);
							_stateMgr[0].GetGui((int)eGui.skipButton).SetEventSystem(null);
							CsoundManagerCri.Instance.Play((int)CsoundBootSheet.eSe.CLOSE_MENU, false, 0.0f, (int)eEventVoicePlayId.SE, 0, (int)CsoundLayer.EV_SE);
							guiUnder.ShowBackBtn(true);
							guiUnder.ShowEndBtn(false);
							guiUnder.ShowRemoveBtn(false);
							guiUnder.ShowOptionBtn(false);
						}
					}
					break;
				case eGuiStateNo.Select2:
				case eGuiStateNo.Select3:
				case eGuiStateNo.Select4:
				case eGuiStateNo.Select1:
					if(_eventCtrl.IsSelectStay() == false)
					{
						//選択終了
						if(_eventCtrl.GetSelectButtonNo() >= 0)
						{
							CsoundManagerCri.Instance.Play((int)CsoundBootSheet.eSe.CLOSE_MENU, false, 0.0f, (int)eEventVoicePlayId.SE, 0, (int)CsoundLayer.EV_SE);
						}
						if(_eventCtrl.IsSelectTimeup() == true)
						{
							CsoundManagerCri.Instance.Play((int)CsoundBootSheet.eSe.EV_SELECT_TIMEUP, false, 0.0f, (int)eEventVoicePlayId.SE, 0, (int)CsoundLayer.EV_SE);
						}
						if(_selectTimeSoundPlayId >= 0)
						{
							CsoundManagerCri.Instance.Stop(_selectTimeSoundPlayId, 0.0f);
							_selectTimeSoundPlayId = -1;
						}
						_guiStateNoPrev = _guiStateNo;
						_guiStateNo = eGuiStateNo.Msg;
						_stateMgr[0].SetState((int)_guiStateNo);
					}else if(_selectTimeSoundPlayId == -1 && _eventCtrl.GetSelectDoneTimeRate() >= 1.0f - SelectTimeSoundRate)
					{
						// The loop id is kept, so this branch starts the loop once per choice, and
						// the choice-end branch above stops it.
						_selectTimeSoundPlayId = CsoundManagerCri.Instance.Play((int)CsoundBootSheet.eSe.EV_SELECT_TIMELIMIT, true, 0.0f, (int)eEventVoicePlayId.SE, 0, (int)CsoundLayer.EV_SE);
					}
					break;
				case eGuiStateNo.Log:
					CguiEvLog logGui = _stateMgr[0].GetGui((int)eGui.log) as CguiEvLog;
					// A log voice button maps through the controller to an index in the event's
					// sound entries. Entries recorded as failed downloads are not played.
					int no = logGui.GetPushVoiceBtn();
					if(no >= 0)
					{
						int index = _eventCtrl.GetLogVoiceIndex(no);
						if(index >= 0 && !IsSoundDownloadFailed(_eventSoundResource.res[index].criData.name))
						{
							CsoundManagerCri.Instance.StopLayer(CsoundLayer.EV_VOICE2, 0.0f);//last voice stop
							// The log voice id is LOG0 plus the entry index. For example, entry 3
							// plays LOG0 + 3, after stopping whatever voice was playing on
							// EV_VOICE2.
							CsoundManagerCri.Instance.Play(((int)eCriVoiceBase.LOG0) + index, false, 0.0f, (int)CsoundLayer.EV_VOICE2, 1, (int)CsoundLayer.EV_SE);
						}
					}else if(Input.GetKeyDown(KeyCode.Escape) == true || guiUnder.GetMenuCtrl().GetPushBtn() == (int)CguiEvMnUnder.eButton.back)
					{
						// Leaving the log restores the message input and the normal bottom menu.
						// The end button is shown only if the scenario allows it.
						_guiStateNoPrev = _guiStateNo;
						_guiStateNo = eGuiStateNo.Msg;
						_stateMgr[0].SetState((int)_guiStateNo);
						_stateMgr[0].GetGui((int)eGui.msg).SetEventSystem(_uiEventSystem);
						_stateMgr[0].GetGui((int)eGui.autoButton).SetEventSystem(_uiEventSystem);
						_stateMgr[0].GetGui((int)eGui.skipButton).SetEventSystem(_uiEventSystem);
						CsoundManagerCri.Instance.Play((int)CsoundBootSheet.eSe.OPEN_MENU, false, 0.0f, (int)eEventVoicePlayId.SE, 0, (int)CsoundLayer.EV_SE);
						guiUnder.ShowBackBtn(false);
						guiUnder.ShowEndBtn(_endButtonPossible);
						guiUnder.ShowRemoveBtn(true);
						guiUnder.ShowOptionBtn(true);
					}else if(guiUnder.GetMenuCtrl().GetPushBtn() == (int)CguiEvMnUnder.eButton.option)
					{
						//ボリューム変更要求
						_guiStateNoPrev = _guiStateNo;
						// From the log, _guiStateNoPrev becomes Log, so closing the volume screen
						// returns to the log with input still detached.
						_guiStateNo = eGuiStateNo.VolumeCtrl;
						_stateMgr[0].SetState((int)_guiStateNo);
						CsoundManagerCri.Instance.Play((int)CsoundBootSheet.eSe.CLOSE_MENU, false, 0.0f, (int)eEventVoicePlayId.SE, 0, (int)CsoundLayer.EV_SE);
					}
					break;
				case eGuiStateNo.VolumeCtrl:
					if(Input.GetKeyDown(KeyCode.Escape) == true
					   || guiUnder.GetMenuCtrl().GetPushBtn() == (int)CguiEvMnUnder.eButton.back
					   || guiUnder.GetMenuCtrl().GetPushBtn() == (int)CguiEvMnUnder.eButton.option)
					{
						//終了
						_guiStateNo = _guiStateNoPrev;
						_guiStateNoPrev = eGuiStateNo.VolumeCtrl;
						_stateMgr[0].SetState((int)_guiStateNo);
						if(_guiStateNo == eGuiStateNo.Msg)
						{
							_stateMgr[0].GetGui((int)eGui.msg).SetEventSystem(_uiEventSystem);
							_stateMgr[0].GetGui((int)eGui.autoButton).SetEventSystem(_uiEventSystem);
							_stateMgr[0].GetGui((int)eGui.skipButton).SetEventSystem(_uiEventSystem);
							guiUnder.ShowBackBtn(false);
							guiUnder.ShowEndBtn(_endButtonPossible);
							guiUnder.ShowRemoveBtn(true);
							guiUnder.ShowOptionBtn(true);
						}
						CsoundManagerCri.Instance.Play((int)CsoundBootSheet.eSe.OPEN_MENU, false, 0.0f, (int)eEventVoicePlayId.SE, 0, (int)CsoundLayer.EV_SE);
					}else
					{
						// While the volume screen is open, the slider values are copied into the
						// options every frame.
						CguiEvControlVol guiVol = _stateMgr[0].GetGui((int)eGui.volume) as CguiEvControlVol;
						float bgmRate = guiVol.GetRate(CguiEvControlVol.eButton.bgm);
						float seRate = guiVol.GetRate(CguiEvControlVol.eButton.se);
						float voiceRate = guiVol.GetRate(CguiEvControlVol.eButton.voice);
						CmenuOption option = CmenuStatus.option;
						option.eventBgmVolume = bgmRate;
						option.eventSeVolume = seRate;
						option.eventVoiceVolume = voiceRate;
					}
					break;
				}
			}
		}
	}
	
	public static void LoadEvent()
	{
		// Looks up the scenario chosen by SetLoadScenarioID and loads its three resource IDs.
		ScenarioDetailMasterData data = Cserver.GetMasterScenarioDetail(CscenarioStatus.selectSceDataID);
		if(data == null)
		{
			Debug.LogError("Cevent error. Invalid scenarioID : " + CscenarioStatus.selectSceDataID);
		}

		LoadEvent(data.evnetFileId, data.eventResourceId, data.eventSoundResourceId);
	}

	protected static void LoadEvent(long fileID, long resourceID, long soundResourceID)
	{
		// Any previously loaded event is released first, so only one event's assets are held at a
		// time.
		Unload();
		CresourceManager.Instance.streaming = false;

		_eventFileID = fileID;
		// The three loads are only queued here. LoadEventResource fetches the assets afterwards.
		CresourceManager.Instance.Load((int)_eventFileID, true, true, -1);
		_eventResourceID = resourceID;
		CresourceManager.Instance.Load((int)_eventResourceID, true, true, -1);
		_eventSoundResourceID = soundResourceID;
		CresourceManager.Instance.Load((int)_eventSoundResourceID, true, true, -1);
	}

	/// <summary>
	/// Fetches the three loaded assets and starts CeventCtrl's own resource loading from the script
	/// text. CreateEndCheck reports when that loading is done.
	/// </summary>
	public static void LoadEventResource()
	{
		_eventFile = CresourceManager.Instance.GetAsset((int)_eventFileID) as TextAsset;
		_eventResource = CresourceManager.Instance.GetAsset((int)_eventResourceID) as GameObject;
		_eventSoundResourceObj = CresourceManager.Instance.GetAsset((int)_eventSoundResourceID) as GameObject;
		CeventCtrl.LoadResource(_eventFile);
	}

	public static bool CreateEndCheck()
	{
		return CeventCtrl.IsEndLoadResource();
	}
	
	protected void InitEvent()
	{
		// Needs LoadEventResource to have filled _eventResource and _eventSoundResourceObj.
		CeventResource eventResource = _eventResource.GetComponent<CeventResource>();
		_eventSoundResource = _eventSoundResourceObj.GetComponent<CsoundResourcesCri>();

		// The controller is parented to this flow, but the static reference means Unload is what
		// destroys it.
		GameObject obj = new GameObject("eventCtrl");
		obj.transform.SetParent(transform);
		_eventCtrl = obj.AddComponent<CeventCtrl>();
		_eventCtrl.CreateEvent(_eventFile, eventResource, _eventSoundResource);
		_eventCtrl.Init();
		_eventCtrl.SetLive2DDir(_live2DDir);
		_eventCtrl.SetObjectDirUnder(_objectDirUnder);
		_eventCtrl.SetObjectDirOver(_objectDirOver);
		_eventCtrl.SetFadeSprite(_fadeSprite);
		
		CguiEvBg bgGui = (CguiEvBg)_stateMgr[0].GetGui((int)eGui.bg);
		_eventCtrl.SetBgGui(bgGui);

		// Array position follows the button count, so slot 0 holds the one-choice GUI and slot 3
		// the four-choice GUI.
		CguiEvMnSelect[] selectGui = new CguiEvMnSelect[4];
		selectGui[0] = _stateMgr[0].GetGui((int)eGui.select1) as CguiEvMnSelect;
		selectGui[1] = _stateMgr[0].GetGui((int)eGui.select2) as CguiEvMnSelect;
		selectGui[2] = _stateMgr[0].GetGui((int)eGui.select3) as CguiEvMnSelect;
		selectGui[3] = _stateMgr[0].GetGui((int)eGui.select4) as CguiEvMnSelect;
		_eventCtrl.SetSelectGui(selectGui);

		CguiEvMnTime selectTimeGui = _stateMgr[0].GetGui((int)eGui.selectTime) as CguiEvMnTime;
		_eventCtrl.SetSelectTimeGui(selectTimeGui);

		CguiEvLog logGui = _stateMgr[0].GetGui((int)eGui.log) as CguiEvLog;
		_eventCtrl.SetLogGui(logGui);
		
		// The optional GUIs are created only when the script contains the matching command.
		if(_eventCtrl.IsCommandExist(eEventCommand.Present) == true)
		{
			if(_presentGui == null)
			{
				obj = (GameObject)GameObject.Instantiate(_presentPrefab.gameObject);
				obj.transform.SetParent(_presentParent, false);
				obj.transform.localPosition = new Vector3(0.0f, 0.0f, PrezentZ);
				_presentGui = obj.GetComponent<CguiEvPresent>();
			}
			_eventCtrl.SetPresentGui(_presentGui);
		}
		
		if(_eventCtrl.IsCommandExist(eEventCommand.Telop) == true)
		{
			if(_telopGui == null)
			{
				obj = (GameObject)GameObject.Instantiate(_telopPrefab.gameObject);
				obj.transform.SetParent(_telopParent, false);
				obj.transform.localPosition = new Vector3(0.0f, 0.0f, TelopZ);
				_telopGui = obj.GetComponent<CguiEvPlace>();
			}
			_eventCtrl.SetTelopGui(_telopGui);
		}

		if(_eventCtrl.IsCommandExist(eEventCommand.PopupImg) == true)
		{
			// The popup image GUI is the only optional one with a prefab null check. Without a
			// prefab, the controller receives a null GUI.
			if(_popupImgGui == null && _popupImgPrefab != null)
			{
				obj = (GameObject)GameObject.Instantiate(_popupImgPrefab.gameObject);
				obj.transform.SetParent(_popupImgParent, false);
				obj.transform.localPosition = new Vector3(0.0f, 0.0f, PopupImgZ);
				_popupImgGui = obj.GetComponent<CguiObject>();
			}
			_eventCtrl.SetPopupImgGui(_popupImgGui);
		}

		if(_eventCtrl.IsCommandExist(eEventCommand.MoviePlay) == true)
		{
			if(_movieController == null)
			{
				obj = (GameObject)GameObject.Instantiate(_movieControllerPrefab.gameObject);
				obj.transform.SetParent(_movieControllerParent, false);
				obj.transform.localPosition = new Vector3(MovieControllerX, MovieControllerY, MovieControllerZ);//被り対策
				obj.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
				_movieController = obj.GetComponent<CriManaMovieController>();
			}
			_eventCtrl.SetMovieController(_movieController);
		}
		
		_eventCtrl.SetEventFlow(this);
		_eventCtrl.SetWorldCamera(_worldCamera);
		_eventCtrl.SetGuiCamera(_guiCamera);

		// Resetting the counters and creating fresh lists enables Run's download pump for this
		// event. Entry 0 is requested here, and Run requests the rest.
		_soundResourceDLProcCount = 0;
		_soundResourceDLErrorCount = 0;
		_soundResourceDLSuccessList = new List<string>();
		_soundResourceDLFailedList = new List<string>();
		if(_eventSoundResource != null && _eventSoundResource.res != null && _eventSoundResource.res.Length > 0)
		{
			CstreamingManager.Instance.Request(_eventSoundResource.res[0].soundID);
			CstreamingManager.Instance.Download();
		}
	}
	
	/// <summary>
	/// Destroys the controller and unloads the three assets. Each step runs only if its field is
	/// set, and asset unloading is skipped when the resource manager instance is gone.
	/// </summary>
	public static void Unload()
	{
		if(_eventCtrl != null)
		{
			CeventCtrl.UnloadResource();
			_eventCtrl.Term();
			GameObject.Destroy(_eventCtrl.gameObject);
			_eventCtrl = null;
		}
		if(CresourceManager.Instance != null)
		{
			if(_eventFile != null)
			{
				CresourceManager.Instance.Unload((int)_eventFileID, true);
				_eventFile = null;
			}
			if(_eventResource != null)
			{
				CresourceManager.Instance.Unload((int)_eventResourceID, true);
				_eventResource = null;
			}
			if(_eventSoundResourceObj != null)
			{
				CresourceManager.Instance.Unload((int)_eventSoundResourceID, true);
				_eventSoundResourceObj = null;
				_eventSoundResource = null;
			}
		}
	}

	/// <summary>
	/// Resets the per-run input and skip state, including _allSkip.
	/// </summary>
	public void Play()
	{
		// Does nothing when no controller exists. Otherwise it starts the controller with the
		// saved auto setting on the message screen, and shows the end button only if the scenario
		// allows it.
		if(_eventCtrl != null)
		{
			_eventCtrl.Play();
			_eventCtrl.SetAutoPlay(CmenuStatus.option.scenarioAuto);
			_guiStateNo = eGuiStateNo.Msg;
			_stateMgr[0].SetState((int)_guiStateNo);
			CguiEvMnUnder under = _stateMgr[0].GetGui((int)eGui.bottomMenu) as CguiEvMnUnder;
			under.ShowEndBtn(_endButtonPossible);
			_msgNextState = eMsgNextState.None;
			_selectTimeSoundPlayId = -1;
			_skipUsed = false;
			_allSkip = false;
			_guiHide = false;
		}
	}
	
	public void Stop()
	{
		// Stops the event BGM and the last voice. The controller itself is kept.
		if(_eventCtrl != null)
		{
			if(_eventCtrl.IsPlayBgm() == true)
			{
				_eventCtrl.StopBgm();
			}
			CsoundManagerCri.Instance.StopLayer(CsoundLayer.EV_VOICE2, 0.0f);//last voice stop
		}
	}
	
	public bool IsCtrlEnd()
	{
		// Returns false before InitEvent has created a controller.
		if(_eventCtrl != null)
		{
			return _eventCtrl.IsEnd();
		}
		return false;
	}

	public void EventWipeIn()
	{
		// Fades in over 0.25 seconds.
		CfadeManager.Instance.FadeIn(0.25f);
	}
	
	public void EventWipeOut()
	{
		// Fades out with the wave fade GUI over 0.25 seconds.
		CfadeManager.Instance.FadeOut((int)eFadeGui.wave, 0, 0.25f);
	}
	
	public bool IsSoundDownloadSuccess(string soundName)
	{
		// Returns false until InitEvent creates the lists, and false for names whose entry has not
		// finished streaming yet.
		if(_soundResourceDLSuccessList != null && _soundResourceDLSuccessList.Contains(soundName)){return true;}
		return false;
	}
	
	public bool IsSoundDownloadFailed(string soundName)
	{
		if(_soundResourceDLFailedList != null && _soundResourceDLFailedList.Contains(soundName)){return true;}
		return false;
	}

	public bool IsSoundDownloadEnd(string soundName)
	{
		// True once the name has been recorded as either a success or a failure by Run's download
		// pump.
		if(IsSoundDownloadSuccess(soundName) == true || IsSoundDownloadFailed(soundName) == true)
		{
			return true;
		}
		return false;
	}
}
