/*
 * Scrolling list of purchase entries. Every entry's data lives in _purInfo, while only cPurNum
 * reusable CguiPcPurInfo rows exist, and they are rebound to entries as the scroll offset changes.
 * Setters write into _purInfo and raise _update when something visible changes; Run then calls
 * UpdateMenuIdx, which rebinds each row through UpdateInfo. Run also disables row buttons while
 * scrolling and, once per cChangeTime, flips _limit so limited rows alternate badges. Multipliers
 * chosen with the add and sub buttons are kept per item ID in _multiplDic until Close, so
 * UpdatePur can restore them.
 */
using CyneLix;
using System.Collections.Generic;
using UnityEngine;

public class CguiPcPurchasePt : CguiScrollBase
{
    // 定数
    private enum eChild
    {
        /// <summary>
        /// Child order after ChildSetting rebuilds _childInfo. pur is the first of cPurNum row
        /// slots, so row ii sits at pur + ii.
        /// </summary>
        scrbar,
        upper,
        lower,
        text,
        pur,
    }

    /// <summary>
    /// Child order as authored in the asset. Only ChildSetting reads it, before reordering.
    /// </summary>
    private enum eOriginChild
    {
        text,
        scrbar,
        upper,
        lower,
        pur,
    }

    private enum eLayer
    {
        /// <summary>
        /// Passed through ConvLayerIdx. SetupWindowScale moves info and stretches the other three.
        /// </summary>
        l,
        r,
        c,
        info,
    }

    /// <summary>
    /// One entry's data, independent of which row displays it. _purInfo holds one per entry.
    /// </summary>
    private struct sPur
    {
        public string name;     //!<名前
        public int val;         //!<値
        public bool bonus;      //!<ボーナス
        public int pay;         //!<消費ジェム
        public bool stamp;      //!<購入済み
        public int num;         //!<数量
        public bool enable;     //!<購入可能

        public Sprite sp;        //!<アイコン
        public bool yen;        //!<通貨(虹玉・円)
        public int nokori;      //!<残り
        public bool limit;      //!<限定
        public string explain;  //!<説明文

        public bool btn;        //!<加算ボタン
        public int multipl;     //!<乗数
        public int max;

        public int itemID;

        public float playBackPos;
    }

    /// <summary>
    /// UpdateMenuIdx and Run walk cDispNum + 3 rows, which equals cPurNum, so every row object is
    /// refreshed.
    /// </summary>
    protected const int cPurNum = 9;     //!<購入数
    protected const int cDispNum = cPurNum - 3;   //!<表示数

    /// <summary>
    /// Item ID mapped to the last multiplier chosen for it. Cleared in Close.
    /// </summary>
    private Dictionary<int, int> _multiplDic;       //<!乗数一時記憶用

    private sPur[] _purInfo;

    /// <summary>
    /// One flag per row object: true when the row's alpha is at least 0.8, which lets it accept
    /// presses. Set in UpdateChildColor.
    /// </summary>
    private bool[] _btnAlpha;                       // ボタンアルファ
   
    private bool _enabled;                          //!<有効・無効

    protected bool _update;                         //!<各オブジェクト親の更新

    private bool _purchase;                         //!<購入か、使用かの判別

    /// <summary>
    /// Accumulates Ctime.GetUpdate each Run and resets when the badges flip.
    /// </summary>
    private float _time; //!< 時間

    /// <summary>
    /// Phase of the badge alternation, flipped in Run and passed to ChangeDisp.
    /// </summary>
    private bool _limit;

    /// <summary>
    /// Row height. It serves as the object height, the unit of the bar length and the end-of-scroll
    /// margin.
    /// </summary>
    private const float cInfoY = 130f;

    /// <summary>
    /// Multipliers applied to layer sprite heights in SetupWindowScale.
    /// </summary>
    private const float cCenterScale = 3.03f;
    private const float cSideScale = 2.23f;

    private const float cChangeTime = 1f;

    /// <summary>
    /// Row offset seen by the previous UpdateMenuIdx. Its difference from the current offset is
    /// passed to UpdateInfo as move.
    /// </summary>
    private int _end;


    /// <summary>
    /// 有効設定
    /// </summary>
    /// <param name="enabled"></param>
    public void SetEnabled(bool enabled)
    {
        _enabled = enabled;
        _childInfo[(int)eChild.lower].gui.GetMenuCtrl().SetBtnEnableAll(enabled);
    }

