/*
 * Shows a scrolling message log that reuses a fixed set of log windows. AppendText gives each
 * entry a pixel height from its line count, and UpdateSetInfo, which Open also runs, turns the
 * summed heights into the scroll range. UpdateScroll finds the first entry under the offset and
 * stacks the windows downward from it by entry height. UpdateMenuIdx fills each window with its
 * entry's name, text and voice flag, and GetPushVoiceBtn maps a pressed window back to an entry
 * index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CguiEvLog : CguiScrollBase
{
    public enum eBtn
    {
        back,
        
        hide,
        
        setting,
        
        num,
    }

    private enum eChild
    {
        scrollBar,

        partition,

        beginCmnBtn,
        back = beginCmnBtn,
        hide,
        setting,
        endCmnBtn = beginCmnBtn,
        cmnBtnNum = endCmnBtn - beginCmnBtn,

        beginLog,
        log = beginLog,
        duplicateLog = log + logNum - 1,
        endLog = log + logNum,
        logNum = 15,
        num = endLog,
    }

    private struct sLogInfo
    {
        public string name;

        public string text;

        public bool voice;

        public int height;
    }

    List<sLogInfo> _logList;

    private const int cFontSize = 24;

    private const float cDispHeight = 945.0f;

    private const int cLogMaxNum = 14;

    private int _logSumHeight;

    public CguiEvLog()
    {
    }

    public void AppendText(string name, string text, int lineNum, bool voice = false)
    {
        var t = new sLogInfo();
        t.name = name;
        t.text = text;
        t.voice = voice;
        // A lineNum of -1 means the lines are counted: the text is split on new lines via
        // Cstring.SplitCodeNewLine, with empty pieces dropped.
        if(lineNum == -1)
        {
            string[] sp;
            Cstring.SplitCodeNewLine(out sp, text, StringSplitOptions.RemoveEmptyEntries);
            lineNum = sp.Length;
        }
        // Reserves the text lines plus two and a half more font-size rows, so 2 lines give (1 + 2
        // + 1 + 0.5) * 24 = 108 pixels.
        t.height = (int)((1 + lineNum + 1 + 0.5f) * cFontSize);
        _logList.Add(t);
    }

    public void ClearText()
    {
        _logList.Clear();
        m_scrollMax = 0;
    }

    public int GetPushVoiceBtn()
    {
        int index = -1;
        for (int i = (int)eChild.beginLog; i < (int)eChild.endLog; i++)
        {
            CmenuCtrl m = _childInfo[i].gui.GetMenuCtrl();
            if (m == null) continue;
            if(m.GetPushBtn() != -1)
            {
                // Turns the pressed window's slot into an entry index by adding the first visible
                // entry; if several windows report a press the last one wins, and -1 means none
                // did.
                index = GetOfsBtnIdx(m_offset) + (i - (int)eChild.beginLog);
            }
        }

        return index;
    }

    /// <summary>
    /// Returns the summed heights of the entries before index, which is the top of that entry; any
    /// out-of-range index, including -1, gives 0.
    /// </summary>
    private int GetToThisHeight(int index)
    {
        int i;
        var height = 0;
        if (index < 0 || index >= _logList.Count)
        {
            return 0;
        }
        for (i = 0; i < index; i++)
        {
            height += _logList[i].height;
        }
        return height;
    }

    protected override void UpdateScroll(float offset, bool forcin = false)
    {
        bool check = false;

        int i;
        int nowBtnIndex = 0;
        int btnIndex = 0;
        int arrangeHeight = 0;
        var firstPos = Vector3.zero;
        nowBtnIndex = GetOfsBtnIdx(offset);

        // This is how far the offset lies below the top of the first visible entry: offset 150
        // with a first entry 108 tall gives 150 - 108 = 42, and the whole stack is shifted by that
        // amount.
        arrangeHeight = (int)(offset) - GetToThisHeight(nowBtnIndex);
        if (m_objScrType == eScrollType.horizontal)
        {
            firstPos.x -= arrangeHeight;
        }
        else
        {
            firstPos.y += arrangeHeight;
        }

        arrangeHeight = 0;
        for (i = (int)eChild.beginLog; i < (int)eChild.endLog; i++)
        {
            var calcPos = firstPos;
            // Text is refreshed only when the first visible entry has changed since the last
            // layout or the caller forces it.
            if (m_leftEndIdx != nowBtnIndex || forcin)
            {
                check = true;
            }
            btnIndex = nowBtnIndex + i - (int)eChild.beginLog;
            if (btnIndex < 0 || btnIndex >= _logList.Count)
            {
                if(!m_scrRepeat)
                {
                    _childInfo[i].gui.Hide(true);
                    continue;
                }
            }
            {
                calcPos.y -= arrangeHeight;
                arrangeHeight += _logList[btnIndex].height;
                _childInfo[i].gui.Hide(false);
                _childInfo[i].gui.Open();
                _childInfo[i].gui.SetPosition(calcPos);
                _childInfo[i].gui.UpdateTransform();
            }
        }
        m_leftEndIdx = nowBtnIndex;
        if (check)
        {
            UpdateMenuIdx();
        }

        if(m_scrBar != null)
        {
            if (m_scrollMax > 0)
            {
                m_scrBar.SetScrollRate(offset / m_scrollMax);
                m_scrBar.SetEnabled(true);
            }
            else
            {
                m_scrBar.SetEnabled(false);
            }
        }
    }

    protected override void UpdateMenuIdx()
    {
        int i;
        int nowBtnIndex = 0;
        int btnIndex = 0;

        nowBtnIndex = GetOfsBtnIdx(Offset);

        for(i = (int)eChild.beginLog; i < (int)eChild.endLog; i++)
        {
            btnIndex = nowBtnIndex + i - (int)eChild.beginLog;
            if(btnIndex < 0 || btnIndex >= _logList.Count)
            {
                continue;
            }
            {
                var buttonScript = _childInfo[i].gui as CguiEvLogWindow;
                buttonScript.SetText(_logList[btnIndex].name, _logList[btnIndex].text, _logList[btnIndex].voice);
            }
        }
    }

    /// <summary>
    /// Returns the first entry whose bottom lies below offset: heights 108 and 84 with offset 150
    /// give entry 1, since 108 + 84 = 192 &gt; 150. An empty log, or an offset past the last entry,
    /// gives -1.
    /// </summary>
    protected override int GetOfsBtnIdx(float offset)
    {
        int i;
        int nowOfs = -1;
        var height = 0.0f;
        for(i = 0; i < _logList.Count; i++ )
        {
            if(_logList[i].height + height > offset)
            {
                nowOfs = i;
                break;
            }
            height += _logList[i].height;
        }
        return nowOfs;
    }

    public override void SetScrollOfs(float offset)
    {
        // With repeat on, the offset wraps by the range plus one screen height (945); otherwise it
        // is clamped to 0..m_scrollMax.
        if (m_scrRepeat)
        {
            if (offset > m_scrollMax + cDispHeight)
            {
                offset -= (m_scrollMax + cDispHeight);
            }
            else if (offset < -(cDispHeight))
            {
                offset += (m_scrollMax + cDispHeight);
            }
        }
        else
        {
            if (offset >= m_scrollMax)
            {
                offset = m_scrollMax;
                if (offset < 0.0f) offset = 0.0f;
            }
            else if (offset < 0.0f)
            {
                offset = 0.0f;
            }
        }
        m_offset = offset;
        UpdateScroll(m_offset);
    }


    public override void UpdateSetInfo()
    {
        // The range is the total entry height minus one screen, so entries totalling 1200 give
        // 255; it is floored at 0 when everything fits.
        m_scrollMax = (int)-cDispHeight;
        _logSumHeight = 0;
        for(int i = 0; i < _logList.Count; i++)
        {
            m_scrollMax += _logList[i].height;
            _logSumHeight += _logList[i].height;
        }
        if (m_scrollMax < 0) m_scrollMax = 0;
        UpdateScrollInfo();
        UpdateScroll(Offset, true);
    }

    protected override void UpdateScrollInfo()
    {
        if (m_scrBar != null)
        {
            if (m_scrollMax <= 0)
            {
                m_scrBar.SetBrockSizeRate(1.0f);
            }
            else
            {
                // The handle size is the visible share of the content, for example 945 / 1200;
                // after UpdateSetInfo, reaching this branch means the content is taller than 945,
                // so the divisor is positive.
                m_scrBar.SetBrockSizeRate(cDispHeight / _logSumHeight);
            }
        }
    }

    public override void Open(float time)
    {
        base.Open(time);

        // Opens scrolled to the bottom, where the newest entries are; UpdateSetInfo recomputes the
        // range before the offset is taken from it.
        UpdateSetInfo();
        Offset = m_scrollMax;
        // The second pass lays the windows out again at the new bottom offset, with the text
        // refresh forced.
        UpdateSetInfo();
    }

    protected override void Init()
    {
        _logList = new List<sLogInfo>();
        m_objScrType = CguiScrollBase.eScrollType.vertical;

        // 表示数から呼び出し数に再計算
        var hit = new List<CguiObject.sChild>();
        for (var i = 0; i < _childInfo.Length; i++)
        {
            hit.Add(_childInfo[i]);
        }
        // Adds the log child's entry cLogMaxNum (14) more times before base.Init, so the base
        // setup already sees the enlarged child array.
        for(var i = 0; i < cLogMaxNum; i++)
        {
            hit.Add(_childInfo[(int)eChild.log]);
        }
        SetChildInfoArray(hit.ToArray());

        base.Init();
    }

    protected override void Begin()
    {
        base.Begin();

        SetScrollBar(_childInfo[(int)eChild.scrollBar].gui);
    }
}
