/*
 * Shows one event's ranking list and pages through entries fetched from the server. SetEvent
 * stores the event ID, the caller's rank and the event master data before Open. Run then steps a
 * state machine from start through connect and connect_wait to open and wait. In wait, tab and
 * arrow input re-enter connect with a new offset and count, while card, close or Escape input
 * moves on to close and end. Each reply becomes a list of CrankingData whose icons are preloaded
 * and tracked in _loadFileList, and the chosen card is exposed through pushType, pushIdx and the
 * index-based getters.
 */
using UnityEngine;
using elrinex.entity;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;


/// <summary>
/// Holds one ranking entry's display data; the properties are read-only, so Convert is the only way
/// to fill them.
/// </summary>
public class CrankingData
{
	private string _name;
	private long _id;
	private int _point;
	private int _rank;
	private int _ranking;

	private CcharaParam _cp;
	private CgodParam _gp;

	private long[] _rui;

	public CrankingData()
	{
	}

	public string name { get { return _name; } }
	public long id { get { return _id; } }
	public int point { get { return _point; } }
	public int rank { get { return _rank; } }
	public int ranking { get { return _ranking; } }
	public CcharaParam cp { get {return _cp;}}
	public CgodParam gp { get {return _gp;} }
	public long[] rui { get { return _rui; } }

	// エントリーデータ入れ替え
	public void Convert(EventRankingData data)
	{
		// _ranking takes the entry's own rank field and is what SetPlayerData compares with the
		// player's rank, while _rank takes the user's rank field.
		_name = data.userData.name;
		_id = data.userData.id;
		_point = data.point;
		_rank = data.userData.rank;
		_ranking = data.rank;
		_cp = Cserver.CreateCharaParam(data.userData.studentId,	data.userData.studentLevel,	0,
										data.userData.costumeId, data.userData.abilityId,
										data.userData.motivation, data.userData.trust);
		_gp = Cserver.CreateGodParam(data.userData.godId, data.userData.godLevel, data.userData.getOver,
									data.userData.abilityFlag, data.userData.slotId);
		// SetLoad walks this rui array to preload one kind icon per entry.
		_rui = _gp.ruiList;
	}
}

public class CeventRanking : CcoverBase
{
	private const int cTAB_MAX = 4;

	/* gui参照 */
	[SerializeField]
	CbuttonCtrl			_scrPad;
	/// <summary>
	/// Stoppers stay disabled from Setting until the open state and are disabled again on close;
	/// they share the GUI input system passed to SetGuiInput.
	/// </summary>
	[SerializeField]
	CbuttonCtrl[]		_stopper;		// タブボタン入力阻害用

	/* 変数 */
	private eState		_state;
	private float		_time;
	private bool		_pause;

	/// <summary>
	/// Starts as SetEvent's argument and is overwritten by SetPlayerData when the player's own
	/// entry appears in a reply; a value of 0 changes the own-position request's start from -1 to
	/// 0.
	/// </summary>
	private int			_myRank;
	private long		_eventID;

	private CguiIEWrankingSet _gui;
	private CguiIEWrankTabSet _tabList;
	/// <summary>
	/// Records every resource ID SetLoad has loaded, so each is loaded once and UnloadFileList
	/// releases exactly those.
	/// </summary>
	private List<int> _loadFileList;

	//データリスト
	private List<CrankingData> _playerList;
	// サーバーに送るリード始め
	private int _readOffset;
	// サーバーに送るリード数
	private int _readCount;
	// 現在選択しているカード
	private int _nowIdx;
	// ランキングのタブ
	private int _rankTabIdx;
	// ランキングタブのアイテム総数
	private	int _rankTabMax;
	// EventMasterData
	private EventMasterData _event;

	/// <summary>
	/// Report the card chosen before closing; both are -1 when the screen closes without a card.
	/// </summary>
	private int _pushType;
	private int _pushIdx;
	// キープフラグ
	private bool _keep;
	// 自分のランキング順位にスクロールする
	private bool _scrMyPos;

	private int _selectTab;

	// GUI.
	private enum eGui
	{
		all		= 0,
		tab,
		fade,

		num,
	}

	// GUIのインプット.
	private enum eInput
	{
		input	= 0,
		scroll
	}

	// 管理クラスのステート.
	private enum eManagerState
	{
		non		= -1,
		idle	= 0,
		end,
	}

	private enum eState
	{
		start	= 0,
		connect,
		connect_wait,
		open,
		wait,
		close,
		end,
	}

