/*
 * Runs the title screen as a per-frame state machine: Setting prepares the UI and starts either
 * the idle menu or the maintenance dialog, and Run advances _state, stepping through the numbered
 * _wait sub-steps of each state. Pressing start plays a jingle. It then either shows an agreement
 * or initial-load dialog and leaves for the splash flow, or calls the server in a chain (version
 * check, maintenance check, initialize, optional public ID, player info, options and push
 * registration) and ends into the download flow. Each server step sends one request, then polls
 * IsEndServer and Cserver.IsSuccess, and on failure returns to the start state. The recovery path
 * deletes cached resource files, reloads version data and fetches the master-data index, then each
 * master-data type in turn. The _defBg flag is decided in LoadFile and is read by Setting and
 * UnloadFile, so the default background is loaded, instantiated and released together.
 */
using System.IO;
using elrinex.entity;
using UnityEngine;

/// --------------------------------------------------
/// タイトルクラス
/// 
/// <summary>
/// Ctitle フロークラス
/// </summary>
public class Ctitle : CflowBase
{
	// ステート
	private enum eState
	{
		/// <summary>
		/// non is the value Init sets before Setting runs; Run's switch falls through its default
		/// case for it.
		/// </summary>
		non = -1,
		start = 0,
		jingle,
		recover,
		/// <summary>
		/// The four connect states run in this order; connect_publicId is skipped when a public
		/// user ID already exists or no UUID is known.
		/// </summary>
		connect_login,
		connect_publicId,
        connect_getplayer,
        connect_option,
		transfer,
		saveError,
		maintenance,
		end,
	}

	// ステートタイプ
	private enum eStateType
	{
		main = 0,
	}

	// カバー
	private enum eCover
	{
		/// <summary>
		/// Indices into _coverBase.
		/// </summary>
		transfer = 0,	// 引継ぎ
		webview,		// WebView
	}

	// UI
	private enum eGui
	{
		/// <summary>
		/// Indices passed to GetGui and SetGuiInput on _stateMgr[0]; num is the count of entries.
		/// </summary>
		menuTitle = 0,
		fade,
		cat,
        dlg,
        version,
        corporation,
        num,
	}

	// GUIステート
	private enum eGuiState
	{
		idle = 0,
		transfer,
		maintenance,
	}

	// ダイアログID
	private enum eDlgID
	{
		/// <summary>
		/// Selects the text and button set that DialogSetting builds.
		/// </summary>
		brokenSave = 0,
		recoverCheck = 1,
		recover,
		recoverEnd,
		recoverAlready,
		overLimit,			// ユーザー数上限オーバー
		mainte,
		contract,
		contract_new,
		go_init_load,
        push_regster_error,
    }

	// ユーザー復旧
	private enum eRecoverWait
	{
		/// <summary>
		/// The _wait sub-steps of the recover state, cast to byte, in the order the recovery
		/// sequence passes through them.
		/// </summary>
		recoverCheck = 0,
		recoverCheck_wait,
		start_idx,
		wait_idx,
		start_master,
		wait_master,
		recover_end,
		dialog_end_wait,
	}

	// 入力状態
	private enum eInput
	{
		main = 0,
		scroll,
	}

    /// --------------------------------------------------
    /// 遅延させる時間
    /// 
    private const float cLEAVE_TIME = 30f;
    /// <summary>
    /// Resource ID of the default background. LoadFile loads it, Setting instantiates it and
    /// UnloadFile releases it, each only while _defBg is true.
    /// </summary>
    private const int cDEFAULT_BG_ID = 2937;

    // ステート
    private eState _state;
	/// <summary>
	/// Sub-step within the current state. Each state's branch advances it, and SetState resets it
	/// to 0.
	/// </summary>
	private byte _wait;
	/// <summary>
	/// Time spent in the current state, accumulated from the frame delta at the end of Run; the
	/// delta is 0 while _pause is set.
	/// </summary>
	private float _time;
	private bool _pause;

	//--------------------------------------
	// インスペクタ

	// 入力
	[SerializeField] private prironor.ui.CmtUIEventSystem[]	_inputTable;
	
	// フェードコントローラ
	[SerializeField] private CfadeCtrl _fadeCtrl;

	//-----------------------------------
	// ワーク
	
	// 次のフロー
	private eFlowList _nextFlow;

	// メニューコントローラ
	private CmenuCtrl _menuCtrl;

	// ユーザー復旧
	private bool _dataRecover;
	/// <summary>
	/// Index of the master-data type being requested during recovery, counting from 0 up to 71.
	/// </summary>
	private int _dataCnt;

	// 通知
	private CregisterNotification _reg;

	// メンテテキスト
	private string _mainteText;
	/// <summary>
	/// True when this screen uses its own default background; see LoadFile.
	/// </summary>
	private bool _defBg;

    // プッシュ登録済み状態で通信
    private bool _inter;

	// ステート変更
	private void SetState(eState state)
	{
		// Every state change restarts the sub-step and timer, so each state's branch begins at
		// _wait 0.
		_state = state;
		_wait = 0;
		_time = 0f;
	}

