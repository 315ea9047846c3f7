/*
 * Builds and drives a vertically scrolling options panel of twelve settings: three volume bar
 * sets, one hit-severity stepper, seven on/off toggles and one time-range picker. Each public
 * getter or setter maps a display-order entry to its child slot through GetGuiNo, then casts that
 * child's gui to its gadget class, so the values live in the gadgets rather than here. Init builds
 * the child array from four template entries, and Begin writes the titles. UpdateSetInfo caches
 * heights and computes the scroll range, and UpdateScroll lays out every gadget by summing the
 * heights of the visible entries above it. Run locks touch and buttons while a bar pad, the time
 * picker or the panel itself is scrolling.
 */
using UnityEngine;

public class CguiOpDspOption : CguiScrollBase
{
    /// <summary>
    /// Display order from top to bottom; these values index _hideOrder and drive the height sums,
    /// and num (12) is the entry count.
    /// </summary>
    public enum eDispOrder
    {
        gameSound,
        menuSound,
        eventSound,
        hitSeverity,
        vibration,
        pushAp,
        pushBp,
        pushLimited,
        pushSchedule,
        pushInfo,
        reject,
        rejectTime,
        num
    };

    /// <summary>
    /// Kind of gadget for a display entry; non is what GetGuiDispType returns for an index outside
    /// eDispOrder, and the switches that use it then do nothing for that entry.
    /// </summary>
    private enum eDispGuiType
    {
        time,
        toggle,
        hit,
        bar,
        non = -1
    };

    /// <summary>
    /// Child slot layout, which differs from display order: the time picker is slot 0, the seven
    /// toggles are slots 1 to 7, the hit stepper is slot 8 and the three bars are slots 9 to 11,
    /// giving num 12. Each begin/end pair marks a group, so toggleNum is 8 - 1 = 7 and barNum is 12
    /// - 9 = 3. Several names share a value, such as rejectTime and beginTime at 0, or endToggle,
    /// beginHit and severity at 8.
    /// </summary>
    private enum eChild
    {
        beginTime = 0,
        rejectTime = 0,
        endTime,
        timeNum = endTime,

        beginToggle = endTime,
        vibration = beginToggle,
        ap,
        bp,
        limited,
        schedule,
        info,
        reject,
        endToggle,
        toggleNum = (endToggle - beginToggle),

        beginHit = endToggle,
        severity = beginHit,
        endHit,
        hitNum = (endHit - beginHit),

        beginBar = endHit,
        gameSound = beginBar,
        menuSound,
        eventSound,
        endBar,
        barNum = (endBar - beginBar),

        num = endBar
    };

    /// <summary>
    /// Indexes of the four template entries in _childInfo as it stands before Init replaces it, one
    /// per gadget kind.
    /// </summary>
    private enum eChildOrigin
    {
        timeSet = 0,
        toggleSet,
        hitSet,
        barSet
    };

    private struct sVolume
    {
        public float bgm, se, voice;
    };

    private struct sOptionInfo
    {
        public sVolume gameSound, menuSound, eventSound;
        public System.DateTime startTime, endTime;
        public int severity;
        public bool vibration, ap, bp, limited, schedule, info, reject;
    };

    /// <summary>
    /// Per display entry, true hides it; allocated in Init, so SetHideOption before Init throws,
    /// and read by GetToThisHeight, UpdateSetInfo and Open.
    /// </summary>
    private bool[] _hideOrder;

    // ディスプレイ縦サイズ
    private int cDispHeight = 900;

    /// <summary>
    /// Cached gadget heights, one per kind; setting turns true once SettingGuiHeight has filled
    /// them, so the gadgets are queried only once.
    /// </summary>
    private struct sGuiHeight
    {
        public bool setting;
        public float barHeight, hitHeight, timeHeight, toggleHeight;
    }
    private sGuiHeight _guiHeight;

    /// <summary>
    /// Set from outside through SetTimeScr; Run ORs it with the bar pad state to decide the touch
    /// lock.
    /// </summary>
    private bool _timeScr;

    //*****************************
    // コンストラクタ
    //*****************************
    public CguiOpDspOption() { }

    //*****************************
    // ストッパー
    //*****************************
    public void SetStopper(CbuttonCtrl pad)
    {
        // Reparents the given button under the reject-time gadget; passing false keeps its local
        // position, rotation and scale, so it moves with that gadget instead of holding its world
        // place.
        int idx = this.GetGuiNo((int)eDispOrder.rejectTime);
        pad.transform.SetParent(_childInfo[idx].gui.transform, false);
    }