	private enum eStateType
	{
		main	= 0,
	}

	// プッシュタイプ.
	public int pushType { get { return _pushType; } }
	// プッシュ番号.
	public int pushIdx { get { return _pushIdx; } }

	public override void Open()
	{
		SetState( eState.start );
	}
	
	public override void Close()
	{
		SetState( eState.close );
	}

	public override bool IsEnd()
	{
		return ( _state == eState.end );
	}

	// 必要な状態移動.
	private void SetState( eState state )
	{
		// Every state change resets _time, so _time measures time spent in the current state.
		_state = state;
		_time = 0.0f;
	}

	// 各種設定.
	private void Setting()
	{
		// Slot 0's first child is the ranking list, slot 1 the rank tabs and slot 2 the fade;
		// SetEvendData fetches slot 1 again and expects the same tab set.
		_gui = _stateMgr[0].GetGui( 0 ).GetChildInfo( 0 ).gui as CguiIEWrankingSet;
		_tabList = _stateMgr[0].GetGui( 1 ) as CguiIEWrankTabSet;
		//カード
		_gui.SetScrollPad( _scrPad );
		// ライトスタッフフェードの設定.
		CfadeCtrl cfadeCtrl = _stateMgr[0].GetGui( 2 ) as CfadeCtrl;
		cfadeCtrl.SetFadeColor( new Color( 0.0f, 0.0f, 0.0f, 0.7f ) );
		//スクロールバー初期制限
		_scrPad.SetBtnEnable(false);
		// ストッパー
		for( int i=0; i<_stopper.Length; i++ )
		{
			// Input starts disabled and only the open state enables it, so nothing reaches the
			// list while the first request is pending.
			_stopper[i].SetBtnEnable( false );
		}
	}

	public override void SetGuiInput( prironor.ui.CmtUIEventSystem input )
	{
		_stateMgr[0].SetGuiInput( 0, input );
		_stateMgr[0].SetGuiInput( 1, input );
		for( int i=0; i<_stopper.Length; i++ )
		{
			_stopper[i].SetEventSystem( input );
		}
	}

	public override void SetScrollInput( prironor.ui.CmtUIEventSystem input )
	{
		_scrPad.SetEventSystem( input );
	}

