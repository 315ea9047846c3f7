/*
 * Forwards every call to its single CguiPcPurchasePt child, which holds the purchase list. Each
 * method except the empty constructor casts child waku to that type and passes its arguments
 * through unchanged, returning the child's result where there is one. Callers fill per-entry data
 * by index, set the title, law and detail state, then read back the pressed entry and button
 * together with its price, currency and multiplier. InitSetObjectNum should come before the
 * index-based setters, since it creates the entry array they write into.
 */
using UnityEngine;
using prironor.ui;
using CyneLix;

//--------------------------------------------------------------
//    購入[CguiPcPurchase]
//--------------------------------------------------------------
public class CguiPcPurchase : CguiAe
{
    // 定数
    private enum eChild
    {
        /// <summary>
        /// Only index into _childInfo. The waku child must be a CguiPcPurchasePt, or every cast
        /// below yields null and the forwarded call throws.
        /// </summary>
        waku,
    }
 
	/// <summary>
    /// コンストラクタ
    /// </summary>
    public CguiPcPurchase()
	{
	}

    /// <summary>
    /// 有効設定
    /// </summary>
    /// <param name="enabled"></param>
    public void SetEnabled(bool enabled)
    {
        // The list stores the flag for its row buttons and turns every lower-menu button on or off
        // together.
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.SetEnabled(enabled);
    }

    /// <summary>
    /// ポップウィンドウを更新
    /// </summary>
    public void UpdatePur()
    {
        // Restores remembered multipliers, clamps them to stock and rebinds the visible rows.
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.UpdatePur();
    }

	/// <summary>
    /// 購入情報設定
    /// </summary>
    public void SetPurInfo(int idx, string name, int val, bool bonus, int num, int itemID = 0, int pay = 0)
    {
        // Only stores data. Nothing is redrawn until UpdatePur, or until a setter that flags an
        // update runs.
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.SetPurInfo(idx, name, val, bonus, num, itemID, pay);
    }

    /// <summary>
    /// 購入情報設定2
    /// </summary>
    public void SetPurInfo2(int idx, bool limit, int nokori)
    {
        // limit marks the entry as limited, and nokori is its remaining stock. A negative nokori
        // hides the badge and lifts the cap on the multiplier.
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.SetPurInfo2(idx, limit, nokori);
    }

    /// <summary>
    /// 購入済み設定
    /// </summary>
    public void SetStamp(int idx, bool stamp)
    {
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.SetStamp(idx, stamp);
    }

    /// <summary>
    /// 押下可能化
    /// </summary>
    public void SetEnable(int idx, bool enable)
    {
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.SetEnable(idx, enable);
    }

    /// <summary>
    /// アイコン設定
    /// </summary>
    public void SetSprite(int idx, Sprite sp)
    {
        // Indices past the end of the list are ignored here. The other index-based setters have no
        // such check.
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.SetSprite(idx, sp);
    }

    /// <summary>
    /// 通貨設定
    /// </summary>
    public void SetYen(int idx, bool yen)
    {
        // yen picks the エン suffix over the 個 suffix when the title is not purchase.
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.SetYen(idx, yen);
    }

    /// <summary>
    /// 説明設定
    /// </summary>
    public void SetExplain(int idx, string explain)
    {
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.SetExplain(idx, explain);
    }

    /// <summary>
    /// 数量設定
    /// </summary>
    /// <param name="num"></param>
    public void SetNum(int idx, int num)
    {
        // Clamps num to the entry's stock when the stock is not negative, and remembers the result
        // per item ID for UpdatePur.
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.SetNum(idx, num);
    }

    /// <summary>
    /// 加算ボタン設定
    /// </summary>
    /// <param name="btn"></param>
    public void SetPlusBtn(int idx, bool btn)
    {
        // Turning the buttons on also resets the entry's multiplier to 1.
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.SetPlusBtn(idx, btn);
    }

    /// <summary>
    /// ポップタイトル
    /// </summary>
    /// <param name="type"></param>
    public void SetTitle(CpurchaseView.eType type)
    {
        // The title type also decides how prices look: only eType.purchase shows them with a yen
        // sign.
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.SetTitle(type);
    }

    /// <summary>
    /// 特記
    /// </summary>
    /// <param name="type"></param>
    public void SetLaw(CpurchaseView.eType type)
    {
        // Only eType.purchase switches the law display on. Every other type switches it off.
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.SetLaw(type);
    }

    /// <summary>
    /// 詳細ボタン及びポップ設定
    /// </summary>
    /// <param name="visible"></param>
    public void SetDetail(bool visible)
    {
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.SetDetail(visible);
    }
    
    /// <summary>
    /// 消費ジェム取得
    /// </summary>
    /// <param name="pushBtn"></param>
    /// <returns></returns>
    public int GetPayGem(int pushBtn)
    {
        // Returns the entry's unit price val. It is neither the pay field nor multiplied by the
        // multiplier.
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        return pt.GetPayGem(pushBtn);
    }

    /// <summary>
    /// ボタン有効化
    /// </summary>
    /// <param name="pushBtn"></param>
    /// <returns></returns>
    public bool GetEnable(int pushBtn)
    {
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        return pt.GetEnable(pushBtn);
    }

    /// <summary>
    /// 通貨を取得
    /// </summary>
    /// <param name="pushBtn"></param>
    /// <returns></returns>
    public bool GetYen(int pushBtn)
    {
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        return pt.GetYen(pushBtn);
    }

    /// <summary>
    /// 乗数を取得
    /// </summary>
    /// <param name="pushBtn"></param>
    /// <returns></returns>
    public int GetMultipl(int pushBtn)
    {
        // Returns the stored multiplier, which stays 0 for an entry until SetNum or
        // SetPlusBtn(true) sets it.
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        return pt.GetMultipl(pushBtn);
    }

    /// <summary>
    /// ボタンを取得
    /// </summary>
    /// <returns></returns>
    public int GetPushBtn(ref int type)
    {
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        // Returns the pressed entry index (row number plus scroll offset), or -1 when nothing was
        // pressed. The pressed button within the row, in eBtn order, is written to type.
        return pt.GetPushBtn(ref type);
    }

    /// <summary>
    /// 下ボタン
    /// </summary>
    /// <returns></returns>
    public int GetLowerBtn()
    {
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        // Reports the pressed button of the lower menu.
        return pt.GetLowerBtn();
    }

    /// <summary>
    /// 購入ボタン有効・無効
    /// </summary>
    /// <returns></returns>
    public bool GetBtnEnable()
    {
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        return pt.GetBtnEnable();
    }

    public void SetScrollPad(CbuttonCtrl pad)
    {
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.SetScrollPad(pad);
    }

    public void SetPadEventSystem(CmtUIEventSystem eventSystem)
    {
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        pt.SetPadEventSystem(eventSystem);
    }

    /// <summary>
    /// オブジェクト数指定
    /// </summary>
    /// <param name="num"></param>
    public void InitSetObjectNum(int num)
    {
        CguiPcPurchasePt pt = (_childInfo[(int)eChild.waku].gui) as CguiPcPurchasePt;
        // Allocates num empty entries, scrolls back to the top and reopens the window. Data set
        // before this call is lost.
        pt.InitSetObjectNum(num);
    }
}
