/*
 * Hit-severity stepper for the options list. The severity is kept in _severity, clamped to -5..5
 * and shown as text on the frame child, and the two arrow buttons step it by one in Run. It
 * reports a fixed height of 255 and positions itself 140 below the given point.
 */
using UnityEngine;

public class CguiOpPrmHitSet : CguiAe
{
    /// <summary>
    /// Button indexes in the menu controller, which differ from the child indexes in eChild: arrowR
    /// is button 0 but child 1.
    /// </summary>
    public enum eBtnIdx
    {
        arrowR,
        arrowL,
        num
    };

    private enum eChild
    {
        partition = 0,
        arrowR,
        arrowL,
        frame01,
        title
    };

    private const int c_minSeverity = -5;
    private const int c_maxSeverity = 5;
    
    private int _severity;

    //******************************
    // コンストラクタ
    //******************************
    public CguiOpPrmHitSet() { }

    //******************************
    // ガジェットの高さを取得
    //******************************
    public float GetGuiHeight()
    {
        return 255f;
    }

    //******************************
    // ガジェットの座標設定
    //******************************
    public void SetPrmPosition(Vector3 pos)
    {
        Vector3 setPos = pos;
        setPos.y -= 140f;
        this.SetPosition(setPos);
        this.UpdateTransform();
    }

    //******************************
    // 調整度設定
    //******************************
    public void SetSeverity(int severity)
    {
        // Clamps before storing and displaying, so 7 becomes 5 and -9 becomes -5.
        if (severity > c_maxSeverity) severity = c_maxSeverity;
        else if (severity < c_minSeverity) severity = c_minSeverity;

        _severity = severity;
        CguiChangeSprite gui = _childInfo[(int)eChild.frame01].gui as CguiChangeSprite;
        CfontObject font = gui.GetFontObject(0);
        font.SetText(severity.ToString());
    }

    //******************************
    // 調整度取得
    //******************************
    public int GetSeverity()
    {
        return _severity;
    }

    //******************************
    // タイトルを設定
    //******************************
    public void SetTitleStr(string str)
    {
        CguiOpDspTitle gui = _childInfo[(int)eChild.title].gui as CguiOpDspTitle;
        gui.SetTitleStr(str);
    }

    //*****************************
    // 説明文を設定
    //*****************************
    public void SetContainStr(string str)
    {
        CguiOpDspTitle gui = _childInfo[(int)eChild.title].gui as CguiOpDspTitle;
        gui.SetContainStr(str);
    }

    //************************
    // 始めだけ実行
    //************************
    protected override void Begin()
    {
        base.Begin();
        //フォントの設定
        CguiChangeSprite gui = _childInfo[(int)eChild.frame01].gui as CguiChangeSprite;
        CfontObject font = gui.GetFontObject(0);
        font.SetFontSize(26);
        font.SetAnchor(eFontAnchor.mc);
        font.SetColor(Color.black);

        //ボタン情報数
        _menuCtrl.InitSetBtnNum((int)eBtnIdx.num);

        // Each arrow child's button is registered under its eBtnIdx value, which GetPushBtn later
        // returns in Run.
        _menuCtrl.SetBtnInfo((int)eBtnIdx.arrowL, _childInfo[(int)eChild.arrowL].gui.GetButtonCtrl(), (int)eBtnIdx.arrowL);
        _menuCtrl.SetBtnInfo((int)eBtnIdx.arrowR, _childInfo[(int)eChild.arrowR].gui.GetButtonCtrl(), (int)eBtnIdx.arrowR);
    }

    //********************************
    // 実行
    //********************************
    protected override void Run()
    {
        base.Run();

        // A result of -1 means no arrow was pushed, so the method returns without touching the
        // text. An arrow press changes _severity by one and SetSeverity then clamps it, so
        // pressing right at 5 gives 6 and then 5 again. Any other value falls through and rewrites
        // the current value.
        switch (_menuCtrl.GetPushBtn())
        {
            case (int)eBtnIdx.arrowL:
                _severity -= 1;
                break;
            case (int)eBtnIdx.arrowR:
                _severity += 1;
                break;
            case -1:
                return;
        }

        this.SetSeverity(_severity);
    }
}
