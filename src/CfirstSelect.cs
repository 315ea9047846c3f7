/*
 * Runs the first-time character pick: the player picks three characters from the character box,
 * ten decks are built from that pick and sent to the server, and the flow then hands over to
 * helper_select. LoadFile and UnloadFile load and free each character's status sprite around the
 * flow. Begin fills the scrolling GUI and fades the screen in, and Run steps a state machine once
 * per frame. _state and its _wait sub-step set the order: selection, then one deck request at a
 * time waiting for each reply, then a single EndProc call.
 */
using elrinex.entity;
using System.Collections.Generic;
using UnityEngine;
using prironor.ui;

public class CfirstSelect : CflowBase
{
	private enum eState
	{
		start = 0,
		select_chara,
		setDeck,
		connect,
		end
	}

	private enum eSelectWait
	{
		init = 0,
		wait,
	}

	private enum eConnectWait
	{
		master = 0,
		chara,
	}

	private enum eGui
	{
		charaSelect = 0,
		num,
	}

	private enum eGuiState
	{
		non = 0,
		select_chara,
		end,
	}

	private enum eNaviWait
	{
		init = 0,
		wait,
	}

	private enum eInput
	{
		input = 0,
		scroll,
	}

	private enum eDlg
	{
		check = 0,
	}

	private enum eStateType
	{
		main = 0,
	}

	/// <summary>
	/// The number of characters the player must pick; it sizes _selectcChara and ends selection
	/// when reached.
	/// </summary>
	private const int cSELECT_MAX	= 3;

	private eState _state;
	private byte _wait;
	private float _time;
	private eFlowList		_nextFlow;

	private bool _pause;

	[SerializeField]
	private prironor.ui.CmtUIEventSystem[]	_input;
	[SerializeField]
	private CbuttonCtrl		_pad		= null;

	private CguiFisAll	_guiAll;

	/// <summary>
	/// Unique IDs of the picked characters in pick order; _selectcCnt is both the count and the
	/// next free slot.
	/// </summary>
	private long[] _selectcChara;
	private int _selectcCnt;

	/// <summary>
	/// Index of the deck being sent; as a field it starts at 0.
	/// </summary>
	private int _deckCnt;

	//--------------------------------------------------
	// プライベート.

	private void SetState( eState state )
	{
		_state = state;
		_wait = 0;
		_time = 0.0f;
	}

	private void Setting()
	{
		// _input[0] takes button presses, while _input[1] (eInput.scroll) drives the pad and
		// scrolling.
		_guiAll	= _stateMgr[0].GetGui((int)eGui.charaSelect) as CguiFisAll;
		SetInput( _input[0] );
		SetScrollInput( _input[(int)eInput.scroll] );
		_pad.SetEventSystem( _input[(int)eInput.scroll] );
		_pad.SetRectScreenAll( true );
		_stateMgr[0].SetGuiInput((int)eGui.charaSelect, _input[0] );
		_guiAll.SetScrollPad(_pad);

		_stateMgr[0].SetState((int)eGuiState.select_chara, false );

		_selectcChara	= new long[CfirstSelect.cSELECT_MAX];
		_selectcCnt = 0;
		_guiAll.SetChoiceNo(_selectcCnt);

		_guiAll.SetInitItemNum( CcharaBox.Instance.GetParamCount());
		_pad.SetFlickFlg((int)eFlickFlg.right | (int)eFlickFlg.left );

		// Each character is added with its status sprite, the first text of its profile group and
		// its box index. The sprite must already be loaded by LoadFile for GetAsset to find it.
		for( int i = 0; i < CcharaBox.Instance.GetParamCount(); ++i)
		{
			CcharaParam param	= CcharaBox.Instance.GetParam( i );
			StudentMasterData master = Cserver.GetMasterChara(param.charaID);
			StudentProfileMasterData profile = Cserver.GetMasterCharaProfile(master.profileId);
			// マスターデータ情報から説明テキストの取得
			List<StudentProfileTextMasterData> prof = Cserver.GetMasterCharaProfileTextGroupFirst(profile.profileTextGroupId, true);
			Sprite sprite = CresourceManager.Instance.GetAsset(param.res_status) as Sprite;
			_guiAll.AddChara(param.uniqueID,sprite,prof[0].profile,i);
		}

		FadeIn();

		SetState( eState.select_chara );
	}

