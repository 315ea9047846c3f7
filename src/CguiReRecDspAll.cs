/*
 * Runs the record-result screen in three stages: Run reveals the title child, then the summary
 * child, then the touchNext child, each once through IfAction, and moves on when the previous one
 * finishes. The Set methods only pass result data to the title or summary child. _wait holds the
 * stage and _timer gates Run. A skip that finishes a stage sets the timer to -0.4, which holds Run
 * until the timer climbs back to zero, and a pause freezes the timer by using a zero delta.
 */
using UnityEngine;

public class CguiReRecDspAll : CguiAe
{
    /// <summary>
    /// Indices into _childInfo, so the children must be registered in this order; num is the count
    /// that OpenActiveSetting hides.
    /// </summary>
    private enum eChild
    {
		touchNext,
		title,
        sum,

        num
    }

    /// <summary>
    /// Stages held in _wait, in display order; IsEndAnim treats any value at or past end as
    /// finished, so a new stage must come before end.
    /// </summary>
    private enum eDispState
    {
        title = 0,
        sum,
        next,
        end,

        num
    }

    private int _wait;
    /// <summary>
    /// Run advances stages only while this is zero or above; a skip that advances sets it to -0.4
    /// to hold the next stage back briefly.
    /// </summary>
    private float _timer;

    ////////////////////////////
    // public.

	public CguiReRecDspAll()
	{
	}

    /// <summary>
    /// Each setter below only passes its data on, to the summary child or, for stage info, to the
    /// title child; if the child at that index is of another type, the as-cast gives null and the
    /// call throws.
    /// </summary>
    public void SetSuccess(bool clear)
    {
        CguiReRecDspSum sum = _childInfo[(int)eChild.sum].gui as CguiReRecDspSum;

        sum.SetSuccess(clear);
    }

    public void SetMultiGuest(bool guest)
    {
        CguiReRecDspSum sum = _childInfo[(int)eChild.sum].gui as CguiReRecDspSum;

        sum.SetMultiGuest(guest);
    }

    public void SetStageInfo(int ikesuNo, int gateNo, string stageName, string ikesuNoName, bool success)
    {
        CguiReRecDspTitle sum = _childInfo[(int)eChild.title].gui as CguiReRecDspTitle;

        sum.SetStageInfo(ikesuNo, gateNo, stageName, ikesuNoName, success);
    }
    public void SetClearTime(int time, bool success)
    {
        CguiReRecDspSum sum = _childInfo[(int)eChild.sum].gui as CguiReRecDspSum;

        sum.SetClearTime(time, success);
    }

    public void SetBossInfo(Sprite bossName, float size, bool newRecord, bool goldSize, bool success)
    {
        CguiReRecDspSum sum = _childInfo[(int)eChild.sum].gui as CguiReRecDspSum;

        sum.SetBossInfo(bossName, size, newRecord, goldSize, success);
    }

    public void SetBossInfo(Sprite bossName, int size, bool newRecord, bool goldSize)
    {
        CguiReRecDspSum sum = _childInfo[(int)eChild.sum].gui as CguiReRecDspSum;

        sum.SetBossInfo(bossName, size, newRecord, goldSize);
    }

    public void SetGetCanNum(int value)
    {
        CguiReRecDspSum sum = _childInfo[(int)eChild.sum].gui as CguiReRecDspSum;

        sum.SetGetCanNum(value);
    }

    public void SetStageRate(float rate)
    {
        CguiReRecDspSum sum = _childInfo[(int)eChild.sum].gui as CguiReRecDspSum;

        sum.SetStageRate(rate);
    }

    public void SetGetMoney(int value, bool limit, float time = 2.0f)
    {
        CguiReRecDspSum sum = _childInfo[(int)eChild.sum].gui as CguiReRecDspSum;

        sum.SetGetMoney(value, limit, time);
    }

    public void SetItemInfo(long masterId, Sprite itemTex, Sprite subTex, CguiCoIcnAll.eIconType itemType,
        int value, bool clear, CguiReRewIcnFirst.eType getType, bool already, 
        Sprite elementTex, int lv, int starNum, Sprite[] ruiIcon)
    {
        CguiReRecDspSum sum = _childInfo[(int)eChild.sum].gui as CguiReRecDspSum;

        sum.SetItemInfo(masterId, itemTex, subTex, itemType, value, clear, getType, already, 
            elementTex, lv, starNum, ruiIcon);
    }

    /// <summary>スキップ</summary>
    public void AnimSkip()
    {
        if (IsEndAnim() == true)
        {
            return;
        }
        
        // The timer is zeroed first, so if the stage does not advance Run carries on next frame;
        // when it does advance, the private overload overwrites this with -0.4.
        _timer = 0.0f;
        AnimSkip(_wait);
    }