    /// <summary>
    /// ポップウィンドウを更新
    /// </summary>
    public void UpdatePur()
    {
        //購入情報更新
        for(int ii=0; ii<_purInfo.Length; ii++)
        {
            // First restores the multiplier remembered for each entry's item ID, so entries
            // selling the same item share it.
            if (_multiplDic.ContainsKey(_purInfo[ii].itemID))
            {
                _purInfo[ii].multipl = _multiplDic[_purInfo[ii].itemID];
            }
        }

        //残り数に合わせて加算ボタンの表示・非表示
        for(int ii=0; ii<_purInfo.Length; ii++)
        {
            // Then clamps to stock. An entry with nokori 2 and multipl 5 becomes 2, and a negative
            // nokori sets no cap.
            if(_purInfo[ii].nokori >= 0 && _purInfo[ii].multipl > _purInfo[ii].nokori)
            {
                _purInfo[ii].multipl = _purInfo[ii].nokori;
            }
        }

        UpdateSetInfo();
        UpdateMenuIdx();
    }

    /// <summary>
    /// 購入情報設定
    /// </summary>
    public void SetPurInfo(int idx, string name, int val, bool bonus, int num, int itemID = 0, int pay = 0)
    {
        // Only stores the values without raising _update, so they appear on the next UpdatePur or
        // flagged refresh.
        _purInfo[idx].name = name;
        _purInfo[idx].val = val;
        _purInfo[idx].bonus = bonus;
        _purInfo[idx].pay = pay;
        _purInfo[idx].num = num;
        _purInfo[idx].itemID = itemID;
    }

    /// <summary>
    /// 購入情報設定2
    /// </summary>
    public void SetPurInfo2(int idx, bool limit, int nokori)
    {
        _purInfo[idx].limit = limit;
        _purInfo[idx].nokori = nokori;
    }

    /// <summary>
    /// 購入済み設定
    /// </summary>
    public void SetStamp(int idx, bool stamp)
    {
        // Only a change raises _update, so repeating the same value causes no rebind.
        if (stamp != _purInfo[idx].stamp)
        {
            _update = true;
        }

        _purInfo[idx].stamp = stamp;
    }

    /// <summary>
    /// 購入可能
    /// </summary>
    public void SetEnable(int idx, bool enable)
    {
        if (enable != _purInfo[idx].enable)
        {
            _update = true;
        }

        _purInfo[idx].enable = enable;
    }

    /// <summary>
    /// 数量設定
    /// </summary>
    /// <param name="num"></param>
    public void SetNum(int idx, int num)
    {

        // Caps the count at the stock unless the stock is negative. nokori 4 with num 7 stores 4.
        if(_purInfo[idx].nokori >= 0 && num > _purInfo[idx].nokori)
        {
            num = _purInfo[idx].nokori;
        }

        _purInfo[idx].multipl = num;
        // Flags an update even when the value is unchanged.
        _update = true;

        //乗数記憶
        //同じアイテムで販売が複数ある場合はノットなので再設定
        if(_purInfo[idx].itemID != 0)
        { 
            // Entries with item ID 0 are not remembered. Otherwise a later SetNum for the same
            // item overwrites the stored value.
            if (!_multiplDic.ContainsKey(_purInfo[idx].itemID))
            {
                _multiplDic.Add(_purInfo[idx].itemID, _purInfo[idx].multipl);
            }
            else
            {
                _multiplDic[_purInfo[idx].itemID] = _purInfo[idx].multipl;
            }
        }
    }

    /// <summary>
    /// プラスボタン
    /// </summary>
    public void SetPlusBtn(int idx, bool btn)
    {
        if (btn != _purInfo[idx].btn)
        {
            _update = true;
        }

        _purInfo[idx].btn = btn;

        //リセット
        if (btn)
        {
            // Enabling the buttons resets the count to 1, even if btn was already true.
            _purInfo[idx].multipl = 1;
        }
    }

    /// <summary>
    /// アイコン設定
    /// </summary>
    public void SetSprite(int idx, Sprite sp)
    {
        // Out-of-range indices are silently ignored.
        if (idx >= _purInfo.Length)
        {
            return;
        }

        if (sp != _purInfo[idx].sp)
        {
            _update = true;
        }

        _purInfo[idx].sp = sp;
    }

    /// <summary>
    /// 通貨設定
    /// </summary>
    /// <param name="yen"></param>
    public void SetYen(int idx, bool yen)
    {
        _purInfo[idx].yen = yen;
    }

