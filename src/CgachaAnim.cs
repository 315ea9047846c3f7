/*
 * Plays the gacha reveal. LoadFile turns the server's gacha response into a reward list and loads
 * the resource set and the reward sprites. Begin's Setting builds per-trigger tables of object
 * animations, sounds, AE GUI draws and Live2D models from the resource's animation data, then
 * instantiates the objects and loads the models. Each frame Run walks a state machine from loading
 * through the intro, a wait for the configured tap, flick or shake, one reveal per reward and the
 * outro, then hands control to the result flow. All triggers share one timing scheme: AnimPlay
 * stores a start frame in _startFrame, and AnimCalc starts and stops each entry by how many frames
 * have passed since then.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using prironor.ui;
using elrinex.entity;

public class CgachaAnim : CflowBase
{
	//定数宣言
	const string cPATH = "gacha/";
	/// <summary>
	/// Number of drag-direction reversals, or a forced gyro hit, that BtnShake counts as one shake;
	/// with 3, a drag going up, down, up, down qualifies.
	/// </summary>
	const int cSHAKE_CHECK = 3;

	//状態管理
	eState						_state = eState.non;
	//開始出来ない状態設定
	byte						_wait = 0;
	/// <summary>
	/// Seconds since the last SetState, advanced by the frame delta at the end of Run and held
	/// still while _pause is set; entry timing does not read it.
	/// </summary>
	float						_time = 0;
	/// <summary>
	/// Flow that the end state hands over to; while it is still non there, the end state picks
	/// gacha_result.
	/// </summary>
	eFlowList					_nextFlow = eFlowList.non;

	/// <summary>
	/// When true, Run adds zero to _time; frame-based entry timing keeps running because AnimCalc
	/// reads Time.frameCount.
	/// </summary>
	bool						_pause = false;

	//タッチ・ボタンの情報
	[SerializeField] CmtUIEventSystem[]  _inputTable = null;
    /// <summary>
    /// Pad that reports taps, flicks and drag direction for the start input, the shake check and
    /// the omikuji drag; Setting turns on its flick detection and binds it to the main input.
    /// </summary>
    [SerializeField] CbuttonCtrl       _pad;

	/// <summary>
	/// Highest rarity among the rewards, set by CreateRewList; the non-reward entries draw their
	/// variants from this rarity's weight table.
	/// </summary>
	int							_maxRare = 0;
	/// <summary>
	/// Frame number at which AnimPlay started each trigger, indexed by eTrigger; -1 means not
	/// running, and AnimCalc then does nothing for that trigger.
	/// </summary>
	int[]						_startFrame = null;

	//報酬
	int							_rewMax = 0;
	/// <summary>
	/// Index of the reward being revealed; the tex_god and rare_active commands and the AE line
	/// check also read it during the intro and main stages, where it is still 0.
	/// </summary>
	int							_rewCnt = 0;

	//オブジェクトを外して作成
	List<GameObject>			_createObjList = null;		//生成したオブジェクトのリスト
	/// <summary>
	/// Local scale each instance had right after Instantiate, kept at the same index as
	/// _createObjList so that tex_god can rescale from it each time.
	/// </summary>
	List<Vector3>				_baseScalse = null;			//生成したオブジェクトの基本スケール

	//サウンド配置データ
	List<CgachaSoundData>		_soundTable = null;

	//報酬時のサウンド配置データ
	List<CgachaSoundData>[]		_soundRewTable = null;

    //Live2D
    List<sLive2dDara> _live2dList;

	//報酬配列作成
    List<CgachaRewardData>		_getItemList = null;
	
	//アニメーションのテーブルを作成
	List<CgachaAnimData>[] _animTable;

	//報酬用Objデータテーブル
	List<CgachaAnimData>[] _rewAnimTable;

	//AEアニメーションテーブル
	List<CgachaAnimAeData>[] _aeAnimTable;

	//リソースID
	static long _resourcesID = 0;

	/// <summary>
	/// Count of y-direction reversals during the current drag, compared with cSHAKE_CHECK.
	/// </summary>
	int _reverseCnt = 0;		//反転回数
	/// <summary>
	/// Y component of the last counted drag direction; 0 means no direction yet, so the next
	/// non-zero y is only stored, not counted.
	/// </summary>
	float _prevDirY;			//前回の反転座標Y保存用

	/// <summary>
	/// Input that starts the main animation, taken from the start_frame -1 entry in
	/// CreateAnimTable.
	/// </summary>
	eBtnAct _startAction = eBtnAct.non;

    /// <summary>
    /// Ring buffer of recent accelerometer samples read by BtnShake; Setting allocates its slots.
    /// </summary>
    sGyro _gyro;
	/// <summary>
	/// Component on the loaded resource asset that supplies the animation data, object prefabs,
	/// motions and sounds.
	/// </summary>
	CgachaAnimRes _resData = null;

	/// <summary>
	/// Instance tagged with the omikuji command; when it is present, a shake is reported only after
	/// this object has been dragged and has returned to _omikujiBasePos.
	/// </summary>
	GameObject _omikuji = null;
	/// <summary>
	/// World position of the omikuji instance right after creation, the target it is pulled back
	/// to.
	/// </summary>
	Vector3 _omikujiBasePos;

	/// <summary>
	/// Touch position from the previous drag frame; Vector3.zero marks that no drag is in progress.
	/// </summary>
	Vector3 _touchPos;

	/// <summary>
	/// Button on GUI 0 that jumps Run to the end state.
	/// </summary>
	CbuttonCtrl _skipBtn;

	/// <summary>
	/// Move type taken in CreateRewList and used as the index for moveType sound entries; -1 makes
	/// CreateAnimTable skip those entries.
	/// </summary>
	int _moveType = -1;

	/// <summary>
	/// Guards the shake animation so that it starts only once per drag, at the first reversal.
	/// </summary>
	bool _shakeSound = false;

	enum eInput
	{
		main = 0,
		scroll,
	}
	/// <summary>
	/// Run's phases in order: load waits for Live2D, inAnim plays the intro, waitStart and waitAnim
	/// wait for the start input and play the main animation, god reveals each reward, endAnim plays
	/// the outro, and end leaves the flow.
	/// </summary>
	enum eState
	{
		non = -1,
		load,
		inAnim,
		waitStart,
		waitAnim,
		endAnim,
		god,
		end,
	}

	enum eStateType
	{
		main = 0,
	}

	enum eGui
	{
		main = 0,//無タイトル[0]
		name,//無タイトル[0]
		num,//NUM
	}

	/// <summary>
	/// Every phase change goes through here, so _wait (the sub-step counter each state uses) and
	/// _time start from 0; setting the current state again restarts it at sub-step 0.
	/// </summary>
	void SetState( eState state )
	{
		_state = state;
		_wait = 0;
		_time = 0;
	}

	/// <summary>
	/// すぐにGUIの値は反映されないので反映された瞬間にこの関数を呼び出す必要があります
	/// </summary>
	void Setting()
	{
		//出力に必要なUIの値を設定
		_stateMgr[0].SetGuiInput( 0, _inputTable[0] );
		// _inputTable[0] is the main touch input shared by the GUI state, the main menu and the
		// pad; _inputTable[1] drives the scroll bar.
		SetMainMenuInput( _inputTable[0] );
        _pad.SetFlickFlg(1);
		_pad.SetEventSystem(_inputTable[0] );
		//スクロールバーに操作を渡す
		SetScrollInput( _inputTable[1] );

        //ボタンの取得
        _skipBtn = _stateMgr[0].GetGui(0).GetChildInfo(0).gui.GetButtonCtrl();


		//スタートフレームの初期値を設定
		_startFrame = new int[(int)eTrigger.num];
		for(int i = 0; i < _startFrame.Length; i++)
		{
			_startFrame[i] = -1;
		}

		//名前はスタート時には表示しない
		_stateMgr[0].SetDraw((int)eGui.name, false , 0.0f, false );

		//名前の文字を設定
		CguiChangeSprite name = _stateMgr[0].GetGui( (int)eGui.name ).GetChildInfo(0).gui as CguiChangeSprite;
		// The name GUI has two text objects that are styled alike except for size: object 0 (size
		// 36) later gets the god's name and object 1 (size 18) its kana in the god state.
		CfontObject fonto = name.GetFontObject(0);
		fonto.SetFontSize(36f);
		fonto.SetColor( Color.white );
		fonto.SetAnchor( eFontAnchor.ml );
		fonto.SetOutline( true );
		fonto.SetOutlineColor( new Color32(158,72,212,255) );
		fonto.SetOutlineOffset( new Vector2( 2.0f, -2.0f ) );
		fonto.SetShadow( true );
		fonto.SetShadowColor( new Color32(85,237,255,255 ) );
		fonto.SetShadowOffset( new Vector2( 2.0f, -3.0f ) );
		
		fonto = name.GetFontObject(1);
		fonto.SetFontSize(18f);
		fonto.SetColor( Color.white );
		fonto.SetAnchor( eFontAnchor.ml );
		fonto.SetOutline( true );
		fonto.SetOutlineColor( new Color32(158,72,212,255) );
		fonto.SetOutlineOffset( new Vector2( 2.0f, -2.0f ) );
		fonto.SetShadow( true );
		fonto.SetShadowColor( new Color32(85,237,255,255 ) );
		fonto.SetShadowOffset( new Vector2( 2.0f, -3.0f ) );

		
		//リソースの情報設定
		GameObject go = CresourceManager.Instance.GetAsset((int)_resourcesID) as GameObject;
		// The resource set loaded in LoadFile holds a GameObject whose CgachaAnimRes component
		// carries all animation data; everything below reads it through _resData.
		_resData = go.GetComponent<CgachaAnimRes>();


		_stateMgr[0].SetState((int)eStateType.main, false );
        // The skip button stays disabled until the load state sees every Live2D model ready.
        _skipBtn.SetBtnEnable(false);

		//報酬カウント数初期化
		_rewCnt = 0;
		// _rewMax must be set before CreateAnimTable, because CreateRewAnimTable sizes one
		// animation list and one sound list per reward from it.
		_rewMax = _getItemList.Count;

		//スタートフレームの初期値を設定
        _startFrame = new int[(int)eTrigger.num];
        for (int i = 0; i < _startFrame.Length; i++)
        {
            _startFrame[i] = -1;
        }

		// Starts empty. CreateAnimTable and CreateRewAnimTable add one entry per distinct chara
		// and costume pair, and that entry's position becomes the Live2D index passed to the
		// motion manager.
		_live2dList = new List<sLive2dDara>();
		//アニメーションのテーブルを作成
		CreateAnimTable();
		
		
		// The motion manager is sized only after both tables are built, so every pair found there
		// gets a slot and is loaded below.
		_motionResMgr.InitSetCharaNum(_live2dList.Count);
		//Live2Dのロード
		for (int i = 0; i < _live2dList.Count; i++)
		{
			_motionResMgr.Load(i, _live2dList[i].charaId, _live2dList[i].costumeId, _flowMgr.GetFlow(), null, null, true);
		}
		//オブジェクトを作る
		CreateObject();


        _nextFlow = eFlowList.non;


		//角度取得初期化
		_gyro = new sGyro();
		// Slots for the accelerometer ring buffer, which BtnShake fills with one sample per call.
		_gyro.rec = new sGyroRec[30];

		//読み込みフェイズに移行
		SetState( eState.load );
    }

    protected override void Init()
    {
        _flowMgr.AttachFlow(eFlowList.gacha_anim, this);
		_state = eState.non;
		_time = 0;
		_wait = 0;
		_pause = false;

		// Gyro reading is switched on here and off in UnloadFile; BtnShake reads acceleration from
		// it.
		Cgyro.SetEnabled( true );
		Cgyro.SetInterval(0.01f);
    }

    protected override void Term()
    {
        _flowMgr.DetachFlow( eFlowList.gacha_anim, false );
    }

    /// <summary>
    /// Expects Setting to have run, because it walks the reward list and both sound tables
    /// directly. It unloads the same resource ids that LoadFile loaded, choosing element sprites by
    /// the same star rule.
    /// </summary>
    protected override void UnloadFile()
    {
		//角度取得終了
		Cgyro.SetEnabled( false );

		//一応メッシュオブジェクトのクリア処理を呼び出しておく
		if(_createObjList !=null)
		{
			for (int i = 0; i < _createObjList.Count; i++)
			{
				// Meshes are cleared before the resources below are unloaded.
				CgachaMesh mesh = _createObjList[i].GetComponent<CgachaMesh>();
				if (mesh != null)
				{
					mesh.Clear();
				}
			}
		}
		
        //リソースを開放する
		if (CresourceManager.Instance!=null)
		{
			CresourceManager.Instance.Unload((int)_resourcesID, true);

			for (int i = 0; i < _getItemList.Count; i++)
			{
				if (_getItemList[i].fileId != 0)
				{
					CresourceManager.Instance.Unload(_getItemList[i].fileId, true);
				}
				// For god rewards the element sprite is unloaded too: element resourceId[4] when
				// the god has more than 3 stars, otherwise [5], matching LoadFile and the god
				// state.
				if(_getItemList[i].type == CgachaRewardData.eRewType.god)
				{
					GodMasterData god = Cserver.GetMasterGod(_getItemList[i].rewID);
					ElementMasterData element = Cserver.GetMasterElement(god.elementId);
					RarityMasterData rarity = Cserver.GetMasterRarity( god.rarityId );
					if (rarity.starNum > 3)
					{
						CresourceManager.Instance.Unload((int)element.resourceId[4], true);
					}
					else 
					{
						CresourceManager.Instance.Unload((int)element.resourceId[5], true);
					}
				}

			}
		}

		//BGMや音声を止める
		for (int i = 0; i < _soundTable.Count; i++)
		{
			// Only entries with a play ID that is still playing are stopped; -1 marks a sound that
			// was never started or was already stopped by AnimCalc or StopSounds.
			if (_soundTable[i].playID != -1 && CsoundManagerCri.Instance.IsPlay(_soundTable[i].playID))
			{
				CsoundManagerCri.Instance.Stop(_soundTable[i].playID, 0);
			}
		}
		for (int i = 0; i < _soundRewTable.Length; i++)
		{
			for (int j = 0; j < _soundRewTable[i].Count; j++)
			{
				if (_soundRewTable[i][j].playID != -1 && CsoundManagerCri.Instance.IsPlay(_soundRewTable[i][j].playID))
				{
					CsoundManagerCri.Instance.Stop(_soundRewTable[i][j].playID, 0);
				}
			}
		}
		
		//Live2Dアンロード
		_motionResMgr.Term();
    }

	/// <summary>
	/// サーバーにリクエストします
	/// </summary>
	protected override void RequestServer()
	{
	}

    /// <summary>
    /// Runs before Begin, so the reward list exists when Setting reads it. Each reward's file and,
    /// for gods, the matching element sprite are loaded alongside the main resource set.
    /// </summary>
    protected override void LoadFile()
    {
		//報酬テーブル作成
		CreateRewList();

		//リソースをロードする
		CresourceManager.Instance.Load( (int)_resourcesID, false , true );

		for (int i = 0; i < _getItemList.Count; i++)
		{
			if (_getItemList[i].fileId != 0)
			{
				CresourceManager.Instance.Load(_getItemList[i].fileId, true, true);
			}
			if (_getItemList[i].type == CgachaRewardData.eRewType.god)
			{
				GodMasterData god = Cserver.GetMasterGod(_getItemList[i].rewID);
				ElementMasterData element = Cserver.GetMasterElement(god.elementId);
				RarityMasterData rarity = Cserver.GetMasterRarity( god.rarityId );
				if (rarity.starNum > 3)
				{
					CresourceManager.Instance.Load((int)element.resourceId[4], true, true);
				}
				else
				{
					CresourceManager.Instance.Load((int)element.resourceId[5], true, true);
				}
			}
		}
    }

	protected override void Begin()
	{
		Setting();
	}

	/// <summary>
	/// Runs one frame of the reveal. The skip button works in any state by jumping to end. Most
	/// cases use _wait as a sub-step: 0 starts the trigger with AnimPlay, and 1 advances it with
	/// AnimCalc until GetAnimEnd reports every object entry finished.
	/// </summary>
	protected override void Run()
	{
		float delta = Ctime.GetUpdate();
		if (_pause)
		{
			delta = 0;
		}

		//スキップボタン
		if (_skipBtn.ChangeButtonState(eButtonState.fix))
		{
			// SetState resets _wait to 0, so the end state does its setup in this same frame's
			// switch.
			SetState(eState.end);
		}

		switch (_state)
		{
			case eState.load:
				{
					//Live2Dの読み込み待ち
					bool isLoadEnd = true;
					// A single unfinished model keeps the flow in load; with no models the check
					// passes on the first frame.
					for (int i = 0; i < _live2dList.Count; i++)
					{
						if (!_motionResMgr.IsLoadEnd(i, _flowMgr.GetFlow(), true))
						{
							isLoadEnd = false;
						}
					}
					if (isLoadEnd)
					{
						SetState(eState.inAnim);
						FadeIn(0.25f);
						_skipBtn.SetBtnEnable(true);
					}
				}
				break;
			case eState.inAnim:
				if (_wait == 0)
				{
					AnimPlay((int)eTrigger.in_frame);
					_wait = 1;
				}
				else if (_wait == 1)
				{
					if (GetBtnAction((int)eTrigger.in_frame) == (int)eBtnAct.fix)
					{
						Skip((int)eTrigger.in_frame);
					}
					AnimCalc((int)eTrigger.in_frame);
					if (GetAnimEnd((int)eTrigger.in_frame))
					{
						SetState(eState.waitStart);
					}
				}
				break;
			case eState.waitStart:
				if (_wait == 0)
				{
					// Main_frame entries that start at frame 0 are shown now, before the start
					// input, so the scene is in place while waiting; SetTimeTable marks them
					// played so AnimCalc does not start them again after AnimPlay.
					SetTimeTable((int)eTrigger.main_frame, 0);
					SetState(eState.waitAnim);
				}
				break;
			case eState.waitAnim:
				if (_wait == 0)
				{
					// While waiting for the start input, flick and shake only play their own
					// effects. A tap restarts the touch effect and, unless a tap is the start input,
					// returns early, so this frame's animation step is skipped.
					int act = GetBtnAction((int)eTrigger.main_frame, true);
					if (act == (int)eBtnAct.flick)
					{
						SetState(eState.waitAnim);
						AnimPlay((int)eTrigger.flic);
					}
					if (act == (int)eBtnAct.fix)
					{
						EndReset((int)eTrigger.touch);
						AnimPlay((int)eTrigger.touch);
						if (_startAction != eBtnAct.fix)
						{
							return;
						}
					}
					if (act == (int)eBtnAct.shake)
					{
						SetState(eState.waitAnim);
					}
					//開始のアクション
					if (act == (int)_startAction)
					{
						// eBtnAct.non is -1, the same value GetBtnAction returns when there is no
						// input, so with no start trigger configured this test passes on the first
						// idle frame and the main animation starts at once.
						AnimPlay((int)eTrigger.main_frame);
						_wait = 1;
						// Dims GUI 0's first child, the element the skip button was taken from, to
						// half alpha once the main animation has started.
						Color color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
						_stateMgr[0].GetGui(0).GetChildInfo(0).gui.SetMasterColor(color);
					}
				}
				else if (_wait == 1 && GetBtnAction((int)eTrigger.main_frame) == (int)eBtnAct.fix)	// not on the frame whose tap started it
				{
					Skip((int)eTrigger.flic);
					Skip((int)eTrigger.main_frame);
					Skip((int)eTrigger.touch);
				}
				// All four triggers are advanced every frame. AnimCalc returns at once for any
				// trigger that AnimPlay has not started, so the flick, shake and touch effects run
				// only after their input.
				AnimCalc((int)eTrigger.flic);
				AnimCalc((int)eTrigger.shake);
				AnimCalc((int)eTrigger.main_frame);
				AnimCalc((int)eTrigger.touch);
				// Only main_frame's object and Live2D entries decide the move to the reward stage;
				// the pad is enabled for the taps that advance each reward.
				if (GetAnimEnd((int)eTrigger.main_frame))
				{
					SetState(eState.god);
					_pad.SetBtnEnable(true);
				}
				break;
			case eState.god:
				if (_wait == 0)
				{
					_wait = 1;
					//報酬のアニメーションを差し替える
					_animTable[(int)eTrigger.god] = _rewAnimTable[_rewCnt];
					// _animTable[god] now refers to this reward's list object itself, so AnimCalc
					// and EndReset update the reward table in place. AnimTyingObj binds its
					// entries to the instances before AnimPlay starts the timeline.
					AnimTyingObj((int)eTrigger.god);
					AnimPlay((int)eTrigger.god);
					//名前の設定
					if (_getItemList[_rewCnt].type == CgachaRewardData.eRewType.god)
					{
						GodMasterData god = Cserver.GetMasterGod(_getItemList[_rewCnt].rewID);
						ElementMasterData element = Cserver.GetMasterElement(god.elementId);
						RarityMasterData rarity = Cserver.GetMasterRarity(god.rarityId);
						Sprite spr = null;
						// Same star rule as LoadFile. For example, a 4-star god uses element
						// resourceId[4] and a 3-star god uses [5].
						if (rarity.starNum > 3)
						{
							spr = CresourceManager.Instance.GetAsset((int)element.resourceId[4]) as Sprite;
						}
						else
						{
							spr = CresourceManager.Instance.GetAsset((int)element.resourceId[5]) as Sprite;
						}
						CguiChangeSprite name = _stateMgr[0].GetGui((int)eGui.name).GetChildInfo(0).gui as CguiChangeSprite;
						name.SetText(0, god.name);
						name.SetText(1, god.kana);
						name.SetSprite(0, spr);
					}
				}
				else if (_wait == 1)
				{
					if (GetBtnAction((int)eTrigger.god) == (int)eBtnAct.fix)
					{
						Skip((int)eTrigger.god);
					}
					AnimCalc((int)eTrigger.god);
					if (GetAnimEnd((int)eTrigger.god))
					{
						_wait = 2;
						_time = 0;
					}
				}
				else if (_wait == 2 && GetBtnAction((int)eTrigger.god) == (int)eBtnAct.fix)
				{
					//次の報酬へ
					_rewCnt++;
					// After the last reward the outro starts; otherwise sub-step 0 runs next frame
					// with the next reward's list, after EndReset has hidden and cleared the
					// finished one. Example: with 3 rewards, the tap after the third reveal moves
					// _rewCnt from 2 to 3, which ends the loop.
					if (_rewCnt < _rewMax)
					{
						_wait = 0;
						EndReset((int)eTrigger.god);
					}
					else
					{
						SetState(eState.endAnim);
					}
				}
				break;
			case eState.endAnim:
				if (_wait == 0)
				{
					AnimPlay((int)eTrigger.end_frame);
					_wait = 1;
				}
				else if (_wait == 1)
				{
					if (GetBtnAction((int)eTrigger.end_frame) == (int)eBtnAct.fix)
					{
						Skip((int)eTrigger.end_frame);
					}
					AnimCalc((int)eTrigger.end_frame);
					if (GetAnimEnd((int)eTrigger.end_frame))
					{
						SetState(eState.end);
					}
				}
				break;
			case eState.end:
				if (_wait == 0)
				{
					_wait = 1;
					_time = 0;
					for (int i = 0; i < _inputTable.Length; i++)
					{
						_inputTable[i].Enabled = false;
					}
					// A flow already stored in _nextFlow is kept; otherwise the result screen
					// follows.
					if (_nextFlow == eFlowList.non)
					{
						_nextFlow = eFlowList.gacha_result;
					}
				}
				// Both sub-steps run in the same frame: the inputs are disabled, then EndProc
				// starts the exit, and _wait 2 makes later frames do nothing.
				if (_wait == 1)
				{
					EndProc(_nextFlow, 0.3f, 0.25f, true);
					_wait = 2;
					_time = 0;
				}
				break;
			default:
				break;
		}

		_time += delta;
	}

	protected override void LateRun()
	{
	}

	protected override void CalcGui()
	{
	}

	protected override void EndFlowProc()
	{
	}

	/// <summary>
	/// ロットグループと順番で比較する
	/// </summary>
	int Comparer(CgachaAnimRes.CgAnimData a, CgachaAnimRes.CgAnimData b)
	{
		// Orders entries by lot_group, then by orderNo, so that the entries of one lot group are
		// processed together and in order. Example: comparing (group 2, order 5) with (group 2,
		// order 1) gives 4, which puts the first after the second.
		int value = 0;

		value = a.lot_group - b.lot_group;
		if (value != 0)
		{
			return value;
		}

		value = a.orderNo - b.orderNo;

		return value;
	}

	/// <summary>
	/// Maps the play_state label at idx to a sound layer number: "se" gives 8, "voice" 9 and "bgm"
	/// 10. A missing table, an index past its end or any other label gives 8.
	/// </summary>
	int GetSoundLayer(string[] stateTable, int idx)
	{
		string stateStr = string.Empty;
		int ret = 8;
		if (stateTable != null && stateTable.Length > idx)
		{
			stateStr = stateTable[idx];
		}
		switch (stateStr)
		{
			case "se":
				ret = 8;
				break;
			case "bgm":
				ret = 10;
				break;
			case "voice":
				ret = 9;
				break;
			default:
				break;

		}


		return ret;

	}

	/// <summary>
	/// Walks the resource's animation entries in Comparer order and files each into _animTable,
	/// _soundTable or _aeAnimTable by trigger and type. Entries with start_frame -1 only choose the
	/// start input and are not stored. Every other entry draws one variant index with GetRandIndex
	/// from _maxRare's weights, and lot groups make entries of one group share that index. The
	/// method ends by building the reward tables with the same lot buffer.
	/// </summary>
	void CreateAnimTable()
	{
		CgachaAnimData temp;
		// Reassigned for each stored entry; -1 means no variant was drawn.
		int rIdx = -1;

		//アニメーションで使うトリガーリストをすべて書き込む
		List<int> lotGroupList = new List<int>();
		// Has one slot per value in lotGroupList, holding the index drawn by the first entry of
		// that group, or -1 until then.
		int[] lotGroupBuf = null;

        _soundTable = new List<CgachaSoundData>();

		//アニメーションのテーブル作成
		_animTable = new List<CgachaAnimData>[(int)eTrigger.num];
		for (int i = 0; i < (int)eTrigger.num; i++)
		{
			_animTable[i] = new List<CgachaAnimData>();
		}

		//アニメーションのテーブル作成
		_aeAnimTable = new List<CgachaAnimAeData>[(int)eTrigger.num];
		for (int i = 0; i < (int)eTrigger.num; i++)
		{
			_aeAnimTable[i] = new List<CgachaAnimAeData>();
		}
		
		List<CgachaAnimRes.CgAnimData> animList = new List<CgachaAnimRes.CgAnimData>();
		 _startAction = eBtnAct.non;
		//アニメーションデータの取得
		animList.AddRange(_resData.AnimData);
		//ソート
		animList.Sort((a, b) =>
			{
				return Comparer(a, b);
			}
		);
		//ロットグループのリスト作成
		foreach (CgachaAnimRes.CgAnimData data in animList)
		{
			// Because the list is sorted, lotGroupList holds the distinct groups in ascending
			// order, including -1 if some entries have no group.
			if (!lotGroupList.Contains(data.lot_group))
			{
				lotGroupList.Add(data.lot_group);
			}
		}

		//ロットバッファ作成
		lotGroupBuf = new int[lotGroupList.Count];
		for (int i = 0; i < lotGroupBuf.Length; i++)
		{
			lotGroupBuf[i] = -1;
		}
		

		for (int i = 0; i < animList.Count; i++)
		{
			// If several start_frame -1 entries exist, the last touch, flick or shake entry in
			// sorted order sets the start action.
			if (animList[i].start_frame == -1)
			{
				switch (animList[i].trigger)
				{
					case (int)eTrigger.touch:
						_startAction = eBtnAct.fix;
						break;
					case (int)eTrigger.flic:
						_startAction = eBtnAct.flick;
						break;
					case (int)eTrigger.shake:
						_startAction = eBtnAct.shake;
						break;
					default:
						break;
				}
			}
			else
			{
				//descの作成用ランダムを作る
				int lotIdx = lotGroupList.IndexOf(animList[i].not_underIdx);
				// not_underIdx names a lot group whose drawn index becomes the lowest index this
				// entry may draw. Example: if group 3 drew 2, an entry with not_underIdx 3 draws
				// only from index 2 up. Group -1 never gets a buffered index, so a not_underIdx of
				// -1 adds no limit.
				if (lotIdx != -1 && lotGroupBuf[lotIdx] != -1)
				{
					rIdx = GetRandIndex(animList[i], _maxRare, lotGroupBuf[lotIdx]);
				}
				else
				{
					rIdx = GetRandIndex(animList[i], _maxRare);
				}
				//ロット
				if (animList[i].lot_group != -1)
				{
					// The first entry of a group stores its draw; later entries of the same group
					// discard their own draw and take the stored one, so they show matching
					// variants.
					lotIdx = lotGroupList.IndexOf(animList[i].lot_group);
					if (lotGroupBuf[lotIdx] != -1)
					{
						rIdx = lotGroupBuf[lotIdx];
					}
					else
					{
						lotGroupBuf[lotIdx] = rIdx;
					}
					
				}
				//オブジェクトの設定
				if (animList[i].type == (int)CgachaAnimRes.eType.sound)
				{
					if (!string.IsNullOrEmpty(animList[i].cmd))
					{
						// The moveType command picks its sound and layer from the move type of the
						// highest-rarity god instead of from the drawn index; without such a god it
						// plays nothing.
						if(animList[i].cmd == cCmdList[(int)eCommand.moveType])
						{
							if (_moveType == -1)
							{
								continue;
							}
							CgachaSoundData data = new CgachaSoundData();
							data.soundIdx = animList[i].soundIdx[_moveType];
							data.layer = GetSoundLayer(animList[i].play_state, _moveType);
							data.startTime = animList[i].start_frame;
							data.endTime = animList[i].end_frame;
							data.loop = animList[i].loop;
							data.trigger = animList[i].trigger;
							data.end = false;	//これから再生するので
							data.play = false;	//これから再生するので
							data.playID = -1;
							_soundTable.Add(data);
							continue;
						}
						else if (rIdx != -1 && animList[i].soundIdx != null && animList[i].soundIdx.Length > 0 && animList[i].soundIdx[rIdx] != -1)
						{
							// Same record as the moveType case, but the index and layer come from
							// the drawn rIdx, and a chosen soundIdx slot of -1 is not stored as a
							// sound.
							CgachaSoundData data = new CgachaSoundData();
							data.soundIdx = animList[i].soundIdx[rIdx];
							data.layer = GetSoundLayer(animList[i].play_state, rIdx);
							data.startTime = animList[i].start_frame;
							data.endTime = animList[i].end_frame;
							data.loop = animList[i].loop;
							data.trigger = animList[i].trigger;
							data.end = false;	//これから再生するので
							data.play = false;	//これから再生するので
							data.playID = -1;
							_soundTable.Add(data);
							continue;
						}
					}
					else if(rIdx != -1 && animList[i].soundIdx != null && animList[i].soundIdx.Length > 0 && animList[i].soundIdx[rIdx] != -1)
					{
						CgachaSoundData data = new CgachaSoundData();
						data.soundIdx = animList[i].soundIdx[rIdx];
						data.layer = GetSoundLayer(animList[i].play_state, rIdx);
						data.startTime = animList[i].start_frame;
						data.endTime = animList[i].end_frame;
						data.loop = animList[i].loop;
						data.trigger = animList[i].trigger;
						data.end = false;	//これから再生するので
						data.play = false;	//これから再生するので
						data.playID = -1;
						_soundTable.Add(data);
						continue;
					}
				}
				else if (animList[i].type == (int)CgachaAnimRes.eType.ae)
				{
					CgachaAnimAeData data = new CgachaAnimAeData();
					// play_state[0] must hold an integer; it becomes the GUI index that AnimCalc,
					// SetTimeTable and EndReset pass to SetDraw. int.Parse throws on any other
					// text.
					data.playIdx = int.Parse(animList[i].play_state[0]);
					data.startTime = animList[i].start_frame;
					data.endTime = animList[i].end_frame;
					data.endActive = animList[i].end_active;
					data.play = false;
					data.end = false;
					data.trigger = animList[i].trigger;
					_aeAnimTable[animList[i].trigger].Add(data);
					continue;
				}

				//アニメーションデータに適用していく（コライダーは除く）共通のデータを先に入れる
				temp = CreateTempAnimData(animList[i]);

				// A drawn index picks the animation state name and the prefab from objIdx_list;
				// the name falls back to play_state[0] when the index is past the end. Example:
				// with 2 names and rIdx 3, the first name is used.
				if (rIdx != -1)
				{
					temp.animName = string.Empty;
					if (animList[i].play_state != null && animList[i].play_state.Length > 0)
					{
						if (rIdx < animList[i].play_state.Length)
						{
							temp.animName = animList[i].play_state[rIdx];
						}
						else
						{
							temp.animName = animList[i].play_state[0];
						}
					}
					//object型のみ
					if (animList[i].objIdx_list != null && animList[i].objIdx_list.Length > 0)
					{
						temp.obj = _resData.ObjList[animList[i].objIdx_list[rIdx]];
					}
				}
				// Live2D entries share one model slot per chara and costume pair, and the motion
				// manager calls use the index into _live2dList.
				if (animList[i].live2d_charaID != 0)
				{
					int idx = _live2dList.FindIndex(j => j.charaId == animList[i].live2d_charaID && j.costumeId == animList[i].live2d_costumeID);
					if (idx != -1)
					{
						temp.live2dIdx = idx;
					}
					else
					{
						sLive2dDara data = new sLive2dDara();
						data.charaId = animList[i].live2d_charaID;
						data.costumeId = animList[i].live2d_costumeID;
						//データ追加
						_live2dList.Add(data);
						//通しの番号を調べて格納
						idx = _live2dList.Count - 1;
						temp.live2dIdx = idx;
					}
					temp.motionIdx = animList[i].motion_idx;
					temp.offset = animList[i].offset;
					temp.scale = animList[i].scale;
					temp.loop = animList[i].loop;
				}

				//テーブルに追加
				_animTable[animList[i].trigger].Add(temp);
			}
		}
		if (_startAction == eBtnAct.non)
		{
			Debug.LogWarning("再生開始のトリガーが設定されていません");
		}

		//報酬の処理を作る
		CreateRewAnimTable(animList, lotGroupList.ToArray(), ref lotGroupBuf);
	}

	/// <summary>
	/// 報酬の処理を作る
	/// </summary>
	void CreateRewAnimTable(List<CgachaAnimRes.CgAnimData> animList, int[] lotGroup, ref int[] lotBuf)
	{
		//アニメーションのテーブル作成
		_rewAnimTable = new List<CgachaAnimData>[_rewMax];
		// Builds one animation list and one sound list per reward, using only the god-trigger
		// entries. Each reward draws its own indices with its own rarity's weights. The lot buffer
		// is shared with CreateAnimTable and across rewards, so a group already drawn there or for
		// an earlier reward fixes the index here.
		_soundRewTable = new List<CgachaSoundData>[_rewMax];
		List<CgachaAnimData> temp = new List<CgachaAnimData>();

		//評価報酬に設定されているアニメーションを検索
		CgachaAnimRes.CgAnimData[] godanimList = animList.FindAll(i => i.trigger == (int)eTrigger.god).ToArray();
		for(int rewIdx = 0; rewIdx < _rewMax; rewIdx++)
		{
			temp = new List<CgachaAnimData>();
			_soundRewTable[rewIdx] = new List<CgachaSoundData>();
			//報酬は一種類しか出ないの、descなどの処理はしない
			for (int j = 0; j < godanimList.Length; j++)
			{
				int rand = 0;
				//descの作成用ランダムを作る
				int lotIdx = -1;
				for (int i = 0; i < lotGroup.Length; i++)
				{
					if (lotGroup[i] == godanimList[j].not_underIdx)
					{
						lotIdx = i;
						break;
					}
				}
				// Same floor rule as in CreateAnimTable: the index buffered for the not_underIdx
				// group becomes the lowest index the draw may give.
				if (lotIdx != -1 && lotBuf[lotIdx] != -1)
				{
					rand = GetRandIndex(godanimList[j], _getItemList[rewIdx].rare, lotBuf[lotIdx]);
				}
				else
				{
					rand = GetRandIndex(godanimList[j], _getItemList[rewIdx].rare);
				}
				//ロット
				if (godanimList[j].lot_group != -1)
				{
					for (int i = 0; i < lotGroup.Length; i++)
					{
						if (lotGroup[i] == godanimList[j].lot_group)
						{
							lotIdx = i;
							break;
						}
					}
					if (lotBuf[lotIdx] != -1)
					{
						rand = lotBuf[lotIdx];
					}
					else
					{
						lotBuf[lotIdx] = rand;
					}
				}

				//アニメーションデータに適用していく（コライダーは除く）共通のデータを先に入れる
				CgachaAnimData temp2 = CreateTempAnimData(godanimList[j]);

				// A sound entry is stored as a sound only when it has a drawn index and a soundIdx
				// slot other than -1; every other god entry goes to the animation branch.
				if (godanimList[j].type == (int)CgachaAnimRes.eType.sound
					&& rand != -1 && godanimList[j].soundIdx != null && godanimList[j].soundIdx.Length > 0
					&& godanimList[j].soundIdx[rand] != -1)
				{
					//コマンドがあるもののチェック
					if (!string.IsNullOrEmpty(temp2.command))
					{
						// These commands make a sound depend on the reward's flags: orver_limit
						// needs overFlg, new_get needs newFlg and crystal needs crystal. Without
						// the flag the entry is dropped for this reward only.
						if (temp2.command == cCmdList[(int)eCommand.orver_limit])
						{
							if (!_getItemList[rewIdx].overFlg)
							{
								continue;
							}
						}
						else if (temp2.command == cCmdList[(int)eCommand.new_get])
						{
							if (!_getItemList[rewIdx].newFlg)
							{
								continue;
							}
						}
						else if(temp2.command == cCmdList[(int)eCommand.crystal])
						{
							if (!_getItemList[rewIdx].crystal)
							{
								continue;
							}
						}
					}

					CgachaSoundData data = new CgachaSoundData();
					data.soundIdx = godanimList[j].soundIdx[rand];
					data.layer = GetSoundLayer(godanimList[j].play_state, rand);
					data.startTime = godanimList[j].start_frame;
					data.endTime = godanimList[j].end_frame;
					data.loop = godanimList[j].loop;
					data.trigger = godanimList[j].trigger;
					data.end = false;	//これから再生するので
					data.play = false;	//これから再生するので
					data.playID = -1;
					_soundRewTable[rewIdx].Add(data);
				}
				else
				{
					if (rand != -1)
					{
						temp2.animName = string.Empty;
						if (godanimList[j].play_state != null && godanimList[j].play_state.Length > 0)
						{
							if (rand < godanimList[j].play_state.Length)
							{
								temp2.animName = godanimList[j].play_state[rand];
							}
							else
							{
								temp2.animName = godanimList[j].play_state[0];
							}
						}
						//object型のみ
						if (godanimList[j].objIdx_list != null && godanimList[j].objIdx_list.Length > 0)
						{
							temp2.obj = _resData.ObjList[godanimList[j].objIdx_list[rand]];
						}
					}

					//Live2Dのデータ
					if (godanimList[j].live2d_charaID != 0)
					{
						int idx = _live2dList.FindIndex(i => i.charaId == godanimList[j].live2d_charaID && i.costumeId == godanimList[j].live2d_costumeID);
						if (idx != -1)
						{
							temp2.live2dIdx = idx;
						}
						else
						{
							sLive2dDara data = new sLive2dDara();
							data.charaId = godanimList[j].live2d_charaID;
							data.costumeId = godanimList[j].live2d_costumeID;
							//データ追加
							_live2dList.Add(data);
							//通しの番号を調べて格納
							idx = _live2dList.Count - 1;
							temp2.live2dIdx = idx;
						}
						temp2.motionIdx = godanimList[j].motion_idx;
						temp2.offset = godanimList[j].offset;
						temp2.scale = godanimList[j].scale;
						temp2.loop = godanimList[j].loop;
					}


					//コマンドがあるもののチェック
					if (!string.IsNullOrEmpty(temp2.command))
					{
						// Same flag check for animation entries. It runs after the entry is built,
						// so the entry's Live2D pair has already been added to _live2dList even
						// when the entry is dropped.
						if (temp2.command == cCmdList[(int)eCommand.orver_limit])
						{
							if (!_getItemList[rewIdx].overFlg)
							{
								continue;
							}
						}
						else if (temp2.command == cCmdList[(int)eCommand.new_get])
						{
							if (!_getItemList[rewIdx].newFlg)
							{
								continue;
							}
						}
						else if(temp2.command == cCmdList[(int)eCommand.crystal])
						{
							if (!_getItemList[rewIdx].crystal)
							{
								continue;
							}
						}
					}
					//テーブルに追加
					temp.Add(temp2);
				}

			}
			_rewAnimTable[rewIdx] = temp;
		}
	}

	/// <summary>
	/// アニメーション用の共通データを取得
	/// </summary>
	CgachaAnimData CreateTempAnimData(CgachaAnimRes.CgAnimData data)
	{
		// Fills the fields that every stored entry shares. The caller sets animName and obj from
		// the drawn index, and AnimTyingObj fills anim and baseScale; live2dIdx -1 marks an entry
		// with no model.
		CgachaAnimData temp = new CgachaAnimData();

		temp.anim = null;
		temp.startTime = data.start_frame;
		temp.endTime = data.end_frame;
		temp.play = false;
		temp.end = false;
		temp.endActive = data.end_active;
		temp.obj = null;
		temp.trigger = data.trigger;
		temp.command = string.Empty;
		if (!string.IsNullOrEmpty(data.cmd))
		{
			temp.command = data.cmd;
		}
		temp.rotZ = data.rot_z;

		//Live2D
		temp.live2dIdx = -1;

		return temp;		
	}

	/// <summary>
	/// ランダムに現在のindexを取得する
	/// </summary>
	int GetRandIndex(CgachaAnimRes.CgAnimData animList, int rare, int minIdx = -1)
	{
		// Draws an index from the weight table for rarity 1 to 5. Slots below minIdx are zeroed
		// and left out of the sum. A number from 1 to the sum is then walked through the slots,
		// subtracting each weight until one covers it. Example: with weights {2,3,5} and no floor
		// the sum is 10, and a draw of 4 passes slot 0 (4-2=2) and stops at slot 1, since 3 >= 2.
		// With minIdx 1 the sum is 8 and slot 0 cannot be chosen.
		int sum = 0;
		// minIdx is the result when no slot gets picked; it is -1 when no floor is given.
		int ret = minIdx;
		int[] tmp = null;

		//テーブルの取得
		switch (rare)
		{
			case 1:
				if (animList.weight_table1 != null)
				{
					tmp = animList.weight_table1;
				}
				break;
			case 2:
				if (animList.weight_table1 != null)
				{
					tmp = animList.weight_table2;
				}
				break;
			case 3:
				if (animList.weight_table1 != null)
				{
					tmp = animList.weight_table3;
				}
				break;
			case 4:
				if (animList.weight_table1 != null)
				{
					tmp = animList.weight_table4;
				}
				break;
			case 5:
				if (animList.weight_table1 != null)
				{
					tmp = animList.weight_table5;
				}
				break;
			default:
				break;

		}
		if (tmp != null && tmp.Length > 0)
		{
			//最低Idxが下げられないのでそれ以下はその時点で0に
			for (int i = 0; i < tmp.Length; i++)
			{
				if (minIdx <= i)
				{
					sum += tmp[i];
				}
				else
				{
					tmp[i] = 0;
				}
			}

			// Unity's integer Random.Range excludes its upper bound, so sum + 1 makes the draw run
			// from 1 to sum inclusive.
			int rand = UnityEngine.Random.Range(1, sum + 1);
			for (int i = 0; i < tmp.Length; i++)
			{
				//アニメーションはどれか一つが出ることが前提
				if (tmp[i] >= rand)
				{
					ret = i;
					break;
				}
				//次の判定へ
				else
				{
					rand -= tmp[i];
				}
			}
		}
		else
		{
			// Without a usable table, object and sound entries with at least one variant use index
			// 0; all others keep minIdx.
			switch (animList.type)
			{
				case (int)CgachaAnimRes.eType.objectt:
					if (animList.objIdx_list != null && animList.objIdx_list.Length > 0)
					{
						ret = 0;
					}
					break;
				case (int)CgachaAnimRes.eType.sound:
					if (animList.soundIdx != null && animList.soundIdx.Length > 0)
					{
						ret = 0;
					}
					break;
				default:
					break;

			}
		}


		return ret;
	}

	string[] GetObjNameList()
	{
		return null;
	}

	/// <summary>
	/// オブジェクトを生成する
	/// </summary>
	void CreateObject()
	{
		// Instantiates the prefabs referenced by the tables as inactive children of this object.
		// Each non-reward prefab is created once, even when several entries use it. AnimTyingObj
		// then points the entries at these instances by name.
		if (_createObjList == null)
		{
			_createObjList = new List<GameObject>();
			_baseScalse = new List<Vector3>();
		}
		GameObject obj;
		//生成済みの元オブジェクトのリスト
		List<GameObject> exList = new List<GameObject>();
		for (int trig = 0; trig < (int)eTrigger.num; trig++)
		{
			//評価は別枠で処理
			if (trig == (int)eTrigger.god)
			{
				continue;
			}
			for (int j = 0; j < _animTable[trig].Count; j++)
			{
				if (_animTable[trig][j].obj != null)
				{
					//名前の重複が無ければ新しく作成
					if (!exList.Contains(_animTable[trig][j].obj))
					{
						// The instance takes the prefab's name because AnimTyingObj matches
						// entries to instances by name.
						obj = GameObject.Instantiate(_animTable[trig][j].obj);
						obj.name = _animTable[trig][j].obj.name;
						obj.SetActive(false);
						obj.transform.SetParent(this.gameObject.transform);
						_createObjList.Add(obj);
						_baseScalse.Add(obj.transform.localScale);
						//利用済みのリストにも追加
						exList.Add(_animTable[trig][j].obj);
						//おみくじにコマンドが設定されている場合は、特殊処理
						if(!string.IsNullOrEmpty(_animTable[trig][j].command) && _animTable[trig][j].command == cCmdList[(int)eCommand.omikuji])
						{
							// An instance whose entry carries the omikuji command becomes the
							// object dragged in BtnShake, and its creation position is where
							// omikujiCalc returns it.
							_omikuji = obj;
							_omikujiBasePos = _omikuji.transform.position;
						}
					}
					//名前の重複を確認したらそのオブジェクトを使う
					else
					{
						//名前で検索かけて参照を飛ばす
						obj = _createObjList.Find(i => _animTable[trig][j].obj.name == i.name);
					}
				}
			}
		}
		//報酬も含めて生成する
		for (int j = 0; j < _rewAnimTable.Length; j++)
		{
			// Reward prefabs are not checked against exList, so each reward entry with an object
			// gets its own instance.
			for (int i = 0; i < _rewAnimTable[j].Count; i++)
			{
				if (_rewAnimTable[j][i].obj != null)
				{
					obj = GameObject.Instantiate(_rewAnimTable[j][i].obj);
					obj.name = _rewAnimTable[j][i].obj.name;
					obj.SetActive(false);
					obj.transform.SetParent(this.gameObject.transform);
					_createObjList.Add(obj);
					_baseScalse.Add(obj.transform.localScale);
				}
			}
		}


		//アニメーションの参照構築をおこなう
		for (int i = 0; i < (int)eTrigger.num; i++)
		{
			// Binds every trigger, including the god slot, so the reward lists are bound as well.
			AnimTyingObj(i);
		}
	}

	/// <summary>
	/// アニメーションのオブジェクトの状態を作る
	/// </summary>
	void AnimTyingObj(int trig)
	{
		// For each created instance, replaces the prefab reference of every entry with the same
		// name by the instance, sets its Canimator and base scale, and gathers the state names
		// those entries play. The god trigger walks only the reward lists; other triggers walk
		// their own list and all reward lists. An instance with at least one state name gets
		// InitAnimation with that list.
		for (int i = 0; i < _createObjList.Count; i++)
		{
			CgachaAnimData data;
			List<string> animPlayList;
			//つなぐリストがあるかどうか
			bool isAnimStock = false;
			//アニメーションの登録リストを作成
			animPlayList = new List<string>();
			//報酬用以外の参照つなぎ
			if (trig != (int)eTrigger.god)
			{
				//アニメーションにオブジェクトの参照をつなぐ
				for (int j = 0; j < _animTable[trig].Count; j++)
				{
					data = _animTable[trig][j];
					if (data.obj != null && data.obj.name == _createObjList[i].name)
					{
						data.obj = _createObjList[i];
						if (!string.IsNullOrEmpty(data.animName))
						{
							data.anim = _createObjList[i].GetComponent<Canimator>();
							animPlayList.Add(data.animName);
							isAnimStock = true;
						}
						//スケールを参照する
						data.baseScale = _baseScalse[i];
						_animTable[trig][j] = data;
					}
				}
			}
			//報酬用の参照つなぎ
			for (int j = 0; j < _rewMax; j++)
			{
				for (int k = 0; k < _rewAnimTable[j].Count; k++)
				{
					data = _rewAnimTable[j][k];
					// Reward lists are walked on every call, whatever trig is.
					if (data.obj != null && data.obj.name == _createObjList[i].name)
					{
						data.obj = _createObjList[i];
						if (!string.IsNullOrEmpty(data.animName))
						{
							data.anim = _createObjList[i].GetComponent<Canimator>();
							animPlayList.Add(data.animName);
							isAnimStock = true;
						}
						//スケールを参照する
						data.baseScale = _baseScalse[i];
						_rewAnimTable[j][k] = data;
					}
				}
			}

			//一つもアニメーションが登録されてなければ意味がないので飛ばす
			if (isAnimStock)
			{
				_createObjList[i].GetComponent<Canimator>().InitAnimation(animPlayList.ToArray(), null);
			}
		}
	}

	/// <summary>
	/// 操作系の判定
	/// </summary>
	int GetBtnAction(int trig, bool shake = false)
	{
		// Returns an eBtnAct value as an int, or -1 for no action. For main_frame a flick wins
		// over a tap, and when shake is true a shake reported by BtnShake overrides both. For
		// other triggers only taps count, and a return to the wait state after a counted drag
		// resets the shake count and stops the shake sounds.
		int ret = -1;

		if (trig == (int)eTrigger.main_frame)
		{
            //フリック処理
			if (_pad.GetButtonState() == eButtonState.flick)
			{
                ret = (int)eBtnAct.flick;
            }
            //タッチ処理
            else if (_pad.ChangeButtonState(eButtonState.fix))
            {
				ret = (int)eBtnAct.fix;
			}
			else if (_pad.ChangeButtonState(eButtonState.wait))
			{
			}
			else if (_pad.GetButtonState() == eButtonState.select)
			{
			}

			//振り判定
			if (shake)
			{
				// BtnShake runs only when asked, so the shake count and the gyro buffer advance
				// only while waitAnim waits for the start input.
				if (BtnShake())
				{
					ret = (int)eBtnAct.shake;
				}
			}
		}
		else
		{
			//シンプルタッチ
			if (_pad.ChangeButtonState(eButtonState.fix))
			{
				ret = (int)eBtnAct.fix;
			}
			//振りのリセット
			else if (_pad.ChangeButtonState(eButtonState.wait)
				  && _prevDirY != 0)
			{
				_reverseCnt = 0;
				_prevDirY = 0;
				_shakeSound = false;
				StopSounds((int)eTrigger.shake);
			}
		}
		return ret;
	}

	/// <summary>
	/// 振りの判定
	/// </summary>
	bool BtnShake()
	{
		// Counts reversals of the drag's y direction while the pad is held (select) and, on
		// release, reports a shake if the count reached cSHAKE_CHECK; with an omikuji object, the
		// report waits until omikujiCalc has returned it home. Example: drag y +0.4, then -0.2
		// (1), +0.3 (2), -0.1 (3), then release, and true is returned.
		bool ret = false;
		//待機状態に切り替わった時
		if (_pad.ChangeButtonState(eButtonState.wait))
		{
			//前回の座標が0か判定
			if (_prevDirY != 0)
			{
				_prevDirY = 0;
			}
			// A release with fewer than cSHAKE_CHECK reversals discards the count and stops the
			// shake sounds.
			if (_reverseCnt < cSHAKE_CHECK)
			{
				_reverseCnt = 0;
				_shakeSound = false;
				StopSounds((int)eTrigger.shake);
			}

		}

		//選択状態
		//インタラクトゾーンに判定を与えてない状態はSELECT
		if (_pad.GetButtonState() == eButtonState.select)
		{
			//前回の値と違う値かを調べる
			if ((_prevDirY > 0 && _pad.GetDir().y < 0) || (_prevDirY < 0 && _pad.GetDir().y > 0))
			{
				// Only a sign change counts; a y of exactly 0 neither counts nor replaces the
				// stored direction.
				_reverseCnt++;
				_prevDirY = _pad.GetDir().y;
			}
			else if (_prevDirY == 0)
			{
				if (_pad.GetDir().y != 0)
				{
					_prevDirY = _pad.GetDir().y;
				}
			}

			if (_omikuji != null)
			{
				if (_reverseCnt < cSHAKE_CHECK)
				{
					omikujiCalc(false);
				}
				else
				{
					// Once enough reversals are counted, the pad is cleared and the omikuji stops
					// following the drag.
					_pad.Clear();
				}
			}
		}
		else
		{
			if (_omikuji != null)
			{
				//戻し中にyureが止まったら
				if (omikujiCalc(true))
				{
					// The count is checked only when omikujiCalc reports the object back at its
					// base position, and it is cleared at that point either way.
					if (_reverseCnt >= cSHAKE_CHECK)
					{
						ret = true;
					}
					_reverseCnt = 0;
					_shakeSound = false;
					StopSounds((int)eTrigger.shake);
				}
			}
			else
			{
				
				if (_reverseCnt >= cSHAKE_CHECK)
				{
					ret = true;
				}
				_reverseCnt = 0;
				_shakeSound = false;
				StopSounds((int)eTrigger.shake);
			}
		}
		// The shake trigger's animation starts at the first reversal of a drag; _shakeSound keeps
		// it from restarting until the count is reset.
		if (_reverseCnt == 1 && !_shakeSound)
		{
			_shakeSound = true;
			AnimPlay((int)eTrigger.shake);
		}



		//振りのチェック
		_gyro.rec[_gyro.recIndex].vec = Cgyro.GetAcceleration();

		// Scans the whole buffer starting from the slot just written. A sample with squared
		// magnitude above 0.25 (magnitude above 0.5), followed later in the scan by one below
		// 0.25, forces the count to cSHAKE_CHECK, so a phone shake is reported like a drag shake
		// on a later call through the release branch above.
		byte flg = 0;
		for (int i = 0; i < _gyro.rec.Length; i++)
		{
			int a = (i + _gyro.recIndex) % _gyro.rec.Length;
			if (flg == 0)
			{
				if (_gyro.rec[a].vec.sqrMagnitude > 0.25f)
				{
					flg = 1;
				}
			}
			else if (flg == 1)
			{
				if (_gyro.rec[a].vec.sqrMagnitude < 0.25f)
				{
					_reverseCnt = cSHAKE_CHECK;
					break;
				}
			}
		}

		// Advances the write slot and wraps after the last one; with 30 slots, index 29 goes back
		// to 0.
		_gyro.recIndex++;
		_gyro.recIndex %= _gyro.rec.Length;

		return ret;
	}

	/// <summary>
	/// 演出の処理
	/// </summary>
	void AnimCalc(int trig)
	{
		//開始していないトリガーは初期化のみで終了
		if (_startFrame[trig] == -1)
		{
			return;
		}
		// count is the number of frames since AnimPlay for this trigger; entries start when count
		// reaches startTime and stop when it reaches endTime. Example: for a trigger started at
		// frame 1000, an entry with startTime 30 and endTime 90 starts at frame 1030 and ends at
		// 1090. One pass handles object and Live2D entries, then sounds, then AE GUI draws.
		int count = Time.frameCount - _startFrame[trig];

		//オブジェクト。アニメーションのタイムチェック
		for (int i = 0; i < _animTable[trig].Count; i++)
		{
			if (_animTable[trig][i].trigger != trig)
			{
				continue;
			}
			//終了フレームが処理されていないとき
			if (!_animTable[trig][i].end)
			{
				//再生済みで
				if (_animTable[trig][i].play)
				{
					//再生終了フレームまで到達したら
					if (_animTable[trig][i].endTime <= count)
					{
						// On end, the object or Live2D model is left shown or hidden according to
						// endActive.
						CgachaAnimData temp = _animTable[trig][i];
						//終了状態にして、値を設定し直す
						temp.end = true;
						if (_animTable[trig][i].obj != null)
						{
							_animTable[trig][i].obj.SetActive(_animTable[trig][i].endActive);
						}
						else if(_animTable[trig][i].live2dIdx != -1)
						{
							_motionResMgr.SetModelActive(_animTable[trig][i].live2dIdx, _animTable[trig][i].endActive );
						}
	
						//イベントが全部終了していたらフラグを飛ばす
						if (GetAnimEnd(trig))
						{
							_startFrame[trig] = -1;
						}
						_animTable[trig][i] = temp;
					}
				}
				//再生開始してなくて
				if (!_animTable[trig][i].play)
				{
					//再生開始になると
					if (_animTable[trig][i].startTime <= count)
					{
						CgachaAnimData temp = _animTable[trig][i];
						int idx = i;
						//タイミングのリストがあったら変更
						temp.play = true;
						if (_animTable[trig][i].obj != null)
						{
							//角度の設定
							if (temp.rotZ != -1)
							{
								// A rotZ of -1 keeps the instance's current z angle.
								Vector3 angle = temp.obj.transform.localEulerAngles;
								angle.z = temp.rotZ;
								temp.obj.transform.localEulerAngles = angle;
							}

							//オブジェクトにコマンドが設定されている場合は編集処理を行う
							if (!string.IsNullOrEmpty(_animTable[trig][i].command))
							{
								//メッシュ編集コマンドだった場合は、テクスチャとUV情報を設定する
								if (cCmdList[(int)eCommand.tex_god] == _animTable[trig][i].command)
								{
									// tex_god puts the current reward's picture on the mesh; in
									// the triggers before the reward stage _rewCnt is 0, so the
									// first reward is shown. Gods use the base scale, cos keeps
									// the height but takes 0.65 of the width, and the other types
									// use half of each axis. Example: a base scale of (2, 2, 1)
									// gives (1, 1, 0.5) at half and (1.3, 2, 1) for cos. Only
									// item, gift and orb cut a UV window; the rest show the whole
									// texture.
									CgachaMesh mesh = _animTable[trig][i].obj.GetComponent<CgachaMesh>();
									if (mesh != null)
									{
										Sprite spr = null;
										Vector2 uvPos = Vector2.zero;
										Vector2 uvSize = Vector2.one;

										if (_getItemList[_rewCnt].type == CgachaRewardData.eRewType.god)
										{
											//生成したスプライトを入れる
											spr = CresourceManager.Instance.GetAsset(_getItemList[_rewCnt].fileId) as Sprite;
											//スケールをリセット
											temp.obj.transform.localScale = temp.baseScale;
											//UVを設定しない場合通常通り割り当て
										}
										else if(_getItemList[_rewCnt].type == CgachaRewardData.eRewType.item)
										{
											//スプライトを入れる
											spr = CresourceManager.Instance.GetAsset(_getItemList[_rewCnt].fileId) as Sprite;
											//スケールを半分
											temp.obj.transform.localScale = new Vector3(temp.baseScale.x / 2, temp.baseScale.y / 2, temp.baseScale.z / 2);

											//UVを設定
											SetItemUvData(out uvPos, out uvSize, spr.bounds.size, (int)_getItemList[_rewCnt].rewID);
										}
										else if(_getItemList[_rewCnt].type == CgachaRewardData.eRewType.money)
										{
											spr = CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.yen);
											temp.obj.transform.localScale = new Vector3(temp.baseScale.x / 2, temp.baseScale.y / 2, temp.baseScale.z / 2);

										}
										else if(_getItemList[_rewCnt].type == CgachaRewardData.eRewType.cos)
										{
											//生成したスプライトを入れる
											spr = CresourceManager.Instance.GetAsset(_getItemList[_rewCnt].fileId) as Sprite;
											//横幅を縮める
											temp.obj.transform.localScale = new Vector3(temp.baseScale.x * 0.65f, temp.baseScale.y, temp.baseScale.z);
										}
										else if(_getItemList[_rewCnt].type == CgachaRewardData.eRewType.gift)
										{
											//スプライトを入れる
											spr = CresourceManager.Instance.GetAsset(_getItemList[_rewCnt].fileId) as Sprite;
											//スケールを半分
											temp.obj.transform.localScale = new Vector3(temp.baseScale.x / 2, temp.baseScale.y / 2, temp.baseScale.z / 2);

											//UVを設定
											SetGiftUvData(out uvPos, out uvSize, spr.bounds.size, (int)_getItemList[_rewCnt].rewID);

										}
										else if(_getItemList[_rewCnt].type == CgachaRewardData.eRewType.orb)
                                        {
											//スプライトを入れる
											spr = CresourceManager.Instance.GetAsset(_getItemList[_rewCnt].fileId) as Sprite;
											//スケールを半分
											temp.obj.transform.localScale = new Vector3(temp.baseScale.x / 2, temp.baseScale.y / 2, temp.baseScale.z / 2);

											//UVを設定
											SetOrbUvData(out uvPos, out uvSize, spr.bounds.size, (int)_getItemList[_rewCnt].rewID);
                                        }
										else if(_getItemList[_rewCnt].type == CgachaRewardData.eRewType.other)
                                        {
											//その他は常に固定なのでcreate時に読み込んだものを表示する
											spr = _getItemList[_rewCnt].localSpr;
											//スケールを半分
											temp.obj.transform.localScale = new Vector3(temp.baseScale.x / 2, temp.baseScale.y / 2, temp.baseScale.z / 2);
										}

										//UV替え
										mesh.SetUV(uvPos, uvSize);
										//スプライト替え
										mesh.SetTextureAll(spr.texture);

									}
									else
									{
										Debug.LogWarning("コマンドが設定されていますが" + _animTable[trig][i].obj.name + "のコンポーネントにCgachaMeshが存在しません");
									}
								}
								//レア演出の時は
								if (cCmdList[(int)eCommand.rare_active] == _animTable[trig][i].command)
								{
									// rare_active passes the current reward's rarity to the
									// object's CgachaRareActive.
									CgachaRareActive rareActive = _animTable[trig][i].obj.GetComponent<CgachaRareActive>();
									if (rareActive != null)
									{
										rareActive.SetRare(_getItemList[_rewCnt].rare);
									}
									else
									{
										Debug.LogWarning("コマンドが設定されていますが" + _animTable[trig][i].obj.name + "のコンポーネントにCgachaRareActiveが存在しません");
									}
								}
							}
							//アニメーションがアタッチされていない場合は一旦Active解除
							if (_animTable[trig][i].anim == null)
							{
								// Without a Canimator, an object that is already active is
								// switched off and on again, so Unity runs its disable and enable
								// just as on a fresh start.
								_animTable[trig][i].obj.SetActive(false);
							}
							//アニメーション付けてもいいし小道具でもいいし、透明で演出作るのでも良い
							_animTable[trig][i].obj.SetActive(true);

						}
						else if (_animTable[trig][i].live2dIdx != -1)
						{
							//モデルを表示する
							_motionResMgr.SetModelActive(_animTable[trig][i].live2dIdx, true);
							//Live2D
							_motionResMgr.SetPosition(_animTable[trig][i].live2dIdx, _animTable[trig][i].offset);
							_motionResMgr.SetScale(_animTable[trig][i].live2dIdx, _animTable[trig][i].scale);
							_motionResMgr.PlayMotion(_animTable[trig][i].live2dIdx, 0, _resData.motionList[_animTable[trig][i].motionIdx], _animTable[trig][i].loop);

						}

						//アニメーションがアタッチされている場合は再生
						if (_animTable[trig][i].anim != null)
						{
							_animTable[trig][i].anim.Play3(_animTable[trig][i].animName);
						}
						_animTable[trig][idx] = temp;
					}
				}

			}

		}

		//サウンド（報酬以外）
		if (trig != (int)eTrigger.god)
		{
			// Non-reward triggers take their sounds from _soundTable, and the reward stage takes
			// them from the current reward's list; in both, an endTime of 0 means timing never
			// stops the sound.
			for (int i = 0; i < _soundTable.Count; i++)
			{
				//現在のトリガー
				if (_soundTable[i].trigger == trig)
				{
					if (_soundTable[i].end)
					{
						continue;
					}
					//再生が終わったら
					if (_soundTable[i].play)
					{
						//なぜが切ると強制的に0になる
						if (_soundTable[i].endTime != 0 && _soundTable[i].endTime <= count)
						{
							CgachaSoundData temp = _soundTable[i];
							CsoundManagerCri.Instance.Stop(temp.playID, 0.0f);
							//終了にして
							temp.end = true;
							temp.playID = -1;
							//値のセット
							_soundTable[i] = temp;
						}
					}
					//再生を行っていない場合
					else if (_soundTable[i].startTime <= count)
					{
						//再生開始
						CgachaSoundData temp = _soundTable[i];
						// The play ID is kept so the sound can be stopped later by timing,
						// StopSounds or UnloadFile.
						temp.playID = CsoundManagerCri.Instance.Play(_resData.Sound.res[_soundTable[i].soundIdx], _soundTable[i].loop, 0.0f, _soundTable[i].layer, 0, 5);
						temp.play = true;
						_soundTable[i] = temp;
					}
				}

			}
		}
		//サウンド（報酬）
		else
		{
			for (int i = 0; i < _soundRewTable[_rewCnt].Count; i++)
			{
				//現在のトリガー
				if (_soundRewTable[_rewCnt][i].trigger == trig)
				{
					if (_soundRewTable[_rewCnt][i].end)
					{
						continue;
					}
					//再生が終わったら
					if (_soundRewTable[_rewCnt][i].play)
					{
						//なぜが切ると強制的に0になる
						if (_soundRewTable[_rewCnt][i].endTime != 0 && _soundRewTable[_rewCnt][i].endTime <= count)
						{
							CgachaSoundData temp = _soundRewTable[_rewCnt][i];
							CsoundManagerCri.Instance.Stop(temp.playID, 0.0f);
							//終了にして
							temp.end = true;
							temp.playID = -1;
							//値のセット
							_soundRewTable[_rewCnt][i] = temp;
						}
					}
					//再生を行っていない場合
					else if (_soundRewTable[_rewCnt][i].startTime <= count)
					{
						//再生開始
						CgachaSoundData temp = _soundRewTable[_rewCnt][i];
						temp.playID = CsoundManagerCri.Instance.Play(_resData.Sound.res[_soundRewTable[_rewCnt][i].soundIdx], _soundRewTable[_rewCnt][i].loop, 0.0f, _soundRewTable[_rewCnt][i].layer, 0, 5);
						temp.play = true;
						_soundRewTable[_rewCnt][i] = temp;
					}
				}

			}
		}


		//AEアニメ
		for (int i = 0; i < _aeAnimTable[trig].Count; i++)
		{
			if (_aeAnimTable[trig][i].trigger != trig)
			{
				continue;
			}

			//終了フレームが処理されていないとき
			if (!_aeAnimTable[trig][i].end)
			{
				//再生済みで
				if (_aeAnimTable[trig][i].play)
				{
					//再生終了フレームまで到達したら
					if (_aeAnimTable[trig][i].endTime <= count)
					{
						CgachaAnimAeData temp = _aeAnimTable[trig][i];
						//終了状態にして、値を設定し直す
						temp.end = true;
						// An ending AE entry hides its GUI unless endActive is set.
						if (!_aeAnimTable[trig][i].endActive)
						{
							_stateMgr[0].SetDraw(_aeAnimTable[trig][i].playIdx, false, 0.0f, false);
						}
						
						_aeAnimTable[trig][i] = temp;
					}
				}
				//再生開始してなくて
				if (!_aeAnimTable[trig][i].play)
				{
					//再生開始になると
					if (_aeAnimTable[trig][i].startTime <= count)
					{
						CgachaAnimAeData temp = _aeAnimTable[trig][i];
						//タイミングのリストがあったら変更
						temp.play = true;

						//セリフの設定
						if((int)_aeAnimTable[trig][i].playIdx == 1 && _getItemList[_rewCnt].type != CgachaRewardData.eRewType.god)
                        {
							// playIdx 1 is the GUI index that Setting uses for eGui.name; for a
							// reward that is not a god, this draw is marked played and ended
							// without being shown.
							temp.play = true;
							temp.end = true;
							_aeAnimTable[trig][i] = temp;
							continue;
                        }
						//AEデータの場合
						if (_aeAnimTable[trig][i].playIdx != -1)
						{
							// A playIdx of -1 marks an AE entry with no GUI to draw, but it still
							// counts as played.
							_stateMgr[0].SetDraw(_aeAnimTable[trig][i].playIdx, true, 0.0f, false);
						}
						_aeAnimTable[trig][i] = temp;
					}
				}
			}
		}


	}

	/// <summary>
	/// アニメーションが全て終了しているか
	/// </summary>
	bool GetAnimEnd(int trig)
	{
		// True when every object and Live2D entry of the trigger has ended; sounds and AE draws
		// are not checked. A trigger with no such entries counts as ended at once, so a reward
		// whose entries were all dropped finishes immediately.
		int i;
		bool isEnded = true;
		//オブジェクト。アニメーションのタイムチェック
		for (i = 0; i < _animTable[trig].Count; i++)
		{
			if (_animTable[trig][i].trigger != trig)
			{
				continue;
			}
			//終了フレームが処理されていないとき
			if (!_animTable[trig][i].end)
			{
				isEnded = false;
				break;
			}
		}
		return isEnded;
	}

	/// <summary>
	/// 現在再生中か判定する
	/// </summary>
	bool IsPlaying(int trig)
	{
		return !(_startFrame[trig] == -1);
	}

	/// <summary>
	/// 再生させる
	/// </summary>
	void AnimPlay(int trig)
	{
		// Only records the start frame. Entries keep their play and end flags, so replaying a
		// trigger without EndReset starts nothing that has already run.
		_startFrame[trig] = Time.frameCount;
	}

	/// <summary>
	/// アニメーションのリセット
	/// </summary>
	void EndReset(int trig)
	{
		// Returns a trigger to its unplayed state: objects and AE GUIs are hidden, play and end
		// flags are cleared and the start frame is set to -1, so the next AnimPlay runs the whole
		// timeline again. Live2D models and sounds are not changed here.
		for (int i = 0; i < _animTable[trig].Count; i++)
		{
			if (_animTable[trig][i].trigger != trig)
			{
				continue;
			}

			if (_animTable[trig][i].obj != null)
			{
				_animTable[trig][i].obj.SetActive(false);
			}
			CgachaAnimData temp = _animTable[trig][i];
			temp.end = false;
			temp.play = false;
			_animTable[trig][i] = temp;
		}
		for (int i = 0; i < _aeAnimTable[trig].Count; i++)
		{
			if (_aeAnimTable[trig][i].trigger != trig)
			{
				continue;
			}

			_stateMgr[0].SetDraw(_aeAnimTable[trig][i].playIdx, false, 0.0f, false);
			CgachaAnimAeData temp = _aeAnimTable[trig][i];
			temp.end = false;
			temp.play = false;
			_aeAnimTable[trig][i] = temp;
		}


		_startFrame[trig] = -1;
	}

	/// <summary>
	/// Stops the trigger's started sounds and marks them ended; AnimCalc then skips them.
	/// </summary>
	void StopSounds(int trig)
	{
		for (int i = 0; i < _soundTable.Count; i++)
		{
			//現在のトリガー
			if (_soundTable[i].trigger == trig)
			{
				//再生中なら
				if (_soundTable[i].play)
				{
					CgachaSoundData temp = _soundTable[i];
					CsoundManagerCri.Instance.Stop(temp.playID, 0.0f);
					//終了にして
					temp.end = true;
					temp.playID = -1;
					//値のセット
					_soundTable[i] = temp;

				}
			}

		}
	}


	/// <summary>
	/// スキップ
	/// </summary>
	void Skip(int trig)
	{
	}

	/// <summary>
	/// コマンドの値を取得
	/// </summary>
	int GetCmdVal(int cmdId, string cmd)
	{
		// Finds the command name for cmdId in cmd, removes it and parses the rest as an int.
		// Example: "god_type3" with eCommand.moveType gives 3. Returns -1 when cmd is empty or
		// lacks the name; int.Parse throws when the rest is not an integer.
		int value = -1;

		//string型のコマンドが有るか、かつ、指定のコマンドが含まれているかを確認
		if (!string.IsNullOrEmpty(cmd) && cmd.Contains(cCmdList[cmdId]))
		{
			//コマンドを消して、値のみにしてから、出し直し
			string retStr = cmd.Replace(cCmdList[cmdId], string.Empty);
			value = int.Parse(retStr);
		}

		return value;
	}

	public static void SetAnimResourceId(long resourcesID)
	{
		// The ID is static, so it must be set before this flow's LoadFile; LoadFile, Setting and
		// UnloadFile all read it, and it stays set for later instances.
		_resourcesID = resourcesID;
	}



	/// <summary>
	/// ほんとに手抜きカウント
	/// </summary>
	enum eTrigger
	{
		/// <summary>
		/// These values index _animTable, _aeAnimTable and _startFrame and are compared with each
		/// entry's trigger, so they must match the numbers in the resource data; num sizes the
		/// per-trigger arrays.
		/// </summary>
		in_frame = 0,
		end_frame = 1,
		main_frame = 2,

		flic = 3,               //フリック
		touch = 4,              //シンプルタッチ
		god = 5,                //報酬
		shake = 6,              //振り


		num = 7,
	}

    /// <summary>
    /// Indexed by eCommand, so both must keep the same order; for example, eCommand.moveType (7)
    /// reads "god_type". Commands are matched against an entry's cmd by exact equality, except in
    /// GetCmdVal, which looks for the name inside the string.
    /// </summary>
    static readonly string[] cCmdList = {
		"cmd_iwa",		//select時に固定
		"tex_god",		//報酬用に作成したテクスチャを割り当て
		"rare_active",	//演出中で最大レアのみ表示
		"orver_limit",	//上限超えているオーバーラベルを表示	
		"new_get",		//初報酬のニューを表示
		"omikuji",		//揺らす前にだす対象をofにして置いて何かをする
        "crystal",		//結晶を付ける
		"god_type",     //可変Soundの場合eGodMove
    };

	enum eCommand
	{
		iwa = 0,
		tex_god = 1,
		rare_active = 2,
		orver_limit = 3,
		new_get = 4,
		omikuji = 5,
		crystal = 6,
		moveType = 7,
	}

	enum eBtnAct
	{
		/// <summary>
		/// Compared as ints with GetBtnAction's result, where non shares -1 with "no action".
		/// </summary>
		non = -1,
		fix = 0,
		flick = 1,
		shake = 2,
	}

    /// <summary>
    /// Live2D用の構造体
    /// </summary>
    struct sLive2dDara
    {
        public int charaId;
        public int costumeId;
    }


	struct sGyro
    {
        /// <summary>
        /// rec is the sample ring, and recIndex is the next slot to write.
        /// </summary>
        public sGyroRec[] rec;
        public int recIndex;
    }

    public struct sGyroRec
    {
        public Vector3 vec;
    }

	/// <summary>
	/// おみくじの挙動
	/// </summary>
	bool omikujiCalc(bool flg)
	{
		// With flg false, the object follows the drag at half the finger's movement in x and y;
		// the first frame of a drag only records the touch position. With flg true, it moves back
		// toward _omikujiBasePos at up to 500 units per second and returns true once it is exactly
		// there. Example: at 60 frames per second a step covers about 8.3 units.
		bool ret = false;
		float speed;

		//ドラッグ中
		if (!flg)
		{
			//移動速度を保存
			speed = 10000;

			if (_touchPos == Vector3.zero)
			{
				_touchPos = _pad.GetTouchPosition();
			}
			// z is zeroed so that dragging never changes the object's depth.
			Vector3 dity = _pad.GetTouchPosition() - _touchPos;
			_touchPos = _pad.GetTouchPosition();
			dity.z = 0;

			_omikuji.transform.position += dity / 2;
		}
		else
		{
			_touchPos = Vector3.zero;
			//移動速度を保存
			speed = 500;
			Vector3 pos = Vector3.MoveTowards(_omikuji.transform.position, _omikujiBasePos, Time.deltaTime * speed);
			pos.z = _omikujiBasePos.z;
			_omikuji.transform.position = pos;

			//1で戻りきった判定
			if (_omikuji.transform.position == _omikujiBasePos)
			{
				ret = true;
			}
		}

		return ret;
	}

	/// <summary>
	/// 報酬配列を作る
	/// </summary>
	void CreateRewList()
	{
		// Converts each appear entry of the server's gacha response into a reward, keeping its
		// order, which is the reveal order. _maxRare ends as the highest rarity, and _moveType is
		// set only when a god raises _maxRare. Example: rarities 3 (god A), 5 (item), 5 (god B)
		// set _moveType from A and keep it, because B does not raise the maximum.
		_getItemList = new List<CgachaRewardData>();
		_moveType = -1;

		_maxRare = 0;
		int rare = 0;
		for (int i = 0; i < Cserver.gachaResponse.gachaAppearData.Count; i++)
		{
			CgachaRewardData temp = new CgachaRewardData();
			temp.Convert(Cserver.gachaResponse.gachaAppearData[i]);
			_getItemList.Add(temp);

			//最高レアループ
			rare = _getItemList[i].rare;
			if (_maxRare < rare)
			{
				_maxRare = rare;
				//変身タイプ
				if (temp.type == CgachaRewardData.eRewType.god)
				{
					GodMasterData godMaster = Cserver.GetMasterGod(Cserver.gachaResponse.gachaAppearData[i].rewardData.godId);
					_moveType = godMaster.moveType;
				}
			}
		}
	}

	/// <summary>
	/// タイムテーブルの設定（主にタッチやフリック以外の演出を遅らせて出すときに使用）
	/// </summary>
	void SetTimeTable(int trig, int frame)
	{
		// Starts at once every entry of the trigger whose startTime equals frame exactly, outside
		// AnimCalc's frame count, and marks it played so that AnimCalc skips it later. Sounds come
		// only from _soundTable, so this serves non-reward triggers.
		for (int i = 0; i < _animTable[trig].Count; i++)
		{
			if (_animTable[trig][i].trigger != trig)
			{
				continue;
			}

			if (_animTable[trig][i].startTime == frame)
			{
				if (_animTable[trig][i].obj != null)
				{
					if (_animTable[trig][i].anim == null)
					{
						_animTable[trig][i].obj.SetActive(false);
					}
					// Same off-then-on as in AnimCalc for objects without an animator.
					_animTable[trig][i].obj.SetActive(true);
				}
				//キャラクターチェンジ
				else if(_animTable[trig][i].live2dIdx != -1)
				{
					//Live2D
					_motionResMgr.SetPosition(_animTable[trig][i].live2dIdx, _animTable[trig][i].offset);
					_motionResMgr.SetScale(_animTable[trig][i].live2dIdx, _animTable[trig][i].scale);
					//モーションのフラッグがついているようならif文で囲う
					if(_animTable[trig][i].motionIdx != -1)
					{
						_motionResMgr.PlayMotion(_animTable[trig][i].live2dIdx, 0, _resData.motionList[_animTable[trig][i].motionIdx], _animTable[trig][i].loop);
					}
					_motionResMgr.SetModelActive(_animTable[trig][i].live2dIdx, true);
				}
				if (_animTable[trig][i].anim != null)
				{
					_animTable[trig][i].anim.Play3(_animTable[trig][i].animName);
				}
				CgachaAnimData temp = _animTable[trig][i];
				temp.play = true;
				_animTable[trig][i] = temp;
			}
		}

		for (int i = 0; i < _soundTable.Count; i++)
		{
			if (_soundTable[i].trigger != trig)
			{
				continue;
			}
			if (_soundTable[i].startTime == frame)
			{

				//再生開始
				CgachaSoundData temp = _soundTable[i];

				temp.playID = CsoundManagerCri.Instance.Play(_resData.Sound.res[_soundTable[i].soundIdx], _soundTable[i].loop, 0.0f, _soundTable[i].layer, 0, 5);
				temp.play = true;
				_soundTable[i] = temp;
			}
		}

		//AEアニメ
		for (int i = 0; i < _aeAnimTable[trig].Count; i++)
		{
			if (_aeAnimTable[trig][i].trigger != trig)
			{
				continue;
			}

			if (_aeAnimTable[trig][i].startTime == frame)
			{
				//AEデータの場合
				if (_aeAnimTable[trig][i].playIdx != -1)
				{
					_stateMgr[0].SetDraw(_aeAnimTable[trig][i].playIdx, true, 0.0f, false);
				}
				CgachaAnimAeData temp = _aeAnimTable[trig][i];
				temp.play = true;
				_aeAnimTable[trig][i] = temp;
			}
		}

	}

	/// UV of an icon cut from a sheet, as CmenuUtility.SettingTexOffset* lay it on an 84 (item type
	/// 19010: 92) mesh: the master's texOffs and mesh/sprite tiling; a sprite under two meshes wide is
	/// shown whole.
	private static void SetUvData(out Vector2 uvPos, out Vector2 uvSize, Vector3 sprSize, bool found, float offsX, float offsY, float meshSize)
	{
		// Example: a sprite 840 wide and 420 high on an 84 mesh passes the test (840 >= 168), so
		// uvSize becomes (0.1, 0.2) and uvPos takes the master's offsets. A sprite 150 wide keeps
		// (0, 0) and (1, 1) and is shown whole.
		uvPos = Vector2.zero;
		uvSize = Vector2.one;
		if (found && sprSize.x >= meshSize * 2.0f)
		{
			uvPos = new Vector2(offsX, offsY);
			uvSize = new Vector2(meshSize / sprSize.x, meshSize / sprSize.y);
		}
	}

	private void SetItemUvData(out Vector2 uvPos, out Vector2 uvSize, Vector3 sprSize, int id)
	{
		ItemMasterData m = Cserver.GetMasterItem(id);
		// A missing item master makes found false, so the whole sprite is used.
		SetUvData(out uvPos, out uvSize, sprSize, m != null, m != null ? m.texOffsX : 0f, m != null ? m.texOffsY : 0f, (m != null && m.type == 19010) ? 92f : 84f);
	}

	private void SetGiftUvData(out Vector2 uvPos, out Vector2 uvSize, Vector3 sprSize, int id)
	{
		// Gift and orb icons follow the same rule on the 84 mesh, each using its own master's
		// offsets.
		GiftMasterData m = Cserver.GetMasterGift(id);
		SetUvData(out uvPos, out uvSize, sprSize, m != null, m != null ? m.texOffsX : 0f, m != null ? m.texOffsY : 0f, 84f);
	}

	private void SetOrbUvData(out Vector2 uvPos, out Vector2 uvSize, Vector3 sprSize, int id)
	{
		OrbMasterData m = Cserver.GetMasterOrb(id);
		SetUvData(out uvPos, out uvSize, sprSize, m != null, m != null ? m.texOffsX : 0f, m != null ? m.texOffsY : 0f, 84f);
	}
}
