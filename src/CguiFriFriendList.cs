/*
 * Runs a vertical scrolling friend list that reuses five board slots. Init widens the child table
 * to five boards and sets the scroll layout. SetItemNum resets the list to the top for a new item
 * count, and UpdateMenuIdx then opens and enables each slot that still maps to an item. Slot i
 * shows item GetScrIdx()+i, so the per-slot setters take a slot index, not an item index.
 * CalcStartMove switches every board's buttons off when a move starts, Run switches in-range ones
 * back on when IsScroll changes, and UpdateMenuIdx raises a flag that GetUpdataFlag hands out
 * once.
 */
using System.Collections.Generic;
using UnityEngine;

public class CguiFriFriendList : CguiScrollBase
{
	//リストボードの最大数
	private const int cLIST_ITEM_MAX = 5;

	//生成子時につかうコンポーネント
	private enum eChild
	{
		board = 0,
		num = 1,
	}

	/// <summary>
	/// The last IsScroll result seen by Run, so Run only reacts when it changes.
	/// </summary>
	private bool _prevScroll;
	/// <summary>
	/// Set by UpdateMenuIdx and cleared when GetUpdataFlag reads it.
	/// </summary>
	private bool _updataFlg;
	
	public CguiFriFriendList() { }
	
	public override void Open(float time = 0.0f)
	{
		base.Open(time);
	}

	#region ScrollVirtualFunc
	protected override void Init()
	{
		//childInfo作り直し////////////////
		List<sChild> childInfoList = new List<sChild>();

		for (var i = 0; i < _childInfo.Length; i++)
		{
			childInfoList.Add(_childInfo[i]);
		}
		//ｽｸﾛｰﾙで使うｺﾝﾎﾟｰﾈﾝﾄ
		//5×4×1配列なので
		//5×1×1配列にするためにcognomen分を詰める
		for (var i = 0; i < (cLIST_ITEM_MAX - 1); i++)
		{
			// Inserts the entry at index 0 four more times, each right after index 0. With a
			// single original entry, the array grows from one entry to five, and indices 0–4 all
			// come from that entry.
			childInfoList.Insert((int)eChild.board + 1, _childInfo[(int)eChild.board]);
		}
		// The array is replaced before base.Init runs, so the base setup runs against the
		// five-board table.
		SetChildInfoArray(childInfoList.ToArray());
		/////////////////////////////////	
		base.Init();
		
		m_objScrType = eScrollType.vertical;
		m_initObjPos = new Vector3(-10, 128, 0);
		// Four visible rows in one column, each 580 by 150 in size. The scrolled children are
		// indices 0 through 4.
		m_dispObjRow = cLIST_ITEM_MAX - 1;
		m_dispObjColumn = 1;
		m_objSize = new Vector2(580, 150);
		m_startScrChildIdx = (int)eChild.board;
		m_endScrChildIdx = (int)eChild.board + (cLIST_ITEM_MAX - 1);
		m_duplicateChild = true;
		
		m_scrStartDragOfsX = 20;
		m_scrStartDragOfsY = 20;
		m_onePowerOfs = 50;
	}

	protected override void UpdateChildColor(int childIdx, Vector3 ofsVec)
	{
		// Only the first slot (offset 0) is faded as it leaves the top, and only slots from
		// dispNum + m_startSetBtn onward at the bottom; middle slots are left as they are.
		// displayRate is the slot's y distance from the start position, measured in item heights.
		int childOfsIdx = childIdx - m_startScrChildIdx;
		int dispNum = m_dispObjColumn * m_dispObjRow;
		int dispNumTop = m_dispObjColumn;
		int dispNumUnder = dispNum + m_startSetBtn;

		float displayRate = (float)(ofsVec.y - m_initObjPos.y) / (float)m_objSize.y;
		float masterColor = 1.0f;

		if (childOfsIdx < dispNumTop)
		{
			// Example: ofs.y 248 gives (248-128)/150 = 0.8, so alpha is 1-(0.3*2) = 0.4. Any rate
			// above 0.6 drops alpha below 0.8 and turns the button off, and nothing here turns it
			// back on.
			if (displayRate > 0.5f)
			{
				masterColor = 1.0f - ((displayRate - 0.5f) * 2.0f);
			}
			_childInfo[childOfsIdx + m_startScrChildIdx].gui.SetMasterColor(new Color(1, 1, 1, masterColor));
			if (masterColor < 0.8f)
			{
				_childInfo[childOfsIdx + m_startScrChildIdx].gui.GetButtonCtrl().SetBtnEnable(false);
			}
		}
		else if (dispNumUnder <= childOfsIdx)
		{
			// Example: rate 0.25 gives alpha 0.5. At a rate of 0.5 or more the board stays fully
			// opaque.
			if (displayRate < 0.5f)
			{
				masterColor = (displayRate) * 2.0f;
			}
			_childInfo[childOfsIdx + m_startScrChildIdx].gui.SetMasterColor(new Color(1, 1, 1, masterColor));
		}
	}

