/*
 * A column of five gem panels whose children run in reverse: slot i lives in child 4 - i, so slot
 * 0 is the last child. SetGemEnableNum shows and enables the slots below the given count and hides
 * the rest. It records each child's hidden state in _gemHide so that Open can apply it again.
 * SetGemInfo and SetGemName reach a slot's panel through GetGemClass.
 */
using UnityEngine;

public class CguiTrOfFrmGem : CguiAe
{
    // オブジェクトの数
    private enum eChild
    {
        beginGem = 0,
        gem01 = 0,
        gem02,
        gem03,
        gem04,
        gem05,
        endGem,
        gemNum = 5,
        num = 5
    }

    /// <summary>
    /// Hidden flag per child index, not per slot; Init starts every child hidden.
    /// </summary>
    private bool[] _gemHide;

    public CguiTrOfFrmGem() { ; }

    public int GetPushGemIdx()
    {
        // Reads the press from the menu controller, whose buttons carry the reversed values set in
        // Begin.
        return _menuCtrl.GetPushBtn();
    }

    public void  SetGemEnableNum(int num)
    {
        for (int dix = 0; dix < (int)eChild.gemNum; dix++)
        {
            Color col = Color.white;
            bool btnEnable = true;
            // Slots at or beyond num are hidden and disabled. For num 3, slots 0 to 2 (children 4,
            // 3 and 2) show, and children 1 and 0 are hidden.
            if (dix >= num) { col = Color.gray; btnEnable = false; }

            _gemHide[(int)eChild.gemNum - 1 - dix] = !btnEnable;
            _childInfo[(int)eChild.gemNum - 1 - dix].gui.Hide(!btnEnable);
            _childInfo[(int)eChild.gemNum - 1 - dix].gui.GetButtonCtrl().SetBtnEnable(btnEnable);

        }

    }

    public void SetGemInfo(int index, Sprite spr, string name, string category, int value, long orbID)
    {
        // 値が間違っていたら、弾く
        if(index < 0 || index >= (int)eChild.gemNum) { return; }

        GetGemClass(index).SetGemInfo(spr, name, category, value, orbID);
    }

    public void SetGemName(int index, string name)
    {
        if (index < 0 || index >= (int)eChild.gemNum) { return; }
        GetGemClass(index).SetGemName(name);
    }

    private CguiTrOfPrmGem GetGemClass(int index)
    {
        // Uses the same reversal as SetGemEnableNum, so slot 1 maps to child 3.
        CguiTrOfPtFrmGem ptGem = _childInfo[(int)eChild.gemNum - 1 - index].gui as CguiTrOfPtFrmGem;
        return ptGem.GetGemIcnClass();
    }

    public override void Open(float time = 0.0f)
    {
        base.Open(time);

        // Applies the recorded hidden flags after the base open, so an enable count set before
        // opening still decides which panels show.
        for (int dix = 0; dix < _gemHide.Length; dix++)
        {
            _childInfo[dix].gui.Hide(_gemHide[dix]);
        }
    }

    protected override void Init()
    {
        base.Init();

        _gemHide = new bool[(int)eChild.gemNum];
        for (int dix = 0; dix < (int)eChild.gemNum; dix++) { _gemHide[dix] = true; }
    }

    // 開始処理
    protected override void Begin()
    {
        base.Begin();

        // ボタンのセッティング
        _menuCtrl.InitSetBtnNum((int)eChild.gemNum);
        for (int dix = 0; dix < (int)eChild.gemNum; dix++)
        { _menuCtrl.SetBtnInfo(dix, _childInfo[dix].gui.GetButtonCtrl(), (int)eChild.gemNum - 1 - dix); }

    }

}