    // セットアップ
    private void Setting()
	{
		// A fresh screen allows one recovery. Once it succeeds, a later request on this screen
		// shows only the already-latest dialog.
		_dataRecover = false;
		
		// 入力
		_stateMgr[0].SetGuiInput((int)eGui.menuTitle, _inputTable[(int)eInput.main]);
		// The title menu and the dialog share the main input system; the scroll input is
		// registered separately.
		_stateMgr[0].SetGuiInput((int)eGui.dlg, _inputTable[(int)eInput.main]);
		SetInput(_inputTable[(int)eInput.main]);
		SetScrollInput(_inputTable[(int)eInput.scroll]);

        // _defBg was settled in LoadFile, so the asset requested there can be instantiated here
        // and handed to the flow manager as the background.
        if(_defBg == true)
        {
            GameObject tmp = Instantiate(CresourceManager.Instance.GetAsset(cDEFAULT_BG_ID) as GameObject);
            if (tmp != null)
            {
                CguiAe ae = tmp.GetComponent<CguiAe>();
                _flowMgr.SetBgObject(ae);
            }
        }

		// Without maintenance the screen starts idle at the start state. With maintenance it goes
		// straight to the maintenance state, with the dialog filled from the server message.
		if(Cserver.maintenance == false)
		{
			// デフォルトUIステート
			_stateMgr[(int)eStateType.main].SetState((int)eGuiState.idle, false);
			SetState(eState.start);

			// 保存データ破損エラー
			if(CsaveData.Error == CsaveData.eError.broken)
			{
				// A broken save is reset. If the server's agreement entry exists, its version is
				// then copied in, so the jingle state's agreement comparisons find the versions
				// equal.
				CsaveData.Initialize();

				// サーバーの同意書は取れているので利用
				UrlMasterData agreement = Cserver.GetMasterURL(4L);
				if(agreement != null &&
						CsaveData.AgreementVer != agreement.version)
				{
					// 取得したバージョンを設定（以後アップデート対象になる）
					CsaveData.AgreementVer = agreement.version;
				}
			}
		}
		else
		{
			// メンテUIステート
			_stateMgr[(int)eStateType.main].SetState((int)eGuiState.maintenance, false);

			// メンテメッセージテキスト
			_mainteText = Cserver.masterDataResponse.message;
			// Button 0 (official) and button 1 (title) are the indices that the maintenance state
			// reads back through GetPushBtn.
			CguiCoDlgConv dlg = _stateMgr[(int)eStateType.main].GetGui((int)eGui.dlg) as CguiCoDlgConv;
			dlg.SetTitle(CdataTable.Instance.GetLocalText(eLocalTextList.maintenance));
			dlg.SetPadEventSystem(_inputTable[(int)eInput.scroll]);
			dlg.SetText(_mainteText);
			dlg.SetButtonNum(2);
			dlg.ButtonSetting(0, CguiGaBtnDlg.eTexture.yellow, CguiGaBtnDlg.eTexture.official, true);
			dlg.ButtonSetting(1, CguiGaBtnDlg.eTexture.yellow, CguiGaBtnDlg.eTexture.title, true);

			SetState(eState.maintenance);
		}

		// gui is used again further down, for SetMainte and to obtain the menu controller.
		CguiTitle gui = _stateMgr[0].GetGui((int)eGui.menuTitle) as CguiTitle;
		SetVerText();

        CguiChangeSprite corp = _stateMgr[0].GetGui((int)eGui.corporation) as CguiChangeSprite;
        CfontObject font2 = corp.GetFontObject(0);
        font2.SetAnchor(eFontAnchor.mr);
        font2.SetFontSize(16f);
        font2.SetShadow(true);
        font2.SetShadowColor(Color.black);
        corp.SetText(0, CdataTable.Instance.GetLocalText(eLocalTextList.corporation));
		
		gui.SetMainte(Cserver.maintenance);
		_menuCtrl = gui.GetMenuCtrl();
		// The screen fades in over 0.25. The separate fade GUI is set to 0.3 at 70% opaque black.
		FadeIn(0.25f);
		CfadeCtrl fade = _stateMgr[0].GetGui((int)eGui.fade) as CfadeCtrl;
        fade.SetMaxTime(0.3f);
        fade.SetFadeColor(new Color(0, 0, 0, 0.7f));
	}

	/// --------------------------------------------------
	/// 初期化
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init()
	{
		// RequestServer handles _requestServerIdx values 0 to 3, which matches this count of 4.
		_requestServerLoopNum = 4;

		_flowMgr.AttachFlow(eFlowList.title, this);
		_state = eState.non;
		_time = 0f;
		_wait = 0;
		_pause = false;
		
		// ゲームデータのロード
		CgameSaveData.Load();
	}

	/// <summary>
	/// 終了
	/// </summary>
	protected override void Term()
	{
		_flowMgr.DetachFlow(eFlowList.title, false);
	}

	/// <summary>
	/// 開始設定
	/// </summary>
	protected override void Begin()
	{
		Setting();
	}