	protected override void UpdateMenuIdx()
	{
		// Example: with ObjNum 7 and scroll index 4, slots 0–2 map to items 4–6 and are opened and
		// enabled. Slots 3–4 map past the end, so their buttons are disabled.
		for(int i = 0;i < cLIST_ITEM_MAX;i++)
		{
			int scrIdx = GetScrIdx() + i;
			CguiFriPtFriendList boardClass = _childInfo[i].gui as CguiFriPtFriendList;
			if(scrIdx < ObjNum)
			{
				boardClass.Open(0.0f);
				boardClass.SetBtnAllEnable(true);
			}
			else
			{
				boardClass.SetBtnAllEnable(false);
			}
		}

		if(_updataFlg == false)
		{
			_updataFlg = true;
		}
	}

	protected override void Run()
	{
		base.Run();
		bool scroll = IsScroll();

		// Reacts to a change in either direction. It re-applies the same in-range rule as
		// UpdateMenuIdx but does not reopen the boards.
		if(_prevScroll != scroll)
		{
			_prevScroll = scroll;
			for(int i = 0;i < cLIST_ITEM_MAX;i++)
			{
				int scrIdx = GetScrIdx() + i;
				CguiFriPtFriendList boardClass = _childInfo[i].gui as CguiFriPtFriendList;
				if(scrIdx < ObjNum)
				{
					boardClass.SetBtnAllEnable(true);
				}
				else
				{
					boardClass.SetBtnAllEnable(false);
				}
			}
		}
	}

	protected override void CalcStartMove()
	{
		// Disables every slot's buttons as a move starts; SetBtnAllEnable(false) also clears any
		// pending press.
		for(int i = 0;i < cLIST_ITEM_MAX;i++)
		{
			CguiFriPtFriendList boardClass = _childInfo[i].gui as CguiFriPtFriendList;
			boardClass.SetBtnAllEnable(false);
		}
	}
	#endregion
	
	public int GetScrIdx()
	{
		return GetOfsBtnIdx(Offset);
	}

	public void SetScrPad(CbuttonCtrl pad)
	{
		SetScrollPad(pad);
	}

	public void SetItemNum(int num)
	{
		// Opens every child first, then sets the count, puts Offset back at the position of index
		// 0 and refreshes. A new count therefore always starts at the top and raises the update
		// flag.
		for(var i = 0;i < _childInfo.Length;i++)
		{
			_childInfo[i].gui.Open(0.0f);
		}
		InitSetObjectNum(num);
		Offset = GetHeightToIndexInfo(0);
		UpdateSetInfo();
		UpdateMenuIdx();
	}

	public bool GetUpdataFlag()
	{
		// Read-and-clear: returns true once after each UpdateMenuIdx, then false until the next
		// one.
		bool retFlag = _updataFlg;
		_updataFlg = false;
		return retFlag;
	}

	public CguiFriPtFriendList GetBoardClass(int idx)
	{
		return _childInfo[idx].gui as CguiFriPtFriendList;
	}

	public void SetBoardText(int idx,int rank,string name,string cognomen,string login)
	{
		CguiFriPtFriendList boardClass = _childInfo[idx].gui as CguiFriPtFriendList;
		// The rank is written as the bare number.
		boardClass.SetText(CguiFriPtFriendList.eFont.rank,rank.ToString());
		boardClass.SetText(CguiFriPtFriendList.eFont.name,name);
		boardClass.SetText(CguiFriPtFriendList.eFont.cognomen,cognomen);
		boardClass.SetText(CguiFriPtFriendList.eFont.login,login);
	}

	public void SetCognomen(int idx,Sprite CognomenTex, Sprite CognomenTex1)
	{
		CguiFriPtFriendList boardClass = _childInfo[idx].gui as CguiFriPtFriendList;
		boardClass.SetCognomen(CognomenTex, CognomenTex1);
	}
	
	public void SetChara(int idx,int id,Sprite charaTex,int charaLv,Sprite ele)
	{
		CguiFriPtFriendList boardClass = _childInfo[idx].gui as CguiFriPtFriendList;
		boardClass.SetChara(id,charaTex,charaLv,ele);
	}
	
	public void SetGod(int idx,Sprite godTex,int godLv,int rare,Sprite elemetn,int godId)
	{
		CguiFriPtFriendList boardClass = _childInfo[idx].gui as CguiFriPtFriendList;
		boardClass.SetGod(godTex,godLv,rare,elemetn,godId);
	}
	
	public int GetListItemNum()
	{
		return cLIST_ITEM_MAX;
	}
	
	public void ClearBtn(int idx)
	{
		CguiFriPtFriendList boardClass = _childInfo[idx].gui as CguiFriPtFriendList;
		boardClass.CleraBtnAll();
	}
	
	public int PushBtnIdx(ref int btnNo)
	{
		// Returns the first slot, checked in order 0–4, whose board reports a press, and writes
		// that board's button into btnNo. Returns -1 and leaves btnNo untouched when no board
		// reports a press.
		int retIdx = -1;
		
		for(int i = 0;i < cLIST_ITEM_MAX;i++)
		{
			CguiFriPtFriendList boardClass = _childInfo[i].gui as CguiFriPtFriendList;
			int tmpBtn = boardClass.GetPushBtn();
			if(tmpBtn != -1)
			{
				btnNo = tmpBtn;
				retIdx = i;
				break;
			}
		}
		
		return retIdx;
	}
	
	public void SetBoardType(CguiFriPtFriendList.eBoardType type)
	{
		for(int i = 0;i < cLIST_ITEM_MAX;i++)
		{
			CguiFriPtFriendList boardClass = _childInfo[i].gui as CguiFriPtFriendList;
			boardClass.SetType(type);
		}
	}
}