	//--------------------------------------------------
	// オーバーライド.

	override protected void Init()
	{
		// Registers this flow under first_select; Term removes it again.
		_flowMgr.AttachFlow( eFlowList.first_select, this );

		_state = eState.start;
		_time = 0.0f;
		_wait = 0;

		_pause = false;
	}

	override protected void Term()
	{
		_flowMgr.DetachFlow( eFlowList.first_select );
	}

	override protected void RequestServer()
	{

	}

	override protected void LoadFile()
	{
		for(int i = 0; i < CcharaBox.Instance.GetParamCount(); ++i)
		{
			CcharaParam param	= CcharaBox.Instance.GetParam( i );
			CresourceManager.Instance.Load( param.res_status, true );
		}
	}

	override protected void UnloadFile()
	{
		for(int i = 0; i < CcharaBox.Instance.GetParamCount(); ++i)
		{
			CcharaParam param	= CcharaBox.Instance.GetParam( i );
			CresourceManager.Instance.Unload( param.res_status, true );
		}
	}

	override protected void Begin()
	{
		Setting();
	}

	override protected void Run()
	{
		float update = Ctime.GetUpdate();
		if(_pause)
		{
			update = 0.0f;
		}

		switch(_state)
		{
		case eState.start:
			// Waits until the fade manager no longer reports a fade-in before opening the
			// selection GUI.
			if(!CfadeManager.Instance.IsFadeIn() )
			{
				_stateMgr[0].SetState((int)eGuiState.select_chara, false );
				SetState(eState.select_chara);
			}
			break;
		case eState.select_chara:
			if( _pad.ChangeButtonState(eButtonState.flick) )
			{
				// A flick with positive x scrolls with false as the first argument, and any other
				// direction with true.
				if(_pad.GetDir().x > 0)
				{
					_guiAll.MoveScroll(false, true);
				}
				else
				{
					_guiAll.MoveScroll(true, true);
				}
			}

			// The first frame in select_chara only advances _wait, so buttons are read from the
			// next frame on.
			if(_wait == (int)eSelectWait.init)
			{
				_wait = (int)eSelectWait.wait;
			}
			else if(_wait == (int)eSelectWait.wait)
			{
				// -1 means no button was pushed this frame.
				int chSel = _guiAll.GetPushBtn();

				switch(chSel)
				{
				case -1:
					break;
				case (int)CguiFisAll.eBtn.arrow_r:
					_guiAll.MoveScroll(false);
					break;
				case (int)CguiFisAll.eBtn.arrow_l:
					_guiAll.MoveScroll(true);
					break;
				case (int)CguiFisAll.eBtn.btn:
					int scrIdx = _guiAll.GetScrIdx();

					// After the third pick (_selectcCnt reaches 3), the decks are built and all
					// inputs are disabled, so no further press is read. Before that, the pick
					// number advances and the picked index is passed to Reject.
					if( _selectcCnt < CfirstSelect.cSELECT_MAX)
					{
						_selectcChara[_selectcCnt] = _guiAll.GetUniqueID(scrIdx);
						_selectcCnt++;
						if(_selectcCnt >= CfirstSelect.cSELECT_MAX)
						{
							SetDeck();
							SetState( eState.setDeck );
							for( int i = 0; i < _input.Length; ++i)
							{
								_input[i].Enabled = false;
							}
						}
						else
						{
							_guiAll.SetChoiceNo(_selectcCnt);
							_guiAll.Reject(scrIdx);
						}
					}

					break;
				}
			}
			break;

		case eState.setDeck:
			if(_wait == (int)eNaviWait.init)
			{
				// Each deck is sent on its own: init sends it and wait polls for the reply.
				Cdeck deck = CdeckStatus.GetDeck(_deckCnt);
				Cserver.SendSetDeck(_deckCnt,
					deck.units[0].charaNo,deck.units[1].charaNo,deck.units[2].charaNo,
					deck.units[0].godNo,deck.units[1].godNo,deck.units[2].godNo);
				_wait =  (int)eNaviWait.wait;
			}
			else if(_wait ==  (int)eNaviWait.wait)
			{
				if(IsEndServer())
				{
					// Only a successful reply moves on to the next deck. When _deckCnt reaches 10,
					// after deck 9, the flow moves to end.
					if(Cserver.IsSuccess)
					{
						_deckCnt++;
						if(_deckCnt == 10)
						{
							SetState( eState.end );
						}
						else
						{
							_wait = (int)eNaviWait.init;
						}
					}
				}
			}
			break;
		case eState.end:
			if(_wait == (int)eNaviWait.init)
			{
				// EndProc runs once, and the wait sub-step then idles for the rest of the flow.
				EndProc(eFlowList.helper_select);
				_wait = (int)eNaviWait.wait;
			}
			else if(_wait == (int)eNaviWait.wait)
			{

			}
			break;
		}

		_time += update;
	}

