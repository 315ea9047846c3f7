/*
 * Shows a character and a god in a training-style cover and plays an enhancement effect sequence
 * over them. SetCharaID and SetGodID release the previous sprite resources and request new ones,
 * and Run polls each frame until they are loaded, then hands the sprites to the chara and effect
 * GUIs. StartProduct starts a state machine that Run moves from start through play, fade, limitTxt
 * and status back to idle, switching the manager's GUI states, a white fade, an effect prefab
 * chosen by the flow, and an attached god status cover. Static helpers load, poll and unload the
 * flow's effect resource, and SetUseItemIcon spreads up to six item icons over fixed slots. Init
 * registers the instance behind Instance and Term clears it.
 */
using UnityEngine;

using prironor.ui;
using mt.net;

using elrinex.net;
using elrinex.entity;

public class CtrCharaGuiManager : CcoverBase
{
	public enum eMixResult
	{
		success,
		greatSuccess,
		superSuccess
	};

    /// <summary>
    /// Indices of the GUIs held by the main state manager; Run and the setters fetch the chara,
    /// effect and fade GUIs by these values.
    /// </summary>
    private enum eGui
    {
        chara,
        effect,
        fade,
        //
        limitBreak,
        skill,
        virtue,
		evolve,
		seikou,
		daiseikou,
		cyoseikou
    };

    /// <summary>
    /// IsEndProduct treats non and idle as finished, and IsEndFadeOut reports the fade state.
    /// </summary>
    private enum eProductState
    {
        non     = -1,   // なし

        idle,           // アイドル（デフォルト）
        start,          // 演出開始準備
        play,           // 演出再生中
        fade,           // フェードアウトまち
        limitTxt,       // 限界突破テキスト
        status          // キャラステータス（限界突破表示あり）
    };

	/// <summary>
	/// Main manager states: Open and the fade step set open, Close sets close, and the start step
	/// sets effect.
	/// </summary>
	private enum eManagerState
	{
		open,
		close,
		effect,
	};
	
	/// <summary>
	/// Backing field of Instance, set in Init and cleared in Term.
	/// </summary>
	static private CtrCharaGuiManager	_charaMgr	= null;
	
	/// <summary>
	/// Maps an icon's position in spread order to a GUI slot in reverse, so position 0 lands in
	/// slot 5 and position 5 in slot 0.
	/// </summary>
	static private int[] c_itemIdx	= new int[] { 5, 4, 3, 2, 1, 0 };
	const int c_itemNum = 6;

    /// <summary>
    /// Component of the effect prefab instantiated in Run; SetDrawEffect passes 0 to it when hiding
    /// and 1 to 3 when showing.
    /// </summary>
    private CstateManager	_effectStateMgr;

    //
    private CgodStatus _godStatus;
    /// <summary>
    /// Resource ids of god sprites; 0 means none, and UnloadGodRes skips zero ids.
    /// </summary>
    private int _godID;
    private long _godUniqueID;
    private int _godResID;
    private int _godElemResID;
    private int _nameBoardResID;

    /// <summary>
    /// Character resources; each nonzero id is unloaded when the character changes or the cover
    /// unloads.
    /// </summary>
    private int _charaID;
    private int _charaResID;
    private int _elementResID;
    private int _charaFrameResID;

    //
    private eProductState _productState;
    /// <summary>
    /// Substep flag inside a product state; SetProductState resets it to 0.
    /// </summary>
    private int _wait;
    /// <summary>
    /// Seconds since the current product state was entered, reset by SetProductState and advanced
    /// at the end of Run.
    /// </summary>
    private float _timer;
    private int _count;
    /// <summary>
    /// In the mix flow, 0, 1 or 2 selects effect variant 1, 2 or 3 in SetDrawEffect.
    /// </summary>
    private int _productType;
    /// <summary>
    /// Menu button held this frame, or -1; Run rewrites it every frame.
    /// </summary>
    private int _longPressIdx;

