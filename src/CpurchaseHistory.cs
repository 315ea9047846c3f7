/*
 * Shows a purchase history list: it asks the server for the history, waits for the reply, then
 * fills a scrolling text list and waits for the player to close it. Open puts the state machine at
 * start, and Run advances it each frame through start, connect, wait and end. Close only sets a
 * flag, which the wait state acts on. _gui is fetched by Setting, which Begin calls, and is read
 * by SetData and the wait state.
 */
using UnityEngine;
using prironor.ui;
using System.Collections.Generic;
using elrinex.entity;

/// <summary>
/// 購入履歴カバー
/// </summary>
public class CpurchaseHistory : CcoverBase
{
	/// <summary>UI項目</summary>
	private enum eGui
	{
		/// <summary>全体</summary>
		all,
		/// <summary>フェード</summary>
		fade,
		/// <summary>数</summary>
		num,
	};

	/// <summary>入力</summary>
	private enum eInput
	{
		/// <summary>特殊</summary>
		input,
		/// <summary>スクロール</summary>
		scroll,
	}

	/// <summary>状態</summary>
	private enum eState
	{
		non		= -1,
		//開始
		start,
		//通信中
		connect,
		//待機
		wait,
		//終了
		end,
	}

	/// <summary>マネージャ系の状態</summary>
	private enum eManagerState
	{
		non = -1,
		idle,
		end,
	}

	/// <summary>
	/// main is the only index into _stateMgr used here.
	/// </summary>
	private enum eStateType
	{
		main,
	}

	/// <summary>スクロールパット</summary>
	[SerializeField]	private CbuttonCtrl			_scrPad = null;
	/// <summary>状態</summary>
	private eState					_state;
	/// <summary>時間</summary>
	private float					_time;
	/// <summary>中断中か</summary>
	private bool					_pause;
	/// <summary>
	/// Set by Close and read only in the wait state, so closing takes effect on the next Run.
	/// </summary>
	private bool					_end;
	private CguiPchPtTitleList _gui = null;

	public override void Open()
	{
		SetState( eState.start);
		_end = false;
	}

	public override void Close()
	{
		_end = true;
	}

	public override bool IsEnd()
	{
		return _state == eState.end;
	}

	/// <summary>
	/// 状態の設定.
	/// </summary>
	/// <param name="state"></param>
	private void SetState( eState state)
	{
		_state = state;
		_time = 0.0f;
	}

	private void Setting()
	{
		//フェード情報.
		CfadeCtrl fade = _stateMgr[(int)eStateType.main].GetGui((int)eGui.fade) as CfadeCtrl;
		fade.SetMaxTime( 0.3f);
		fade.SetFadeColor( new Color( 0.0f, 0.0f, 0.0f, 0.5f));

		_gui = _stateMgr[(int)eStateType.main].GetGui((int)eGui.all).GetChildInfo(0).gui as CguiPchPtTitleList;
		_gui.SetScrollPad( _scrPad);

		//スクロールパットを操作不可にする.
		_scrPad.SetBtnEnable( false);
	}

	public override void SetGuiInput(CmtUIEventSystem input)
	{
		_stateMgr[(int)eStateType.main].SetGuiInput( 0, input);
	}

	public override void SetScrollInput(CmtUIEventSystem input)
	{
		_scrPad.SetEventSystem( input);
	}


	protected override void Init(){
		// Starting in end makes IsEnd report true until Open restarts the sequence.
		_state = eState.end;
		_time = 0.0f;
		_pause = false;
	}

	protected override void UnloadFile()
	{
		return;
	}

	protected override void Term()
	{
		return;
	}
	protected override void Begin()
	{
		Setting();
		return;
	}


