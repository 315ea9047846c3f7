/*
 * Fills one character panel with a name image chosen by index, a character sprite, and a profile
 * split over six text slots, and lets the carousel fade that text. Begin gives the six slots size
 * 24, a middle-left anchor and their color. SetTextAlpha rewrites only alpha, so that color is
 * kept.
 */
using System;

using UnityEngine;

/// <summary>
/// テキスト付きキャラ
/// </summary>
public class CguiFisChara : CguiAe
{
    #region　列挙子
    /// <summary>
    /// テキスト付きキャラの子
    /// </summary>
    private enum eChild
    {
        name =0,
        profile,
        chara,
        
        num,
    }
    #endregion 列挙子

    #region　public関数

    #region public setter

    /// <summary>
    /// 名前差し替え
    /// </summary>
    /// <param name="idx"></param>
    public void SetName(int idx)
    {
        CguiChangeSprite com = _childInfo[(int)eChild.name].gui as CguiChangeSprite;
        com.SetSprite(idx);
    }

    /// <summary>
    /// プロフィール差し替え
    /// </summary>
    /// <param name="text"></param>
    public void SetProfile(string text)
    {
        int i;
        int num = 6;
        CguiChangeSprite com = _childInfo[(int)eChild.profile].gui as CguiChangeSprite;
        string[] strList = null;

        // Text is split at newlines with empty lines dropped. For null or empty text strList stays
        // null, and the slots keep whatever they showed before.
        if (!string.IsNullOrEmpty(text))
        {
            Cstring.SplitCodeNewLine(out strList, text, StringSplitOptions.RemoveEmptyEntries);
        }

        if (strList != null)
        {
            // Only the first six lines are shown. Text of A, a blank line, then B puts A in slot 0
            // and B in slot 1, and clears slots 2 to 5.
            for (i = 0; i < num; i++)
            {
                if (i < strList.Length)
                {
                    com.SetFont(i, strList[i], 24f, eFontAnchor.ml);
                }
                else
                {
                    com.SetFont(i, string.Empty ,24f, eFontAnchor.ml);
                }
            }
        }
    }

    /// <summary>
    /// キャラ差し替え
    /// </summary>
    /// <param name="chara"></param>
    public void SetChara(Sprite chara)
    {
        CguiChangeSprite com = _childInfo[(int)eChild.chara].gui as CguiChangeSprite;
        com.SetSprite(0, chara);
    }
    #endregion

    /// <summary>
    /// GUIを開く
    /// </summary>
    public override void Open(float time = 0.0f)
    {
        base.Open(time);
        
    }

    protected override void Init()
    {
        base.Init();
    }

    protected override void Begin()
    {
        base.Begin();

        int i;
        int num = 6;
        CguiChangeSprite com = _childInfo[(int)eChild.profile].gui as CguiChangeSprite;
        for (i = 0; i < num; i++)
        {
            CfontObject font  = com.GetFontObject(i);
            font.SetFontSize(24f);
            font.SetAnchor(eFontAnchor.ml);
            font.SetColor(new Color(102f / 255f, 102f / 255f, 136f / 255f, 1f));
        }
    }

    /// <summary>
    /// プロフィール文章のフェードの値を変更
    /// </summary>
    /// <param name="alpha"></param>
    public void SetTextAlpha(float alpha)
    {
        int i;
        int num = 6;
        CguiChangeSprite com = _childInfo[(int)eChild.profile].gui as CguiChangeSprite;
        for (i = 0; i < num; i++)
        {
            CfontObject font;

            font = com.GetFontObject(i);
            // Reading the current color first keeps the RGB that Begin set.
            Color color = font.GetColor();
            color.a = alpha;
            font.SetColor(color);
        }
    }
        #endregion
    }