	/// <summary>
	/// 実行
	/// </summary>
	protected override void Run()
	{
		// Zeroing the delta while paused freezes _time without stopping the state logic.
		float deltaTime = Ctime.GetUpdate();
		if(_pause)
		{
			deltaTime = 0f;
		}
		
		switch(_state)
		{
		// スタート
		case eState.start:

			if(_wait == 0)
			{
				_nextFlow = eFlowList.non;
				if(_nextFlow == eFlowList.non)
				{
					// GetPushBtn yields -1 while nothing is pressed; the other values pick the
					// menu action.
					switch(_menuCtrl.GetPushBtn())
					{
					case -1:
						break;

					// TOUCH TO START
					case 0:
						SetState(eState.jingle);
						break;

					// 引継ぎ
					case 2:
						// The transfer cover is opened and the GUI switched. The transfer state
						// then waits for the cover to finish before returning here.
						_coverBase[(int)eCover.transfer].Open();
						_stateMgr[(int)eStateType.main].SetState((int)eGuiState.transfer, false);
						SetState(eState.transfer);
						break;

					// NEWS
					case 1:
						// The web view is given URL ID 2 and opened. The state stays at start, so
						// the menu is polled again next frame.
						CwebViewManager webView = _coverBase[(int)eCover.webview] as CwebViewManager;
						webView.SetUrlId(2L);
						_coverBase[(int)eCover.webview].Open();
						break;

					// データ復旧
					case 3:
						SetState(eState.recover);
						break;

					case 4:
						_nextFlow = eFlowList.debug;
						break;
					}
				}
			}
			else if(_wait == 1)
			{
				int ret = GetDlgPushBtn(GetDispDialogIdx());
				if(ret != -1)
				{
					_wait = 0;
				}
			}

			break;

		// ユーザー復旧
		case eState.recover:

			switch(_wait)
			{
			// 確認
			case (byte)eRecoverWait.recoverCheck:
				// The first recovery asks for confirmation. After a successful one, only the
				// already-latest dialog is shown, and it returns to start when closed.
				if(_dataRecover == false)
				{
					DialogSetting(eDlgID.recoverCheck);
					StartDialog(-900f);
					_wait = (byte)eRecoverWait.recoverCheck_wait;
				}
				else
				{
					DialogSetting(eDlgID.recoverAlready);
					StartDialog(-900f);
					_wait = (byte)eRecoverWait.dialog_end_wait;
				}
				break;

			case (byte)eRecoverWait.recoverCheck_wait:
				{
					// Button 0 confirms and begins the download sequence. Any other button cancels
					// back to start.
					int ret = GetDlgPushBtn(GetDispDialogIdx());
					if(ret != -1)
					{
						// OK
						if(ret == 0)
						{
							_wait = (byte)eRecoverWait.start_idx;
							_dataRecover = true;
						}
						// キャンセル
						else
						{
							SetState(eState.start);
						}
					}
				}
				break;

			// ユーザー
			case (byte)eRecoverWait.start_idx:
				// ロード中ダイアログが閉じたら
				if(IsEndDialog() == true)
				{
					// Runs once the confirmation dialog has closed: it opens the loading dialog,
					// deletes cached resource files, reloads the resource, streaming and movie
					// version data, and then requests the master-data index.
					_wait = (byte)eRecoverWait.wait_idx;

					// ロード中ダイアログ
					DialogSetting(eDlgID.recover);
					StartDialog(-900f);

					// リソースバージョンクリア
					DeleteFile(ePath.cache);
					CresourceManager.Instance.LoadVersionData();

					// ストリーミングバージョンクリア
					CstreamingManager.Instance.LoadVersionData();

					// ムービーバージョンクリア
					CmovieDownloader.Instance.LoadVersionData();

					// ユーザー情報取得
					Cserver.ReceiveMasterDataIndex(true);
				}
				break;

			case (byte)eRecoverWait.wait_idx:
				// On failure, _dataRecover is cleared so the player can try recovery again.
				if(IsEndServer() == true)
				{
					// 状況によって違う画面遷移をする
					if(Cserver.IsSuccess == true)
					{
						_wait = (byte)eRecoverWait.start_master;
					}
					else
					{
						SetState(eState.start);
						_dataRecover = false;
					}
				}
				break;

			// マスターデータ
			case (byte)eRecoverWait.start_master:
				// Master data is fetched one type at a time, starting from type 0.
				_dataCnt = 0;
				Cserver.ReceiveMasterData((Cserver.eMasterDataType)_dataCnt);
				_wait = (byte)eRecoverWait.wait_master;
				break;

			case (byte)eRecoverWait.wait_master:
				if(IsEndServer() == true)
				{
					// 状況によって違う画面遷移をする
					if(Cserver.IsSuccess == true)
					{
						// Each success moves _dataCnt up by one. For example, after the response
						// for type 70 it reaches 71, and the loading dialog is advanced with
						// NextDialog; below 71 the next type is requested. A failure at any type
						// ends recovery.
						_dataCnt++;

						// マスターデータ取得数
						if(_dataCnt == 71)
						{
							_wait = (byte)eRecoverWait.recover_end;
							NextDialog();
						}
						else
						{
							Cserver.ReceiveMasterData((Cserver.eMasterDataType)_dataCnt);
						}
					}
					else
					{
						SetState(eState.start);
						_dataRecover = false;
					}
				}
				break;

			case (byte)eRecoverWait.recover_end:
				// ロード中ダイアログが閉じたら
				if(IsEndDialog() == true)
				{
					// Waits for the loading dialog to close before showing the completion dialog.
					DialogSetting(eDlgID.recoverEnd);
					StartDialog(-900f);
					_wait = (byte)eRecoverWait.dialog_end_wait;
				}
				break;

			// ダイアログが閉じるのを待つ
			case (byte)eRecoverWait.dialog_end_wait:
				{
					// Any button on the final dialog returns to the start state.
					int ret = GetDlgPushBtn(GetDispDialogIdx());
					if(ret != -1)
					{
						SetState(eState.start);
					}
				}
				break;
			}

			break;

		// 通信ログイン
		case eState.connect_login:

			// Three request/poll pairs run in order: version check (0 and 1), master-data check (2
			// and 3) and initialize (4 and 5). Only step 5 looks at IsSuccess; steps 1 and 3 just
			// wait for completion.
			if(_wait == 0)
			{
				// 共通確認とバージョン確認
				Cserver.RequestCheckVersion();
				_wait = 1;
			}
			else if(_wait == 1)
			{
				if(IsEndServer())
				{
					_wait = 2;
				}
			}
			else if(_wait == 2)
			{
				// メンテ確認
				Cserver.RequestCheckMasterData();
				_wait = 3;
			}
			else if(_wait == 3)
			{
				if(IsEndServer())
				{
					_wait = 4;
				}
			}
			else if(_wait == 4)
			{
				// 初期化
				Cserver.RequestInitialize();
				_wait = 5;
			}
			else if(_wait == 5)
			{
				if(IsEndServer())
				{
					// 状況によって違う画面遷移をする
					if(Cserver.IsSuccess == true)
					{
						// 公開ID取得通信
						if(string.IsNullOrEmpty(LorvariaWebManager.Instance.GetPublicUserId()) == true &&
								string.IsNullOrEmpty(LorvariaWebManager.Instance.GetUuId()) == false)
						{
							// A public ID is fetched only when none is stored yet and a UUID
							// exists, the same rule RequestServer uses at index 3.
							SetState(eState.connect_publicId);
						}
						else
						{
							SetState(eState.connect_getplayer);
						}
					}
					else
					{
						SetState(eState.start);
					}
				}
			}
			break;

		// 公開ID取得通信
		case eState.connect_publicId:

			if(_wait == 0)
			{
				Cserver.RequestPublicUserId();
				_wait = 1;
			}
			else if(_wait == 1)
			{
				if(IsEndServer())
				{
					// 状況によって違う画面遷移をする
					if(Cserver.IsSuccess == true)
					{
						// The version text is rebuilt so the newly received public ID appears
						// under the version line.
						SetVerText();
						SetState(eState.connect_getplayer);
					}
					else
					{
						SetState(eState.start);
					}
				}
			}
			break;

		// ゲームプレイヤー取得通信
		case eState.connect_getplayer:

			if(_wait == 0)
			{
				Cserver.ReceiveGetPlayerInfo();
				_wait = 1;
			}
			else if(_wait == 1)
			{
				if(IsEndServer())
				{
					// 状況によって違う画面遷移をする
					if(Cserver.IsSuccess == true)
					{
						// Options and push registration run when the save has no push registration
						// recorded, or when _inter is already set. _inter stays true afterwards,
						// so later passes on this instance repeat them.
						if(
							CsaveData.PushRegister == false ||
							_inter
						)
						{
							_inter = true;
							SetState(eState.connect_option);
						}
						else
						{
							SetState(eState.end);
						}
					}
					else
					{
						SetState(eState.start);
					}
				}
			}
			break;
		
        // オプション通信
		case eState.connect_option:

			// Sends the current option values held in CmenuStatus.option.
			if(_wait == 0)
			{
				// オプション設定通信
				Cserver.RequestSetOption(
					CmenuStatus.option.vibration,
					CmenuStatus.option.pushAp,
					CmenuStatus.option.pushBp,
					CmenuStatus.option.pushLimited,
					CmenuStatus.option.pushSchedule,
					CmenuStatus.option.pushInfo,
					CmenuStatus.option.rejectTimeEnable,
					CmenuStatus.option.rejectStart,
					CmenuStatus.option.rejectEnd
				);
				_wait = 1;
			}
			else if(_wait == 1)
			{
				if(IsEndServer())
				{
					// 状況によって違う画面遷移をする
					if(Cserver.IsSuccess == true)
					{
						_wait = 2;
					}
					else
					{
						SetState(eState.start);
					}
				}
			}
			else if(_wait == 2)
			{
				// The registration component is created on the first pass and reused if this step
				// is reached again.
				if(_reg == null)
				{
					// プッシュ通知のエンドポイント登録
					GameObject obj = new GameObject("register");
					Instantiate(obj);
					_reg = obj.AddComponent<CregisterNotification>();
					_reg.Initialize();
				}
				
				_reg.RegisterDevice();
				_wait = 3;
			}
			else if(_wait == 3)
			{
				// Polls until registration finishes. On success the endpoint is sent to the server
				// (step 6). On error, pushInfo is switched off and the options are sent again
				// (step 4).
				if(_reg.end == true)
				{
					// エンドポイント取得に成功
					if(_reg.error == false)
					{
						// プッシュ登録成功
						Cserver.RequestSnsRegister(_reg.endpointAr);
						_wait = 6;
					}
					else
					{
						// プッシュ登録失敗（オプションに失敗したことを記録）
						CmenuStatus.option.pushInfo = false;

						// オプション設定通信
						Cserver.RequestSetOption(
							CmenuStatus.option.vibration,
							CmenuStatus.option.pushAp,
							CmenuStatus.option.pushBp,
							CmenuStatus.option.pushLimited,
							CmenuStatus.option.pushSchedule,
							CmenuStatus.option.pushInfo,
							CmenuStatus.option.rejectTimeEnable,
							CmenuStatus.option.rejectStart,
							CmenuStatus.option.rejectEnd
						);
						_wait = 4;
					}
				}
			}
			else if(_wait == 4)
			{
				// If the option resend succeeds, the push error dialog is shown. If it fails,
				// pushInfo is set back to true and the flow returns to start.
				if(IsEndServer() == true)
				{
					// 状況によって違う画面遷移をする
					if(Cserver.IsSuccess == true)
					{
						// プッシュ登録エラーダイアログ
						_wait = 5;
						DialogSetting(eDlgID.push_regster_error);
						StartDialog(-900f);
					}
					else
					{
						CmenuStatus.option.pushInfo = true;

						SetState(eState.start);
					}
				}
			}
			else if(_wait == 5)
			{
				// Closing the push error dialog ends the title flow and marks push registration as
				// recorded.
				int ret = GetDlgPushBtn(GetDispDialogIdx());
				if(ret != -1)
				{
					SetState(eState.end);
					CsaveData.PushRegister = true;
				}
			}
			else if(_wait == 6)
			{
				// Registration is recorded only after the server accepts the endpoint; a failure
				// returns to start.
				if(IsEndServer())
				{
					// 状況によって違う画面遷移をする
					if(Cserver.IsSuccess == true)
					{
						SetState(eState.end);
						CsaveData.PushRegister = true;
					}
					else
					{
						SetState(eState.start);
					}
				}
			}
			break;

		case eState.jingle:
			if(_wait == 0)
			{
				// jingle
				CsoundManagerCri.Instance.Play(153, false, 0f, 0, 1, 5);

				// 同意書ルート
				UrlMasterData agreement = Cserver.GetMasterURL(4L);
				// The branches are checked in order. An unfinished file-list load, an agreement
				// mismatch with PushCheck false, any other agreement mismatch, and a missing
				// agreement entry each show a dialog and set splash as the next flow. Only a
				// matching agreement goes on to connect_login, with download as the next flow.
				ZDS_TFileList list = CdataTable.Instance.GetFileListList();

				// ファイルリストの読み込みが終わっているか
				if(CresourceManager.Instance.IsEnd(list.fileID) == false)
				{
					_wait = 1;
					DialogSetting(eDlgID.go_init_load);
					StartDialog(-900f);
					_nextFlow = eFlowList.splash;
				}
				// プッシュ済み前提で同意しているか
				else if(
					agreement != null &&
					CsaveData.PushCheck == false &&
					CsaveData.AgreementVer != agreement.version
				)
				{
					_wait = 1;
					DialogSetting(eDlgID.go_init_load);
					StartDialog(-900f);
					_nextFlow = eFlowList.splash;
				}
				// 同意する
				else if(agreement != null && CsaveData.AgreementVer != agreement.version)
				{
					_wait = 1;
					_nextFlow = eFlowList.splash;
					DialogSetting(eDlgID.contract_new);
					StartDialog(-900f);
				}
				// 同意書が書いてない
				else if(agreement == null)
				{
					_wait = 1;
					_nextFlow = eFlowList.splash;
					DialogSetting(eDlgID.go_init_load);
					StartDialog(-900f);
				}
				else
				{
					// 通信ログインへ
					SetState(eState.connect_login);
					_nextFlow = eFlowList.download;
				}
			}

			// This is not an else branch, so when _wait became 1 above, the dialog button is
			// polled in that same frame.
			if(_wait == 1)
			{
				int ret = GetDlgPushBtn(GetDispDialogIdx());
				if(ret != -1)
				{
					SetState(eState.end);
				}
			}
			break;

		// 終了
		case eState.end:
			if(_wait == 0)
			{
				// Waits for any open dialog to close, then switches off every input so nothing is
				// pressed during the exit.
				if(IsEndDialog() == true)
				{
					_wait = 1;
					_time = 0f;

					// 入力を切る
					for(int i = 0; i < _inputTable.Length; i++)
					{
						_inputTable[i].Enabled = false;
					}
				}
			}

			// 入力切られてから終了させる
			if(_wait == 1)
			{
				// This is checked without else, so EndProc runs in the frame the inputs are
				// switched off. Moving to _wait 2 keeps EndProc from being called again.
				EndProc(_nextFlow, 0f, 0.25f, true);
				_wait = 2;
			}

			break;

		case eState.transfer:
			// When the transfer cover finishes, the idle GUI and start state are restored.
			if(_coverBase[(int)eCover.transfer].IsEnd() == true)
			{
				_stateMgr[(int)eStateType.main].SetState((int)eGuiState.idle, false);
				SetState(eState.start);
				// Rebuilt so the ID line matches the public user ID as it now stands.
				SetVerText();
			}
			break;

		// セーブデータが壊れている
		case eState.saveError:
			if(_wait == 0)
			{
				// Button 0 (yes) rebuilds the data and logs in again; button 1 (no) returns to the
				// start state.
				DialogSetting(eDlgID.brokenSave);
				StartDialog(-900f);
				_wait = 1;
			}
			else if(_wait == 1)
			{
				int ret = GetDlgPushBtn(GetDispDialogIdx());
				if(ret != -1)
				{
					_wait = 0;

					// OK
					if(ret == 0)
					{
						// The login state is reset, cached resource files are deleted and the next
						// flow becomes download.
						CloginState.Initialize();
						// リソースバージョンデータ削除
						DeleteFile(ePath.cache);
						_nextFlow = eFlowList.download;

						// 通信ログインへ
						SetState(eState.connect_login);

						// データセーブ作成
						if(CsaveData.Error != CsaveData.eError.broken)
						{
							// The save is reinitialized here only when its error is not broken; a
							// broken save was already initialized in Setting.
							CsaveData.Initialize();
						}

						// リソースバージョン削除
						CresourceManager.Instance.LoadVersionData();
						CstreamingManager.Instance.LoadVersionData();
						CmovieDownloader.Instance.LoadVersionData();
					}

					// キャンセル
					if(ret == 1)
					{
						SetState(eState.start);
					}
				}
			}
			break;

		case eState.maintenance:
			if(_wait == 0)
			{
				_wait = 1;
			}
			else if(_wait == 1)
			{
				// The maintenance dialog is part of the screen's own GUI, so its button is read
				// directly rather than through GetDlgPushBtn.
				CguiCoDlgConv dlg = _stateMgr[(int)eStateType.main].GetGui((int)eGui.dlg) as CguiCoDlgConv;
				int ret = dlg.GetPushBtn();

				switch(ret)
				{
				case -1:
					break;

				// 公式へ
				case 0:
					// Opens the localized official URL and stays at step 1, so the dialog remains
					// usable.
					Application.OpenURL(CdataTable.Instance.GetLocalText(eLocalTextList.official_url));
					break;

				// 終了
				case 1:
					_wait = 2;
					// Asks the server whether maintenance has ended; step 2 waits for the answer.
					Cserver.RequestMaintenanceEndCheck();
					break;

				default:
					break;
				}
			}
			else if(_wait == 2)
			{
				if(IsEndServer() == true)
				{
					// メンテが終わったら終了
					if(Cserver.maintenance == false)
					{
						// When maintenance is over, this title flow is set as the next flow with
						// _forcinFlowNext, so the end state re-enters the title.
						_nextFlow = eFlowList.title;
						_forcinFlowNext = true;
						SetState(eState.end);
					}
					else
					{
						// While maintenance continues, the message is fetched again. Step 3 then
						// returns to step 1 whether or not the fetch succeeded.
						_wait = 3;

						// メンテメッセージチェック
						Cserver.RequestGetMaintenanceMessage();
					}
				}
			}
			else if(_wait == 3)
			{
				if(IsEndServer() == true)
				{
					_wait = 1;

					if(IsSuccessServer() == true)
					{
						// メンテメッセージ変更
						if(string.Equals(_mainteText, Cserver.masterDataResponse.message) == false)
						{
							// メンテテキスト
							_mainteText = Cserver.masterDataResponse.message;
							// The dialog text is replaced only when the server's message differs
							// from the one shown.
							CguiCoDlgConv dlg = _stateMgr[(int)eStateType.main].GetGui((int)eGui.dlg) as CguiCoDlgConv;
							dlg.SetText(_mainteText);
						}
					}
				}
			}
			break;

		default:
			break;
		}

		_time += deltaTime;
	}