    //*****************************
    // タイムスクロール状態セット
    //*****************************
    public void SetTimeScr(bool isScr)
    {
        _timeScr = isScr;
    }

    //*******************************
    // 時間選択ガジェット取得
    //*******************************
    public CguiOpPrmTimeSet GetTimeGui(eDispOrder order)
    {
        int idx = this.GetGuiNo((int)order);
        return (_childInfo[idx].gui as CguiOpPrmTimeSet);
    }

    //*****************************
    // 非表示項目の設定
    //*****************************
    public void SetHideOption(eDispOrder order, bool hide)
    {
        // Only the flag is stored; it takes effect on the next Open for visibility and on the next
        // UpdateSetInfo for scroll range and positions.
        _hideOrder[(int)order] = hide;
    }

    //*****************************
    // ゲーム内音量をGUIにセットする
    //*****************************
    public void SetVolumeGame(float bgm, float se, float voice)
    {
        // Writes the three rates into the bar set at the gameSound slot (9); the menu and event
        // variants below differ only in their slot, 10 and 11.
        int idx = this.GetGuiNo((int)eDispOrder.gameSound);
        CguiOpPrmBarSet gui = _childInfo[idx].gui as CguiOpPrmBarSet;
        gui.SetRate(CguiEvControlVol.eButton.bgm, bgm);
        gui.SetRate(CguiEvControlVol.eButton.se, se);
        gui.SetRate(CguiEvControlVol.eButton.voice, voice);
    }
    public float GetVolumeGame(CguiEvControlVol.eButton type)
    {
        // Reads one rate back from the same bar set, so it reflects any change the player made
        // with the bars.
        int idx = this.GetGuiNo((int)eDispOrder.gameSound);
        CguiOpPrmBarSet gui = _childInfo[idx].gui as CguiOpPrmBarSet;
        return gui.GetRate(type);
    }

    //*****************************
    // メニュー内音量をGUIにセットする
    //*****************************
    public void SetVolumeMenu(float bgm, float se, float voice)
    {
        int idx = this.GetGuiNo((int)eDispOrder.menuSound);
        CguiOpPrmBarSet gui = _childInfo[idx].gui as CguiOpPrmBarSet;
        gui.SetRate(CguiEvControlVol.eButton.bgm, bgm);
        gui.SetRate(CguiEvControlVol.eButton.se, se);
        gui.SetRate(CguiEvControlVol.eButton.voice, voice);
    }
    public float GetVolumeMenu(CguiEvControlVol.eButton type)
    {
        int idx = this.GetGuiNo((int)eDispOrder.menuSound);
        CguiOpPrmBarSet gui = _childInfo[idx].gui as CguiOpPrmBarSet;
        return gui.GetRate(type);
    }

    //*****************************
    // イベント内音量をGUIにセットする
    //*****************************
    public void SetVolumeEvent(float bgm, float se, float voice)
    {
        int idx = this.GetGuiNo((int)eDispOrder.eventSound);
        CguiOpPrmBarSet gui = _childInfo[idx].gui as CguiOpPrmBarSet;
        gui.SetRate(CguiEvControlVol.eButton.bgm, bgm);
        gui.SetRate(CguiEvControlVol.eButton.se, se);
        gui.SetRate(CguiEvControlVol.eButton.voice, voice);

    }
    public float GetVolumeEvent(CguiEvControlVol.eButton type)
    {
        int idx = this.GetGuiNo((int)eDispOrder.eventSound);
        CguiOpPrmBarSet gui = _childInfo[idx].gui as CguiOpPrmBarSet;
        return gui.GetRate(type);
    }

    //*****************************
    // ヒット演出のセット
    //*****************************
    public void SetHitSeverity(int severity)
    {
        // The hit gadget clamps the value into its own range, so GetHitseverity may return a
        // different number than was set here.
        int idx = this.GetGuiNo((int)eDispOrder.hitSeverity);
        CguiOpPrmHitSet gui = _childInfo[idx].gui as CguiOpPrmHitSet;
        gui.SetSeverity(severity);
    }
    public int GetHitseverity()
    {
        int idx = this.GetGuiNo((int)eDispOrder.hitSeverity);
        CguiOpPrmHitSet gui = _childInfo[idx].gui as CguiOpPrmHitSet;
        return gui.GetSeverity();
    }

