/*
 * Plays the result screen as a timed sequence that reveals one widget after another. Setters store
 * success, counts, names and special items in _dispInfo, while clear time and rate go straight to
 * their widgets. Item calls are forwarded to the nested CguiRewDspItem found in Init. Open lays
 * out the special slots, hides every child and picks the first state. Each Run frame then advances
 * through success, time, reward, the optional great, item, special and next, waiting on timers and
 * finished animations. AnimSkip jumps to the final layout.
 */
using UnityEngine;

public class CguiRewMnReward : CguiAe {
  enum eChild {
    chGreat,

    btnNext,

    chSuccess,
    chClearTime,
    timer,
    chNumber,
    chGet,
    canNumber,
    rateNumber,
    moneyNumber,

    dspItem,

    chSpecial,
    beginSpItem,
    spItem01 = beginSpItem,
    spItem02,
    spItem03,
    spItem04,
    endSpItem,
    spItemNum = endSpItem - beginSpItem,

    num = endSpItem
  }
  enum eFont {
    gateName,
    questName,
    beginCharaName,
    charaName01 = beginCharaName,
    charaName02,
    charaName03,
    charaName04,
    endCharaName,
    charaNameNum = endCharaName - beginCharaName,

    num = endCharaName
  }
  enum eLayer {
    mul,

    beginSpDummy,
    spDummy01 = beginSpDummy,
    spDummy02,
    spDummy03,
    spDummy04,
    endSpDummy,
    spDummyNum = endSpDummy - beginSpDummy,

    beginSpFontDummy,
    spFontDummy01 = beginSpFontDummy,
    spFontDummy02,
    spFontDummy03,
    spFontDummy04,
    endSpFontDummy,
    spFontDummyNum = endSpFontDummy - beginSpFontDummy,

    num = endSpFontDummy
  }

  enum eAnimState {
    sucsess,
    time,
    reward,
    great,
    item,
    special,
    next,
    end,

    non = -1,
  }

  /// <summary>
  /// These fields are read only when Open or the animation shows them, so the setters must run
  /// before Open.
  /// </summary>
  struct sDispInfo {
    public bool success;
    public bool great;
    public int canNum;
    public int money;

    public string gateName;
    public string questName;

    public sSpecialInfo[] spInfo;
  }
  public struct sSpecialInfo {
    public string name;
    public Sprite item;
  }

  float _timer;
  /// <summary>
  /// Holds the id of the looping count sound, or -1 when none plays; every stop resets it so a new
  /// loop can start.
  /// </summary>
  int _countSeID = -1;
  eAnimState _animState;
  sDispInfo _dispInfo;

  CguiRewDspItem _dspItem;

  public void SetGateName(string gate, string quest) {
    _dispInfo.gateName = gate;
    _dispInfo.questName = quest;
  }

  public void SetClearTime(int time) {
    CguiGaTimer timer = _childInfo[(int)eChild.timer].gui as CguiGaTimer;
    timer.SetTime(time, false);
  }

  public void SetCanNum(int can) {
    _dispInfo.canNum = can;
  }

  public void SetGateRate(float rate) {
    // Keeps one decimal as an integer for the one-decimal setup in Init; for example, 2.35 becomes
    // 23.
    rate *= 10;
    int value = (int)rate;

    CguiNumberBase num = _childInfo[(int)eChild.rateNumber].gui as CguiNumberBase;
    num.SetValue(value, 0);

    // Moves the mul layer left of the right-anchored number by 20 per extra digit, so 3 digits
    // give x = -50.
    float sft = (num.DigitCount - 1) * 20 + 10f;
    _ae.SetLayerPosition(ConvLayerIdx((int)eLayer.mul), new Vector3(-sft, 0, 0));
  }

  public void SetMoney(int money) {
    _dispInfo.money = money;
  }

  public void SetSuccess(bool success, bool great) {
    _dispInfo.success = success;
    _dispInfo.great = great;
  }

  public void SetItemInfo(Sprite[] item) {
  }

