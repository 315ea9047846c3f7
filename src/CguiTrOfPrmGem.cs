/*
 * Gem detail panel with an icon child and three text fields for name, category and value. Begin
 * styles all three fields at size 16 with the same outline. SetGemInfo fills in the icon, name and
 * category, and SetGemName updates only the name.
 */
using UnityEngine;

public class CguiTrOfPrmGem : CguiAe
{
    private enum eChild
    {
        itemIcn = 0,
        num
    }

    private enum eItemLayerIdx
    {
        icon = 0,
        num
    }

    private enum eFont
    {
        name = 0,
        category,
        value,
        num,
    }




    public CguiTrOfPrmGem() { ; }

    public void SetGemInfo(Sprite spr, string name, string category, int value, long orbID)
    {
        CguiChangeSprite icon = _childInfo[(int)eChild.itemIcn].gui as CguiChangeSprite;
        // The orb id is narrowed from long to int for the texture lookup.
        CmenuUtility.SettingTexOffsetGemBig(icon.GetLayer(0), spr, (int)orbID, 1f, 1f);

        CfontObject font = _fontCtrl.GetFontObject((int)eFont.name);
        font.SetText(name);
        font = _fontCtrl.GetFontObject((int)eFont.category);
        font.SetText(category);
    }

    public void SetGemName(string name)
    {
        CfontObject font = _fontCtrl.GetFontObject((int)eFont.name);
        font.SetText(name);
    }

    // 開始処理
    protected override void Begin()
    {
        base.Begin();

        CfontObject font = _fontCtrl.GetFontObject((int)eFont.name);
        font.SetFontSize(16);
        // Name text is centered with a one-unit outline offset.
        font.SetAnchor(eFontAnchor.mc);
        font.SetOutline(true);
        font.SetOutlineColor(new Color32(0x00, 0x0a, 0x3f, 0xff));
        font.SetOutlineOffset(new Vector2(1, 1));
        font = _fontCtrl.GetFontObject((int)eFont.category);
        font.SetFontSize(16);
        font.SetAnchor(eFontAnchor.ml);
        font.SetLineSpacing(0.5f);
        // Category text is left-anchored with half line spacing and lowered by 8 units from its
        // placed position.
        Vector3 pos = font.transform.localPosition;
        pos.y -= 8;
        font.transform.localPosition = pos;
        font.SetOutline(true);
        font.SetOutlineColor(new Color32(0x00, 0x0a, 0x3f, 0xff));
        font.SetOutlineOffset(new Vector2(1, 1));
        font = _fontCtrl.GetFontObject((int)eFont.value);
        font.SetFontSize(16);
        // Value text is right-anchored, with the same outline as the other two fields.
        font.SetAnchor(eFontAnchor.mr);
        font.SetOutline(true);
        font.SetOutlineColor(new Color32(0x00, 0x0a, 0x3f, 0xff));
        font.SetOutlineOffset(new Vector2(1, 1));

    }
}