    //*****************************
    // バイブレーションのセット
    //*****************************
    public void SetVibration(bool vibration)
    {
        // The toggle state is kept by the toggle gadget in slot 1; this class stores no copy.
        int idx = this.GetGuiNo((int)eDispOrder.vibration);
        CguiOpPrmToggleSet gui = _childInfo[idx].gui as CguiOpPrmToggleSet;
        gui.SetBtnOnOff(vibration);
    }

    //*****************************
    // バイブレーションの取得
    //*****************************
    public bool IsVibration()
    {
        int idx = this.GetGuiNo((int)eDispOrder.vibration);
        CguiOpPrmToggleSet gui = _childInfo[idx].gui as CguiOpPrmToggleSet;
        return gui.GetBtnOnOff();
    }

    //**************************
    // プッシュ通知受け取りのセット
    //**************************
    public void SetPushInfo(bool ap, bool bp, bool limited , bool schedule, bool info)
    {
        // Sets the five push toggles one lookup at a time: pushAp maps to slot 2, pushBp to 3,
        // pushLimited to 4, pushSchedule to 5 and pushInfo to 6.
        int idx = this.GetGuiNo((int)eDispOrder.pushAp);
        CguiOpPrmToggleSet gui = _childInfo[idx].gui as CguiOpPrmToggleSet;
        gui.SetBtnOnOff(ap);

        idx = this.GetGuiNo((int)eDispOrder.pushBp);
        gui = _childInfo[idx].gui as CguiOpPrmToggleSet;
        gui.SetBtnOnOff(bp);

        idx = this.GetGuiNo((int)eDispOrder.pushLimited);
        gui = _childInfo[idx].gui as CguiOpPrmToggleSet;
        gui.SetBtnOnOff(limited);

        idx = this.GetGuiNo((int)eDispOrder.pushSchedule);
        gui = _childInfo[idx].gui as CguiOpPrmToggleSet;
        gui.SetBtnOnOff(schedule);

        idx = this.GetGuiNo((int)eDispOrder.pushInfo);
        gui = _childInfo[idx].gui as CguiOpPrmToggleSet;
        gui.SetBtnOnOff(info);
    }
    public bool IsPushAp()
    {
        int idx = this.GetGuiNo((int)eDispOrder.pushAp);
        CguiOpPrmToggleSet gui = _childInfo[idx].gui as CguiOpPrmToggleSet;
        return gui.GetBtnOnOff();
    }
    public bool IsPushBp()
    {
        int idx = this.GetGuiNo((int)eDispOrder.pushBp);
        CguiOpPrmToggleSet gui = _childInfo[idx].gui as CguiOpPrmToggleSet;
        return gui.GetBtnOnOff();
    }
    public bool IsPushLimited()
    {
        int idx = this.GetGuiNo((int)eDispOrder.pushLimited);
        CguiOpPrmToggleSet gui = _childInfo[idx].gui as CguiOpPrmToggleSet;
        return gui.GetBtnOnOff();
    }
    public bool IsPushSchedule()
    {
        int idx = this.GetGuiNo((int)eDispOrder.pushSchedule);
        CguiOpPrmToggleSet gui = _childInfo[idx].gui as CguiOpPrmToggleSet;
        return gui.GetBtnOnOff();
    }
    public bool IsPushInfo()
    {
        int idx = this.GetGuiNo((int)eDispOrder.pushInfo);
        CguiOpPrmToggleSet gui = _childInfo[idx].gui as CguiOpPrmToggleSet;
        return gui.GetBtnOnOff();
    }

    //*****************************
    // 受け取り拒否のセット
    //*****************************
    public void SetReject(bool reject)
    {
        // reject maps to the last toggle slot, 7.
        int idx = this.GetGuiNo((int)eDispOrder.reject);
        CguiOpPrmToggleSet gui = _childInfo[idx].gui as CguiOpPrmToggleSet;
        gui.SetBtnOnOff(reject);
    }
    public bool IsReject()
    {
        int idx = this.GetGuiNo((int)eDispOrder.reject);
        CguiOpPrmToggleSet gui = _childInfo[idx].gui as CguiOpPrmToggleSet;
        return gui.GetBtnOnOff();
    }

