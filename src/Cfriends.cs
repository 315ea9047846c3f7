/*
 * Runs the friend screen as a per-frame state machine with three tabs (friend list, pending
 * applications, search by friend code) and an end state that calls EndProc with the flow stored in
 * _nextFlow. Run switches on _state and on a per-state step counter _wait: it sends Cserver
 * requests, polls IsEndServer and IsSuccess, and reacts to buttons from the tab list, the list
 * GUIs, dialogs and the status or sort covers. CreateUserList wraps server friend records into
 * sUserData, SortList filters and orders them, and SetFriendList or SetAppvlList queue icon files
 * so that load slot n belongs to _userViewList[n]. LateRun and the Update*Icon methods then refill
 * the visible rows from those slots while a list sits in its idle step. Begin calls Setting, which
 * must run before Run because it fetches the GUI objects and tab list that SetState and Run use.
 */
using System.Collections.Generic;
using UnityEngine;

//! フレンドマネージャー.
public class Cfriends : CflowBase
{
	// CONST
	private const int cFRIEND_CODE_MAX = 11;
	/// <summary>
	/// 親カバー
	/// </summary>
	private enum eCover
	{
		/// <summary>
		/// Each value is an index into _coverBase, so the order here must match the order of the
		/// covers registered in that array.
		/// </summary>
		chara_status,	//!< キャラステータス
		god_status,		//!< 神ステータス
		sort,			//!< ソート
	}
	/// <summary>
	/// ステート管理
	/// </summary>
	private enum eState
	{
		/// <summary>
		/// The tab or phase that Run dispatches on; SetState switches between them and resets the
		/// per-state step counter _wait to 0.
		/// </summary>
		list,		//!< 一覧表示
		appvl,		//!< 申請表示
		search,		//!< 検索表示
		end,		//!< 終了
	}

	/// <summary>
	/// ステートマネージャー
	/// </summary>
	private enum eStateType
	{
	    /// <summary>
	    /// Index into _stateMgr; only this one manager is used, and it holds every GUI listed in
	    /// eGui.
	    /// </summary>
	    main,		//!< メイン処理用
	}

	/// <summary>
	/// ユーザーデータ
	/// </summary>
	private struct sUserData
	{
		/// <summary>
		/// The raw server record; its detailFriendData supplies the name, rank, title, dates and
		/// the ids used for accept, delete and favorite requests.
		/// </summary>
		public elrinex.entity.FriendData data;	//!< フレンドデータ
		public CcharaParam cp;					//!< キャラパラメータ
		public CgodParam gp;					//!< 神パラメータ
		/// <summary>
		/// Ids looked up with Cserver.GetMasterKind; CreateUserList and SetSearchResult copy this
		/// array from the god parameter's ruiList.
		/// </summary>
		public long[] rui;						//!< 類パラメータ
	}

	/// <summary>
	/// GUIの管理ID
	/// </summary>
	private enum eGui
	{
		/// <summary>
		/// Each value is a GUI index in the main state manager, used with GetGui, SetGuiInput,
		/// SetState and SetDraw.
		/// </summary>
		list,			//!< 一覧表示
		appvl,			//!< 申請者表示
		search,			//!< 検索結果
		tablist,		//!< タブリスト
		friendNum,		//!< フレンド人数
		searchResult,	//!< 検索結果
		sort,			//!< ソートボタン
		allReject,		//!< 全拒否ボタン
		/// <summary>
		/// Count of the GUI ids above it, not a GUI itself.
		/// </summary>
		num,			//!< 最大数
	}

	/// <summary>
	/// ダイアログ管理
	/// </summary>
	private enum eDlgID
	{
		/// <summary>
		/// Chooses the message and buttons in OpenDialog; allReject and removee get a yes button
		/// with id 0 and a no button with id 1, and the others get a single button with id 0.
		/// </summary>
		appvl,			//!< フレンド申請完了
		reject,			//!< 拒否完了
		allReject,		//!< 全拒否確認
		removee,		//!< 解除確認
		offer,			//!< フレンド申請
		not_input,		//!< 未入力
	}

	/// <summary>
	/// 入力管理
	/// </summary>
	private enum eInput
	{
		/// <summary>
		/// Indices into _input: input drives buttons, tabs and dialogs, and scroll drives the
		/// scroll pad.
		/// </summary>
		input,			//!< 標準
		scroll,			//!< スクロール用
	}

	/// <summary>
	/// スプライト管理
	/// </summary>
	private enum eSprite
	{
		/// <summary>
		/// These values are slot offsets passed to CloadManager.GetAsset, so their order must match
		/// the order of file ids in every AddFileID array: character icon, god icon, god element,
		/// character element, then title flag and title frame when a title exists.
		/// </summary>
		chara,			//!< キャラ用
		god,			//!< 神
		elementG,		//!< 属性神
		elementC,		//!< 属性キャラ
		titleFlag,		//!<称号旗
		titleBoard,		//!<称号板
	}

	//値//
	private eState _state;						//!< ステート番号
	/// <summary>
	/// Step within the current _state; each step number means something different in each state,
	/// and SetState resets it to 0. As a byte it holds the step values used here, 0 to 10.
	/// </summary>
	private byte _wait;							//!< 待機用
	private float _time;						//!< 時間
	/// <summary>
	/// Read only by the end state, which passes it to EndProc; the profile buttons set it before
	/// SetState(eState.end).
	/// </summary>
	private eFlowList _nextFlow;				//!< 遷移先フロー
	/// <summary>
	/// When true, Run adds a zero time step to _time.
	/// </summary>
	private bool _pause;						//!< 更新フラグ

	//リソース.
	[SerializeField] private prironor.ui.CmtUIEventSystem[] _input;	//!< 入力
	[SerializeField] private CbuttonCtrl _scrpad;				//!< スクロールパッド
	[SerializeField] private Sprite _cognomen0 = null;
	[SerializeField] private Sprite _cognomen1 = null;

	//保持.
	private CguiFriPtTabList _tabList;			//!< タブリスト
	private CguiFriListDspAll _guiList;			//!< GUIリスト管理
	private CguiFriAppvlDspAll _guiAppvl;		//!< GUIリスト管理
	private CguiFriSearchDspAll _guiSearch;		//!< GUI管理
	private CguiFriFriendNum _friendNum;		//!< GUI管理

	private CguiReFriPtDialog _searchDlg;		//!< 検索結果クラス

	/// <summary>
	/// The local user's own friend code, taken from the user data in Setting; the search tab copies
	/// it to the clipboard.
	/// </summary>
	private string _myCode;						//!< 自分のフレンドコード
	private string _searchCode;					//!< 検索フレンドコード
	/// <summary>
	/// Friend count shown by UpdateFriendNum; the list tab sets it from the list size before
	/// filtering is applied, and an accepted application sets it from the user data.
	/// </summary>
	private int _friendCnt;						//!< フレンド人数
	private List<sUserData> _userList;			//!< プレイヤーリスト
	/// <summary>
	/// The filtered and sorted list that the GUIs show and that _selectIdx indexes; after
	/// CreateUserList it is the same List object as _userList until SortList replaces it.
	/// </summary>
	private List<sUserData> _userViewList;		//!< 表示用プレイヤーリスト
	/// <summary>
	/// Holds the single search result; SetSearchResult fills it and the offer button sends a
	/// request for its detailFriendData id.
	/// </summary>
	private sUserData _searchUser;				//!< 検索結果
	/// <summary>
	/// Load slot counter for search results; SetState resets it to 0 when the search tab opens,
	/// SetSearchResult uses it as the slot and then increments it, and UpdateSearchIcon reads slot
	/// _serchCnt-1.
	/// </summary>
	private int _serchCnt;						//!< 検索ロード番号
	private int _friendMax;						//!< 最大人数
	/// <summary>
	/// Absolute index into _userViewList of the row whose button was pushed, kept so later steps
	/// such as the delete request act on the same friend.
	/// </summary>
	private int _selectIdx;						//!< 選択中

	//ソート.
	private Csort _sort;
	/// <summary>
	/// Resource ids loaded through CresourceManager for category icons; entries are added only when
	/// not already present, so each id is loaded once and UnloadFile releases each id once.
	/// </summary>
	private List<int> _loadList;

	/// <summary>
	/// ステートの設定
	/// </summary>
	/// <param name="state">ステート</param>
	private void SetState(eState state)
	{
		// Resetting _wait and _time makes every entry to a tab start at step 0, which for the list
		// and application tabs re-sends the list request. Values not listed in the switch, such as
		// end, change no tab.
		_state = state;
		_wait = 0;
		_time = 0.0f;

		switch (_state)
		{
			case eState.list:		_tabList.ChangeTab(CguiFriPtTabList.eTabType.list); break;
			case eState.appvl:		_tabList.ChangeTab(CguiFriPtTabList.eTabType.appvl); break;
			case eState.search:
			{
				_tabList.ChangeTab(CguiFriPtTabList.eTabType.search);
				// A fresh search tab starts its result slots from 0, matching the single load slot
				// set up in search step 0.
				_serchCnt = 0;
			}
			break;
		}
	}

	/// <summary>
	/// セッティング
	/// </summary>
	private void Setting()
	{
		//データ.
		CuserData userData = CuserStatus.GetUserData();

		//サーチ.
		CguiReFriDialog reFriDlg = _stateMgr[(int)eStateType.main].GetGui((int)eGui.searchResult) as CguiReFriDialog;
		// Order matters in Setting: the GUI and tab list references must be fetched before
		// SetState(eState.list) at the end, because SetState calls _tabList.ChangeTab.
		_searchDlg = reFriDlg.GetClassFriPtDialog();

		//ソート.
		_sort = _coverBase[(int)eCover.sort] as Csort;
		_sort.SetType(CsortState.eType.friend);

		//Inputの管理ID
		SetInput(_input[(int)eInput.input]);
		SetScrollInput(_input[(int)eInput.scroll]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.list, _input[(int)eInput.input]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.appvl, _input[(int)eInput.input]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.search, _input[(int)eInput.input]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.sort, _input[(int)eInput.input]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.allReject, _input[(int)eInput.input]);
		_searchDlg.SetEventSystem(_input[(int)eInput.input]);
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.tablist, _input[(int)eInput.input]);
		_scrpad.SetEventSystem(_input[(int)eInput.scroll]);

