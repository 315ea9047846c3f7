/*
 * Shows a money amount counting up, with an icon layer placed beside it and a limit mark. The
 * limit mark appears only when SetGetMoney was given the limit flag, and only after counting
 * finishes. Init sets up the number's format. Open hides the mark and offsets itself and the mark
 * in opposite directions. Run repositions the icon by digit count each frame and opens the mark
 * once the count-up is over.
 */
using UnityEngine;

public class CguiReDspMoneyNum : CguiAe
{
	private enum eChild
	{
		limitMark	= 0,
		moneyNumber	,
		num			,
	}

	private enum eLayerIdx
	{
		moneyIcn	= 0,
		num			,
	}


	/// <summary>
	/// Set by SetGetMoney. It decides whether the limit mark is shown by Run and by AnimSkip.
	/// </summary>
	private bool _limit = false;
	private CguiReRewIcnFirst _limitIcn;

    //----------------------------------
    /// <summary>
    /// アニメスキップ
    /// </summary>
	public void AnimSkip()
	{
        for (int i = 0; i < _childInfo.Length; ++i)
        {
			bool limitIcn = false;
			CguiAe ae = _childInfo [i].gui as CguiAe;
			// Child 0 is the limit mark. It is skipped unless a limit is set, and when set it is
			// played with true as the second argument.
			if (i == 0) 
			{
				//リミットスキップ
				if (_limit)
					limitIcn = true;
				else
					continue;
			}
			ae.Hide (false);
			// Plays each child's open animation from its last frame, so it shows in its final
			// state.
			ae.Play (ae.GetOpenIndex (), limitIcn, ae.GetAe().GetAnimFrame(ae.GetOpenIndex()) - 1, false);
        }
	}
	//-----------------------------------
	/// <summary>
	/// 現在所持金NUMセット
	/// </summary>
	public void SetGetMoney(int value, float time,bool limit)
	{
		CguiNumberBase num = _childInfo [(int)eChild.moneyNumber].gui as CguiNumberBase;
		// The time value is passed to the number, which counts toward the value over that time.
		num.SetValue (value, time);
		_limit = limit;
	}

	public bool IsCountUp()
	{

		CguiNumberBase num = _childInfo [(int)eChild.moneyNumber].gui as CguiNumberBase;
		// Returns the number's counting state. Run treats false as counting finished.
		return num.IsCount ();
	}

	//フェード追加に伴う　処理
	public override void Open(float time = 0.0f)
	{
		base.Open(time);
		// The mark starts hidden and is opened later by Run. This panel shifts 33 left while the
		// mark sits 33 right of it.
		_childInfo [(int)eChild.limitMark].gui.Hide (true);
		SetPosition (new Vector3 (-33, 0, 0));
		_childInfo [(int)eChild.limitMark].gui.SetPosition (new Vector3 (33, 0, 0));
	}

	//----------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init()
	{
		base.Init ();

		CguiNumberBase num = _childInfo [(int)eChild.moneyNumber].gui as CguiNumberBase;
		// Uses comma grouping, centre anchoring and a digit offset of 42.
		num.InitSetComma (true);
		num.InitSetAnchor (CguiNumberBase.eAnchor.center);
		num.InitSetNumberOfs (42.0f);
	}

	//-----------------------------------
	/// <summary>
	/// 初回描画前処理
	/// </summary>
	protected override void Begin()
	{
		base.Begin ();

		_limitIcn = _childInfo [(int)eChild.limitMark].gui as CguiReRewIcnFirst;
		_limitIcn.SetTexType (CguiReRewIcnFirst.eType.limitItem);
	}

	//-----------------------------------
	/// <summary>
	/// 描画前更新
	/// </summary>
	protected override void Run ()
	{
		base.Run ();

        //金額の数によって桁の移動量を増やしていく
        CguiNumberBase num = _childInfo[(int)eChild.moneyNumber].gui as CguiNumberBase;
        float xPos = num.OffsetX;
        // Adds 7 to the icon offset above 3 digits and again above 6. A 7-digit amount such as
        // 1,234,567 gets +14.
        if(num.DigitCount > 3)
        {
            xPos += 7;
        }
        if (num.DigitCount > 6)
        {
            xPos += 7;
        }
        Vector3 moneyPos = new Vector3(xPos, 0, 0);
        _ae.SetLayerPosition(ConvLayerIdx((int)eLayerIdx.moneyIcn), moneyPos);

        //数え上げ完了したらlimitアイコンアニメを流す
        if(_limit && !IsCountUp() && _limitIcn != null && !_limitIcn.GetAe().Visible)
        {
            _childInfo[(int)eChild.limitMark].gui.Hide(false);
            _childInfo[(int)eChild.limitMark].gui.Open(0f);
        }
    }
}