    //*****************************
    // 受け取り拒否タイムのセット
    //*****************************
    public void SetPushRejectInfo(int[] startTime, int[] endTime)
    {
        // Hands both arrays straight to the time gadget at slot 0; their length and meaning are
        // defined by CguiOpPrmTimeSet.
        int idx = this.GetGuiNo((int)eDispOrder.rejectTime);
        CguiOpPrmTimeSet gui = _childInfo[idx].gui as CguiOpPrmTimeSet;
        gui.SetTime(startTime, endTime);
    }
    //*****************************
    // 受け取り拒否タイムの取得
    //*****************************
    public int[] GetPushRejectStart()
    {
        int idx = this.GetGuiNo((int)eDispOrder.rejectTime);
        CguiOpPrmTimeSet gui = _childInfo[idx].gui as CguiOpPrmTimeSet;
        return gui.GetStartTime();
    }
    public int[] GetPushRejectEnd()
    {
        int idx = this.GetGuiNo((int)eDispOrder.rejectTime);
        CguiOpPrmTimeSet gui = _childInfo[idx].gui as CguiOpPrmTimeSet;
        return gui.GetEndTime();
    }
    public int GetPushTimeBtn()
    {
        int idx = this.GetGuiNo((int)eDispOrder.rejectTime);
        CguiOpPrmTimeSet gui = _childInfo[idx].gui as CguiOpPrmTimeSet;
        // Passes through the GetPushBtn result of the time gadget's own menu controller.
        CmenuCtrl menu = gui.GetMenuCtrl();
        return menu.GetPushBtn();
    }

    //*****************************
    // 指定インデックスまでのY座標を取得
    //*****************************
    private float GetToThisHeight(int index)
    {
        // Returns the top offset of an entry by summing the heights of the visible entries above
        // it; an index below 0, or at or past num, gives 0. Example with nothing hidden, bar
        // height 460 and hit height 255: index 4 (vibration) gives 460 + 460 + 460 + 255 = 1635,
        // and hiding menuSound drops it to 1175.
        if (index < 0) return 0.0f;
        if (index >= (int)eDispOrder.num) return 0.0f;

        float height = 0;
        for (int i = 0; i < index; ++i)
        {
            if (_hideOrder[i]) continue;    // 非表示なら計算しない

            height += GetGuiHeight(i);
        }

        return height;
    }

    //*****************************
    // 高さ設定
    //*****************************
    private void SettingGuiHeight()
    {
        // Runs once; later changes to a gadget's height are not picked up, because nothing in this
        // class clears the flag.
        if (_guiHeight.setting) return;

        // Samples one child of each kind by child slot, not by display order (slots 9, 8, 0 and
        // 1); GetGuiHeight then uses that single height for every entry of the same kind.
        CguiOpPrmBarSet barGui = _childInfo[(int)eChild.gameSound].gui as CguiOpPrmBarSet;
        CguiOpPrmHitSet hitGui = _childInfo[(int)eChild.severity].gui as CguiOpPrmHitSet;
        CguiOpPrmTimeSet timeGui = _childInfo[(int)eChild.beginTime].gui as CguiOpPrmTimeSet;
        CguiOpPrmToggleSet toggleGui = _childInfo[(int)eChild.beginToggle].gui as CguiOpPrmToggleSet;

        _guiHeight.barHeight = barGui.GetGuiHeight();
        _guiHeight.hitHeight = hitGui.GetGuiHeight();
        _guiHeight.timeHeight = timeGui.GetGuiHeight();
        _guiHeight.toggleHeight = toggleGui.GetGuiHeight();
        _guiHeight.setting = true;
    }

