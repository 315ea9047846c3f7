/*
 * Shows another player's ranking deck of three gods and three characters and lets the user send
 * that player a friend request. SetDeckInfo builds the six parameter objects from server lists,
 * swaps their icons and pushes them into the deck GUI. Run, called each frame, reads the deck menu
 * buttons and drives a small state flow from start through a confirm dialog to waiting on the
 * server. It then reapplies every slot's icons. Init must allocate the three-slot arrays before
 * SetDeckInfo runs, and UnloadFile releases whatever icons are still held.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using prironor.ui;
using elrinex.entity;
using elrinex.dataTable;
using sDlgConvBtnInfo = CflowBase.sDlgConvBtnInfo;

/// <summary>
/// ランキングのデッキ表示
/// </summary>
public class CrankingDeck : CcoverBase
{
	/// <summary>
	/// Only one state manager is used; main is the index into _stateMgr for every GUI lookup.
	/// </summary>
	private enum eStateType
	{
		main
	}

	/// <summary>
	/// Screen flow driven by Run; IsEnd treats both non and end as finished.
	/// </summary>
	private enum eState
	{
		non = -1,
		start,
		friendReq,
		friendWait,
		end,
	}

	private enum eManagerState
	{
		non = -1,
		idle,
		end
	}

	/// <summary>
	/// Indices of the GUIs held by the main state manager: all is the deck window (cast to
	/// CguiIEWdeck), fade is the fade control (cast to CfadeCtrl).
	/// </summary>
	private enum eGui
	{
		all,
		fade,
		num,
	}

	private enum eInput
	{
		input,
		scroll,
	}

	//=========================================================================
	private eState	_state;
	private float	_time;
	private bool	_pause;

	private bool			_initialize;
	/// <summary>
	/// Zero until SetDeckInfo accepts data; while it is zero, the friend request button does
	/// nothing.
	/// </summary>
	private long			_playerId;
	/// <summary>
	/// Both arrays have three slots allocated in Init, and slot i matches slot i of the deck GUI
	/// row.
	/// </summary>
	private CgodParam[]		_deckGp;
	private CcharaParam[]	_deckCp;

	//====================================================================
	//公開メソッド
	//====================================================================
	public CcharaParam GetDispCharaStatus()
	{
		// A pushed slot takes priority; with no push (-1) it falls back to the pressed slot. For
		// example, push -1 and press 2 returns _deckCp[2]. Any index outside the array, or an
		// empty array, gives null.
		CcharaParam cp = null;

		CguiIEWdeck guiDeck = _stateMgr[(int)eStateType.main].GetGui((int)eGui.all) as CguiIEWdeck;
		CguiDspDeckAll gui_deck = guiDeck.GetDeckClass ();
		int sel_no = gui_deck.GetPushChara ();
		if (sel_no == -1)
		{ // 仮状態では更新をかけない
			sel_no = gui_deck.GetPressChara ();
		}
		if (sel_no != -1 && _deckCp != null && _deckCp.Length > 0)
		{
			if (sel_no >= 0 && sel_no < _deckCp.Length)
			{
				cp = _deckCp [sel_no];
			}
		}
		return cp;
	}

	public CgodParam GetDispGodStatus()
	{
		// Same selection rule as GetDispCharaStatus, applied to the god row and _deckGp.
		CgodParam gp = null;

		CguiIEWdeck guiDeck = _stateMgr[(int)eStateType.main].GetGui((int)eGui.all) as CguiIEWdeck;
		CguiDspDeckAll gui_deck = guiDeck.GetDeckClass ();
		int sel_no = gui_deck.GetPushGod ();
		if (sel_no == -1)
		{ // 仮状態では更新をかけない
			sel_no = gui_deck.GetPressGod ();
		}
		if (sel_no != -1 && _deckGp != null && _deckGp.Length > 0)
		{
			if (sel_no >= 0 && sel_no < _deckGp.Length)
			{
				gp = _deckGp [sel_no];
			}
		}
		return gp;
	}

	public void ClearPressBtn()
	{
		// Resets the press state that GetDispGodStatus and GetDispCharaStatus fall back on when
		// nothing is pushed.
		CguiIEWdeck guiDeck = _stateMgr[(int)eStateType.main].GetGui((int)eGui.all) as CguiIEWdeck;
		CguiDspDeckAll gui_deck = guiDeck.GetDeckClass ();
		gui_deck.ClearPressGodBtn ();
		gui_deck.ClearPressCharaBtn ();
	}

	public void SetDeckInfo(long playerId, string name, List<GodData> godList, List<StudentData> studentList)
	{
		// Null lists, or any count other than three, are ignored and leave the current deck and
		// player id unchanged.
		if (godList == null || studentList == null)
		{
			return;
		}
		if (godList.Count != 3 || studentList.Count != 3)
		{
			return;
		}

		_playerId = playerId;

		CguiIEWdeck guiDeck = _stateMgr[(int)eStateType.main].GetGui((int)eGui.all) as CguiIEWdeck;
		CguiDspDeckAll gui_deck = guiDeck.GetDeckClass ();
		for (int i = 0; i < 3; i++)
		{
			// CalcClear is skipped on the first call, because the GUI row count is only set after
			// this loop.
			if (_initialize == true)
			{ // 初期化済みのもののみ
				CloadDeckIcon.CalcClear(gui_deck, 0, i);
			}

			// Each slot's old icons are released before the slot is overwritten, so a slot holds
			// at most one loaded icon set.
			if (_deckGp [i] != null)
			{ // 解放
				CloadDeckIcon.UnloadDeckIconGod (_deckGp [i]);
			}
			if (_deckCp [i] != null)
			{ // 解放
				CloadDeckIcon.UnloadDeckIconChara (_deckCp [i]);
			}

			_deckGp [i] = Cserver.CreateGodParam (godList [i].godId, godList [i].level, godList [i].over, godList [i].abilityFlag);
			_deckCp [i] = Cserver.CreateCharaParam (studentList [i].studentId, studentList [i].level, (uint)studentList [i].exp, studentList [i].costumeId, studentList [i].abilityId, studentList [i].motivation, studentList [i].trust);

			// 最新データ取得
			CloadDeckIcon.LoadDeckIconGod (_deckGp[i], true);
			CloadDeckIcon.LoadDeckIconChara (_deckCp[i], true);
		}
		if (!_initialize)
		{ // 初回初期化
			_initialize = true;
			// One object row, matching the row index 0 passed to every CloadDeckIcon call here and
			// in Run.
			gui_deck.InitSetObjectNum (1);
		}
		CloadDeckIcon.SettingRankingDeckInfo(gui_deck, 0, _deckGp, _deckCp, name, 1.0f);
	}

	//====================================================================
	//基本メソッド
	//====================================================================
	public override void Open()
	{
		// Starts the screen flow and puts the main manager into idle so its GUI runs.
		SetState(eState.start);
		_stateMgr[(int)eStateType.main].SetState((int)eManagerState.idle);
	}
	
	public override void Close()
	{
		SetState(eState.end);
		_stateMgr[(int)eStateType.main].SetState((int)eManagerState.end);
	}

	public override bool IsEnd()
	{
		// Before Open, _state is non from Init, so the screen reports itself ended.
		return (_state == eState.end || _state == eState.non);
	}

	//====================================================================
	//非公開メソッド
	//====================================================================
	private void SetState(eState state)
	{
		_state = state;
		_time = 0.0f;
	}

	private void Setting()
	{
		// Called once from Begin: a 0.3 second fade to half-transparent black.
		CfadeCtrl fade = _stateMgr[(int)eStateType.main].GetGui((int)eGui.fade) as CfadeCtrl;
		fade.SetMaxTime(0.3f);
		fade.SetFadeColor(new Color(0.0f, 0.0f, 0.0f, 0.5f));
	}
		
	//====================================================================
	//基本メソッド
	//====================================================================
	public override void SetGuiInput(CmtUIEventSystem input)
	{
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.all, input);
	}

	public override void SetScrollInput(CmtUIEventSystem input)
	{
	}

	//====================================================================
	//基本メソッド
	//====================================================================
	protected override void Init()
	{
		_state = eState.non;
		_time = 0.0f;
		_pause = false;

		_initialize = false;
		_playerId = 0;
		// Both arrays are sized three to match the list count SetDeckInfo requires.
		_deckCp = new CcharaParam[3];
		_deckGp = new CgodParam[3];
	}

	protected override void UnloadFile()
	{
		for (int i = 0; i < 3; i++)
		{
			if (_deckCp [i] != null)
			{
				CloadDeckIcon.UnloadDeckIconChara (_deckCp [i]);
				// Slots are nulled after release, so a later SetDeckInfo does not unload them a
				// second time.
				_deckCp [i] = null;
			}
			if(_deckGp[i] != null)
			{
				CloadDeckIcon.UnloadDeckIconGod (_deckGp [i]);
				_deckGp [i] = null;
			}
		}
	}

	protected override void Begin()
	{
		Setting();
	}

	protected override void Run()
	{
		int l;
		// Frame time is zeroed while paused, which freezes _time.
		float update = Ctime.GetUpdate();

		CguiIEWdeck guiDeck = _stateMgr[(int)eStateType.main].GetGui((int)eGui.all) as CguiIEWdeck;
		CguiDspDeckAll gui_deck = guiDeck.GetDeckClass ();

		if(_pause == true)
		{
			update = 0.0f;
		}

		//--------------------------
		//ステート遷移
		switch(_state)
		{

		case eState.start:
			// -1 means no menu button was pushed this frame. The Escape key is mapped to button 0
			// (close), but only while dialog slot 3 reports ended.
			int btn = gui_deck.GetMenuCtrl ().GetPushBtn ();
			if (btn == -1)
			{ // Bボタン
				if (Input.GetKeyDown (KeyCode.Escape) == true)
				{ // BackKey動作対応
					if(IsEndDialog(3) == true)
					{
						btn = 0;
					}
				}
			}
			switch (btn)
			{
			case 1:
				{ // フレンド依頼
					// Acts only when no server request is pending and a deck has been set. For the
					// user's own id, a close-only dialog is shown and the state stays at start;
					// otherwise a yes/no dialog is shown and the state moves to friendReq.
					if (IsEndServer () == true && _playerId != 0)
					{
						ClearDialogInfo (0);

						if(_playerId == CuserStatus.GetUserData().userID)
						{
							RequestDialog (0, CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText (426), 
								new sDlgConvBtnInfo[]{ 
									new sDlgConvBtnInfo(0,CguiGaBtnDlg.eTexture.close,CguiGaBtnDlg.eTexture.pink,true)
								}, null);
							SetState(eState.start);
						}
						else
						{
							RequestDialog (0, CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText (354), 
								new sDlgConvBtnInfo[]{ 
									new sDlgConvBtnInfo(0,CguiGaBtnDlg.eTexture.yes,CguiGaBtnDlg.eTexture.blue,true),
									new sDlgConvBtnInfo(1,CguiGaBtnDlg.eTexture.no,CguiGaBtnDlg.eTexture.pink,true)
								}, null);
							SetState(eState.friendReq);
						}
						StartDialog (0);
					}
				}
				break;
			case 0:
				{ // 閉じる
					Close ();
				}
				break;
			}
			break;

		case eState.friendReq:
			if (IsEndDialog (0))
			{ // フレンド依頼の確認
				// Button id 1 is the "no" button defined for the yes/no dialog; any other result
				// is handled as yes.
				l = GetDlgPushBtn (0, 0);
				if (l == 1)
				{ // いいえ・・・開始
					SetState(eState.start);
				}
				else
				{ // はい
					// The offer is sent, and the server result is checked in friendWait.
					Cserver.SendFriendOffer(_playerId);
					SetState(eState.friendWait);
				}
			}
			break;

		case eState.friendWait:
			if (IsEndServer () == true)
			{
				// On success, a close-only notice dialog is shown and control returns to start.
				if (Cserver.IsSuccess == true)
				{ ///成功
					ClearDialogInfo(0);
					RequestDialog(0, CguiCoDlgConv.eTitle.confirm, Cserver.GetMasterTextText(356), new sDlgConvBtnInfo[]
						{
							new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
						}, null);
					StartDialog(0);

					// 戻る
					SetState(eState.start);
				}
			}

			break;

		case eState.end:
			break;
		}

		// リセット対策
		if(_initialize == true)
		{
			// Runs every frame in every state once SetDeckInfo has set up the GUI, passing the
			// current parameters for all three slots.
			for(l = 0; l < 3; l++)
			{
				CloadDeckIcon.CalcSettingIcon (gui_deck, 0, l, _deckGp[l], _deckCp[l]);
			}
		}

		_time += update;
	}
}
