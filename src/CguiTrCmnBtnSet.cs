/// <summary>
/// Drives a button panel whose sell, fix and cancel buttons and two text children, count and setu,
/// appear in timed steps chosen by the display type given to SetDispType before Open. Open hides or
/// closes children at once and arms a step in _wait with _time at zero. Run adds the frame time to
/// _time and, once it passes Cdelay, reveals the next children and enables their buttons. Sell
/// mode, from its second Open on, reveals the sell button; select mode reveals fix and cancel, then
/// the setu text. SetText and SetBoxNum fill the setu and count fonts, whose fixed styles Begin
/// sets.
/// </summary>
public class CguiTrCmnBtnSet:CguiCoMnButton
{
	public CguiTrCmnBtnSet():base()
    { }

    public enum eBtn
    {
        sell,
        cancel,
        fix,
    }
    private enum eChild
    {
        sell,
        count,
        setu,
        cancel,
        fix,
    };

    public enum eDispType
    {
        non=-1,
        sell,
        select,
    };

    private enum eFont
    {
        num,
        slash,
        max,
    }
    /// <summary>
    /// Seconds Run waits after Open before revealing a step; the setu text waits this plus about
    /// 0.233 s.
    /// </summary>
    const float Cdelay=0.2f;
    eDispType _dispType;
    /// <summary>
    /// Set by the first Open in sell mode and not cleared in this class, so later sell Opens take
    /// the delayed reveal path.
    /// </summary>
    bool      _dispEnd;
    /// <summary>
    /// Reveal step for Run: -1 idle, 0 sell button pending, 1 fix and cancel pending, 2 setu text
    /// pending.
    /// </summary>
    int _wait;
    /// <summary>
    /// Seconds since the step was armed; it is not reset between steps 1 and 2, so the setu delay
    /// counts from Open.
    /// </summary>
    float _time;


    /// <summary>
    /// Restyles the setu font on every call and fills it from master text 447, formatted with num
    /// and yen as arguments 0 and 1.
    /// </summary>
    public void SetText(int num,int yen)
    {
        CguiChangeSprite ccs=(_childInfo[(int)eChild.setu].gui as CguiChangeSprite);

        CfontObject fo = ccs.GetFontObject((int)eFont.num);

        fo.SetFontSize(18);
        fo.SetLineSpacing(0.62f);
        fo.SetOutline(true);
        fo.SetOutlineOffset(new UnityEngine.Vector2(1f, 1f));
        fo.SetOutlineColor(new UnityEngine.Color(0f, (10f / 255f), (63f / 255f)));
        fo.SetAlphaReflection(true);
        fo.SetText(string.Format(Cserver.GetMasterTextText(447), num, yen));

        return;
    }
    public void SetDispType(CguiTrCmnBtnSet.eDispType type)
    {
        _dispType = type;
    }

