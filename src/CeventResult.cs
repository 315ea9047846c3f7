/*
 * Shows the result after an event scenario: the character's experience gauge fills, a trust effect
 * flies from the character to the heart gauge, and a push leads to the next flow. RequestServer
 * sends the scenario read with the choices ordered by orderNo. LoadFile compares the character
 * with the values stored before the scenario; when nothing changed it sets _notFadein, so Setting
 * goes straight to end and UnloadFile skips releasing. Run steps through wait, main and end, using
 * _wait as a sub-step counter, while RunEffect advances the trust effect each frame.
 */
using UnityEngine;
using elrinex.entity;
using System.Collections.Generic;

public class CeventResult : CflowBase {

	private enum eState
	{
		non	=	-1,
		wait,
		main,
		end,
	}

	private enum eEffState
	{
		non =	-1,
		born,
		gauge,
		end,
	}
	private enum eGui
	{
		result	= 0,
		num,
	}
	private enum eDlgID
	{
		reward	= 0,
	}

	private enum eInput
	{
		main	= 0,
		scroll,
	}
	
	// ステートタイプ.
	private enum eStateType
	{
		main	= 0,
	}
	private eEffState _effState;
	// ステートマシーン
	private eState		_state;
	
	/// <summary>
	/// Sub-step counter, reset to 0 by SetState: in main, 0 is the gauge, 1 starts the trust
	/// effect, 2 waits for it and 3 waits for a push; in end it guards the one-time steps.
	/// </summary>
	private byte		_wait;			// ウェイト
	private float		_time;			// 時間
	private bool		_pause;			// ポーズフラグ
	//入力
	[SerializeField]
	prironor.ui.CmtUIEventSystem[] _inputTable;		// 入力テーブル.
	//スクロールバー
	[SerializeField]
	CbuttonCtrl		_btnctrl;					// 次へのボタン

	// チェンジシーン ：会話シーンへ
	private eFlowList _nextFlow;
	//情報
	private long _charaID;
	private uint _exp;
	private int _viewLv;		//見た目用のレベル
	private int _nextExp;		//Nextまで
	private int _prevCnt;		//ひとつ前のキャラ経験数
	private CcharaParam _chara;	//キャラ情報
	//Max数
	private int _charaMaxLv;
	private uint _charaMaxLvExp;

	private bool _push;

	// GUI参照用
	private CguiEverAll _guiAll;
	private int		_chara_resID;

	private int	_chara_frm_resID;

	private int _element_resID;

	private	int _bg_resID;

	/// <summary>
	/// Trust gained during the scenario; 0 skips the heart effect after the gauge.
	/// </summary>
	private int _getTrust;

	/// <summary>
	/// False only when the character was already at maximum level, in which case no gauge animation
	/// plays.
	/// </summary>
	private bool _gaugeAnimFlag;
	private CguiCrMnHeart _heartGui;

	// 何も見れないときのフラグ
	private bool _notFadein;

	private void SetState( eState state ){
		_state = state;
		_wait = 0;
		_time = 0.0f;
	}

