/*
 * Shows one enemy's detail panel as a cover over the dictionary. SetBossID stores the enemy and
 * phase, and Open calls Setting to fill the panel and load its resources. Run then handles the
 * screen until the player backs out. Every resource Setting loads is recorded in _unloadID, and
 * UnloadBoss destroys the model and releases them all. Backing out goes through the btn state,
 * which after 0.2 seconds unloads and switches the state manager to its end state. IsEnd reports
 * true once that end state is no longer drawn.
 */
using UnityEngine;
using System.Collections.Generic;
using elrinex.entity;
using prironor.ui;

public class CbossStatus : CcoverBase
{
	enum eState
	{
		non = -1,
		start = 0,
		end,
		btn,
		big,
	}

	enum eManagerState
	{
		non = -1,
		idle = 0,
		end,
		big,
	}

	enum eStateTitle
	{
		non = -1,
		idle = 0,
		open,
		close,
		end,
	}

	enum eStateType
	{
		main = 0,
	}

	/// SetBossID phase: 0 hazy (not yet revealed), 1 shown without the change layer, 2 fully shown.
	public enum eOpenState
	{
		Limited = 1,
	}

    enum eGui
    {
        panel = 0,
        model,
        name,
        title,
        fade,
        back,

        num,
    }

    enum eInput
    {
        input = 0,
        scroll,
    }

    private eState _state;
	private float  _time;

    private string _id;
    private string _pw;
	
    private eState _next;

    private int _bossID;
    private int _phase;

    /// <summary>
    /// IDs loaded by Setting. UnloadBoss unloads each once, then clears the list.
    /// </summary>
    private List<int> _unloadID;

    /// <summary> マスクリセット用アイコン. </summary>
    [SerializeField]
    private Sprite _unknownIcon;

    [SerializeField]
    private CbuttonCtrl[] _pad;

    private const int ID = 9;
    private const int PW = 12;


	//-------------------------------------
	public CbossStatus() : base()
	{
	}

	
	//----------------------------------------------------
	// 公開関数.
	//----------------------------------------------------
	/// <summary>
	/// モデルを破棄.
	/// </summary>
	public void UnloadBoss()
	{
        // Destroys the 3D model before releasing the files it was built from.
        CguiBsModel model   = _stateMgr[0].GetGui((int)eGui.model) as CguiBsModel;
        model.DestroyModel();

        foreach (int id in _unloadID)
        {
            CresourceManager.Instance.Unload(id);
        }
        _unloadID.Clear();
	}

    /// <summary>
    /// Only stores the values, which Open reads, so this must be called before Open. Setting may
    /// still raise _phase to 2 for a linked enemy.
    /// </summary>
    public void SetBossID(int ID, int phase)
    {
        _bossID = ID;
        _phase  = phase;
    }

	
	//----------------------------------------------------
	// coverBase.
	//----------------------------------------------------
	/// <summary>
	/// 図鑑から呼ばれる場合はOpenを一度く呼ぶ.
	/// </summary>
	public override void Open()
	{
		// Puts the state manager back in state 0 and fills the panel. The back button's state is
		// cleared after setup.
		_stateMgr[0].SetState((int)eGui.panel, false);
        
        SetState(eState.start);

        Setting();
	
        CguiCoBtnBack back = _stateMgr[0].GetGui((int)eGui.back) as CguiCoBtnBack;
        back.GetButtonCtrl().Clear();
	}
	
	/// <summary>
	/// 図鑑から呼ばれる場合はCloseを一度く呼ぶ、フェードアウトが開始する.
	/// </summary>
	public override void Close()
	{
		_stateMgr[0].SetState((int)eManagerState.end, false);
	}
	
	/// <summary>
	/// 図鑑から呼ばれる場合はIsEndをフェードアウトが終了するまで呼ぶ.
	/// </summary>
	public override bool IsEnd()
	{
		// Returns false while the end state is drawn, and true otherwise.
		if(_stateMgr[0].IsDraw((int)eManagerState.end) == true)
		{
	    	return false;
		}
		return true;
	}
	