	override protected void CalcGui()
	{

	}

	private void DialogSetting( eDlg state )
	{
		// Builds a confirm dialog with an empty message, a yes button on the left and a no button
		// on the right.
		string messege = string.Empty;

		ClearDialogInfo();
		switch( state )
		{
		case eDlg.check:
			messege		= string.Empty;
			RequestDialog(CguiCoDlgConv.eTitle.confirm ,messege,
				new sDlgConvBtnInfo[] {
					new sDlgConvBtnInfo( (byte)CguiCoDlgConv.eBtnLoc.left, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true ),
					new sDlgConvBtnInfo( (byte)CguiCoDlgConv.eBtnLoc.right, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true ),
				} );
			break;
		}
	}

	//デッキの薄い設定
	private void SetDeck()
	{
		// First collects into set up to three characters, in box order, that were not picked; if
		// fewer remain, the rest of set stays 0.
		int charaIdx;
		int selectIdx;

		int selectCnt = 0;
		CcharaParam chara;

		long[] set = new long[3];

		for(charaIdx = 0; charaIdx < CcharaBox.Instance.GetParamCount(); ++charaIdx)
		{
			bool setFlg = true;
			chara = CcharaBox.Instance.GetParam(charaIdx);
			for(selectIdx = 0; selectIdx < _selectcChara.Length; ++selectIdx)
			{
				if(chara.uniqueID == _selectcChara[selectIdx])
				{
					setFlg = false;
					break;
				}
			}
			//select以外
			if(setFlg)
			{
				set[selectCnt] = chara.uniqueID;
				selectCnt++;
				if(selectCnt == set.Length)
				{
					break;
				}
			}
		}

		// Deck 1 gets the unpicked characters from set, and every other of the ten decks gets the
		// picks, filling the first units.Length - 1 slots. For example, with box A to F and picks
		// B, D and E, deck 1 gets A, C and F. Each slot also gets the god tied to its character.
		for(charaIdx = 0; charaIdx < 10; ++charaIdx)
		{
			Cdeck deck = CdeckStatus.GetDeck(charaIdx);
			if(charaIdx != 1)
			{
				//選択分
				for(selectIdx = 0; selectIdx < deck.units.Length -1; ++selectIdx)
				{
					chara = CcharaBox.Instance.GetParam(_selectcChara[selectIdx]);
					deck.units[selectIdx].charaNo = _selectcChara[selectIdx];
					deck.units[selectIdx].godNo = GetGodID(_selectcChara[selectIdx]);
				}
			}
			else
			{
				for(selectIdx = 0;selectIdx < deck.units.Length -1; ++selectIdx)
				{
					deck.units[selectIdx].charaNo = set[selectIdx];
					deck.units[selectIdx].charaNo = set[selectIdx];
					deck.units[selectIdx].godNo = GetGodID(set[selectIdx]);
				}
			}
		}
	}

	private long GetGodID(long uniqueCharaID)
	{
		// Scans the god box in order and returns the uniqueID of the first god whose chargeCharaID
		// matches this character's charaID, or 0 when none does.
		int idx;

		long creatureNo = 0;
		CcharaParam chara = CcharaBox.Instance.GetParam(uniqueCharaID);

		for(idx = 0; idx < CgodBox.Instance.GetParamCount(); ++idx)
		{
			CgodParam creature = CgodBox.Instance.GetParam(idx);
			if(creature.chargeCharaID == chara.charaID)
			{
				creatureNo = creature.uniqueID;
				break;
			}
		}
		return creatureNo;
	}
}
