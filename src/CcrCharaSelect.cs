/*
 * Character selection cover: it shows every entry of the CcharaBox singleton, sorted ascending, as
 * buttons on the charaSelect GUI of the first state manager. It closes when a frame button is
 * pressed, or when Escape is pressed while dialog 3 reports ended. Open registers per-character
 * resource IDs in _loadData, fills names and gift effect info, and puts the manager into idle.
 * Each Run then resolves those IDs into sprites while loaded. Gift effect icons are rechecked on
 * every Open, and UnloadFile releases both fixed and effect resources. Slot numbers everywhere are
 * positions in the sorted box, so lookups sort first.
 */
using UnityEngine;
using System;
using elrinex.entity;

public class CcrCharaSelect : CcoverBase
{
	//===================================================================
	//変数
	//===================================================================
	//状態
	private eState _state = eState.non;
	//経過時間
	private float _time = 0.0f;
	//一時停止
	private bool _pause = false;

	//guiの状態
	private enum eGui : int
	{
		/// <summary>
		/// These values index GetGui on the first state manager; num is the count.
		/// </summary>
		charaSelect = 0,
		fade,

		num
	}

	//入力の種類
	private enum eInput : int
	{
		input,
		scroll,
	}

	//制御状態の種類
	private enum eStateType : int
	{
		main,
	}

	//管理状態
	private enum eManagerState : int
	{
		/// <summary>
		/// Passed to _stateMgr[0].SetState: idle on Open and end on Close.
		/// </summary>
		non = -1,
		idle,
		end,
	}

	//状態
	private enum eState : int
	{
		non = -1,
		start,
		end,
	}

	//ロードデータ
	private struct sLoadData
	{
		/// <summary>
		/// Resource IDs per sorted character slot; 0 means nothing is loaded and is skipped on
		/// unload and sprite lookup.
		/// </summary>
		public int res_element;
		public int res_training;
		public int res_itemEff;
		public int res_frame;
	}

	//ロードデータ
	private sLoadData[] _loadData = null;
	//ロードしているか
	private bool _load = false;

	/**
	* バナー画像設定
	*/
	public void SetUpdateIcon(int charaID, bool updateIcn)
	{
		// Returns -1 when the ID is not in the box, in which case the GUI is left untouched.
		int idx = GetCharaIndex(charaID);
		if( idx != -1)
		{
			CguiCrCsDspAll dspAll = _stateMgr[0].GetGui((int)eGui.charaSelect) as CguiCrCsDspAll;
			dspAll.SetUpdateIcon(idx, updateIcn);
		}
	}

	/**
	* 入室の状態を設定
	*/
	public void SetEnableStudent(int charaID, bool enable)
	{
		int idx = GetCharaIndex(charaID);
		if( idx != -1)
		{
			CguiCrCsDspAll dspAll = _stateMgr[0].GetGui((int)eGui.charaSelect) as CguiCrCsDspAll;
			dspAll.SetBtnEnable(idx, enable);
		}
	}

	/**
	* indexを取得
	*/
	private int GetCharaIndex(int charaID)
	{
		int i = 0;
		int idx = -1;
		CcharaParam param = null;

		// Sorting first keeps the returned position in line with the button order SettingCharaGui
		// builds with the same sort; the first match wins.
		CcharaBox.Instance.Sort(0, eSortOrder.ascending);
		for(i = 0; i < CcharaBox.Instance.GetParamCount(); i++)
		{
			param = CcharaBox.Instance.GetParam(i);
			if(param != null && param.charaID == charaID)
			{
				idx = i;
				break;
			}
		}

		return idx;
	}

	/**
	* スキップ
	*/
	public void Skip()
	{
		CguiCrCsDspAll dspAll = _stateMgr[0].GetGui((int)eGui.charaSelect) as CguiCrCsDspAll;
		dspAll.Skip();
	}

	/**
	* 押下キャラの情報を取得
	*/
	public CcharaParam GetPushCharaCp()
	{
		CcharaParam param = null;

		CguiCrCsDspAll dspAll = _stateMgr[0].GetGui((int)eGui.charaSelect) as CguiCrCsDspAll;
		// Returns null when no button is pressed (-1); otherwise the button index is used directly
		// as the box position.
		if(dspAll.GetPushCharaBtn() != -1)
		{
			param = CcharaBox.Instance.GetParam(dspAll.GetPushCharaBtn());
		}

		return param;
	}