	protected override void Init(){
		// Starting in end makes IsEnd true until Open is called.
		_state = eState.end;
		_time = 0.0f;
		_pause = false;

		_loadFileList = new List<int>();
	}
	protected override void UnloadFile(){
		UnloadFileList();
	}
	protected override void Term(){
	}
	protected override void Begin(){
		Setting();
	}
	protected override void Run()
	{
		// 時間取得
		float update = Ctime.GetUpdate();
		// ポーズ時はストップ
		if( _pause ) { update = 0.0f; }

		switch( _state )
		{
		/* 通信と表示準備 */
		case eState.start:
			// After SetKeep(true) the reset, unloading and request are skipped, so the previous
			// list and loaded resources are shown again; the flag clears itself here.
			if(!_keep)
			{
				_pushType = -1;
				_pushIdx = -1;
				_selectTab = _gui.GetSelectTabIdx();
				// ファイルアンロード
				UnloadFileList();
				//タブ関連初期化
				_tabList.InitIdx();
				_tabList.SetSelect(0);
				_rankTabIdx = _tabList.GetIdx();
				// イベント情報を格納
				SetEvendData();
				// Count and offset come from the event master arrays at the selected tab index, so
				// SetEvent must have stored _event before Open.
				_readCount = _event.count[_rankTabIdx];
				_readOffset = _event.offset[_rankTabIdx];
				SetState( eState.connect );
			}
			else
			{
				_keep = false;
				SetState( eState.open );
			}
			break;

		case eState.connect:
			// The request goes out only once no other server call is running; connect_wait then
			// waits for this one.
			if( IsEndServer() )
			{
				// 自分のスクロール位置がスクロールしない指定の場合の準備
				_scrMyPos = false;
				int offset = _readOffset;
				int count;
				// An offset of 0 marks the tab that jumps to the player's own position: count
				// stays _readCount and _scrMyPos asks SetPlayerData to scroll to the player.
				if(_readOffset == 0)
				{
					// With _myRank 0 the start is raised to 1, so the request is sent with 0
					// instead of -1.
					if(_myRank == 0)
					{
						// オフセット先が変わるので元収まる数を下げる
						offset = 1;
					}
					_scrMyPos = true;
					count = _readCount;
				}
				else
				{
					// Other tabs request the entries before the offset plus one page: offset 11
					// with count 10 gives a request starting at 10 with count 19.
					count = _readOffset - 1 + _readCount - 1;
				}
				// イベントランキング情報を取得
				Cserver.RequestEventRankingList( _eventID, offset - 1, count );
				SetState( eState.connect_wait );
			}
			break;

		case eState.connect_wait:
			// Polls until the request completes; a failed reply jumps to end without passing
			// through close, so close's input disabling and GUI state change do not run.
			if( IsEndServer() )
			{
				if( Cserver.IsSuccess )
				{
					// The list is rebuilt, then the page arrows are set: head is hidden at offset
					// 1, foot when fewer than _readCount entries arrived, and both on the
					// own-position tab.
					SetState( eState.open );
					SetRankingData();
					bool head = true;
					bool foot = true;
					//先頭位置にいる場合は先頭位置は下がっていくと昇順で見れる
					if(_readOffset == 1)
					{
						head = false;
					}
					if( _playerList == null || _playerList.Count == 0 || _playerList.Count < _readCount)
					{
						foot = false;
					}
					//自分のランキング先へ飛ばすなら先頭への矢印はない
					if(_readOffset == 0)
					{
						foot = false;
						head = false;
					}
					_gui.SetArrow(head, foot);
				}
				else
				{
					// ふぇ〜異常
					SetState( eState.end );
				}
			}
			break;

		case eState.open:
			// Enables the stoppers and scroll pad disabled in Setting or close and switches the
			// GUI to its main state before waiting for input.
			for( int i=0; i<_stopper.Length; i++ )
			{
				_stopper[i].SetBtnEnable( true );
			}
			_scrPad.SetBtnEnable( true );
			_stateMgr[0].SetState( (int)eStateType.main, false );
			SetState( eState.wait );
			break;

		case eState.wait:
			// rankingタブ更新
			if(_rankTabIdx != _tabList.GetIdx())
			_rankTabIdx = _tabList.GetIdx();
			// Tab buttons count down from the current tab: button 3 reloads _rankTabIdx, 2 the
			// next, and 0 the tab three past it; with _rankTabIdx 1, button 0 loads count and
			// offset entry 4. A value of -1 means no tab was pushed.
			int btnVal = _tabList.GetMenuCtrl().GetPushBtn();
			switch(btnVal)
			{
			case 3:
				_readCount = _event.count[_rankTabIdx];
				_readOffset = _event.offset[_rankTabIdx];
				_tabList.SetSelect(_rankTabIdx);
				SetState( eState.connect );
				break;
			case 2:
				_readCount = _event.count[_rankTabIdx+1];
				_readOffset = _event.offset[_rankTabIdx+1];
				_tabList.SetSelect(_rankTabIdx+1);
				SetState( eState.connect );
				break;
			case 1:
				_readCount = _event.count[_rankTabIdx+2];
				_readOffset = _event.offset[_rankTabIdx+2];
				_tabList.SetSelect(_rankTabIdx+2);
				SetState( eState.connect );
				break;
			case 0:
				_readCount = _event.count[_rankTabIdx+3];
				_readOffset = _event.offset[_rankTabIdx+3];
				_tabList.SetSelect(_rankTabIdx+3);
				SetState( eState.connect );
				break;
			default:
				break;
			}

			if(_selectTab != _gui.GetSelectTabIdx())
			{
				_selectTab = _gui.GetSelectTabIdx();
			}
			// 中身更新
			if(btnVal == -1)
			{
				// 更新ボタンしたかな
				btnVal = _gui.GetBottomPush();
				switch(btnVal)
				{
				// Paging moves the offset by one page and never below 1: offset 5 with count 10
				// goes back to 1, and offset 1 goes forward to 11.
				case (int)CguiIEWwindowBottom.eBtn.arrowL:
					_readOffset -= _readCount;
					if(_readOffset < 1) _readOffset = 1;
					SetState( eState.connect );
					break;
				case (int)CguiIEWwindowBottom.eBtn.arrowR:
					_readOffset += _readCount;
					if(_readOffset < 1) _readOffset = 1;
					SetState( eState.connect );
					break;
				case (int)CguiIEWwindowBottom.eBtn.btn_close:
					_pushType = -1;
					_pushIdx = -1;
					SetState( eState.close );
					break;
				default:
					break;
				}
			}
			// カード押したかな
			if( btnVal == -1 && _gui.GetPush() )
			{
				// Card and Escape checks only run when no tab or bottom button was pushed this
				// frame.
				_pushType = _gui.btnType;
				// Adds the scroll index to the visible button index, giving a list position of the
				// kind the index getters accept.
				_pushIdx = _gui.btnIdx + _gui.GetScrIdx();
				SetState( eState.close );
			}
			if( btnVal == -1 && Input.GetKeyDown( KeyCode.Escape ) )
			{
				_pushType = -1;
				_pushIdx = -1;
				SetState( eState.close );
			}
			break;

		/* 終了時間 */
		case eState.close:
			// 入力制限
			for( int i=0; i<_stopper.Length; i++ )
			{
				// Disables all input first, then moves to end so IsEnd reports true, and sets GUI
				// state 1 on the state manager.
				_stopper[i].SetBtnEnable( false );
			}
			_scrPad.SetBtnEnable( false );
			SetState( eState.end );
			_stateMgr[0].SetState( 1, false );
			break;

		case eState.end:
			break;
		}

		// 時間加算
		_time += update;
	}