    //*****************************
    // 各ガジェットにタイトルを設定
    //*****************************
    private void SettingGuiTitle()
    {
        // Walks display order, picks the title and description master text for each entry, then
        // dispatches on the gadget kind to write them.
        for (int i = 0; i < (int)eDispOrder.num; ++i)
        {

            int setNo = this.GetGuiNo(i);
            string title = string.Empty;
            string contain = string.Empty;
            string text = string.Empty;

            switch (i)
            {
                case (int)eDispOrder.gameSound:
                    title = Cserver.GetMasterTextText(147); //ゲーム内音量
                    contain = Cserver.GetMasterTextText(159);
                    break;

                case (int)eDispOrder.menuSound:
                    title = Cserver.GetMasterTextText(149); //メニュー内音量
                    contain = Cserver.GetMasterTextText(161);
                    break;

                case (int)eDispOrder.eventSound:
                    title = Cserver.GetMasterTextText(148); //イベント内音量
                    contain = Cserver.GetMasterTextText(160);
                    break;

                case (int)eDispOrder.hitSeverity:
                    title = Cserver.GetMasterTextText(150); //ヒット演出
                    contain = Cserver.GetMasterTextText(162);
                    break;

                case (int)eDispOrder.vibration:
                    title = Cserver.GetMasterTextText(151); //バイブレーション
                    contain = Cserver.GetMasterTextText(163);
                    break;

                case (int)eDispOrder.pushAp:
                    title = Cserver.GetMasterTextText(152); //AP回復
                    contain = Cserver.GetMasterTextText(164);
                    break;

                case (int)eDispOrder.pushBp:
                    title = Cserver.GetMasterTextText(153); //BP加算
                    contain = Cserver.GetMasterTextText(165);
                    break;

                case (int)eDispOrder.pushLimited:
                    title = Cserver.GetMasterTextText(154); //期間限定イベント告知
                    contain = Cserver.GetMasterTextText(166);
                    break;

                case (int)eDispOrder.pushSchedule:
                    title = Cserver.GetMasterTextText(155); //スケジュール
                    contain = Cserver.GetMasterTextText(167);
                    break;

                case (int)eDispOrder.pushInfo:
                    title = Cserver.GetMasterTextText(156); //お知らせ
                    contain = Cserver.GetMasterTextText(168);
                    break;

                case (int)eDispOrder.reject:
                    title = Cserver.GetMasterTextText(157); //受け取り拒否
                    contain = Cserver.GetMasterTextText(169);
                    break;

                case (int)eDispOrder.rejectTime:
                    title = Cserver.GetMasterTextText(158); //受け取り拒否時間
                    contain = Cserver.GetMasterTextText(170);
                    // Extra warning line; only the time gadget receives text, so for every other
                    // entry it stays empty and unused.
                    text = Cserver.GetMasterTextText(410);
                    break;
            }

            // The cast must match the kind from GetGuiDispType; each gadget class declares its own
            // SetTitleStr and SetContainStr, so the calls are repeated per kind.
            switch (this.GetGuiDispType(i))
            {
                case eDispGuiType.bar:
                    {
                        CguiOpPrmBarSet gui = _childInfo[setNo].gui as CguiOpPrmBarSet;
                        gui.SetTitleStr(title);
                        gui.SetContainStr(contain);
                    }
                    break;
                case eDispGuiType.hit:
                    {
                        CguiOpPrmHitSet gui = _childInfo[setNo].gui as CguiOpPrmHitSet;
                        gui.SetTitleStr(title);
                        gui.SetContainStr(contain);
                    }
                    break;
                case eDispGuiType.time:
                    {
                        CguiOpPrmTimeSet gui = _childInfo[setNo].gui as CguiOpPrmTimeSet;
                        gui.SetTitleStr(title);
                        gui.SetContainStr(contain);
                        gui.SetWarningStr(text);
                    }
                    break;
                case eDispGuiType.toggle:
                    {
                        CguiOpPrmToggleSet gui = _childInfo[setNo].gui as CguiOpPrmToggleSet;
                        gui.SetTitleStr(title);
                        gui.SetContainStr(contain);
                    }
                    break;
            }
        }
    }

    //*****************************
    // ガジェットの座標設定
    //*****************************
    private void SetPrmPosition(int orderIdx, Vector3 pos)
    {
        // Each gadget applies its own vertical shift inside SetPrmPosition (the bar set 240, the
        // hit stepper 140), so pos here is the entry's unshifted position.
        int setNo = this.GetGuiNo(orderIdx);
        switch (this.GetGuiDispType(orderIdx))
        {
            case eDispGuiType.bar:
                {
                    CguiOpPrmBarSet gui = _childInfo[setNo].gui as CguiOpPrmBarSet;
                    gui.SetPrmPosition(pos);
                }
                break;
            case eDispGuiType.hit:
                {
                    CguiOpPrmHitSet gui = _childInfo[setNo].gui as CguiOpPrmHitSet;
                    gui.SetPrmPosition(pos);
                }
                break;
            case eDispGuiType.time:
                {
                    CguiOpPrmTimeSet gui = _childInfo[setNo].gui as CguiOpPrmTimeSet;
                    // The time gadget is always placed at depth -100, whatever z UpdateScroll
                    // carried over from its current position.
                    pos.z = -100f;
                    gui.SetPrmPosition(pos);
                }
                break;
            case eDispGuiType.toggle:
                {
                    CguiOpPrmToggleSet gui = _childInfo[setNo].gui as CguiOpPrmToggleSet;
                    gui.SetPrmPosition(pos);
                }
                break;
        }
    }