	/// <summary>
	/// Reads the next flow, then resets the stored value to event_select, so a later result that
	/// sets nothing returns to event selection.
	/// </summary>
	private void Setting(){

		// 次のフロー設定
		_nextFlow = (eFlowList)CscenarioStatus.eventResultNext;
		// リセット
		CscenarioStatus.eventResultNext = (int)eFlowList.event_select;

		// When LoadFile found no change, no GUI, background or fade is set up and the flow ends at
		// once.
		if(_notFadein)
		{
			SetState( eState.end );
			return;
		}
		//入力
		_stateMgr[0].SetGuiInput( (int)eInput.main, _inputTable[(int)eInput.main] );		// メイン
		_btnctrl.SetEventSystem( _inputTable[(int)eInput.main] );			// ボタン
		// スクロール.
		SetScrollInput( _inputTable[(int)eInput.scroll] );

		// GUI参照.
		_guiAll = _stateMgr[0].GetGui( (int)eGui.result) as CguiEverAll;
		_heartGui = _guiAll.GetTrustClass();
		_stateMgr[0].SetState( (int)eStateType.main, false );

		//経験値画面の初期化
		InitExpGui();

		//キャラ初期化
		SetInitCharaData();

		//背景
		GameObject obj=null;

		// Instantiates the background asset LoadFile loaded into _bg_resID; if the cast gives
		// null, no background is set.
		obj = Instantiate( CresourceManager.Instance.GetAsset( _bg_resID ) ) as GameObject;
		if( obj != null )
		{
			CguiAe guiAE = obj.GetComponent<CguiAe>();
			_flowMgr.SetBgObject( guiAE );
		}

		//イベントシナリオ ロード
		if( CscenarioStatus.prevState == 0 && CscenarioStatus.state != 0 )
		{
			
			// Progress is reported only for a change from state 0 to a nonzero state, and only
			// when the selected scenario matches the character's scenario looked up with argument
			// 1.
			long scenarioDetailDataId = Cserver.GetScenarioDataId(_chara.charaID, 1);
			//調教の場合はもう一度見てきてから再生かたくなっているので、チェック処理を入れておきます
			if(CscenarioStatus.selectSceDataID == scenarioDetailDataId)
			{
				CadjustManager.Instance.SetProgress("Side_Story");
			}
		}

		// フェードイン.
		FadeIn( 0.25f );

		SetState( eState.wait );
	}

	private bool GetPush()
	{
		
		bool getPush = false;
		
		// A push counts only on a frame where the next button changes to the fix state.
		if( _btnctrl.ChangeButtonState( eButtonState.fix ) ) {
			getPush = true;
		}
		return getPush;
	}

	// 経験値Gui初期化
	private void InitExpGui()
	{
		// Spreads the gained experience over levels from the previous level; expList collects each
		// passed level's nextExp for the GUI.
		List<uint> expList = new List<uint>();
		int nowLv = CscenarioStatus.prevCharaLv ;		//受け取りから
		bool maxFlg = false;
		int viewLv = 0;			//取得経験値で何レベルアガルか
		int priLv = (int)CscenarioStatus.prevCharaExp;
		int getLv = 0;
		int addLv = 0;			//プラスで加算していくレベル

		float curGauge = 0.0f;
		float maxGauge = 1.0f;
		// 必要チャラ情報
		_chara = CcharaBox.Instance.GetParam(CscenarioStatus.selectUserCharaID);
		StudentMasterData cmd = Cserver.GetMasterChara( _chara.charaID );

		#region 獲得経験値
		ScenarioDetailMasterData ceData = Cserver.GetMasterScenarioDetail( CscenarioStatus.selectSceDataID );

		// Same state gives nothing, 0 to 2 or 2 to 1 gives half the scenario's exp (integer
		// division, so 15 gives 7), any other change the full amount, and each reward's positive
		// studentExp is added.
		if( CscenarioStatus.prevState == CscenarioStatus.state ){
		// 基本的には行く敵属性が同じならば
			getLv = 0;
		} else if( ( CscenarioStatus.prevState == 0 && CscenarioStatus.state == 2 )
			|| ( CscenarioStatus.prevState == 2 && CscenarioStatus.state == 1 ) ){
			getLv = ceData.exp / 2;
		} else {
			getLv = ceData.exp;
		}
		// 報酬経験値
		foreach( RewardData x in Cserver.scenarioResponse.reward){
			if( x.studentExp > 0 ){
				getLv += (int)x.studentExp;
			}
		}
		#endregion
		#region 経験値ゲージ初期化
		//取得経験値 プラス 今の経験値
		addLv = priLv + getLv;
		// 表示レベルを上げるために
		StudentLevelMasterData smd;
		// Each pass consumes one level's nextExp until the rest fits, and nextExp 0 marks the
		// maximum level; with previous exp 30, gain 90 and levels needing 100 then 150, 120 minus
		// 100 leaves 20, viewLv becomes 1 and curGauge is 20/150, about 0.13.
		for( ; ; ) {
			smd = Cserver.GetMasterStudentLevelLevel(
				nowLv + viewLv,
				cmd.levelGroupId);
			if( smd.nextExp == 0 )
			{
				maxFlg = true;
				break;
			}
			if( smd != null ) {
				// nextExpを作る
				expList.Add( (uint)smd.nextExp );
				if( addLv - smd.nextExp < 0 ) {
					curGauge = (float)addLv / (float)smd.nextExp; 
					break;
				} else {
					addLv -= smd.nextExp;
					viewLv ++;
				}
			} else {
				break;
			}
		}

		float gauge;
		float gaugeAnimStart;
		if(maxFlg && viewLv == 0)
		{
			gauge = 1.0f;
			gaugeAnimStart = 0.0f;
			maxGauge = 0.0f;
			_gaugeAnimFlag = false;
		}
		else
		{
			// gauge is the starting fill of the first level and gaugeAnimStart the distance to
			// travel in level units; in the example, 30/100 gives 0.3 and 1 + 0.13 - 0.3 gives
			// about 0.83.
			gauge = priLv / (float)expList[0];
			gaugeAnimStart  = viewLv + curGauge - gauge;
			_gaugeAnimFlag = true;
		}
		#endregion

		_guiAll.SetExpData( nowLv, (uint)getLv, (uint)priLv, expList.ToArray() );
		_guiAll.SetExpGage( gauge, gaugeAnimStart, maxGauge, maxFlg );

	}