	protected override void CalcGui()
	{
	}

	// 外部イベント情報取得
	public void SetEvent(long eventID, int myRanking)
	{
		// Must run before Open: start reads _event's offset and count arrays, and connect sends
		// _eventID and uses _myRank.
		_eventID = eventID;
		_myRank = myRanking;
		_event = Cserver.GetMasterEvent( _eventID );
	}
	// 外部イベント用情報取得
	private void SetEvendData()
	{
		// Only one tab label is set, from the event's total ranking text, while the tab set
		// receives the whole offset array.
		if ( _event != null )
		{
			// オフセット情報
			_gui.InitSetTabNum( 1 );
			_gui.SetTabText(0, _event.totalRankingTab);
			CguiIEWrankTabSet tabSet;
			tabSet = _stateMgr[0].GetGui( 1 ) as CguiIEWrankTabSet;
			tabSet.SetOffsetList(_event.offset);
		}
	}

	// ランキング情報Setする
	private void SetRankingData()
	{
		// リスト全クリア
		_playerList = new List<CrankingData>();
		// The list is rebuilt from the latest reply each time; a missing or empty reply leaves it
		// empty and shows the no-information text.
		SetPlayerData();
		
		if ( Cserver.eventResponse == null || Cserver.eventResponse.eventRankingData == null
		|| Cserver.eventResponse.eventRankingData.Count <= 0 )
		{
			_gui.SetCenterText("情報がありません");
		}
		else
		{
			_gui.SetCenterText(string.Empty);
		}


	}

	// プレイヤー情報
	private void SetPlayerData()
	{
		// 自分のユーザーID
		long myUserId = CuserStatus.GetUserData().userID;
		// The scroll target is the player's own index when _scrMyPos is set, otherwise the last
		// entry sharing _myRank, otherwise 0.
		int scrPos = 0;
		int myIdx = -1;
		int sameRankIdx = -1;
		// プレイヤー情報
		for ( int i = 0; Cserver.eventResponse != null && Cserver.eventResponse.eventRankingData != null
		&& i < Cserver.eventResponse.eventRankingData.Count; i++ )
		{
			// _readCount（一ページ分＋上下ページのアイテム数）座を超えたら終了
			if(i <_readCount)
			{
				// Only the first _readCount entries are kept, even when the wider request returned
				// more.
				CrankingData cRD = new CrankingData();
				cRD.Convert(Cserver.eventResponse.eventRankingData[i]);
				_playerList.Add(cRD);
				if(myUserId == cRD.id)
				{
					// Finding the player's own entry updates _myRank, so entries after it are
					// compared against the rank from this reply.
					_myRank = cRD.ranking;
					if(_scrMyPos)
					{
						myIdx = i;
					}
				}
				else if(_myRank == cRD.ranking && _scrMyPos)
				{
					sameRankIdx = i;
				}
			}
			else
			{
				break;
			}
		}
		// 自分の位置、なければ同順位の位置へスクロール
		if(myIdx != -1)
		{
			scrPos = myIdx;
		}
		else if(sameRankIdx != -1)
		{
			scrPos = sameRankIdx;
		}
		else
		{
			scrPos = 0;
		}
		_gui.SetPlayerList( _playerList, scrPos );
		//============各データを読み込んでおく============
		SetLoad();
		// Cleared after one use so that paging does not jump back to the player.
		_scrMyPos = false;
	}