  /// <summary>
  /// Needs Init to have run, since _dspItem is found there.
  /// </summary>
  public void InitItemNum(int num) {
    _dspItem.InitSetObjectNum(num);
  }
  public void SetItemInfo(int index, Sprite hide, Sprite item) {
    _dspItem.SetItemInfo(index, hide, item);
  }

  public void SetSpecialInfo(sSpecialInfo[] specialInfo) {
  }
  public void InitSpecialNum(int num) {
    _dispInfo.spInfo = new sSpecialInfo[num];
  }
  public void SetSpecialInfo(int index, string name, Sprite item) {
    // Indexes at or past the count set by InitSpecialNum, and calls made before it, are ignored.
    if(_dispInfo.spInfo == null || index >= _dispInfo.spInfo.Length) { return; }

    _dispInfo.spInfo[index].item = item;
    _dispInfo.spInfo[index].name = name;
  }

  /// <summary>
  /// Jumps every child to the last frame of its open animation and leaves chGreat hidden unless
  /// great. The second loop re-hides special slots that have no data, then the counts are set
  /// instantly and any count sound stops.
  /// </summary>
  public void AnimSkip() {
    for (int i = 0; i < _childInfo.Length; ++i) {
      if(i == (int)eChild.chGreat && !_dispInfo.great) { continue; }

      var gui = _childInfo[i].gui as CguiAe;
      gui.Hide(false);
      gui.Play(gui.GetOpenIndex(), false, gui.GetAe().GetAnimFrame(gui.GetOpenIndex()) - 1);
    }
    for(int i = 0; i < (int)eChild.spItemNum; ++i) {
      if (_dispInfo.spInfo == null || i >= _dispInfo.spInfo.Length) {
        _childInfo[(int)eChild.beginSpItem + i].gui.Hide(true);
      }
      else {
        _childInfo[(int)eChild.beginSpItem + i].gui.Hide(false);
        var font = _fontCtrl.GetFontObject((int)eFont.beginCharaName + i);
        font.SetText(_dispInfo.spInfo[i].name);
      }
    }

    
    _dspItem.AnimSkip();

    CguiNumberBase num = _childInfo[(int)eChild.canNumber].gui as CguiNumberBase;
    num.SetValue(_dispInfo.canNum, 0);
    num = _childInfo[(int)eChild.moneyNumber].gui as CguiNumberBase;
    num.SetValue(_dispInfo.money, 0);

    if (_countSeID != -1) {
      CsoundManagerCri.Instance.Stop(_countSeID);
      _countSeID = -1;
    }
    SetAnimState(eAnimState.end);
  }

  /// <summary>
  /// Acts as a one-shot trigger: it reveals and opens a child only while the child is still hidden
  /// from OpenActiveSetting, and returns true on that first call so Run can reset _timer once.
  /// </summary>
  bool IfAction(eChild child) {
    bool run = false;

    var ae = (_childInfo[(int)child].gui as CguiAe);
    var visible = ae.GetAe().Visible;
    if (!visible) {
      _childInfo[(int)child].gui.Hide(false);
      _childInfo[(int)child].gui.Open(0);
      run = true;
    }
    return run;
  }

  bool IsPlayEnd(eChild child) {
    bool end = !_childInfo[(int)child].gui.IsPlaying(-1);
    return end;
  }

  /// <summary>
  /// Each state times from zero, though Run still adds the current frame's step after the switch.
  /// </summary>
  void SetAnimState(eAnimState state) {
    _timer = 0;
    _animState = state;
  }

  /// <summary>
  /// Hides every child below eChild.num, which covers all named children, so IfAction can later
  /// reveal each one once.
  /// </summary>
  void OpenActiveSetting() {
    for (int i = 0; i < (int)eChild.num; ++i) {
      _childInfo[i].gui.Hide(true);
    }

    _ae.SetLayerActive(ConvLayerIdx((int)eLayer.mul), false);
  }