	/**
	* 押下キャラのステータス情報を取得
	*/
	public CcharaParam GetPushCharaStatusCp()
	{
		CcharaParam param = null;

		CguiCrCsDspAll dspAll = _stateMgr[0].GetGui((int)eGui.charaSelect) as CguiCrCsDspAll;
		// Same rule as GetPushCharaCp, but using the status button index.
		if(dspAll.GetPushCharaStatusBtn() != -1)
		{
			param = CcharaBox.Instance.GetParam(dspAll.GetPushCharaStatusBtn());
		}

		return param;
	}

	/**
	* インゲームリソース出力
	*/
	private void SettingLoadData()
	{
		CguiCrCsDspAll dspAll = _stateMgr[0].GetGui((int)eGui.charaSelect) as CguiCrCsDspAll;
		int i = 0;
		Sprite training = null;
		Sprite element = null;
		Sprite itemEff = null;
		Sprite frame = null;
		// For each slot, nonzero IDs are resolved through the resource manager; zero IDs and
		// assets that are not Sprites give null. Training, element and frame go to one call, and
		// the effect icon goes to another.
		for (i = 0; i < _loadData.Length; i++)
		{
			training = null;
			element = null;
			itemEff = null;
			frame = null;
			
			if (_loadData[i].res_training != 0)
			{
				training = CresourceManager.Instance.GetAsset(_loadData[i].res_training) as Sprite;
			}
			if (_loadData[i].res_element != 0)
			{
				element = CresourceManager.Instance.GetAsset(_loadData[i].res_element) as Sprite;
			}
			if (_loadData[i].res_itemEff != 0)
			{
				itemEff = CresourceManager.Instance.GetAsset(_loadData[i].res_itemEff) as Sprite;
			}
			if (_loadData[i].res_frame != 0)
			{
				frame = CresourceManager.Instance.GetAsset(_loadData[i].res_frame) as Sprite;
			}
			dspAll.SetCharaSprite(i, training, element, frame);
			dspAll.SetItemEff(i, itemEff);
		}
	}

	/**
	* 開始
	*/
	public override void Open()
	{
		// Resources are registered before the GUI is filled; only then is the state set to start
		// and the manager set to idle.
		LoadData();
		SettingCharaGui();
		//開始
		SetState(eState.start);
		_stateMgr[0].SetState((int)eManagerState.idle, false);
	}

	/**
	* 終了
	*/
	public override void Close()
	{
		//終了
		_stateMgr[0].SetState((int)eManagerState.end, false);
	}

	/**
	* 終了判定
	*/
	public override bool IsEnd()
	{
		// Finished once the main state no longer draws, which follows the end state requested by
		// Close.
		return !_stateMgr[0].IsDraw((int)eStateType.main);
	}

	/**
	* 状態の設定
	*/
	private void SetState(eState state)
	{
		_state = state;
		_time = 0.0f;
	}

	/**
	* セッティング
	*/
	private void Setting()
	{
		//遷移用フェード
		CfadeCtrl fade = _stateMgr[0].GetGui((int)eGui.fade) as CfadeCtrl;
		// A half-transparent black fade lasting 0.5 seconds for transitions.
		fade.SetFadeColor(new Color(0.0f, 0.0f, 0.0f, 0.5f));
		fade.SetMaxTime(0.5f);
	}

