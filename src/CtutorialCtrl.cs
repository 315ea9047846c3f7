using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// チュートリアルコントローラー.
/// </summary>
public class CtutorialCtrl
{
	public static int c_startTutorialID = 101;		//開始時に選択されるチュートリアルID
	public static int c_endTutorialID = 10001;      //endTutoriailID
	private const int c_valueMax = 3;				//value.Length
	private const int c_positionMax = 4;			//メッセージボックスの表示位置の数


	#region use推奨用enum
	/// <summary>
	/// コマンド
	/// </summary>
	public enum eCommand
	{
		flow_next,			//フロー移動:value01
		flow_check,			//フロー移動(直接目視で確認):value01
		dlg_close,			//ダイアログ閉じる:value01
		fadein,				//フェードイン
		arrow_open,			//矢印表示:value01
		arrow_close,		//矢印非表示
		arrow_open_gameGod,	//童子逃走成功の矢印表示
		arrow_open_boxNewChara, //ボックスの新キャラの矢印表示
		save,				//サーバーセーブ
		local_save,			//ローカルセーブ
		clap_limit,			//パワー限界の矢印表示
		present_open,		//書き置きを確認
		present_receive,	//書き置き受け取りボタンを押した
		present_close,		//書き置きを確認を閉じる
		catapult_before,	//タップ前(ゲーム終了時点)
		catapult_open,		//MAC君射出開始
		boss_name_open,		//ボスネーム表示時
		god_move,			//神（童子、座敷童など）が移動フラグ立てた時
		attack_before,		//スキルタッチ小回復時
		attack_end,			//スキル完全タッチ完了時
		bun_recovery,		//成果回復時
		bun_start,			//成果射出時
		bun_end,			//成果射出終了時
		clap_recovery,		//パワー回復時
		clap_move_end,		//パワー枠移動時
		skill_recovery,		//スキル回復時
		skill_end,			//スキル適正攻撃時（敵にヒットしたとき）
		main_scenario,		//メインシナリオ間
		request_only,		//需要リクエスト（チュートリアル専用）
		push_god,			//押すのを止めた時
		kill_flg,			//童子逃走を許したフラグ
		server_end,			//サーバーとの通信終了
		start_sub,			//allStart
		end_sub,			//all終了
		result_end,			//net結果報告終了
		forcing_daikichi_flg,//ダイキチ処理したフラグ
		not_kill_flg,		//ダイキチ処理しなかったフラグ
		throw_start,		//ステージ開始時
		clap_after,			//パワーがすべて投入された
		play_clap,			//played完了時
		play_other,			//押した時
		non = -1,			//なし
	};





	/// <summary>
	/// 配列列挙.
	/// </summary>
	public enum eTutorialArrayIdx
	{
		main = 0,					//メイン案内用
		ikesu_hit = 1,              //IKESUゲージが満たされた時
		result = 2,                 //リザルトの時
		strong = 3,                 //強くなるの時
		evolve = 4,                 //貢がれて進化するの時
		limit = 5,                  //童子を逃しかけた時
		virtue = 6,                 //徳を積まれた時
		offering = 7,               //貢物を貰った時
		shop = 8,                   //ショップ（ガチャ）購入した時
		tutorial10 = 9,             //童子を逃してしまった時
		tutorial11 = 10,            //おいでよ童子が停止する時
		tutorial12 = 11,            //おいでよ座敷後が停止する時
		tutorial13 = 12,            //おいでよ赤ずきんが停止する時
		tutorial14 = 13,            //デュエル終了後
		tutorial15 = 14,            //ガチャ画面へ戻した時
		tutorial16 = 15,            //墓地へ送った時
		tutorial17 = 16,            //ゲーム終了ボタンを押した時
		tutorial18 = 17,            //imoにデュエル引き継ぎ
		tutorial19 = 18,            //テイム成功し撤退
		tutorial20 = 19,			//ショップ（ガチャ）から買うはあ か に戻す時 
		num = 20,
	};
	
	
	/// <summary>
	/// 次のチュートリアルへ進む為の配列.
	/// </summary>
	private enum eNextArrayIdx
	{
		success = 0,				//true
		failure = 1,				//false
	};





	/// <summary>
	/// チュートリアル位置調整用の矩形情報.
	/// </summary>
	public enum eRectIdx
	{
		x = 0,
		y = 1,
		width = 2,
		height = 3,
	};
	