    /// <summary>
    /// Writes num and max on either side of the slash, shrinking each to size 15 when it has four
    /// or more characters.
    /// </summary>
    public void SetBoxNum(int num,int max)
    { 
        CguiChangeSprite ccs = (_childInfo[(int)eChild.count].gui as CguiChangeSprite);
        CfontObject fo;
        string str=num.ToString();

        fo = ccs.GetFontObject((int)eFont.num);
        fo.SetText(str);
        // For example 999 has three characters and gets size 20, while 1000 has four and gets 15;
        // a minus sign counts as a character.
        if(4<=str.Length)
        {
            fo.SetFontSize(15);
        }
        else
        {
            fo.SetFontSize(20);
        }

        str = max.ToString();

        fo = ccs.GetFontObject((int)eFont.max);
        fo.SetText(str);
        if(str.Length<=3)
        {
            fo.SetFontSize(20);
        }
        else
        {
            fo.SetFontSize(15);
        }
        return;
    }
    /// <summary>
    /// Applies the display type after base Open; non hides every child except count and disables
    /// all three buttons.
    /// </summary>
    public override void Open(float time = 0)
    {
        base.Open(time);
        switch(_dispType)
        {
            case CguiTrCmnBtnSet.eDispType.non:
                _childInfo[(int)eChild.sell].gui.Hide(true);
                _childInfo[(int)eChild.fix].gui.Hide(true);
                _childInfo[(int)eChild.cancel].gui.Hide(true);
                _childInfo[(int)eChild.setu].gui.Hide(true);
                _menuCtrl.SetBtnEnable((int)eBtn.sell,false);
                _menuCtrl.SetBtnEnable((int)eBtn.fix, false);
                _menuCtrl.SetBtnEnable((int)eBtn.cancel, false);
            break;

            case CguiTrCmnBtnSet.eDispType.sell:
                // The first sell Open leaves the sell child as it is and only hides the others;
                // later sell Opens hide sell and arm step 0 so Run reveals it after Cdelay.
                if(!_dispEnd)
                {
                    _childInfo[(int)eChild.fix].gui.Hide(true);
                    _childInfo[(int)eChild.cancel].gui.Hide(true);
                    _childInfo[(int)eChild.setu].gui.Hide(true);
                    _dispEnd=true;
                }
                else
                {
                    _childInfo[(int)eChild.sell].gui.Hide(true);
                    _wait=0;
                    _time=0;
                    _childInfo[(int)eChild.fix].gui.Close();
                    _childInfo[(int)eChild.cancel].gui.Close();
                    _childInfo[(int)eChild.setu].gui.Hide(true);
                }
                _menuCtrl.SetBtnEnable((int)eBtn.fix, false);
                _menuCtrl.SetBtnEnable((int)eBtn.cancel, false);

            break;
            case CguiTrCmnBtnSet.eDispType.select:
                _childInfo[(int)eChild.sell].gui.Close();
                _menuCtrl.SetBtnEnable((int)eBtn.sell, false);

                _childInfo[(int)eChild.fix].gui.Hide(true);
                _childInfo[(int)eChild.cancel].gui.Hide(true);
                _childInfo[(int)eChild.setu].gui.Hide(true);
                // Arms step 1: Run shows fix and cancel after Cdelay, then the setu text in step
                // 2.
                _wait = 1;
                _time=0;
                // The count sits at the origin while selecting; step 0 in Run moves it to (0, -85)
                // when the sell button returns.
                _childInfo[(int)eChild.count].gui.SetPositionXY(UnityEngine.Vector3.zero);
                break;
        }
        // Resets the setu text to zeros on every Open, so callers set real values with SetText
        // afterwards.
        SetText( 0, 0);
        return;
    }
    /// <summary>
    /// Starts with no display type and no pending reveal step.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        _dispType = eDispType.non;
        _wait=-1;
        return ;
    }

    /// <summary>
    /// Anchors the count number middle-right and max middle-left so both meet at the slash from
    /// master text 14, then gives the sell, fix and cancel children their own sprite types.
    /// </summary>
    protected override void Begin()
    {

        base.Begin();

        CguiChangeSprite ccs = (_childInfo[(int)eChild.count].gui as CguiChangeSprite);
        CfontObject fo = ccs.GetFontObject((int)eFont.num);
        fo.SetAnchor(eFontAnchor.mr);
        fo = ccs.GetFontObject((int)eFont.slash);
        fo.SetFontSize(20);
        fo.SetText(Cserver.GetMasterTextText(14));
        fo = ccs.GetFontObject((int)eFont.max);
        fo.SetAnchor(eFontAnchor.ml);

        CguiTrToBtnList work;
        work = _childInfo[(int)eChild.sell].gui as CguiTrToBtnList;
        work.SetSpriteType(CguiTrToBtnList.eSprite.itukatu);
        work = _childInfo[(int)eChild.fix].gui as CguiTrToBtnList;
        work.SetSpriteType(CguiTrToBtnList.eSprite.baikyaku);
        work = _childInfo[(int)eChild.cancel].gui as CguiTrToBtnList;
        work.SetSpriteType(CguiTrToBtnList.eSprite.torikesi);

        return;
    }
    /// <summary>
    /// Checks the pending step before adding this frame's time, so a reveal happens on the first
    /// frame where the time already counted exceeds the delay.
    /// </summary>
    protected override void Run()
    {
        base.Run();
        if(_wait==0)
        {
            if(Cdelay<_time)
            {
                _childInfo[(int)eChild.sell].gui.Hide(false);
                _childInfo[(int)eChild.sell].gui.Open();
                _menuCtrl.SetBtnEnable((int)eBtn.sell, true);
                _childInfo[(int)eChild.count].gui.SetPositionXY(new UnityEngine.Vector3(0,-85));
                _wait=-1;
            }
        }
        else if(_wait==1)
        {
            if(Cdelay<_time)
            {
                _childInfo[(int)eChild.fix].gui.Hide(false);
                _childInfo[(int)eChild.fix].gui.Open();
                _menuCtrl.SetBtnEnable((int)eBtn.fix, true);
                _childInfo[(int)eChild.cancel].gui.Hide(false);
                _childInfo[(int)eChild.cancel].gui.Open();
                _menuCtrl.SetBtnEnable((int)eBtn.cancel, true);
                _wait=2;
            }
        }
        else if(_wait==2)
        {
            // About 0.433 s after the select Open, because _time keeps running from step 1.
            if(Cdelay+0.23333333f<_time)
            {
                _childInfo[(int)eChild.setu].gui.Hide(false);
                _childInfo[(int)eChild.setu].gui.Open();
                _wait=-1;
            }
        }

        // _time keeps growing even while _wait is -1; only Open resets it.
        _time+=Ctime.GetUpdate();

        return;
    }
}