	/**
	* キャラ情報の参照
	*/
	private void SettingCharaGui()
	{
		CguiCrCsDspAll dspAll = _stateMgr[0].GetGui((int)eGui.charaSelect) as CguiCrCsDspAll;
		// Buttons are cleared before refilling, so each Open rebuilds the list from the current
		// box contents.
		dspAll.ClearBtn();
		int i = 0;
		int count = CcharaBox.Instance.GetParamCount();

		CcharaBox.Instance.Sort(0, eSortOrder.ascending);

		for (i = 0; i < count; i++)
		{
			CcharaParam param = CcharaBox.Instance.GetParam(i);
			// A null param hides that slot instead of filling it.
			if(param != null)
			{
				//生徒情報
				CmenuUtility.eEffSize effSize = CmenuUtility.eEffSize.non;
				//マスターギフトのデータを取得
				GiftMasterData giftMasterData = null;
				GiftEffectMasterData effMasterData = null;
				DateTime dateTime = new DateTime();
				// A giftID of 0 skips the lookups; effect size and end time are set only when both
				// the gift and its effect master exist, and otherwise stay non and a default
				// DateTime.
				if(param.giftID != 0)
				{
					giftMasterData = Cserver.GetMasterGift(param.giftID);
					if (giftMasterData != null)
					{
						//マスターギフトエフェクトのデータを取得
						if (giftMasterData.giftEffectId != 0)
						{
							effMasterData = Cserver.GetMasterGiftEffect(giftMasterData.giftEffectId);
						}
					}
				}
				
				if(giftMasterData != null && effMasterData != null)
				{
					effSize = CmenuUtility.GetEffType(effMasterData);
					dateTime = param.giftendEffectTime;
				}
				//お気に入りの状態
				bool favorite = param.favorite;
				//カウンターの種類
				CmenuUtility.eMotIcon motType = CmenuUtility.GetMotIcon(param.motivation);
				//生徒情報
				dspAll.SetCharaInfo(i, param.name, favorite, motType, effSize, param.lv);
				//エフェクト終了時間を格納
				dspAll.SetEffEndTime(i, dateTime);
			}
			else
			{
				dspAll.SetCharaHide(i);
			}
		}
	}

	/**
	* GUI入力更新設定
	*/
	public override void SetGuiInput(prironor.ui.CmtUIEventSystem input)
	{
		_stateMgr[0].SetGuiInput((int)eGui.charaSelect, input);
	}

	/**
	* スクロール入力更新設定
	*/
	public override void SetScrollInput(prironor.ui.CmtUIEventSystem input)
	{
	}

	/**
	* 初期化
	*/
	protected override void Init()
	{
		// _loadData is sized from the box count at Awake, and every later load and unload loop
		// covers that many slots.
		_state = eState.non;
		_time = 0.0f;
		_pause = false;

		int i = 0;
		int count = CcharaBox.Instance.GetParamCount();
		_loadData = new sLoadData[count];
		for (i = 0; i < count; i++)
		{
			_loadData[i] = new sLoadData();
			_loadData[i].res_training = 0;
			_loadData[i].res_element = 0;
			_loadData[i].res_frame = 0;
		}
		_load = false;
	}

	/**
	* 読み込み
	*/
	private void LoadData()
	{
		// Fixed icons load only once, until UnloadFile clears _load; gift effect icons are checked
		// on every call.
		if (!_load)
		{
			_load = true;
			//メニュー共通リソースを読み込み
			CcharaBox.Instance.Sort(0, eSortOrder.ascending);
			for (int i = 0; i < _loadData.Length; i++)
			{
				CcharaParam param = CcharaBox.Instance.GetParam(i);
				if (param != null)
				{
					//キャラ特訓依存アイコンを読み込み
					_loadData[i].res_training = param.res_training;
					CresourceManager.Instance.Load(param.res_training, true);

					//キャラ属性依存アイコンを読み込み
					ElementMasterData elementMaster = Cserver.GetMasterElement(param.elementID);
					// The element icon uses the first entry of the master's resourceId list and is
					// skipped when the master or the list is null.
					if(elementMaster != null && elementMaster.resourceId != null)
					{
						_loadData[i].res_element = (int)elementMaster.resourceId[0];
						CresourceManager.Instance.Load((int)elementMaster.resourceId[0], true);
					}
					_loadData[i].res_frame = param.res_frame;
					CresourceManager.Instance.Load(param.res_frame, true);
				}
			}
		}
		LoadMovableData();
	}