	/// <summary>
	/// メッセージボックスの表示位置.
	/// </summary>
	public enum eSettingIdx
	{
		notSet = 0,					//未設定
		center = 1,					//中央
		left = 2,					//左
		right = 3,					//右
	};
	


	/// <summary>
	/// ローディングステート.
	/// </summary>
	private enum eLoadState
	{
		load,			//ロード開始
		streaming,		//ストリーミング開始
		end,			//終了
	};
	#endregion





	public enum eTutorialRestartState
	{
		event_select_mainStory = 1,     // イベント選択->メインストーリー画面 から再開
	}





	/// <summary>
	/// コマンド情報.
	/// 遅延指定できる
	/// </summary>
	private class CcommandInfo
	{
		public eFlowList	flow;		//発生フロー
		public eCommand		command;	//コマンド
		public bool			success;	//処理の成功、失敗
		public float		delay;		//発生までの待ち時間

		public CcommandInfo()
		{
			flow = eFlowList.non;
			command = eCommand.non;
			success = false;
			delay = 0f;
		}


		public CcommandInfo(CcommandInfo info)
		{
			flow = info.flow;
			command = info.command;
			success = info.success;
			delay = info.delay;
		}
	};
	

	private ZDS_TTutorialList _tutorial;			//実行中のチュートリアル情報.null以外では実行中
	private CcommandInfo _commandInfo;				//実行コマンドのパラメーター


	//童子撃破演出で使用する是か非処理の遅延用
	private List<CcommandInfo>	_delayCmdList;

	//複数条件を使うチュートリアル用のフラグ 0でクリア
	private int _conditionFlg;

	//複合条件用の管理配列 童子1,2,3,のnewフラグを管理する
	private int[] _manageArray;

	//複合条件用の管理配列 各メッセージボックスの位置を管理する
	private Vector3[]	_position;

	//チュートリアルを次の行へ変更したか。
	private bool _updateTutorial;

	//コールされた時ロードが完了していない場合はそのロード終了までは実行しない
	private eLoadState _loadState;
	//ロードしたリソースのID
	private List<int>	_loadResID;
	//ロードしたチュートリアルのID
	private List<int>	_loadTutID;
	//サウンドデータのキャッシュ
	private Dictionary<int, CsoundResourcesCri> _soundResDic;








	//前回のチュートリアルのID.
	private int			_preTutorialID = 0;
	//実行中のチュートリアルのフラグタイプ
	private int			_tutorialFlgType;
	//前回のチュートリアルのフラグタイプ
	private int			_preTutorialFlgType;

	/// <summary>
	/// Constructor.
	/// </summary>
	public CtutorialCtrl()
	{
		//初期化
		_manageArray = new int[c_valueMax];
		// -1 marks a slot with no pending character; SetBunStart checks against it.
		for(int i=0; i<_manageArray.Length; ++i)
		{
			_manageArray[i] = -1;
		}

		_position = new Vector3[c_positionMax];
		for(int i=0; i<_position.Length; ++i)
		{
			_position[i] = new Vector3();
		}

		_commandInfo = new CcommandInfo();
		_delayCmdList = new List<CcommandInfo>();
		_loadState = eLoadState.end;
		_loadResID = new List<int>();
		_loadTutID = new List<int>();
		_soundResDic = new Dictionary<int, CsoundResourcesCri>();
	}





	/// <summary>
	/// ロードリクエストします.
	/// </summary>
	/// <param name="loadFile">ロード時に必須アセット以外をロードするか</param>
	/// <param name="flowNo">チュートリアル番号（遅延ロード対策）</param>
	public void Load(bool loadFile, int flowNo)
	{
		//チュートリアルは２択なので再帰的に読み込む
		if(loadFile == true)
		{
			//初回ロード時必須アセット以外ロードしないのでロード終了
			_loadState = eLoadState.end;
		}
		else
		{
			//ロード開始
			_loadState = eLoadState.load;
		}
		// Loading only starts when the active step belongs to the requested flow; a call for
		// another flow (for example a late one from a previous screen) changes only the load state
		// and loads nothing.
		if(_tutorial != null && _tutorial.flowID == flowNo)
		{
			//初回
			_loadTutID.Clear();
			LoadTutorialData(loadFile,_tutorial.tutorialID, _tutorial.flowID);
		}

	}





