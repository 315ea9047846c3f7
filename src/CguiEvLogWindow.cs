/*
 * Renders one log entry. SetText writes the name, wrapped in a colour tag, with the text below it
 * into the first font object, and shows the voice child only for voiced entries. Begin registers
 * that voice child's button as button 0 of this window's menu, which CguiEvLog polls for presses.
 */
using System.Text;
using UnityEngine;

public class CguiEvLogWindow : CguiAe
{
    private enum eChild
    {
        voice,

        num,
    }

    StringBuilder _sb;

    bool _voice;

    public CguiEvLogWindow()
    {
    }

    public void SetText(string name, string text, bool voice)
    {
        if (_sb != null)
        {
            // The builder is emptied and reused on each call.
            _sb.Length = 0;
            _sb.Capacity = 0;
            _sb.Append("<color=#c0c0c0ff>");
            _sb.Append(name);
            _sb.Append("</color>");
            _sb.AppendLine();
            _sb.Append(text);
            if (_fontCtrl != null)
            {
                var fo = _fontCtrl.GetFontObject(0);
                fo.SetFontSize(24.0f);
                fo.SetLineSpacing(0.584f);
                fo.SetAnchor(eFontAnchor.ul);
                fo.SetText(_sb.ToString());
            }
        }
        _voice = voice;
        _childInfo[(int)eChild.voice].gui.Hide(!_voice);
        if (_voice)
        {
            _childInfo[(int)eChild.voice].gui.Open();
        }
    }

    public override void Open(float time)
    {
        base.Open(time);
        // Re-applies the hidden state after base.Open for entries without voice.
        if(!_voice)
        {
            _childInfo[(int)eChild.voice].gui.Hide(true);
        }
    }

    protected override void Init()
    {
        base.Init();
        _sb = new StringBuilder();
    }

    protected override void Begin()
    {
        base.Begin();

        if (_menuCtrl != null)
        {
            _menuCtrl.InitSetBtnNum(1);
            var gui = _childInfo[(int)eChild.voice].gui as CguiAe;
            _menuCtrl.SetBtnInfo(0, gui.GetButtonCtrl(), 0);
            gui.transform.localPosition = new Vector3(-20, -14);
        }
    }
}