    //*****************************
    // 表示順に合わせた派生番号取得
    //*****************************
    private int GetGuiNo(int orderIdx)
    {
        // Translates a display-order index into a child slot; an index that matches no case falls
        // back to 0, the time gadget's slot. Example: hitSeverity (3) gives slot 8 and gameSound
        // (0) gives slot 9.
        int setNo = 0;
        switch (orderIdx)
        {
            case (int)eDispOrder.gameSound:
                setNo = (int)eChild.gameSound;
                break;
            case (int)eDispOrder.menuSound:
                setNo = (int)eChild.menuSound;
                break;
            case (int)eDispOrder.eventSound:
                setNo = (int)eChild.eventSound;
                break;
            case (int)eDispOrder.hitSeverity:
                setNo = (int)eChild.severity;
                break;
            case (int)eDispOrder.vibration:
                setNo = (int)eChild.vibration;
                break;
            case (int)eDispOrder.pushAp:
                setNo = (int)eChild.ap;
                break;
            case (int)eDispOrder.pushBp:
                setNo = (int)eChild.bp;
                break;
            case (int)eDispOrder.pushLimited:
                setNo = (int)eChild.limited;
                break;
            case (int)eDispOrder.pushSchedule:
                setNo = (int)eChild.schedule;
                break;
            case (int)eDispOrder.pushInfo:
                setNo = (int)eChild.info;
                break;
            case (int)eDispOrder.reject:
                setNo = (int)eChild.reject;
                break;
            case (int)eDispOrder.rejectTime:
                setNo = (int)eChild.rejectTime;
                break;
        }

        return setNo;
    }

    //*****************************
    // 表示順に表示方式を取得
    //*****************************
    private eDispGuiType GetGuiDispType(int orderIdx)
    {
        // An unmatched index stays non, and the switches in SettingGuiTitle and SetPrmPosition
        // then skip the entry.
        eDispGuiType type = eDispGuiType.non;
        switch (orderIdx)
        {
            case (int)eDispOrder.gameSound:
            case (int)eDispOrder.menuSound:
            case (int)eDispOrder.eventSound:
                type = eDispGuiType.bar;
                break;
            case (int)eDispOrder.hitSeverity:
                type = eDispGuiType.hit;
                break;
            case (int)eDispOrder.vibration:
            case (int)eDispOrder.pushAp:
            case (int)eDispOrder.pushBp:
            case (int)eDispOrder.pushLimited:
            case (int)eDispOrder.pushSchedule:
            case (int)eDispOrder.pushInfo:
            case (int)eDispOrder.reject:
                type = eDispGuiType.toggle;
                break;
            case (int)eDispOrder.rejectTime:
                type = eDispGuiType.time;
                break;
        }

        return type;
    }

    //*****************************
    // 各ガジェットの高さを取得
    //*****************************
    private float GetGuiHeight(int orderIdx)
    {
        // Reads the cached height for the entry's kind, truncated to a whole number by the int
        // cast (255.7 would count as 255). Before SettingGuiHeight has run every height is 0, and
        // an unmatched index also gives 0.
        float height = 0;
        switch (orderIdx)
        {
            case (int)eDispOrder.gameSound:
            case (int)eDispOrder.menuSound:
            case (int)eDispOrder.eventSound:
                height = (int)_guiHeight.barHeight;
                break;
            case (int)eDispOrder.hitSeverity:
                height = (int)_guiHeight.hitHeight;
                break;
            case (int)eDispOrder.vibration:
            case (int)eDispOrder.pushAp:
            case (int)eDispOrder.pushBp:
            case (int)eDispOrder.pushLimited:
            case (int)eDispOrder.pushSchedule:
            case (int)eDispOrder.pushInfo:
            case (int)eDispOrder.reject:
                height = (int)_guiHeight.toggleHeight;
                break;
            case (int)eDispOrder.rejectTime:
                height = (int)_guiHeight.timeHeight;
                break;
        }

        return height;
    }

    //*****************************
    // ボタンのON/OFF設定
    //*****************************
    private void SetBtnEnableAll(bool enable)
    {
        // Covers all twelve child slots; children without a menu controller are skipped.
        for (int i = 0; i < (int)eChild.num; ++i)
        {
            CmenuCtrl menu = _childInfo[i].gui.GetMenuCtrl();

            if (menu != null)
            {
                menu.SetBtnEnableAll(enable);

                // 無効にする場合、押しているボタンは消しておく(時間の問題で押しっぱなしにならないように)
                if (!enable) menu.ClearBtnAll();
            }
        }
    }

