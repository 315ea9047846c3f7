/*
 * Player panel showing one of three detail pages (parameters, attack, title) beside a character
 * icon and a god icon, plus a chat bubble that closes itself. Sub-panels are reached through
 * GetChildGui as children of the first child, using indices set in Init and InitSetHost. Setters
 * push data into whichever child casts to the expected type; NextPage and UpdateDisp cycle the
 * page, and Empty hides everything until SetCommonInfo clears the empty state and UpdateDisp runs
 * again. Run closes the bubble once its timer, restarted by SetChatString, passes two seconds.
 */
using UnityEngine;
using mtUI = prironor.ui;

public class CguiMrBtnPlayer : CguiAe
{
    /// <summary>
    /// Seconds a chat message stays before Run closes it.
    /// </summary>
    const float c_dispChatTime = 2f;
    protected int _paramChildIdx;
    protected int _attackChildIdx;
    protected int _titleChildIdx;
    protected int _chatChildIdx;
    protected int _godChildIdx;
    protected int _charaChildIdx;

    protected int _pageIdx;
    private bool _empty;
    private int _rank;
    private string _rankStr;
    private float _chatTimer;

    public enum eBtnIdx
    {
        chara,
        god,
        num,
    }

    /// <summary>
    /// Host and guest parameter panels at 0 and 1, attack 2, title 3, chat 4, chara 5, god 6; Init
    /// copies these numbers into the index fields.
    /// </summary>
    private enum eMrChild
    {
        beginParam,
        hostParam = beginParam,
        guestParam,
        attack,
        title,
        endParam,
        paramNum = endParam - beginParam,
        chat = endParam,
        chara,
        god,
        num,
    }

    public virtual void InitSetHost(bool host) 
    {
        int paramChildIdx = 0;

        // Guests use the panel at 1; hosts, and panels never given a call, use 0.
        if (host == false)
        {
            paramChildIdx = (int)eMrChild.guestParam;
        }

        _paramChildIdx = paramChildIdx;
    }

    public void SetChatString(string str)
    {
        // Restarting the timer gives each new message the full display time.
        _chatTimer = 0;

        var parent = GetChildGui(_chatChildIdx) as CguiParent;
        if (parent != null)
        {
            var cs = parent.GetChild(0) as CguiChangeSprite;
            var font = cs.GetFontObject(0);
            font.SetFontSize(14f);
            font.SetText(str);

            eGuiState state = cs.GetState();
            var ae = parent.GetAe();
            // The bubble is opened only when not already showing, so a message arriving while open
            // just replaces the text.
            if (state == eGuiState.non || state == eGuiState.close || ae.Visible == false)
            {
                GetChildGui(_chatChildIdx).Open();
            }
        }
    }

    public void SetdispType(int dispType)
    {
    }

    public virtual void SetCommonInfo(int rank, string name, int virtue, string comment, bool sub)
    {
        // Clears the state set by Empty; the panels stay hidden until UpdateDisp runs.
        _empty = false;

        //アイコンに乗せる数値を作る
        string rankStr = GetRankStr(rank);

        var param = GetChildGui(_paramChildIdx) as CguiMsPrmPlayer;
        if (param != null)
        {
            param.SetCommonInfo(rankStr, name, virtue, comment);
        }

        var atk = GetChildGui(_attackChildIdx) as CguiMsAtkPlayer;
        if (atk != null)
        {
            atk.SetCommonInfo(rankStr, name, virtue, comment);
        }

        var title = GetChildGui(_titleChildIdx) as CguiMsTitlePlayer;
        if (title != null)
        {
            title.SetCommonInfo(rankStr, name, virtue, comment);
        }
    }

    protected virtual string GetRankStr(int rank)
    {
        // The label is rebuilt only when the rank changes, and Init sets _rank to -1 so the first
        // call always builds it: two master texts followed by the number, e.g. rank 25 appends 25.
        if (_rank != rank)
        {
            _rank = rank;
            _rankStr = Cserver.GetMasterTextText(12);
            _rankStr += Cserver.GetMasterTextText(13);
            _rankStr += rank.ToString();
        }

        return _rankStr;
    }

    public void SetChara(int id, Sprite charaTex, int charaLv, Sprite element)
    {
        var target = GetChildGui(_charaChildIdx) as CguiCoIcnChara;
        target.SetCharaInfo(id, charaLv, charaTex, null);
        target.SetElement(element);
    }

    public void SetGodParam(Sprite godTex, Sprite element, int lv, int rare, int godId)
    {
        var target = GetChildGui(_godChildIdx) as CguiCoIcnGod;
        target.SetGod(godTex, godId, false, false);
        target.SetLevel(lv);
        target.SetRare(rare, true);
        target.SetElement(element);
    }

    public void SetGodIcon(Sprite icon)
    {
    }

    public void SetCharaIcon(Sprite icon)
    {
    }

    public void SetGodElement(Sprite icon)
    {
    }

    public void SetCharaElement(Sprite icon)
    {
    }

    public void SetAttackIcon(Sprite main, Sprite sub)
    {
        var target = GetChildGui(_attackChildIdx) as CguiMsAtkPlayer;
        if (target != null)
        {
            target.SetAttackIcn(main, sub);
        }

        var param = GetChildGui(_paramChildIdx) as CguiMsPrmPlayer;
        if (param != null)
        {
            param.SetAttackIcn(main, sub);
        }
    }

    public void SetParamInfo(int hp, float speed, int def, bool reflect)
    {
        var target = GetChildGui(_paramChildIdx) as CguiMsPrmPlayer;
        if (target != null)
        {
            target.SetParamInfo(hp, speed, def, reflect);
        }
    }