    /// <summary>
    /// 説明設定
    /// </summary>
    public void SetExplain(int idx, string explain)
    {
        _purInfo[idx].explain = explain;
    }

    /// <summary>
    /// ポップタイトル
    /// </summary>
    /// <param name="type"></param>
    public void SetTitle(CpurchaseView.eType type)
    {
        CguiPcGemInfo upper = (_childInfo[(int)eChild.upper].gui as CguiPcGemInfo);
        upper.SetTitle(type);

        // Only the purchase type shows prices with the yen sign. UpdateInfo passes this flag to
        // SetValue.
        _purchase = type == CpurchaseView.eType.purchase;
    }

    /// <summary>
    /// 消費ジェム取得
    /// </summary>
    /// <param name="pushBtn"></param>
    /// <returns></returns>
    public int GetPayGem(int pushBtn)
    {
        // pushBtn is an entry index as returned by GetPushBtn, not a row index.
        return _purInfo[pushBtn].val;
    }

    /// <summary>
    /// ボタン有効化
    /// </summary>
    /// <param name="pushBtn"></param>
    /// <returns></returns>
    public bool GetEnable(int pushBtn)
    {
        return (_purInfo[pushBtn].enable);
    }

    /// <summary>
    /// 通貨を取得
    /// </summary>
    /// <param name="pushBtn"></param>
    /// <returns></returns>
    public bool GetYen(int pushBtn)
    {
        return (_purInfo[pushBtn].yen);
    }

    /// <summary>
    /// 乗数を取得
    /// </summary>
    /// <param name="pushBtn"></param>
    /// <returns></returns>
    public int GetMultipl(int pushBtn)
    {
        return _purInfo[pushBtn].multipl;
    }

    /// <summary>
    /// 下ボタン
    /// </summary>
    /// <returns></returns>
    public int GetLowerBtn()
    {
        return _childInfo[(int)eChild.lower].gui.GetMenuCtrl().GetPushBtn();
    }

    /// <summary>
    /// 購入ボタン有効・無効
    /// </summary>
    /// <returns></returns>
    public bool GetBtnEnable()
    {
        CguiPcLaw law = (_childInfo[(int)eChild.lower].gui as CguiPcLaw);
        return law.GetBtnEnable();
    }

    /// <summary>
    /// ボタンを取得
    /// </summary>
    /// <returns></returns>
    public virtual int GetPushBtn(ref int type)
    {
        int ret = -1;
        // Scans the rows in order and takes the first one with a press, converting it to an entry
        // index by adding the scroll offset. Row 2 at offset 4 gives entry 6.
        for (int ii = 0; ii < cPurNum; ii++)
        {
            CguiPcPurInfo info = (_childInfo[ii + (int)eChild.pur].gui as CguiPcPurInfo);
            int tmp = info.GetMenuCtrl().GetPushBtn();
            if (tmp != -1)
            {
                ret = ii + GetOfsBtnIdx(Offset);
                type = tmp;
                break;
            }
        }

        return ret;
    }

    public virtual int GetPushBtn()
    {
        int ret = -1;
        // Same scan as above, but the pressed button within the row is not reported.
        for (int ii = 0; ii < cPurNum; ii++)
        {
            CguiPcPurInfo info = (_childInfo[ii + (int)eChild.pur].gui as CguiPcPurInfo);
            if (info.GetMenuCtrl().GetPushBtn() != -1)
            {
                ret = ii + GetOfsBtnIdx(Offset);
                break;
            }
        }

        return ret;
    }

    public int GetPushBtnType(int idx)
    {
        return 0;
    }

    /// <summary>
    /// スクロール幅を超えているか
    /// </summary>
    /// <returns></returns>
    public bool CheckGateLength(int btn)
    {
        // True when btn is a valid entry index.
        if (_purInfo.Length <= btn)
        {
            return false;
        }
        return true;
    }

    public void SetPadEventSystem(prironor.ui.CmtUIEventSystem eventSystem)
    {
        m_pad.SetEventSystem(eventSystem);
    }

    public override void InitSetObjectNum(int num)
    {
        // After the base call, CreateArray replaces all entries, Offset returns to the top, Open
        // sizes the window, and FontSetting shows or clears the empty-list text.
        base.InitSetObjectNum(num);

        CreateArray(num);

        //オフセットを初期化
        Offset = 0f;

        InitOpen();
        
        FontSetting(num);
    }

