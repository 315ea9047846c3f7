/*
 * Shows a god's status and its detail dialogs, and manages the sprites that screen needs.
 * SetGodParam looks up master data for a CgodParam, records a resource id for each icon in
 * _loadId, and requests any id not already in _loadFileList. It also stores the attack, orb and
 * gauge values that the detail dialogs need. Run polls SetSprite each frame in the start state
 * until every recorded sprite is ready. It opens detail dialogs for gauge, orb and attack presses,
 * and steps the close sequence that cancels and releases the listed loads. Setting, run from
 * Begin, caches _guiAll and _guiAbi, and SetGodParam relies on both.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using elrinex.entity;
using sDlgConvBtnInfo = CflowBase.sDlgConvBtnInfo;
//============================================================================
// 召喚情報画面
//============================================================================
public class CgodStatusMini : CcoverBase
{
	// 画面上のオブジェクトメモリ
	private enum eGui
	{
		/// <summary>
		/// Index of the whole-screen gui in the state manager; IsEnd treats this gui not being
		/// drawn as the screen having ended.
		/// </summary>
		all = 0,	// 全体
		/// <summary>
		/// Index of the fade gui, which Setting tints black at 0.7 alpha behind dialogs.
		/// </summary>
		fade,		// 黒フェード(ダイアログ背景用)

		/// <summary>
		/// Count of the gui entries above.
		/// </summary>
		num,
	}

	// 入力部オブジェクトメモリ
	private enum eInput
	{
		input = 0,	// 入力ブロック
		scroll,		// スクロールパッド

	}

	// スプライトロードID
	private  struct sLoad
	{
		/// <summary>
		/// Each field holds a resource id requested by SetGodParam, and 0 means there is nothing to
		/// load or show, so SetSprite and InitSprite skip that slot. godId is the exception: it is
		/// the god id handed to SetGodIcon along with the icon.
		/// </summary>
		public int godId;
		public int godIcon;
		public int godEle;
		public int nameEle;
		public int str;
		public int coopStr;
		/// <summary>
		/// One slot per nonzero ability id, in the order those ids appear.
		/// </summary>
		public int[] ability;
		/// <summary>
		/// One slot per entry of the gem id array, matching _gemId by index.
		/// </summary>
		public int[] gem;
		/// <summary>
		/// Three slots for the kind icons of type-0 abilities, filled in order.
		/// </summary>
		public int[] vaild;
	}
	/// <summary>
	/// Replaced on each SetGodParam call, so ids from a previous god do not carry over.
	/// </summary>
	private sLoad _loadId;
	/// <summary>
	/// Resource ids this screen requested; Contains checks keep duplicates out, and the list is
	/// released both by the close sequence and by UnloadFile.
	/// </summary>
	private List<int> _loadFileList;

	/// <summary>
	/// Set by SetSprite once every recorded id has finished loading; while false, the start state
	/// calls SetSprite again each frame.
	/// </summary>
	private bool _loadEnd;

	// スクロールパッド
	[SerializeField] private CbuttonCtrl _scrPad;

	// 自クラスの状態
	private enum eState
	{
		non = -1,
		start = 0,	// 開始
		dialog,		// ダイアログ
		close,		// クローズ中
		end,		// 完了
	}
	private eState _state;
	/// <summary>
	/// Sub-step counter for the close state; SetState resets it to 0 so the close sequence starts
	/// from its first step.
	/// </summary>
	private byte _wait;
	/// <summary>
	/// Accumulates frame time in Run and is reset by SetState.
	/// </summary>
	private float _time;
	/// <summary>
	/// While true, Run uses a frame time of 0.
	/// </summary>
	private bool _pause;
	private CguiStgmAll _guiAll;
	private CguiStgmAbility _guiAbi;
	/// <summary>
	/// Menu button index read in the start state, where -1 means no press; it is set to 0 when
	/// Escape closes the screen.
	/// </summary>
	private int _pushNum;
	/// <summary>
	/// Set by SetBtnTutorial; Setting then disables the detail and training buttons again.
	/// </summary>
	private bool _tuto;
	/// <summary>
	/// Applied to the gui on the next Open.
	/// </summary>
	private bool _deckEdit;
	// ゲージの種類
	private int _moveType;
	/// <summary>
	/// Attack master ids kept for the attack detail dialogs opened in Run.
	/// </summary>
	private int _strId;
	private int _coopStrId;
	/// <summary>
	/// Orb ids copied from the god's gemID; an orb press i reads element i-1.
	/// </summary>
	private int[] _gemId;

	// ステートマネージャ部オブジェクトメモリ
	private enum eStateType
	{
		main = 0,	// メイン
	}

	// ステートマネージャの状態
	private enum eManagerState
	{
		idle = 0,	// アイドル中
		end,		// 完了
	}

	// プロパティ --------------------------
	public int pushNum { get { return _pushNum; } }
	
	//============================================================================
	// オープン
	//----------------------------------------------------------------------------
	// @param  void
	//----------------------------------------------------------------------------
	// @return  void
	//============================================================================
	public override void Open()
	{
		// Restarts only once the screen is no longer drawn, so calling Open while it is showing
		// changes nothing.
		if (IsEnd() == true) {
			SetState(eState.start);
			_stateMgr[(int)eStateType.main].SetState((int)eManagerState.idle);
			SetBtnEnableAll(true);
			_guiAll.SetDeckEdit(_deckEdit);
		}
	}

	//============================================================================
	// フェードアウト〜消滅
	//----------------------------------------------------------------------------
	// @param  void
	//----------------------------------------------------------------------------
	// @return  void
	//============================================================================
	public override void Close()
	{
		// Only switches the state; Run's close branch carries out the work over the following
		// frames.
		SetState(eState.close);
	}

	//============================================================================
	// 状態の終了確認
	//------------------------------------------------------------------------
	// @param  void
	//------------------------------------------------------------------------
	// @return  true ：終了
	//	        false：稼働中
	//============================================================================
	public override bool IsEnd()
	{
		// The screen counts as ended once its whole-screen gui is no longer drawn.
		return(_stateMgr[(int)eStateType.main].IsDraw((int)eGui.all) == false);
	}

	//============================================================================
	// 自クラスの状態の変更
	//----------------------------------------------------------------------------
	// @param  state	：自クラスの状態
	//----------------------------------------------------------------------------
	// @return  void
	//============================================================================
	private void SetState(eState state)
	{
		// Resets the step counter and timer so every state starts at zero; the close branch
		// depends on _wait being 0 on entry.
		_state = state;
		_wait  = 0;
		_time  = 0;
	}

	//============================================================================
	// ボタンの出現許可一括処理
	//----------------------------------------------------------------------------
	// @param	enable : true 　：　出現許可
	//           		 false　：　出現拒否
	//----------------------------------------------------------------------------
	// @return  void
	//============================================================================
	private void SetBtnEnableAll(bool flg)
	{
		// Enables or disables the scroll pad and every menu button together.
		_scrPad.SetBtnEnable(flg);
		_guiAll.GetMenuCtrl().SetBtnEnableAll(flg);
	}
	
	//============================================================================
	// 画面全体の表示設定
	//----------------------------------------------------------------------------
	// @param  void
	//----------------------------------------------------------------------------
	// @return  void
	//============================================================================
	private void Setting()
	{
		// The gui lookup happens once; child 0 of the whole-screen gui is cast to CguiStgmAll, and
		// the ability gui comes from it.
		if(_guiAll == null)
		{
			_guiAll = _stateMgr[(int)eStateType.main].GetGui((int)eGui.all).GetChildInfo(0).gui as CguiStgmAll;
			_guiAbi = _guiAll.GetAbiClass();
		}

		// Reapplies the tutorial button lock each time Begin runs.
		if (_tuto == true)	// チュートリアル中は詳しい情報を押せないようにする。
		{
			SetBtnTutorial();
		}

		// 属性アイコンのロード
		List<ElementMasterData> eleList = Cserver.GetMasterElementSimple(false);
		// Element icons are indexed by their position in the master list and use the same first
		// resource ids that LoadFile requests.
		for (int i = 0; i < eleList.Count; ++i)
		{
			Sprite spr = CresourceManager.Instance.GetAsset((int)eleList[i].resourceId[0]) as Sprite;
			_guiAll.SetElementIcon(i, spr);
		}

		// スクロールパッドのセット
		_guiAll.SetScrollPad(_scrPad);

		// フェードのセット

		var fade = _stateMgr[(int)eStateType.main].GetGui((int)eGui.fade) as CfadeCtrl;
		// Black at 70% opacity for the dialog background.
		fade.SetFadeColor(new Color(0, 0, 0, 0.7f));

		// ボタン反応禁止
		SetBtnEnableAll(false);
	}

	//============================================================================
	// ステートマネージャを持っているクラスの入力インターフェースの登録
	//----------------------------------------------------------------------------
	// @param  void
	//----------------------------------------------------------------------------
	// @return  void
	//============================================================================
	public override void SetGuiInput(prironor.ui.CmtUIEventSystem input)
	{
		// Input goes to the whole-screen gui, while scroll input is routed separately to the
		// scroll pad.
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.all, input);
	}
	public override void SetScrollInput(prironor.ui.CmtUIEventSystem input)
	{
		_scrPad.SetEventSystem(input);
	}

	//============================================================================
	// 初期化
	//----------------------------------------------------------------------------
	// @param  void
	//----------------------------------------------------------------------------
	// @return  void
	//============================================================================
	protected override void Init()
	{
		// Starts with no state; the state only becomes start when Open is called.
		_state = eState.non;
		_time  = 0;
		_wait  = 0;
		_pause = false;
		// Created here, so UnloadFile and the close sequence can walk it even if SetGodParam was
		// never called.
		_loadFileList = new List<int>();
	}

	//============================================================================
	// ファイルのロード(毎回同じファイルの予定)
	//----------------------------------------------------------------------------
	// @param  void
	//----------------------------------------------------------------------------
	// @return  void
	//============================================================================
	protected override void LoadFile()
	{
		// ファイルの数だけ
		var eleList = Cserver.GetMasterElementSimple(false);
		// Requests the first resource of each element for the icons that Setting assigns.
		for (int i = 0; i < eleList.Count; ++i)
		{
			// ロード
			CresourceManager.Instance.Load((int)eleList[i].resourceId[0], true, true);
		}
	}

	//============================================================================
	// アンロード
	//----------------------------------------------------------------------------
	// @param  void
	//----------------------------------------------------------------------------
	// @return  void
	//============================================================================
	protected override void UnloadFile()
	{
		// ファイルの数だけ
		var eleList = Cserver.GetMasterElementSimple(false);
		// Releases the same element resources that LoadFile requested.
		for (int i = 0; i < eleList.Count; ++i)
		{
			// ロードを解除
			CresourceManager.Instance.Unload((int)eleList[i].resourceId[0], true);
		}
		// Also releases any per-god resources still listed, for example when the screen is
		// unloaded without finishing the close sequence.
		for (int i = 0; i < _loadFileList.Count; ++i)
		{
			// ロードを解除
			CresourceManager.Instance.Unload(_loadFileList[i], true);
		}
		_loadFileList.Clear();
	}

	//============================================================================
	// 破棄
	//----------------------------------------------------------------------------
	// @param  void
	//----------------------------------------------------------------------------
	// @return  void
	//============================================================================
	protected override void Term()
	{
	}

	//============================================================================
	// 開始
	//----------------------------------------------------------------------------
	// @param  void
	//----------------------------------------------------------------------------
	// @return  void
	//============================================================================
	protected override void Begin()
	{
		// Setting runs here, before any SetGodParam call can use the cached guis.
		Setting();
	}

	//============================================================================
	// 稼働
	//----------------------------------------------------------------------------
	// @param  void
	//----------------------------------------------------------------------------
	// @return  void
	//============================================================================
	protected override void Run()
	{
		int i;

		//------------------------------------
		//ローカル変数宣言
		//------------------------------------
		float dt = Ctime.GetUpdate();

		//------------------------------------
		//動作停止
		//------------------------------------
		if(_pause == true)
		{
			// Pausing freezes only the timer; the state machine below still runs.
			dt = 0;
		}

		//------------------------------------
		//	クローズボタンを押したら
		//------------------------------------
		if (IsEndDialog(3) == true &&
			IsEndDialog(0) == true &&
			CresourceManager.Instance.IsEnd() == true)
		{ //チュートリアル中は閉じるボタンを封じる
			// Escape is checked only when dialogs 3 and 0 are finished and the resource manager is
			// idle, and it is ignored while _tutorialFlg is set; it closes the screen with
			// _pushNum 0.
			bool cancelButtonPush = Input.GetKeyDown(KeyCode.Escape) && !_tutorialFlg;

			if (cancelButtonPush)
			{
				_pushNum = 0;
				Close();
			}
		}

		//------------------------------------
		//状態遷移
		//------------------------------------
		switch(_state)
		{
		case eState.start:	// 開始

			// 決定ボタン押下チェック
			_pushNum = _guiAll.GetMenuCtrl().GetPushBtn();

			// Keeps retrying the sprites that were still loading when SetGodParam ran.
			if (_loadEnd == false)
			{
				SetSprite();
			}
			// Any menu button press closes the screen, and the caller reads the index through
			// pushNum.
			if (_pushNum != -1)
			{
				Close();
			}


			// スキル判定
			i = _guiAll.GetMovePress();
			// Press codes: 0 is the gauge, 1 to 11 are orb slots, and -1 means no press, in which
			// case the attack icons are checked next.
			switch (i)
			{
			case 0:
				// ゲージ詳細
				SetState(eState.dialog);
				ClearDialogInfo(0);

				if (_moveType == 0)
				{
					RequestDialog(0, Cserver.GetMasterTextText(308), Cserver.GetMasterTextText(386),
						new sDlgConvBtnInfo[]{
											new sDlgConvBtnInfo(0,
											CguiGaBtnDlg.eTexture.close,
											CguiGaBtnDlg.eTexture.pink,
											true),
									},
									null);
				}
				else if (_moveType == 1)
				{
					RequestDialog(0, Cserver.GetMasterTextText(309), Cserver.GetMasterTextText(387),
						new sDlgConvBtnInfo[]{
											new sDlgConvBtnInfo(0,
											CguiGaBtnDlg.eTexture.close,
											CguiGaBtnDlg.eTexture.pink,
											true),
									},
									null);
				}
				StartDialog(0);
				break;
			default:

				// オーブ詳細
				if (1 <= i && i <= 11)
				{
					// Orb slots are 1-based, so a press of 3 opens the orb _gemId[2].
					int num = i - 1;
					var masterData = Cserver.GetMasterOrb(_gemId[num]);
					// Nothing opens and the state stays start when the orb id has no master data.
					if (masterData != null)
					{
						SetState(eState.dialog);
						ClearDialogInfo(0);
						RequestDialog(0, masterData.name,
							masterData.description,
							new sDlgConvBtnInfo[]{
												new sDlgConvBtnInfo(0,
												CguiGaBtnDlg.eTexture.close,
												CguiGaBtnDlg.eTexture.pink,
												true),
										},
										null);
						StartDialog(0);
					}
				}
				break;
			}

			// 技詳細
			if (i == -1)
			{
				// 0 opens the main attack and 1 opens the cooperative attack, each only when its
				// master data exists.
				i = _guiAll.GetShotPress();
				switch (i)
				{
				case 0:
					var masterData = Cserver.GetMasterAttack(_strId);
					if (masterData != null)
					{
						SetState(eState.dialog);
						ClearDialogInfo(0);
						RequestDialog(0, masterData.name, masterData.description,
							new sDlgConvBtnInfo[]{
												new sDlgConvBtnInfo(0,
												CguiGaBtnDlg.eTexture.close,
												CguiGaBtnDlg.eTexture.pink,
												true),
										},
										null);
						StartDialog(0);
					}
					break;
				case 1:
					var coopMasterData = Cserver.GetMasterAttack(_coopStrId);
					if (coopMasterData != null)
					{
						SetState(eState.dialog);
						ClearDialogInfo(0);
						RequestDialog(0, coopMasterData.name, coopMasterData.description,
							new sDlgConvBtnInfo[]{
												new sDlgConvBtnInfo(0,
												CguiGaBtnDlg.eTexture.close,
												CguiGaBtnDlg.eTexture.pink,
												true),
										},
										null);
						StartDialog(0);
					}
					break;
				}
			}
			break;
		case eState.dialog:	// ダイアログ
			// Returns to start once dialog 0 closes, so presses are read again.
			if (IsEndDialog(0) == true)
			{
				SetState(eState.start);
			}
			break;
		case eState.close:	// クローズ中
			// The close sequence uses one step per frame: disable buttons, cancel unfinished
			// loads, wait for resources, then end the manager and release everything.
			if (_wait == 0)
			{
				SetBtnEnableAll(false);
				_wait = 1;
			}
			else if (_wait == 1)
			{
				// Cancels only loads that have not finished yet.
				for (i = 0; i < _loadFileList.Count; ++i)
				{
					if (CresourceManager.Instance.IsEnd(_loadFileList[i], false) == false)
					{
						CresourceManager.Instance.Cancel(_loadFileList[i]);
					}
				}
				_wait = 2;
			}
			else if (_wait == 2)
			{	// リソース待ち
				_wait = 3;
				var temp = true;
				for (i = 0; i < _loadFileList.Count; ++i)
				{
					if (CresourceManager.Instance.IsEnd(_loadFileList[i], false) == false &&
						CresourceManager.Instance.IsCancel(_loadFileList[i]) == false)
					{
						temp = false;
						break;
					}
				}
				if (temp == true)
				{
					_wait = 3;
				}
			}
			else if (_wait == 3)
			{	// 破棄
				// Ends the state manager and this class, then releases every listed resource and
				// clears the list, so UnloadFile finds none of them afterward.
				_wait = 4;

				//画面ステージを選択ステージへ
				_stateMgr[(int)eStateType.main].SetState((int)eManagerState.end);

				SetState(eState.end);
				for (i = 0; i < _loadFileList.Count; ++i)
				{
					CresourceManager.Instance.Unload(_loadFileList[i], true);
				}
				_loadFileList.Clear();
			}
			break;
		case eState.end:
			break;
		}


		//次に進むっぽ
		_time += dt;
	}

	//============================================================================
	// GUI計算
	//----------------------------------------------------------------------------
	// @param  void
	//----------------------------------------------------------------------------
	// @return  void
	//============================================================================
	protected override void CalcGui()
	{
	}
	// セットゴッド
	public void SetGodParam(CgodParam param)
	{
		// A null param leaves the screen unchanged.
		if (param != null)
		{
			elrinex.entity.AttackMasterData strData = Cserver.GetMasterAttack(param.strID);
			elrinex.entity.AttackMasterData coopData = Cserver.GetMasterAttack(param.coopStrID);
			elrinex.entity.ElementMasterData eleData =  Cserver.GetMasterElement(param.elementID );
			GodMasterData godData = Cserver.GetMasterGod(param.godID);
			RarityMasterData rarityData = Cserver.GetMasterRarity( godData.rarityId );

			// The gui receives the whole param before any sprite has been resolved.
			_guiAll.SetGodData(param);		//ゴッドのデータを入れておく

			// Cleared so Run polls sprites for the new god.
			_loadEnd = false;
			// Fresh ids so slots from an earlier character are not reused; ability and gem stay
			// empty and the three kind slots stay 0 when abilityID or gemID is null.
			_loadId = new sLoad();
			_loadId.ability = new int[0];
			_loadId.vaild = new int[3];
			_loadId.gem = new int[0];
			// The gauge type and both attack ids are kept for the detail dialogs opened in Run.
			_moveType = godData.moveType;
			_strId = (int)strData.id;
			_coopStrId = (int)coopData.id;

			//------------------------------------
			//ロード拡張
			//------------------------------------
			// 技
			if (strData.gameResourceId != 0)
			{
				// Every resource below follows the same pattern: record the id, then add it to the
				// list and request it only if it is not listed yet. For example, equal main and
				// cooperative attack resources lead to one Load.
				_loadId.str = (int)strData.gameResourceId;
				if (_loadFileList.Contains(_loadId.str) == false)
				{
					_loadFileList.Add(_loadId.str);
					CresourceManager.Instance.Load(_loadId.str, true, true);
				}
			}
			if (coopData.gameResourceId != 0)
			{
				_loadId.coopStr = (int)coopData.gameResourceId;
				if (_loadFileList.Contains(_loadId.coopStr) == false)
				{
					_loadFileList.Add(_loadId.coopStr);
					CresourceManager.Instance.Load(_loadId.coopStr, true, true);
				}
			}
			// １枚絵
			if (param.res_icon != 0)
			{
				// The god id is stored with the icon id because SetGodIcon needs both.
				_loadId.godIcon = param.res_icon;
				_loadId.godId = param.godID;
				if (_loadFileList.Contains(_loadId.godIcon) == false)
				{
					_loadFileList.Add(_loadId.godIcon);
					CresourceManager.Instance.Load(_loadId.godIcon, true, true);
				}
			}
			// 属性
			if (eleData.resourceId[0] != 0)
			{
				// The element's first resource is also the one LoadFile requested, so the Contains
				// check may still add it to the per-god list.
				_loadId.godEle = (int)eleData.resourceId[0];
				if (_loadFileList.Contains(_loadId.godEle) == false)
				{
					_loadFileList.Add(_loadId.godEle);
					CresourceManager.Instance.Load(_loadId.godEle, true, true);
				}
			}
			// 名前
			if (eleData.resourceId.Length > 4)
			{
				// Above 3 stars, the name plate uses element resource 4; otherwise it uses
				// resource 5 when present. With 3 stars and only five resources, nameEle stays 0
				// and nothing is requested.
				if (rarityData.starNum > 3)
				{
					_loadId.nameEle = (int)eleData.resourceId[4];
				}
				else if (eleData.resourceId.Length > 5)
				{
					_loadId.nameEle = (int)eleData.resourceId[5];
				}
				if (_loadId.nameEle != 0)
				{
					if (_loadFileList.Contains(_loadId.nameEle) == false)
					{
						_loadFileList.Add(_loadId.nameEle);
						CresourceManager.Instance.Load(_loadId.nameEle, true, true);
					}
				}
			}
			// アビリティ
			if (param.abilityID != null)
			{
				// couId counts the kind icons stored so far, capped at three.
				int num = 0;
				int couId = 0;

				var len = param.abilityID.Length;
				for (int i = 0; i < len; ++i)
				{
					// Only nonzero ability ids count toward the scroll size, and they fill its
					// slots in order.
					if (param.abilityID[i] != 0) num++;
				}
				// The scroll is sized by the nonzero ids; abilityID {5, 0, 7} gives 2 slots, with
				// id 5 in slot 0 and id 7 in slot 1.
				_guiAbi.SetScrollNum(num);
				_loadId.ability = new int[num];
				num = 0;
				_loadId.vaild = new int[3];

				for (int i = 0; i < len; ++i)
				{
					if (param.abilityID[i] != 0)
					{
						// The slot advances even when the master data or its icon is missing, so
						// later abilities keep their positions.
						int slot = num++;
						elrinex.entity.AbilityMasterData masterData =  Cserver.GetMasterAbility( param.abilityID[i] );
						if (masterData != null)
						{
							if (masterData.resourceId != null)
							{
								//resourceIdにアビリティのアイコンを格納しました。
								_guiAbi.SetAbiData(slot, masterData.name, masterData.description);

								// Name and description are set whenever resourceId is non-null,
								// but the icon needs at least one entry.
								if (masterData.resourceId.Length > 0)
								{
									_loadId.ability[slot] = (int)masterData.resourceId[0];
									if (_loadFileList.Contains(_loadId.ability[slot]) == false)
									{
										_loadFileList.Add(_loadId.ability[slot]);
										CresourceManager.Instance.Load(_loadId.ability[slot], true, true);
									}

									//特定のアビリティの時はそいつのIconを設定
									if (masterData.type == 0 && couId < 3)
									{
										// For a type-0 ability, value1 is looked up as a kind, and
										// the kind's first icon fills the next of three vaild
										// slots; a fourth such ability gets no icon.
										KindMasterData kindData = Cserver.GetMasterKind(masterData.value1);
										if (kindData != null && 1 <= kindData.iconFileId.Length)
										{
											_loadId.vaild[couId] = (int)kindData.iconFileId[0];		// この値が0以外ならリソースをロードしてねサイン
											if (_loadFileList.Contains(_loadId.vaild[couId]) == false)
											{
												_loadFileList.Add(_loadId.vaild[couId]);
												CresourceManager.Instance.Load(_loadId.vaild[couId], true, true);
											}
											couId++;
										}	

									}
								}
							}
						}
					}
				}
			}
			// オーブ
			if (param.gemID != null)
			{
				var len = param.gemID.Length;
				// Both arrays match gemID in length, zero ids included, so slot i always
				// corresponds to gemID[i].
				_loadId.gem = new int[len];
				_gemId = new int[len];
				for (int i = 0; i < len; ++i)
				{
					OrbMasterData orbData =  Cserver.GetMasterOrb( param.gemID[i] );
					_gemId[i] = param.gemID[i];
					// Orbs without master data or with a zero first icon id leave their slot at 0,
					// and SetSprite skips it.
					if (orbData != null && orbData.iconFileId[0] != 0)
					{
						_loadId.gem[i] = (int)orbData.iconFileId[0];
						if (_loadFileList.Contains(_loadId.gem[i]) == false)
						{
							_loadFileList.Add(_loadId.gem[i]);
							CresourceManager.Instance.Load(_loadId.gem[i], true, true);
						}
					}
				}
			}
			else
			{
				// With no gem ids, the ability gui's object count is set to 0.
				_guiAbi.InitSetObjectNum(0);
			}

			// スプライト初期化
			InitSprite();
			// InitSprite blanks the slots being replaced, and SetSprite then shows whatever has
			// already loaded; Run picks up the rest.
			SetSprite();
		}
	}

	private void SetSprite()
	{
		// Stays true only if every nonzero id has finished loading; a single pending id keeps
		// polling alive.
		bool temp = true;
		Sprite spr = null;

		if (_loadId.str != 0)
		{
			if (CresourceManager.Instance.IsEnd(_loadId.str, false) == true)
			{
				// The asset is cast with as, so a non-Sprite asset is passed on as null.
				spr = CresourceManager.Instance.GetAsset(_loadId.str) as Sprite;
				_guiAll.SetMShotIcon(spr);
			}
			else
			{
				temp = false;
			}
		}
		if (_loadId.coopStr != 0)
		{
			if (CresourceManager.Instance.IsEnd(_loadId.coopStr, false) == true)
			{
				spr = CresourceManager.Instance.GetAsset(_loadId.coopStr) as Sprite;
				_guiAll.SetCShotIcon(spr);
			}
			else
			{
				temp = false;
			}
		}
		if (_loadId.godIcon != 0)
		{
			if (CresourceManager.Instance.IsEnd(_loadId.godIcon, false) == true)
			{
				spr = CresourceManager.Instance.GetAsset(_loadId.godIcon) as Sprite;
				_guiAll.SetGodIcon(spr, _loadId.godId);
			}
			else
			{
				temp = false;
			}
		}
		if (_loadId.godEle != 0)
		{
			if (CresourceManager.Instance.IsEnd(_loadId.godEle, false) == true)
			{
				spr = CresourceManager.Instance.GetAsset(_loadId.godEle) as Sprite;
				_guiAll.SetGodElement(spr);
			}
			else
			{
				temp = false;
			}
		}
		if (_loadId.nameEle != 0)
		{
			if (CresourceManager.Instance.IsEnd(_loadId.nameEle, false) == true)
			{
				spr = CresourceManager.Instance.GetAsset(_loadId.nameEle) as Sprite;
				_guiAll.SetNameEle(spr);
			}
			else
			{
				temp = false;
			}
		}
		// ability, vaild and gem are never null here; SetGodParam sets them even when its id
		// arrays are null.
		for (int i = 0; i < _loadId.ability.Length; ++i)
		{
			if (_loadId.ability[i] != 0)
			{
				if (CresourceManager.Instance.IsEnd(_loadId.ability[i], false) == true)
				{
					spr = CresourceManager.Instance.GetAsset(_loadId.ability[i]) as Sprite;
					_guiAbi.SetAbiIcon(i, spr);
				}
				else
				{
					temp = false;
				}
			}
		}
		// Kind icon slots map directly to SetValidIcon indices 0 to 2.
		for (int i = 0; i < _loadId.vaild.Length; ++i)
		{
			if (_loadId.vaild[i] != 0)
			{
				if (CresourceManager.Instance.IsEnd(_loadId.vaild[i], false) == true)
				{
					spr = CresourceManager.Instance.GetAsset(_loadId.vaild[i]) as Sprite;
					_guiAll.SetValidIcon(i, spr);
				}
				else
				{
					temp = false;
				}
			}
		}
		for (int i = 0; i < _loadId.gem.Length; ++i)
		{
			if (_loadId.gem[i] != 0)
			{
				if (CresourceManager.Instance.IsEnd(_loadId.gem[i], false) == true)
				{
					spr = CresourceManager.Instance.GetAsset(_loadId.gem[i]) as Sprite;
					// The orb id is passed with its icon; both come from the same index.
					_guiAll.SetGemIcon(i, spr, _gemId[i]);
				}
				else
				{
					temp = false;
				}
			}
		}

		// Polling stops once this is true; a later SetGodParam sets it back to false.
		_loadEnd = temp;

		// 派生スキルの見た目描画
		if (_loadEnd)
		{
			// The ability gui redraws only after every sprite is in place.
			_guiAbi.UpdateAbi();
		}
	}

	private void InitSprite()
	{
		// Only slots that have a resource are blanked here, but every vaild and gem slot is
		// cleared whether or not it holds an id.
		if (_loadId.str != 0)
		{
			_guiAll.SetMShotIcon(null);
		}
		if (_loadId.coopStr != 0)
		{
			_guiAll.SetCShotIcon(null);
		}
		if (_loadId.godIcon != 0)
		{
			_guiAll.SetGodIcon(null,0);
		}
		if (_loadId.godEle != 0)
		{
			_guiAll.SetGodElement(null);
		}
		if (_loadId.nameEle != 0)
		{
			_guiAll.SetNameEle(null);
		}
		for (int i = 0; i < _loadId.ability.Length; ++i)
		{
			if (_loadId.ability[i] != 0)
			{
				_guiAbi.SetAbiIcon(i, null);
			}
		}
		for (int i = 0; i < _loadId.vaild.Length; ++i)
		{
			_guiAll.SetValidIcon(i, null);
		}
		for (int i = 0; i < _loadId.gem.Length; ++i)
		{
			_guiAll.SetGemIcon(i, null, 0);
		}
	}

	public void SetBtnTutorial()
	{
		// Recording the flag lets Setting reapply the lock on the next Begin.
		_tuto = true;
		// Looks up the gui directly instead of using _guiAll, so this also works before Setting
		// has cached it.
		CguiStgmAll all = _stateMgr[(int)eStateType.main].GetGui((int)eGui.all).GetChildInfo(0).gui as CguiStgmAll;
		if (all != null)
		{
			all.SetBtnEnable(CguiStgmAll.eBtn.detail, false);
			all.SetBtnEnable(CguiStgmAll.eBtn.training, false);
		}
	}

	//デッキ編集か、そうでないか、
	public void SetDeckEdit(bool flg)
	{
		// Takes effect on the next Open, which passes the flag to the gui.
		_deckEdit = flg;
	}
}