  public override void Open(float time) {
    base.Open(time);

    {
      int i;
      var font = _fontCtrl.GetFontObject((int)eFont.gateName);
      font.SetText(_dispInfo.gateName);
      font = _fontCtrl.GetFontObject((int)eFont.questName);
      font.SetText(_dispInfo.questName);

      if (_dispInfo.spInfo != null) {
        const float x = 143;
        const float o = x;
        // Centers the special items 143 apart around x = 214.5, e.g. 4 items start at x = 0 and 1
        // item sits at 214.5.
        float ofs = o + x / 2 - (_dispInfo.spInfo.Length - 1) * x / 2;
        for (i = 0; i < _dispInfo.spInfo.Length; ++i) {
          var item = _childInfo[(int)eChild.beginSpItem + i].gui as CguiRewGetItem;
          item.SetSprite(_dispInfo.spInfo[i].item);

          _ae.SetLayerPosition(ConvLayerIdx((int)eLayer.beginSpDummy + i), new Vector3(ofs, 0, 0));
          _ae.SetLayerPosition(ConvLayerIdx((int)eLayer.beginSpFontDummy + i), new Vector3(ofs, 0, 0));
          ofs += x;
        }
      }
    }

    OpenActiveSetting();
    // A failed run skips the success banner and starts at the clear time.
    if (_dispInfo.success) {
      SetAnimState(eAnimState.sucsess);
    }
    else {
      SetAnimState(eAnimState.time);
    }
  }
  protected override void Init() {
    base.Init();
    _timer = 0;
    _countSeID = -1;
    _animState = eAnimState.non;

    _dispInfo = new sDispInfo();

    // The item grid is the first child of the dspItem child, not that child itself.
    _dspItem = _childInfo[(int)eChild.dspItem].gui.GetChildInfo(0).gui as CguiRewDspItem;

    {
      // All three counters are right-anchored with 20 spacing, and only the rate shows one
      // decimal.
      CguiNumberBase num = _childInfo[(int)eChild.canNumber].gui as CguiNumberBase;
      num.InitSetDecimal(0, 0);
      num.InitSetAnchor(CguiNumberBase.eAnchor.right);
      num.InitSetNumberOfs(20);
      num = _childInfo[(int)eChild.rateNumber].gui as CguiNumberBase;
      num.InitSetDecimal(1, 10f);
      num.InitSetAnchor(CguiNumberBase.eAnchor.right);
      num.InitSetNumberOfs(20);
      num = _childInfo[(int)eChild.moneyNumber].gui as CguiNumberBase;
      num.InitSetDecimal(0, 0);
      num.InitSetAnchor(CguiNumberBase.eAnchor.right);
      num.InitSetNumberOfs(20);
    }
  }

  protected override void Begin() {
    base.Begin();

    
    {
      int i;

      // Sizes follow eFont order: gate name 36, quest name 24, and the four character names 16.
      var fontSize = new float[] {36, 24, 16, 16, 16, 16};
      for (i = 0; i < fontSize.Length; ++i) {
        var font = _fontCtrl.GetFontObject(i);
        if (font != null) {
          font.SetFontSize(fontSize[i]);
          font.SetAnchor(eFontAnchor.mc);
        }
      }
    }
    

    // button
    {
      CguiMenuCtrl menu = _menuCtrl;

      // The menu holds one button, the next button.
      _menuCtrl.InitSetBtnNum(1);
      menu.SetBtnInfo(0, _childInfo[(int)eChild.btnNext].gui.GetButtonCtrl(), 0);
    }
  }