	/// <summary>
	/// チュートリアル用のデータを再帰的にロードします.
	/// </summary>
	/// <param name="loadFile">ロード時に必須アセット以外をロードするか</param>
	/// <param name="tutorialID">ロード対象のチュートリアルID</param>
	/// <param name="flowID">読み込み対象のフローID</param>
	private void LoadTutorialData(bool loadFile, int tutorialID, int flowID)
	{
		if(tutorialID == 0)
		{
			//ロードしない
			return;
		}

		bool loadEnd = false;

		//バグ技（アトラスやプレハブがロード中に変更された時にロードしたチュートリアルを管理しないとメモリが溢れる）
		ZDS_TTutorialList tutorial = null;
		tutorial = CdataTable.Instance.GetTutorialList(tutorialID);
		if(tutorial != null && tutorial.resourceId != null)
		{
			// Recursion stops at a step from another flow, so only steps reachable inside the
			// current flow are preloaded.
			if(tutorial.flowID != flowID)
			{
				return;
			}
			// _loadTutID guards against cycles in the success/failure graph; a step that links
			// back to an earlier one would otherwise recurse without end.
			if(_loadTutID.Contains(tutorialID) == true)
			{
				//ロード済み
				return;
			}
			else
			{
				//ロード対象として登録
				_loadTutID.Add(tutorialID);
			}

			//tutorialのリソースをすべてロードリクエストする
			for(int i=0; i<tutorial.resourceId.Length; ++i)
			{
				if(tutorial.resourceId[i] != 0)
				{
					//ロード対象
					CresourceManager.Instance.Load(tutorial.resourceId[i]);
					// IDs are appended even if the same resource was already requested, so Unload
					// releases it once per request.
					_loadResID.Add(tutorial.resourceId[i]);
					loadEnd = true;
				}
			}
			// Branches are followed when loadFile is false, or when this step requested no
			// resource of its own. With loadFile true, walking stops at the first step that queued
			// something, so only the nearest assets are requested up front.
			if(loadFile == false || loadEnd == false)
			{
				//戻るチュートリアルも進めるチュートリアルもチェックする
				LoadTutorialData(loadFile, tutorial.nextTutorial[(int)eNextArrayIdx.success], flowID);
				LoadTutorialData(loadFile, tutorial.nextTutorial[(int)eNextArrayIdx.failure], flowID);
			}
		}
	}





	/// <summary>
	/// チュートリアル用のキャラの音声がCri再生可能かを返します.
	/// trueで再生可能
	/// </summary>
	/// <returns></returns>
	public bool IsTutorialCriEnd(int index)
	{
		bool end = true;

		if(_tutorial != null && _tutorial.resourceId != null)
		{
			// Only the first resource ID is treated as the voice prefab; when it is 0 there is no
			// voice, and true is returned so callers do not wait.
			if(_tutorial.resourceId[0] != 0)
			{
				//ロードが終了していたら取得可能がリソースを通常実行
				end = CresourceManager.Instance.IsEnd(_tutorial.resourceId[0]);
			}
		}

		return (end);
	}

	
	
	
	
	/// <summary>
	/// チュートリアル名用のキャラの音声を返します.
	/// </summary>
	/// <returns></returns>
	public CsoundResourcesCri.Cres GetTutorialCri(int index)
	{
		CsoundResourcesCri.Cres cres = null;
		
		if(_tutorial != null && _tutorial.resourceId != null)
		{
			if(_tutorial.resourceId[0] != 0)
			{	//ロードが終了していたら取得可能がリソースを通常実行

				CsoundResourcesCri scri = null;
				// Components are cached per resource ID; Unload empties the cache together with
				// the loaded resources.
				if(_soundResDic.ContainsKey(_tutorial.resourceId[0]) == true)
				{
					//すでに取得ずみ
					scri = _soundResDic[_tutorial.resourceId[0]];
				}
				else
				{
					//プレハブリソースを取得
					GameObject g = CresourceManager.Instance.GetAsset(_tutorial.resourceId[0]) as GameObject;
					if(g != null)
					{
						//コンポーネントから探す
						scri = g.GetComponent<CsoundResourcesCri>();
						if(scri != null)
						{
							//キャッシュする
							_soundResDic.Add(_tutorial.resourceId[0], scri);
						}
					}
				}

				if(scri != null && scri.res != null)
				{
					// An index outside the res array returns null instead of throwing.
					if(0 <= index && index < scri.res.Length)
					{
						cres = scri.res[index];
					}
				}

			}
		}
		
		return (cres);
	}



	
	
