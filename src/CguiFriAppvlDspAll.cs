/*
 * Friend approval list screen made of an all-reject button, a scroll bar and a CguiFriFriendList
 * child. Begin wires the scroll bar to the list and sets the approval board layout. Most setters
 * forward to the list child, which finds each board by idx. GetPushBtn merges presses on the
 * reject button and on the list into one eBtn code.
 */
using UnityEngine;

/// <summary>
/// 承認/拒否の全拒否ボタン付きの一覧画面
/// 子の親です
/// </summary>
public class CguiFriAppvlDspAll : CguiAe {
	
	/// <summary>
	/// allReject is 0 and list is 2 - 1 = 1; these are the codes GetPushBtn returns, not child
	/// indices.
	/// </summary>
	public enum eBtn
	{
		allReject	= (int)eChild.reject	,	/// 全拒否ボタン
		list		= (int)eChild.list	- 1,	/// 一覧ボタン
	}
	
	private enum eChild	{
		reject		,	/// 全拒否ボタン
		scrollbar	,	/// スクロールバー
		list		,	/// 中身のリスト
		num				/// 子の管理数
	}
	
	
	/// <summary>
	/// 実行開始
	/// </summary>
	protected override void Begin()
	{
		base.Begin();
		
		CguiCoBtnChange gui = _childInfo[(int)eChild.reject].gui as CguiCoBtnChange;
		gui.SetType( CguiCoBtnChange.eType.reject );
		
		CguiCoMnScrollbar	scrBarGui = _childInfo[(int)eChild.scrollbar].gui as CguiCoMnScrollbar;
		CguiFriFriendList	scrGui = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		
		// The list scrolls with the scroll bar child, sized 596 + 4 = 600.
		scrGui.SetScrollBar(scrBarGui.GetScrollBar());
		scrBarGui.GetScrollBar().SetScrollType(false);
		scrBarGui.GetScrollBar().SetScrollBarSize(596 + 4);
		
		
		// List boards use the approval layout.
		scrGui.SetBoardType(CguiFriPtFriendList.eBoardType.appvl);
	}
	
	
	/// <summary>
	/// オープン
	/// </summary>
	public override void	Open(float time = 0)
	{
		base.Open(time);
		
		// Every Open hides the all-reject button and disables its menu buttons.
		_childInfo[(int)eChild.reject].gui.Hide(true);
		_childInfo[(int)eChild.reject].gui.GetMenuCtrl().SetBtnEnableAll(false);
		
	}
	
	public int GetListItemNum()
	{
		CguiFriFriendList	gui	= _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		
		return gui.GetListItemNum();
	}
	
	public int GetScrIdx()
	{
		CguiFriFriendList	gui	= _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		
		return gui.GetScrIdx();
	}
	
	public bool GetScrUpdataFlag()
	{
		CguiFriFriendList	gui	= _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		
		return gui.GetUpdataFlag();
	}
	
	public void SetApplicantNum( int num )
	{
		CguiFriFriendList	scrGui = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		
		scrGui.SetItemNum( num );
	}
	
	public void SetScrPad( CbuttonCtrl pad )
	{
		CguiFriFriendList	scrGui = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		
		scrGui.SetScrPad( pad );
	}
	
	
	public void SetBoardText( int idx, int rank, string name, string achieve, string login )
	{
		CguiFriFriendList	scrGui = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		
		CguiFriPtFriendList board = scrGui.GetBoardClass( idx );
		
		// The rank line is two master texts followed by the number, so rank 12 ends in 12.
		board.SetText( CguiFriPtFriendList.eFont.rank		, Cserver.GetMasterTextText( (long)CtextMaster.eSystem.rankText )+
																Cserver.GetMasterTextText( (long)CtextMaster.eSystem.rank ) + rank.ToString() );
		board.SetText( CguiFriPtFriendList.eFont.name		, name );
		board.SetText( CguiFriPtFriendList.eFont.cognomen	, achieve );
		board.SetText( CguiFriPtFriendList.eFont.login		, login );
	}

	public void SetCognomen( int idx, Sprite CognomenTex, Sprite CognomenTex1)
	{
		CguiFriFriendList	scrGui = _childInfo[(int)eChild.list].gui as CguiFriFriendList;

		CguiFriPtFriendList board = scrGui.GetBoardClass( idx );

		board.SetCognomen( CognomenTex, CognomenTex1 );
	}
	
	public void SetChara( int idx, int id, Sprite charaTex, int charaLv, Sprite ele )
	{
		CguiFriFriendList	scrGui = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		
		CguiFriPtFriendList board = scrGui.GetBoardClass( idx );
		
		board.SetChara( id, charaTex, charaLv, ele );
	}
	
	public void SetGod( int idx, Sprite godTex, int godLv, int rare, Sprite elemetn,int godId)
	{
		CguiFriFriendList	scrGui = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		
		CguiFriPtFriendList board = scrGui.GetBoardClass( idx );
		
		board.SetGod( godTex, godLv, rare, elemetn, godId);
	}

	public void SetGodRui( int idx, params Sprite[] ruiIcon )
	{
		CguiFriFriendList	scrGui = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		
		CguiFriPtFriendList board = scrGui.GetBoardClass( idx );
		
		board.SetGodRui( ruiIcon );
	}

	public void ClearBtn( int idx )
	{
		CguiFriFriendList	scrGui = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		
		scrGui.ClearBtn( idx );
	}
	
	public int	GetPushBtn(ref int listIdx, ref int btnNo)
	{
		// Returns allReject (0) when the reject menu reports a press. Otherwise it asks the list
		// and returns list (1) if a button was reported, else -1. listIdx and btnNo are written
		// only on the list path, even when nothing was pressed.
		int idx = -1;
		idx = _childInfo[(int)eChild.reject].gui.GetMenuCtrl().GetPushBtn();
		if( idx != -1 ) idx = (int)eBtn.allReject;
		
		CguiFriFriendList	scrGui = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		
		if( idx == -1 ) {
			int btn = -1;
			listIdx = scrGui.PushBtnIdx( ref btn );
			btnNo = btn;
			if( btn != -1 ) idx = (int)eBtn.list;
		}
		
		return idx;
	}
	
	public void SetBtnEnableAll( bool flg )
	{
		// The list buttons, the reject button and the scroll bar are switched together.
		_childInfo[(int)eChild.list].gui.GetMenuCtrl().SetBtnEnableAll( flg );
		_childInfo[(int)eChild.reject].gui.GetButtonCtrl().SetBtnEnable( flg );
		CguiCoMnScrollbar scrBarGui = _childInfo[(int)eChild.scrollbar].gui as CguiCoMnScrollbar;
		scrBarGui.GetScrollBar().SetEnabled( flg );
	}
}
