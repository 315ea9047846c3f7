/*
 * Top part that groups the event duration, the point or ranking parameters, the next-reward guide,
 * a button set and a rule button. SetType must be called before SetParam and Open, because both
 * pick the point or rank child from _Type, and Open hides the child not in use. GetPushBtn polls
 * the children in a fixed order and merges their results into one eBtn value. HideRuleBtn records
 * _hideRule so each later Open hides the rule button again.
 */
using UnityEngine;

//----=================----
//
//	  イベント：報酬U用スクリプト
//
//----=================----
public class CguiIeAll : CguiChangeSprite
{
    //ボタン用
    public enum eBtn
    {
        /// <summary>
        /// Values GetPushBtn returns: rank 0, reward 1, team 2, ikesu 3, gacha 4 and rule 5.
        /// </summary>
        rank,
        reward,
        team,
        ikesu,
        gacha,
		rule,
    };
    //layer
    enum eDurSprite
    {
        now,
        start,
        end,
		trade,
    };
    public enum eSeason
    {
        before,
        now,
        after
    }

    //type
    public enum eType
    {
        point,  //獲得ポイント
        ranking,    //獲得順位
    }
    /// <summary>
    /// Defaults to point, the first enum value, until SetType is called.
    /// </summary>
    private eType _Type;
    private bool _hideRule;

    enum eChild
    {
        nextset,
        duration,
        btnset,
        point,
		rank,
		rule,
    };
    enum eLayer
    {
        title,
        bg,
        frame
    }
    //== 取得 =================================

    //ボタンセットインスタンス取得
    public CguiIeBtnSet GetBtnSet()
    {
        return _childInfo[(int)eChild.btnset].gui as CguiIeBtnSet;
    }
    //次のボタン取得
    public CguiIeNext GetNextSet()
    {
        return _childInfo[(int)eChild.nextset].gui as CguiIeNext;
    }
    //ボタン押下
    public int GetPushBtn()
    {
        int btn = -1;

		// The rank child's result is returned unchanged, so its button 0 maps to eBtn.rank.
		btn = _childInfo[(int)eChild.rank].gui.GetMenuCtrl().GetPushBtn();

        if (btn < 0)    //ガチャ
        {
            btn = _childInfo[(int)eChild.btnset].gui.GetMenuCtrl().GetPushBtn();
            // Button-set indices are shifted by 2, so team, ikesu and gacha become 2, 3 and 4 in
            // eBtn.
            if (btn >= 0)
                btn += 2;

        }
        if (btn < 0)    //次の報酬
        {
            btn = _childInfo[(int)eChild.nextset].gui.GetMenuCtrl().GetPushBtn();
            // The next-reward button is shifted by 1, so its button 0 becomes eBtn.reward.
            if (btn >= 0)
                btn += 1;

        }
        if (btn < 0)
        {
            // The rule button is read through its own button control rather than a menu. When
            // ChangeButtonState(fix) returns true, eChild.rule (5) is returned, which equals
            // eBtn.rule.
            if (_childInfo[(int)eChild.rule].gui.GetButtonCtrl().ChangeButtonState(eButtonState.fix) == true)
                btn = (int)eChild.rule;
        }
        return btn;
    }

    //== 設定 =================================

    //表示パラメター設定
    public void SetParam(int point, int nextPoint, int ranking)
    {
        CguiIePrmEventPt child = null;
        // Only the child matching _Type receives the values. The calls are virtual, so a subclass
        // on that child applies its own overrides.
        switch (_Type)
        {
            case eType.point:
                child = _childInfo[(int)eChild.point].gui as CguiIePrmEventPt;
                break;
            case eType.ranking:
                child = _childInfo[(int)eChild.rank].gui as CguiIePrmEventPt;
                break;
        }
        child.SetEventPoint(point);
        child.SetEventNextPoint(nextPoint);
        child.SetEventRanking(ranking);

    }

    //表示種類をセット
    public void SetType(eType type)
    {
        _Type = type;
    }
    //表示期間をセット
    public void SetTime(string date, eSeason season)
    {
        CguiChangeSprite cgui = _childInfo[(int)eChild.duration].gui as CguiChangeSprite;
        // Does nothing if the duration child is not a CguiChangeSprite.
        if (cgui != null)
        {
            CfontObject obj = cgui.GetFontObject(0);
            obj.SetFontSize(20);
            obj.SetOutline(true);
            obj.SetOutlineColor(Color.white);
            obj.SetOutlineOffset(new Vector2(1.2f, 1.2f));
            obj.SetColor(new Color(0.2039216f, 0.5254902f, 0.9960784f));
            obj.SetAnchor(eFontAnchor.ml);
            obj.SetText(date);

            //layerにする
            switch (season)
            {
                case eSeason.now:
                    cgui.SetSprite((int)eDurSprite.now, 0);
                    cgui.SetLayerPosition((int)eLayer.title, Vector3.zero);
                    break;
                case eSeason.before:
                    cgui.SetSprite((int)eDurSprite.now, 1);
                    cgui.SetLayerPosition((int)eLayer.title, Vector3.zero);
                    break;
                case eSeason.after:
                    cgui.SetSprite((int)eDurSprite.now, 2);
                    cgui.SetLayerPosition((int)eLayer.title, new Vector3(115,0));
                    break;
            }
        }

    }
	//交換が無い場合隠す
	public void HideRuleBtn()
	{
		_childInfo[(int)eChild.rule].gui.Hide(true);
		_hideRule = true;
	}
    //== 表示 =================================
    public override void Open(float time = 0.0f)
    {
        base.Open(time);

        switch (_Type)
        {
            case eType.point:
                _childInfo[(int)eChild.rank].gui.Hide(true);
                break;
            case eType.ranking:
                _childInfo[(int)eChild.point].gui.Hide(true);
                break;
        }

		// Re-hides the rule button on every Open once HideRuleBtn has been called.
		if(_hideRule == true)
		{
			HideRuleBtn();
		}
    }

}