    protected virtual void FontSetting(int num)
    {
        CguiChangeSprite upper = (_childInfo[(int)eChild.text].gui as CguiChangeSprite);
        CfontObject font = upper.GetFontObject(0);

        // With no entries, the text child shows master text 411 centred in grey. Otherwise its
        // text is cleared.
        if (num == 0)
        {
            font.SetAnchor(eFontAnchor.mc);
            font.SetFontSize(20f);
            font.SetColor(new Color(0.33f,0.33f,0.33f,1f));
            font.SetText(Cserver.GetMasterTextText(411));
        }
        else
        {
            font.SetText(string.Empty);
        }
    }

    protected virtual void InitOpen()
    {
        Open(0f);
    }

    protected virtual void CreateArray(int num)
    {
        // Every entry starts zeroed: multipl 0, nokori 0, and no name or sprite.
        _purInfo = new sPur[num];
    }

    public void SetScrollEnabled(bool enabled)
    {
        m_pad.SetBtnEnable(enabled);
    }

    public void SetLaw(CpurchaseView.eType type)
    {
        CguiPcLaw law = (_childInfo[(int)eChild.lower].gui as CguiPcLaw);

        switch (type) 
        {
        // Only purchase switches the law display on.
        case CpurchaseView.eType.purchase:

            law.SetLaw(true);
            break;

        default:

            law.SetLaw(false);
            break;
        }
    }

    public void SetDetail(bool visible)
    {
        CguiPcLaw law = (_childInfo[(int)eChild.lower].gui as CguiPcLaw);
        law.SetDetail(visible);
    }

    public void SetBarLength(int length)
    {
        CguiScrollBarBase scrbar = (_childInfo[(int)eChild.scrbar].gui as CguiScrollBarBase);

        scrbar.SetScrollBarSize(length);
    }

    public override void Open(float time = 0f)
    {
        // The time argument is not used. The window always opens at once and is sized for cDispNum
        // rows.
        base.Open(0f);

        SetupWindowScale(cDispNum);

        // ウィンドウ位置補正
        SetPositionXY(new Vector3(0f, -30f));
    }

    public override void Close()
    {
        base.Close();

        // Forgets remembered multipliers, so the next opening starts at the counts set by the
        // caller.
        _multiplDic.Clear();
    }

    protected virtual void SetupWindowScale(int num)
    {
        Vector3 pos = Vector3.zero;
        pos.z = 5f;

        //窓枠は6を超えない
        int wnum = num;
        // Caps the window at cDispNum rows. With 6 rows, the bar length is 780 and the upper child
        // sits at y = 5 * 130 / 2 + 10 = 335.
        if(wnum > cDispNum)
        {
            wnum = cDispNum;
        }

        SetBarLength((int)wnum * (int)cInfoY);

        pos.y = (float)(wnum - 1) * cInfoY / 2f + 10f;
        pos.y -= 10f;
        // The info layer sits 10 lower than the upper child, at 325 in that example. The lower
        // child mirrors the upper one at -335.
        _ae.SetLayerPosition(ConvLayerIdx((int)eLayer.info), pos);
        pos.y += 10f;

        _childInfo[(int)eChild.upper].gui.SetPositionXY(pos);
        _childInfo[(int)eChild.lower].gui.SetPosition(-pos);

        float scale = 0f;
        Vector3 size = Vector3.one;

        // Stretches this layer so its height grows by twice the edge offset: scale = (h + 2y) / h,
        // where h is the sprite height times cCenterScale.
        scale = _ae.GetLayer(ConvLayerIdx((int)eLayer.c)).GetSpriteSize().y * cCenterScale;
        scale = (scale + (pos.y * 2f)) / scale;

        size.y = scale;

        _ae.SetLayerScale(ConvLayerIdx((int)eLayer.c), size);

        // The same stretch, using cSideScale, is applied to both remaining layers.
        scale = _ae.GetLayer(ConvLayerIdx((int)eLayer.l)).GetSpriteSize().y * cSideScale;
        scale = (scale + pos.y * 2) / scale;

        size.y = scale;
        _ae.SetLayerScale(ConvLayerIdx((int)eLayer.l), size);
        _ae.SetLayerScale(ConvLayerIdx((int)eLayer.r), size);
    }

