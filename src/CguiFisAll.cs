/*
 * Runs a looping, horizontally scrolling carousel of characters. Callers fill it with AddChara and
 * size it with SetInitItemNum, and Open centers item 0 and fills the three character panels. Init
 * rebuilds the child array so one character layout serves as three scroll slots. UpdateChara,
 * reached from UpdateMenuIdx, writes the previous, current and next characters into those slots.
 * Each frame Run enables the decide button only while the middle panel sits near center.
 * GetPushBtn reports arrow and decide presses in eBtn order.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// はじめて<すべて>
/// </summary>
public class CguiFisAll : CguiScrollBase
{
    #region 列挙子
    /// <summary>
    /// はじめてすべての子
    /// </summary>
    private enum eChild
    {
        //はじめてすべてstart

        choice = 0, //背景

        //はじめてすべてstart
        btnStart = 1,
        /// <summary>
        /// btnStart shares 1 with arrow_r, and btnEnd shares 4 with chara0. So children 1 to 3 are
        /// the three buttons and 4 to 6 the scroll panels, and btnNum works out to 3.
        /// </summary>
        arrow_r = 1, //右ボタン
        arrow_l, //左ボタン
        btn, //決定ボタン
        btnEnd = 4,
        //はじめてすべてend

        chara0 = 4, //キャラ１
        chara1, //キャラ２
        chara2, //キャラ３

        num,
        //はじめてすべてend
        btnNum = eChild.btn - eChild.btnStart + 1,
    }
    /// <summary>
    /// はじめてすべてのオリジナルの子
    /// </summary>
    private enum eOriginChild
    {
        

        /// <summary>
        /// Child order as the layout supplies it; Init turns these six entries into the seven-entry
        /// eChild order.
        /// </summary>
        choice = 0, //背景

        arrow_r, //右ボタン
        arrow_l, //左ボタン
        navi,
        btn, //決定ボタン
        chara, //キャラ３

        num,
    }

    /// <summary>
    /// ボタンの種類
    /// </summary>
    public enum eBtn
    {
        arrow_r = 0,
        arrow_l,
        btn, //決定ボタン

        num
    }
    #endregion 列挙子
    #region const

    private const int cITEM_MAX = 3; //!< 個数

    #endregion const

    /// <summary>
    /// Characters in carousel order, read by wrapped index. Its count has to match the object count
    /// given to the base, which Reject keeps in step.
    /// </summary>
    private List<CfirstCharaData> _charaList;

    #region　public関数

    public bool CheckPos()
    {
        // chara1 is the middle panel, so an x within 80 units of zero means a character has
        // settled at center: x = -50 gives true, x = 120 gives false.
        float x = _childInfo[(int)eChild.chara1].gui.GetPosition().x;
        bool ret = false;
        if (Mathf.Abs(x) < 80)
        {
            ret = true;
        }
        return ret;
    }

    protected override void Run()
    {
        base.Run();
        _childInfo[(int)eChild.btn].gui.GetButtonCtrl().SetBtnEnable(this.CheckPos());
    }
    
    /// <summary>
    /// GUIを開く
    /// </summary>
    public override void Open(float time = 0.0f)
    {
        base.Open(time);


        this.Offset = this.GetHeightToIndexInfo(0);
        this.UpdateSetInfo();
        this.UpdateChara();
    }
    #endregion

    #region public setter

    /// <summary>
    /// 決定面像の変更
    /// </summary>
    /// <param name="no"></param>
    public void SetChoiceNo(int no)
    {
        CguiChangeSprite com = _childInfo[(int)eChild.choice].gui as CguiChangeSprite;
        com.SetSprite(0, no);
    }
    #endregion

    protected override void Init()
    {
        //childinfo詰め込み直し（layout-componentが違うため）
        int i = 0;
        List<sChild> info = new List<sChild>();
        //はじめてすべてstart

        for ( i = 0; i < _childInfo.Length; i++)
        {
            // Index 3 is eChild.btn, but in the eOriginChild order it is navi, so this skip drops
            // navi and moves btn and chara down to 3 and 4.
            if (i == (int)eChild.btn)continue; 
                info.Add(_childInfo[i]);
        }

        // btnNum - 1 is 2, so original entry 5, the single chara layout, is appended twice,
        // leaving seven entries where chara0, chara1 and chara2 hold the same child entry.
        for ( i = 0; i < (int)eChild.btnNum - 1 ; i++)
        {
            info.Insert((int)eChild.chara1, _childInfo[(int)eChild.chara1]);
        }
        //はじめてすべてend
        SetChildInfoArray(info.ToArray());

        base.Init();

        m_dispObjRow = 1;
        m_dispObjColumn = 1;
        m_objSize = new Vector2(580, 580);

        m_startSetBtn = 1;
        m_startScrChildIdx = (int)eChild.chara0;
        m_endScrChildIdx = (int)eChild.chara2;
        m_duplicateChild = true;
        m_scrRepeat = true;
        m_justScroll = true;
        m_scrPlayTime = 0.25f;
        m_justPlayTime = 0.25f;
        m_onePowerOfs = 50;
        _charaList = new List<CfirstCharaData>();
    }

    protected override void Begin()
    {
        base.Begin();

        // Menu entries 0 to 2 map to children 1 to 3 (btnStart + i), so the menu index equals the
        // eBtn value.
        _menuCtrl.InitSetBtnNum((int)eBtn.num);

        int start = (int)eChild.btnStart;

        for (int i = 0; i < (int)eBtn.num; i++)
        {
            _menuCtrl.SetBtnInfo(i, _childInfo[start + i].gui.GetButtonCtrl(), i);
        }
        //決定色変更
        CguiGaBtnDlg btn = _childInfo[(int)eChild.btn].gui as CguiGaBtnDlg;
        btn.SetTextureMoji(CguiGaBtnDlg.eTexture.decision);

        CguiCoIcnArrow arrow = _childInfo[(int)eChild.arrow_l].gui as CguiCoIcnArrow;
        arrow.SetBtnUse(true);
        arrow = _childInfo[(int)eChild.arrow_r].gui as CguiCoIcnArrow;
        arrow.SetBtnUse(true);
    }
    protected override void UpdateMenuIdx()
    {
        UpdateChara();
    }
    /// <summary>
    /// プッシュされたボタンを取得
    /// </summary>
    /// <returns></returns>
    public int GetPushBtn()
    {
        int push = -1;

        if (push == -1)
        {
            push = _menuCtrl.GetPushBtn();
        }
        return push;
    }

    /// <summary>
    /// 表示されているアイテムの添字を取得
    /// </summary>
    /// <returns></returns>
    public int GetScrIdx()
    {
        // The base offset index plus m_startSetBtn is wrapped once into 0..ObjNum-1: with ObjNum
        // 5, a raw 5 becomes 0 and a raw -1 becomes 4. A single add or subtract expects the raw
        // value to lie within one ObjNum of that range.
        int btn = this.GetOfsBtnIdx(Offset) + m_startSetBtn;
        if (btn < 0)
        {
            btn += this.ObjNum;
        }

        if (btn > this.ObjNum - 1)
        {
            btn -= this.ObjNum;
        }

        return btn;
    }

    /// <summary>
    /// アイテム数を初期化
    /// </summary>
    /// <param name="num"></param>
    public void SetInitItemNum(int num)
    {
        InitSetObjectNum(num);
    }

    /// <summary>
    /// 対象の添字を中央に表示
    /// </summary>
    /// <param name="idx"></param>
    public void SetScrOfs(int idx)
    {
        Offset = this.GetHeightToIndexInfo(idx);

        this.UpdateSetInfo();
    }

    /// <summary>
    /// Only the list grows here; the base object count is set separately through SetInitItemNum.
    /// </summary>
    public void AddChara(long unique, Sprite chara, string text, int nameIdx)
    {
        CfirstCharaData data = new CfirstCharaData();
        data.uniqueID = unique;
        data.chara = chara;
        data.profile = text;
        data.name = nameIdx;
        _charaList.Add(data);
    }
    public long GetUniqueID(int idx)
    {
        return _charaList[idx].uniqueID;
    }
    public void Reject(int idx)
    {
        _charaList.RemoveAt(idx);
        Offset = GetHeightToIndexInfo(0);
        InitSetObjectNum(_charaList.Count);

        UpdateSetInfo();
    }
    public void MoveScroll(bool left, bool flic = false)
    {
        // Arrow presses are ignored while a scroll animation runs, but a flick starts a new one
        // regardless; both paths play the same sound.
        if (!flic)
        {

            if (!this.IsScroll())
            {
                if (left)
                {
                    this.SetScrollAnim(GetHeightToIndexInfo(this.GetScrIdx() - 1), m_scrPlayTime);
                }
                else
                {
                    this.SetScrollAnim(GetHeightToIndexInfo(this.GetScrIdx() + 1), m_scrPlayTime);
                }
                CsoundManagerCri.Instance.Play(eCategory.SE_V_VoiceManage, false);
            }
        }
        else {

            if (left)
            {
                this.SetScrollAnim(GetHeightToIndexInfo(this.GetScrIdx() - 1), m_scrPlayTime);
            }
            else
            {
                this.SetScrollAnim(GetHeightToIndexInfo(this.GetScrIdx() + 1), m_scrPlayTime);
            }
            CsoundManagerCri.Instance.Play(eCategory.SE_V_VoiceManage, false);
        }
    }
    /// <summary>
    /// キャラ入力
    /// </summary>
    private void UpdateChara()
    {
        // Panel i shows item scrIdx - 1 + i. With 4 characters and scrIdx 0, chara0, chara1 and
        // chara2 get items 3, 0 and 1.
        for (int i = 0; i < 3; i++)
        {
            int idx = i + this.GetScrIdx() - 1;
            if (idx < 0)
            {
                // On an empty list this gives -1, and the range check below then skips the panel.
                idx = _charaList.Count - 1;
            }
            if (idx >= _charaList.Count)
            {
                idx = 0;
            }
            if (idx >= 0 && idx < _charaList.Count)
            {
                CguiFisChara chara = _childInfo[i + (int)eChild.chara0].gui as CguiFisChara;
                chara.SetChara(_charaList[idx].chara);
                chara.SetName(_charaList[idx].name);
                chara.SetProfile(_charaList[idx].profile);
            }
        }
    }

    /// <summary>
    /// 文字・プロフィール文章のフェード
    /// </summary>
    /// <param name="childIdx"></param>
    /// <param name="ofsVec"></param>
    protected override void UpdateChildColor(int childIdx, Vector3 ofsVec)
    {
        // idx is 0 to 2 for chara0 to chara2. With one row and one column, dispMax is 1 and btnMax
        // is 2, so only chara0 takes the first branch, only chara2 the second, and the middle
        // panel keeps its alpha.
        int idx = childIdx - m_startScrChildIdx;
        int objMax = m_dispObjColumn * m_dispObjRow;
        int dispMax = m_dispObjColumn;
        int btnMax = objMax + m_startSetBtn;
        float alpha = 1f;
        float space = 0;

        if (idx < dispMax)
        {
            // With a 580 cell this is alpha = (1160 - |x|) / 290, floored at zero. |x| = 1015
            // gives 0.5, 1160 or more gives 0, and below 870 the value exceeds 1.
            space = m_objSize.x * 2.5f;
            space -= Mathf.Abs(ofsVec.x);
            space -= m_objSize.x / 2;
            if (space < 0)
            {
                space = 0;
            }
            alpha = space / (m_objSize.x / 2);

            _childInfo[idx + m_startScrChildIdx].gui.SetMasterColor(new Color(1, 1, 1, alpha));

            CguiFisChara o = _childInfo[idx + m_startScrChildIdx].gui as CguiFisChara;

            o.SetTextAlpha(alpha);
        }
        else if (btnMax <= idx)
        {
            // Here alpha = (|x| - 1160) / 290, floored at zero: 0 up to 1160, 0.5 at 1305, 1 at
            // 1450.
            space = m_objSize.x * 1.5f;
            space = Mathf.Abs(ofsVec.x) - space;
            space -= m_objSize.x / 2;
            if (space < 0)
            {
                space = 0;
            }

            alpha = space / (m_objSize.x / 2);

            _childInfo[idx + m_startScrChildIdx].gui.SetMasterColor(new Color(1, 1, 1, alpha));

            CguiFisChara o = _childInfo[idx + m_startScrChildIdx].gui as CguiFisChara;
            o.SetTextAlpha(alpha);
        }
    }
}