	/// <summary>
	/// アンロードします.
	/// </summary>
	public void Unload()
	{
		if(CresourceManager.Instance != null)
		{
			// The sound cache is cleared only when resources were loaded, and _loadTutID is left
			// intact.
			if(_loadResID.Count > 0)
			{
				for(int i=0; i<_loadResID.Count; ++i)
				{
					CresourceManager.Instance.Unload(_loadResID[i]);
				}
			
				//サウンドキャッシュクリア
				_soundResDic.Clear();
			
				//ロード管理をクリア
				_loadResID.Clear();
			}
		}
	}
	
	
	
	
	/// <summary>
	/// チュートリアル用Tips用のスプライトを返します.
	/// </summary>
	/// <returns></returns>
	public Sprite[] GetTipsSpr()
	{
		int i = 0;
		int count = 0;
		Sprite[] spr = null;

		if(_tutorial != null && _tutorial.resourceId != null)
		{
			//まず、何個有効なIDが含まれているか調べる
			for(i=0; i<_tutorial.resourceId.Length; ++i)
			{
				if(_tutorial.resourceId[i] != 0)
				{
					count++;
				}
			}

			//新たに構築
			spr = new Sprite[count];
			int idx = 0;
			for(i=0; i<_tutorial.resourceId.Length; ++i)
			{
				if(_tutorial.resourceId[i] != 0)
				{
					spr[idx] = CresourceManager.Instance.GetAsset(_tutorial.resourceId[i]) as Sprite;;
					idx++;
				}
			}

		}

		return (spr);
	}
	


	/// <summary>
	/// チュートリアル開始時に状態のセットとチュートリアルIDをセットします。引数がない場合は次に進まない描画のみになります。
	/// </summary>
	/// <param name="tutorialID">Tutorial I.</param>
	/// <param name="tutorialType">チュートリアルのフラグタイプ</param>
	/// <param name="preTutorial">前回のチュートリアルID</param>
	/// <param name="preTutorialType">前回のチュートリアルのフラグタイプ</param>
	public void InitSetTutorialID(int tutorialID, int tutorialType = 0, int preTutorial = 0, int preTutorialType = 0)
	{
		_preTutorialID = preTutorial;
		_preTutorialFlgType = preTutorialType;
		_tutorialFlgType = tutorialType;
		// _tutorial is cleared first; an unknown ID or 0 with no previous tutorial leaves it null,
		// which ends the tutorial.
		_tutorial = null;
		if(tutorialID != 0)
		{
			_tutorial = CdataTable.Instance.GetTutorialList(tutorialID);
			if(_tutorial != null)
			{
				//状態にあわせてロジック値を初期化する
				if(_tutorial.cmd == (int)eCommand.bun_start)
				{
					//初期値をメンバから取得
					_manageArray[0] = _tutorial.value01;
					_manageArray[1] = _tutorial.value02;
					_manageArray[2] = _tutorial.value03;
				}
				else if(_tutorial.cmd == (int)eCommand.start_sub)
				{
					//フラグタイプをメンバから取得
					_tutorialFlgType = _tutorial.value01;
				}
			}
		}
		else if (_preTutorialID != 0)
		{
			_tutorialFlgType = _preTutorialFlgType;
			_tutorial = CdataTable.Instance.GetTutorialList(_preTutorialID);
		}
	}


	/// <summary>
	/// チュートリアル画面用IDを返します.
	/// 0の場合はチュートリアルを終了します
	/// </summary>
	/// <returns>The tutorial I.</returns>
	public int GetTutorialID()
	{
		return (_tutorial != null) ? _tutorial.tutorialID : 0;
	}
	public int GetTutorialFlgType()
	{
		return (_tutorialFlgType);
	}
	
	/// <summary>
	/// チュートリアル用のコマンドタイプを返します.
	/// MasterDataTutorialListのcmdです。
	/// </summary>
	/// <returns>The tutorial command.</returns>
	public int GetTutorialCommand()
	{
		return (_tutorial != null) ? (int)_tutorial.cmd : -1;
	}





	/// <summary>
	/// チュートリアル用のマスターデータを返します.
	/// </summary>
	/// <returns>The tutorial.</returns>
	public ZDS_TTutorialList GetTutorial()
	{
		return (_tutorial);
	}

