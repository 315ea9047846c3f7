/*
 * Shows a vertically scrolling list of material rows with a cost line below it. Init widens the
 * child array so that four row boards sit at child indices 2 to 5, ahead of the cost board, and
 * then configures the base scroller over those rows. Begin runs once from Open and hooks up the
 * scrollbar, the cost label and the campaign text. Callers set the item count with SetItemNum and
 * fill rows by board position through SetMatData, SetMatTex and SetNot. They poll GetPushMat for
 * plus and minus presses, which it turns into item indices using the scroll offset, and
 * UpdateMenuIdx raises a flag that GetUpdataFlag hands out once.
 */
using UnityEngine;

public class CguiTrMiMatFrm : CguiScrollBase
{
    private const int cLIST_ITEM_MAX = 4;
    private bool _prevScroll = false;
    private bool _updataFlg = false;
    private bool _begin = false;

    /// <summary>
    /// Child layout after Init has inserted the extra boards: board0 through index 5 are the four
    /// row boards, board_cost moves to 6, and num is 7.
    /// </summary>
    private enum eChild
    {
        camp = 0,
        scrollBar,
        board0,
        board_cost = 6,
        num
    }

    // この属性値はオリジナルのオブジェクトの数
    private enum eOriginChild
    {
        camp = 0,
        scrollBar,
        board0,
        board_cost,
        num
    }

    public CguiTrMiMatFrm() { ; }

    public override void Open(float time = 0.0f)
    {
        Begin();
        base.Open(time);
    }

    protected override void Init()
    {
        int dixInit = 0;

        // スクロールが一番上に行ったり、最後まで行くことを防ぐため
        // 画像を４枚挿入すること
        System.Collections.Generic.List<CguiObject.sChild> childList
         = new System.Collections.Generic.List<CguiObject.sChild>();

        // Copies the original four children (camp, scrollBar, board0, board_cost) before the array
        // is replaced.
        for( dixInit = 0 ; dixInit < this._childInfo.Length ; dixInit++ )
            { childList.Add( this._childInfo[dixInit] ); }

        // Inserting the board0 entry three times at position 3 gives camp, scrollBar, board0,
        // board0, board0, board0, board_cost, which is the layout eChild describes.
        for (dixInit = 0; dixInit < 3; dixInit++)
            { childList.Insert(3, this._childInfo[2] ); }

        // This has to happen before base.Init so that the base class builds from the seven-entry
        // array.
        base.SetChildInfoArray( childList.ToArray() );

        base.Init();

        m_objScrType            = eScrollType.vertical;
        m_initObjPos            = new Vector3(0,12,0);
        m_dispObjRow            = 3;
        m_dispObjColumn         = 1;
        m_objSize               = new Vector2(580,53);
        // Scrolling is limited to the row boards at child indices 2 to 5.
        m_startScrChildIdx      = 2;
        m_endScrChildIdx        = 5;
        m_duplicateChild        = true;
        m_scrStartDragOfsX      = 20;
        m_scrStartDragOfsY      = 20;


    }
    ///////////////////////////////////
    /// 情報系

    // どのボタンをスクロールしているか調べる
    public int GetScrIdx() { return GetOfsBtnIdx(this.Offset); }


    // 販売素材の数のセッティング
    public void SetItemNum(int num)
    {
        // At least one item is always registered, so a num of 0 or less is set up as a single
        // item.
        if (num < 1) { num = 1; }
        base.InitSetObjectNum(num);
        UpdateSetInfo();
    }


    //////////////////////////////////
    /// 外部から情報を取るための関数

    public int GetScrItem() { return 4; } // ボードの数
    public bool GetUpdataFlag()
    {
        // Read-and-clear: the flag set by UpdateMenuIdx is reported true once, then false until
        // the menu index changes again.
        bool is_updata = this._updataFlg;
        this._updataFlg = false;
        return is_updata;
    }