	/// <summary>
	/// プロパティ
	/// </summary>
	public static CtrCharaGuiManager Instance
	{
		get
		{
			return _charaMgr;
		}
	}

	public static void LoadEffect(eFlowList nextFlow)
	{
		// A flow without an effect gives id 0, and nothing is loaded.
		int resID = GetEffectID(nextFlow);
        
        if (resID != 0)
            CresourceManager.Instance.Load(resID, true);
    }

	public static bool IsEndLoadEffect(eFlowList nextFlow)
    {
        bool ret = true;

        int resID = GetEffectID(nextFlow);

        // With no effect resource, loading counts as finished.
        if (resID != 0)
            ret = CresourceManager.Instance.IsEnd(resID);

        return ret;
    }

	public static void UnloadEffect(eFlowList nextFlow)
    {
        int resID = GetEffectID(nextFlow);
        
        if (resID != 0)
            CresourceManager.Instance.Unload(resID);
    }

	public static int GetEffectID(eFlowList flow)
    {
        int ret = 0;

        ZDS_TFlowList data = CdataTable.Instance.GetFlowList((int)flow);
        // The second entry of the flow row's res_state holds the effect id; a missing row leaves
        // 0.
        if (data != null)
            ret = data.res_state[1];

        return ret;
    }

    /// <summary>
    /// 長押し取得
    /// </summary>
    public int GetLongPress()
    {
        return _longPressIdx;
    }

    /// <summary>
    /// 演出開始
    /// </summary>
    /// <param name="productType"></param>
    public void StartProduct(int productType = 0)
    {
        // 限界突破
        _productType = productType;

        // Run handles the start state on its next frame.
        SetProductState(eProductState.start);
    }

    /// <summary>
    /// フェードアウトチェック
    /// </summary>
    public bool IsEndFadeOut()
    {
        // True only while in the fade state, after the effect GUI returned to idle and before the
        // text step.
        return (_productState == eProductState.fade);
    }

    /// <summary>
    /// 終了チェック
    /// </summary>
    public bool IsEndProduct()
    {
        return ((_productState == eProductState.non) || (_productState == eProductState.idle));
    }

    /// <summary>
    /// Guiに入力処理セット　(先にストリーム読み込んだあとに呼ぶ)
    /// </summary>
    /// <param name="input"></param>
    public override void SetGuiInput(CmtUIEventSystem input)
    {
        // Input goes only to the chara GUI, and nothing happens while the state manager is not
        // set.
        if (_stateMgr != null)
            _stateMgr[ (int)eStateType.main ].SetGuiInput((int)eGui.chara, input);
    }

    /// <summary>
    /// キャラIDを登録し画像を事前ロード
    /// </summary>
    /// <param name="charaID"></param>
    public void SetCharaID(int charaID, bool async = true)
    {
        // Passing the current id does nothing, so loaded resources are kept.
        if (_charaID != charaID)
        {
            // Old resources are released and their ids zeroed before the new ones load, so a
            // failed lookup leaves nothing registered.
            UnloadCharaRes(_charaResID, _elementResID, _charaFrameResID);

            _charaResID = 0;
            _elementResID = 0;
            _charaFrameResID = 0;

            _charaID = charaID;

            // If no parameters are found the ids stay 0 and Run shows no character sprite.
            CcharaParam param = Cserver.CreateCharaParam(_charaID);

            if (param != null)
            {
                // とりあえず修行画面用
                _charaFrameResID = param.res_frame;
				CresourceManager.Instance.Load(_charaFrameResID, async);
                _charaResID = param.res_training;
				CresourceManager.Instance.Load(_charaResID, async);

                //
                CguiTrCmnDspChara gui                   = _stateMgr[(int)eStateType.main].GetGui((int)eGui.chara) as CguiTrCmnDspChara;
                // The name goes to both the chara and effect GUIs so the effect screen shows the
                // same character.
                gui.SetCharaName(param.name);

                CguiTrCmnDspEffect guiEffect            = _stateMgr[(int)eStateType.main].GetGui((int)eGui.effect) as CguiTrCmnDspEffect;
                guiEffect.SetCharaName(param.name);
            }
        }
    }

