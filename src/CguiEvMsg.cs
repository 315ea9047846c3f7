/*
 * Holds the message window: a name font object, a CfontMessage that drives the text font object,
 * and two buttons, log and next. Init fetches the CfontMessage component that Begin then connects
 * to the text font object, so Init must run before Begin. The next marker stays hidden after Open
 * until OpenNext shows it and plays animation 0, and CguiEvMnMsg checks IsPlaying before it
 * accepts a next press.
 */
using UnityEngine;

public class CguiEvMsg : CguiAe
{
    private enum eChild
    {
        btn_log,
        btn_next,
    }

    private enum eFontObj
    {
        name,
        text,
    }

    CfontMessage _message;

    CfontObject _name;

    public CguiEvMsg()
    {
    }

    public CfontMessage GetFontMessage()
    {
        return _message;
    }

    public CfontObject GetFontObject()
    {
        return _name;
    }

    public void OpenNext()
    {
        _childInfo[(int)eChild.btn_next].gui.Hide(false);
        _childInfo[(int)eChild.btn_next].gui.Play(0);
    }

    public void CloseNext()
    {
        _childInfo[(int)eChild.btn_next].gui.Hide(true);
    }

    public bool IsPlaying()
    {
        return _childInfo[(int)eChild.btn_next].gui.IsPlaying();
    }

    public override void Open(float time = 0)
    {
        base.Open(time);

        _childInfo[(int)eChild.btn_next].gui.Hide(true);
    }

    protected override void Init()
    {
        base.Init();
        _message = GetComponent<CfontMessage>();
    }

    protected override void Begin()
    {
        base.Begin();

        // There are two buttons: log gets id 0 and next gets id 1, matching the eChild order.
        _menuCtrl.InitSetBtnNum((int)eChild.btn_next + 1);

        var btnLog = _childInfo[(int)eChild.btn_log].gui as CguiAe;
        _menuCtrl.SetBtnInfo((int)eChild.btn_log, btnLog.GetButtonCtrl(), 0);
        var btnNext = _childInfo[(int)eChild.btn_next].gui as CguiAe;
        _menuCtrl.SetBtnInfo((int)eChild.btn_next, btnNext.GetButtonCtrl(), 1);

        _name = _fontCtrl.GetFontObject((int)eFontObj.name);
        _name.SetAnchor(eFontAnchor.ml);
        _name.SetFontSize(24.0f);
        // Sets the first layer's colour to white at 0.6 alpha.
        _ae.SetLayerColor(ConvLayerIdx(0), new Color(1.0f, 1.0f, 1.0f, 0.6f));

        var msg = _fontCtrl.GetFontObject((int)eFontObj.text);
        if (msg != null)
        {
            _message.SetFontObject(msg);
            msg.SetAlignByGeometry(false);
            msg.SetAnchor(eFontAnchor.ul);
            msg.SetFontSize(24.0f);
        }
    }

    protected override void Run()
    {
        base.Run();
    }
}