	/// <summary>
	/// サーバーリクエスト
	/// </summary>
	protected override void RequestServer()
	{
		// Each index sends at most one request, and only when its condition holds.
		switch(_requestServerIdx)
		{
		// メンテ確認
		case 0:
			// The maintenance check is sent only when no maintenance is currently flagged.
			if(Cserver.maintenance == false)
			{
				Cserver.RequestMaintenanceEndCheck();
			}
			break;

		// 共通確認
		case 1:
			// プッシュ登録終了
			if(CsaveData.PushRegister == false &&
				Cserver.maintenance == false)
			{
				// The version check and initialize go out only while no push registration is
				// recorded and no maintenance is active. During maintenance, index 1 fetches the
				// maintenance message instead.
				Cserver.RequestCheckVersion();
			}
			// プッシュ登録してから起動したメンテ
			else if(Cserver.maintenance == true)
			{
				Cserver.RequestGetMaintenanceMessage();
			}
			break;

		// 初期化
		case 2:
			// プッシュ登録終了
			if(CsaveData.PushRegister == false &&
				Cserver.maintenance == false)
			{
				Cserver.RequestInitialize();
			}
			break;

		// 公開ID取得
		case 3:
			// Same condition as connect_login step 5: a UUID exists, no public ID is stored yet,
			// and no maintenance is active.
			if(string.IsNullOrEmpty(LorvariaWebManager.Instance.GetUuId()) == false &&
				string.IsNullOrEmpty(LorvariaWebManager.Instance.GetPublicUserId()) == true &&
				Cserver.maintenance == false)
			{
				Cserver.RequestPublicUserId();
			}
			break;
		}
	}