    protected virtual void SetBtnEnabled(bool enabled)
    {
        for (int ii = 0; ii < cPurNum; ii++)
        {
            CguiPcPurInfo info = (_childInfo[ii + (int)eChild.pur].gui as CguiPcPurInfo);
            // A row takes presses only when the list is not scrolling, the row is opaque enough
            // according to _btnAlpha, and the list is enabled.
            info.SetBtnEnabled(enabled && _btnAlpha[ii] && _enabled);
        }
    }

    //コントロール情報更新
    protected override void UpdateMenuIdx()
    {
        // There is nothing to bind before InitSetObjectNum has run.
        if(_purInfo == null)
        {
            return;
        }
        
        int ii = 0;
        int offset = GetOfsBtnIdx(Offset);

        for (ii = 0; ii < cDispNum + 3; ii++)
        {
            int idx = offset + ii;
            // Stops at the last entry. Rows beyond it are not rebound.
            if (idx >= _purInfo.Length)
            {
                break;
            }

            // _end - offset is the number of rows moved since the last call. For example, an
            // offset change from 3 to 4 gives -1.
            UpdateInfo(ii, idx, _end - offset);
        }

        _end = offset;
    }

    //購入情報更新
    protected virtual void UpdateInfo(int ii, int idx, int move = 0)
    {
        CguiPcPurInfo pur = (_childInfo[ii + (int)eChild.pur].gui as CguiPcPurInfo);

        if (idx >= 0)
        {
            pur.SetBonus(_purInfo[idx].bonus);
            pur.SetName(_purInfo[idx].name);
            pur.SetEnable(_purInfo[idx].enable);
            pur.SetItem(_purInfo[idx].sp);

            if (_purInfo[idx].btn)
            {
                // With quantity buttons, the price and item count scale by the multiplier, and 0
                // counts as 1. val 100, num 5, multipl 3 shows 300 and 15.
                int mul = _purInfo[idx].multipl;
                if (mul == 0)
                {
                    mul = 1;
                }
                pur.SetValue(_purInfo[idx].val * mul, _purchase, _purInfo[idx].yen);
                pur.SetItemNum(mul * _purInfo[idx].num);
            }
            else
            {
                pur.SetValue(_purInfo[idx].val, _purchase, _purInfo[idx].yen);
                pur.SetItemNum(_purInfo[idx].num);
            }

            pur.SetExplain(_purInfo[idx].explain);

            pur.SetPlusBtn(_purInfo[idx].btn, _purInfo[idx].multipl, _purInfo[idx].nokori);


            //infoの有効無効
            float playback = 0f;

            // For limited entries with stock, reads the badge position from the row move slots
            // away when that row exists. Otherwise playback stays 0.
            if (ii + move < cDispNum + 3 && ii + move >= 0)
            {
                CguiPcPurInfo infoMove = (_childInfo[ii + (int)eChild.pur + move].gui as CguiPcPurInfo);
                if (_purInfo[idx].limit && _purInfo[idx].nokori >= 0)
                {
                    playback = infoMove.GetPlayBackPos(_limit);
                }

            }

            pur.SetActiveLimit(_purInfo[idx].limit, playback);
            pur.SetNokori(_purInfo[idx].nokori,playback);
            
            // Only limited entries with non-negative stock take part in the alternating badge.
            if (_purInfo[idx].limit && _purInfo[idx].nokori >= 0)
            {
                pur.ChangeDisp(_limit,playback);
            }
        }
    }

    // 子供関係の情報を、上下位置から更新
    protected override void UpdateChildColor(int childIdx, Vector3 ofsVec)
    {
        // val is the scroll offset measured in row heights. Top rows fade out, the row at endScr
        // and those after it fade in, and the rest stay opaque.
        int idx = childIdx - m_startScrChildIdx;
        int end = (m_dispObjColumn * m_dispObjRow) - 1;
        int objColumn = m_dispObjColumn;
        int endScr = end + m_startSetBtn;

        float val = ofsVec.y / m_objSize.y;
        float up = 1f;
        
        //一番上
        if (idx < objColumn)
        {
            up = 0.5f - Clerp.LerpSub(val, 0.25f) * 0.5f;
        }
        //上から二番目
        else if (idx == objColumn)
        {
            // Second row: val 0.5 gives 1 - 0.5 + 0.5 = 1, and the clamp below limits larger
            // results to 1.
            up = 1f - val  + 0.5f;
        }
        //一番下
        else if (endScr == idx)
        {
            up = 0.25f + Clerp.LerpAdd(val, 1f) * 0.75f;
        }
        //一番下
        else if (endScr < idx)
        {
            up = -1.5f + Clerp.Lerp(val, 1f) * 1.75f;
        }
        else
        {
            up = 1f;
        }

        // Alpha is clamped to 0..1 before it is applied to the row's master colour.
        up = Mathf.Clamp01(up);

        _childInfo[idx + m_startScrChildIdx].gui.SetMasterColor(new Color(1f, 1f, 1f, up));

        // A row counts as pressable at alpha 0.8 or more.
        if (_btnAlpha != null && _btnAlpha[idx] != (up >= 0.8f))
        {
            _btnAlpha[idx] = (up >= 0.8f);
        }
    }