	// State設定.
	private void SetState(eState state)
	{
		_state = state;
		_time  = 0f;
	}

	private void Setting()
	{
        // Fills every panel field from the enemy param and its master, loading each icon or model
        // file it needs and recording its ID in _unloadID.
        CguiBsModel model   = _stateMgr[0].GetGui((int)eGui.model) as CguiBsModel;
        CguiParent parent   = _stateMgr[0].GetGui((int)eGui.panel) as CguiParent;
        CguiBsPanel panel   = parent.GetChild(0) as CguiBsPanel;

        CenemyParam boss = CenemyBox.Instance.GetParam(_bossID);
        EnemyMasterData master = Cserver.GetMasterEnemy(boss.enemyID);

        //探索隠し状態が出現していたらセット.
        if (master != null && master.linkEnemyId != 0)
        {
            // A linked enemy replaces the shown one entirely, for the param as well as the master.
            // If the linked enemy's downCount is above 0, phase 2 is forced regardless of the
            // phase passed in.
            boss = CenemyBox.Instance.GetParam(master.linkEnemyId);
            master = Cserver.GetMasterEnemy(master.linkEnemyId);
            if (boss.downCount > 0)
            {
                _phase = 2;
            }
        }

        int cnt = 0;
        if (boss != null)
        {
            for (int i = 0; i < boss.abilityID.Length; ++i)
            {
                // Zero ability IDs are skipped. A non-zero ID counts toward SetNum even when its
                // master is missing, and the panel row used is the slot index i.
                if (boss.abilityID[i] != 0)
                {
                    AbilityMasterData master2 = Cserver.GetMasterAbility(boss.abilityID[i]);
                    if (master2 != null)
                    {
                        panel.SetAbility(i, master2.name, master2.description);
                    }
                    ++cnt;
                }
            }
        }
        panel.SetNum((int)cnt);

        // Weak-point element icons are collected in the order found and packed to the front of
        // ids, and unused slots stay 0. Example: weak points at indexes 1 and 4 fill ids[0] and
        // ids[1].
        int[] ids = new int[6];
        int idx = 0;
        for (int j = 0; j < boss.weakPoint.Length; ++j)
        {
            if (boss.weakPoint[j])
            {
                ElementMasterData elementMaster = Cserver.GetMasterElement(Cserver.GetMasterElementID(j));
                if (elementMaster != null)
                {
                    CresourceManager.Instance.Load((int)elementMaster.resourceId[0], true);
                    ids[idx] = (int)elementMaster.resourceId[0];
                    _unloadID.Add((int)elementMaster.resourceId[0]);
                    ++idx;
                }
            }
        }
        panel.SetID(ids);
        panel.SetFishName(boss.name);
        panel.SetFishPhonetic(boss.kana);
        
        KindMasterData kindMaster = Cserver.GetMasterKind(boss.type);
        panel.SetFishType(kindMaster.name);
        // The kind icon is loaded and shown only if the kind has at least one icon file.
        if (kindMaster.iconFileId.Length > 0)
        {
            CresourceManager.Instance.Load((int)kindMaster.iconFileId[0], true);
            _unloadID.Add((int)kindMaster.iconFileId[0]);
            panel.SetTypeIcon((int)kindMaster.iconFileId[0]);
        }
        
        panel.SetSize(boss.recordLength);
        panel.SetHunt(boss.downCount);
        
        // The king icon shows once recordLength reaches kingmarkLength.
        panel.SetKingIcon(master.kingmarkLength <= boss.recordLength);
        
        string massage = master.description;
        if(_phase == 0)
        {
            //かすみ状態だと説明文が違う.
            massage = Cserver.GetMasterTextText(20);
        }
        panel.SetExplain(massage);

        CresourceManager.Instance.Load((int)boss.res_menu, true);
        _unloadID.Add((int)boss.res_menu);
        // The model is told to render hazily when the phase is 0.
        model.SetBossID((int)boss.res_menu, _phase == 0);

        panel.SetFishNum(master.dictionaryNo);
        panel.SetPhase(_phase);

        CfadeCtrl fade      = _stateMgr[0].GetGui((int)eGui.fade) as CfadeCtrl;
        // The fade runs for 0.2 seconds to 70% opaque black.
        fade.SetMaxTime(0.2f);
        fade.SetFadeColor(new Color(0f,0f,0f,0.7f));
	}