  protected override void Run() {
    base.Run();

    float fall = Ctime.GetUpdate() * _animSpeed;
    if (_pause) { fall = 0; }

    switch (_animState) {
      case eAnimState.sucsess:
        if(IfAction(eChild.chSuccess)) {
          _timer = 0;
        }

        // Plays the sound once as _timer crosses 0.2 s, and moves on after 1 s.
        if (_timer + fall >= 0.2f && _timer < 0.2f) {
          CsoundManagerCri.Instance.Play((int)eSound.voiceId.RewSeA01);
        }

        if(_timer > 1) {
          SetAnimState(eAnimState.time);
        }
        break;
      case eAnimState.time:
        // Shows the clear-time label, then the timer once the label finishes, and waits 0.5 s from
        // the timer's reveal.
        IfAction(eChild.chClearTime);
        if (IsPlayEnd(eChild.chClearTime)) {
          if(IfAction(eChild.timer)) {
            _timer = 0;
          }

          if (_timer > 0.5f) {
            SetAnimState(eAnimState.reward);
          }
        }
        break;
      case eAnimState.reward:
        // Reveals the get label, then the count label, then the can count, which counts up over
        // 0.5 s with a looping sound. Each later step waits 0.5 s after the previous reveal,
        // because every reveal resets _timer.
        IfAction(eChild.chGet);
        if (IsPlayEnd(eChild.chGet)) {
          IfAction(eChild.chNumber);
          if (IsPlayEnd(eChild.chNumber)) {
            if (IfAction(eChild.canNumber)) {
              CguiNumberBase num = _childInfo[(int)eChild.canNumber].gui as CguiNumberBase;
              num.SetValue(_dispInfo.canNum, 0.5f);
              if(_countSeID == -1) {
                _countSeID = CsoundManagerCri.Instance.Play((int)eSound.voiceId.RewSeA05, true);
              }
              _timer = 0;
            }
            else if (_timer > 0.5f) {
              // The rate appears with its mul sign and silences the can count sound.
              if (IfAction(eChild.rateNumber)) {
                if (_countSeID != -1) {
                  CsoundManagerCri.Instance.Stop(_countSeID);
                  _countSeID = -1;
                }
                _ae.SetLayerActive(ConvLayerIdx((int)eLayer.mul), true);
                _timer = 0;
              }
              else if (IfAction(eChild.moneyNumber)) {
                CguiNumberBase num = _childInfo[(int)eChild.moneyNumber].gui as CguiNumberBase;
                num.SetValue(_dispInfo.money, 0.5f);
                if (_countSeID == -1) {
                  _countSeID = CsoundManagerCri.Instance.Play((int)eSound.voiceId.RewSeA05, true);
                }
                _timer = 0;
              }
              else {
                if(_countSeID != -1) {
                  CsoundManagerCri.Instance.Stop(_countSeID);
                  _countSeID = -1;
                }
                if (_dispInfo.great) {
                  SetAnimState(eAnimState.great);
                }
                else {
                  SetAnimState(eAnimState.item);
                }
              }
            }
          }
        }
        break;
      case eAnimState.great:
        if (IfAction(eChild.chGreat)) {
          CsoundManagerCri.Instance.Play((int)eSound.voiceId.RewSeA01);
        }

        if (_timer > 1) {
          SetAnimState(eAnimState.item);
        }
        break;
      case eAnimState.item:
        IfAction(eChild.dspItem);
        // The grid times its own reveal in CguiRewDspItem.Run; this state only waits for it.
        if (_dspItem.IsEndItemOpen()) {
          SetAnimState(eAnimState.special);
        }
        break;
      case eAnimState.special:
        IfAction(eChild.chSpecial);
        if (IsPlayEnd(eChild.chSpecial)) {
          // All special slots open in the same frame once the first slot has stopped playing. With
          // no special data, the state moves on once 1 s has passed since it began.
          if(_dispInfo.spInfo != null && IsPlayEnd(eChild.beginSpItem)) {
            for (int i = 0; i < _dispInfo.spInfo.Length; ++i) {
              if (IfAction((eChild.beginSpItem) + i)) {
                CfontObject font = _fontCtrl.GetFontObject((int)eFont.beginCharaName + i);
                font.SetText(_dispInfo.spInfo[i].name);
                _timer = 0;
              }
            }
          }

          if (_timer > 1) {
            SetAnimState(eAnimState.next);
          }
        }
        break;
      case eAnimState.next:
        // Shows the next button and ends, so later frames do nothing until a new Open.
        IfAction(eChild.btnNext);
        SetAnimState(eAnimState.end);
        break;
      case eAnimState.end:
        break;
      default:
        break;
    }

    _timer += fall;
  }
}