    //*******************************
    // スクロール時の座標設定
    //*******************************
    protected override void UpdateScroll(float offset, bool forcin = false)
    {
        // Lays out every gadget for the scroll offset: each entry's y is offset minus the visible
        // height above it, so entries rise as offset grows. Example with bar height 460, hit 255
        // and nothing hidden: offset 500 gives leftIdx 1 and nextOfs 500 - 460 = 40. gameSound
        // lands at y 500, menuSound at 40 and eventSound at -420, before the bar gadget's own 240
        // shift.
        bool checkIn = false;
        int ite = 0;
        int leftIdx = 0;
        float nextOfs = 0;
        Vector3 pos = m_initObjPos;

        //次へ行く
        leftIdx = GetOfsBtnIdx(offset);
        // How far the offset reaches into entry leftIdx; when offset is past every entry, leftIdx
        // is -1, GetToThisHeight(-1) is 0 and nextOfs equals offset.
        nextOfs = offset - GetToThisHeight(leftIdx);

        if (m_objScrType == eScrollType.horizontal)
            pos.x -= nextOfs;
        else
            pos.y += nextOfs;

        nextOfs = 0;

        // ite is used as a display-order index although the bound is eChild.num; both counts are
        // 12, so each entry is visited once.
        for (ite = 0; ite < (int)eChild.num; ++ite)
        {
            int posNo = this.GetGuiNo(ite);
            Vector3 childPos = pos;

            // checkIn records that the first partly visible entry changed since the last call, or
            // that a forced update was asked for; it is read after the loop.
            if (m_leftEndIdx != leftIdx || forcin)
            {
                checkIn = true;
            }

            childPos.y = offset - this.GetToThisHeight(ite);
            // Keeps the gadget's current depth; SetPrmPosition still overrides it with -100 for
            // the time gadget.
            childPos.z = _childInfo[posNo].gui.GetPosition().z;

            this.SetPrmPosition(ite, childPos);

            // Receives pos, the base position shifted by nextOfs, rather than the per-entry
            // childPos.
            UpdateChildColor(posNo, pos); //子供の色で要素外を隠す
        }

        // Remembered so the next call can tell whether leftIdx moved.
        m_leftEndIdx = leftIdx;
        if (ObjNum > 0 && checkIn)
        {
            UpdateMenuIdx();       //menuCtrlには表示モノだけを集めた配列を使用している。
        }

        //スクロールバー制御
        if (m_scrBar != null)
        {
            if (m_scrollMax > 0)
            {
                // Offset 370 with m_scrollMax 740 gives a bar rate of 0.5; a zero range disables
                // the bar instead, which also avoids dividing by zero.
                m_scrBar.SetScrollRate(offset / m_scrollMax);
                m_scrBar.SetEnabled(true);
            }
            else
            {
                m_scrBar.SetEnabled(false);
            }
        }
    }

    //*******************************
    // 表示要素からメニューコントローラのインデックスを探す
    //*******************************
    protected override void UpdateMenuIdx() { }

    //*******************************
    // ずらしているボタンのインデックスを取得
    //*******************************
    protected override int GetOfsBtnIdx(float offset)
    {
        // Finds the first entry whose bottom edge, the running sum of heights, lies below offset.
        // The sum counts every entry's height, hidden or not, and the result is -1 when offset
        // reaches the total. Example with bars at 460: offsets 0 and 459 give 0, and 460 gives 1.
        int ite = 0;
        int idx = -1;

        float height = 0;
        for (ite = 0; ite < (int)eChild.num; ++ite)
        {
            height += this.GetGuiHeight(ite);

            if (offset < height)
            {
                idx = ite;
                break;
            }
        }

        return idx;
    }

    //*******************************
    // 情報の更新
    //*******************************
    public override void UpdateSetInfo()
    {
        // Heights must be cached before the sum below, since GetGuiHeight reads the cache.
        this.SettingGuiHeight();
        // Starts from the visible area as a negative amount, -900 + 160 = -740 with the sizes set
        // in Init, then adds each visible entry's height. Example: visible entries totalling 1500
        // give a range of 760, while a total of 600 gives -140, which is clamped to 0 below.
        m_scrollMax = (int)(-m_dispSize.y + m_ofsScrEnd);
        for (int i = 0; i < (int)eDispOrder.num; ++i)
        {
            if (_hideOrder[i]) continue;

            m_scrollMax += (int)this.GetGuiHeight(i);
        }

        //0以下になったらスクロールできないようにする。
        if (m_scrollMax < 0) m_scrollMax = 0;

        UpdateScrollInfo();
        // Forced so that checkIn is set and every position is recomputed even when the first
        // visible entry did not change.
        UpdateScroll(Offset, true);
    }

