/*
 * Shows a loading screen while the next flow's data loads in three resource stages and then a
 * streaming download. The next flow is taken from the flow manager and is also the target of the
 * final EndProc. Setting starts the first stage and picks tips: text tips in a dialog when the
 * next flow is game02, or tip images chosen by the static _charaID for other flows. For the event
 * flow, LoadFile loads those images and records their IDs for UnloadFile. Run advances one stage
 * each time the resource manager reports finished without error. Tips rotate every 8 seconds of
 * _time or when the pad's fix button is pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using elrinex.entity;

/// <summary>
/// ゲームロード
/// </summary>
public class CloadGame : CflowBase
{
    // 状態
    private enum eState
    {
        non = -1, // 無し
        load01, // ロード01
        load02, // ロード02
        load03, // ロード03
        download, // ダウンロード
        end // 終了
    }
    
    // 状態種別
    private enum eStateType
    {
        main = 0, // メイン
    }
    
    // GUI
    private enum eGui
    {
        download = 0, // ダウンロード
        dlg, // ダイアログ
        // 以下固定
        num, // 総数
    }
    
    // メンバ変数 //
    private eState _state; // 状態
    private float _time; // 時間
    /// <summary>
    /// Guards the end state so EndProc is called only once; SetState resets it to 0.
    /// </summary>
    private byte _wait;
    private int _tipsNum;
    /// <summary>
    /// Index of the tip on screen, wrapped to 0 when it reaches _tipsNum.
    /// </summary>
    private int _current;
    private Sprite[] _tipsTex;
    List<elrinex.entity.TipsInfoMasterData> _tipInfo;
    [SerializeField]
    private prironor.ui.CmtUIEventSystem _input; // 入力
    [SerializeField]
    private CbuttonCtrl _pad; // ゲームパッド
    [SerializeField]
    private SpriteRenderer _spr; // スプライトレンダラー
    private eFlowList _nextFlow;
    
    // メンバ関数 //
    private static int _charaID;
    /// <summary>
    /// Static, so it must be set before this flow's LoadFile and Setting run; Term resets it to 0.
    /// </summary>
    public static void SetCharaID(int charaID)
    {
        _charaID = charaID;
    }

    /// <summary>
    /// Resource IDs loaded in LoadFile, each released again in UnloadFile.
    /// </summary>
    List<int> _unloadID;
    
    // 状態設定
    private void SetState(eState state)
    {
        // Every stage change also restarts the tip timer, because rotation reads the same _time.
        _state = state;
        _time = 0.0f;
        _wait = 0;
    }
    
    // セッティング
    private void Setting()
    {
        // The first loader step starts here, according to the next flow; Run waits on the resource
        // manager for it before going on.
        _pad.SetEventSystem(_input);
        _stateMgr[(int) eStateType.main].SetState(0, false);
        FadeIn(0.25f);

        switch (_flowMgr.GetLoadNext())
        {
            case eFlowList.game02:
                Cgame.Load01();
                break;

            case eFlowList.eventt:
                Cevent.LoadEvent();
                ((CguiLoAll)(_stateMgr[(int)eStateType.main].GetGui((int)eGui.download))).SetSprite(CguiLoAll.eSprite.setting);
                break;

            default:
                break;
        }

        TipsSetMasterData tipsSet = null;
        _tipInfo = null;

        // For game02, tips are text from the tips set chosen by ikesuType; any unlisted type uses
        // the same set as type 1.
        if (_flowMgr.GetLoadNext() == eFlowList.game02)
        {
            switch(CmenuStatus.ikesuType)
            {
                case 1://ノーマル
                    tipsSet = Cserver.GetMasterTipsSet(17);
                    break;
                case 3://魔法
                    tipsSet = Cserver.GetMasterTipsSet(18);
                    break;
                case 4://キインロ
                    tipsSet = Cserver.GetMasterTipsSet(19);
                    break;
                case 5://逃げ
                    tipsSet = Cserver.GetMasterTipsSet(20);
                    break;
                default:
                    tipsSet = Cserver.GetMasterTipsSet(17);
                    break;
            }

            if (tipsSet != null)
            {
                _tipInfo = Cserver.GetMasterTipsInfoGroup(tipsSet.groupId);
            }

            if(_tipInfo != null)
            {
                _tipsNum = _tipInfo.Count;
                // The starting tip is random in 0 to Count - 1 (the integer Random.Range excludes
                // its upper bound).
                _current = Random.Range(0, _tipInfo.Count);

                CguiCoDlgConv dlg = _stateMgr[(int)eStateType.main].GetGui((int)eGui.dlg) as CguiCoDlgConv;
                // The tip dialog has no buttons; the player advances tips with the pad instead.
                dlg.SetButtonNum(0);

                dlg.SetTitle(_tipInfo[_current].title);
                dlg.SetText(_tipInfo[_current].content);
            }
        }
        else
        {
            // For other flows the dialog is hidden and tips are shown as images on _spr, chosen by
            // character ID; an unlisted ID uses the default set.
            _stateMgr[(int)eStateType.main].SetDraw((int)eGui.dlg, false, 0, false);

            switch (_charaID)
            {
                case 1001://コロマ
                    tipsSet = Cserver.GetMasterTipsSet(5);
                    break;
                case 1002://クズハ
                    tipsSet = Cserver.GetMasterTipsSet(6);
                    break;
                case 1003://チル
                    tipsSet = Cserver.GetMasterTipsSet(7);
                    break;
                case 1004://馬神
                    tipsSet = Cserver.GetMasterTipsSet(8);
                    break;
                case 1005://ムルマン
                    tipsSet = Cserver.GetMasterTipsSet(9);
                    break;
                case 1006://酒呑
                    tipsSet = Cserver.GetMasterTipsSet(10);
                    break;
                default:
                    tipsSet = Cserver.GetMasterTipsSet(1);
                    break;
            }
            
            if (tipsSet != null)
            {
                _tipInfo = Cserver.GetMasterTipsInfoGroup(tipsSet.groupId);

                // Image tips use only the first info entry of the group; each of its resource IDs
                // becomes one sprite.
                _tipsTex = new Sprite[_tipInfo[0].resourceId.Length];
                for (int i = 0; i < _tipInfo[0].resourceId.Length; ++i)
                {
                    _tipsTex[i] = CresourceManager.Instance.GetAsset((int)_tipInfo[0].resourceId[i]) as Sprite;
                }

                // _tipsNum here is the value LoadFile stored for the event flow; otherwise it is
                // still the 0 set in Init.
                _current = Random.Range(0, _tipsNum);
                _spr.sprite = _tipsTex[_current];
            }
        }
        
        SetState(eState.load01);
    }

    /// <summary>
    /// Only the event flow loads tip images here. The character-to-set mapping must stay the same
    /// as in Setting, so that the images Setting fetches are the ones loaded.
    /// </summary>
    protected override void LoadFile()
    {
        if (_flowMgr.GetLoadNext() == eFlowList.eventt)
        {
            TipsSetMasterData tipsSet = null;
            List<elrinex.entity.TipsInfoMasterData> tipInfo = null;

            switch (_charaID)
            {
                case 1001://コロマ
                    tipsSet = Cserver.GetMasterTipsSet(5);
                    break;
                case 1002://クズハ
                    tipsSet = Cserver.GetMasterTipsSet(6);
                    break;
                case 1003://チル
                    tipsSet = Cserver.GetMasterTipsSet(7);
                    break;
                case 1004://馬神
                    tipsSet = Cserver.GetMasterTipsSet(8);
                    break;
                case 1005://ムルマン
                    tipsSet = Cserver.GetMasterTipsSet(9);
                    break;
                case 1006://酒呑
                    tipsSet = Cserver.GetMasterTipsSet(10);
                    break;
                default:
                    tipsSet = Cserver.GetMasterTipsSet(1);
                    break;
            }

            if (tipsSet != null)
            {
                tipInfo = Cserver.GetMasterTipsInfoGroup(tipsSet.groupId);
                for (int i = 0; i < tipInfo[0].resourceId.Length; ++i)
                {
                    CresourceManager.Instance.Load((int)tipInfo[0].resourceId[i], true, true);
                    // Each loaded ID is recorded so UnloadFile can release it when this flow ends.
                    _unloadID.Add((int)tipInfo[0].resourceId[i]);
                }

                // The tip count equals the number of images, matching the sprite array Setting
                // builds.
                _tipsNum = tipInfo[0].resourceId.Length;
            }
        }
    }

    protected override void UnloadFile()
    {
        // Releases every resource recorded by LoadFile; for flows that loaded nothing, the list is
        // empty.
        for (int i = 0; i < _unloadID.Count; ++i)
        {
            CresourceManager.Instance.Unload(_unloadID[i], true);
        }
    }

    // 初期化
    protected override void Init()
    {
        _flowMgr.AttachFlow(eFlowList.load_game, this);
        _state = eState.non;
        _time = 0.0f;
        _current = 0;
        _tipsNum = 0;
        _unloadID = new List<int>();
    }
    
    // 終了
    protected override void Term()
    {
        _flowMgr.DetachFlow(eFlowList.load_game, (bool)(Object)this);
        // Clearing the static character ID means a later load uses the default tips set unless
        // SetCharaID is called again.
        _charaID = 0;
    }

    protected override void Begin()
    {
        Setting();
    }

    /// <summary>
    /// The load stages are load01, load02, load03, download and end. While the resource manager
    /// reports an error, the current stage does not advance.
    /// </summary>
    protected override void Run()
    {
        float time = Ctime.GetUpdate();
        switch (_state)
        {
            case eState.load01: // ロード01
                // After the first stage completes, the second loader step is started for game02 or
                // the event flow.
                if (CresourceManager.Instance.IsEnd(false) && !CresourceManager.Instance.IsError())
                {
                    SetState(eState.load02);
                    switch (_flowMgr.GetLoadNext())
                    {
                        case eFlowList.game02:
                            Cgame.Load02();
                            break;

                        case eFlowList.eventt:
                            Cevent.LoadEventResource();
                            break;

                        default:
                            break;
                    }

                }

                break;

            case eState.load02: // ロード02
                // For the event flow the third step starts nothing, so load03 only waits for loads
                // that are already running.
                if (CresourceManager.Instance.IsEnd(false) && !CresourceManager.Instance.IsError())
                {
                    SetState(eState.load03);
                    switch (_flowMgr.GetLoadNext())
                    {
                        case eFlowList.game02:
                            Cgame.Load03();
                            break;

                        case eFlowList.eventt:

                            break;

                        default:
                            break;
                    }

                }

                break;

            case eState.load03: // ロード03
                // When all resource stages are finished, the streaming download begins.
                if (CresourceManager.Instance.IsEnd(false) && !CresourceManager.Instance.IsError())
                {
                    SetState(eState.download);
                    CstreamingManager.Instance.Download();
                }

                break;
            
            case eState.download: // ダウンロード
                // The end state is entered once the streaming manager reports it has finished.
                if (CstreamingManager.Instance.IsEnd(false))
                {
                    SetState(eState.end);
                }

                break;
            
            case eState.end: // 終了
                // EndProc moves to the flow that was loaded. _time is reset, and _wait blocks a
                // second call on later frames.
                if (_wait == 0)
                {
                    EndProc(_flowMgr.GetLoadNext(), 0.0f, 0.25f);
                    _time = 0.0f;
                    ++_wait;
                }

                break;
        }

        // Image tips take priority: in the game02 branch only _tipInfo is set and _tipsTex stays
        // null, so the text branch runs instead.
        if (_tipsTex != null)
        {
            if ((this._time >= 8f || this._pad.ChangeButtonState(eButtonState.fix)))
            {
                this._time = 0;
                this._current += 1;
                // With 3 tips, advancing from index 2 gives 3, which wraps to 0.
                if (this._current >= this._tipsNum)
                {
                    this._current = 0;
                }
                this._spr.sprite = this._tipsTex[this._current];
            }
        }
        else if (_tipInfo != null)
        {
            // Text tips rotate the same way and rewrite the dialog title and body from the new
            // index.
            if (this._time >= 8f || this._pad.ChangeButtonState(eButtonState.fix))
            {
                this._time = 0;
                this._current += 1;
                if (this._current >= this._tipsNum)
                {
                    this._current = 0;
                }

                CguiCoDlgConv g = _stateMgr[(int)eStateType.main].GetGui((int) eGui.dlg) as CguiCoDlgConv;
                g.SetTitle(_tipInfo[_current].title);
                g.SetText(_tipInfo[_current].content);
            }
        }

        // Frame time is added after rotation, so a reset to 0 this frame starts counting again
        // from this frame's delta.
        _time += time;
    }

    protected override void CalcGui()
    {
    }

    protected override void EndFlowProc()
    {
    }
}