	/// <summary>
	/// サーバー情報のセッティング
	/// </summary>
	protected override void SettingServerInfo()
	{
		// Neither index 0 nor index 1 needs any server information applied here.
		switch(_requestServerIdx)
		{
		// メンテ確認
		case 0:
			break;

		// 共通確認
		case 1:
			break;
		}
	}

	/// <summary>
	/// アセット読み込み要求
	/// サブクラスでオーバーライド前提
	/// </summary>
	protected override void LoadFile()
	{
		// プッシュ済みて利用規約読み済みの場合は読み込まない
		_defBg = _flowMgr.GetBgId() == 0;
		// _defBg starts true when the flow manager holds background ID 0. The three checks below
		// mirror the first three dialog branches of the jingle state, and any of them forces the
		// default background.
		UrlMasterData agreement = Cserver.GetMasterURL(4L);
        ZDS_TFileList list = CdataTable.Instance.GetFileListList();
		if(CresourceManager.Instance.IsEnd(list.fileID) == false)
		{
			_defBg = true;
		}
		else if(agreement != null &&
				CsaveData.PushCheck == false &&
				CsaveData.AgreementVer != agreement.version)
		{
			_defBg = true;
		}
		else if(agreement != null && CsaveData.AgreementVer != agreement.version)
		{
			_defBg = true;
		}

		if(_defBg == true)
		{
			// Loaded only when needed; UnloadFile tests the same flag so load and unload stay
			// paired.
			CresourceManager.Instance.Load(cDEFAULT_BG_ID, true);
		}
	}