	// 事前ロード.
	private void SetLoad()
	{
		// For each entry, loads the god icon, both element icons, the character icon and the
		// second icon of each rui kind once; kinds with fewer than two icon IDs are skipped.
		for( int i=0; i<_playerList.Count; i++ )
		{
			/* 魔人 */
			// アイコン.
			if( !_loadFileList.Contains( _playerList[i].gp.res_icon ) )
			{
				_loadFileList.Add( _playerList[i].gp.res_icon );
				CresourceManager.Instance.Load( _playerList[i].gp.res_icon, true, true );
			}

			// 属性.
			ElementMasterData eleMas = Cserver.GetMasterElement( _playerList[i].gp.elementID );
			if( !_loadFileList.Contains( (int)eleMas.resourceId[0] ) )
			{
				_loadFileList.Add( (int)eleMas.resourceId[0] );
				CresourceManager.Instance.Load( (int)eleMas.resourceId[0], true, true );
			}

			/* キャラ */
			// アイコン.
			if( !_loadFileList.Contains( _playerList[i].cp.res_icon ) )
			{
				_loadFileList.Add( _playerList[i].cp.res_icon );
				CresourceManager.Instance.Load( _playerList[i].cp.res_icon, true, true );
			}

			// 属性.
			eleMas = Cserver.GetMasterElement( _playerList[i].cp.elementID );
			if( !_loadFileList.Contains( (int)eleMas.resourceId[0] ) )
			{
				_loadFileList.Add( (int)eleMas.resourceId[0] );
				CresourceManager.Instance.Load( (int)eleMas.resourceId[0], true, true );
			}

			/* 適正魔力 */
			KindMasterData kindMas;
			for( int j=0; j<_playerList[i].rui.Length; j++ )
			{
				kindMas = Cserver.GetMasterKind( _playerList[i].rui[j] );
				
				if( kindMas.iconFileId.Length >= 2 )
				{
					if( !_loadFileList.Contains( (int)kindMas.iconFileId[1] ) )
					{
						_loadFileList.Add( (int)kindMas.iconFileId[1] );
						CresourceManager.Instance.Load( (int)kindMas.iconFileId[1], true, true );
					}
				}
			}
		}
	}

	// ファイルアンロード.
	private void UnloadFileList()
	{
		// Releases everything SetLoad loaded and empties the list; a null or empty list does
		// nothing.
		if( _loadFileList != null )
		{
			if (_loadFileList.Count > 0)
			{
				for (int i = 0; i < _loadFileList.Count; i++)
				{
					CresourceManager.Instance.Unload(_loadFileList[i], true);
				}
				_loadFileList.Clear();
			}
		}
	}

	// ランキングタブにだすリストのためにインデックスを作る
	private void SetRankTab(int idx)
	{

		int rankTabMax = 0;
		// ランキングタブ(リストに表示するべき個数)
		for(int i = 0; i < _event.offset.Length; i++)
		{
			// offsetが0の場合のみデフォルトの場合のリスト数を数える
			if(_event.offset[i] == 0)
			{
				rankTabMax++;
			}
		}

	}
	// 1プレイヤーのキャラデータ受け渡し
	public CcharaParam GetCp(int idx)
	{
		// All four getters reject negative or out-of-range indices and return null, or 0 for
		// GetUserId; the same holds before any reply is loaded.
		if( _playerList == null || _playerList.Count <= 0
		|| idx >= _playerList.Count || idx < 0 )
		{
			return null;
		}
		
		return _playerList[idx].cp;

	}

	// 1プレイヤーの魔人データ受け渡し
	public CgodParam GetGp(int idx)
	{
		if( _playerList == null || _playerList.Count <= 0
		|| idx >= _playerList.Count || idx < 0 )
		{
			return null;
		}

		return _playerList[idx].gp;
	}
	// ユーザーID渡し
	public long GetUserId(int idx)
	{
		if( _playerList == null || _playerList.Count <= 0
		|| idx >= _playerList.Count || idx < 0 )
		{
			return 0;
		}

		return _playerList[idx].id;
	}
	// すべてのデータ受け渡し
	public CrankingData GetUserData(int idx)
	{
		if( _playerList == null || _playerList.Count <= 0
		|| idx >= _playerList.Count || idx < 0 )
		{
			return null;
		}
		
		return _playerList[idx];
	}
	// 情報キープ ※遷移後とかのときに前回の履歴見るだけに使用するかな
	public void SetKeep(bool keep)
	{
		// SetKeep(true) makes the next start reuse the current list instead of reloading; start
		// clears the flag again.
		_keep = keep;
	}
}