		SetTelopID(Cserver.eTelopDisplayID.friend);

		//GUIステートリセット
		_stateMgr[(int)eStateType.main].SetState((int)eGui.list,true);

		//全拒否ボタンを設定.
		CguiCoBtnDetail detail = _stateMgr[(int)eStateType.main].GetGui((int)eGui.sort) as CguiCoBtnDetail;
		detail.SetType(CguiCoBtnDetail.eType.sort);

		CguiCoBtnChange change = _stateMgr[(int)eStateType.main].GetGui((int)eGui.allReject) as CguiCoBtnChange;
		change.SetType(CguiCoBtnChange.eType.reject);

		_guiList = _stateMgr[(int)eStateType.main].GetGui((int)eGui.list) as CguiFriListDspAll;
		_guiAppvl = _stateMgr[(int)eStateType.main].GetGui((int)eGui.appvl) as CguiFriAppvlDspAll;
		_guiSearch = _stateMgr[(int)eStateType.main].GetGui((int)eGui.search) as CguiFriSearchDspAll;
		CguiFriTabList tabListTmp = _stateMgr[(int)eStateType.main].GetGui((int)eGui.tablist) as CguiFriTabList;
		_tabList = tabListTmp.GetTablistClass();
		// The badge is set first from the stored OfferNum, then OfferNum is replaced with the
		// count from the offer list that RequestServer fetched, and the badge is set again.
		_tabList.SetAppvlNum(CmenuStatus.OfferNum);

		_guiList.SetScrPad(_scrpad);
		CmenuStatus.OfferNum = Cserver.friendResponse.offerFriendData.Count;
		_tabList.SetAppvlNum(CmenuStatus.OfferNum);
		_guiAppvl.SetScrPad(_scrpad);
		_myCode = userData.friendCode;
		_searchCode = string.Empty;
		_guiSearch.SetMyFriendCode(_myCode);
		_guiSearch.SetSearchCode(_searchCode);

		_friendNum = _stateMgr[(int)eStateType.main].GetGui((int)eGui.friendNum) as CguiFriFriendNum;
		_friendMax = CuserStatus.GetUserData().maxFriendCount;
		_friendNum.SetMaxFriend(_friendMax);

		_searchDlg.SetEventSystem(_input[(int)eInput.input]);
		_searchDlg.SetBoardType(CguiReFriPtDialog.eBoardType.friend);

		//開始.
		FadeIn();

		// Entering the list tab with _wait 0 makes the first Run frame request the friend list.
		SetState(eState.list);
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Init()
	{
		// _loadList is created here rather than in Setting so UnloadFile can iterate it even if
		// Setting never ran.
		_flowMgr.AttachFlow(eFlowList.friends, this);

		_state = eState.list;
		_time = 0.0f;
		_wait = 0;
		_loadList = new List<int>();	//!< ロードリスト
		_pause = false;
	}

	/// <summary>.
	/// 終了処理.
	/// </summary>
	protected override void Term()
	{
		_flowMgr.DetachFlow(eFlowList.friends, false);
	}

	/// <summary>
	/// アンロード
	/// </summary>
	protected override void UnloadFile()
	{
		// Releases both the slot-based icons held by CloadManager and every category icon recorded
		// in _loadList.
		CloadManager.Instance.Unload();
		for(int i = 0; i < _loadList.Count; i++)
		{
			CresourceManager.Instance.Unload(_loadList[i]);
		}
	}

	/// <summary>
	/// 通信要求
	/// </summary>
	protected override void RequestServer()
	{
		//フレンド取得.
		Cserver.ReceiveFriendOfferList();
	}

	/// <summary>
	/// ファイルロード
	/// </summary>
	protected override void LoadFile()
	{
	}