    /// <summary>
    /// 神IDを登録し画像を事前ロード
    /// </summary>
    /// <param name="charaID"></param>
    public void SetGodID(int godID, bool async = true)
    {
        // Passing the current god id does nothing.
        if (_godID != godID)
        {
            // Previous god resources are released before the new ones are requested.
            UnloadGodRes(_godResID, _godElemResID, _nameBoardResID);

            _godID = godID;

            CgodParam param = Cserver.CreateGodParam(_godID);

            if (param != null)
            {
                _godResID = param.res_status;
                CresourceManager.Instance.Load(_godResID, async);

                ElementMasterData elem = Cserver.GetMasterElement(param.elementID);
                RarityMasterData rare = Cserver.GetMasterRarity(param.godRarityID);
                if (elem != null)
                {
                    // The element icon is the first entry of the element's resource ids.
                    _godElemResID = (int)elem.resourceId[0];
                    if (_godElemResID != 0)
                        CresourceManager.Instance.Load(_godElemResID, async);

                    if (rare != null)
                    {
                // More than three stars picks element resource entry 4 for the name board,
                // otherwise entry 5: a 4-star god uses entry 4, a 3-star god entry 5.
                if(rare.starNum > 3)
                    {
                        _nameBoardResID = (int)elem.resourceId[4];
                    }
                    else
                    {
                        _nameBoardResID = (int)elem.resourceId[5];
                    }
                }

                    if (_nameBoardResID != 0)
                        CresourceManager.Instance.Load(_nameBoardResID, async);
                }

                CguiTrCmnDspChara gui = _stateMgr[ (int)eStateType.main ].GetGui((int)eGui.chara) as CguiTrCmnDspChara;
                // Star count falls back to 0 when the rarity row is missing.
                int starNum = 0;
                if (rare != null)
                    starNum = rare.starNum;
                gui.SetGodInfo( param.name, param.kana, starNum, CmenuUtility.IsGodBefore(param.godID) );
            }
        }
    }
    /// <summary>
    /// 神IDを登録し画像を事前ロード ユーザデータベース版
    /// </summary>
    /// <param name="userGodID"></param>
    public void SetGodID(long userGodID, bool async = true)
    {
        {
            // This overload has no same-id check, so every call unloads and reloads the god's
            // resources.
            UnloadGodRes(_godResID, _godElemResID, _nameBoardResID);

            // Run's long press and the limitTxt step refetch parameters by this unique id.
            _godUniqueID = userGodID;

            // Parameters come from the user's god box, keyed by the unique id.
            CgodParam param = CgodBox.Instance.GetParam(userGodID);

            if (param != null)
            {
                _godResID = param.res_status;
                CresourceManager.Instance.Load(_godResID, async);

                ElementMasterData elem = Cserver.GetMasterElement(param.elementID);
                RarityMasterData rare = Cserver.GetMasterRarity(param.godRarityID);
                if (elem != null)
                {
                    _godElemResID = (int)elem.resourceId[0];
                    if (_godElemResID != 0)
                        CresourceManager.Instance.Load(_godElemResID, async);

                    if (rare != null)
                    {
                if(rare.starNum > 3)
                    {
                        _nameBoardResID = (int)elem.resourceId[4];
                    }
                    else
                    {
                        _nameBoardResID = (int)elem.resourceId[5];
                    }
                }

                    if (_nameBoardResID != 0)
                        CresourceManager.Instance.Load(_nameBoardResID, async);
                }

                CguiTrCmnDspChara gui = _stateMgr[ (int)eStateType.main ].GetGui((int)eGui.chara) as CguiTrCmnDspChara;
                int starNum = 0;
                if (rare != null)
                    starNum = rare.starNum;
                gui.SetGodInfo( param.name, param.kana, starNum, CmenuUtility.IsGodBefore(param.godID) );

                // The status cover set by SetGodStatusCover receives these parameters and is
                // switched to training mode.
                _godStatus.SetGodParam(param);

                _godStatus.SetTrainingFlag(true);
            }
        }
    }
    
