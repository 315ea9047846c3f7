/*
 * Plays the result summary step by step: a success or failure icon, then clear time and size with
 * optional crown and record text, then the kanNum count and rate or a not-obtained note, then a
 * money count-up, and last the first-time reward item. _wait holds the stage and _timer the time
 * since the latest reveal; every reveal through IfAction resets the timer, so the thresholds in
 * Run are gaps between reveals. A failure ends after the not-obtained note, and a multiplayer
 * guest ends after the money. AnimSkip completes the current stage in one call.
 */
using UnityEngine;

public class CguiReRecDspSum : CguiAe
{
    /// <summary>
    /// Indices into _childInfo in this order; OpenActiveSetting hides the first num entries.
    /// </summary>
    private enum eChild
    {
        successIcn,
        failureIcn,

        time,
        size,
        newRecTxt,
        moneyTxt,
        notGetTxt,

        kanNum,
        rate,

        moneyNum,
        firstTxt,
        itemIcn,

        num
    }

    /// <summary>
    /// Stages kept in _wait; IsEndAnim treats end or anything later as finished.
    /// </summary>
    private enum eDispState
    {
        success = 0,
        result01_01,//撃破時間_討伐
        result01_02,
        result02,
        reward,
        end,

        num
    }

    /// <summary>
    /// Handle of the looping money count sound, or -1 when none is playing; when counting finishes
    /// or is skipped, the loop is stopped and a one-shot sound plays instead.
    /// </summary>
    private int _countSeID;
    private bool _success;//クリアしたか
    private bool _multiGuest;
	private bool _newRecord;
    private bool _goldSize;
    private bool _already;//初取得ではない
    /// <summary>
    /// _moneyNum and _moneyLimit are kept so a skip can set the final money again without the count
    /// animation.
    /// </summary>
    private int _moneyNum;
    private bool _moneyLimit;

    private int _wait;
    /// <summary>
    /// Run advances only while this is at least zero; otherwise it measures the time since the
    /// latest reveal.
    /// </summary>
    private float _timer;

    ////////////////////////////
    // public.

	public CguiReRecDspSum()
	{
	}

    public void SetSuccess(bool clear)
    {
        _success = clear;
    }

    public void SetMultiGuest(bool multiGuest)
    {
        _multiGuest = multiGuest;
    }

    public void SetClearTime(int time, bool success)
    {
        CguiReRecPrmTime timeNode = _childInfo[(int)eChild.time].gui as CguiReRecPrmTime;

        timeNode.SetTime(time, success);
    }

    public void SetBossInfo(Sprite bossName, float size, bool newRecord, bool goldSize, bool success)
    {
        _newRecord = newRecord;
        _goldSize = goldSize;
        CguiReRecPrmSize sizeNode = _childInfo[(int)eChild.size].gui as CguiReRecPrmSize;

        sizeNode.SetBossInfo(bossName, size, goldSize, success);
    }

    public void SetBossInfo(Sprite bossName, int size, bool newRecord, bool goldSize)
    {
        _newRecord = newRecord;
        _goldSize = goldSize;
        CguiReRecPrmSize sizeNode = _childInfo[(int)eChild.size].gui as CguiReRecPrmSize;

        sizeNode.SetBossInfo(bossName, size, goldSize);
    }

    public void SetGetCanNum(int value)
    {
        CguiReDspKanNum kan = _childInfo[(int)eChild.kanNum].gui as CguiReDspKanNum;

        kan.SetGetCanNum(value);
    }

    public void SetStageRate(float rate)
    {
        CguiReRecPrmRate rateNode = _childInfo[(int)eChild.rate].gui as CguiReRecPrmRate;

        rateNode.SetStageRate(rate);
    }

    public void SetGetMoney(int value, bool limit, float time = 2.0f)
    {
        CguiReDspMoneyNum money = _childInfo[(int)eChild.moneyNum].gui as CguiReDspMoneyNum;

        // A zero amount gets zero time, so there is nothing to count up.
        if (value == 0)
        {
            time = 0.0f;
        }

        money.SetGetMoney(value, time, limit);

        _moneyNum = value;
        _moneyLimit = limit;
    }