	/**
	* 動的読み込み
	*/
	private void LoadMovableData()
	{
		CcharaBox.Instance.Sort(0, eSortOrder.ascending);
		for (int i = 0; i < _loadData.Length; i++)
		{
			CcharaParam param = CcharaBox.Instance.GetParam(i);
			if (param != null )
			{
				//ギフト情報を参照
				GiftMasterData giftMasterData = null;
				GiftEffectMasterData effMasterData = null;
				bool giftEffectId = false;

				giftMasterData = Cserver.GetMasterGift(param.giftID);
				if (giftMasterData != null)
				{
					//マスターギフトエフェクトのデータを取得
					if (giftMasterData.giftEffectId != 0)
					{
						effMasterData = Cserver.GetMasterGiftEffect(giftMasterData.giftEffectId);
					}
				}
				if (effMasterData != null)
				{
					giftEffectId = true;

					//エフェクトアイコンを読み込み
					if (_loadData[i].res_itemEff != (int)effMasterData.iconFileId[0])
					{
						if (_loadData[i].res_itemEff != 0)
						{
							CresourceManager.Instance.Unload(_loadData[i].res_itemEff, true);
							_loadData[i].res_itemEff = 0;
						}

						_loadData[i].res_itemEff = (int)effMasterData.iconFileId[0];
						if (_loadData[i].res_itemEff != 0)
						{
							CresourceManager.Instance.Load(_loadData[i].res_itemEff, true);
						}
					}
				}
				// If no effect master is found, any effect icon loaded earlier is released and the
				// slot is reset to 0.
				if (!giftEffectId && _loadData[i].res_itemEff != 0)
				{
					CresourceManager.Instance.Unload(_loadData[i].res_itemEff, true);
					_loadData[i].res_itemEff = 0;
				}
			}
		}
	}

	/**
	* 破棄
	*/
	protected override void UnloadFile()
	{
		// Fixed resources are released only if LoadData ran; effect icons are released either way
		// by UnloadMovableData.
		if (_load)
		{
			int i = 0;
			for (i = 0; i < _loadData.Length; i++)
			{
				if (_loadData[i].res_training != 0)
				{
					CresourceManager.Instance.Unload(_loadData[i].res_training, true);
					_loadData[i].res_training = 0;
				}
				
				if (_loadData[i].res_element != 0)
				{
					CresourceManager.Instance.Unload(_loadData[i].res_element, true);
					_loadData[i].res_element = 0;
				}
				
				if (_loadData[i].res_frame != 0)
				{
					CresourceManager.Instance.Unload(_loadData[i].res_frame, true);
					_loadData[i].res_frame = 0;
				}
			}
			_load = false;
		}
		UnloadMovableData();
	}

	/**
	* 動的破棄
	*/
	private void UnloadMovableData()
	{
		for (int i = 0; i < _loadData.Length; i++)
		{
			if (_loadData[i].res_itemEff != 0)
			{
				CresourceManager.Instance.Unload(_loadData[i].res_itemEff, true);
				_loadData[i].res_itemEff = 0;
			}
		}
	}

	/**
	* 終了処理
	*/
	protected override void Term()
	{

	}

	/**
	* 開始処理
	*/
	protected override void Begin()
	{
		Setting();
	}

	/**
	* 実行
	*/
	protected override void Run()
	{
		//経過時間
		float dt = Ctime.GetUpdate();
		// A paused frame adds nothing to _time.
		if (_pause)
		{
			dt = 0.0f;
		}

		switch (_state)
		{
			case eState.start:
				CguiCrCsDspAll dspAll = _stateMgr[0].GetGui((int)eGui.charaSelect) as CguiCrCsDspAll;
				int pushBtn = dspAll.GetPushFrameBtn();

				if(pushBtn == -1)
				{
					// With no frame pressed, Escape counts as pressing button 0, but only while
					// IsEndDialog(3) returns true.
					if (Input.GetKeyDown(KeyCode.Escape) && IsEndDialog(3))
					{
						pushBtn = 0;
					}
				}

				// Any pressed frame ends selection through Close, which sets the manager to end;
				// _state itself stays start.
				if (pushBtn != -1)
				{
					//選択が完了
					Close();
				}
				break;
			case eState.end:
				break;
		}

		//ロードしていれば、読み込んだデータを格納
		if (_load)
		{
			// While loaded, sprites are resolved again and pushed to the GUI on every frame.
			SettingLoadData();
		}
		_time += dt;
	}

	/**
	* gui計算
	*/
	protected override void CalcGui()
	{
	}
}