	/// <summary>
	/// アセット解放要求
	/// </summary>
	protected override void UnloadFile()
	{
		// Releases only what LoadFile requested.
		if(_defBg == true)
		{
			CresourceManager.Instance.Unload(cDEFAULT_BG_ID, true);
		}
	}

	/// <summary>
	/// 遅い実行
	/// </summary>
	protected override void LateRun()
	{
	}

    /// <summary>
    /// UI計算
    /// </summary>
    protected override void CalcGui()
    {
    }

	/// <summary>
	/// 終了処理
	/// </summary>
	protected override void EndFlowProc()
	{
	}

	/// <summary>
	/// 終了しているか
	/// </summary>
	protected override bool IsEndFlow()
	{
		// EndFlowProc has nothing to finish, so the flow reports itself done at once.
		return(true);
	}

	/// <summary>
	/// ファイル削除
	/// </summary>
	private void DeleteFile(ePath path)
	{
		// Resolves the path from the enum, then deletes matching files under it recursively.
		string delPath	= Cpath.GetPath(path);
		Delete(delPath);
	}

	/// <summary>
	/// ファイル削除
	/// </summary>
	private void Delete(string folderPath)
	{
		// 消去する拡張子
		string[] deleteFilenames =
		{
			".ssm",
			".ssmv",
			".unity3d",
			".ssav",
			".DAT",
			".DATV",
		};
		
		// A missing folder deletes nothing and raises no error.
		if(Directory.Exists(folderPath) == false)
		{
			return;
		}
		else
		{
			string[] files = Directory.GetFiles(folderPath);
			foreach(string file in files)
			{
				bool hit = false;
				// Attributes are reset before the extension check so File.Delete is not refused on
				// read-only files.
				File.SetAttributes(file, FileAttributes.Normal);

				// 拡張子が削除リストに含まれているか
				string extension = Path.GetExtension(file);
				for(int i = 0; i < deleteFilenames.Length; i++)
				{
					// string.Equals is ordinal and case-sensitive: "a.DAT" matches, but "a.dat" is
					// kept.
					if(string.Equals(extension,  deleteFilenames[i]))
					{
						hit = true;
						break;
					}
				}

				// ヒットしていたら削除
				if(hit == true)
				{
					// An IOException on one file is logged, and the loop moves on to the next
					// file.
					try
					{
						File.Delete(file);
						UnityEngine.Debug.Log("Delete:" + file);
					}
					catch(IOException)
					{
						UnityEngine.Debug.Log("Not Delete:" + file);
					}
				}
			}

			string[] directories = Directory.GetDirectories(folderPath);
			foreach(string directory in directories)
			{
				// Files are handled before subfolders; the folders themselves are left in place.
				Delete(directory);
			}
		}
	}