	//キャラ初期化 
	private void SetInitCharaData()
	{
		// 必要チャラ情報
		_chara = CcharaBox.Instance.GetParam(CscenarioStatus.selectUserCharaID);
		//名前
		_guiAll.SetCharaName( _chara.name );
		//レベル
		_guiAll.SetCharaLevel( CscenarioStatus.prevCharaLv );

		_heartGui.SetTrust(CscenarioStatus.prevCharaTrust);
		// The heart starts at the old trust and the effect later animates the difference.
		_getTrust = _chara.trust - CscenarioStatus.prevCharaTrust;
		//画像
		SetCharaSprite();
	}

	// キャラ画像設定
	private void SetCharaSprite()
	{
		Sprite cardSprite  = CresourceManager.Instance.GetAsset( _chara_resID ) as Sprite;
		// これ共通でOK
		Sprite frameSprite = CresourceManager.Instance.GetAsset( _chara_frm_resID ) as Sprite;
		// The element slot is left empty; the card and frame sprites come from the IDs loaded in
		// LoadFile.
		_guiAll.SetCharaTex( cardSprite, null, frameSprite);	//属性なし
    }

	/// <summary>
	/// イベントシナリオ結果に必要な情報セットしてゆく。
	/// </summary>
	/// <param name="sceState">Sce state.</param>
	/// <param name="selectNo">Select no.</param>
	public static void SetSceSelectData( int sceState, int[] selectNo )
	{
		// InitExpGui, Setting and RequestServer later read these values from CscenarioStatus.
		CscenarioStatus.selectNo = selectNo;
		CscenarioStatus.state = sceState;

	}
	// ----------------------------
	// 継承して使うメソッド
	// 