    /// <summary>スキップ</summary>
    private void AnimSkip(int state)
    {
        int nextState = -1;

        switch (state)
        {
            case (int)eDispState.title:
                {
                    CguiReRecDspTitle title = _childInfo[(int)eChild.title].gui as CguiReRecDspTitle;

                    title.Hide(false);

                    // Starting the open animation at its frame count minus one leaves it on its
                    // last frame; a 30-frame animation starts at frame 29.
                    title.Play(title.GetOpenIndex(), false, title.GetAe().GetAnimFrame(title.GetOpenIndex()) - 1);

                    title.AnimSkip();

                    nextState = (int)eDispState.sum;
                }
                break;
            case (int)eDispState.sum:
                {
                    CguiReRecDspSum sum = _childInfo[(int)eChild.sum].gui as CguiReRecDspSum;

                    sum.Hide(false);

                    sum.Play(sum.GetOpenIndex(), false, sum.GetAe().GetAnimFrame(sum.GetOpenIndex()) - 1);

					sum.AnimSkip();

					// The summary's own AnimSkip finishes only its current stage on each call, so
					// this screen moves on only once the summary reports end; until then each skip
					// press steps the summary one stage further while _wait stays at sum.
					if (sum.IsEndAnim() == true)
					{
						nextState = (int)eDispState.next;
					}
                }
                break;
            case (int)eDispState.next:
                break;
            case (int)eDispState.end:
                break;
            default:
                break;
        }

        if (nextState != -1)
        {
            _wait = nextState;
            _timer = -0.4f;
        }
    }

    /// <summary>再生終了しているか</summary>
    public bool IsEndAnim()
    {
        return _wait >= (int)eDispState.end;
    }

    ////////////////////////////
    // private.

    /// <summary>関係するアクティブの初期設定</summary>
    private void OpenActiveSetting()
    {
        int i;

        for (i = 0; i < (int)eChild.num; i++)
        {
            // Every child starts hidden, so IfAction, which acts only on a child whose animation
            // object is not visible, can reveal each one in turn.
            _childInfo[i].gui.Hide(true);
        }
    }

    /// <summary>
    /// Shows and opens the child only when its animation object is not visible, and returns true in
    /// that case; Run uses it as a one-shot trigger that resets _timer when a child first appears.
    /// </summary>
    private bool IfAction(eChild child)
    {
        bool action = false;

        CguiAe ae = _childInfo[(int)child].gui as CguiAe;
        bool visible = ae.GetAe().Visible;

        if (visible == false)
        {
            _childInfo[(int)child].gui.Hide(false);
            _childInfo[(int)child].gui.Open(0.0f);

            action = true;
        }

        return action;
    }

    private bool IsPlayEnd(eChild child)
    {
        return _childInfo[(int)child].gui.IsPlaying(-1) == false ? true : false;
    }

    ////////////////////////////
    // virtual.

    public override void Open(float time = 0.0f)
    {
        base.Open(time);

        OpenActiveSetting();

        _wait = (int)eDispState.title;
    }

    protected override void Init()
    {
        base.Init();

        _wait = (int)eDispState.title;
    }

    protected override void Begin()
    {
        base.Begin();

        CguiReRecDspTitle title = _childInfo[(int)eChild.title].gui as CguiReRecDspTitle;
        title.SetSceneState(CguiReRecPtDspTitle.eSceneState.record);
    }

    protected override void Run()
    {
        base.Run();
		float delta = Ctime.GetUpdate();

		if (_pause == true)
		{
			delta = 0.0f;
		}

        // Nothing advances during the hold after a skip, or once the sequence has reached end.
        if ((IsEndAnim() == false) && (_timer >= 0.0f))
        {
            if (_wait == (int)eDispState.title)
            {
                if (IfAction(eChild.title) == true)
                {
                    _timer = 0.0f;
                }

                if (IsPlayEnd(eChild.title) == true)
                {
                    _wait = (int)eDispState.sum;
                }
            }
            else if (_wait == (int)eDispState.sum)
            {
                if (IfAction(eChild.sum) == true)
                {
                    _timer = 0.0f;
                }

                CguiReRecDspSum sum = _childInfo[(int)eChild.sum].gui as CguiReRecDspSum;
                if (sum.IsEndAnim() == true)
                {
                    _wait = (int)eDispState.next;
                }
            }
            else if (_wait == (int)eDispState.next)
            {
                // touchNext is opened and the stage jumps to end in the same frame, so nothing
                // waits on its animation.
                IfAction(eChild.touchNext);
                _wait = (int)eDispState.end;
            }
        }

        _timer += delta;
    }
}
