/*
 * Runs the account transfer screen. The player types an ID and password, the code validates them,
 * asks the server to confirm the device change and shows a confirmation panel, then executes the
 * change and clears local save data. Run is called each frame and dispatches on _state. Inside the
 * code and localconfirm states, the byte _wait acts as a sub-step counter that polls server
 * requests and dialogs across frames. Open must precede Run, because Setting resets the ID,
 * password and panel. Callers poll IsEnd and then read transfer to learn whether the change
 * succeeded.
 */
using UnityEngine;
using prironor.ui;
using sDlgConvBtnInfo = CflowBase.sDlgConvBtnInfo;

public class Ctransfer : CcoverBase {
	private enum eManagerState{
		non = -1,
		idle,
		end,
	}

	private enum eStateType{
		main = 0,
	}
	
	private enum eState{
		non = -1,
		start,
		code,
		localconfirm,
		id,
		pw,
		end,
	}

	private enum eTransferType{
		non = -1,
		local,
		sns1,
		sns2,
	}
	
	
	private enum eGui{
		waku = 0,
		num,
	}

	private enum eInput{
		input = 0,
		scroll,
	}

	private eState _state;
	/// <summary>
	/// Sub-step within the current state: 0 waits for input, and nonzero values wait on a server
	/// request or a dialog.
	/// </summary>
	private byte _wait;
	private float _time;
	private string _id;
	private string _pw;
	/// <summary>
	/// Set true only after the execute request succeeds and its completion dialog closes.
	/// </summary>
	private bool _transfer;
	private int _num;
	/// <summary>
	/// Records that the server initialize request already ran, so a later submit goes straight to
	/// the confirm request.
	/// </summary>
	private bool _initialize;
	
    [SerializeField]
	private CbuttonCtrl _scrollPad;

	/// <summary>
	/// Maximum lengths; longer keyboard input is cut to its first 10 characters.
	/// </summary>
	private const int ID = 10;
	private const int PW = 10;

	private eTransferType _transferType;
	
	public bool transfer{
		get{return _transfer;}
	}

	public override void Open(){
		_stateMgr[(int)eStateType.main].SetState((int)eManagerState.idle);
		_transferType = eTransferType.non;
		_transfer = false;
		Setting();
	}
	
	public override void Close(){
		_stateMgr[(int)eStateType.main].SetState((int)eManagerState.end);
	}

	/// <summary>
	/// Finished once the main state manager stops drawing entry 0, which follows Close switching it
	/// to end.
	/// </summary>
	public override bool IsEnd(){
		return (!_stateMgr[(int)eStateType.main].IsDraw(0));
	}

	/// <summary>
	/// Zeroing the sub-step here keeps a pending _wait value from carrying into the new state.
	/// </summary>
	private void SetState(eState state){
		_state = state;
		_wait = 0;
		_time = 0.0f;
	}

	/// <summary>
	/// Always restarts in code entry with local type, one button and an empty ID and password, so a
	/// reopened screen does not keep earlier input.
	/// </summary>
	private void Setting(){
		CguiTfSet tfSetGui = _stateMgr[(int)eStateType.main].GetGui((int)eGui.waku) as CguiTfSet;
		_initialize = false;

		_num = 1;
		_transferType = eTransferType.local;
		tfSetGui.InitSetBtnNum(_num);
		tfSetGui.SetType(CguiTfSet.eType.code);
		tfSetGui.Open(0.0f);
		SetState(eState.code);
		_id = string.Empty;
		_pw = string.Empty;
		tfSetGui.GetTfInput().SetID(_id);
		tfSetGui.GetTfInput().SetPW(_pw);
	}

	public override void SetGuiInput(CmtUIEventSystem input){
		_stateMgr[(int)eStateType.main].SetGuiInput( (int)eGui.waku, input );
	}

	public override void SetScrollInput(CmtUIEventSystem input){
		_scrollPad.SetEventSystem(input);
	}

	protected override void Init(){
		_state = eState.non;
		_time = 0.0f;
		_wait = 0;
	}
	
	protected override void Term(){}
	
	protected override void Begin(){}
	
