/*
 * Title and description label for an option gadget: SetTitleStr writes font 1 and SetContainStr
 * writes font 0, and Begin styles both fonts.
 */
using UnityEngine;

public class CguiOpDspTitle : CguiAe
{
    private enum eFont
    {
        contain = 0,
        title = 1
    };

    //*******************************
    // コンストラクタ
    //*******************************
    public CguiOpDspTitle() { }

    public void SetTitleStr(string str)
    {
        SetFontStr(1, str);
    }
    
    public void SetContainStr(string str)
    {
        SetFontStr(0, str);
    }

    private void SetFontStr(int idx, string str)
    {
        // Quietly ignores a missing font controller, an index past the font count or a null font
        // object.
        if (_fontCtrl == null) return;
        if (idx < 0 || idx >= _fontCtrl.GetFontCount()) return;

        CfontObject font = _fontCtrl.GetFontObject(idx);
        if (font != null)
            font.SetText(str);
    }

    /// <summary>
    /// The title gets size 36 with an outline and a shadow, and the description gets size 24; both
    /// are anchored left-middle and share one text colour.
    /// </summary>
    private void FontSetting()
    {
        //タイトル文字
        CfontObject font = _fontCtrl.GetFontObject((int)eFont.title);
        font.SetAnchor(eFontAnchor.ml);
        font.SetFontSize(36);
        font.SetColor(new Color(0.9176f, 0.9764f, 0.98f, 1));
        font.SetOutline(true);
        font.SetOutlineColor(new Color(0.1215f, 0.3921f, 1, 1));
        font.SetShadow(true);
        font.SetShadowColor(new Color(0.2666f, 0.6627f, 1, 1));

        //説明文字
        font = _fontCtrl.GetFontObject((int)eFont.contain);
        font.SetAnchor(eFontAnchor.ml);
        font.SetFontSize(24);
        font.SetColor(new Color(0.9176f, 0.9764f, 0.98f, 1));
    }

    protected override void Begin()
    {
        base.Begin();
        this.FontSetting();
    }
}