	protected override void Run()
	{
		// A paused frame contributes zero; delta only advances _time.
		float delta = Ctime.GetUpdate();

		if( _pause)
		{
			delta = 0.0f;
		}

		switch( _state)
		{
			case eState.start:
			{
				// The request is sent once, and the connect state then polls for its result every
				// frame.
				Cserver.RequestPurchaseHistoryList();
				SetState( eState.connect);
				break;
			}

			case eState.connect:
			{
				if( Cserver.IsEnd)
				{
					if( Cserver.IsSuccess)
					{
						SetState( eState.wait);
						// On success, the manager goes idle and the scroll pad is enabled before
						// the list text is filled.
						_stateMgr[(int)eStateType.main].SetState((int)eManagerState.idle, false);
						_scrPad.SetBtnEnable( true);
						SetData();
					}
					else
					{
						// On failure, the state goes straight to end, so IsEnd turns true without
						// any list being shown.
						SetState( eState.end);
					}
				}
				break;
			}

			case eState.wait:
			{
				if(_end)
				{
					_stateMgr[(int)eStateType.main].SetState((int)eGui.fade, false);
					SetState( eState.end);
				}
				else
				{
					// -1 means nothing was pressed. Any pressed index closes the list, and the
					// break skips the Escape check.
					int l_select  = _gui.GetLowerPushIdx();
					if( l_select != -1)
					{
						Close();
						_scrPad.SetBtnEnable( false);
						break;
					}

					if(l_select == -1){
						// Escape closes only in frames where no list button was pressed.
						if(Input.GetKeyDown(KeyCode.Escape)){
							Close();
							_scrPad.SetBtnEnable( false);
						}
					}
				}
				break;
			}

			case eState.end:
			{
				break;
			}
		}
		_time+= delta;
		return;
	}

	protected override void CalcGui()
	{
		return;
	}

	private void SetData()
	{
		int l_cnt = 0;
		List<string> l_list = new List<string>();

		// Sorts the response list in place, newest first, before it is flattened into lines.
		Cserver.purchaseResponse.historyPurchaseData.Sort(
			delegate(HistoryPurchaseData a, HistoryPurchaseData b) {
				return conpare(a.historyDate , b.historyDate);
			}
		);

		for( l_cnt = 0; l_cnt < Cserver.purchaseResponse.historyPurchaseData.Count; l_cnt++) {
			l_list.AddRange( Convert( Cserver.purchaseResponse.historyPurchaseData[l_cnt]));
		}

		_gui.SetTextList( l_list.ToArray());

		l_list = null;
	}
	/// <summary>
	/// Compares b with a to reverse the order. For entries dated the 1st and the 3rd, the result is
	/// positive, so the 3rd sorts ahead.
	/// </summary>
	private int conpare(string a , string b){
		System.DateTime l_a = LorvariaHttp.GetJapanDateTime(a);
		System.DateTime l_b = LorvariaHttp.GetJapanDateTime(b);
		return l_b.CompareTo(l_a);
	}

	private string[] Convert( HistoryPurchaseData data)
	{
		List<string>	l_list = new List<string>();
		string			l_str = string.Empty;

		// Every entry starts with a label and the date, formatted with master text 395 used as the
		// format string.
		l_list.Add( Cserver.GetMasterTextText( 385) + LorvariaHttp.GetJapanDateTime( data.historyDate).ToString( Cserver.GetMasterTextText( 395)));
		switch( data.type)
		{
			// Types 1 and 3 add a gem line only for amounts above zero. Type 2 always adds both
			// lines. Any other type gets only the date and the blank line.
			case 1:
				l_list.Add( data.content);
				l_str = Cserver.GetMasterTextText( 392);
				if( data.chargedGem > 0)
				{
					l_list.Add( l_str + Cserver.GetMasterTextText( 323) + "（" + Cserver.GetMasterTextText( 110) + "）" + data.chargedGem);
				}
				if( data.freeGem > 0)
				{
					l_list.Add( l_str + Cserver.GetMasterTextText( 323) + "（" + Cserver.GetMasterTextText( 111) + "）" + data.freeGem);
				}
				break;

			case 2:
				l_list.Add( data.content);
				l_str = Cserver.GetMasterTextText( 393);
				l_list.Add( l_str + Cserver.GetMasterTextText( 323) + "（" + Cserver.GetMasterTextText( 110) + "）" + data.chargedGem);
				l_list.Add( l_str + Cserver.GetMasterTextText( 323) + "（" + Cserver.GetMasterTextText( 111) + "）" + data.freeGem);
				break;

			case 3:
				l_list.Add( data.content);
				l_str = Cserver.GetMasterTextText( 394);
				if( data.chargedGem > 0)
				{
					l_list.Add( l_str + Cserver.GetMasterTextText( 323) + "（" + Cserver.GetMasterTextText( 110) + "）" + data.chargedGem);
				}
				if( data.freeGem > 0)
				{
					l_list.Add( l_str + Cserver.GetMasterTextText( 323) + "（" + Cserver.GetMasterTextText( 111) + "）" + data.freeGem);
				}
				break;
		}
		// The empty line separates this entry from the next in the flat text list.
		l_list.Add( string.Empty);

		return l_list.ToArray();
	}
}