    public void UpdateGodData(long userGodID)
    {
        // Refetches parameters by unique id; the limitTxt step calls it before enabling the status
        // buttons so they show current values.
        CgodParam param = CgodBox.Instance.GetParam(userGodID);

        if (param != null)
            _godStatus.SetGodParam(param);
    }

    #region 演出

    /// <summary>
    /// 演出アイコンセット
    /// </summary>
    /// <param name="?"></param>
    public void SetUseItemIcon(Sprite[] spr, long[] itemId, int count = -1)
	{
        CguiTrCmnDspEffect gui = _stateMgr[ (int)eStateType.main ].GetGui((int)eGui.effect) as CguiTrCmnDspEffect;

        int         i;

        // いったん空
		for(i = 0; i < c_itemNum; i++)
		{
            // All six slots are cleared first, so an empty or short array leaves the unused slots
            // blank.
            gui.SetItemIcon(i, null, 0);
		}

        // 用意してない
        if(spr == null || spr.Length == 0)
            return;

        // -1は全セット
        if(count == -1)
            count = spr.Length;

		// セットできる数
		if(count > c_itemNum)	count = c_itemNum;

        // Spacing between chosen positions: count 3 gives step 2.0, positions 0, 2 and 4 map
        // through c_itemIdx to slots 5, 3 and 1; count 6 gives step 1 and fills slots 5 down to 0.
        float step    = (float)c_itemNum / count;

        // 例外
        if(count == 5)
        {
            // Five icons skip the spacing: slot 3 stays empty and the icons go to slots 0, 1, 2, 4
            // and 5 in array order.
            int imgIdx = 0;
            for(i = 0; i < c_itemNum; i++)
            {
                if(i == 3)
                    continue;

                gui.SetItemIcon(i, spr[imgIdx], itemId[imgIdx]);
                imgIdx++;
            }
        }
        else
        {
            for(i = 0; i < count; i++)
            {
                gui.SetItemIcon(c_itemIdx[(int)(i*step)], spr[i], itemId[i]);
            }
        }
    }

    public void SetUseItemIcon(long[] itemId, int[] itemNum)
    {
		// Empty, null or mismatched arrays return before clearing, so the current icons stay as
		// they are.
		if (itemId == null || itemNum == null || itemId.Length == 0 || itemNum.Length == 0 || itemId.Length != itemNum.Length)
		{
			return;
		}

        int i;
        // Working copy of the counts, so the caller's array is not decremented.
        int[] numWork   = new int[itemNum.Length];
        Sprite[] sprite = new Sprite[c_itemNum];
        long[] id       = new long[c_itemNum];

        for(i = 0; i < itemNum.Length; i++)
        {
            numWork[i] = itemNum[i];
        }

        // スプライト
        int idx = 0;
        // First pass takes one icon for each item that has a master row and a count above zero, in
        // array order, up to six.
        for(i = 0; i < itemId.Length; i++)
        {
            ItemMasterData data = Cserver.GetMasterItem(itemId[i]);
            if(data != null && numWork[i] > 0)
            {
                numWork[i]--;
                sprite[idx] = CresourceManager.Instance.GetAsset((int)data.iconFileId) as Sprite;
                id[idx] = itemId[i];
                idx++;
            }

            if(idx >= c_itemNum)    break;
        }

        // 配置
        if(idx < c_itemNum)
        {
            // The remaining slots are filled from the leftover counts.
            long[] worklist = new long[c_itemNum-idx];
            GetEffectItemID(ref worklist, itemId, numWork);
            if(worklist != null)
            {
                for(i = 0; i < worklist.Length; i++)
                {
                    ItemMasterData data = Cserver.GetMasterItem(worklist[i]);
                    if(data != null)
                    {
                        sprite[idx] = CresourceManager.Instance.GetAsset((int)data.iconFileId) as Sprite;
                        id[idx] = worklist[i];
                        idx++;
                    }
                }
            }
        }

        // idx is the number of icons collected; passing it as count places only those.
        SetUseItemIcon(sprite, id, idx);
    }