    /// <summary>
    /// The panel, model, back button and first pad all share one input system.
    /// </summary>
    public override void SetGuiInput(CmtUIEventSystem input)
    {
        _stateMgr[0].SetGuiInput((int)eGui.panel, input);

        _stateMgr[0].SetGuiInput((int)eGui.model, input);

        _stateMgr[0].SetGuiInput((int)eGui.back, input);
        
        _pad[(int)eInput.input].SetEventSystem(input);
    }
    
    public override void SetScrollInput(CmtUIEventSystem input)
    {
    }

	//----------------------------------------------------
	// コルーチン応答.
	//----------------------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Init()
	{
        _state      = eState.non;
		_time		= 0f;
		_next = eState.non;

        _unloadID = new List<int>();
	}
	
	/// <summary>
	/// 終了処理.
	/// </summary>
	protected override void Term()
	{
	}

	//-------------------------------------------------------
	/// <summary>
	/// 外部から呼ばれる場合に初期化データを送る.
	/// </summary>
	protected override void Begin()
	{
	}
	
	/// <summary>
	/// 処理.
	/// </summary>
	protected override void Run()
	{
        CguiBsModel model       = _stateMgr[0].GetGui((int)eGui.model) as CguiBsModel;
        CguiChangeSprite title  = _stateMgr[0].GetGui((int)eGui.name) as CguiChangeSprite;
        CguiCoBtnBack back      = _stateMgr[0].GetGui((int)eGui.back) as CguiCoBtnBack;

		float	time = Ctime.GetUpdate();
		switch(_state)
		{
			case eState.start:
                // Title sprites are set on every frame in start: the model's name image once the
                // boss is revealed, and the unknown icon at phase 0.
                if (_phase > 0)
                {
                    title.SetSprite(0, model.Name);
                    title.SetSprite(1, model.Name);
                }
                else
                {
                    title.SetSprite(0, _unknownIcon);
                    title.SetSprite(1, _unknownIcon);
                }
                    
                //ボスの前でタップをすると大きい画面になる.
		    	if (model.GetButtonCtrl().ChangeButtonState(eButtonState.fix))
                {
                    // Tapping the model enlarges it and switches the manager to its big state. In
                    // big, tapping the model or the first pad shrinks it and returns to start.
                    model.SetBig(true);
                    SetState(eState.big);
                    _stateMgr[0].SetState((int)eManagerState.big, false);
                }
                else if (back.GetButtonCtrl().ChangeButtonState(eButtonState.fix) || Input.GetKeyDown(KeyCode.Escape))
                {
                    // Back or Escape takes effect only when IsEndDialog(3) is true; otherwise
                    // nothing changes this frame.
                    if(IsEndDialog(3))
                    {
                        _next = eState.end;
                        SetState(eState.btn);
                    }
                }
                break;

			case eState.end:
				break;

			case eState.btn:
				// After 0.2 seconds in btn, the state moves to _next, the boss is unloaded and the
				// manager enters the end state that IsEnd watches.
				if(_time > 0.2f)
				{
					SetState(_next);
                    UnloadBoss();
                    _stateMgr[0].SetState((int)eManagerState.end, false);
				}
                break;

            case eState.big:
                if (model.GetButtonCtrl().ChangeButtonState(eButtonState.fix) ||
                    _pad[(int)eInput.input].ChangeButtonState(eButtonState.fix))
                {
                    model.SetBig(false);
                    SetState(eState.start);
                    // Returns the manager to state 0, the same value Open sets.
                    _stateMgr[0].SetState((int)eGui.panel, false);
                }
                break;

			default:
				break;
		}
		_time += time;
	}

    protected override void LoadFile()
    {

    }
}