	// 初期化.
	protected override void Init()
	{
		// フロー管理クラスに登録.
		_flowMgr.AttachFlow( eFlowList.event_result, this );
		// 内部ステート.
		_state = eState.non;
		// 時間.
		_time = 0.0f;
		_wait = 0;
		// ポーズ.
		_pause = false;
	}
	// 破棄.
	protected override void Term(){
		// フロー管理クラスから削除.
		_flowMgr.DetachFlow( eFlowList.event_result, false );
	}
	// データサーバへ.
	protected override void RequestServer(){

		// ファイルロードのために情報を取得する
		ScenarioDetailData scd = CbaseParam<ScenarioDetailData>.GetParam(CscenarioStatus.selectSceDataID);

		// Stays null when the scenario has no choices, and selectNo is then cleared as well.
		long[] selectData = null;

		if( scd.selectData != null && scd.selectData.Count > 0 ) {

			List<ScenarioSelectMasterData> sort = new List<ScenarioSelectMasterData>();

			for ( int i = 0; i < scd.selectData.Count; i++ ) {
				// MasterDataをためる
				sort.Add( Cserver.GetMasterScenarioSelect( scd.selectData[i].scenarioSelectId ) );
			}
			
			// 選択肢の番号を昇順に並び変える
			sort.Sort( ( elrinex.entity.ScenarioSelectMasterData a, elrinex.entity.ScenarioSelectMasterData b ) => a.orderNo - b.orderNo );

			// selectDataの数はシナリオの選択肢の数;
			selectData = new long[scd.selectData.Count];
			// Each sorted master ID is looked up in the scenario's selectData to take that entry's
			// ID, so entries A with order 2 and B with order 1 give B's ID, then A's.
			int findIdx = 0;
			for( int i = 0; i < selectData.Length; i++ ) {
				// 現在miseDataには選択肢の順序番号がはいってないので、
				// selectDataIdにとある定義方法により代入して、CscenarioStatus.selectNoを裏切らないようにする
				//　→　selectDataIdは選択肢のサーバーで管理する番号
				//　－＞CscenarioSelectDetailDataのidに対応
				findIdx = scd.selectData.FindIndex( ( elrinex.entity.ScenarioSelectData x ) => x.scenarioSelectId == sort[i].id );
				selectData[i] = scd.selectData[findIdx].id;
			}
		} else {
			CscenarioStatus.selectNo = null;
		}

		Cserver.RequestScenarioRead( scd.id,
									 CscenarioStatus.state, 
									 selectData, 
									 CscenarioStatus.selectNo );
	}
	// ファイルロード.
	protected override void LoadFile()
	{
		//キャラ情報
		_chara = CcharaBox.Instance.GetParam(CscenarioStatus.selectUserCharaID);

		//経験値、親密度増えてない場合は飛ばす
		if(_chara == null || 
			(_chara.exp == CscenarioStatus.prevCharaExp &&
			 _chara.lv == CscenarioStatus.prevCharaLv &&
			 _chara.trust == CscenarioStatus.prevCharaTrust))
		{
			// Set when the character is missing or its exp, level and trust all match the stored
			// values; nothing is loaded, and Setting and UnloadFile check the same flag.
			_notFadein = true;
			return;
		}

		//詳細　この時点で取得できるはずよ
		_chara_resID = _chara.res_training;
		CresourceManager.Instance.Load( _chara_resID, true, true );

		//フレーム
		_chara_frm_resID = _chara.res_frame;
		CresourceManager.Instance.Load( _chara_frm_resID, true, true );

		//背景
		BgMasterData d = Cserver.GetMasterBg(_flowMgr.GetDispBgMasterID( (int)CflowManager.eBgType.charaStory, _chara.charaID ));
		// Only the first resource ID of the character-story background is loaded.
		_bg_resID = (int)d.resourceId[0];
		CresourceManager.Instance.Load( _bg_resID, true, true );

	}
	// ファイルアンロード.
	protected override void UnloadFile(){

		//経験値、親密度増えてない場合は飛ばす
		if(_notFadein)
		{
			return;
		}
		if( CresourceManager.Instance != null ) {
			CresourceManager.Instance.Unload( _chara_resID, true );
			CresourceManager.Instance.Unload( _chara_frm_resID, true );
			CresourceManager.Instance.Unload( _bg_resID, true );
		}

	}
	// 初回のみの１回実行.
	protected override void Begin(){
			// セットアップ
			Setting();

	}
	// ラン.
	protected override void Run(){
		// 時間取得
		float update = Ctime.GetUpdate();
		// ポーズ時はストップ
		if( _pause ) { update = 0.0f; }

		// ステート
		switch( _state ){
		// ウェイト
		case eState.wait:
			//初期化完了
			if( CfadeManager.Instance.IsFadeIn() ) {
				// After fade-in the gauge animation starts, or, without one, _wait 1 goes straight
				// to the trust effect.
				SetState( eState.main );
				if(_gaugeAnimFlag)
				{
					_guiAll.GaugeStart();
				}
				else
				{
					_wait = 1;
				}
			}
			break;
		case eState.main:
			//入力待機、時点演算
			//終了も演じる
			if(_wait == 0){
				if( GetPush() )
                {
					_guiAll.GaugeSkip();
				}
				// When the gauge ends, a trust change leads to step 1, otherwise to step 3; the
				// level label follows the gauge's rank every frame.
				if(_guiAll.GaugeIsEnd())
				{
					if(_getTrust != 0)
					{
						//ゲージが終わったら次へ
						_wait = 1;
					}
					else
					{
						_wait = 3;
					}
				}
				_guiAll.SetCharaLevel(_guiAll.GetRank());

			}
			else if(_wait == 1)
			{
				//キャラからハートへの演出を開始
				Vector3 charaPos = _guiAll.GetCharaPos();
				Vector3 heartPos = _heartGui.GetHeartPos();
				// RunEffect follows this effect through _effState from born onward.
				CtrustEffManager.Instance.Create(charaPos, heartPos, _getTrust);
				//経験値演出ステート
				SetEffectState(eEffState.born);

				_wait = 2;
			}
			else if(_wait == 2)
			{
				//ほんとに親密度演出終了
				if(_effState == eEffState.end)
				{
					// Step 2 ends when RunEffect reaches end or a push skips the heart animation.
					_wait = 3;
				}
				else if( GetPush() )
				{
					_heartGui.Skip();
					_wait = 3;
				}
			}
			else if(_wait == 3)
			{
				if( GetPush() )
				{
					// The final push ends the result and plays sound 97 on the SE voice channel.
					SetState( eState.end );
					CsoundManager sound = CsoundManagerCri.Instance;
					sound.Play( /* ok_thank you*/97, false, 0.0f, CsoundManager.eParam.SeVoice, 0, 5 );
				}
			}
			break;
		// 終了
		case eState.end:
			//繰り返さないように
			if(_wait == 0)
			{
				// 次へ.
				_wait = 1;
				// The first end frame disables every input table; _wait 1 and the 0.3-second check
				// delay EndProc, and _wait 2 keeps it from running twice.
				_time = 0.0f;
				// 入力する必要もないのでブロックする
				for( int i = 0; i < _inputTable.Length; i++ )
				{
					_inputTable[i].Enabled = false;
				}
			}
			//ちょっと時間をおいて
			if(_wait == 1 && _time > 0.3f)
			{
				EndProc( _nextFlow, 0.0f, 0.25f, true );
				_wait = 2;
				_time = 0.0f;
			}

			break;
		}

		RunEffect(update);
		// 時間加算
		_time += update;

	}