    // GmJpA
    void GetEffectItemID(ref long[] buffer, long[] itemId, int[] itemNum)
    {
        // Total of the leftover counts across all items.
        int max = 0;
        int i;
        int idx = 0;

        for(i = 0; i < itemNum.Length; i++)
        {
            max += itemNum[i];
        }

        if(max > 0)
        {
            // btH
            if(max < buffer.Length)
            {
                // Fewer leftovers than slots: round robin over the items, taking one unit per
                // visit until all are used; counts {2,1} for items A and B give A, B, A.
                int li;
                li = 0;
                while(max > 0)
                {
                    if(itemNum[li] > 0)
                    {
                        buffer[idx] = itemId[li];
                        idx++;
                        itemNum[li]--;
                        max--;
                    }
                    li++;
                    if(li >= itemNum.Length)    li = 0;
                }
            }
            else
            {
                //@btH
                float step  = max / (float)buffer.Length;
                // Otherwise leftovers are sampled evenly: 10 leftovers into 4 slots give step 2.5
                // and positions 0, 2, 5 and 7 looked up by GetItemId.
                for(i = 0; i < buffer.Length; i++)
                {
                    buffer[i] = GetItemId(itemId, itemNum, (int)(step*i));
                }
            }
        }
    }

    // ACteBACDEĕԂ
    long GetItemId(long[] itemId, int[] itemNum, int val)
    {
        int rtn = 0;

        int i;
        int w = 0;

        for(i = 0; i < itemNum.Length; i++)
        {
            w += itemNum[i];

            // Walks the cumulative counts: for counts {3,2}, val 4 first falls below w at w = 5,
            // index 1, so the second id; a val past the total returns the first id.
            if(val < w)
            {
                rtn = i;
                break;
            }
        }

        return itemId[rtn];
    }

    /// <summary>
    /// 個体ステータスセット
    /// </summary>
    /// <param name="godStatus"></param>
	public void SetGodStatusCover(CcoverBase godStatus)
    {
        if (godStatus == null)
            return;

        // The as cast stores null when the cover is not a CgodStatus.
        _godStatus = godStatus as CgodStatus;
    }
    #endregion

	//----------------
	// 内部メソッド
	//----------------

    //
    void UnloadCharaRes(int charaResID, int elementResID, int charaFrameResID)
    {
        // Nothing is unloaded once the resource manager instance is gone.
        if (CresourceManager.Instance == null)
            return;

        if (charaResID != 0)
            CresourceManager.Instance.Unload(charaResID);

        if (elementResID != 0)
            CresourceManager.Instance.Unload(elementResID);

        if (charaFrameResID != 0)
            CresourceManager.Instance.Unload(charaFrameResID);
    }

    //
    void UnloadGodRes(int godResID, int elemResID, int boardResID)
    {
        if (CresourceManager.Instance == null)
            return;

        if (godResID != 0)
            CresourceManager.Instance.Unload(godResID);

        if (elemResID != 0)
            CresourceManager.Instance.Unload(elemResID);

        if (boardResID != 0)
            CresourceManager.Instance.Unload(boardResID);
    }

    #region 演出
    // ステート
    void SetProductState(eProductState state)
    {
        _productState   = state;
        _wait           = 0;
        _timer          = 0.0f;
    }

