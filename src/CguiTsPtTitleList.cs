/*
 * Runs a vertical scroll list of title boards shown in six reused item slots, framed by a scroll
 * bar, an upper tab frame and a lower page frame. Init expands the child list so the single item
 * entry fills six slots after the three frame children, then sets the scroll geometry the base
 * class uses. Callers address boards by slot index 0 to 5, which is shifted by the first slot
 * index to reach the child; tab and page calls are passed to the frame children. Run applies
 * updates flagged by CreateArray, and Open sizes the frame around six rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class CguiTsPtTitleList:CguiScrollBase
{
    const int cDispNum=6;
    const int cBtnNum=6;
    /// <summary>
    /// Height of one row, also used for the bar length and the frame offsets.
    /// </summary>
    const float cInfoY=130f;
    const float cCenterScale=3.03f;
    const float cSideScale=2.23f;

    int _updateFlg;

	public CguiTsPtTitleList():base(){ }
    private enum eUpdateFlg
    {
        info = 0x01,
        setting = 0x02,
    };

    private enum eChild
    {
        scrbar,
        upper,
        lower,
        item,
    };

    private enum eFont
    {
        nonItem,

        num,
    };


    private enum eLayer
    {
        l,
        r,
        c,
        info
    };

    /// <summary>
    /// Returns the first slot whose button accepts the fix state, plus the offset index from
    /// GetOfsBtnIdx(Offset), or -1 when none does; for example slot 2 with an offset index of 4
    /// gives 6.
    /// </summary>
    public int GetItemPushIdx()
    {
        int btnIdx;
        int idx = -1;
        for (btnIdx = 0; btnIdx < m_endScrChildIdx - m_startScrChildIdx + 1 ; btnIdx++)
        {
            CbuttonCtrl bc =_childInfo[m_startScrChildIdx + btnIdx].gui.GetButtonCtrl();  
            if (bc == null)
                continue;
            if (bc.ChangeButtonState(eButtonState.fix))
            {
                int ofs = GetOfsBtnIdx(Offset);
                idx=btnIdx+ofs;
                break;
            }
        }
        return idx;
    }
    /// <summary>
    /// Returns -1 when the upper child has no menu controller; GetLowerPushIdx does the same for
    /// the lower child.
    /// </summary>
    public int GetTabPushIdx()
    {
        CmenuCtrl mc = _childInfo[(int)eChild.upper].gui.GetMenuCtrl();
        if(mc==null)
            return -1;
        return mc.GetPushBtn();
    }
    public int GetLowerPushIdx()
    {
        CmenuCtrl mc = _childInfo[(int)eChild.lower].gui.GetMenuCtrl();
        if (mc == null)
            return -1;
        return mc.GetPushBtn();
    }

    /// <summary>
    /// idx is a slot index from 0 to 5, not a data index; the board child sits at idx plus the
    /// first slot index 3.
    /// </summary>
    public void SetTitleInfo(int idx,string name,string termsText,bool use)
    {
        CguiTsBoard ctb = _childInfo[idx + m_startScrChildIdx].gui as CguiTsBoard;

        //  文字・画像
        ctb.SetTitleData(name,termsText);
        //  使用できる？
        ctb.SetUse(use);

    }
    public void ChangeUse(int idx,bool use)
    {
        CguiTsBoard ctb = _childInfo[idx + m_startScrChildIdx].gui as CguiTsBoard;

        //  使用できる？
        ctb.ChangeUse(use);
    }
    public void SetTitleSprite(int idx, Sprite icon, Sprite board)
    { 
        CguiTsBoard ctb = _childInfo[idx + m_startScrChildIdx].gui as CguiTsBoard;

        //  文字・画像
        ctb.SetTitleSprite(icon,board);
    }
    public void SetSelectTab(int idx)
    { 
        CguiTsFrmUpper ctfu = _childInfo[(int)eChild.upper].gui as CguiTsFrmUpper;
        ctfu.SetSelectIdx(idx);
    }
    public void SetUpdateIcon(int idx,bool enable)
    {
        CguiTsFrmUpper ctfu = _childInfo[(int)eChild.upper].gui as CguiTsFrmUpper;
        ctfu.SetUpdateIcon(idx,enable);
    }

    public void SetPageIdx(int now,int max)
    { 
        CguiTsFrmLower ctfl = _childInfo[(int)eChild.lower].gui as CguiTsFrmLower;
        ctfl.SetPageIdx(now,max);
    }
    public void SetBarLength(int length)
    {
        CguiScrollBarBase cbase = _childInfo[(int)eChild.scrbar].gui as CguiScrollBarBase;
        //バーの長さを変更する末尾
        cbase.SetScrollBarSize(length);
    }
   
    //GUIアイテム数を設定する
    public override void InitSetObjectNum(int num)
    {
        base.InitSetObjectNum(num);
        CreateArray(num);
        Offset = 0;
    }

    /// <summary>
    /// Enables the first num slot buttons and disables the rest; with num 4, slots 0 to 3 are
    /// enabled and 4 and 5 disabled.
    /// </summary>
    protected void CreateArray(int num)
    {
        CfontObject fo = _fontCtrl.GetFontObject((int)eFont.nonItem);
        for (int i = 0; i < m_endScrChildIdx - m_startScrChildIdx + 1; i++)
        {
            //アイテム機能の表示:有効
            CbuttonCtrl btn = _childInfo[i + m_startScrChildIdx].gui.GetButtonCtrl();
            if (i < num)
            {
                btn.SetBtnEnable(true);
            }
            else
            {
                btn.SetBtnEnable(false);
            }
        }
        // The no-item text shows only while the list holds no objects.
        fo.Hide(ObjNum == 0 ? false : true);
        // Run picks this flag up on its next frame and calls UpdateSetInfo.
        _updateFlg |= (int)eUpdateFlg.setting;
    }

    protected override void UpdateMenuIdx()
    {
        int topidx = GetOfsBtnIdx(Offset);
        int i;

        if (ObjNum == 0)
            return;

        for (i = 0; i < cDispNum; i++)
        {
            int target=topidx+i;
            if(target<0)
               continue;
            if(target>=ObjNum)
                break;
        }
    }

    protected override void UpdateChildColor(int childIdx, Vector3 ofsVec)
    {
        // iCh is the slot index; ey is the row's vertical shift from its initial position,
        // measured in row heights.
        int iCh = childIdx - m_startScrChildIdx;
        int dispItemMax = m_dispObjColumn * m_dispObjRow;   //子が入る数
        int n_change = m_dispObjColumn;
        int n_far = dispItemMax;
        float ey = (ofsVec.y - m_initObjPos.y) / (m_objSize.y);
        float alpha = 1.0f;

        // The first slot fades as it moves, e.g. ey 0.25 gives alpha 0.75; slots at or past the
        // row count fade in with ey, and the rest keep their color.
        if (iCh < n_change)
        {
            alpha = 1.0f - ey;
            _childInfo[iCh + m_startScrChildIdx].gui.SetMasterColor(new Color(1f,1f,1f,alpha));
        }
        else if (n_far <= iCh)
        {
            alpha = ey;
            _childInfo[iCh + m_startScrChildIdx].gui.SetMasterColor(new Color(1f, 1f, 1f, alpha));
        }
    }

    protected override void UpdateChildDisp(int childIdx, bool isDisp)
    {
        base.UpdateChildDisp(childIdx, isDisp);
        if (isDisp)
        {
           // 開きアニメ実行
            _childInfo[childIdx].gui.Open(0f);
        }
    }

    public override void Open(float time = 0)
    {
        base.Open(time);
        SetupWindowScale(cBtnNum);
        CfontObject fo = _fontCtrl.GetFontObject((int)eFont.nonItem);
        fo.Hide(ObjNum == 0 ? false : true);
    }

    private void SetupWindowScale(int num)
    {
        Vector3 ofs_item = Vector3.zero;
        // n is num capped at cBtnNum, 6.
        int n = num > cBtnNum ? num = cBtnNum : num;
        SetBarLength(n * (int)cInfoY);
        // With six rows the bar is 780 long, the info layer sits at y 325, the upper frame at y
        // 335 and the lower frame at -335.
        ofs_item.y = (n - 1) * cInfoY / 2f + 10f; // 初期上枠画像表示座標
        ofs_item.y -= 10f;
        _ae.SetLayerPosition(ConvLayerIdx((int)eLayer.info), ofs_item);
        ofs_item.y += 10f;
        _childInfo[(int)eChild.upper].gui.SetPositionXY( ofs_item );
        _childInfo[(int)eChild.lower].gui.SetPositionXY( -ofs_item);

        // 初期表示割合
        float scaleY = 0f;
        Vector3 scale = Vector3.one;
        scaleY = _ae.GetLayer(ConvLayerIdx((int)eLayer.c)).GetSpriteSize().y * cCenterScale;
        // Stretches the center layer so its height, 3.03 times its sprite height, grows by twice
        // the frame offset; scale x and z stay 1.
        scaleY = (scaleY + ofs_item.y*2) / scaleY;
        scale.y = scaleY;
        _ae.SetLayerScale(ConvLayerIdx((int)eLayer.c), scale);

        // The left and right side layers share one scale, computed the same way from the left
        // sprite height and 2.23.
        scaleY = _ae.GetLayer(ConvLayerIdx((int)eLayer.l)).GetSpriteSize().y * cSideScale;
        scaleY = (scaleY + ofs_item.y * 2) / scaleY;
        scale.y = scaleY;
        _ae.SetLayerScale(ConvLayerIdx((int)eLayer.l), scale);
        _ae.SetLayerScale(ConvLayerIdx((int)eLayer.r), scale);
    }

    protected override void Init()
    {
        // Builds the nine-entry child list of scroll bar, upper, lower and six copies of the item
        // entry before base.Init, so base.Init runs on the expanded list.
        List<CguiObject.sChild> ls = new List<CguiObject.sChild>();

        ls.Add(_childInfo[(int)eChild.scrbar]);
        ls.Add(_childInfo[(int)eChild.upper]);
        ls.Add(_childInfo[(int)eChild.lower]);
        for (int i = 0; i < cDispNum; i++)
        {
            ls.Add(_childInfo[(int)eChild.item]);
        }
        SetChildInfoArray(ls.ToArray());

        base.Init();
        
        m_objScrType = CguiScrollBase.eScrollType.vertical;
        m_dispObjColumn = 1;
        // 縦に並ぶ個数
        m_dispObjRow = cDispNum;
        
        // Scroll children are indexes 3 to 8, one per row, each row 512 by 130.
        m_startScrChildIdx = (int)eChild.item;
        m_endScrChildIdx= (int)eChild.item+cDispNum-1;
        m_duplicateChild = true;
        m_objSize = new Vector2(512f, cInfoY);
        m_scrStartDragOfsX = 10;
        m_scrStartDragOfsY = 10;
        
        //（GUIにセットされたScrollBarのCguiScrollBarBase）を親クラスCguiScrollBaseのm_scrBarBaseメンバー変数に設定する
        m_startSetBtn = 0;
        SetScrollBar( _childInfo[(int)eChild.scrbar].gui );

    }

    protected override void Begin()
    {
        base.Begin();
        CguiScrollBarBase cbase = _childInfo[(int)eChild.scrbar].gui as CguiScrollBarBase;
        cbase.SetScrollType(false);
    }


    protected override void Run()
    {
        base.Run();

        //Offset値によっての、GUIオブジェクト等の更新末尾
        if ((_updateFlg & (int)eUpdateFlg.setting) != 0)
        {
            // Each flag is cleared before its handler runs, and the settings update runs before
            // the index update.
            _updateFlg &= ~(int)eUpdateFlg.setting;
            UpdateSetInfo();
        }
        if ((_updateFlg & (int)eUpdateFlg.info) != 0)
        {
            _updateFlg &= ~(int)eUpdateFlg.info;   // 立っていたら落として
            UpdateMenuIdx();
        }
    }

}