	protected override void LateRun(){
	}
	protected override void CalcGui(){
	}

	// フロー終盤処理.
	protected override void EndFlowProc()
	{
	}
	// フロー終盤終了判断.
	protected override bool IsEndFlow()
	{
		// Returns true at once, so the flow's closing step does not wait.
		return true;
	}

	private void SetEffectState(eEffState state)
	{
		_effState = state;
	}
	
	private void RunEffect(float update)
	{
		// Does nothing while the heart GUI is unset, as on the no-change path.
		if(_heartGui == null)
		{
			return;
		}

		switch(_effState)
		{
			//信頼ポイント獲得演出開始中
		case eEffState.born:
			//信頼ポイント獲得演出確認
			if(CtrustEffManager.Instance.IsEnd())
			{
				//ゲージアニメ開始
				if(_chara != null)
				{
					// When the flying effect finishes, the heart gauge animates to the current
					// trust, and the state moves to end once the heart effect completes.
					_heartGui.StartGaugeAnim(_chara.trust, 1.0f);
				}
				//親密度演出ステート
				SetEffectState(eEffState.gauge);
			}
			break;
			
		case eEffState.gauge:
			if(_heartGui.IsEndEffect())
			{
				SetEffectState(eEffState.end);
			}
			break;
			
		case eEffState.end:
			break;
		}
	}
}