    // 変更使用数を上下どちらが押された分
    public int GetPushMat(ref int idx)
    {
        int dix = 0;
        int push = -1;
        // Polls the four row boards (children 2 to 5) in order and stops at the first press. The
        // result is 0 or 1 for a plain plus or minus press, 2 or 3 for a long press, or -1 when
        // nothing was pressed.
        for (dix = 0; dix < 4; dix++)
        {
            CguiTrMiPtMatFrm pMatFrm = this._childInfo[dix + 2].gui as CguiTrMiPtMatFrm;
            push = pMatFrm.GetPush();
            if (push != -1)
            {
                // Board position plus the scroll offset gives the item index. For example, with
                // GetScrIdx returning 3, a press on the third board (dix 2) reports item 5. idx is
                // left untouched when -1 is returned.
                idx = dix + GetScrIdx();
                break;
            }
        }
        return push;
    }

    public void SetItemEventSystem(prironor.ui.CmtUIEventSystem eveytSystem)
    {
        // Gives each of the four row boards the same event system.
        for (int dix = 0; dix < 4; dix++)
        { _childInfo[dix + 2].gui.SetEventSystem(eveytSystem); }
    }

    //////////////////////////////////
    /// オーバーライド
    ///
    /// 開始処理
    protected override void Begin()
    {
        // Guarded by _begin so that the setup runs only the first time, however often Open is
        // called.
        if (!this._begin)
        {
            base.Begin();

            // camp and scrollBar keep indices 0 and 1 in both layouts, so the original enum works
            // here. The cost board must use eChild because it has moved to 6.
            CguiCoMnScrollbar scroll = _childInfo[(int)eOriginChild.scrollBar].gui as CguiCoMnScrollbar;
            base.SetScrollBar(scroll.GetScrollBar());
            scroll.SetSize(4 * 50);

            CguiTrMiFrm frm = (_childInfo[(int)eChild.board_cost].gui as CguiTrMiFrm);
            frm.SetText(CguiTrMiFrm.eFont.left_text, Cserver.GetMasterTextText(116L));

            CguiTrCmnTxtCamp camp = (_childInfo[(int)eOriginChild.camp].gui as CguiTrCmnTxtCamp);
            camp.SetCampainFlg((int)CmenuUtility.GetCampainFlag(
            CmenuStatus.homeResponse,
            CmenuUtility.eCampainPlace.strong));
            this._begin = true;
        }
    }
    // メニューインデックスが変更
    protected override void UpdateMenuIdx()
    {
        if (!this._updataFlg){ this._updataFlg = true; }
    }
    // 稼働
    protected override void Run()
    {
        // スクロールの処理
        base.Run();

        // スクロールとの変化を抑制
        bool is_scroll = IsScroll();
        // Keeps _prevScroll equal to the scroll state seen after the base scroll update.
        if (this._prevScroll != is_scroll)
        {
            this._prevScroll = is_scroll;
        }
    }
    //////////////////////////////////////////
    // リストに表示する情報の設定
    //
    public void SetMatData(int idx, string name, int useCnt, int haveCnt)
    {
        // idx is a board position counted from board0, so 0 to 3 address the four row boards; it
        // is not offset by the scroll position.
        CguiTrMiPtMatFrm frm = _childInfo[(int)eChild.board0 + idx].gui as CguiTrMiPtMatFrm;

        frm.SetText(CguiTrMiPtMatFrm.eFont.mat_name, name);
        frm.SetText(CguiTrMiPtMatFrm.eFont.mat_now, useCnt.ToString());
        frm.SetText(CguiTrMiPtMatFrm.eFont.mat_max, haveCnt.ToString());
    }
    public void SetMatTex(int idx, Sprite tex, int itemId)
    {
        CguiTrMiPtMatFrm frm = _childInfo[(int)eChild.board0 + idx].gui as CguiTrMiPtMatFrm;

        frm.SetIcon(tex, itemId);
    }
    public void SetCost(int cost)
    {
        CguiTrMiFrm frm = _childInfo[(int)eChild.board_cost].gui as CguiTrMiFrm;
        // "#,0" groups thousands by the current culture, so a cost of 1234567 becomes 1,234,567
        // under comma separators, followed by master text 175.
        string format_string = "{0:#,0}" + Cserver.GetMasterTextText(175L);
        frm.SetText(CguiTrMiFrm.eFont.right_text, string.Format(format_string, cost));
    }
    public void SetNot(int idx)
    {
        // Turns the board at position idx into an empty placeholder row.
        CguiTrMiPtMatFrm frm = _childInfo[(int)eChild.board0 + idx].gui as CguiTrMiPtMatFrm;
        frm.SetNotItem();
    }
}