	protected override void Run(){
		CguiTfSet tfSetGui = _stateMgr[(int)eStateType.main].GetGui((int)eGui.waku) as CguiTfSet;
		float updateDeltaTime = Ctime.GetUpdate();

		int num = -1;
		switch( _state ){
		// Transfer buttons 0 to 2 pick local or one of two SNS types, and 0 also requests a server
		// initialize. A result of -1 means none was pressed, so the lower back button and Escape
		// are checked instead.
		case eState.start:
			if(_wait == 0){
				int transferBtn = tfSetGui.GetTransferBtn();
				switch ( transferBtn ){
				case 0:
					_transferType = eTransferType.local;
					Cserver.RequestInitialize();
					break;
				case 1:
					_transferType = eTransferType.sns1;
					break;
				case 2:
					_transferType = eTransferType.sns2;
					break;
				}

				if (transferBtn != -1){
					tfSetGui.SetType(CguiTfSet.eType.code);
					tfSetGui.Open(0.0f);
					SetState(eState.code);
				}else{
					num = tfSetGui.GetLowerBtn();
					if (num == 0){
						Close();
						SetState(eState.end);
					}else{
						// In Unity, Escape also reports the Android back key, so it acts as back
						// here.
						if (Input.GetKeyDown(KeyCode.Escape)){
							tfSetGui.SetType(CguiTfSet.eType.sns);
							Close();
							SetState(eState.end);
						}
					}
				}
			}
			break;
		case eState.code:
			if(_wait == 0){
				num = tfSetGui.GetLowerBtn();
				if (num == 0){
					// With _num at 1, as Setting leaves it, back closes the screen; otherwise it
					// returns to the SNS panel.
					if (_num <= 1){
						Close();
						SetState(eState.end);
					}else{
						tfSetGui.SetType(CguiTfSet.eType.sns);
						tfSetGui.Open(0.0f);
						SetState(eState.code);
					}
				}else{
					if( num == 1 ){
						// Checks run in order: empty ID, empty password, then an ID equal to the
						// player's own public user ID. Each failure opens a one-button dialog, and
						// sub-step 4 waits for it to close before input resumes.
						if (string.IsNullOrEmpty(_id)){
							_wait = 4;
							ClearDialogInfo(0);
							RequestDialog(0,CguiCoDlgConv.eTitle.confirm, 
							              CdataTable.Instance.GetLocalText(eLocalTextList.dlg_id_empty), 
							              new sDlgConvBtnInfo[1] { 
								new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close,CguiGaBtnDlg.eTexture.pink,true) 
							},null);
							StartDialog(0);
						}else{
							if (string.IsNullOrEmpty(_pw)){
								_wait = 4;
								ClearDialogInfo(0);
								RequestDialog(0,CguiCoDlgConv.eTitle.confirm, 
								              CdataTable.Instance.GetLocalText(eLocalTextList.dlg_pass_empty), 
								              new sDlgConvBtnInfo[1] { 
									new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close,CguiGaBtnDlg.eTexture.pink,true) 
								},null);
								StartDialog(0);
							}else{
								if (string.Equals(_id, LorvariaWebManager.Instance.GetPublicUserId().ToString())){
									_wait = 4;
									ClearDialogInfo(0);
									RequestDialog(0,CguiCoDlgConv.eTitle.confirm, 
									              CdataTable.Instance.GetLocalText(eLocalTextList.dlg_id_same), 
									              new sDlgConvBtnInfo[1] { 
										new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close,CguiGaBtnDlg.eTexture.pink,true) 
									},null);
									StartDialog(0);
								}else{
									// For valid input, the first submit goes through 2
									// (initialize), then 6 (confirm request), then 3. Once
									// _initialize is set, a resubmit skips straight to 3.
									if (_initialize){
										_wait = 3;
										Cserver.RequestConfirmDeviceChange(_id, _pw);
									}else{
										_wait = 2;
									}
								}
							}
						}
						
					}else{
						// With no lower button pressed, the input panel's buttons open the
						// keyboard for the ID (0) or the password (1), seeded with the current
						// value.
						num = tfSetGui.GetTfInput().GetMenuCtrl().GetPushBtn();
						if (num == 0){
							Ckeyboard.Instance.Open(_id, string.Empty,TouchScreenKeyboardType.Default,false,false,false);
							SetState(eState.id);
						}else{
							if (num == 1){
								Ckeyboard.Instance.Open(_pw, string.Empty,TouchScreenKeyboardType.Default,false,false,false);
								SetState(eState.pw);
							}else{
								if (Input.GetKeyDown(KeyCode.Escape)){
									tfSetGui.SetType(CguiTfSet.eType.sns);
									Close();
									SetState(eState.end);
								}
							}
						}
					}
				}
			}else{
				if (_wait == 1){
					// Any failed server call in these sub-steps drops back to 0, so the player can
					// edit and resubmit.
					if(IsEndServer()){
                        if( Cserver.IsSuccess ){
							_wait = 2;
						}else{
							_wait = 0;
						}
					}
				}else{
					if (_wait == 2){
						_wait = 6;
						Cserver.RequestInitialize();
					}else{
						if (_wait == 3){
							if(IsEndServer()){
								if (Cserver.IsSuccess){
									// Once confirmation passes, the agree panel shows the ID and
									// its list is set to the plain board type before the switch to
									// localconfirm.
									tfSetGui.GetTfAgree().SetID(_id);
									SetUserData();
									tfSetGui.SetType(CguiTfSet.eType.confirm);
									tfSetGui.Open(0.0f);
									SetState(eState.localconfirm);
								}else{
									_wait = 0;
								}
							}
						}else{
							if (_wait == 4){
								if(IsEndDialog(0)){
									_wait = 0;
								}
							}else{
								if (_wait == 5){
									if (IsEndServer()){
										if (Cserver.IsSuccess){
											Cserver.RequestPublicUserId();
											_wait = 6;
										}else{
											_wait = 0;
										}
									}
								}else{
									if (_wait == 6){
										if (IsEndServer()){
											if (Cserver.IsSuccess){
												Cserver.RequestConfirmDeviceChange(_id, _pw);
												_initialize = true;
												_wait = 3;
											}else{
												_wait = 0;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			break;
		case eState.localconfirm:
			if (_wait == 0){
				num = tfSetGui.GetLowerBtn();
				if (num == 0){
					tfSetGui.SetType(CguiTfSet.eType.code);
					tfSetGui.Open(0.0f);
					SetState(eState.code);
				}else{
					if (num == 1){
						// The confirm button sends the execute request. Back (0) returns to code
						// entry with the ID and password kept.
						Cserver.RequestExecuteDeviceChange(_id, _pw);
						_wait = 3;
					}else{
						if (Input.GetKeyDown(KeyCode.Escape)){
							tfSetGui.SetType(CguiTfSet.eType.sns);
							Close();
							SetState(eState.end);
						}
					}
				}
			}else{
				if (_wait == 1){
					if(IsEndServer()){
						if (Cserver.IsSuccess){
							Cserver.RequestPublicUserId();
							_wait = 2;
						}else{
							_wait = 0;
						}
					}
				}else{
					if (_wait == 2){
						if (Cserver.IsSuccess){
							Cserver.RequestExecuteDeviceChange(_id, _pw);
							_wait = 3;
						}else{
							_wait = 0;
						}
					}else{
						if (_wait == 3){
							if(IsEndServer()){
								if (Cserver.IsSuccess){
									// After a successful execute, local save data is cleared
									// before the completion dialog opens. Closing that dialog ends
									// the screen with transfer set true.
									CsaveData.Clear();
									ClearDialogInfo(0);
									RequestDialog(0,CguiCoDlgConv.eTitle.confirm, 
									              CdataTable.Instance.GetLocalText(eLocalTextList.dlg_inheriting_comp), 
									              new sDlgConvBtnInfo[1] { 
										new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close,CguiGaBtnDlg.eTexture.pink,true) 
									},null);
									StartDialog(0);
									_wait = 4;
								}else{
									_wait = 0;
								}
							}
						}else{
							if (_wait == 4){
								if (IsEndDialog(0)){
									Close();
									SetState(eState.end);
									_transfer = true;
								}
							}
						}
					}
				}
			}
			break;
		case eState.id:
			// The keyboard result replaces the ID only when confirmed; cancel returns with the old
			// value. Example: 13 typed characters keep the first 10.
			if (Ckeyboard.Instance.IsEnd()){
				_id = Ckeyboard.Instance.InputText;
				if (_id.Length > ID){
					_id = _id.Substring(0, ID);
				}
				tfSetGui.GetTfInput().SetID(_id);
				SetState(eState.code);
			}else{
				if (Ckeyboard.Instance.IsCancel()){
					SetState(eState.code);
				}
			}
			break;
		case eState.pw:
			if (Ckeyboard.Instance.IsEnd()){
				_pw = Ckeyboard.Instance.InputText;
				if (_pw.Length > PW){
					_pw = _pw.Substring(0, PW);
				}
				tfSetGui.GetTfInput().SetPW(_pw);
				SetState(eState.code);
			}else{
				if (Ckeyboard.Instance.IsCancel()){
					SetState(eState.code);
				}
			}
			break;
		case eState.end:
			break;
		default:
			break;
		}
		// Accumulates frame time within the current state; SetState resets it.
		_time += updateDeltaTime;
	}

	private void SetUserData(){
		CguiTfSet tfSetGui = _stateMgr[(int)eStateType.main].GetGui((int)eGui.waku) as CguiTfSet;

		CguiFriPtFriendList ptList = tfSetGui.GetTfAgree().GetData();
		ptList.SetType(CguiFriPtFriendList.eBoardType.non);
	}
}