    // 演出エフェクト表示
    void SetDrawEffect(bool draw)
    {
        int f;

        // Stays 0 when draw is false, which hides the effect.
        f = 0;

        if (draw == true)
        {
            // 通常時１
            // 限界突破２
            // スキル覚醒３
            // 徳覚醒４
            // 進化５
			f = 1;
			// Only the mix flow varies the effect by product type (0 to 1, 1 to 2, 2 to 3); every
			// other flow uses variant 1.
			if (this._nowFlow == eFlowList.mix)
			{
				switch (_productType)
				{
				case 0:
					f = 1;
					break;
				case 1:
					f = 2;
					break;
				case 2:
					f = 3;
					break;
				}
			}
            // Variants 2 and 3 each play their own sound; every other variant shares one.
            if (f == 2)
            {
                ((CsoundManager)CsoundManagerCri.Instance).Play(1041, false, 0.0f, 8, 0, 5);
            }
            else if (f == 3)
            {
                ((CsoundManager)CsoundManagerCri.Instance).Play(1043, false, 0.0f, 8, 0, 5);
            }
            else
            {
                ((CsoundManager)CsoundManagerCri.Instance).Play(1045, false, 0.0f, 8, 0, 5);
            }
        }

        // Until Run has instantiated the effect prefab, only the sound plays.
        if (_effectStateMgr != null)
            _effectStateMgr.SetState(f);
    }
    #endregion

	//----------------
	// Unity継承メソッド
	//----------------
	/// <summary>
	/// カバー開始.
	/// </summary>
	public override void Open()
	{
        // Arriving from god_box skips loading the effect, matching UnloadFile, which skips
        // unloading it when leaving for god_box.
        if (CflowManager.Instance.GetPrev() != eFlowList.god_box)
        {
            LoadEffect(_nowFlow);
        }

        _stateMgr[(int)eStateType.main].SetState((int)eManagerState.open);
        SetProductState(eProductState.idle);
	}

	/// <summary>
	/// カバー終了.
	/// </summary>
	public override void Close()
	{
        _stateMgr[(int)eStateType.main].SetState((int)eManagerState.close);
        // non counts as finished for IsEndProduct.
        SetProductState(eProductState.non);
    }

	/// <summary>
	/// カバー強制破棄時に呼ばれる処理.
	/// </summary>
	protected override void UnloadFile()
	{
        if (_nextFlow != eFlowList.god_box)
        {
            UnloadEffect(_nowFlow);
        }

        //
        UnloadCharaRes(_charaResID, _elementResID, _charaFrameResID);
        UnloadGodRes(_godResID, _godElemResID, _nameBoardResID);
    }

	/// <summary>
	/// 継承破棄時に１度呼ばれる
	/// </summary>
	protected override void Term()
	{
		_charaMgr = null;
	}

	//
	void Setting()
	{
	}

	//
	protected override void Init()
	{
		// Registers the static instance; Term clears it.
		_charaMgr = this;

        _godID = 0;
		_godResID = 0;
        _godElemResID = 0;
        _charaID = 0;
		_charaResID = 0;
		_elementResID = 0;
		_charaFrameResID = 0;

		SetProductState(eProductState.non);
	}

	protected override void Begin()
	{
		Setting();
	}

