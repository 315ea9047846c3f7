/*
 * Shows an event point total and the points needed for the next reward as counters. The setters
 * pass targets to Cvalue objects, and Run advances them by the frame time, or by zero while
 * paused, and writes the current values to the number children. A next-point of 0 switches to a
 * completed state that hides the next-point number and shows a completion text. _hideNextPt
 * remembers that state so Open applies it again. The members are virtual so a subclass can add
 * more counters.
 */
using UnityEngine;

//----=================----
//
//	条件を満たすまでの必要ptを表示情報_カンストトは非表示
//
//----=================----
public class CguiIePrmEventPt : CguiAe
{
    /// <summary>
    /// Aliases share values: beginNumber and eventPt are 0, nextPt is 1, and endNumber, numberNum
    /// and num are 2, so children 0 and 1 are the number displays.
    /// </summary>
    enum eChild
    {
        beginNumber,
        eventPt = 0,
        nextPt = 1,
        endNumber,
        numberNum = 2,
        num = 2
    }
    enum eFont
    {
        dummy1,
        dummy2,
        /// <summary>
        /// complete is font index 2, after two entries that this class never reads.
        /// </summary>
        complete,
    }
    protected enum eLayer
    {
        pt,
    }
    enum eValueIdx
    {
        eventPt,
        nextPt,
        num
    }


    protected const float c_countTime = 0.2f;
    protected Cvalue[] _value;

	protected	bool	_hideNextPt;

    //==設定==
    public virtual void SetEventPoint(int  point)
    {
        _value[(int)eValueIdx.eventPt].SetMax(point);
        _value[(int)eValueIdx.eventPt].SetNext(point, c_countTime);

    }
    public virtual void SetEventNextPoint(int point)
    {
        _value[(int)eValueIdx.nextPt].SetMax(point);
        _value[(int)eValueIdx.nextPt].SetNext(point, c_countTime);
        // SetEventNextPoint(0) hides the next-point child, shows the completion font and sets
        // _hideNextPt.
        if (point==0)
        {
            // 全て達成状態にする
            SetRewardComplete();
        }

    }

    //ボタン押下
    public virtual int GetPushBtn()
    {
        return -1;
    }
	//設定ランキング
	public virtual void SetEventRanking(int ranking)
	{
	}

    public override void Open(float time = 0f)
    {
        base.Open(time);

		// Applies the completed state again after base.Open once it has been reached.
		if(_hideNextPt == true){
			SetRewardComplete();
		}
    }

    virtual protected void SetRewardComplete()
    {
        // 報酬受け取り済みレイヤを表示
        _ae.SetLayerActive(ConvLayerIdx((int)eLayer.pt), false);

        // 全て達成フォントを表示
        CfontObject obj = _fontCtrl.GetFontObject((int)eFont.complete);
        obj.SetFontSize(18);
        obj.SetText("全て達成！");
        obj.SetColor(new Color(1f, 0.7843137f, 0.09803922f));

        _childInfo[(int)eChild.nextPt].gui.Hide(true);  // 次の報酬が必要ptはを隠す
		_hideNextPt =	true;
    }

    virtual protected void InitValue()
    {
        _value = new Cvalue[(int)eValueIdx.num];
        for (int i = 0; i < _value.Length; i++)
        {
            _value[i] = new Cvalue();
        }

        // 数字を右寄せ
        for (int i = 0; i < (int)eChild.numberNum; i++)
        {
            // Stops early when the layout has fewer children than numbers, which keeps the index
            // in range.
            if (i >= _childInfo.Length)
                break;

            // Each number child must be a CguiNumberBase; it is right-anchored with a number
            // offset of 18.
            CguiNumberBase givePt = _childInfo[i].gui as CguiNumberBase;
            givePt.InitSetAnchor(CguiNumberBase.eAnchor.right);
            givePt.InitSetNumberOfs(18f);
        }
    }

    virtual protected void CalcValue(float update)
    {
        // 数字計算 
        for (int i = 0; i < _value.Length; i++)
        {

            // Counters beyond the last child are neither advanced nor shown.
            if (i >= _childInfo.Length)
                break;

            _value[i].Calc(update);
            CguiNumberBase value = _childInfo[i].gui as CguiNumberBase;

            value.SetValue(_value[i].GetNow());
        }

    }
    /*--------------------------------------------
		初期化
　　　----------------------------------------------*/
    protected override void Init()
    {
        base.Init();

        InitValue();
    }
    //------------------------------------
    //  実行
    //------------------------------------
    protected override void Run()
    {
        base.Run();

        float update = Ctime.GetUpdate();
        // While paused, the elapsed time is zero, so the counters hold still but are still
        // written.
        if (_pause) update = 0.0f;

        CalcValue(update);  //値計算
    }
}