    public void SetAttackInfo(int mainAtk, int hitNum, int subAtk, int subNum, string skillName, int skillTurn)
    {
        var target = GetChildGui(_attackChildIdx) as CguiMsAtkPlayer;

        if (target != null)
        {
            target.SetAtkInfo(mainAtk, hitNum, subAtk, subNum, skillName, skillTurn);
        }
    }

    public void SetTitleIcon(string name, Sprite title, Sprite frame)
    {
        var target = GetChildGui(_titleChildIdx) as CguiMsTitlePlayer;
        if (target != null)
        {
            target.SetTitleInfo(name);
            target.SetTitleIcon(title, frame);
        }
    }

    public void SetBtnEnable(bool enable, bool iconEnable)
    {
        var chara = GetChildGui(_charaChildIdx) as CguiCoIcnChara;
        var god = GetChildGui(_godChildIdx) as CguiCoIcnGod;
        // Icon buttons follow iconEnable and the panel's own button follows enable; disabling
        // clears the panel button's state first.
        god.SetBtnEnable(iconEnable);
        chara.SetBtnEnable(iconEnable);
        if (enable == false)
        {
            _buttonCtrl.Clear();
        }
        _buttonCtrl.SetBtnEnable(enable);
    }

    public void SetIconInput(mtUI.CmtUIEventSystem input)
    {
        var chara = GetChildGui(_charaChildIdx) as CguiCoIcnChara;
        var god = GetChildGui(_godChildIdx) as CguiCoIcnGod;
        god.SetEventSystem(input);
        chara.SetEventSystem(input);
    }

    public void NextPage()
    {
        ++_pageIdx;
        UpdateDisp();
    }

    public void Empty()
    {
        _empty = true;
        for (int i = 0; i < (int)eMrChild.num; ++i)
        {
            GetChildGui(i).Hide(true);
        }
    }

    public virtual void UpdateDisp()
    {
        // Pages cycle through three panels; _pageIdx 4 gives 1, which shows attack.
        int curIdx = _pageIdx % 3;
        int target = -1;

        //全部非表示にして
        for (int i = 0; i < (int)eMrChild.chat; ++i)
        {
            // Hides children 0 to 3, both parameter panels, attack and title, leaving chat and the
            // icons alone.
            GetChildGui(i).Hide(true);
        }

        // An empty panel stays hidden, including the icons hidden by Empty.
        if (_empty)
        {
            return;
        }

        //出したいパラメータに応じて出す
        switch (curIdx)
        {
            case 0:
                target = _paramChildIdx;
                break;
            case 1:
                target = _attackChildIdx;
                break;
            case 2:
                target = _titleChildIdx;
                break;
        }

        if (target != -1)
        {
            GetChildGui(target).Hide(false);
        }

        // Character and god icons show on every page.
        GetChildGui(_charaChildIdx).Hide(false);
        GetChildGui(_godChildIdx).Hide(false);
    }

    public CmenuCtrl GetChildMenuCtrl()
    {
        return _childInfo[0].gui.GetMenuCtrl();
    }

    protected CguiObject GetChildGui(int index)
    {
        // All sub-panels sit under the first child, which must be a CguiParent; the index counts
        // within it.
        var parent = _childInfo[0].gui as CguiParent;
        return parent.GetChild(index);
    }

    public override void Open(float time = 0)
    {
        base.Open(time);

        // The bubble starts hidden until SetChatString opens it.
        GetChildGui(_chatChildIdx).Hide(true);
    }

    protected override void Begin()
    {
        base.Begin();

        // MenuCtrlへの登録
        var god = GetChildGui(_godChildIdx) as CguiCoIcnGod;
        var chara = GetChildGui(_charaChildIdx) as CguiCoIcnChara;
        god.SetBtnUse(true);
        chara.SetBtnUse(true);

        // Two buttons, each registered under its eBtnIdx value: chara 0, god 1.
        _menuCtrl.InitSetBtnNum(2);
        _menuCtrl.SetBtnInfo((int)eBtnIdx.god, GetChildGui(_godChildIdx).GetButtonCtrl(), (int)eBtnIdx.god);
        _menuCtrl.SetBtnInfo((int)eBtnIdx.chara, GetChildGui(_charaChildIdx).GetButtonCtrl(), (int)eBtnIdx.chara);

        GetChildGui(_chatChildIdx).SetPosition(new Vector3(0, 0, -200));
    }

    protected override void Init()
    {
        base.Init();
        _empty = false;
        _rank = -1;
        // Fixed child numbers matching eMrChild; _paramChildIdx is left to InitSetHost.
        _attackChildIdx = 2;
        _titleChildIdx = 3;
        _chatChildIdx = 4;
        _godChildIdx = 6;
        _charaChildIdx = 5;
    }

    protected override void Run()
    {
        base.Run();
        float updateTime = Ctime.GetUpdate();
        // While paused the chat timer does not advance, so the bubble stays open.
        if (_pause)
        {
            updateTime = 0;
        }

        // Past two seconds the bubble is closed if open or idle; the timer keeps running, so this
        // check repeats every frame.
        if (_chatTimer > c_dispChatTime)
        {
            eGuiState state = GetChildGui(_chatChildIdx).GetState();
            if (state == eGuiState.open || state == eGuiState.idle)
            {
                GetChildGui(_chatChildIdx).Close();
            }
        }

        _chatTimer += updateTime;
    }
}