	protected override void Run()
	{
        // The three GUIs are fetched by index every frame; the casts assume the manager holds
        // these types.
        CguiTrCmnDspChara gui 	= _stateMgr[(int)eStateType.main].GetGui((int)eGui.chara) as CguiTrCmnDspChara;
        CguiTrCmnDspEffect effect 	= _stateMgr[(int)eStateType.main].GetGui((int)eGui.effect) as CguiTrCmnDspEffect;
        CfadeCtrl fade = _stateMgr[(int)eStateType.main].GetGui((int)eGui.fade) as CfadeCtrl;

		Sprite	work;
        
		float updateTime = Ctime.GetUpdate();	// Updateごの時間取得.

        //
        if (_godResID != 0)
        {
            // The god sprite is reassigned every frame once loaded, while the other sprites below
            // are set only while their GUI slot is still empty.
            if (CresourceManager.Instance.IsEnd(_godResID))
            {
                work = CresourceManager.Instance.GetAsset(_godResID) as Sprite;

                gui.SetGodSprite(work);

                //限界突破
                effect.SetGodSprite(work);
            }
        }


		//キャラ代わり用神属性（生贄専用）
		if (_godElemResID != 0)
		{
			if(gui.IsNullGodElementSpr())
			{
				if (CresourceManager.Instance.IsEnd(_godElemResID))
				{

					work = CresourceManager.Instance.GetAsset(_godElemResID) as Sprite;

					gui.SetGodElement(work);
				}
			}
		}

		//ネームプレート
		if (_nameBoardResID != 0)
        {
			if(gui.IsNullFrameSpr())
			{
				if (CresourceManager.Instance.IsEnd(_nameBoardResID))
				{
					Sprite charaFrame = null;
					charaFrame  = CresourceManager.Instance.GetAsset(_nameBoardResID) as Sprite;

					// 修行画面用
					gui.SetFrame(charaFrame);
				}
			}
        }

        if(_charaResID != 0)
        {
			if(gui.IsNullCharaSpr())
			{
				if (CresourceManager.Instance.IsEnd(_charaResID))
				{
					work = CresourceManager.Instance.GetAsset(_charaResID) as Sprite;
					
					gui.SetCharaSprite(work);
					
					//限界突破
					effect.SetCharaSprite(work);
				}
			}
        }

		//キャラ代わり用神属性キラキラ（生贄専用）
        if (_charaFrameResID != 0)
        {
			if(gui.IsNullCharaFrameSpr())
			{
				if (CresourceManager.Instance.IsEnd(_charaFrameResID))
				{
					Sprite charaFrame = null;
					charaFrame  = CresourceManager.Instance.GetAsset(_charaFrameResID) as Sprite;

					// 修行画面用
					gui.SetCharaFrame(charaFrame);
					
					//限界突破
					effect.SetCharaFrame(charaFrame);
				}
			}
        }

		// 処理.
        _longPressIdx   = -1;
		// Before this switch _longPressIdx is reset to -1 every frame, so GetLongPress reflects
		// only the current frame.
		switch(_productState)
		{
		case eProductState.idle:
            {
                eFlowList nextFlow = eFlowList.non;
                // Button 0 leads to god_box unless the exception previous flow is training_top.
                int pushBtn = gui.GetMenuCtrl().GetPushBtn();

                // 進む
                if (pushBtn == 0)
                {
					if (CflowManager.Instance.GetExceptionPrevFlow() != eFlowList.training_top)
					{
						nextFlow = eFlowList.god_box;
					}
                }
                
                if(nextFlow != eFlowList.non)
                {
                    // EndProc is given the next flow together with the times 0.0 and 0.25 and the
                    // flag true.
                    EndProc(nextFlow, 0.0f, 0.25f, true);
                }
                else
                {
                    // 長押し
                    if (pushBtn == -1)
                    {
                        // With no button pushed, a long press opens the status cover outside
                        // training mode with the god's current parameters, if a unique id and a
                        // status cover are set.
                        _longPressIdx    = gui.GetMenuCtrl().GetLongPressBtn();
                        if (_longPressIdx != -1 && _godStatus != null && _godUniqueID != 0)
                        {
                            // 修行でないとき、個体情報を出す
                            CgodParam   prm = CgodBox.Instance.GetParam(_godUniqueID);
                            if(prm != null)
                            {
                                _godStatus.SetGodParam(prm);
                                _godStatus.SetTrainingFlag(false);
                                _godStatus.Open();
                            }
                        }
                    }
                }
            }
			break;
		// 演出開始準備まち
		case eProductState.start:
			// Switches the manager to its effect state, shows the chara GUI, moves to play and
			// plays a start sound, all in one frame.
			_stateMgr[(int)eStateType.main].SetState((int)eManagerState.effect);
            _stateMgr[(int)eStateType.main].SetDraw((int)eGui.chara, true);
            SetProductState(eProductState.play);
			((CsoundManager)CsoundManagerCri.Instance).Play(109,false,0,8,0,5);
			break;
		// 演出再生中
		case eProductState.play:
			//フェードアウトまで残り１秒表示
            if (_wait == 0)
            {
                // _wait stays 0 throughout play, so the chara GUI is hidden every frame while the
                // effect GUI runs.
                _stateMgr[(int)eStateType.main].SetDraw((int)eGui.chara, false);
            }
            //限界突破
            if(_stateMgr[ (int)eStateType.main ].GetGui((int)eGui.effect).GetState() == eGuiState.idle)
            {
                // When the effect GUI returns to idle, a white fade with zero max time is shown
                // and the fade state begins.
                fade.SetFadeColor(Color.white);
                fade.SetMaxTime(0.0f);
                _stateMgr[ (int)eStateType.main ].SetDraw((int)eGui.fade, true);
                SetProductState(eProductState.fade);
            }
			break;
		// フェードアウトまち
		case eProductState.fade:
			// Waits until the fade is no longer fading out and the flow's effect resource has
			// loaded.
			if(!fade.IsFadeOut() && IsEndLoadEffect(_nowFlow))
            {
                // First pass: lengthen the fade, reopen the manager, redraw the chara GUI, and
                // open the status cover in training mode with its buttons disabled.
                if(_wait == 0)
                {
                    fade.SetMaxTime(0.5f);
                    _stateMgr[ (int)eStateType.main ].SetState((int)eManagerState.open);
                    _stateMgr[ (int)eStateType.main ].SetDraw((int)eGui.chara, true, 0.0f, true);
                    if (_godStatus != null)
                    {
                        _godStatus.SetTrainingFlag(true);
                        _godStatus.Open();
                        _godStatus.SetBtnEnableAll(false);
                    }
                    _wait = 1;
                }
                else
                {
                    // Moves on only once the chara GUI has reached open, and skips its remaining
                    // animation first.
                    if (gui.GetState() == eGuiState.open)
					{
						// Open状態でなくても次stateに進んでしまってた.
						// MLADEV-1225対応.
                        gui.Skip();

                        SetProductState(eProductState.limitTxt);
                    }
                }
            }
			break;
		// 限界突破テキスト
		case eProductState.limitTxt:
            // Timeline: after 0.2 s the effect is shown once; after 1.0 s the parameters are
            // refreshed, buttons are enabled and the status state begins.
            if (_timer > 1.0f)
            {
                if (_godStatus != null)
                {
                    UpdateGodData(_godUniqueID);

                    _godStatus.SetBtnEnableAll(true);
                }

                SetProductState(eProductState.status);
            }
            else if(_timer > 0.2f && _wait == 0)
            {
                SetDrawEffect(true);

                _wait = 1;
            }
			break;
		// キャラステータス（限界突破表示あり）
		case eProductState.status:
            if(_godStatus != null)
            {
                if (_wait == 0)
                {
                    // State 2 of the status cover counts as open; once it leaves that state the
                    // effect is hidden.
                    if (_godStatus.IsState() != 2) // open以外.
                    {
                        SetDrawEffect(false);

                        _wait = 1;
                    }
                }
                else if(_wait == 1)
                {
                    // Returns to idle once the status cover reports its end.
                    if(_godStatus.IsEnd() == true)
                    {
                        SetProductState(eProductState.idle);
                    }
                }
            }
            else
            {
                // Without a status cover the effect is hidden and idle resumes at once.
                SetDrawEffect(false);
                SetProductState(eProductState.idle);
            }
			break;
		default:
			break;
		}

        // 限界突破エフェクト生成
        if (_effectStateMgr == null && GetEffectID(_nowFlow) != 0 && IsEndLoadEffect(_nowFlow))
        {
            // Created at most once, when the flow has an effect and its resource has loaded; it is
            // parented to this cover's transform and its CstateManager is kept.
            GameObject effectObj = Object.Instantiate(CresourceManager.Instance.GetAsset(GetEffectID(_nowFlow))) as GameObject;
            if (effectObj != null)
            {
                effectObj.transform.SetParent(this.transform);
                _effectStateMgr = effectObj.GetComponent<CstateManager>();
            }
        }

        // The timer advances after the switch, so a state entered this frame starts counting from
        // this frame's update time.
        _timer += updateTime;
	}
}
