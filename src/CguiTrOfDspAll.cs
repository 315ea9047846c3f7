/*
 * Offering display that combines the god name panel, a campaign notice, a ring-shaped gem board,
 * two five-slot gem lists, one button and a god picture. Gem slots 0 to 9 are numbered across the
 * whole display. The board takes the slot as is, while slots 0 to 4 go to the left list and slots
 * 5 to 9 go to the right list shifted down by 5. GetPushGemIdx reverses that mapping when a gem is
 * pressed, and Begin registers the button and the picture as the two menu buttons.
 */
using UnityEngine;

public class CguiTrOfDspAll : CguiAe
{
    public enum eBtnIdx
    {
        auto = 0,
        godPic,
        num
    }

    // 子供
    private enum eChild
    {
        /// <summary>
        /// Some names overlap: beginBtn and autoBtn are the single button at child 4 (btnNum 1),
        /// and endBtn shares 5 with gemBoard.
        /// </summary>
        name = 0,
        campain,
        gemLeft,
        gemRight,
        beginBtn = 4,
        autoBtn = 4,
        endBtn = 5,
        btnNum = 1,
        gemBoard = 5,
        godPic,
        num
    }

    public CguiTrOfDspAll() { ; }

    public int GetPushGemIdx()
    {
        // Checks the board first, then the left list, then the right list; the first result other
        // than -1 wins.
        CguiTrOfPrmGemBoard gemBoard = _childInfo[(int)eChild.gemBoard].gui as CguiTrOfPrmGemBoard;
        int gemSlot = -1;

        gemSlot = gemBoard.GetPushGemIdx();
        if (gemSlot == -1)
        {
            CguiTrOfFrmGem gemFrm = null;

            gemFrm = _childInfo[(int)eChild.gemLeft].gui as CguiTrOfFrmGem;
            gemSlot = gemFrm.GetPushGemIdx();
            if (gemSlot == -1)
            {
                gemFrm = _childInfo[(int)eChild.gemRight].gui as CguiTrOfFrmGem;
                gemSlot = gemFrm.GetPushGemIdx();
                // Right-list indices are shifted back into the shared numbering, so a press on its
                // third entry (2) reports slot 7.
                if (gemSlot != -1) { gemSlot += 5; }
            }
        }
        return gemSlot;
    }

    public struct sGemInfo
    {
        private int gemID;

    }

    public void SetCampainFlag(int flag)
    {
        CguiTrCmnTxtCamp campain = _childInfo[(int)eChild.campain].gui as CguiTrCmnTxtCamp;

        campain.SetCampainFlg(flag);
    }

    public void SetGodInfo(string name, string furigana, int star, Sprite element, Sprite frame, bool red)
    {
        CguiTrToDspName dspName = _childInfo[(int)eChild.name].gui as CguiTrToDspName;

        dspName.SetGodInfo(name, furigana, star, element, frame, red);
    }

    public void SetEnableGemNum(int enableNum)
    {
        CguiTrOfPrmGemBoard gemBoard = _childInfo[(int)eChild.gemBoard].gui as CguiTrOfPrmGemBoard;
        // The board gets the full count while the two lists split it. For enableNum 7, the left
        // list gets 7, which enables all five of its slots, and the right list gets 2. A count of
        // 5 or less gives the right list zero or a negative number, so all of its slots are
        // disabled.
        gemBoard.SetEnableGemNum(enableNum);

        CguiTrOfFrmGem gemFrm
            = _childInfo[(int)eChild.gemLeft].gui as CguiTrOfFrmGem;
        gemFrm.SetGemEnableNum(enableNum);

        gemFrm = _childInfo[(int)eChild.gemRight].gui as CguiTrOfFrmGem;
        gemFrm.SetGemEnableNum(enableNum - 5);
    }

    public void SetGemInfo(int index, Sprite spr, string name, string category, int value, long orbID)
    {
        CguiTrOfPrmGemBoard gemBoard = _childInfo[(int)eChild.gemBoard].gui as CguiTrOfPrmGemBoard;
        gemBoard.SetGemSprite(index,spr, orbID);

        CguiTrOfFrmGem gemFrm;
        // Slots 5 and above belong to the right list, so index is rebased to 0 to 4 before it is
        // passed on.
        if(index < 5)
        {
            gemFrm = _childInfo[(int)eChild.gemLeft].gui as CguiTrOfFrmGem;
        }
        else
        {
            index -= 5;
            gemFrm = _childInfo[(int)eChild.gemRight].gui as CguiTrOfFrmGem;
        }

        gemFrm.SetGemInfo(index, spr, name, category, value, orbID);
    }

    public void SetGemName(int index, string name)
    {
        CguiTrOfFrmGem gemFrm;
        if (index < 5)
        {
            gemFrm = _childInfo[(int)eChild.gemLeft].gui as CguiTrOfFrmGem;
        }
        else
        {
            index -= 5;
            // Same split as in SetGemInfo, but this method updates only the name and leaves the
            // board alone.
            gemFrm = _childInfo[(int)eChild.gemRight].gui as CguiTrOfFrmGem;
        }

        gemFrm.SetGemName(index, name);
    }

    public void SetGodSprite(Sprite spr)
    {
        CguiCoGodPicMove godPic = _childInfo[(int)eChild.godPic].gui as CguiCoGodPicMove;

        godPic.SetSprite(spr);
    }

    public override void Open(float time = 0.0f)
    {
        base.Open(time);

        // teamなので隠しておく
        this._childInfo[(int)eChild.beginBtn].gui.Hide(true);
        this._childInfo[(int)eChild.beginBtn].gui.GetButtonCtrl().SetBtnEnable(false);
    }

    // 開始処理
    protected override void Begin()
    {
        base.Begin();

        CguiTrToBtnList btnList = _childInfo[(int)eChild.beginBtn].gui as CguiTrToBtnList;
        // The button at child 4 shows the auto icon.
        btnList.SetSpriteType(CguiTrToBtnList.eSprite.auto);

        _menuCtrl.InitSetBtnNum((int)eBtnIdx.num);
        // Menu button 0 is the button at child 4 and menu button 1 is the god picture, matching
        // eBtnIdx.
        _menuCtrl.SetBtnInfo(0, _childInfo[(int)eChild.beginBtn].gui.GetButtonCtrl(), 0);
        _menuCtrl.SetBtnInfo(1, _childInfo[(int)eChild.godPic].gui.GetButtonCtrl(), 1);


        CguiCoGodPicMove godPic = _childInfo[(int)eChild.godPic].gui as CguiCoGodPicMove;

        godPic.SetDispPlace(CguiCoGodPicMove.eDispPlace.offering);
    }

}
