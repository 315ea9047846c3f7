/*
 * Volume bar set used as one entry of the options list. It reports a fixed height of 460,
 * positions itself 240 below the given point, forwards titles to the label in child 7, and
 * registers its buttons with the menu controller in Begin.
 */
using UnityEngine;

public class CguiOpPrmBarSet : CguiEvControlVol
{
    //******************************
    // コンストラクタ
    //******************************
    public CguiOpPrmBarSet() { }

    //******************************
    // ガジェットの高さを取得
    //******************************
    public float GetGuiHeight()
    {
        return 460f;
    }

    //******************************
    // ガジェットの座標設定
    //******************************
    public void SetPrmPosition(Vector3 pos)
    {
        Vector3 setPos = pos;
        setPos.y -= 240f;
        this.SetPosition(setPos);
        this.UpdateTransform();
    }

    //******************************
    // タイトルを設定
    //******************************
    public void SetTitleStr(string str)
    {
        CguiOpDspTitle gui = _childInfo[7].gui as CguiOpDspTitle;
        gui.SetTitleStr(str);
    }

    //*****************************
    // 説明文を設定
    //*****************************
    public void SetContainStr(string str)
    {
        CguiOpDspTitle gui = _childInfo[7].gui as CguiOpDspTitle;
        gui.SetContainStr(str);
    }

    //*****************************
    // いずれかのボタンが押されているか
    //*****************************
    public bool IsSelectBtn()
    {
        bool selectBtn = false;
        // Looks only at the registered buttons from cBarNum onward, which Begin fills with the
        // scroll pads; the result is true if any of them is in the select state.
        for (int i = 0; i < cBarNum; ++i)
        {
            if (_menuCtrl.GetBtnState(i + cBarNum) == eButtonState.select)
            {
                selectBtn = true;
            }
        }

        return selectBtn;
    }

    //***********************
    // 始めだけ実行
    //***********************
    protected override void Begin()
    {
        base.Begin();

        //ボタン情報数
        _menuCtrl.InitSetBtnNum((cBarNum) << 1); //最大数

        for (int i = 0; i < cBarNum; ++i)
        {
            // Buttons come from children 4 onward and pads from children 0 onward; each is
            // registered under its own index.
            _menuCtrl.SetBtnInfo(i, _childInfo[4 + i].gui.GetButtonCtrl(), i);							   //ボタン
            _menuCtrl.SetBtnInfo(i + cBarNum, _childInfo[i].gui.GetButtonCtrl(), i + cBarNum);           //スクロールパド
        }
    }
}