    protected virtual void ChildSetting()
    {
        List<sChild> tmpChild = new List<sChild>();
        // Rebuilds _childInfo in eChild order and repeats the single authored pur child cPurNum
        // times, so all nine row slots come from one template.
        tmpChild.Add(_childInfo[(int)eOriginChild.scrbar]);
        tmpChild.Add(_childInfo[(int)eOriginChild.upper]);
        tmpChild.Add(_childInfo[(int)eOriginChild.lower]);
        tmpChild.Add(_childInfo[(int)eOriginChild.text]);

        for (int ii = 0; ii < cPurNum; ii++)
        {
            tmpChild.Add(_childInfo[(int)eOriginChild.pur]);
        }

        SetChildInfoArray(tmpChild.ToArray());
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Init()
    {
        // Runs before base.Init, so base.Init works with the reordered children.
        ChildSetting();

        base.Init();

        //タッチタイプ設定(移動)
        m_objScrType = eScrollType.vertical;

        //一度に7つ表示
        m_dispObjColumn = 1;
        // Seven rows are in view (cDispNum + 1). With pur at 4, m_endScrChildIdx becomes 4 + 7 + 1
        // = 12.
        m_dispObjRow = cDispNum + 1;

        m_startScrChildIdx = (int)eChild.pur;
        m_endScrChildIdx = m_startScrChildIdx + (int)m_dispObjRow + 1;

        //子要素複製機能ON(通常OFF)
        //１要素２テクスチャ重複見掛け防止
        m_duplicateChild = true;

        m_objSize = new Vector2(512f, cInfoY);

        //出す場所はDrag有効場所にしてください。
        m_scrStartDragOfsX = 10;
        m_scrStartDragOfsY = 10;

        //自分で管理(スクロール時にメニュー情報更新するように記述する)
        m_startSetBtn = 1;

        // Leaves one row height of margin at the end of the scroll.
        m_ofsScrEnd = cInfoY;

        SetScrollBar(_childInfo[(int)eChild.scrbar].gui);

        // One flag per row object, matching the rows walked in SetBtnEnabled.
        _btnAlpha = new bool[cPurNum];

        _enabled = true;

        // Created here and emptied in Close, so remembered multipliers live for one opening.
        _multiplDic = new Dictionary<int, int> ();
    }

    /// <summary>
    /// 始動
    /// </summary>
	protected override void Begin()
    {
        base.Begin();

        //強制
        CguiScrollBarBase scrbar = (_childInfo[(int)eChild.scrbar].gui as CguiScrollBarBase);
        scrbar.SetScrollType(false);
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void Run()
    {
        base.Run();

        //スクロール中はBtn有効切替
        SetBtnEnabled(!IsScroll());

        if (_update)
        {
            // Rebinds at most once per frame, however many setters flagged a change.
            UpdateMenuIdx();
            _update = false;
        }

        //オーバーレイ点灯切り替え
        if (_purInfo != null && _time >= cChangeTime)
        {
            // Each period flips every visible limited row at once and restarts its badge from
            // position 0.
            _limit = !_limit;

            int ii;
            int offset = GetOfsBtnIdx(Offset);

            for (ii = 0; ii < cDispNum + 3; ii++)
            {
                int idx = offset + ii;
                if(idx >= _purInfo.Length)
                {
                    break;
                }

                if (idx >= 0 && _purInfo[idx].limit && _purInfo[idx].nokori >= 0)
                {
                    CguiPcPurInfo pur = (_childInfo[ii + (int)eChild.pur].gui as CguiPcPurInfo);
                    pur.ChangeDisp(_limit, 0f);
                }
            }
            _time = 0f;
        }

        // Time is added after the check, so the first flip comes on the frame after the total
        // reaches cChangeTime.
        _time += ((Ctime.GetUpdate()));
    }
}
