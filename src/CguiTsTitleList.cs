/*
 * Wraps a single CguiTsPtTitleList child and passes every call straight to it, so screen code
 * deals only with this object. Board indexes are slot indexes 0 to 5 of the child list, while tab
 * and page calls reach that list's upper and lower frames.
 */
using UnityEngine;

public class CguiTsTitleList:CguiAe
{

	public CguiTsTitleList():base(){ }

    private enum eChild
    {
        present,

        num,
    };

    /// <summary>
    /// Returns -1 when no slot button is pushed; otherwise the slot plus the scroll offset index.
    /// </summary>
    public int GetItemPushIdx()
    {
        
        CguiTsPtTitleList ctptl = _childInfo[(int)eChild.present].gui as CguiTsPtTitleList;
        return ctptl.GetItemPushIdx();

    }
    public int GetTabPushIdx()
    {
        CguiTsPtTitleList ctptl = _childInfo[(int)eChild.present].gui as CguiTsPtTitleList;
        return ctptl.GetTabPushIdx();
       
    }
    public int GetLowerPushIdx()
    {

        CguiTsPtTitleList ctptl = _childInfo[(int)eChild.present].gui as CguiTsPtTitleList;
        return ctptl.GetLowerPushIdx();

    }

    public void SetScrollPad(CbuttonCtrl ctrl)
    {
        CguiTsPtTitleList ctptl = _childInfo[(int)eChild.present].gui as CguiTsPtTitleList;
        ctptl.SetScrollPad(ctrl);
    }
    /// <summary>
    /// Besides the count, this resets the child's scroll offset to 0, enables only the first num
    /// slot buttons and updates the no-item text.
    /// </summary>
    public void InitSetItemNum(int num)
    {
        CguiTsPtTitleList ctptl = _childInfo[(int)eChild.present].gui as CguiTsPtTitleList;
        ctptl.InitSetObjectNum(num);
    }

    public void SetTitleInfo(int index,string name,string termsText,bool use)
    {
        CguiTsPtTitleList ctptl = _childInfo[(int)eChild.present].gui as CguiTsPtTitleList;
        ctptl.SetTitleInfo(index,name,termsText,use);
    }
    public void ChangeUse(int index, bool use)
    {
        CguiTsPtTitleList ctptl = _childInfo[(int)eChild.present].gui as CguiTsPtTitleList;
        ctptl.ChangeUse(index, use);
    }
    public void SetTitleSprite(int index,Sprite icon, Sprite board)
    {
        CguiTsPtTitleList ctptl = _childInfo[(int)eChild.present].gui as CguiTsPtTitleList;
        ctptl.SetTitleSprite(index,icon, board);
        return;
    }
    public void SetSelectTab(int idx)
    {
        CguiTsPtTitleList ctptl = _childInfo[(int)eChild.present].gui as CguiTsPtTitleList;
        ctptl.SetSelectTab(idx);
    }
    public void SetUpdateIcon(int idx, bool enable)
    {
        CguiTsPtTitleList ctptl = _childInfo[(int)eChild.present].gui as CguiTsPtTitleList;
        ctptl.SetUpdateIcon(idx, enable);
    }
    public void SetPageIdx(int now, int max)
    {
        CguiTsPtTitleList ctptl = _childInfo[(int)eChild.present].gui as CguiTsPtTitleList;
        ctptl.SetPageIdx(now, max);
    }
}