	/// <summary>
	/// ダイアログ設定
	/// </summary>
	private void DialogSetting(eDlgID state)
	{
		// The text stays empty if a branch finds no message.
		string text = string.Empty;
		// Earlier dialog settings are cleared before each new request.
		ClearDialogInfo();
		switch(state)
		{
		case eDlgID.brokenSave:
			// The broken-save message comes from the error-code master data; a null entry leaves
			// the text empty.
			ErrorCodeMasterData data1 = Cserver.GetMasterErrorCode(2L);
			if(data1 != null)
			{
				text = data1.message;
			}
			// Button 0 (yes) and button 1 (no) map to ret 0 and ret 1 in the saveError state.
			RequestDialog(CguiCoDlgConv.eTitle.confirm, text,
				new sDlgConvBtnInfo[]
				{
					new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true),
					new sDlgConvBtnInfo(1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true),
				});
			break;

		case eDlgID.recoverCheck:
			text = CdataTable.Instance.GetLocalText(eLocalTextList.data_reload_check);
			RequestDialog(CguiCoDlgConv.eTitle.confirm, text,
				new sDlgConvBtnInfo[]
				{
					new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true),
					new sDlgConvBtnInfo(1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true),
				});
			break;

		case eDlgID.recover:
			// Has no buttons; the recovery sequence closes it with NextDialog.
			RequestDialog(CdataTable.Instance.GetLocalText(eLocalTextList.connecting), CdataTable.Instance.GetLocalText(eLocalTextList.data_reloading), null);
			break;

