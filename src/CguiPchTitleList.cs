/*
 * Wraps one CguiPchPtTitleList child and forwards push queries, the scroll pad, the item count and
 * the page index to it. Each method looks up child 0 again and casts it, so that child must be of
 * the list type.
 */
using UnityEngine;

public class CguiPchTitleList : CguiAe
{
	private enum eChild
	{
		present,
		num,
	}

	public CguiPchTitleList()
	{
		
	}

	//	インフォのクリックチェック
	public int GetItemPushIdx()
	{
		CguiPchPtTitleList list = _childInfo[ (int)eChild.present].gui as CguiPchPtTitleList;

		// The returned index already includes the list's scroll offset, or is -1 when no row is
		// pushed.
		return list.GetItemPushIdx();
	}

	public int GetTabPushIdx()
	{
		CguiPchPtTitleList list = _childInfo[ (int)eChild.present].gui as CguiPchPtTitleList;

		return list.GetTabPushIdx();
	}	
	public int GetLowerPushIdx()
	{
		CguiPchPtTitleList list = _childInfo[ (int)eChild.present].gui as CguiPchPtTitleList;
		
		return list.GetLowerPushIdx();
	}

	public void SetScrollPad(CbuttonCtrl ctrl)
	{
		CguiPchPtTitleList list = _childInfo[ (int)eChild.present].gui as CguiPchPtTitleList;
		list.SetScrollPad(ctrl);
	}

	public void InitSetItemNum(int num)
	{
		CguiPchPtTitleList list = _childInfo[ (int)eChild.present].gui as CguiPchPtTitleList;

		list.InitSetObjectNum(num);
	}

	public void SetPageIdx( int now, int max)
	{
		CguiPchPtTitleList ctrl = _childInfo[ (int)eChild.present].gui as CguiPchPtTitleList;
		ctrl.SetPageIdx( now, max);
	}

}
