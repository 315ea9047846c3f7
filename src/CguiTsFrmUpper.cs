/*
 * Runs the upper frame holding three tab children for money, item and other. Begin gives each tab
 * its type and puts the title sprite on the title layer; SetSelectIdx marks one tab selected and
 * the rest idle, and SetUpdateIcon toggles the update icon on one tab. Tab indexes 0 to 2 map
 * directly to child indexes because beginTab is 0.
 */
using UnityEngine;

public class CguiTsFrmUpper:CguiMenuBase
{
    int _selectIdx;

	public CguiTsFrmUpper():base(){	}

    public enum eBtnIdx
    {
        money,
        item,
        other,

        num,
    };

    private enum eLayer
    {
        title,
    };

    private enum eTexture
    {
        title,
    };
    private enum eChild
    {
        beginTab,
        money = beginTab,
        item,
        other,
        endTab,
        /// <summary>
        /// tabNum is 3, so loops and range checks cover exactly the money, item and other tabs.
        /// </summary>
        tabNum = endTab - beginTab,

        num = endTab,
    };

    protected override void Init()
    {
        base.Init();
        _selectIdx = -1;
        return;
    }

    protected override void Begin()
    {
        base.Begin();
        CguiTsBtnTab tab0 = _childInfo[(int)eChild.money].gui as CguiTsBtnTab;
        tab0.SetTabType(CguiTsBtnTab.eTabType.money);

        CguiTsBtnTab tab1 = _childInfo[(int)eChild.item].gui as CguiTsBtnTab;
        tab1.SetTabType(CguiTsBtnTab.eTabType.item);

        CguiTsBtnTab tab2 = _childInfo[(int)eChild.other].gui as CguiTsBtnTab;
        tab2.SetTabType(CguiTsBtnTab.eTabType.other);
        _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.title), _changeSprite[(int)eTexture.title]);
        return;
    }

    public void SetSelectIdx(int idx)
    {
        // _selectIdx starts at -1, so the first call always applies; an index outside 0 to 2
        // leaves every tab idle. For example 1 selects the item tab and sets the other two idle.
        if (_selectIdx == idx)
            return;
        _selectIdx = idx;
        for (int i = 0; i < (int)eChild.tabNum; i++)
        {
            CguiTsBtnTab ctbt = _childInfo[i+(int)eChild.beginTab].gui as CguiTsBtnTab;
            if(ctbt==null)
                continue;
            bool select = false;
            if(i==_selectIdx)
                select=true;
            ctbt.SetSelect(select);
        }
        return;
    }
    public void SetUpdateIcon(int idx,bool enable)
    {
        // Indexes outside 0 to 2 are ignored.
        if(idx<0||idx>=(int)eChild.tabNum)
            return;
        CguiTsBtnTab ctbt = _childInfo[idx + (int)eChild.beginTab].gui as CguiTsBtnTab;
        ctbt.SetUpdateIcon(enable);
        return;
    }

    public override void Open(float time = 0)
    {
        base.Open(time);
        return;
    }

}