	/// <summary>
	/// 開始
	/// </summary>
	protected override void Begin()
	{
		//初期化.
		Setting();
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected override void Run()
	{
		// pushBtn, targetIdx and btnKind are scratch values filled per frame from GUI button
		// queries; -1 means nothing was pushed.
		int pushBtn;
		int targetIdx = -1;
		int btnKind = -1;

		float dt = Ctime.GetUpdate();
		// Pausing only stops the accumulation into _time at the end of Run; the state machine
		// itself still runs.
		if(_pause){ dt = 0.0f; }

		//通常状態.
		switch (_state)
		{
			//---------------
			// 一覧表示.
			//---------------
			case eState.list:
				// List tab steps: 0 request, 1 await list, 2 idle input, 3 await list after
				// delete, 4 await favorite reply, 5 delete confirmation, 6 and 7 wait for the
				// status covers, 8 sort cover open, 9 send delete after the dialog closes.
				switch (_wait)
				{
					case 0://フレンド取得通信.
						_wait = 1;
						Cserver.ReceiveFriendList();
						break;

					case 1:
						if (IsEndServer())
						{
							if (Cserver.IsSuccess)
							{
								// The friend count is taken from _userViewList before SortList
								// runs, so it counts every friend returned, not only those that
								// pass the filter.
								CreateUserList(Cserver.friendResponse.friendData);
								_friendCnt = _userViewList.Count;
								SortList();
								SetFriendList();
								UpdateFriendNum();
								//Gui設定.
								_stateMgr[(int)eStateType.main].SetState((int)eGui.list, true);
								_wait = 2;
							}
							else
							{
								// A failed request returns to step 0, which sends the same request
								// again on the next frame.
								_wait = 0;
							}
						}
						break;

					case 2:
						UpdateFriendListIcon();
						// A tab press calls SetState, which resets _wait, so the rest of this step
						// is skipped for the frame.
						pushBtn = _tabList.GetPushBtn();
						if(pushBtn != -1)
						{
							ChangeTab(pushBtn);
							break;
						}
						targetIdx = -1;
						btnKind = -1;
						pushBtn = _guiList.GetPushBtn(ref targetIdx, ref btnKind);
						if(pushBtn != -1)
						{
							// targetIdx is the row within the visible window, so adding the scroll
							// index gives the list index; for example scroll index 10 and row 2
							// select _userViewList[12].
							_selectIdx = targetIdx + _guiList.GetScrIdx();
							switch (pushBtn)// pushBtn:どこのボタンが押されたか targetIdx:何番目のボタンが押されたか
							{
								case 1:
									switch (btnKind)// btnKind:どの場所のボタンが押されたか
									{
										//カラーを切り替える
										case 0 :
											// The favorite request names the other party: if the
											// local user is not the offerer the offerer's id is
											// sent, otherwise the target's id, in both cases with
											// the current flag inverted.
											if(_userViewList.Count != 0)
											{
												//!< お気に入り通信.
												if(CuserStatus.GetUserData().userID != _userViewList[_selectIdx].data.offerUserId)
												{
													Cserver.SendFriendFavorite(_userViewList[_selectIdx].data.offerUserId, !_userViewList[_selectIdx].data.favoriteFlag);
												}else{
													Cserver.SendFriendFavorite(_userViewList[_selectIdx].data.targetUserId, !_userViewList[_selectIdx].data.favoriteFlag);
												}
												_wait = 4;
											}
											break;
										//解除ボタンを押したとき
										case 1 :
											if(_userViewList.Count != 0){
												_wait = 5;
												// Only opens the confirmation; the delete request is
												// sent in step 9 once the yes button has been chosen
												// and the dialog has finished closing.
												OpenDialog(eDlgID.removee);
											}
											break;
										//プレイヤーのプロフィールを開く
										case 5 :
											if(_userViewList.Count != 0){
												// Copies the fields the profile screen reads into a
												// fresh CuserData; an empty register date becomes
												// DateTime.MinValue instead of being parsed.
												_nextFlow = eFlowList.player_profile;
												CuserData data = new CuserData();
												data.name = _userViewList[_selectIdx].data.detailFriendData.name;
												data.titleId = _userViewList[_selectIdx].data.detailFriendData.titleId;
												data.rank = _userViewList[_selectIdx].data.detailFriendData.rank;
												if(!string.IsNullOrEmpty(_userViewList[_selectIdx].data.detailFriendData.registDatetime)){
													data.registDatetime = LorvariaHttp.GetJapanDateTime(_userViewList[_selectIdx].data.detailFriendData.registDatetime);
												}else{
													data.registDatetime = System.DateTime.MinValue;
												}
												data.friendCode = _userViewList[_selectIdx].data.detailFriendData.friendCode;
												data.message = _userViewList[_selectIdx].data.detailFriendData.message;
												data.multiMessage = Cserver.GetMasterTextText(388);
												CplayerProfile.SetUserData(data);
												SetState(eState.end);
											}
											break;
										//キャラのステータスを開く
										case 3 :
											CcharaStatus charaStatus = _coverBase[(int)eCover.chara_status] as CcharaStatus;
											charaStatus.SetCharaParam(_userViewList[_selectIdx].cp);
											charaStatus.Open();
											_wait = 6;// キャラステータスを開いた時にコマンドが変わるので、次のコマンド待ちに設定
											break;
										//神のステータスを開く
										case 4 :
											CgodStatus godStatus = _coverBase[(int)eCover.god_status] as CgodStatus;
											godStatus.SetGodParam(_userViewList[_selectIdx].gp);
											godStatus.Open();
											_wait = 7;
											break;
									}

									break;
							}
						}
						// The sort button is polled only when no list row was pushed in this
						// frame.
						if(pushBtn == -1)
						{
							CguiCoBtnDetail sortBtn = _stateMgr[(int)eStateType.main].GetGui((int)eGui.sort) as CguiCoBtnDetail;
							pushBtn = sortBtn.GetMenuCtrl().GetPushBtn();
							if(pushBtn != -1)
							{
								_sort.Open();
								// Passing true makes UpdateFilterNum count matches with the sort
								// cover's current flags before it is shown.
								UpdateFilterNum(true);
								_wait = 8;
							}
						}
						break;

					//解除後のフレンド取得.
					case 3:
						if (IsEndServer())
						{
							if (Cserver.IsSuccess)
							{
								for(int i = 0; i < _input.Length; i++){ _input[i].Enabled = true; }
								// After a delete the whole list is rebuilt from the server reply,
								// re-filtered and re-sorted, and the load slots are re-queued.
								CreateUserList(Cserver.friendResponse.friendData);
								_friendCnt = _userViewList.Count;
								SortList();
								SetFriendList();
								UpdateFriendNum();
								_wait = 2;
							}
							else
							{
								_wait = 0;
							}
						}
						break;

					//お気に入りと拒否の通信.
					case 4:
						if (IsEndServer())
						{
							if (Cserver.IsSuccess)
							{
								for(int i = 0; i < _input.Length; i++){ _input[i].Enabled = true; }
								for(int i = 0; i < _userViewList.Count; i++)
								{
									// Records are matched by id rather than by position, because
									// the server order may differ from the sorted view; only
									// entries whose favorite flag changed are replaced.
									int idx = Cserver.friendResponse.friendData.FindIndex(
													i0 => i0.id == _userViewList[i].data.id);
									if(idx != -1)
									{
										if(Cserver.friendResponse.friendData[idx].favoriteFlag != _userViewList[i].data.favoriteFlag)
										{
											sUserData data = _userViewList[i];
											data.data = Cserver.friendResponse.friendData[idx];
											_userViewList[i] = data;
										}
									}
								}
								// Only the rows in the visible window are redrawn, each at list
								// index scroll index plus row.
								for(int i = 0; i < _guiList.GetListItemNum(); i++)
								{
									int idx = _guiList.GetScrIdx() + i;
									if(idx < _userViewList.Count)
									{
										_guiList.SetFavorite(i, _userViewList[idx].data.favoriteFlag);
									}
								}
								_wait = 2;
							}
							else
							{
								// On a failed favorite request the view is left as it was and
								// input returns to the idle step.
								_wait = 2;
							}
						}
						break;

					//解除ダイアログ.
					case 5:
						// pushBtn 0 is the yes button of the removee dialog; any other button goes
						// back to idle.
						pushBtn = GetDlgPushBtn(GetDispDialogIdx());
						if(pushBtn != -1)
						{
							if(pushBtn == 0){
								_wait = 9;
							}
							else
							{
								_wait = 2;
							}
						}
						break;

					//外部呼出待ち
					//1.キャラステータス終了
					case 6:
						// Waits for the character status cover to report it has ended before
						// taking list input again.
						CcharaStatus charaStatus1 = _coverBase[(int)eCover.chara_status] as CcharaStatus;
						if(charaStatus1.IsEnd())
						{
							_wait = 2;
						}
						break;

					//2.神ステータス終了
					case 7:
						CgodStatus godStatus1 = _coverBase[(int)eCover.god_status] as CgodStatus;
						if(godStatus1.IsEnd())
						{
							_wait = 2;
						}
						break;

					//3.ソート終了
					case 8:
						// While the sort cover is open, the hit count is recomputed only when the
						// cover reports a changed filter.
						UpdateFilterNum(_sort.GetFilterUpdate());
						if(_sort.IsEnd())
						{
							_wait = 2;
							// The list is rebuilt from the last friend reply, with no new request,
							// and only when the cover reports a change.
							if(_sort.IsChange())
							{
								CreateUserList(Cserver.friendResponse.friendData);
								SortList();
								SetFriendList();
							}
						}
						break;

					//解除ダイアログyes後処理.
					case 9:
						if (IsEndDialog())
						{
							// Uses _selectIdx from the row that opened the dialog, so the view
							// list must not change between step 2 and this step.
							Cserver.SendFriendDelete(_userViewList[_selectIdx].data.detailFriendData.id);
							_wait = 3;
						}
						break;
				}
				break;

			//---------------
			// 申請表示.
			//---------------
			case eState.appvl:
				// Application tab steps: 0 request, 1 await list, 2 idle input, 3 await accept, 4
				// accept dialog, 5 reject dialog, 6 reject-all confirmation, 7 reject-all loop, 8
				// await single reject, 9 and 10 status covers.
				switch (_wait)
				{
					case 0://フレンド申請待ち通信.
						_wait = 1;
						Cserver.ReceiveFriendOfferList();
						break;

					case 1:
						if (IsEndServer())
						{
							if (Cserver.IsSuccess)
							{
								for(int i = 0; i < _input.Length; i++){ _input[i].Enabled = true; }
								// Application lists are not passed through SortList, so
								// _userViewList stays the same object as _userList and keeps
								// server order.
								CreateUserList(Cserver.friendResponse.offerFriendData);
								CmenuStatus.OfferNum = _userViewList.Count;
								_tabList.SetAppvlNum(CmenuStatus.OfferNum);
								SetAppvlList();
								//フレンド申請一覧取得成功でGUIステート移行
								_stateMgr[(int)eStateType.main].SetState((int)eGui.appvl, true);
								_wait = 2;
							}
							else
							{
								_wait = 0;
							}
						}
						break;

					case 2:
						UpdateAppvlListIcon();
						pushBtn = _tabList.GetPushBtn();
						if(pushBtn != -1)
						{
							ChangeTab(pushBtn);
							break;
						}
						targetIdx = -1;
						btnKind = -1;
						pushBtn = _guiAppvl.GetPushBtn (ref targetIdx, ref btnKind);
						if(pushBtn != -1)
						{
							// Same conversion as in the list tab: visible row plus scroll index
							// gives the index into _userViewList.
							_selectIdx = targetIdx + _guiAppvl.GetScrIdx();
							switch (pushBtn)
							{
								case 1:
									switch (btnKind)
									{
										//フレンド申請を受理する
										case 2 :
											if(_userViewList.Count != 0){
												// Accept sends true and reject sends false through
												// the same call; each then waits for its own reply
												// step.
												Cserver.SendFriendAccept(_userViewList[_selectIdx].data.detailFriendData.id, true);
												_wait = 3;
											}
											break;
										//フレンド申請を拒否する
										case 1 :
											if(_userViewList.Count != 0){
												Cserver.SendFriendAccept(_userViewList[_selectIdx].data.detailFriendData.id, false);
												_wait = 8;
											}
											break;
										//キャラステータスを開く
										case 3 :
											CcharaStatus charaStatus = _coverBase[(int)eCover.chara_status] as CcharaStatus;
											charaStatus.SetCharaParam(_userViewList[_selectIdx].cp);
											charaStatus.Open();
											_wait = 9;// キャラステータスを開いた時にコマンドが変わるので、次のコマンド待ちコマンドに設定
											break;
										//神ステータスを開く
										case 4 :
											CgodStatus godStatus = _coverBase[(int)eCover.god_status] as CgodStatus;
											godStatus.SetGodParam(_userViewList[_selectIdx].gp);
											godStatus.Open();
											_wait = 10;
											break;
										//プロフィールを開く
										case 5 :
											if(_userViewList.Count != 0){
												_nextFlow = eFlowList.player_profile;
												CuserData data = new CuserData();
												data.name = _userViewList[_selectIdx].data.detailFriendData.name;
												data.titleId = _userViewList[_selectIdx].data.detailFriendData.titleId;
												data.rank = _userViewList[_selectIdx].data.detailFriendData.rank;
												if(!string.IsNullOrEmpty(_userViewList[_selectIdx].data.detailFriendData.registDatetime)){
													data.registDatetime = LorvariaHttp.GetJapanDateTime(_userViewList[_selectIdx].data.detailFriendData.registDatetime);
												}else{
													data.registDatetime = System.DateTime.MinValue;
												}
												data.friendCode = _userViewList[_selectIdx].data.detailFriendData.friendCode;
												data.message = _userViewList[_selectIdx].data.detailFriendData.message;
												data.multiMessage = Cserver.GetMasterTextText(388);

												CplayerProfile.SetUserData(data);
												SetState(eState.end);
											}
											break;
										default:break;
									}
									break;
							}
							// Resets the tab badge to the current list length after any row button
							// in this tab.
							_tabList.SetAppvlNum(_userViewList.Count);
						}
						if(pushBtn == -1)
						{
							CguiCoBtnChange allrejectBtn = _stateMgr[(int)eStateType.main].GetGui((int)eGui.allReject) as CguiCoBtnChange;
							pushBtn = allrejectBtn.GetMenuCtrl().GetPushBtn();
							// Reject-all opens its confirmation only when there is at least one
							// application.
							if(pushBtn != -1 && _userViewList.Count > 0)
							{
								_wait = 6;
								OpenDialog(eDlgID.allReject);
							}
						}
						break;

					//フレンド申請受理通信.
					case 3:
						// Steps 3, 7 and 8 stay put after a successful reply until IsEndDialog
						// returns true, then rebuild the list from offerFriendData and open the
						// result dialog.
						if (IsEndServer())
						{
							if (Cserver.IsSuccess)
							{
								if (IsEndDialog())
								{
									for(int i = 0; i < _input.Length; i++){ _input[i].Enabled = true; }
									_friendCnt = CuserStatus.GetUserData().friendCount;
									CreateUserList(Cserver.friendResponse.offerFriendData);
									CmenuStatus.OfferNum = _userViewList.Count;
									_tabList.SetAppvlNum(CmenuStatus.OfferNum);
									SetAppvlList();
									UpdateFriendNum();
									OpenDialog(eDlgID.appvl);
									_wait = 4;
								}
							}
							else
							{
								_wait = 2;
							}
						}
						break;

					//フレンド申請受理ダイアログ.
					case 4:
						pushBtn = GetDlgPushBtn(GetDispDialogIdx());
						if(pushBtn != -1)
						{
							_wait = 2;
						}
						break;

					//フレンド申請拒否ダイアログ.
					case 5:
						pushBtn = GetDlgPushBtn(GetDispDialogIdx());
						if(pushBtn != -1)
						{
							_wait = 2;
						}
						break;

					//フレンド申請拒否全部ダイアログ.
					case 6:
						pushBtn = GetDlgPushBtn(GetDispDialogIdx());
						if(pushBtn != -1)
						{
							if(pushBtn == 0)
							{
								_wait = 7;
								// Reject-all works one request at a time, always on the first
								// entry; for example three applications lead to three reject
								// requests, one per reply.
								Cserver.SendFriendAccept(_userViewList[0].data.detailFriendData.id, false);
							}
							else
							{
								_wait = 2;
							}
						}
						break;

					//フレンド申請拒否全部通信.
					case 7:
						if (IsEndServer())
						{
							if (Cserver.IsSuccess)
							{
								if (IsEndDialog())
								{
									// Removing entry 0 here also removes it from _userList,
									// because on this tab both fields refer to the same list.
									_userViewList.RemoveAt(0);
									//全拒否.
									if(_userViewList.Count > 0)
									{
										Cserver.SendFriendAccept(_userViewList[0].data.detailFriendData.id, false);
									}
									else
									{
										for(int i = 0; i < _input.Length; i++){ _input[i].Enabled = true; }
										// When the last reject succeeds, the list is rebuilt from
										// the latest offer data and the reject dialog is shown
										// once for the whole batch.
										CreateUserList(Cserver.friendResponse.offerFriendData);
										CmenuStatus.OfferNum = _userViewList.Count;
										_tabList.SetAppvlNum(CmenuStatus.OfferNum);
										SetAppvlList();
										OpenDialog(eDlgID.reject);
										_wait = 5;
									}
								}
							}
							else
							{
								_wait = 2;
							}
						}
						break;

					//フレンド申請拒否通信.
					case 8:
						if (IsEndServer())
						{
							if (Cserver.IsSuccess)
							{
								if (IsEndDialog())
								{
									for(int i = 0; i < _input.Length; i++){ _input[i].Enabled = true; }
									CreateUserList(Cserver.friendResponse.offerFriendData);
									CmenuStatus.OfferNum = _userViewList.Count;
									_tabList.SetAppvlNum(CmenuStatus.OfferNum);
									SetAppvlList();
									OpenDialog(eDlgID.reject);
									_wait = 5;
								}
							}
							else
							{
								_wait = 2;
							}
						}
						break;

					//外部呼出待ち
					//1.キャラステータス終了
					case 9:
						CcharaStatus charaStatus1 = _coverBase[(int)eCover.chara_status] as CcharaStatus;
						if(charaStatus1.IsEnd())
						{
							_wait = 2;
						}
						break;

					//2.神ステータス終了
					case 10:
						CgodStatus godStatus1 = _coverBase[(int)eCover.god_status] as CgodStatus;
						if(godStatus1.IsEnd())
						{
							_wait = 2;
						}
						break;
				}
				break;

			//---------------
			// 検索表示.
			//---------------
			case eState.search:
				switch (_wait)
				{
					case 0:
						//Gui設定.
						_stateMgr[(int)eStateType.main].SetState((int)eGui.search, true);
						CloadManager.Instance.Unload();
						// The search tab reserves a single load slot and clears the code field
						// every time it is entered.
						CloadManager.Instance.InitSetLoadNum(1,true);
						_searchCode = string.Empty;
						_guiSearch.SetSearchCode(_searchCode);
						_wait = 1;
						break;
					case 1:
						pushBtn = _tabList.GetPushBtn();
						if(pushBtn != -1)
						{
							ChangeTab(pushBtn);
							break;
						}
						//ID検索.
						pushBtn = _guiSearch.GetPushBtn();
						switch (pushBtn)
						{
								//クリップボードにコピー
							case 0:
								Capplication.clipboard = _myCode;
								break;
								//検索ボタンを押した
							case 2:
								//IDを入力する画面へ
								_wait = 2;
								// The keyboard opens with the current code as its initial text;
								// step 2 reads the result.
								Ckeyboard.Instance.Open(_searchCode, string.Empty, TouchScreenKeyboardType.NumberPad, false, false, false);
								break;
								//決定ボタンを押した
							case 1:
								//通信.
								if(!string.IsNullOrEmpty(_searchCode))
								{
									// An empty code opens the not_input dialog instead of sending
									// a request.
									Cserver.ReceiveFriendSearch(_searchCode);
									_wait = 4;
								}
								else
								{
									OpenDialog(eDlgID.not_input);
									_wait = 7;
								}
								break;
						}
						break;
					case 2:
						if(Ckeyboard.Instance.IsEnd())
						{
							//画面が閉じられた
							if(!Ckeyboard.Instance.IsCancel())
							{
								string text = Ckeyboard.Instance.InputText;
								// Input longer than cFRIEND_CODE_MAX is cut down; a 13-character
								// entry keeps its first 11 characters. A cancelled keyboard leaves
								// the previous code unchanged.
								if(text.Length > cFRIEND_CODE_MAX)
								{
									text = text.Substring(0, cFRIEND_CODE_MAX);
								}
								_searchCode = text;
								_guiSearch.SetSearchCode(_searchCode);
							}
							_wait = 1;
						}
						break;
						// 検索
					case 3:
						UpdateSearchIcon();
						// Button 1 hides the result board and shows the search panel again; button
						// 0 sends a friend request to the found user.
						pushBtn = _searchDlg.GetPushBtn();
						switch (pushBtn)
						{
							case 1://再検索.
								_wait = 1;
								_stateMgr[(int)eStateType.main].SetDraw((int)eGui.searchResult, false);
								_stateMgr[(int)eStateType.main].SetDraw((int)eGui.search, true);
								break;
							case 0://申請.
								Cserver.SendFriendOffer(_searchUser.data.detailFriendData.id);
								_wait = 5;
								break;
						}
						break;
					case 4:
						if (IsEndServer())
						{
							if (Cserver.IsSuccess)
							{
								_stateMgr[(int)eStateType.main].SetDraw((int)eGui.search, false);
								_stateMgr[(int)eStateType.main].SetDraw((int)eGui.searchResult, true);
								// The result board is shown before SetSearchResult fills it; a
								// failed search returns to step 1 without a dialog.
								SetSearchResult();
								_wait = 3;
							}
							else
							{
								_wait = 1;
							}
						}
						break;

					//申請通信.
					case 5:
						if (IsEndServer())
						{
							if (Cserver.IsSuccess)
							{
								// A failed offer returns to the result dialog in step 3 so the
								// user can retry or search again.
								if (IsEndDialog())
								{
									OpenDialog(eDlgID.offer);
									_wait = 6;
								}
							}
							else
							{
								_wait = 3;
							}
						}
						break;
					//申請のダイアログ.
					case 6:
						pushBtn = GetDlgPushBtn(GetDispDialogIdx());
						if(pushBtn != -1)
						{
							_stateMgr[(int)eStateType.main].SetDraw((int)eGui.searchResult, false);
							_stateMgr[(int)eStateType.main].SetDraw((int)eGui.search, true);
							// After the offer dialog closes, the result board is hidden and the
							// code field cleared ready for a new search.
							_searchCode = string.Empty;
							_guiSearch.SetSearchCode(_searchCode);
							_wait = 1;
						}
						break;

					//ID未入力ダイアログ.
					case 7:
						pushBtn = GetDlgPushBtn(GetDispDialogIdx());
						if(pushBtn != -1)
						{
							_wait = 1;
						}
						break;
				}
				break;

			//------
			case eState.end:
				// Setting _wait to 1 before EndProc makes the end request run once, even though
				// Run keeps being called.
				if(_wait == 0)
				{
					_wait = 1;
					EndProc(_nextFlow);
				}
				break;
			default:break;
		}

		//--------
		// 更新.
		//--------

		_time += dt;

	}

	/// <summary>
	/// レイトラン
	/// </summary>
	protected override void LateRun()
	{
		// While a list is idle, the load manager is told which slot the window starts at, and the
		// visible rows are refreshed every frame so icons appear as their files finish loading.
		switch (_state)
		{
			case eState.list:
				if(_wait == 2){
					CloadManager.Instance.SetCurrent(_guiList.GetScrIdx());
					UpdateFriendListIcon();
				}
				break;

			case eState.appvl:
				if(_wait == 2){
					CloadManager.Instance.SetCurrent(_guiAppvl.GetScrIdx());
					UpdateAppvlListIcon();
				}
				break;

			case eState.search:
				break;

			case eState.end:
				break;

		}
	}

	/// <summary>
	/// フレンドリスト
	/// </summary>
	private void SetFriendList()
	{
		// Queues one AddFileID entry per user in _userViewList order, so load slot i belongs to
		// user i; the manager is first unloaded and sized to the visible row count.
		_guiList.SetFriedsNum(_userViewList.Count);

		CloadManager.Instance.Unload();
		CloadManager.Instance.InitSetLoadNum(_guiList.GetListItemNum(),true);

		//ロード.
		int i = 0;
		CgodParam gp;
		CcharaParam cp;
		elrinex.entity.RarityMasterData rarity;
		elrinex.entity.TitleMasterData title;
		elrinex.entity.ElementMasterData elementC, elementG;
		elrinex.entity.KindMasterData kind;
		for(; i < _userViewList.Count; i++)
		{
			gp = _userViewList[i].gp;
			cp = _userViewList[i].cp;

			//属性.
			elementC = Cserver.GetMasterElement(cp.elementID);
			elementG = Cserver.GetMasterElement(gp.elementID);
			//星数.
			rarity = Cserver.GetMasterRarity(gp.godRarityID);
			//称号.
			title = Cserver.GetMasterTitle(_userViewList[i].data.detailFriendData.titleId);

			//ロードリスト.
			if(title != null){
				// The array order is the slot layout read back with eSprite; users without a title
				// queue only four ids, so the title slots are read only when title is not null.
				CloadManager.Instance.AddFileID(new int[]{	cp.res_icon,
															gp.res_icon,
															(int)elementG.resourceId[0],
															(int)elementC.resourceId[0],
															(int)title.flagResourceId,
															(int)title.frameResourceId });
			}else{
				CloadManager.Instance.AddFileID(new int[]{	cp.res_icon,
															gp.res_icon,
															(int)elementG.resourceId[0],
															(int)elementC.resourceId[0] });
			}

			//クリスタ.
			for(int j = 0; j < _userViewList[i].rui.Length; j++)
			{
				kind = Cserver.GetMasterKind(_userViewList[i].rui[j]);
				if(kind != null && kind.iconFileId.Length >= 2)
				{
					// Category icons use the second entry of iconFileId and bypass the slot
					// loader; kinds with fewer than two ids get no icon.
					if(!_loadList.Contains((int)kind.iconFileId[1]))
					{
						_loadList.Add((int)kind.iconFileId[1]);
						CresourceManager.Instance.Load((int)kind.iconFileId[1]);
					}
				}
			}
		}

		//セットアップ.
		i = 0;
		// Fills only the visible window; rows past the end of the list are left as they are.
		for(; i < _guiList.GetListItemNum(); i++)
		{
			int idx = _guiList.GetScrIdx() + i;
			if(idx < _userViewList.Count)
			{
				gp = _userViewList[idx].gp;
				cp = _userViewList[idx].cp;
				rarity = Cserver.GetMasterRarity(gp.godRarityID);
				title = Cserver.GetMasterTitle(_userViewList[idx].data.detailFriendData.titleId);

				// A sprite may still be null here if its file has not loaded yet;
				// UpdateFriendListIcon fills it in on later frames.
				Sprite chara = CloadManager.Instance.GetAsset(idx, (int)eSprite.chara) as Sprite;
				Sprite god = CloadManager.Instance.GetAsset(idx, (int)eSprite.god) as Sprite;
				Sprite elementC1 = CloadManager.Instance.GetAsset(idx, (int)eSprite.elementG) as Sprite;
				Sprite elementC2 = CloadManager.Instance.GetAsset(idx, (int)eSprite.elementC) as Sprite;
				//クリスタ.
				Sprite[] rui = new Sprite[_userViewList[idx].rui.Length];
				for(int j = 0; j < _userViewList[idx].rui.Length; j++)
				{
					kind = Cserver.GetMasterKind(_userViewList[idx].rui[j]);
					if(kind != null && kind.iconFileId.Length >= 2)
					{
						rui[j] = CresourceManager.Instance.GetAsset((int)kind.iconFileId[1]) as Sprite;
					}
				}

				_guiList.SetGod(i, god, gp.lv, rarity.starNum, elementC1, gp.godID);
				_guiList.SetChara(i, cp.charaID, chara, cp.lv, elementC2);
				_guiList.SetGodRui(i, rui);
				_guiList.SetFavorite(i, _userViewList[idx].data.favoriteFlag);

				Sprite titleFlag = null;
				Sprite titleBoard = null;
				// The last-AP time is shown relative to the current local clock; an empty value
				// leaves the span text empty.
				System.DateTime now = System.DateTime.Now;
				string span = string.Empty;
				if(!string.IsNullOrEmpty(_userViewList[idx].data.detailFriendData.lastConsumeAp)){
					span = GetSpanText(now, _userViewList[idx].data.detailFriendData.lastConsumeAp);
				}
				if(title != null)
				{
					titleFlag = CloadManager.Instance.GetAsset(idx, (int)eSprite.titleFlag) as Sprite;
					titleBoard = CloadManager.Instance.GetAsset(idx, (int)eSprite.titleBoard) as Sprite;

					_guiList.SetBoardText(	i,
											_userViewList[idx].data.detailFriendData.rank,
											_userViewList[idx].data.detailFriendData.name,
											title.name, span);
				}
				else
				{
					_guiList.SetBoardText(	i,
											_userViewList[idx].data.detailFriendData.rank,
											_userViewList[idx].data.detailFriendData.name,
											string.Empty, span);
				}
				_guiList.SetCognomen(i, titleFlag, titleBoard);
			}
		}
	}

	/// <summary>
	/// アイコン更新.
	/// </summary>
	private void UpdateFriendListIcon()
	{
		// Repeats the row setup of SetFriendList for the visible window without queuing loads, so
		// LateRun and step 2 can fill in sprites as their files arrive.
		for(int i = 0; i < _guiList.GetListItemNum(); i++)
		{
			elrinex.entity.KindMasterData kind;
			int idx = _guiList.GetScrIdx() + i;
			if(idx < _userViewList.Count)
			{
				CgodParam gp = _userViewList[idx].gp;
				CcharaParam cp = _userViewList[idx].cp;
				elrinex.entity.RarityMasterData rarity = Cserver.GetMasterRarity(gp.godRarityID);
				elrinex.entity.TitleMasterData title = Cserver.GetMasterTitle(_userViewList[idx].data.detailFriendData.titleId);

				Sprite chara = CloadManager.Instance.GetAsset(idx, (int)eSprite.chara) as Sprite;
				Sprite god = CloadManager.Instance.GetAsset(idx, (int)eSprite.god) as Sprite;
				Sprite elementC1 = CloadManager.Instance.GetAsset(idx, (int)eSprite.elementG) as Sprite;
				Sprite elementC2 = CloadManager.Instance.GetAsset(idx, (int)eSprite.elementC) as Sprite;
				//クリスタ.
				Sprite[] rui = new Sprite[_userViewList[idx].rui.Length];
				for(int j = 0; j < _userViewList[idx].rui.Length; j++)
				{
					kind = Cserver.GetMasterKind(_userViewList[idx].rui[j]);
					if(kind != null && kind.iconFileId.Length >= 2)
					{
						rui[j] = CresourceManager.Instance.GetAsset((int)kind.iconFileId[1]) as Sprite;
					}
				}

				_guiList.SetGod(i, god, gp.lv, rarity.starNum, elementC1, gp.godID);
				_guiList.SetChara(i, cp.charaID, chara, cp.lv, elementC2);
				_guiList.SetGodRui(i, rui);
				_guiList.SetFavorite(i, _userViewList[idx].data.favoriteFlag);

				Sprite titleFlag = null;
				Sprite titleBoard = null;
				System.DateTime now = System.DateTime.Now;
				string span = string.Empty;
				if(!string.IsNullOrEmpty(_userViewList[idx].data.detailFriendData.lastConsumeAp)){
					span = GetSpanText(now, _userViewList[idx].data.detailFriendData.lastConsumeAp);
				}
				if(title != null)
				{
					titleFlag = CloadManager.Instance.GetAsset(idx, (int)eSprite.titleFlag) as Sprite;
					titleBoard = CloadManager.Instance.GetAsset(idx, (int)eSprite.titleBoard) as Sprite;
					_guiList.SetBoardText(	i,
											_userViewList[idx].data.detailFriendData.rank,
											_userViewList[idx].data.detailFriendData.name,
											title.name, span);
				}
				else
				{
					_guiList.SetBoardText(	i,
											_userViewList[idx].data.detailFriendData.rank,
											_userViewList[idx].data.detailFriendData.name,
											string.Empty, span);
				}
				_guiList.SetCognomen(i, titleFlag, titleBoard);
			}
		}
	}

	/// <summary>
	/// 申請リスト
	/// </summary>
	private void SetAppvlList()
	{
		// Same loading and row setup as SetFriendList, but for the application GUI, which has no
		// favorite flag.
		_guiAppvl.SetApplicantNum(_userViewList.Count);
		CloadManager.Instance.Unload();
		CloadManager.Instance.InitSetLoadNum(_guiAppvl.GetListItemNum(),true);

		//ロード.
		int i = 0;
		CgodParam gp;
		CcharaParam cp;
		elrinex.entity.RarityMasterData rarity;
		elrinex.entity.TitleMasterData title;
		elrinex.entity.ElementMasterData elementC, elementG;
		elrinex.entity.KindMasterData kind;
		for(; i < _userViewList.Count; i++)
		{
			gp = _userViewList[i].gp;
			cp = _userViewList[i].cp;

			//属性.
			elementC = Cserver.GetMasterElement(cp.elementID);
			elementG = Cserver.GetMasterElement(gp.elementID);
			//星数.
			rarity = Cserver.GetMasterRarity(gp.godRarityID);
			//称号.
			title = Cserver.GetMasterTitle(_userViewList[i].data.detailFriendData.titleId);

			//ロードリスト.
			if(title != null){
				CloadManager.Instance.AddFileID(new int[]{	cp.res_icon,
															gp.res_icon,
															(int)elementG.resourceId[0],
															(int)elementC.resourceId[0],
															(int)title.flagResourceId,
															(int)title.frameResourceId});
			}else{
				CloadManager.Instance.AddFileID(new int[]{	cp.res_icon,
															gp.res_icon,
															(int)elementG.resourceId[0],
															(int)elementC.resourceId[0]});
			}

			//クリスタ.
			for(int j = 0; j < _userViewList[i].rui.Length; j++)
			{
				kind = Cserver.GetMasterKind(_userViewList[i].rui[j]);
				if(kind != null && kind.iconFileId.Length >= 2)
				{
					if(!_loadList.Contains((int)kind.iconFileId[1]))
					{
						_loadList.Add((int)kind.iconFileId[1]);
						CresourceManager.Instance.Load((int)kind.iconFileId[1]);
					}
				}
			}
		}

		//セットアップ.
		i = 0;
		for(; i < _guiAppvl.GetListItemNum(); i++)
		{
			int idx = _guiAppvl.GetScrIdx() + i;
			if(idx < _userViewList.Count)
			{
				gp = _userViewList[idx].gp;
				cp = _userViewList[idx].cp;
				rarity = Cserver.GetMasterRarity(gp.godRarityID);
				title = Cserver.GetMasterTitle(_userViewList[idx].data.detailFriendData.titleId);

				Sprite chara = CloadManager.Instance.GetAsset(idx, (int)eSprite.chara) as Sprite;
				Sprite god = CloadManager.Instance.GetAsset(idx, (int)eSprite.god) as Sprite;
				Sprite elementC1 = CloadManager.Instance.GetAsset(idx, (int)eSprite.elementG) as Sprite;
				Sprite elementC2 = CloadManager.Instance.GetAsset(idx, (int)eSprite.elementC) as Sprite;
				//クリスタ.
				Sprite[] rui = new Sprite[_userViewList[idx].rui.Length];
				for(int j = 0; j < _userViewList[idx].rui.Length; j++)
				{
					kind = Cserver.GetMasterKind(_userViewList[idx].rui[j]);
					if(kind != null && kind.iconFileId.Length >= 2)
					{
						rui[j] = CresourceManager.Instance.GetAsset((int)kind.iconFileId[1]) as Sprite;
					}
				}

				_guiAppvl.SetGod(i, god, gp.lv, rarity.starNum, elementC1, gp.godID);
				_guiAppvl.SetChara(i, cp.charaID, chara, cp.lv, elementC2);
				_guiAppvl.SetGodRui(i, rui);

				Sprite titleFlag = null;
				Sprite titleBoard = null;
				System.DateTime now = System.DateTime.Now;
				string span = string.Empty;
				if(!string.IsNullOrEmpty(_userViewList[idx].data.detailFriendData.lastConsumeAp)){
					span = GetSpanText(now, _userViewList[idx].data.detailFriendData.lastConsumeAp);
				}
				if(title != null)
				{
					titleFlag = CloadManager.Instance.GetAsset(idx, (int)eSprite.titleFlag) as Sprite;
					titleBoard = CloadManager.Instance.GetAsset(idx, (int)eSprite.titleBoard) as Sprite;
					_guiAppvl.SetBoardText(	i,
											_userViewList[idx].data.detailFriendData.rank,
											_userViewList[idx].data.detailFriendData.name,
											title.name, span);
				}
				else
				{
					_guiAppvl.SetBoardText(	i,
											_userViewList[idx].data.detailFriendData.rank,
											_userViewList[idx].data.detailFriendData.name,
											string.Empty, span);
				}
				_guiAppvl.SetCognomen(i, titleFlag, titleBoard);
			}
		}
	}

	/// <summary>
	/// アイコン更新.
	/// </summary>
	private void UpdateAppvlListIcon()
	{
		// Refreshes the visible application rows from the already queued slots, mirroring
		// UpdateFriendListIcon without the favorite flag.
		for(int i = 0; i < _guiAppvl.GetListItemNum(); i++)
		{
			elrinex.entity.KindMasterData kind;
			int idx = _guiAppvl.GetScrIdx() + i;
			if(idx < _userViewList.Count)
			{
				CgodParam gp = _userViewList[idx].gp;
				CcharaParam cp = _userViewList[idx].cp;
				elrinex.entity.RarityMasterData rarity = Cserver.GetMasterRarity(gp.godRarityID);
				elrinex.entity.TitleMasterData title = Cserver.GetMasterTitle(_userViewList[idx].data.detailFriendData.titleId);

				Sprite chara = CloadManager.Instance.GetAsset(idx, (int)eSprite.chara) as Sprite;
				Sprite god = CloadManager.Instance.GetAsset(idx, (int)eSprite.god) as Sprite;
				Sprite elementC1 = CloadManager.Instance.GetAsset(idx, (int)eSprite.elementG) as Sprite;
				Sprite elementC2 = CloadManager.Instance.GetAsset(idx, (int)eSprite.elementC) as Sprite;
				//クリスタ.
				Sprite[] rui = new Sprite[_userViewList[idx].rui.Length];
				for(int j = 0; j < _userViewList[idx].rui.Length; j++)
				{
					kind = Cserver.GetMasterKind(_userViewList[idx].rui[j]);
					if(kind != null && kind.iconFileId.Length >= 2)
					{
						rui[j] = CresourceManager.Instance.GetAsset((int)kind.iconFileId[1]) as Sprite;
					}
				}

				_guiAppvl.SetGod(i, god, gp.lv, rarity.starNum, elementC1, gp.godID);
				_guiAppvl.SetChara(i, cp.charaID, chara, cp.lv, elementC2);
				_guiAppvl.SetGodRui(i, rui);

				Sprite titleFlag = null;
				Sprite titleBoard = null;
				System.DateTime now = System.DateTime.Now;
				string span = string.Empty;
				if(!string.IsNullOrEmpty(_userViewList[idx].data.detailFriendData.lastConsumeAp)){
					span = GetSpanText(now, _userViewList[idx].data.detailFriendData.lastConsumeAp);
				}
				if(title != null)
				{
					titleFlag = CloadManager.Instance.GetAsset(idx, (int)eSprite.titleFlag) as Sprite;
					titleBoard = CloadManager.Instance.GetAsset(idx, (int)eSprite.titleBoard) as Sprite;
					_guiAppvl.SetBoardText(	i,
											_userViewList[idx].data.detailFriendData.rank,
											_userViewList[idx].data.detailFriendData.name,
											title.name, span);
				}
				else
				{
					_guiAppvl.SetBoardText(	i,
											_userViewList[idx].data.detailFriendData.rank,
											_userViewList[idx].data.detailFriendData.name,
											string.Empty, span);
				}
				_guiAppvl.SetCognomen(i, titleFlag, titleBoard);
			}
		}
	}

	/// <summary>
	/// タブ変更
	/// </summary>
	/// <param name="i0"></param>
	private void ChangeTab(int i0)
	{
		// Maps tab buttons to states: 2 is the list, 1 the applications, 0 the search; any other
		// value is ignored.
		switch (i0)
		{
			case 2:	SetState(eState.list); break;
			case 1:	SetState(eState.appvl); break;
			case 0:	SetState(eState.search); break;
		}
	}

	/// <summary>
	/// ダイアログ.
	/// </summary>
	/// <param name="state"></param>
	private void OpenDialog(eDlgID state)
	{
		// Each call clears the previous dialog info, adds the buttons for the chosen id, then
		// starts the dialog.
		string message = string.Empty;
		ClearDialogInfo();
		switch (state)
		{
			//申請承認.
			case eDlgID.appvl:
				message = Cserver.GetMasterTextText(290);
				RequestDialog(CguiCoDlgConv.eTitle.confirm,
							  message,
							  new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true));
				break;
			//拒否.
			case eDlgID.reject:
				message = Cserver.GetMasterTextText(291);
				RequestDialog(CguiCoDlgConv.eTitle.confirm,
							  message,
							  new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true));
				break;
			//全拒否.
			case eDlgID.allReject:
				message = Cserver.GetMasterTextText(292);
				// Button ids matter to Run: steps that check pushBtn == 0 treat the first button
				// as yes.
				RequestDialog(CguiCoDlgConv.eTitle.confirm,
							  message,
							  new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true),
							  new sDlgConvBtnInfo(1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true));
				break;
			//申請.
			case eDlgID.offer:
				message = Cserver.GetMasterTextText(293);
				RequestDialog(CguiCoDlgConv.eTitle.confirm,
							  message,
							  new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true));
				break;
			//解除.
			case eDlgID.removee:
				message = Cserver.GetMasterTextText(294);
				RequestDialog(CguiCoDlgConv.eTitle.confirm,
							  message,
							  new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true),
							  new sDlgConvBtnInfo(1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true));
				break;
			//未入力.
			case eDlgID.not_input:
				//IDを入力してください
				message = Cserver.GetMasterTextText(389);
				RequestDialog(CguiCoDlgConv.eTitle.confirm,
							  message,
							  new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true));
				break;
		}
		// An eDlgID with no case here still reaches StartDialog, with only the cleared dialog
		// info.
		StartDialog(-900.0f);
	}

	/// <summary>
	/// 検索結果
	/// </summary>
	private void SetSearchResult()
	{
		//データ.
		_searchUser.data = new elrinex.entity.FriendData();
		// Builds a one-off sUserData from the search reply's detailFriendData, with the favorite
		// flag false, using the same parameter builders as CreateUserList.
		_searchUser.data.favoriteFlag = false;
		_searchUser.data.detailFriendData = Cserver.friendResponse.detailFriendData;

		_searchUser.cp = Cserver.CreateCharaParam(	_searchUser.data.detailFriendData.studentId,
													_searchUser.data.detailFriendData.studentLevel,
													0,
													_searchUser.data.detailFriendData.costumeId,
													_searchUser.data.detailFriendData.abilityId,
													_searchUser.data.detailFriendData.motivation,
													_searchUser.data.detailFriendData.trust);

		_searchUser.gp = Cserver.CreateGodParam(	_searchUser.data.detailFriendData.godId,
													_searchUser.data.detailFriendData.godLevel,
													_searchUser.data.detailFriendData.getOver,
													_searchUser.data.detailFriendData.abilityFlag,
													_searchUser.data.detailFriendData.slotId);

		_searchUser.rui = _searchUser.gp.ruiList;

		//セットアップ.
		CgodParam gp = _searchUser.gp;
		CcharaParam cp = _searchUser.cp;
		elrinex.entity.ElementMasterData elementC = Cserver.GetMasterElement(cp.elementID);
		elrinex.entity.ElementMasterData elementG = Cserver.GetMasterElement(gp.elementID);
		elrinex.entity.RarityMasterData rarity = Cserver.GetMasterRarity(gp.godRarityID);
		elrinex.entity.TitleMasterData title = Cserver.GetMasterTitle(_searchUser.data.detailFriendData.titleId);

		//ロードリスト.
		if(title != null){
			CloadManager.Instance.AddFileID(new int[]{	cp.res_icon,
														gp.res_icon,
														(int)elementG.resourceId[0],
														(int)elementC.resourceId[0],
														(int)title.flagResourceId,
														(int)title.frameResourceId});
		}else{
			CloadManager.Instance.AddFileID(new int[]{	cp.res_icon,
														gp.res_icon,
														(int)elementG.resourceId[0],
														(int)elementC.resourceId[0]});
		}

		//クリスタ.
		elrinex.entity.KindMasterData kind;
		for(int j = 0; j < _searchUser.rui.Length; j++)
		{
			kind = Cserver.GetMasterKind(_searchUser.rui[j]);
			if(kind != null && kind.iconFileId.Length >= 2)
			{
				if(!_loadList.Contains((int)kind.iconFileId[1]))
				{
					_loadList.Add((int)kind.iconFileId[1]);
					CresourceManager.Instance.Load((int)kind.iconFileId[1]);
				}
			}
		}
		// The file ids queued above are read from slot _serchCnt, which must match the slot count
		// reserved in search step 0.
		CloadManager.Instance.SetCurrent(_serchCnt);

		Sprite chara = CloadManager.Instance.GetAsset(_serchCnt, (int)eSprite.chara) as Sprite;
		Sprite god = CloadManager.Instance.GetAsset(_serchCnt, (int)eSprite.god) as Sprite;
		Sprite elementC1 = CloadManager.Instance.GetAsset(_serchCnt, (int)eSprite.elementG) as Sprite;
		Sprite elementC2 = CloadManager.Instance.GetAsset(_serchCnt, (int)eSprite.elementC) as Sprite;
		//クリスタ.
		Sprite[] rui = new Sprite[_searchUser.rui.Length];
		for(int j = 0; j < _searchUser.rui.Length; j++)
		{
			kind = Cserver.GetMasterKind(_searchUser.rui[j]);
			if(kind != null && kind.iconFileId.Length >= 2)
			{
				rui[j] = CresourceManager.Instance.GetAsset((int)kind.iconFileId[1]) as Sprite;
			}
		}
		CguiFriPtFriendList board = _searchDlg.GetFriendBoardClass();

		// The rank line is two master texts followed by the rank number.
		board.SetText(CguiFriPtFriendList.eFont.rank, Cserver.GetMasterTextText(12)
												   + Cserver.GetMasterTextText(13)
												   + _searchUser.data.detailFriendData.rank);
		board.SetText(CguiFriPtFriendList.eFont.name, _searchUser.data.detailFriendData.name);
		System.DateTime now = System.DateTime.Now;
		if(!string.IsNullOrEmpty(_searchUser.data.detailFriendData.lastConsumeAp))
		{
			board.SetText(CguiFriPtFriendList.eFont.login, GetSpanText(now, _searchUser.data.detailFriendData.lastConsumeAp));
		}
		else
		{
			board.SetText(CguiFriPtFriendList.eFont.login, string.Empty);
		}

		board.SetGod(god, gp.lv, rarity.starNum, elementC1, gp.godID);
		board.SetChara(cp.charaID, chara, cp.lv, elementC2);
		board.SetGodRui(rui);
		Sprite titleFlag = null;
		Sprite titleBoard = null;

		if(title != null)
		{
			titleFlag = CloadManager.Instance.GetAsset(_serchCnt, (int)eSprite.titleFlag) as Sprite;
			titleBoard = CloadManager.Instance.GetAsset(_serchCnt, (int)eSprite.titleBoard) as Sprite;
			board.SetText(CguiFriPtFriendList.eFont.cognomen, title.name);
		}else{
			board.SetText(CguiFriPtFriendList.eFont.cognomen, string.Empty);
		}
		board.SetCognomen(titleFlag, titleBoard);

		_searchDlg.SetTitle(CguiReFriPtDialog.eTexture.search);
		// Shows the searched code as typed, prefixed with "ID ".
		_searchDlg.SetBoardText(CguiReFriPtDialog.eFont.upText, "ID " + _searchCode);
		_searchDlg.SetBoardText(CguiReFriPtDialog.eFont.text, Cserver.GetMasterTextText(295));

		// Incremented after use so UpdateSearchIcon, which reads slot _serchCnt-1, refers to this
		// result.
		_serchCnt++;
	}

	/// <summary>
	/// アイコン更新
	/// </summary>
	private void UpdateSearchIcon()
	{
		//セットアップ.
		CguiFriPtFriendList board = _searchDlg.GetFriendBoardClass();
		CgodParam gp = _searchUser.gp;
		CcharaParam cp = _searchUser.cp;
		elrinex.entity.RarityMasterData rarity = Cserver.GetMasterRarity(gp.godRarityID);
		elrinex.entity.TitleMasterData title = Cserver.GetMasterTitle(_searchUser.data.detailFriendData.titleId);

		// Re-reads the sprites of the current search result each frame in search step 3, so icons
		// that finish loading after SetSearchResult appear.
		Sprite chara = CloadManager.Instance.GetAsset(_serchCnt-1, (int)eSprite.chara) as Sprite;
		Sprite god = CloadManager.Instance.GetAsset(_serchCnt-1, (int)eSprite.god) as Sprite;
		Sprite elementC1 = CloadManager.Instance.GetAsset(_serchCnt-1, (int)eSprite.elementG) as Sprite;
		Sprite elementC2 = CloadManager.Instance.GetAsset(_serchCnt-1, (int)eSprite.elementC) as Sprite;
		//クリスタ.
		elrinex.entity.KindMasterData kind;
		Sprite[] rui = new Sprite[_searchUser.rui.Length];
		for(int j = 0; j < _searchUser.rui.Length; j++)
		{
			kind = Cserver.GetMasterKind(_searchUser.rui[j]);
			if(kind != null && kind.iconFileId.Length >= 2)
			{
				rui[j] = CresourceManager.Instance.GetAsset((int)kind.iconFileId[1]) as Sprite;
			}
		}

		board.SetGod(god, gp.lv, rarity.starNum, elementC1, gp.godID);
		board.SetChara(cp.charaID, chara, cp.lv, elementC2);
		board.SetGodRui(rui);

		// Title sprites are applied only when a title exists; the title text was already set by
		// SetSearchResult.
		if(title != null)
		{
			Sprite titleFlag = null;
			Sprite titleBoard = null;
			titleFlag = CloadManager.Instance.GetAsset(_serchCnt-1, (int)eSprite.titleFlag) as Sprite;
			titleBoard = CloadManager.Instance.GetAsset(_serchCnt-1, (int)eSprite.titleBoard) as Sprite;
			board.SetCognomen(titleFlag, titleBoard);
		}
	}

	/// <summary>
	/// ユーザリスト作成
	/// </summary>
	/// <param name="data">データ</param>
	private void CreateUserList(List<elrinex.entity.FriendData> data)
	{
		// Each call replaces _userList with new entries built from the given records; with an
		// empty input the result is an empty list.
		_userList = new List<sUserData>();
		for(int i = 0; i < data.Count; i++)
		{
			sUserData list = new sUserData();
			list.data = data[i];
			list.cp = Cserver.CreateCharaParam(	data[i].detailFriendData.studentId,
												data[i].detailFriendData.studentLevel,
												0,
												data[i].detailFriendData.costumeId,
												data[i].detailFriendData.abilityId,
												data[i].detailFriendData.motivation,
												data[i].detailFriendData.trust);
			list.gp = Cserver.CreateGodParam(	data[i].detailFriendData.godId,
												data[i].detailFriendData.godLevel,
												data[i].detailFriendData.getOver,
												data[i].detailFriendData.abilityFlag,
												data[i].detailFriendData.slotId);
			list.rui = list.gp.ruiList;
			_userList.Add(list);
		}
		// _userViewList now refers to the same list as _userList; only SortList gives it a
		// separate list.
		_userViewList = _userList;
	}

	/// <summary>
	/// フレンド人数更新
	/// </summary>
	private void UpdateFriendNum()
	{
		// Shows _friendCnt against the maximum set in Setting.
		_friendNum.SetNowFriend(_friendCnt);
	}

	/// <summary>
	/// スパン時間の文字列取得
	/// </summary>
	private string GetSpanText(System.DateTime now, string pastData)
	{
		// Builds a text of one number and unit for the time since pastData, using the largest
		// non-zero unit of days, hours or minutes followed by a master text for that unit and
		// master text 296.
		string span = string.Empty;
		System.DateTime termDate = LorvariaHttp.GetJapanDateTime(pastData);
		//比較不能の場合は0分前
		if(now.CompareTo(termDate) <= 0)
		{
			// A past time equal to or after now gives the minute form with 0; the int 0 is
			// concatenated as the character "0".
			return (0 + Cserver.GetMasterTextText(297) + Cserver.GetMasterTextText(296));//ログイン
		}
		System.TimeSpan timeSpan = now - termDate;
		// For 1 day 3 hours the text starts "1" with the day unit; for 2 hours 30 minutes it
		// starts "2" with the hour unit; for 45 minutes it starts "45" with the minute unit.
		if(timeSpan.Days > 0)
		{
			span = timeSpan.Days + Cserver.GetMasterTextText(299) + Cserver.GetMasterTextText(296);
		}
		else if(timeSpan.Hours > 0)
		{
			span = timeSpan.Hours + Cserver.GetMasterTextText(298) + Cserver.GetMasterTextText(296);
		}
		else
		{
			span = timeSpan.Minutes + Cserver.GetMasterTextText(297) + Cserver.GetMasterTextText(296);
		}
		return span;
	}

	/// <summary>
	/// ソートする
	/// </summary>
	private void SortList()
	{
		// Rebuilds _userViewList from _userList using the saved friend sort settings, so the view
		// becomes a separate list.
		_userViewList = new List<sUserData>();
		CsortParam param = CsortState.GetParam(CsortState.eType.friend);

		//属性と能力でフィルタ.
		for(int i = 0; i < _userList.Count; i++)
		{
			bool eleCheck = false;
			bool abiCheck = false;
			// A true first element in the element filter table passes every element; otherwise
			// ElementCheck decides. The ability filter is checked for every entry.
			if(param.filterEleTable[0]){
				eleCheck = true;
			}else{
				eleCheck = CsortState.ElementCheck(_userList[i].gp.elementID, param.filterEleTable);
			}
			abiCheck = CsortState.AbilityCheck(_userList[i].gp.abilityID, param.filterAbiTable);
			if(eleCheck && abiCheck){
				_userViewList.Add(_userList[i]);
			}
		}

		//ソート..
		_userViewList.Sort((a, b) =>
						{
							// List.Sort is not stable, so entries that compare equal on every key
							// may swap order between sorts.
							return compareHelper(a, b, param);
						});
	}

	/// <summary>
	/// 比較しやす君
	/// </summary>
	private int compareHelper(sUserData a, sUserData b, CsortParam param)
	{
		// Compares by the selected sort key, then a second key that depends on it (element or
		// rare_high, none for 14), then a third (lv or rare_high), and finally No; the first
		// non-zero result wins.
		int value = 0;
		value = compare(a, b, param.sortTable[param.sortNo]);
		if(value != 0)
		{
			return value;
		}
		//いったん下記は属性で優先.
		switch (param.sortTable[param.sortNo])
		{
			// Sort keys in this group break ties by the element key; 5, 6, 7 and 11 use rare_high
			// instead.
			case 0:
			case 1:
			case 3:
			case 4:
			case 8:
			case 9:
			case 10:
			case 12:
			case 13:
				value = compare(a, b, (int)CsortState.eSortMenu.element);
				break;
			case 5:
			case 6:
			case 7:
			case 11:
				value = compare(a, b, (int)CsortState.eSortMenu.rare_high);
				break;
			case 14:
				break;
		}
		if(value != 0)
		{
			return value;
		}

		// Third tie-break: 8, 9, 10, 12 and 13 use rare_high and the others in this switch use lv;
		// keys not listed keep 0 and fall through to No.
		switch (param.sortTable[param.sortNo])
		{
			case 0:
			case 1:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 11:
				value = compare(a, b, (int)CsortState.eSortMenu.lv);
				break;
			case 8:
			case 9:
			case 10:
			case 12:
			case 13:
				value = compare(a, b, (int)CsortState.eSortMenu.rare_high);
				break;
		}
		if(value != 0)
		{
			return value;
		}
		//コンプしたら図鑑番号.
		value = compare(a, b, (int)CsortState.eSortMenu.No);
		// The final result may still be 0 if the No comparison also ties.
		return value;
	}

	/// <summary>
	/// 比較
	/// </summary>
	private int compare(sUserData a, sUserData b, int type)
	{
		// Returns negative when a sorts first; key values without a case return 0. Subtracting b
		// from a gives ascending order, and b minus a gives descending order.
		int value = 0;
		switch (type)
		{
			case 0://ロビーでのログイン日時
				System.DateTime a0 = System.DateTime.MinValue;
				System.DateTime b0 = System.DateTime.MinValue;
				// Missing last-AP times fall back to the register date, and if both are empty the
				// entry compares as DateTime.MinValue, so it sorts before every dated entry.
				if(!string.IsNullOrEmpty(a.data.detailFriendData.lastConsumeAp)){
					a0 = LorvariaHttp.GetJapanDateTime(a.data.detailFriendData.lastConsumeAp);
				}else if(!string.IsNullOrEmpty(a.data.detailFriendData.registDatetime)){
					a0 = LorvariaHttp.GetJapanDateTime(a.data.detailFriendData.registDatetime);
				}
				if(!string.IsNullOrEmpty(b.data.detailFriendData.lastConsumeAp)){
					b0 = LorvariaHttp.GetJapanDateTime(b.data.detailFriendData.lastConsumeAp);
				}else if(!string.IsNullOrEmpty(b.data.detailFriendData.registDatetime)){
					b0 = LorvariaHttp.GetJapanDateTime(b.data.detailFriendData.registDatetime);
				}
				value = a0.CompareTo(b0);
				break;
			case 1:// 登録順
				System.DateTime a1 = System.DateTime.MinValue;
				System.DateTime b1 = System.DateTime.MinValue;
				if(!string.IsNullOrEmpty(a.data.detailFriendData.registDatetime)){
					a1 = LorvariaHttp.GetJapanDateTime(a.data.detailFriendData.registDatetime);
				}
				if(!string.IsNullOrEmpty(b.data.detailFriendData.registDatetime)){
					b1 = LorvariaHttp.GetJapanDateTime(b.data.detailFriendData.registDatetime);
				}
				value = a1.CompareTo(b1);
				break;
			case 3://星数
				elrinex.entity.RarityMasterData rarityA3 = Cserver.GetMasterRarity(a.gp.godRarityID);
				elrinex.entity.RarityMasterData rarityB3 = Cserver.GetMasterRarity(b.gp.godRarityID);
				// Higher star count first, for example 5 stars before 3 since 3 - 5 is negative;
				// key 4 gives the reverse order.
				value = rarityB3.starNum - rarityA3.starNum;
				break;
			case 4:
				elrinex.entity.RarityMasterData rarityA4 = Cserver.GetMasterRarity(a.gp.godRarityID);
				elrinex.entity.RarityMasterData rarityB4 = Cserver.GetMasterRarity(b.gp.godRarityID);
				value = rarityA4.starNum - rarityB4.starNum;
				break;
			case 5://属性.
				value = a.gp.elementID - b.gp.elementID;
				break;
			case 6://総合攻撃力.
				// Total is god strength times hit count plus character strength, higher first; for
				// example 100 * 3 + 50 = 350 sorts before 200.
				value = (b.gp.godStr * b.gp.strHitNum + b.cp.charaStr) - (a.gp.godStr * a.gp.strHitNum + a.cp.charaStr);
				break;
			case 7://総合連携力.
				value = (b.gp.godCoopStr * b.gp.coopStrHitNum + b.cp.charaCoopStr) - (a.gp.godCoopStr * a.gp.coopStrHitNum + a.cp.charaCoopStr);
				break;
			case 8:
				value = b.gp.godHp - a.gp.godHp;
				break;
			case 9:
				value = b.gp.godDef - a.gp.godDef;
				break;
			case 10:
				value = (int)(b.gp.godSpeed - a.gp.godSpeed);
				break;
			case 11:
				elrinex.entity.AbilityMasterData ability11A = null;
				elrinex.entity.AbilityMasterData ability11B = null;
				//AからT特性を探す
				for(int i = 0; i < a.gp.abilityID.Length; i++)
				{
					elrinex.entity.AbilityMasterData ability = Cserver.GetMasterAbility(a.gp.abilityID[i]);
					if(ability != null && ability.type == 0){
						// Keeps the ability with type 0 and the smallest id in a's list; b is
						// handled the same way in the next loop.
						if(ability11A != null){if(ability11A.id > ability.id){ability11A = ability;}}else{ability11A = ability;}
					}
				}
				//BからT特性を探す
				for(int i = 0; i < b.gp.abilityID.Length; i++)
				{
					elrinex.entity.AbilityMasterData ability = Cserver.GetMasterAbility(b.gp.abilityID[i]);
					if(ability != null && ability.type == 0){
						if(ability11B != null){if(ability11B.id > ability.id){ability11B = ability;}}else{ability11B = ability;}
					}
				}
				//比較する
				if(ability11A != null && ability11B == null){
					value = -1;
				}else if(ability11A == null && ability11B != null){
					value = 1;
				}else if(ability11A != null && ability11B != null){
					value = (int)(ability11A.id - ability11B.id);
				}
				break;
			case 12:
				value = b.gp.lv - a.gp.lv;
				break;
			case 13:
				elrinex.entity.GodMasterData godA13 = Cserver.GetMasterGod(a.gp.godID);
				elrinex.entity.GodMasterData godB13 = Cserver.GetMasterGod(b.gp.godID);
				value = godB13.moveType - godA13.moveType;
				break;
			case 14:
				elrinex.entity.GodMasterData godA14 = Cserver.GetMasterGod(a.gp.godID);
				elrinex.entity.GodMasterData godB14 = Cserver.GetMasterGod(b.gp.godID);
				// Ascending by the god's orderNo from god master data, so god ids missing from the
				// master data are not handled here.
				value = godA14.orderNo - godB14.orderNo;
				break;
		}
		return value;
	}

	/// <summary>
	/// フィルター数
	/// </summary>
	private void UpdateFilterNum(bool update)
	{
		// Counts how many entries in _userList would pass the sort cover's current, unconfirmed
		// filter flags and reports that count against the full total; with update false nothing is
		// counted or reported.
		int hitNum = 0;
		if(update){
			//属性と能力でフィルタ.
			for(int i = 0; i < _userList.Count; i++)
			{
				bool eleCheck = false;
				bool abiCheck = false;
				// Same rule as SortList, but read from the cover's live eleFlags and abiFlags
				// instead of the saved parameters.
				if(_sort.eleFlags[0]){
					eleCheck = true;
				}else{
					eleCheck = CsortState.ElementCheck(_userList[i].gp.elementID, _sort.eleFlags);
				}
				abiCheck = CsortState.AbilityCheck(_userList[i].gp.abilityID, _sort.abiFlags);
				if(eleCheck && abiCheck){
					hitNum++;
				}
			}
			// For example 7 of 20 friends passing reports 7 and 20.
			_sort.SetHitNum(hitNum, _userList.Count);
		}
	}
}
