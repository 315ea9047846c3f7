/*
 * Wraps the CguiEvMsg child, forwarding its font objects and next-marker calls, and turns its menu
 * presses into eBtn values.
 */
using UnityEngine;

public class CguiEvMnMsg : CguiAe
{
    /// <summary>
    /// skip and auto alias log (0) and next (1), so the same press values serve under both names.
    /// </summary>
    public enum eBtn {
        non = -1,
        log,
        next,

        skip = log,
        auto = next,
    };

    private enum eChild {
        msg,

        btn_auto,
        btn_skip,
    };

    public CguiEvMnMsg()
    {
    }

    public CfontMessage GetFontMessage()
    {
        var msg = _childInfo[(int)eChild.msg].gui as CguiEvMsg;
        return msg.GetFontMessage();
    }

    public CfontObject GetFontObject()
    {
        var msg = _childInfo[(int)eChild.msg].gui as CguiEvMsg;
        return msg.GetFontObject();
    }

    /// <summary>
    /// ダウンチェック
    /// </summary>
    public eBtn IsDown()
    {
        var msg = _childInfo[(int)eChild.msg].gui as CguiEvMsg;
        var menu = msg.GetMenuCtrl();
        int btn = menu.GetPushBtn();
        // A press on next counts only while the next marker's animation is playing; otherwise it
        // is reported as non (-1).
        if (btn == (int)eBtn.next && !msg.IsPlaying())
        {
            btn = -1;
        }
        return (eBtn)btn;
    }

    public void OpenNext()
    {
        var msg = _childInfo[(int)eChild.msg].gui as CguiEvMsg;
        msg.OpenNext();
    }

    public void CloseNext()
    {
        var msg = _childInfo[(int)eChild.msg].gui as CguiEvMsg;
        msg.CloseNext();
    }

    /// <summary>
    /// オートチェック
    /// </summary>
    public bool IsAuto()
    {
        return false;
    }
}
