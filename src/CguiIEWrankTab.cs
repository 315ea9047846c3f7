/*
 * Ranking-board tab whose child 0 is a CguiChangeSprite. SetBtnTex switches that child's button
 * layer between the on and off sprites, and SetText writes the tab label at a size chosen by its
 * length.
 */
using UnityEngine;

//----=================----
//
//	Web用ランキングボードタブ
//
//----=================----
public class CguiIEWrankTab : CguiAe
{
    enum eLayer
    {
        btn
    }
    enum eFont
    {
        ranking
    }
    enum eTexture
    {
        btn_on,
        btn_off
    }
    enum eChild
    {
        tab
    }
    public override void Open(float time = 0.0f)
    {
        base.Open(time);
    }

    public void SetBtnTex(bool flg)
    {
        CguiChangeSprite obj = _childInfo[(int)eChild.tab].gui as CguiChangeSprite;

        if (flg)
        {
            obj.SetSprite((int)eLayer.btn, (int)eTexture.btn_on);
        }
        else
        {
            obj.SetSprite((int)eLayer.btn, (int)eTexture.btn_off);
        }
    }

    protected override void Begin()
    {
        base.Begin();
    }

    //ランキングテキストの変更
    public void SetText(string text)
    {
        CguiChangeSprite obj = _childInfo[(int)eChild.tab].gui as CguiChangeSprite;

        // Longer labels get smaller text: up to 6 characters use 18, 7 or 8 use 16, and 9 or more
        // use 14, so a 7-character label gets 16. text must not be null, because its Length is
        // read.
        float fontSize = 18f;
        if (text.Length > 8)
            fontSize = 14f;
        else if (text.Length > 6)
            fontSize = 16f;

        obj.SetFont((int)eFont.ranking, text, fontSize, eFontAnchor.mc);
    }
}