    public void SetItemInfo(long masterId, Sprite itemTex, Sprite subTex, CguiCoIcnAll.eIconType itemType, 
        int value, bool clear, CguiReRewIcnFirst.eType getType, bool already, 
        Sprite elementTex, int lv, int starNum, Sprite[] ruiIcon)
    {
        CguiReRecDspItem icon = _childInfo[(int)eChild.itemIcn].gui as CguiReRecDspItem;
        // clear is passed as the obtained flag and the virtue layer stays off. The get effect
        // opens only for a first-time clear: already false with clear true gives true, and any
        // other pair gives false.
        icon.SetItemInfo(masterId, itemTex, subTex, itemType, value, getType, clear, already, 
            false, !already && clear, 
            null, elementTex, lv, starNum, ruiIcon);

        _already = already;

    }

    /// <summary>スキップ</summary>
    public void AnimSkip()
    {
        if (IsEndAnim() == true)
        {
            return;
        }

        // The private skip runs before the timer is zeroed, so any -0.4 hold it sets is replaced
        // and Run continues on the next frame.
        AnimSkip(_wait);
        _timer = 0.0f;
    }

    /// <summary>スキップ</summary>
    private void AnimSkip(int state)
    {
        // -1 keeps the current stage; any other value changes the stage and sets the timer to
        // -0.4.
        int nextState = -1;
        CguiAe ae = null;

        switch (state)
        {
            case (int)eDispState.success:
                if (_success == true)
                {
                    ae = _childInfo[(int)eChild.successIcn].gui as CguiAe;
                }
                else
                {
                    ae = _childInfo[(int)eChild.failureIcn].gui as CguiAe;
                }

                ae.Hide(false);

                // Starting at the frame count minus one leaves the icon on the last frame of its
                // open animation; every other skip below does the same.
                ae.Play(ae.GetOpenIndex(), false, ae.GetAe().GetAnimFrame(ae.GetOpenIndex()) - 1);
                nextState = (int)eDispState.result01_01;
                break;
            case (int)eDispState.result01_01://撃破時間_討伐
            // Both result01 stages finish everything in the first result block, including children
            // already shown, and then branch on success the same way Run does.
            case (int)eDispState.result01_02:
                {
                    CguiReRecPrmTime time = _childInfo[(int)eChild.time].gui as CguiReRecPrmTime;

                    time.Hide(false);

                    time.Play(time.GetOpenIndex(), false, time.GetAe().GetAnimFrame(time.GetOpenIndex()) - 1);

                    time.AnimSkip();

                    CguiReRecPrmSize size = _childInfo[(int)eChild.size].gui as CguiReRecPrmSize;

                    size.Hide(false);

                    size.Play(size.GetOpenIndex(), false, size.GetAe().GetAnimFrame(size.GetOpenIndex()) - 1);

                    size.AnimSkip();

                    // The record text is completed only when a record was set.
                    if (_newRecord == true)
                    {
                        ae = _childInfo[(int)eChild.newRecTxt].gui as CguiAe;

                        ae.Hide(false);

                        ae.Play(ae.GetOpenIndex(), false, ae.GetAe().GetAnimFrame(ae.GetOpenIndex()) - 1);
                    }

                    ae = _childInfo[(int)eChild.moneyTxt].gui as CguiAe;

                    ae.Hide(false);

                    ae.Play(ae.GetOpenIndex(), false, ae.GetAe().GetAnimFrame(ae.GetOpenIndex()) - 1);

                    if(_success == true)
                    {
                        CguiReDspKanNum kan = _childInfo[(int)eChild.kanNum].gui as CguiReDspKanNum;

                        kan.Hide(false);
                        kan.Play(kan.GetOpenIndex(), false, kan.GetAe().GetAnimFrame(kan.GetOpenIndex()) - 1);
                        kan.AnimSkip();

                        CguiReRecPrmRate rate = _childInfo[(int)eChild.rate].gui as CguiReRecPrmRate;

                        rate.Hide(false);

                        rate.Play(rate.GetOpenIndex(), false, rate.GetAe().GetAnimFrame(rate.GetOpenIndex()) - 1);

                        rate.AnimSkip();


                        nextState = (int)eDispState.result02;
                    }
                    else
                    {
                        ae = _childInfo[(int)eChild.notGetTxt].gui as CguiAe;

                        ae.Hide(false);

                        ae.Play(ae.GetOpenIndex(), false, ae.GetAe().GetAnimFrame(ae.GetOpenIndex()) - 1);

                        // A failure skips the money and reward stages.
                        nextState = (int)eDispState.end;
                    }

                }
                break;
            case (int)eDispState.result02:
                {
                    CguiReDspMoneyNum money = _childInfo[(int)eChild.moneyNum].gui as CguiReDspMoneyNum;

                    money.Hide(false);

                    money.Play(money.GetOpenIndex(), false, money.GetAe().GetAnimFrame(money.GetOpenIndex()) - 1);

                    money.AnimSkip();

                    // Setting the stored money again with zero time puts the final amount in
                    // place, and the count sound is replaced by the finishing sound, as Run does.
                    SetGetMoney(_moneyNum, _moneyLimit, 0.0f);
                    if (_countSeID != -1)
                    {
                        CsoundManagerCri.Instance.Stop(_countSeID);
                        _countSeID = -1;
                        CsoundManagerCri.Instance.Play(1047);
                    }


                    // A multiplayer guest has no reward stage, so the stage is left at result02
                    // and Run finishes it through its own result02 branch.
                    if (_multiGuest == false)
                    {
                        nextState = (int)eDispState.reward;
                    }
                }
                break;
            case (int)eDispState.reward:
                {
                    ae = _childInfo[(int)eChild.firstTxt].gui as CguiAe;

                    ae.Hide(false);

                    ae.Play(ae.GetOpenIndex(), false, ae.GetAe().GetAnimFrame(ae.GetOpenIndex()) - 1);


                    CguiReRecDspItem item = _childInfo[(int)eChild.itemIcn].gui as CguiReRecDspItem;

                    item.Hide(false);

                    item.Play(item.GetOpenIndex(), false, item.GetAe().GetAnimFrame(item.GetOpenIndex()) - 1);

                    item.AnimSkip();

                    nextState = (int)eDispState.end;
                }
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
            _childInfo[i].gui.Hide(true);
        }
    }