	/// <summary>
	/// チュートリアル情報を更新したかを返します.
	/// </summary>
	/// <returns><c>true</c>, if update tutorial was ised, <c>false</c> otherwise.</returns>
	public bool IsUpdateTutorial()
	{
		return (_updateTutorial);
	}





	/// <summary>
	/// チュートリアル用コマンドをセットします.
	/// nowFlowはチュートリアルを発生させるフローを指定する
	/// </summary>
	/// <param name="cmd">Cmd.</param>
	public void SetCommand(eFlowList nowFlow, eCommand cmd, bool success = true, float delay = 0f)
	{	//遅延できる
		_commandInfo.command	= cmd;		//コマンドセット
		_commandInfo.flow		= nowFlow;	//コマンド発生フロー
		_commandInfo.success	= success;	//処理の成功、失敗
		_commandInfo.delay		= delay;	//発生までの待ち時間
		UpdateTutorial();					//更新
	}





	/// <summary>
	/// 「童子　捕まえる」などが再生されたタイミングで使用します.
	/// </summary>
	/// <returns>The bun start.</returns>
	/// <param name="charaNo">Chara no.同時テイム時のキャラの番号</param>
	public int SetBunStart(int charaNo)
	{
		int i;
		int ret = -1;
		// The bun_start command is sent only once every slot is back to -1, i.e. each character
		// listed in value01..03 has been reported. A slot that already held -1 counts as done, so
		// a charaNo that matches nothing can still trigger it.
		bool endFlg = true;
		for(i=0; i<_manageArray.Length; ++i)
		{
			// A charaNo present in several slots clears all of them and returns the last index.
			if(_manageArray[i] == charaNo)
			{
				//見つかった要求なので０にして抜ける		
				_manageArray[i] = -1;
				ret = i;
			}
			else if( _manageArray[i] != -1)
			{
				//終了していない要素を発見した
				endFlg = false;
			}
		}
		//チュートリアルを更新する
		if(endFlg == true)
		{
			// The 0.6 second delay queues the command instead of applying it at once.
			SetCommand(eFlowList.game02, eCommand.bun_start, true, 0.6f);
		}

		return (ret);
	}





	/// <summary>
	/// ポジション配列に情報をセットします.
	/// 複合条件メッセージボックス外から参照する際に使用する
	/// </summary>
	/// <returns><c>true</c>, if position ised, <c>false</c> otherwise.</returns>
	/// <param name="index">インデックス.</param>
	/// <param name="position">座標.</param>
	public void SetPosition(int index, Vector3 position)
	{
		if(_position == null)
		{
			return;
		}
		if(index >= _position.Length || index < 0)
		{
			return;
		}

		_position[index] = position;
		
	}
	
	
	
	
	/// <summary>
	/// ポジション配列を返します.
	/// </summary>
	/// <returns>The position.</returns>
	/// <param name="index">Index.</param>
	public Vector3 GetPosition(int index)
	{
		Vector3 pos = Vector3.zero;
		
		if(_position == null)
		{
			return (pos);
		}
		if(index >= _position.Length || index < 0)
		{
			return (pos);
		}
		
		return (_position[index]);
	}
	




	/// <summary>
	/// チュートリアルの演算処理を行います.
	/// これはスレッド処理に入れるので呼ばれない
	/// update処理内で↑を処理する
	/// </summary>
	/// <param name="update">Update.</param>
	public bool Calc(float update)
	{
		bool updataFlg = false;

		//是か非モードの遅延処理　チュートリアルを一度以上クリアしていれば常に呼ばれる
		if(_delayCmdList.Count > 0)
		{
			// The list is walked backwards because due entries are removed inside the loop and
			// SetCommand may insert new ones at index 0.
			for(int i=_delayCmdList.Count - 1; i>= 0; --i)
			{
				// Each pending delay is reduced by the elapsed time; with update 0.016 a 0.6 delay
				// fires on roughly the 38th call.
				_delayCmdList[i].delay-=update;
				if(_delayCmdList[i].delay <= 0f)
				{
					//チュートリアル情報を更新する
					SetCommand(_delayCmdList[i].flow, _delayCmdList[i].command, _delayCmdList[i].success, 0f);
					// Once one replay has advanced the step, the true result is kept even if later
					// replays do nothing.
					if(updataFlg == false)
					{
						//アップデートしていない時はチェックする
						updataFlg = IsUpdateTutorial();
					}
					_delayCmdList.RemoveAt(i);
				}
			}
		}



		//ローディングチェック
		switch(_loadState)
		{
		// Loading runs in stages: regular resources must finish before streaming download starts,
		// and only after that does the state reach end.
		case eLoadState.load:
			//通常リソース全てのロードが完了していらストリーミング開始
			if(CresourceManager.Instance.IsEnd() == true)
			{
				CstreamingManager.Instance.Download();
				_loadState = eLoadState.streaming;
			}
			break;
		case eLoadState.streaming:
			//ストリーミング完了を待つ
			if(CstreamingManager.Instance.IsEnd() == true)
			{
				_loadState = eLoadState.end;
			}
			break;

		case eLoadState.end:
			//ロードは終了している
			break;
		}


		
		return (updataFlg);
	}