    //*****************************
    // ガジェットの表示
    //*****************************
    public override void Open(float time = 0.0f)
    {
        base.Open(time);

        // Shows or hides each gadget from _hideOrder after the base open; hidden entries also take
        // no space, because the height sums skip them.
        for (int i = 0; i < (int)eDispOrder.num; ++i)
        {
            int child = this.GetGuiNo(i);
            _childInfo[child].gui.Hide(_hideOrder[i]);
        }
    }

    //*******************************
    // 初期化
    //*******************************
    protected override void Init()
    {
        // Builds the child array before base.Init. Each of the twelve slots gets the template
        // entry for its kind from the current _childInfo, and then SetChildInfoArray installs the
        // new array. The templates must be read before that call, since the rest of the class
        // indexes _childInfo by child slot.
        int ite = 0;

        //子ガジェットの設定
        sChild[] cObjInfo = new sChild[(int)eChild.num];
        for (ite = 0; ite < (int)eChild.barNum; ++ite)
        {
            // Bars fill slots 9 to 11 from the barSet template.
            cObjInfo[ite + (int)eChild.gameSound] = _childInfo[(int)eChildOrigin.barSet];
        }
        for (ite = 0; ite < (int)eChild.timeNum; ++ite)
        {
            // timeNum is 1, so this fills only slot 0.
            cObjInfo[ite] = _childInfo[(int)eChildOrigin.timeSet];
        }

        for (ite = 0; ite < (int)eChild.hitNum; ++ite)
        {
            cObjInfo[ite + (int)eChild.severity] = _childInfo[(int)eChildOrigin.hitSet];
        }

        for (ite = 0; ite < (int)eChild.toggleNum; ++ite)
        {
            cObjInfo[ite + (int)eChild.beginToggle] = _childInfo[(int)eChildOrigin.toggleSet];
        }

        this.SetChildInfoArray(cObjInfo);

        base.Init();

        m_objScrType = eScrollType.vertical;						         //スクロールは縦。
        m_dispSize = new Vector2(640, cDispHeight);	                     //ディスプレイの表示サイズ
        m_ofsScrEnd = 160;	                                                 //off位置の設定(縦なら下位置、横なら右位置)

        m_dispObjRow = (int)eChild.num;										//ディスプレイ上の要素数(横)
        m_dispObjColumn = 1;												//ディスプレイ上の要素数(縦)

        m_scrStartDragOfsX = 1000;	                                        // ドラッグ開始位置X : 手動で無効にしているため、なるべく大きな値を
        m_scrStartDragOfsY = 20;	                                        // ドラッグ開始位置Y : 渡していた物を、ここで設定する事にしました。

        //初期は適当に設定
        m_onePowerOfs = 50;													//ページ送りの量
        m_scrPlayTime = 0.4f;												//ページ送りの時間

        // Allocated last with every flag false, so every entry is visible until SetHideOption is
        // called.
        _hideOrder = new bool[(int)eDispOrder.num];
    }

    //********************************
    // 始めだけ実行
    //********************************
    protected override void Begin()
    {
        base.Begin();
        // Titles are written once here, after the base Begin, from master text looked up by id.
        this.SettingGuiTitle();
    }

    //********************************
    // 実行
    //********************************
    protected override void Run()
    {
        base.Run();

        // パネルの上下移動中はボタンを押せないように
        bool isScr = false;
        // Checks the three bar gadgets in slots 9 to 11; isScr becomes true if any of them has a
        // scroll pad selected, and the loop stops at the first one.
        for (int i = 0; i < 3; ++i)
        {
            CguiOpPrmBarSet gui = _childInfo[(int)eChild.gameSound + i].gui as CguiOpPrmBarSet;
            if(gui != null)
            {
                isScr = gui.IsSelectBtn();
                if (isScr) break;
            }
        }
        // The touch lock holds while a bar pad is held or while SetTimeScr has reported the time
        // picker scrolling.
        this.SetTouchLock(isScr || _timeScr);

        // オプションのスクロール中にボタンを押された時の対策
        this.SetBtnEnableAll(!IsScroll());
    }
}