		case eDlgID.recoverEnd:
			text = CdataTable.Instance.GetLocalText(eLocalTextList.data_reload_comp);
			RequestDialog(CguiCoDlgConv.eTitle.confirm, text,
				new sDlgConvBtnInfo[]
				{
					new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
				});
			break;

		case eDlgID.recoverAlready:
			text = CdataTable.Instance.GetLocalText(eLocalTextList.data_reload_latest);
			RequestDialog(CguiCoDlgConv.eTitle.confirm, text,
				new sDlgConvBtnInfo[]
				{
					new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
				});
			break;

		case eDlgID.overLimit:
			text = CdataTable.Instance.GetLocalText(eLocalTextList.limit_over);
			RequestDialog(CguiCoDlgConv.eTitle.confirm, text,
				new sDlgConvBtnInfo[]
				{
					new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
				});
			break;

		case eDlgID.mainte:
			text = Cserver.masterDataResponse.message;
			RequestDialog(CdataTable.Instance.GetLocalText(eLocalTextList.maintenance), text,
				new sDlgConvBtnInfo[]
				{
					new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.official, CguiGaBtnDlg.eTexture.pink, true),
					new sDlgConvBtnInfo(1, CguiGaBtnDlg.eTexture.title, CguiGaBtnDlg.eTexture.red, true),
				});
			break;


		case eDlgID.contract:
			text = CdataTable.Instance.GetLocalText(eLocalTextList.go_contract);
			RequestDialog(CguiCoDlgConv.eTitle.confirm, text,
				new sDlgConvBtnInfo[]
				{
					new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
				});
			break;

		case eDlgID.contract_new:
			text = CdataTable.Instance.GetLocalText(eLocalTextList.go_contract_update);
			RequestDialog(CguiCoDlgConv.eTitle.confirm, text,
				new sDlgConvBtnInfo[]
				{
					new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
				});
			break;

		case eDlgID.go_init_load:
			text = CdataTable.Instance.GetLocalText(eLocalTextList.go_init_load);
			RequestDialog(CguiCoDlgConv.eTitle.confirm, text,
				new sDlgConvBtnInfo[]
				{
					new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
				});
			break;

		case eDlgID.push_regster_error:
			text = CdataTable.Instance.GetLocalText(eLocalTextList.push_regster_error);
			RequestDialog(CguiCoDlgConv.eTitle.confirm, text,
				new sDlgConvBtnInfo[]
				{
					new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
				});
			break;
		}
	}

    /// <summary>
    /// バージョンテキストのセット
    /// </summary>
    void SetVerText()
    {
        // Builds the version label, adding a second line with the public user ID when one is
        // known.
        CguiChangeSprite ver = _stateMgr[0].GetGui((int)eGui.version) as CguiChangeSprite;
        CfontObject font = ver.GetFontObject(0);

        string text = string.Empty;

        // The label starts with this fixed string, anchored upper-right, and becomes two lines
        // once an ID exists.
        text = "Version：1.0.14";
        font.SetAnchor(eFontAnchor.ur);

		// publicUserId
		if(string.IsNullOrEmpty(LorvariaWebManager.Instance.GetPublicUserId()) == false)
		{
			text += "\n" + "ID：" + LorvariaWebManager.Instance.GetPublicUserId();
		}
		
        font.SetFontSize(14);
        font.SetShadow(true);
        font.SetShadowColor(Color.black);
        ver.SetText(0,  text);
    }
}