	/// <summary>
	/// 内部処理（他にコマンドを渡したい時はSetCommandより呼ばれる)
	/// チュートリアルのコマンドを更新します
	/// </summary>
	void UpdateTutorial()
	{
		_updateTutorial = false;

		//見学モードはNULL
		if(_tutorial != null)
		{
			//更新条件をチェック
			if(_tutorial.flowID != (int)_commandInfo.flow)
			{
				// A step with flowID 0 reacts to commands from every flow.
				if(_tutorial.flowID != 0)
				{
					//発生フローが違うので見合わせ(flowIDを０にしたらすべてのフローでチェックされる)
					return;
				}
			}

			//delay処理前に押してはいけないボタンが押されていないかチェックする
			if(_commandInfo.delay > 0f)
			{	//delay処理の要求と処理
				// A delayed command is queued without checking that it matches the step; the check
				// happens when Calc replays it with zero delay, against whatever step is active by
				// then.
				_delayCmdList.Insert(0, new CcommandInfo(_commandInfo));
			}
			else
			{	//遅延処理してはいけない
				// A command that does not match the step's cmd is ignored and the step stays where
				// it is; _updateTutorial remains false.
				if(_tutorial.cmd != (int)_commandInfo.command)
				{	//要求と違うのでキャンせる
					return;		
				}



				//次のチュートリアルIDを決定する
				int nextID = _tutorial.nextTutorial[(int)eNextArrayIdx.success];
				if(_commandInfo.success == false)
				{
					nextID = _tutorial.nextTutorial[(int)eNextArrayIdx.failure];
				}

				//要求と一致した処理
				InitSetTutorialID(nextID, _tutorialFlgType, _preTutorialID, _preTutorialFlgType);

				_updateTutorial = true;
			}
			
		}
	}





	/// <summary>
	/// フローで開始するサブチュートリアルのIDを返します.
	/// 開始しない場合は0を返す
	/// </summary>
	/// <param name="flowID">フローID</param>
	/// <param name="tutorialFlag">チュートリアル管理フラグ</param>
	/// <param name="progressTutorialType">進行中のチュートリアルのフラグタイプ</param>
	public static int GetStartSubTutorialID(int flowID, bool[] tutorialFlag, int progressTutorialType)
	{
		if(flowID == 0 || tutorialFlag == null)
		{
			return (0);
		}

		//フロー情報からサブチュートリアルを取得
		ZDS_TFlowList flow = CdataTable.Instance.GetFlowList(flowID);
		if(flow == null || flow.subTutorialID == 0)
		{
			return (0);
		}

		int subTutorialID = flow.subTutorialID;
		ZDS_TTutorialList tutorial = CdataTable.Instance.GetTutorialList(subTutorialID);
		// No sub tutorial is started when it uses the same flag type as the one in progress.
		if(tutorial == null || tutorial.value01 == progressTutorialType)
		{
			//進行中のチュートリアルと同じ
			return (0);
		}

		int flgType = tutorial.value01;
		// value01 indexes the flag array, so an out of range value is logged and skipped rather
		// than throwing.
		if(flgType < 0 || flgType >= tutorialFlag.Length)
		{
			Debug.LogWarning("チュートリアル管理フラグの範囲外です");
			return (0);
		}
		// A flag type that is already set means this sub tutorial has been done.
		if(tutorialFlag[flgType] == true)
		{
			//終了済み
			return (0);
		}

		return (subTutorialID);
	}
}
