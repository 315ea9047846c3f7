/*
 * Shows a skill label and a skill name. Begin styles both text items and fills the label from
 * master text 9. SetSkillInfo writes the name and skips it if that font object is missing.
 */
using UnityEngine;

// 船のスキル
public class CguiDsPrmSkillStatus : CguiAe
{
    enum eFont
    {
        skillChar,
        name,
        num,
    }

    public void SetSkillInfo(string name)
    {
        SetFontText((int)eFont.name, name);
    }

    /// <summary>
    /// フォント
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="text"></param>
    void SetFontText(int idx, string text)
    {
        CfontObject font = _fontCtrl.GetFontObject(idx);
        if (font != null)
        {
            font.SetText(text);
        }
    }

    /// <summary>
    /// フォントの設定
    /// </summary>
    void FontSetting()
    {
        // No null check here, so both font objects must exist when Begin runs.
        CfontObject font = _fontCtrl.GetFontObject((int)eFont.skillChar);
        font.SetFontSize(16.0f);
        font.SetAnchor(eFontAnchor.ml);
        font.SetColor(Color.black);
        font.SetText(Cserver.GetMasterTextText(9));

        font = _fontCtrl.GetFontObject((int)eFont.name);
        font.SetFontSize(14.0f);
        font.SetAnchor(eFontAnchor.ml);
        font.SetColor(Color.white);
    }

    // 初期化
    protected override void Begin()
    {
        base.Begin();

        FontSetting();
    }
}