    /// <summary>
    /// Shows and opens the child only when its animation object is not visible, and returns true in
    /// that case; Run uses the true result to reset _timer and often to play a sound.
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

        // Opening hides every child and restarts from the success stage.
        _wait = (int)eDispState.success;
    }

    protected override void Init()
    {
        base.Init();
        _countSeID = -1;
        _wait = (int)eDispState.success;
		// _newRecord starts true, so the record text shows unless one of the SetBossInfo overloads
		// sets it false.
		_newRecord = true;
    }

    protected override void Run()
    {
        base.Run();
		float delta = Ctime.GetUpdate();

		// While paused the timer is frozen, so none of the thresholds below can be reached.
		if (_pause == true)
		{
			delta = 0.0f;
		}

        // Nothing advances during a skip hold or after end.
        if ((IsEndAnim() == false) && (_timer >= 0.0f))
        {
            if (_wait == (int)eDispState.success)
            {
                bool end = false;
                CguiReRecIcnSuccess ae = null;
                if (_success == true)
                {
                    ae = _childInfo[(int)eChild.successIcn].gui as CguiReRecIcnSuccess;

                    if (IfAction(eChild.successIcn) == true)
                    {
                        _timer = 0.0f;
                    }
                    // Sound 25 plays in the frame where the timer crosses from zero or below to
                    // above zero. On the reveal frame the timer is reset to 0, so with a delta of
                    // 0.016 the sum 0 + 0.016 is above 0 while 0 <= 0, and it plays once in that
                    // frame.
                    if(_timer + delta > 0.0f && _timer <= 0.0f)
                    {
                        CsoundManagerCri.Instance.Play(25);
                    }

                    // The icon's own end is not enough; the timer must also be above 1.0 since the
                    // icon appeared.
                    if (ae.IsEndAnim() == true && _timer > 1.0f)
                    {
                        end = true;
                    }
                }
                else
                {
                    ae = _childInfo[(int)eChild.failureIcn].gui as CguiReRecIcnSuccess;

                    if (IfAction(eChild.failureIcn) == true)
                    {
                        _timer = 0.0f;
                    }

                    if (ae.IsEndAnim() == true && _timer > 1.0f)
                    {
                        end = true;
                    }
                }

                if (end == true)
                {
                    _wait = (int)eDispState.result01_01;
                }
            }
            else if (_wait == (int)eDispState.result01_01)
            {
	            if (IfAction(eChild.time) == true)
	            {
                    CsoundManagerCri.Instance.Play(94);
                    _timer = 0.0f;
                }
                // The size appears 0.2 after the time; 0.5 after the size appears, the crown and
                // the record text are tried.
                if (_timer >= 0.2f)
                {
                    if (IfAction(eChild.size) == true)
                    {
                        CsoundManagerCri.Instance.Play(94);
                        _timer = 0.0f;
                    }
                    else if (_timer >= 0.5f)
                    {
	                    bool goldAura = false;
                        CguiReRecPrmSize size = _childInfo[(int)eChild.size].gui as CguiReRecPrmSize;
						//金のサイズなら王冠を表示
						if (_goldSize == true && size.PlayCrown() == true)
						{
	                        goldAura = true;
	                    }

						//更新しているなら、記録更新を表示
						if (_newRecord == true && IfAction(eChild.newRecTxt) == true)
						{
							goldAura = true;
						}
	                    // If the crown or the record text started, the timer resets and this check
	                    // runs again 0.5 later; the stage moves on once neither reports a new
	                    // start.
	                    if (goldAura == true)
	                    {
                            CsoundManagerCri.Instance.Play(94);
                            _timer = 0.0f;
                        }
                        else
                        {
                            _wait = (int)eDispState.result01_02;
                        }
                    }
                }
            }
            else if (_wait == (int)eDispState.result01_02)
            {
                if (IfAction(eChild.moneyTxt) == true)//交換所と入手アイテムの表示
                {
                    CsoundManagerCri.Instance.Play(94);
                    _timer = 0.0f;
                }
                else if (_success == true)//勝利
                {
                    // On success the kanNum count appears 0.2 after the money text and the rate
                    // 0.2 after that, and the money stage follows 0.7 after the rate.
                    if (_timer > 0.2f)
                    {
                        if (IfAction(eChild.kanNum) == true)
                        {
                            CsoundManagerCri.Instance.Play(94);
                            _timer = 0.0f;
                        }
                        else if (IfAction(eChild.rate) == true)
                        {
                            CsoundManagerCri.Instance.Play(94);
                            _timer = 0.0f;
                        }
                        else if (_timer > 0.7f)
                        {
                            _wait = (int)eDispState.result02;
                            _timer = 0.0f;
                        }
                    }
                }
                else//敗北
                {
                    // On failure the not-obtained text appears after 0.2, and the sequence ends
                    // 0.7 later.
                    if (_timer > 0.2f)
                    {
                        if (IfAction(eChild.notGetTxt) == true)
                        {
                            _timer = 0.0f;
                        }
                        else if (_timer > 0.7f)
                        {
                            _wait = (int)eDispState.end;
                            _timer = 0.0f;
                        }
                    }
                }
            }
            else if (_wait == (int)eDispState.result02)
            {
                CguiReDspMoneyNum money = _childInfo[(int)eChild.moneyNum].gui as CguiReDspMoneyNum;

                if (IfAction(eChild.moneyNum) == true)
                {
                    _timer = 0.0f;
                    // The looping count sound starts only for a positive amount, and only if none
                    // is already playing.
                    if (_countSeID == -1 && _moneyNum > 0)//金額ﾛｰﾙ途中
                        _countSeID = CsoundManagerCri.Instance.Play(1046, true);
                }
                else if (!money.IsCountUp())
                {
                    // While counting, the timer is held at zero below, so this 0.5 is measured
                    // from the end of the count; a guest then ends, and anyone else goes on to the
                    // reward.
                    if (_timer > 0.5f)//金額
                    {
                        if (_multiGuest == true)
                        {
                            _wait = (int)eDispState.end;
                        }
                        else
                        {
                            _wait = (int)eDispState.reward;
                        }
                    }

                    // The loop is replaced by the finishing sound in the first frame the count
                    // reports done, before the 0.5 wait is over.
                    if (_countSeID != -1)//金額ﾛｰﾙ途中
                    {
                        CsoundManagerCri.Instance.Stop(_countSeID);
                        _countSeID = -1;
                        CsoundManagerCri.Instance.Play(1047);
                    }
                }
                else
                {
                    _timer = 0.0f;
                }
            }
            else if (_wait == (int)eDispState.reward)
            {
                if (IfAction(eChild.firstTxt) == true)
                {
                    CsoundManagerCri.Instance.Play(94);

					//初取得でない場合、先にアイテムアニメを表示させてしまう。
					if (_already == true)
					{
						IfAction(eChild.itemIcn);
					}

                    _timer = 0.0f;
                }
				// When the item was already obtained it opened together with the first-time text,
				// so here IfAction returns false and the stage ends 0.5 later without sound 96.
				// Otherwise the item opens here with sound 96 and the stage ends after another
				// 0.5.
				if (_timer > 0.5f)//初取得報酬
				{
					if(IfAction(eChild.itemIcn) == true)
					{
                        CsoundManagerCri.Instance.Play(96);
                        _timer = 0.0f;
					}
	                else
	                {
	                    _wait = (int)eDispState.end;
	                }
				}
            }
        }

        _timer += delta;
    }
}
