/*
 * Lets the player view their public user ID and set a password of up to cPASS_MAX characters that
 * is sent to the server. RequestServer asks for the public ID, and Setting, run from Begin, shows
 * it with an empty password. Run stays in start handling the copy buttons and password field,
 * moves to input while the on-screen keyboard is open, to connect while the password update is
 * pending, and to dlg_one while a one-button dialog is shown. Init registers this flow under
 * eFlowList.title and Term removes it.
 */
using UnityEngine;
using prironor.ui;

public class CcodePublish : CflowBase 
{
	private enum eState 
	{
		non = -1,
		start,
		input,
		connect,
		dlg_one,
		end,
	}
	private enum eDlg 
	{
		codeEnd	= 0,
		codeEmpty	,
	}

	private enum eGui{
		waku 	= 0,
		num,
	}

	// 動作.
	private eState					_state	= eState.non;
	private float					_time	= 0.0f;
	
	// 引継.
	private string					_prevPass	= null;
	/// <summary>
	/// Password being edited; starts empty in Setting and changes only when the keyboard closes
	/// without cancel.
	/// </summary>
	private string					_pass	= null;
	
	private eFlowList				_nextFlow	= eFlowList.non;

	[SerializeField] 
	private CmtUIEventSystem[] _input = null;
	/// <summary>
	/// Keyboard input longer than this is cut to this many characters.
	/// </summary>
	private const int cPASS_MAX = 10;
	
	private enum eInput
	{
		input,
		scroll,
	}

	private enum eStateType
	{
		main,
	}

	private void SetState( eState state )
	{
		_state = state;
		_time = 0.0f;
	}
	
	private void Setting(){
		CguiTfSetCode guiSetCode = _stateMgr[0].GetGui( (int)eGui.waku ) as CguiTfSetCode;

		// UI起動.
		SetInput( _input[ (int)eInput.input ] );
		SetScrollInput( _input[ (int)eInput.scroll ] );

		// The code frame gets the same input system that SetInput attaches, so its buttons respond
		// once the first GUI state is set.
		_stateMgr[ 0 ].SetGuiInput( (int)eGui.waku, _input[ (int)eInput.input ] );
		_stateMgr[0].SetState( 0 );

		// フローのフェードをやり直し
		FadeIn( 0.25f );
		
		// ステート初期化.
		SetState( eState.start );


		_pass = string.Empty;
		guiSetCode.GetTfPub().SetCautionText( (int)CguiTfPub.eFont.caution );

		guiSetCode.GetTfPub().SetID( LorvariaWebManager.Instance.GetPublicUserId() );
		guiSetCode.GetTfPub().SetPW( _pass );

		SetTelopID( Cserver.eTelopDisplayID.codePublish );
	}
	protected override void Init(){
		// 帰還フロー登録.
		_flowMgr.AttachFlow( eFlowList.title, this );

		// 変数初期化.
		_state	= eState.non;
		_time	= 0.0f;
	}
	protected override void Term(){
		_flowMgr.DetachFlow( eFlowList.title );
	}

	protected override void RequestServer()
	{
		Cserver.RequestPublicUserId();
	}

	protected override void LoadFile(){}
	/// <summary>
	/// フロー開始.
	/// </summary>
	protected override void Begin(){
		Setting();
	}
	/// <summary>
	/// 実行.
	/// </summary>
	protected override void Run(){

		CguiTfSetCode guiSetCode	  = _stateMgr[ 0 ].GetGui( (int)eGui.waku ) as CguiTfSetCode;
		// デルタタイム取得 
		float	deleteTime = Ctime.GetUpdate();
		int pushBtn;

		switch( _state ){
			//==========================================================================================
			case eState.start:
				// =フレーム更新処理=
				pushBtn = guiSetCode.GetTfPub().GetMenuCtrl().GetPushBtn();
				switch ( pushBtn )
				{
					case ( int )CguiTfPub.eBtn.copy_id:
						Capplication.clipboard = LorvariaWebManager.Instance.GetPublicUserId();
						break;
						
					case ( int )CguiTfPub.eBtn.copy_pw:
						Capplication.clipboard = _pass;
						break;
						
					case ( int )CguiTfPub.eBtn.waku_pw:
						Ckeyboard.Instance.Open( _pass, string.Empty, TouchScreenKeyboardType.NamePhonePad, false, false, false );

						SetState( eState.input );
						break;
				}
				
				//決定
				if ( pushBtn == -1 && guiSetCode.GetCodePush() )
				{
					// An empty password is never sent; the empty-code dialog is shown instead.
					if ( !string.IsNullOrEmpty( _pass ) )
					{
						Cserver.RequestUpdateDeviceChangePassword( _pass );
						SetState( eState.connect );
					}
					else
					{
						DialogSetting( eDlg.codeEmpty );
						StartDialog( -900f );
						SetState( eState.dlg_one );
					}
				}
				break;
			//==========================================================================================
			case eState.input:
				// A cancelled keyboard leaves the password unchanged.
				if( Ckeyboard.Instance.IsEnd() && !Ckeyboard.Instance.IsCancel() )
				{
					string pass = Ckeyboard.Instance.InputText;
					// e.g. a 12-character entry keeps its first 10 characters.
					if ( pass.Length > cPASS_MAX ) { pass = pass.Substring( 0, cPASS_MAX ); }
					_pass = pass;
					guiSetCode.GetTfPub().SetPW( _pass );


					SetState( eState.start );
				}
				else if( Ckeyboard.Instance.IsEnd() )
				{
					SetState( eState.start );
				}
				break;
			//==========================================================================================
			case eState.connect:
				// On failure the flow returns to start with no dialog, keeping the entered
				// password for another try.
				if ( IsEndServer() )
				{
					if ( Cserver.IsSuccess )
					{
						DialogSetting( eDlg.codeEnd );
						StartDialog( -900f );

						SetState(eState.dlg_one);
					}
					else
					{
						SetState( eState.start );
					}
				}
				break;
			//==========================================================================================
			case eState.dlg_one:
				// Any button on the dialog returns to start.
				int pushBtn2 = GetDlgPushBtn( GetDispDialogIdx() );
				if ( pushBtn2 != -1 )
				{
					SetState( eState.start );
				}

				break;
			//==========================================================================================
			case eState.end:
				break;
			default:
				
				break;
		}
		_time	+= deleteTime;
	}
	/// <summary>
	/// クリック検知＆表示計算.
	/// </summary>
	protected override void CalcGui(){
	}
	/// <summary>
	/// ダイアログ表示設定
	/// </summary>
	/// <param name="state"></param>
	private void DialogSetting( eDlg state )
	{
		string text1 = string.Empty;
		
		// Clears earlier dialog info first; both cases show a confirm title and one close button,
		// differing only in the master text ID.
		ClearDialogInfo();
		
		switch ( state )
		{
			//========================================================================================================
			case eDlg.codeEnd:
				text1 = Cserver.GetMasterTextText( 415 );
				
				RequestDialog( CguiCoDlgConv.eTitle.confirm, text1,
				              new sDlgConvBtnInfo[] { new sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true ) } );
				break;
				
			case eDlg.codeEmpty:
				text1 = Cserver.GetMasterTextText( 416 );
				
				RequestDialog( CguiCoDlgConv.eTitle.confirm, text1,
				              new sDlgConvBtnInfo[] { new sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true ) } );
				break;
			default:
				break;
		}
	}
}
