/*
 * Ten gem icons laid out in three rings: children 0 to 5 are the outer ring, 6 to 8 the middle
 * ring and 9 the center. SetEnableGemNum spends the enable count ring by ring, and slots are
 * numbered only over enabled icons, in child order. ConvertSlotToGui and ConvertGuiToSlot
 * translate between slot numbers and child indices, so callers of SetGemSprite and GetPushGemIdx
 * deal only in slot numbers.
 */
using UnityEngine;

public class CguiTrOfPtPrmGemBoard : CguiAe
{
    private enum eChild
    {
        beginGem =0,
        beginOutside = 0,
        gemIcn01 = 0,
        gemIcn02 = 1,
        gemIcn03 = 2, 
        gemIcn04 = 3,
        gemIcn05 = 4,
        gemIcn06 = 5,
        endOutside = 6,
        outsideNum = 6,
        beginMedium = 6,
        gemIcn07 = 6,
        gemIcn08 = 7,
        gemIcn09 = 8,
        endMedium = 9,
        mediumNum = 3,
        beginCenter = 9,
        gemIcn10 = 9,
        endCenter = 10,
        centerNum = 1,
        endGem = 10,
        gemNum = 10,
        num = 10,
    }


    public CguiTrOfPtPrmGemBoard() { ; }

    public int GetPushGemIdx()
    {
        int gemSlot = -1;

        gemSlot = _menuCtrl.GetPushBtn();

        // A pressed child index becomes a slot number among the enabled icons.
        if (gemSlot != -1) { gemSlot = ConvertGuiToSlot(gemSlot); }

        return gemSlot;
    }

    public void SetEnableGemNum(int enableNum)
    {
        int dix = 0;
        CguiTrOfIcnGem gemIcn;
        bool enable = false;

        // 外側の宝石を使るかどうか(6個)
        if (enableNum < 6) { enable = false; }
        else { enable = true; enableNum -= 6; }
        for (dix = 0; dix < 6; dix++)
        {
            gemIcn = _childInfo[dix].gui as CguiTrOfIcnGem;
            gemIcn.SetEnableGem(enable);
        }
        // 中間の宝石を使るかどうか(3個)
        if (enableNum < 3) { enable = false; }
        else { enable = true; enableNum -= 3; }
        for (dix = 0; dix < 3; dix++)
        {
            gemIcn = _childInfo[6+dix].gui as CguiTrOfIcnGem;
            gemIcn.SetEnableGem(enable);
        }
        // 内側の宝石の使るかどうか(1個)
        if (enableNum < 1) { enable = false; }
        else { enable = true; enableNum -= 1; }
        for (dix = 0; dix < 1; dix++)
        {
            gemIcn = _childInfo[9 + dix].gui as CguiTrOfIcnGem;
            gemIcn.SetEnableGem(enable);
        }

    }

    public void SetGemSprite(int index, Sprite spr,long orbID)
    {
        int gemGuiIdx = ConvertSlotToGui(index);
        // -1 means the slot number is beyond the enabled icons, and nothing is drawn.
        if (gemGuiIdx != -1)
        {
            CguiTrOfIcnGem icnGem = _childInfo[gemGuiIdx].gui as CguiTrOfIcnGem;
            icnGem.SetGemSprite(spr, orbID);
        }
    }

    // 直近のは消えるか、消えないかで判断する
    private int ConvertGuiToSlot(int guiIdx)
    {
        int dix = 0;
        int slotNo = -1;

        // Counts the enabled icons at children 0 to guiIdx, starting from -1, so the result is the
        // zero-based slot of guiIdx when that icon is enabled. Example: with the outer ring off
        // and the middle ring on, child 7 gives slot 1.
        for (dix = 0; dix <= guiIdx; dix++)
        {
            CguiTrOfIcnGem icnGem = _childInfo[dix].gui as CguiTrOfIcnGem;
            if (icnGem != null) { if (icnGem.GetEnableGem()) { slotNo++; } }
        }

        return slotNo;
    }

    private int ConvertSlotToGui(int slotNo)
    {
        int dix = 0;
        int guiIdx = -1;
        int countSlotNo = 0;

        // Returns the child of the slotNo-th enabled icon, or -1 when fewer icons are enabled.
        for (dix = 0; dix < (int)eChild.num; dix++)
        {
            CguiTrOfIcnGem icnGem = _childInfo[dix].gui as CguiTrOfIcnGem;
            if (icnGem != null)
            {
                if (icnGem.GetEnableGem())
                {
                    if (countSlotNo == slotNo)
                    {
                        guiIdx = dix;
                        break;
                    }

                    countSlotNo++;
                }

            }
        }

        return guiIdx;
    }

    protected override void Begin()
    {
        base.Begin();

        _menuCtrl.InitSetBtnNum((int)eChild.num);
        for(int dix = 0; dix < (int)eChild.num; dix++)
        {
            // Each button id equals its child index, which GetPushGemIdx then converts to a slot.
            _menuCtrl.SetBtnInfo(dix, _childInfo[dix].gui.GetButtonCtrl(), dix);
        }
    }
}
