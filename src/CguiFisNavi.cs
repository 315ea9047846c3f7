/*
 * Shows a conversation-style box with a name font followed by text fonts, driven by a single
 * button. GetPushBtn returns 0 when ChangeButtonState(fix) reports true, and -1 otherwise. Title,
 * button setup, sound, button count and the wait, select and fix hooks are overridden with empty
 * bodies, so those calls do nothing here.
 */
using System;

using UnityEngine;

/// <summary>
/// はじめてのナビ
/// </summary>
public class CguiFisNavi : CguiCoDlgConv
{
    #region 列挙子
    /// <summary>
    /// テキスト付きキャラの子
    /// </summary>
    private enum eChild
    {
        name = 0,
        text1,
        text2,
        text3,

        num,
    }
    /// <summary>
    /// テキスト付きキャラのフォント
    /// </summary>
    private enum eFont
    {
        name = 0,
        text1,
        text2,
        text3,

        num,
    }
    #endregion 列挙子

    

    public override int GetPushBtn()
    {
        int push = -1;

        if (_buttonCtrl.ChangeButtonState(eButtonState.fix))
        {
            push = 0;
        }

        return push;
    }

    #region public setter

    public override void SetButtonNum(int num)
    {
    }

    /// <summary>
    /// 名前差し替え
    /// </summary>
    /// <param name="name"></param>
    public void SetName(string name)
    {
        // When no font object comes back for the name slot, the name is simply not set.
        CfontObject font = _fontCtrl.GetFontObject((int)eFont.name);

        //フォントの有無チェック
        if (font != null)
        {
            //名前の設定
            font.SetText(name);
        }
    }

    /// <summary>
    /// テキストを設定(改行が含まれていれば分けて設定)
    /// </summary>
    /// <param name="text"></param>
    public override void SetText(string text)
    {
        int i;
        int val = 0;
        CfontObject font;
        string[] strList = null;
        
        if (!string.IsNullOrEmpty(text))
        {
            Cstring.SplitCodeNewLine(out strList, text, StringSplitOptions.RemoveEmptyEntries);
        }

        // Lines go in order to every font except the name slot, and leftover slots are cleared.
        // With four fonts and lines a and b, the result is: name empty, text1 a, text2 b, text3
        // empty. Lines past the last slot are dropped.
        for (i = 0; i < _fontCtrl.GetFontCount(); i++)
        {
            font = _fontCtrl.GetFontObject(i);
            if (i != (int)eFont.name)
            {
                if ((strList != null) && (val < strList.Length))
                {
                    //テキストの設定
                    font.SetText(strList[val]);
                    val++;
                }
                else {
                    font.SetText(string.Empty);
                }
            }
            else {
                // The name slot is cleared as well, so SetName has to be called after SetText for
                // a name to remain.
                font.SetText(string.Empty);
            }
        }
    }

    public override void SetTitle(string str)
    {
    }

    public override void SetTitle(eTitle title)
    {
    }
    public override void ButtonSetting(int idx, CguiGaBtnDlg.eTexture color, CguiGaBtnDlg.eTexture moji, bool enabled = true)
    {
    }

    public override void ButtonSetting(int idx, CguiGaBtnDlg.eTexture color, string text, bool enabled = true)
    {
    }
    public override void SetSE(int idx, int seNo)
    {
    }
    #endregion

    /// <summary>
    /// GUIを開く
    /// </summary>
    public override void Open(float time = 0.0f)
    {
        base.Open(time);
        _buttonCtrl.Clear();
        
    }

    protected override void Init()
    {        
        base.Init();
    }

    protected override void Begin()
    {
        base.Begin();

        // Every font, the name included, gets size 26, white and a middle-left anchor. The loop
        // count comes from the font controller, not from eFont.
        for (int i = 0; i < _fontCtrl.GetFontCount(); i++)
        {
            CfontObject font = _fontCtrl.GetFontObject(i);
            font.SetFontSize(26f);
            font.SetColor(Color.white);
            font.SetAnchor(eFontAnchor.ml);
        }

        _buttonCtrl.SetRectScreenAll(true);
    }

    /// <summary>
    /// 演出履歴回答待ち
    /// </summary>
    public override void Wait()
    {

    }

    /// <summary>
    /// 選択肢回答待ち
    /// </summary>
    public override void Select()
    {
    }

    /// <summary>
    /// 入力されたら
    /// </summary>
    public override void Fix()
    {
    }
   }
