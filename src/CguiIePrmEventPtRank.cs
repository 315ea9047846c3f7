/*
 * Ranking variant of the event point display. It adds a third counter for the ranking, a hyphen
 * font shown in place of the number when the ranking is 0, and a ranking button that Begin
 * registers with the menu. The ranking is set at once with SetNow instead of through SetMax and
 * SetNext. Here SetEventNextPoint never triggers the completed state, and SetRewardComplete does
 * not set _hideNextPt. Open reapplies the hyphen state after the base Open.
 */
using UnityEngine;

//----=================----
//
//	条件を満たすまでの必要ptを表示情報_カンストのときは非表示
//　　ランキング
//
//----=================----
public class CguiIePrmEventPtRank : CguiIePrmEventPt
{
    /// <summary>
    /// Children 0 to 2 are number displays (numberNum is 3), and child 3, rankBtn, is the ranking
    /// button; num is 4.
    /// </summary>
    enum eChild
    {
        beginNumber,
        eventPt = 0,
        nextPt = 1,
        ranking = 2,
        endNumber,
        numberNum = 3,
        rankBtn = 3,
        num = 4
    }
    /// <summary>
    /// hyphon is font 0 and complete is font 1, unlike the base class, where complete is font 2.
    /// </summary>
    enum eFont
    {
        hyphon,
        complete,
        num
    }
    enum eRankValueIdx
    {
        eventPt,
        nextPt,
        ranking,
        num
    }
    public enum eBtnIdx
    {
        ranking,
        num
    }


    /// <summary>
    /// True when the last ranking passed in was 0.
    /// </summary>
    bool _hyphon;

    //==設定==
    public override void SetEventPoint(int point)
    {
        _value[(int)eRankValueIdx.eventPt].SetMax(point);
        _value[(int)eRankValueIdx.eventPt].SetNext(point, c_countTime);

    }
    public override void SetEventNextPoint(int point)
    {
        _value[(int)eRankValueIdx.nextPt].SetMax(point);
        _value[(int)eRankValueIdx.nextPt].SetNext(point, c_countTime);
		
    }
    public override void SetEventRanking(int ranking)
    {
        _hyphon = (ranking == 0);   //ランキング情報が０の時
        _value[(int)eRankValueIdx.ranking].SetNow(ranking);

        UpdateRankingGui();
    }

	//------------------------------------
	//  ボタン押下
	//------------------------------------
	public override int GetPushBtn()
	{
		// Returns the menu result, where the ranking button is slot 0 and -1 is expected when
		// nothing is pushed.
		return _menuCtrl.GetPushBtn();
	}

    protected override void SetRewardComplete()
    {
        // 報酬受け取り済みレイヤを表示
        _ae.SetLayerActive(ConvLayerIdx((int)eLayer.pt), false);

        // 全て達成フォントを表示
        CfontObject obj = _fontCtrl.GetFontObject((int)eFont.complete);
        obj.SetFontSize(18);
        obj.SetText("全て達成！");
        obj.SetColor(new Color(1f, 0.7843137f, 0.09803922f));

        _childInfo[(int)eChild.nextPt].gui.Hide(true);  // 次の報酬が必要ptはを隠す
    }

    protected override void InitValue()
    {
        // Three counters, eventPt, nextPt and ranking, matching children 0 to 2.
        _value = new Cvalue[(int)eRankValueIdx.num];
        for (int i = 0; i < _value.Length; i++)
        {
            _value[i] = new Cvalue();
        }

        // 数字を右寄せ
        for (int i = 0; i < (int)eChild.numberNum; i++)
        {
            if (i >= _childInfo.Length)
                break;

            CguiNumberBase givePt = _childInfo[i].gui as CguiNumberBase;
            givePt.InitSetAnchor(CguiNumberBase.eAnchor.right);
            givePt.InitSetNumberOfs(18f);
        }
    }
    protected override void CalcValue(float update)
    {
        // 数字計算 
        for (int i = 0; i < _value.Length; i++)
        {

            if (i >= _childInfo.Length)
                break;

            _value[i].Calc(update);
            CguiNumberBase value = _childInfo[i].gui as CguiNumberBase;

            int th =_value[i].GetNow();
            value.SetValue(th);
        }

    }

    void UpdateRankingGui()
    {
        // ランキングの値が０だったら
        _childInfo[(int)eChild.ranking].gui.Hide(_hyphon); //数値非表示
        _fontCtrl.GetFontObject(0).Hide(!_hyphon);  //ハイフン表示


    }

    public override void Open(float time = 0.0f)
    {
        base.Open(time);

        // Reapplied after base.Open so the visibility of the hyphen and the number matches the
        // last ranking.
        UpdateRankingGui();
    }

    protected override void Begin()
    {
        base.Begin();
        _menuCtrl.InitSetBtnNum((int)eBtnIdx.num);
        _menuCtrl.SetBtnInfo(0, _childInfo[(int)eChild.rankBtn].gui.GetButtonCtrl(), (int)eBtnIdx.ranking);

        CguiChangeSprite rankBtn = _childInfo[(int)eChild.rankBtn].gui as CguiChangeSprite;
        rankBtn.SetSprite(0, 1);    // イラレから変更

        //ハイフンフォント設定
        CfontObject obj = _fontCtrl.GetFontObject(0);   //style=0
        // The hyphen font is set up only when font object 0 exists, and its text comes from master
        // text entry 418.
        if (obj != null)
        {
            obj.SetAnchor(eFontAnchor.mr);
            obj.SetFontSize(25);
            obj.SetText(Cserver.GetMasterTextText(418));
        }
    }
}
