/*
 * Drives scene-to-scene flow changes as one persistent instance and owns the background and BGM
 * resources that are shared between flows. Update notices a flow requested through SetNextFlow,
 * records back-navigation history while exception mode is on, sends game02 and eventt through
 * load_game, loads the next scene, picks its background master and saves state. Around each
 * change, DetachFlow unloads the backgrounds and sound groups of the flow being left that the
 * entering flow does not use, and LoadFlowFile requests loading of what the new flow needs.
 * SetupLoadFlowData then takes the loaded assets into _soundDic and _bgDic, shows the background
 * and starts BGM index 0; it only sees assets that GetAsset already returns. _bg.masterId and
 * _bg.nextMasterId carry the chosen background master from Update through DetachFlow into these
 * load steps.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using elrinex.entity;

/// <summary>
/// A single instance is created by Initialize and kept across scene loads by Awake.
/// </summary>
public class CflowManager : MonoBehaviour
{
    /// <summary>
    /// Compared against BgMasterData.type in GetDispBgMasterID; non yields no background, and
    /// charaStory and room also require a matching character id.
    /// </summary>
    public enum eBgType : int
    {
        non = 0,
        title,
        ikesu,
        gameResult,
        home,
        room,
        menu,
        story,
        charaStory,
        training,
        gacha,
        shop,
    }

    /// <summary>
    /// Resource ID unloaded in OnDestroy.
    /// </summary>
    private const int c_se_common_resID = 816;
    /// <summary>
    /// Set once by Initialize; Instance returns null before that call.
    /// </summary>
    private static CflowManager _flowMgr = null;
    // true にセットされると現在のFlowを include_prev_exception で指定された Flow で復帰出来るようにする
    // 例: Aを開始 ⇒ Bを開始 ⇒ Cを開始 ⇒ Dを開始時に exceptionFlow を trueに
    // ⇒ Eを開始時に_prevFlowListの末尾にDを入れる
    // ⇒ Fを開始時に_prevFlowListの末尾にEを入れる(ここで exceptionFlow は false)
    // ⇒ 戻る時にはFからEに戻るが、Eを表示直後に再度Dに戻る時には _prevFlowList のDを list からはずす
    // (これはgameStart時は特殊で、GameModeSelectに戻った時には Eを表示するため、これを省くために _prevFlowList の先頭に _startExceptionPrevID を格納している)
    // ⇒ Eを表示直後に再度Dに戻らずに別のFlowに行く場合は_prevFlowListにDを追加
    // ⇒ 次回戻る時には _prevFlowList にDがあるはずなので、更にその前にいたCに戻る
    private bool _exceptionFlow;
    /// <summary>
    /// Makes Update run a transition even when _nextID equals _flowID; Update clears it on first
    /// use, so a forced re-entry happens once.
    /// </summary>
    private bool _forcin;

    /// <summary>
    /// Flow currently active; Update only starts a transition while it differs from _nextID or
    /// _forcin is set.
    /// </summary>
    private eFlowList _flowID;
    private eFlowList _nextID;
    /// <summary>
    /// Flow that was active before the last transition; DetachFlow treats it as the flow being
    /// left.
    /// </summary>
    private eFlowList _prevID;
    private eFlowList _startExceptionPrevID; // 外部から戻った時の FlowList(この Flow自体には戻らない)
    private List<eFlowList> _prevFlowList;   // prevFlowしか取れないと戻れない Flowの為のリスト
    private eFlowList _loadNextID;  // Loadシーンに飛ぶ時に次に行きたいFlow
    /// <summary>
    /// While true, Update does not start transitions and instead loads the current flow's scene
    /// once _ready is set.
    /// </summary>
    private bool _loading;

    /// <summary>
    /// Set through SetReady and only read while _loading is true.
    /// </summary>
    private bool _ready;

    private CstateManager _mainMenu;


    private struct sBg
    {
        public CguiAe setBg;         // 現在設定しているBG
        public Color color;         // BGの色设定
        public int bgResID;         // 生成したBGの元になるリソースのID(stringID)
        /// <summary>
        /// Resource IDs of the background of the last flow left whose same flag was 0; DetachFlow
        /// keeps them loaded for an entering flow whose same flag is set.
        /// </summary>
        public long[] prevBgArray;
        /// <summary>
        /// Background master chosen in Update for the flow being entered; DetachFlow copies it into
        /// masterId at its end.
        /// </summary>
        public int nextMasterId;
        /// <summary>
        /// Background master in effect for the load and display steps; 0 means none chosen.
        /// </summary>
        public int masterId;
    };

    private struct sBgm
    {
        public int request;         // リクエストしているBGMの番号
        public int no;              // BGM情報の番号
        public int playNo;          // BGM SEの再生番号
        /// <summary>
        /// Index into criArray of the track now playing, -1 after a stop.
        /// </summary>
        public int playIndex;

        /// <summary>
        /// BGM candidates; RequestBgmIndex plays the first cue of the chosen entry.
        /// </summary>
        public CsoundResourcesCri[] criArray;
    };

    private sBgm _bgm;
    private sBg _bg;
    /// <summary>
    /// Scratch list reused by GetDispBgMasterID for candidates of equal priority.
    /// </summary>
    private List<int> _bgSearchList;

    private Dictionary<int, CsoundResourcesCri> _soundDic;  // BGMと共通SE
    private Dictionary<int, CguiAe> _bgDic;        // BGリソースから作成したAe

    /// <summary>
    /// Unity creates this component through Instantiate in Initialize; the real setup is in Awake.
    /// </summary>
    public CflowManager() { }

    /// <summary>
    /// flowMgrを生成する時は最初にこれを呼ぶ
    /// </summary>
    public static CflowManager Initialize()
    {
        // Only the first call instantiates the prefab; later calls return the same instance.
        if (_flowMgr == null)
        {
            // Awake of the new component runs during Instantiate, so the dictionaries and managers
            // exist before the instance is returned.
            GameObject obj = Instantiate(Resources.Load("system/flowMgr")) as GameObject;
            obj.name = "flowMgr";
            _flowMgr = obj.GetComponent<CflowManager>();
        }
        return _flowMgr;
    }

    /// <summary>
    /// 後はstaticで取る
    /// </summary>
    public static CflowManager Instance
    {
        get { return _flowMgr; }
    }

    /// <summary>
    /// シーンが開始した時にシーン上のFlowを入れる
    /// </summary>
    public void AttachFlow(eFlowList flowID, CflowBase flow)
    {
        // Only the first flow attached while no flow is set is adopted; setting _nextID to the
        // same value keeps Update from treating it as a transition.
        if (_flowID == eFlowList.non)
        {
            _flowID = flowID;
            _nextID = flowID;
        }

        // Every listed sound layer is unpaused on each attach, whatever flowID is.
        CsoundManagerCri.Instance.SetLayerPause((int)eSoundLayer.menuBgm, false);
        CsoundManagerCri.Instance.SetLayerPause((int)eSoundLayer.eventBgm, false);
        CsoundManagerCri.Instance.SetLayerPause((int)eSoundLayer.titleCall, false);

        CsoundManagerCri.Instance.SetLayerPause((int)eSoundLayer.log, false);
        CsoundManagerCri.Instance.SetLayerPause((int)eSoundLayer.view, false);
        CsoundManagerCri.Instance.SetLayerPause((int)eSoundLayer.dialog, false);

        CsoundManagerCri.Instance.SetLayerPause((int)eSoundLayer.touchSystem, false);
        CsoundManagerCri.Instance.SetLayerPause((int)eSoundLayer.touchFlow, false);
        CsoundManagerCri.Instance.SetLayerPause((int)eSoundLayer.touchObj, false);

        CsoundManagerCri.Instance.SetLayerPause((int)eSoundLayer.gameBgm, false);
        CsoundManagerCri.Instance.SetLayerPause((int)eSoundLayer.gameSystem, false);
    }

    /// <summary>
    /// AttachFlowした時にシーンの終わりで一回呼ばれるので対応させる
    /// ここでexFlowListとかを開放してシーンを跨いでアセットを維持しないようにする
    /// </summary>
    public void DetachFlow(eFlowList flowID, bool destroy = false)
    {
        // _prevID is read as the flow being left and _flowID as the one being entered, the values
        // Update sets before loading the next scene.
        ZDS_TFlowList prevFlow = null;
        ZDS_TFlowList nextFlow = null;

        // prevBg is the master in effect until now; nextBg is the one Update picked for the
        // entering flow.
        elrinex.entity.BgMasterData prevBg = Cserver.GetMasterBg(_bg.masterId);
        elrinex.entity.BgMasterData nextBg = Cserver.GetMasterBg(_bg.nextMasterId);

        if (_prevID != eFlowList.non)
        {
            prevFlow = CdataTable.Instance.GetFlowList((int)_prevID);
        }

        if (_flowID != eFlowList.non)
        {
            nextFlow = CdataTable.Instance.GetFlowList((int)_flowID);
        }

        // Ae
        if (_bgDic != null)
        {
            long[] tmpRes = null;
            long[] tmpRp = null;

            // tmpRes collects background IDs to release. A leaving flow with same set used the
            // inherited background, so prevBgArray is released; otherwise its own master's IDs are
            // released and remembered in prevBgArray for a following same flow.
            if (prevFlow != null)
            {
                if (prevFlow.same != 0)
                {
                    if (_bg.prevBgArray != null)
                    {
                        // Copied so that marking entries with -1 below does not change
                        // prevBgArray.
                        tmpRes = new long[_bg.prevBgArray.Length];
                        _bg.prevBgArray.CopyTo(tmpRes, 0);
                    }
                }
                else
                {
                    if (prevBg != null && prevBg.resourceId != null && prevBg.resourceId.Length > 0)
                    {
                        tmpRes = new long[prevBg.resourceId.Length];
                        prevBg.resourceId.CopyTo(tmpRes, 0);

                        _bg.prevBgArray = new long[prevBg.resourceId.Length];
                        prevBg.resourceId.CopyTo(_bg.prevBgArray, 0);
                    }
                    else
                    {
                        _bg.prevBgArray = null;
                    }
                }
            }

            // tmpRp collects background IDs the entering flow needs and that must stay loaded; a
            // same flow keeps the inherited prevBgArray.
            if (nextFlow != null)
            {
                if (nextFlow.same != 0)
                {
                    tmpRp = _bg.prevBgArray;
                }
                else
                {
                    if (nextBg != null && nextBg.resourceId != null && nextBg.resourceId.Length > 0)
                    {
                        tmpRp = new long[nextBg.resourceId.Length];
                        nextBg.resourceId.CopyTo(tmpRp, 0);
                    }
                }
            }


            // With nothing found, only the displayed bgResID is released, for example when no
            // flow-list row exists for _prevID.
            if (tmpRes == null)
            {
                tmpRes = new long[1];
                tmpRes[0] = _bg.bgResID;
            }

            // Each ID also needed by the entering flow is marked -1 and skipped below. Example:
            // tmpRes {10,11} and tmpRp {11,12} become {10,-1}, so only 10 is released.
            if (tmpRes != null && tmpRp != null)
            {
                for (int i = 0; i < tmpRes.Length; i++)
                {
                    for (int j = 0; j < tmpRp.Length; j++)
                    {
                        if (tmpRes[i] == tmpRp[j])
                        {
                            tmpRes[i] = -1;
                            break;
                        }
                    }
                }
            }

            if (tmpRes != null)
            {
                for (int i = 0; i < tmpRes.Length; i++)
                {
                    if (tmpRes[i] == -1)
                    {
                        continue;
                    }

                    // ID 0 is never passed to Unload, but a cached Ae under that key would still
                    // be destroyed.
                    if (CresourceManager.Instance != null && tmpRes[i] != 0)
                    {
                        CresourceManager.Instance.Unload((int)tmpRes[i], true);
                    }

                    // The instantiated Ae is destroyed and removed so SettingBgAtResID
                    // instantiates a fresh one when the ID is needed again.
                    if (_bgDic.ContainsKey((int)tmpRes[i]))
                    {
                        CguiAe ae = _bgDic[(int)tmpRes[i]];
                        Destroy(ae.gameObject);
                        _bgDic.Remove((int)tmpRes[i]);
                    }
                }
            }
        }

        // The object last given to SetBgObject is destroyed on every detach.
        if (_bg.setBg != null)
        {
            Destroy(_bg.setBg.gameObject);
            _bg.setBg = null;
        }

        // Sound
        if (_soundDic != null)
        {
            string[] prevStr = null;
            string[] nextStr = null;

            // res_useSoundGroup holds resource IDs split by line with empty entries dropped;
            // groups named by both flows are set to null below and stay loaded.
            if (prevFlow != null && prevFlow.res_useSoundGroup != null)
            {
                Cstring.SplitCodeNewLine(out prevStr, prevFlow.res_useSoundGroup, StringSplitOptions.RemoveEmptyEntries);
            }

            if (nextFlow != null && nextFlow.res_useSoundGroup != null)
            {
                Cstring.SplitCodeNewLine(out nextStr, nextFlow.res_useSoundGroup, StringSplitOptions.RemoveEmptyEntries);
            }

            if (prevStr != null && nextStr != null)
            {
                for (int i = 0; i < prevStr.Length; i++)
                {
                    for (int j = 0; j < nextStr.Length; j++)
                    {
                        if (prevStr[i].Equals(nextStr[j]))
                        {
                            prevStr[i] = null;
                            break;
                        }
                    }
                }
            }

            if (prevStr != null && prevStr.Length > 0)
            {
                for (int i = 0; i < prevStr.Length; i++)
                {
                    if (prevStr[i] == null)
                    {
                        continue;
                    }
                    // int.Parse throws on an entry that is not an integer.
                    int resID = int.Parse(prevStr[i]);
                    if (CresourceManager.Instance != null)
                    {
                        CresourceManager.Instance.Unload(resID, true);
                    }

                    // Sound groups were registered with the sound manager in SetupLoadFlowData, so
                    // they are removed there as well as from the dictionary.
                    if (_soundDic.ContainsKey(resID))
                    {
                        CsoundManagerCri.Instance.RemoveResources(_soundDic[resID]);
                        _soundDic.Remove(resID);
                    }
                }
            }

            // A BGM resource shared by the old and new background is left alone so the playing
            // track keeps its data; otherwise it is unloaded and dropped from _soundDic, where
            // SetupLoadFlowData stored it without registering it with the sound manager.
            if (prevBg != null && prevBg.bgmResourceId != 0)
            {
                if (nextBg != null && nextBg.bgmResourceId == prevBg.bgmResourceId)
                {

                }
                else
                {
                    if (CresourceManager.Instance != null)
                    {
                        CresourceManager.Instance.Unload((int)prevBg.bgmResourceId, true);
                    }
                    _soundDic.Remove((int)prevBg.bgmResourceId);
                }
            }
        }

        // Hands the chosen master to LoadFlowFile and SetupLoadFlowData, which read _bg.masterId.
        _bg.masterId = _bg.nextMasterId;
    }

    /// <summary>
    /// flowに対応した情報でstreamingからロードする時間をもらったタイミングで呼ぶ
    /// </summary>
    public void LoadFlowFile()
    {
        // Requests loading only; the assets are taken in by SetupLoadFlowData.
        ZDS_TFlowList flow = null;
        if (_flowID != eFlowList.non)
        {
            flow = CdataTable.Instance.GetFlowList((int)_flowID);
        }

        elrinex.entity.BgMasterData bg = null;
        // A background is only resolved for flows whose same flag is 0; for same flows bg stays
        // null and the inherited resources from DetachFlow are used.
        if (flow != null && flow.same == 0)
        {
            // GetDispBgMasterID returns 0 when nothing matches, so a master of 0 gets one more
            // pick here using the home character id.
            if (_bg.masterId == 0)
            {
                _bg.masterId = GetDispBgMasterID(flow.bgType, CmenuStatus.dispHomeCharaId);
            }

            bg = Cserver.GetMasterBg(_bg.masterId);
        }

        // Ae
        if (_bgDic != null)
        {
            long[] tmpRes = null;
            if (bg != null && bg.resourceId != null && bg.resourceId.Length > 0)
            {
                tmpRes = new long[bg.resourceId.Length];
                bg.resourceId.CopyTo(tmpRes, 0);
            }

            // IDs already in prevBgArray are zeroed and skipped, since DetachFlow kept those that
            // the entering flow shares.
            if (tmpRes != null)
            {
                if (_bg.prevBgArray != null)
                {
                    for (int i = 0; i < tmpRes.Length; i++)
                    {
                        for (int j = 0; j < _bg.prevBgArray.Length; j++)
                        {
                            if (tmpRes[i] == _bg.prevBgArray[j])
                            {
                                tmpRes[i] = 0;
                                break;
                            }
                        }
                    }
                }

                for (int i = 0; i < tmpRes.Length; i++)
                {
                    if (tmpRes[i] == 0)
                    {
                        continue;
                    }

                    // A load is only requested when no Ae for the ID is cached yet.
                    if (!_bgDic.ContainsKey((int)tmpRes[i]))
                    {
                        CresourceManager.Instance.Load((int)tmpRes[i], true, true, -1);
                    }
                }
            }
        }

        // Sound
        if (_soundDic != null)
        {
            string[] nextStr = null;
            if (flow != null && flow.res_useSoundGroup != null)
            {
                Cstring.SplitCodeNewLine(out nextStr, flow.res_useSoundGroup, StringSplitOptions.RemoveEmptyEntries);
            }

            // Groups kept in _soundDic across the change are not requested again.
            if (nextStr != null && nextStr.Length > 0)
            {
                for (int i = 0; i < nextStr.Length; i++)
                {
                    int resID = int.Parse(nextStr[i]);
                    if (!_soundDic.ContainsKey(resID))
                    {
                        CresourceManager.Instance.Load(resID, true, true, -1);
                    }
                }
            }
        }

        // The background's BGM resource is requested separately from the sound groups.
        if (_soundDic != null && bg != null && bg.bgmResourceId != 0 && !_soundDic.ContainsKey((int)bg.bgmResourceId))
        {
            CresourceManager.Instance.Load((int)bg.bgmResourceId, true, true, -1);
        }

    }

    /// <summary>
    /// 指定したflow(scene)の段階でロードしておくべき共通のデータは各flow以下にしているものと
    /// このclassに登録しているもので次段で使う予定のものと合わせる。BG/mergeを開放したら
    /// 使えるので次flowで使うアセットと前flowから引き継ぐアセットも合わせて一つのflowで開放する
    /// </summary>
    public void SetupLoadFlowData()
    {
        // Unlike LoadFlowFile, the background master is read whatever the flow's same flag is.
        ZDS_TFlowList flow = null;
        if (_flowID != eFlowList.non)
        {
            flow = CdataTable.Instance.GetFlowList((int)_flowID);
        }

        elrinex.entity.BgMasterData bg = Cserver.GetMasterBg(_bg.masterId);

        // Sound
        if (_soundDic != null)
        {
            string[] nextStr = null;
            if (flow != null && flow.res_useSoundGroup != null)
            {
                Cstring.SplitCodeNewLine(out nextStr, flow.res_useSoundGroup, StringSplitOptions.RemoveEmptyEntries);
            }

            if (nextStr != null && nextStr.Length > 0)
            {
                for (int i = 0; i < nextStr.Length; i++)
                {
                    int resID = int.Parse(nextStr[i]);
                    // Groups whose asset GetAsset does not return are skipped in this call; those
                    // found are stored and registered with the sound manager.
                    if (!_soundDic.ContainsKey(resID))
                    {
                        GameObject asset = CresourceManager.Instance.GetAsset(resID) as GameObject;
                        if (asset != null)
                        {
                            CsoundResourcesCri res = asset.GetComponent<CsoundResourcesCri>();
                            _soundDic.Add(resID, res);
                            CsoundManagerCri.Instance.AddResources(res);
                        }
                    }
                }
            }

            // The BGM resource is only stored in _soundDic and in a one-entry criArray, not
            // registered through AddResources.
            if (bg != null && bg.bgmResourceId != 0)
            {
                if (!_soundDic.ContainsKey((int)bg.bgmResourceId))
                {
                    GameObject asset = CresourceManager.Instance.GetAsset((int)bg.bgmResourceId) as GameObject;
                    if (asset != null)
                    {
                        CsoundResourcesCri res = asset.GetComponent<CsoundResourcesCri>();
                        _soundDic.Add((int)bg.bgmResourceId, res);
                        // criArray is only replaced when the BGM was not already in _soundDic; a
                        // BGM kept across the change leaves the current criArray in place.
                        _bgm.criArray = new CsoundResourcesCri[1];
                        _bgm.criArray[0] = res;
                    }
                }
            }
            else
            {
                // Without a BGM in the master, criArray is cleared so RequestBgmIndex plays
                // nothing.
                _bgm.criArray = null;
            }
        }

        // A same flow keeps the displayed bgResID, another flow shows its master's first resource;
        // with no flow row or master it stays 0 and only color and id are recorded.
        int bgResID = 0;
        if (flow != null && bg != null)
        {
            if (flow.same != 0)
            {
                bgResID = _bg.bgResID;
            }
            else
            {
                if (bg.resourceId != null && bg.resourceId.Length > 0)
                {
                    bgResID = (int)bg.resourceId[0];
                }
            }
        }
        SettingBgAtResID(bgResID, _bg.color);

        // BGM index 0 is requested when the flow is not a same flow and the master's BGM differs
        // from _bgm.no; a track already at index 0 keeps playing.
        if (flow != null && bg != null && flow.same == 0 && bg.bgmResourceId != _bgm.no)
        {
            RequestBgmIndex(0);
        }
    }

    /// <summary>
    /// thanksとか例外的なflowで一回別のflowに戻る必要があふ場合に使う
    /// </summary>
    public void SetExceptionFlow(bool exception)
    {
        // Turning exception mode off discards the back history; turning it on keeps any entries
        // already listed.
        if (!exception)
        {
            _prevFlowList.Clear();
        }
        _exceptionFlow = exception;
    }

    /// <summary>
    /// 次に遷移するflowを設定する
    /// </summary>
    public void SetNextFlow(eFlowList nextID, bool forcin = false)
    {
        // Nothing changes immediately; Update acts on the request in its next run.
        _nextID = nextID;
        _forcin = forcin;
    }

    /// <summary>
    /// 現在のflowを取る
    /// </summary>
    public eFlowList GetFlow()
    {
        return _flowID;
    }

    /// <summary>
    /// 現在のprevを取る
    /// </summary>
    public eFlowList GetPrev()
    {
        return _prevID;
    }

    /// <summary>
    /// exceptionで飛んだ時に戻るべきflowを取る
    /// </summary>
    public eFlowList GetExceptionPrevFlow()
    {
        // Returns the most recently pushed flow, or non when the history is empty.
        eFlowList id = eFlowList.non;
        if (_prevFlowList != null && _prevFlowList.Count > 0)
        {
            id = _prevFlowList[_prevFlowList.Count - 1];
        }

        return id;
    }

    /// <summary>
    /// exceptionで飛んだ時に最初に戻るべきflowを取る
    /// </summary>
    public eFlowList GetStartExceptionPrev()
    {
        return _startExceptionPrevID;
    }

    /// <summary>
    /// case evt_load用で次にいくflowを取る
    /// </summary>
    public eFlowList GetLoadNext()
    {
        return _loadNextID;
    }

    /// <summary>
    /// ロード開始？
    /// </summary>
    public void SetReady(bool ready)
    {
        _ready = ready;
    }

    /// <summary>
    /// 背景情報の中から一つのindexのresIDを取得してAeを生成する
    /// </summary>
    public void SetBgIndex(int index, Color color)
    {
        // The index refers to the resourceId array of the current master; a missing master or an
        // index out of range is ignored.
        elrinex.entity.BgMasterData bg = Cserver.GetMasterBg(_bg.masterId);
        if (bg == null || bg.resourceId == null || index < 0 || index >= bg.resourceId.Length)
        {
            return;
        }

        SettingBgAtResID((int)bg.resourceId[index], color);
    }

    /// <summary>
    /// 現在の背景Aeに色を付ける
    /// </summary>
    public void SetBgColor(Color color)
    {
        // Goes through SettingBgAtResID, which reuses the cached Ae and applies the new color.
        SettingBgAtResID(_bg.bgResID, color);
    }

    /// <summary>
    /// 背景を設定する
    /// </summary>
    public void SetBgObject(CguiAe bg)
    {
        // The previous object is only detached from its parent, not destroyed; DetachFlow destroys
        // whichever object was set last.
        if (_bg.setBg != null)
        {
            _bg.setBg.transform.SetParent(null, false);
        }

        CmainMenu.Instance.SetParentBg(bg);

        _bg.setBg = bg;
    }

    /// <summary>
    /// 現在表示している背景を取る
    /// </summary>
    public CguiAe GetDispBgObject()
    {
        return CmainMenu.Instance.GetDispBg();
    }

    /// <summary>
    /// BG用のresIDのアセットを読んでAeを生成し、BGにくっつける
    /// </summary>
    /// <param name="bgResID"> BGになるResourceId</param>
    /// <param name="color">色</param>
    private void SettingBgAtResID(int bgResID, Color color)
    {
        // ID 0 creates nothing but still records the color and id below.
        if (bgResID != 0)
        {
            CguiAe ae = null;
            // Each ID is instantiated once from an already loaded asset and cached in _bgDic;
            // later calls reuse that instance.
            if (!_bgDic.ContainsKey(bgResID))
            {
                GameObject asset = CresourceManager.Instance.GetAsset(bgResID) as GameObject;
                if (asset != null)
                {
                    asset = Instantiate(asset) as GameObject;
                    ae = asset.GetComponent<CguiAe>();
                    _bgDic.Add(bgResID, ae);
                }
            }
            else
            {
                ae = _bgDic[bgResID];
            }

            CmainMenu.Instance.SetParentBg(ae);
            if (ae != null)
            {
                ae.SetMasterColor(color);
            }
        }

        // Stored even when no Ae could be created, so SetBgColor later retries the same id.
        _bg.color = color;
        _bg.bgResID = bgResID;
    }

    /// <summary>
    /// BGM再生に使うリソースのArrayを設定する
    /// </summary>
    public void SetSoundResourceArray(CsoundResourcesCri[] resArray)
    {
        _bgm.criArray = resArray;
    }

    /// <summary>
    /// 次の再生リクエストを入れるが何もしない
    /// </summary>
    public void RequestBgm(int request)
    {
        // Only records the number that GetRequestBgm returns; no playback starts.
        _bgm.request = request;
    }

    /// <summary>
    /// Arrayのindex番目のリソースを再生するようにする、再生しているBGMが同じindexだった場合は
    /// Fadeとかせずに再生を継続する
    /// </summary>
    public void RequestBgmIndex(int index)
    {
        // A different index stops the current track, passing 1f as the stop time; the same index
        // while playing skips both blocks, so playback continues.
        if (_bgm.playNo != -1 && _bgm.playIndex != index)
        {
            CsoundManagerCri.Instance.Stop(_bgm.playNo, 1f);
            _bgm.playNo = -1;
            _bgm.playIndex = -1;
        }

        // playNo of -1 means nothing is playing.
        if (_bgm.playNo == -1 && _bgm.criArray != null)
        {
            if (index >= 0 && index < _bgm.criArray.Length && _bgm.criArray[index] != null && _bgm.criArray[index].res != null && _bgm.criArray[index].res.Length > 0)
            {
                // Event flows play on the event layer and game02 on the game layer; every other
                // flow uses the menu layer.
                eSoundLayer layer = eSoundLayer.menuBgm;
                if (_flowID == eFlowList.eventt || _flowID == eFlowList.event_apology)
                {
                    layer = eSoundLayer.eventBgm;
                }
                else if (_flowID == eFlowList.game02)
                {
                    layer = eSoundLayer.gameBgm;
                }

                _bgm.playNo = CsoundManagerCri.Instance.Play(_bgm.criArray[index].res[0],
                    true, 0.0f, (int)layer, (int)CsoundManagerCri.ePlayerNo.music, (int)CsoundManagerCri.ePriority.m0);

                // A result of -1 from Play leaves the state as stopped.
                if (_bgm.playNo != -1)
                {
                    _bgm.playIndex = index;
                    // _bgm.no only takes the master's BGM id for index 0; other indices leave it
                    // -1, so a later comparison with the master's BGM sees a mismatch.
                    _bgm.no = -1;

                    if (index == 0)
                    {
                        elrinex.entity.BgMasterData bg = Cserver.GetMasterBg(_bg.masterId);
                        if (bg != null && bg.bgmResourceId != 0)
                        {
                            _bgm.no = (int)bg.bgmResourceId;
                            _bgm.request = (int)bg.bgmResourceId;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 現在リクエストしているBGMを取る
    /// </summary>
    public int GetRequestBgm()
    {
        return _bgm.request;
    }

    public int GetRequestBgmIndex()
    {
        // Returns the playing index, not the value recorded by RequestBgm.
        return _bgm.playIndex;
    }

    /// <summary>
    /// bgmを止める
    /// </summary>
    public void StopBgm(float time = 0.0f)
    {
        // Nothing is reset when no track is playing, so a recorded request survives.
        if (_bgm.playNo != -1)
        {
            CsoundManagerCri.Instance.Stop(_bgm.playNo, time);
            _bgm.playNo = -1;
            _bgm.no = -1;
            _bgm.request = -1;
            _bgm.playIndex = -1;
        }
    }

    /// <summary>
    /// bgmの音を設定する
    /// </summary>
    public void SetBgmVolume(float volume)
    {
        // Affects only the current playback; a track started later does not get this volume from
        // here.
        if (_bgm.playNo != -1)
        {
            CsoundManagerCri.Instance.SetVolume(_bgm.playNo, volume);
        }
    }

    /// <summary>
    /// 起動した瞬間に呼ばれる
    /// </summary>
    void Awake()
    {
        // Logging is switched off in non-debug builds.
        if (!Debug.isDebugBuild)
        {
            Debug.logger.logEnabled = false;
        }

        QualitySettings.blendWeights = BlendWeights.FourBones;

        Screen.fullScreen = false;

        // The object must outlive scene loads, since it performs them and keeps the shared
        // resources between them.
        DontDestroyOnLoad(gameObject);

        GKCrypto.Initialize();

        Capplication.frameRate = 30f;

        // サーバーアクセスに関する関連クラス
        CresourceManager.Initialize("system/resourceMgr");
        CstreamingManager.Initialize("system/streamingMgr");
        CmovieDownloader.Initialize("system/movieDownloader");

        CsoundManagerCri.Initialize("system/soundMgr");
        // Sound paths are set right after the sound manager is created, before any sound resource
        // is registered.
        CsoundManagerCri.Instance.SetRomPath(Path.Combine(CriWare.streamingAssetsPath, "sound"));
        CsoundManagerCri.Instance.SetDownloadPath(Cpath.GetPath(ePath.cache));

        CdataTable.Initialize();
        CmenuStatus.Initialize();
        CgameStatus.Initialize();
        CuserStatus.Initialize();
        CpushNotification.Initialize();
        CsaveData.Initialize();
        CgameSaveData.Initialize();
        CloginState.Initialize();

        // Load results are ignored and start-up continues either way.
        if(!CloginState.Load()) {}
        if(!CsaveData.Load()) {}

        CmainMenu.Initialize("system/mainMenu");
        

        Cserver.Initialize();

        CpushNotification.CancelNotificationAll();

        CadjustManager.Initialize("system/Adjust");

        _soundDic = new Dictionary<int, CsoundResourcesCri>();
        _bgDic = new Dictionary<int, CguiAe>();    // こっちのデータを最初に確保しておかないと、resourceUnload時に引っかかる

        // Starting from non lets the first AttachFlow adopt its flow.
        _flowID = eFlowList.non;
        _prevID = eFlowList.non;
        _nextID = eFlowList.non;
        _prevFlowList = new List<eFlowList>();

        _bgm = new sBgm();
        // -1 marks no request, no BGM and no playback; playIndex stays 0 until the first stop, and
        // RequestBgmIndex checks playNo first.
        _bgm.request = -1;
        _bgm.no = -1;
        _bgm.playNo = -1;
        _bg = new sBg();
        // Default background tint until a flow's beginBgColor replaces it.
        _bg.color = new Color(1.0f, 1.0f, 1.0f, 0.7f);
        _bg.setBg = null;
        _bg.bgResID = 0;
        _bgSearchList = new List<int>();
    }

    /// <summary>
    /// 終了した瞬間に呼ばれる
    /// </summary>
    void OnDestroy()
    {
        // Playback stops without fade when this object is destroyed.
        StopBgm(0.0f);

        if (CresourceManager.Instance != null)
        {
            CresourceManager.Instance.Unload(c_se_common_resID, true);
        }
    }

    void Start()
    {
        CadjustManager.Instance.StartApplication();
    }

    /// <summary>
    /// 毎フレーム呼ばれる
    /// </summary>
    void Update()
    {
        // During loading the current flow's scene is loaded once _ready is set, and no transition
        // is checked in that frame.
        if (_loading)
        {
            if (_ready)
            {
                ZDS_TFlowList flow = CdataTable.Instance.GetFlowList((int)_flowID);
                CsceneLoader.LoadScene(flow.scene);

                _loading = false;
            }
        }
        else if (_flowID != _nextID || _forcin)  // forcin=falseで来た時は同じflowなので無視される
        {
            // Cleared here so a forced re-entry of the same flow happens once.
            _forcin = false;

            // Going back to the last listed flow pops it; any other move pushes the current flow
            // and, on the first push, remembers the flow before it. Example: at B with prev A,
            // moving to C gives [B] and start A; going back from C to B empties the list, which
            // ends exception mode.
            if (_exceptionFlow)
            {
                if (_prevFlowList.Count > 0 && _prevFlowList[_prevFlowList.Count - 1] == _nextID)
                {
                    _prevFlowList.RemoveAt(_prevFlowList.Count - 1);
                }
                else
                {
                    if (_prevFlowList.Count == 0)
                    {
                        _startExceptionPrevID = _prevID;
                    }
                    _prevFlowList.Add(_flowID);
                }

                if (_prevFlowList.Count == 0)
                {
                    SetExceptionFlow(false);
                }
            }

            // _loadNextID keeps the real destination before the redirect below, so GetLoadNext can
            // return it.
            _prevID = _flowID;
            _loadNextID = _nextID;

            // game02 and eventt are entered through load_game from any other flow; only from
            // load_game itself do they load directly.
            if (_flowID != eFlowList.load_game)
            {
                switch (_nextID)
                {
                    case eFlowList.game02:   // 本番ゲームflowに直接行かない
                    case eFlowList.eventt:
                        _nextID = eFlowList.load_game;
                        break;
                    default: break;
                }
            }

            ZDS_TFlowList nextFlow = null;
            if (_nextID != eFlowList.non)
            {
                nextFlow = CdataTable.Instance.GetFlowList((int)_nextID);
            }

            if (nextFlow != null)
            {
                // The background master for the entering flow is picked now and kept in
                // nextMasterId for DetachFlow.
                CsceneLoader.LoadSceneDirect(nextFlow.scene);
                _bg.nextMasterId = GetDispBgMasterID(nextFlow.bgType, CmenuStatus.dispHomeCharaId);
                elrinex.entity.BgMasterData nextBg = Cserver.GetMasterBg(_bg.nextMasterId);

                // beginBgColor is only used when it has exactly four components, read as RGBA.
                if (nextFlow.beginBgColor != null && nextFlow.beginBgColor.Length == 4)
                {
                    _bg.color = new Color(nextFlow.beginBgColor[0], nextFlow.beginBgColor[1], nextFlow.beginBgColor[2], nextFlow.beginBgColor[3]);
                }

                // BGM stops at once when the entering flow has no background, or is not a same
                // flow and its BGM differs from the one tracked; same flows with a background keep
                // their music.
                if (nextBg == null || (nextFlow.same == 0 && _bgm.no != nextBg.bgmResourceId))
                {
                    StopBgm(0.0f);
                }
            }

            // Login state, save data and version data are saved on every transition.
            _flowID = _nextID;
            CloginState.Save();
            CsaveData.Save();

            CresourceManager.Instance.SaveVersionData();
            CstreamingManager.Instance.SaveVersionData();
            CmovieDownloader.Instance.SaveVersionData();
        }

        // Runs every frame, in both the loading and the normal path.
        CuserStatus.Calc();
    }


    /// <summary>
    /// // ゲームが中断時に呼ばれる
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // Pausing disconnects an online session and schedules pushes; resuming cancels all pending
        // pushes.
        if (pauseStatus)
        {
            // 通信中断
			if( CphotonManager.Instance != null && !CphotonManager.Instance.offline ) CphotonManager.Instance.Disconnect();

            SetPushInfo();
        }
        else
        {
            CpushNotification.CancelNotificationAll();
        }
    }

    /// <summary>
    /// 強制終了になる前に呼ばれる
    /// </summary>
    void OnApplicationQuit()
    {
        // Pushes are scheduled on quit as they are on pause.
        SetPushInfo();
    }

    /// <summary>
    /// Pushのタイミングをセットする
    /// </summary>
    private void SetPushInfo()
    {
        // All pending pushes are cancelled first, so repeated calls do not stack duplicates.
        CpushNotification.CancelNotificationAll();

        // APプッシュ
        if (CmenuStatus.option.pushAp)
        {
            // Only a positive remaining time outside the reject window is scheduled, that many
            // seconds ahead.
            double sec = CuserStatus.AllRecRest;
            if (sec > 0)
            {
                if (IsEnablePush(sec))
                {
                    CpushNotification.SetNotification(sec, Cserver.GetMasterTextText(326L));
                }
            }
        }

        // BPプッシュ
        if (CmenuStatus.option.pushBp)
        {
            // 今はなし
        }

        // スケジュール Push
        if (CmenuStatus.option.pushSchedule && CmenuStatus.schedule.startDate != null)
        {
            // startDate and msg are read as parallel arrays by index, and each entry passes the
            // same reject-window check.
            for (int i = 0; i < CmenuStatus.schedule.startDate.Length; i++)
            {
                if (IsEnablePush(CmenuStatus.schedule.startDate[i]))
                {
                    CpushNotification.SetNotification(CmenuStatus.schedule.startDate[i], CmenuStatus.schedule.msg[i]);
                }
            }
        }
    }

    /// <summary>
    /// 送られたプッシュの時間が受け入れるかどうかを返すフル
    /// </summary>
    private bool IsEnablePush(double recSec)
    {
        // Converts seconds from now to local time, then applies the time check.
        DateTime now = DateTime.Now;
        now = now.AddSeconds(recSec);
        return IsEnablePush(now);
    }


    /// <summary>
    /// Returns false when the option or either reject time is missing, so no push is scheduled;
    /// when the reject window is disabled every time is accepted.
    /// </summary>
    private bool IsEnablePush(DateTime pushTime)
    {
        bool ret = true;
        if (CmenuStatus.option == null || CmenuStatus.option.rejectStart == null || CmenuStatus.option.rejectEnd == null)
        {
            ret = false;
        }
        else if (CmenuStatus.option.rejectTimeEnable)
        {
            // Only hour and minute matter, set on a fixed day; the end uses second 59 so its whole
            // minute counts. Example: start {22,0} and end {7,30} give 22:00:00 to 07:30:59, and a
            // time not out of that range is rejected.
            DateTime start = new DateTime(2000, 1, 1, CmenuStatus.option.rejectStart[0], CmenuStatus.option.rejectStart[1], 0);
            DateTime end = new DateTime(2000, 1, 1, CmenuStatus.option.rejectEnd[0], CmenuStatus.option.rejectEnd[1], 59);
            if (!CmenuUtility.IsOutOfRangeTime(pushTime, start, end)) ret = false;
        }
        return ret;
    }

    /// <summary>
    /// bgTypeから設定するID
    /// 同一優先度のBGが複数登録されていたらランダムに選ぶ
    /// </summary>
    public int GetDispBgMasterID(int bgType, int charaId = 0)
    {
        // Returns 0 when there is no background data, for type non, or when no entry matches.
        if (CmenuStatus.bgData == null)
        {
            return 0;
        }

        if (bgType == (int)eBgType.non)
        {
            return 0;
        }

        int id = 0;
        int priority = -1;
        _bgSearchList.Clear();

        for (int i = 0; i < CmenuStatus.bgData.Count; i++)
        {
            elrinex.entity.BgMasterData bgData = Cserver.GetMasterBg(CmenuStatus.bgData[i].bgId);
            if (bgData == null)
            {
                continue;
            }

            if (bgData.type != bgType)
            {
                continue;
            }

            // A lower priority value wins, so entries with a greater value than the best so far
            // are skipped.
            if (priority != -1 && priority < bgData.priority)
            {
                continue;
            }

            // Character-specific types must match charaId; other types ignore it.
            if ((bgData.type == (int)eBgType.charaStory || bgData.type == (int)eBgType.room) && bgData.studentId != charaId)
            {
                continue;
            }


            // 背景の表示時間が登録されていれば、時刻の区間内に入っているかチェック
            // 通常の背景は基本的に全範囲
            System.DateTime bgStart, bgEnd;
            // The window only applies when both times exist and parse; otherwise the entry counts
            // as always shown.
            if (bgData.startTime != null && bgData.endTime != null &&
                 DateTime.TryParse(bgData.startTime, out bgStart) && DateTime.TryParse(bgData.endTime, out bgEnd))
            {
                if (CmenuUtility.IsOutOfRangeTime(DateTime.Now, bgStart, bgEnd))
                {
                    continue;
                }
            }

            // Equal priority adds a candidate and a better one restarts the list. Example:
            // priorities 2, 1, 1 leave the two priority-1 ids, and one of them is picked at
            // random.
            if (priority == bgData.priority)
            {
                _bgSearchList.Add((int)bgData.id);
            }
            else if (priority == -1 || priority > bgData.priority)
            {
                priority = bgData.priority;

                _bgSearchList.Clear();
                _bgSearchList.Add((int)bgData.id);
            }
        }

        if (_bgSearchList.Count > 0)
        {
            // Random.Range with int bounds excludes the upper bound, so r is a valid index.
            int r = UnityEngine.Random.Range(0, _bgSearchList.Count);
            id = _bgSearchList[r];
        }

        return id;
    }

    /// <summary>
    /// 現在のbgIDを取得
    /// </summary>
    public int GetBgId()
    {
        // Returns the master in effect, which DetachFlow replaces with nextMasterId.
        return _bg.masterId;
    }
}
