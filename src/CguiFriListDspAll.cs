/*
 * Friend list screen made of a sort button, a scrollbar and a CguiFriFriendList. Begin connects
 * the scrollbar to the list and sets every board to the list type, and Open hides the sort button
 * each time. Most setters take a board slot index and forward to that board through GetBoardClass.
 * GetPushBtn reports whether the sort button or a board button was pressed.
 */
using UnityEngine;

public class CguiFriListDspAll : CguiAe
{
	//ボタンの数
	public enum eBtn
	{
		sort = 0, //ソートボタン
		list = 1  //リストボード
	}

	//生成子時につかうコンポーネント
	private enum eChild
	{
		sort = 0,
		scrollbar = 1,
		list = 2,
		num = 3,
	}

	public CguiFriListDspAll() { }
	
	protected override void Begin()
	{
		base.Begin();

		//ソートボタン
		CguiCoBtnDetail sortClass = _childInfo[(int)eChild.sort].gui as CguiCoBtnDetail;
		sortClass.SetType(CguiCoBtnDetail.eType.sort);

		//スクロールバー
		CguiCoMnScrollbar scrollBarClass = _childInfo[(int)eChild.scrollbar].gui as CguiCoMnScrollbar;

		//リスト
		CguiFriFriendList listClass = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		// The list is given the scrollbar child's bar, and SetScrollType(false) and a bar size of
		// 600 are applied to that same bar.
		listClass.SetScrollBar(scrollBarClass.GetScrollBar());
		scrollBarClass.GetScrollBar().SetScrollType(false);
		scrollBarClass.GetScrollBar().SetScrollBarSize(600);

		// Every board shows the removee right button and the favorite button, with its left button
		// hidden.
		listClass.SetBoardType(CguiFriPtFriendList.eBoardType.list);
	}

	public override void Open(float time = 0.0f)
	{
		base.Open(time);
		// Runs after base.Open, so each open leaves the sort button hidden with its menu buttons
		// off.
		_childInfo[(int)eChild.sort].gui.Hide(true);
		_childInfo[(int)eChild.sort].gui.GetMenuCtrl().SetBtnEnableAll(false);
	}

	public int GetListItemNum()
	{
		CguiFriFriendList listClass = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		return listClass.GetListItemNum();
	}

	public int GetScrIdx()
	{
		CguiFriFriendList listClass = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		return listClass.GetScrIdx();
	}

	public bool GetScrUpdataFlag()
	{
		CguiFriFriendList listClass = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		return listClass.GetUpdataFlag();
	}

	/// <summary>
	/// Setting a count also scrolls the list back to its top.
	/// </summary>
	public void SetFriedsNum(int num)
	{
		CguiFriFriendList listClass = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		listClass.SetItemNum(num);
	}

	public void SetScrPad(CbuttonCtrl pad)
	{
		CguiFriFriendList listClass = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		listClass.SetScrPad(pad);
	}

	public void SetBoardText(int idx,int rank,string name,string cognomen,string login)
	{
		CguiFriFriendList listClass = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		CguiFriPtFriendList boardClass = listClass.GetBoardClass(idx);
		// The rank label is master texts 12 and 13 followed by the number. The list's own
		// SetBoardText writes only the number.
		boardClass.SetText(CguiFriPtFriendList.eFont.rank,Cserver.GetMasterTextText(12) + Cserver.GetMasterTextText(13) + rank.ToString());
		boardClass.SetText(CguiFriPtFriendList.eFont.name,name);
		boardClass.SetText(CguiFriPtFriendList.eFont.cognomen,cognomen);
		boardClass.SetText(CguiFriPtFriendList.eFont.login,login);
	}
	
	public void SetCognomen(int idx,Sprite CognomenTex, Sprite CognomenTex1)
	{
		CguiFriFriendList listClass = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		CguiFriPtFriendList boardClass = listClass.GetBoardClass(idx);
		boardClass.SetCognomen(CognomenTex, CognomenTex1);
	}
	
	public void SetChara(int idx,int id,Sprite charaTex,int charaLv,Sprite ele)
	{
		CguiFriFriendList listClass = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		CguiFriPtFriendList boardClass = listClass.GetBoardClass(idx);
		boardClass.SetChara(id,charaTex,charaLv,ele);
	}
	
	public void SetGod(int idx,Sprite godTex,int godLv,int rare,Sprite elemetn,int godId)
	{
		CguiFriFriendList listClass = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		CguiFriPtFriendList boardClass = listClass.GetBoardClass(idx);
		boardClass.SetGod(godTex,godLv,rare,elemetn,godId);
	}
	
	public void SetGodRui(int idx,params Sprite[] ruiIcon)
	{
		CguiFriFriendList listClass = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		CguiFriPtFriendList boardClass = listClass.GetBoardClass(idx);
		boardClass.SetGodRui(ruiIcon);
	}
	
	public void ClearBtn(int idx)
	{
		CguiFriFriendList listClass = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		listClass.ClearBtn(idx);
	}
	
	public void SetFavorite(int idx,bool flg)
	{
		CguiFriFriendList listClass = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		CguiFriPtFriendList boardClass = listClass.GetBoardClass(idx);
		boardClass.SetFavorite(flg);
	}
	
	public int GetPushBtn(ref int listIdx,ref int btnNo)
	{
		// The sort button wins: if it was pressed, the result is eBtn.sort and listIdx and btnNo
		// keep their old values. Otherwise both are overwritten from the list, set to -1 when
		// nothing was pressed. Example: a press on board slot 2's favorite button gives listIdx 2
		// and btnNo 0, and the method returns eBtn.list (1).
		int retFerstNum = -1;
		
		CguiCoBtnDetail sortClass = _childInfo[(int)eChild.sort].gui as CguiCoBtnDetail;
		retFerstNum = sortClass.GetMenuCtrl().GetPushBtn();

		if(retFerstNum != -1)
		{
			retFerstNum = (int)eBtn.sort;
		}

		CguiFriFriendList listClass = _childInfo[(int)eChild.list].gui as CguiFriFriendList;
		if(retFerstNum == -1)
		{
			int tmpListBtn = -1;
			listIdx = listClass.PushBtnIdx(ref tmpListBtn);
			btnNo = tmpListBtn;
			if(tmpListBtn != -1)
			{
				retFerstNum = (int)eBtn.list;
			}
		}
		
		return retFerstNum;
	}
	
	public void SetBtnEnableAll(bool flg)
	{
		// Switches the list's menu, the sort button and the scrollbar together.
		_childInfo[(int)eChild.list].gui.GetMenuCtrl().SetBtnEnableAll(flg);
		_childInfo[(int)eChild.sort].gui.GetButtonCtrl().SetBtnEnable(flg);
		CguiCoMnScrollbar scrollBarClass = _childInfo[(int)eChild.scrollbar].gui as CguiCoMnScrollbar;
		scrollBarClass.GetScrollBar().SetEnabled(flg);
	}
}
