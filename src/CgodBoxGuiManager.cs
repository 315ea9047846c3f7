/*
 * Builds a scrollable list of the player's gods from the sorted box data. For each god it queues
 * icon, element and kind-icon files with the load manager and pushes row data and lock states to
 * the godBox GUI. Initialize runs Setting once per initialization, and Update then hands loaded
 * sprites for up to 40 rows, from the GUI's first visible index, to the GUI each frame. Row i's
 * files sit at load entries i*3 to i*3+2, so the order of AddFileID calls in Setting must match
 * eLoadObj. UnloadFile and ReSetting clear the flag so the list can be rebuilt for another flow.
 */
using mt.manager;
using prironor.ui;
using elrinex.entity;
using elrinex.param;
using UnityEngine;

public class CgodBoxGuiManager : MonoBehaviour 
{
  /// <summary>
  /// Number of kind-icon sub-entries Update reads from each row's rui load entry.
  /// </summary>
  private const int c_ruiNum = 3;           // ê—ÌŒQÅ‘å”


  /// <summary>
  /// Rows handled per Update pass; Setting also sizes the load reservation as this times
  /// eLoadObj.num (40 * 3 = 120).
  /// </summary>
  private const int c_dispGodNum = 40;        // ‰æ–ÊÚ×•\¦‰Â”\Šm”F—p(Å‘å—ñ)

  // SerializeField
  [SerializeField]
  private CstateManager _stateManager;
  [SerializeField]
  private CbuttonCtrl _scrollPad;

  // member

  private int _godNum;
  /// <summary>
  /// Row index whose position GetMostRareGodPos reports; set during Setting's scan of star counts.
  /// </summary>
  private int _mostStarGodIdx;
  private eFlowList _nextFlow;


  /// <summary>
  /// Guards Setting against running twice and keeps Update and GetMostRareGodPos idle until the
  /// list is built.
  /// </summary>
  private bool _initialize; 



  //===============================
  // GodBox.prefab‚Ì—˜—p‚É“K‚µ‚Ä‚¢‚Ü‚·
  //===============================
   
  // ŒÄ‚Ñoµ‘¤Ì×°ŽQÆ
  private enum eGui
  {

    godBox = 0,

  }


  // GuiManager‚ÌStateˆ—
  private enum eManagerState
  {
    open = 0,
    close,
  }

  // Stateˆ—
  private enum eState
  {
    non = -1,
    open = 0,  // ŠJ
    idle,      // Œë–Ú
    close,     // •Â
  }


  // Load‚·‚éˆ—’u‚­‚à‚Ì
  private enum eLoadObj
  {
    /// <summary>
    /// Offsets of a god's three load entries; num is the per-row stride, so god 6 uses entries 18,
    /// 19 and 20.
    /// </summary>
    icon = 0,
    element,
    rui,
    num
  }
  private void Setting(eFlowList nextFlow)
  {


    // ˆê‰žgui‚Ì‚Ý
    CguiGodBox gui = _stateManager.GetGui((int)eGui.godBox) as CguiGodBox;

    _nextFlow = nextFlow;
    // Sort‚Ì0”Ô–Ú‚É«‚Æ“¯‚¶‚à‚Ì‚ð‚¨‚¢‚Ä“ÁŽêˆ—‚Ìð—ñ‚ð“¾‚é
    CgodBox.Instance.GodUpdateSort();
    // Every loop below and the row count given to the GUI use this count, so the sort must run
    // first.
    _godNum = CgodBox.Instance.GetSortParamCount();

    // ScrollPad‚ÌÝ’è
    gui.SetScrollPad(_scrollPad);


    CloadManager.Instance.InitSetLoadNum(c_dispGodNum * (int)eLoadObj.num, true);
    gui.InitSetObjectNum(_godNum);
    Cdeck deck = CdeckStatus.GetDeck(CgameStatus.deckNo);
    // Starts at 0, so the first god with rarity data and a godID other than 2401 qualifies even at
    // zero stars.
    int highRarityLevel = 0;

    for (int i = 0; i < _godNum; i++)
    {
      CgodParam param = CgodBox.Instance.GetParam(i);

      GodMasterData godD = param.masterData;
      int evoleGodID = 0;

      if (godD != null)
      {
        evoleGodID = (int) godD.evolAfterId; 
      }


      // Å‘å’l‚Ì’Tõ
      RarityMasterData rarity = Cserver.GetMasterRarity(param.godRarityID);

      int attMax = 0;
      int maxOver = 0;
      int virtue = 0;
      int starNum = 0;
      int slotNum = 0;
      int gemNum = 0;
      if (rarity != null)
      {
        // The level cap is looked up by the god's current over count, and the last index of
        // levelMax is the highest over the limit flow accepts.
        attMax = rarity.levelMax[param.over];
        maxOver = rarity.levelMax.Length - 1;
        virtue = rarity.virtueMax;
        starNum = rarity.starNum;

        // On a tie the later row wins unless its godID is 2401; for example, two 5-star gods at
        // rows 2 and 7 leave row 7.
        if (starNum > highRarityLevel ||
          (starNum == highRarityLevel && param.godID != 2401))
        {
          highRarityLevel = starNum;
          _mostStarGodIdx = i;
        }
      }


      CloadManager.Instance.AddFileID(param.res_icon);
      // element(‘®«)‚Í1‚ÂŒÅ’è‚Å‰æ‘œ‚Å•\¦‚·‚é

      ElementMasterData elemD = Cserver.GetMasterElement(param.elementID);

      // When the element has no resource, an empty entry keeps the row's slot layout.
      if (elemD != null && elemD.resourceId != null && elemD.resourceId.Length > 0)
      {
        CloadManager.Instance.AddFileID((int)elemD.resourceId[0]);
      }
      else
      {
        CloadManager.Instance.AddFileID(new int[1]);
      }

      KindMasterData kindD;
      long[] kindID = param.ruiList;
      // Slots whose kind master is missing or has fewer than two icon IDs stay 0, so the array
      // keeps one entry per kind.
      int[] kindRes = new int[kindID.Length];

      for (int k = 0; k < kindID.Length; k++)
      {
        kindD = Cserver.GetMasterKind(kindID[k]);

        if (kindD != null && kindD.iconFileId.Length >= 2)
        {
          kindRes[k] = (int)kindD.iconFileId[1];
        }
      }
      // Third and last file entry for this god; it must follow the icon and element entries to
      // match the eLoadObj offsets.
      CloadManager.Instance.AddFileID(kindRes);

      // •`‰æ‚ÌÝ’è
      gui.SetGodInfo(i, param.lv, starNum, null, null, param.godID);


      // —˜—pŽÒŽw’è
      for (int j = 0; j < deck.units.Length; ++j)
      {
        // Marks the god as in use when a deck unit holds it, except for the unit at the currently
        // selected deck slot.
        if (param.uniqueID == deck.units[j].godNo)
        {
          if (CmenuStatus.SelectDeckGodIdx != j)
          {
            gui.SetUseIcon(i, true);
          }
        }
      }

      
      bool makeLock = false;
      bool godLot = false;

      // Picks the lock rule for the target flow: strengthening locks at the level cap, evolution
      // locks when there is no evolve target, limit locks at the top over value, virtue locks at
      // the rarity's virtue max. Offering only gathers gem counts.
      switch (_nextFlow)
      {
        case eFlowList.training_strong:   // ‹­‰»1
        case eFlowList.mix:           // ‹­‰»2
          if (param.lv >= attMax)
          {
            makeLock = true;
          }
          break;
        case eFlowList.training_evolve:   // “i‰»
          if (evoleGodID == 0)
          {
            makeLock = true;
          }
          break;
        case eFlowList.training_limit:    // ŒÀŠE‚Ì±ÛÅÈ
          if (param.over >= maxOver)
          {
            makeLock = true;
          }
          break;
        case eFlowList.training_virtue:   // “Sè¼Ì
          if (param.virtue >= virtue)
          {
            makeLock = true;
          }
          break;
        case eFlowList.training_offering:
          godLot = true;
          slotNum = param.gemSlot;
          // Counts filled gem slots among the first gemSlot entries; gemSlot 3 with gemID {5, 0,
          // 7} gives 2.
          int setGemNum = 0;
          for (int s = 0; s < param.gemSlot; s++)
          {
            if (param.gemID[s] != 0)
            {
              setGemNum++;
            }
          }
          gemNum = setGemNum;
          break;
      }

      gui.SetLimit(i, makeLock);
      if (godLot)
      {
        gui.SetGodRate(i, slotNum, gemNum);
      }
    }


    // ‚·‚×‚Ä‚ÌÝ’è‚ªI“¹
    gui.UpdateSetInfo();

  }

  // ÀÍßŽ¯Ä³Û¼ÝXVÌÏÝ¾ŽÀ{
  public void ReSetting(eFlowList nextFlow)
  {
    // Initialize only calls Setting while the flag is false, so it is cleared first; old files are
    // unloaded before new entries are added.
    _initialize = false;
    CloadManager.Instance.Unload();
    Initialize(nextFlow);
  }


  void Update()
  {
    // ‰Šú‰»Œã
    if (_initialize == false)
    {
      return;
    }
    CguiGodBox gui = _stateManager.GetGui((int)eGui.godBox) as CguiGodBox;

    // ‰æ–ÊŠO‚ðÌÛ°ÄÞˆ—
    int startIdx = gui.GetDispInfoStartIdx();
    // Points the load manager at the first visible row's icon entry so loading can follow the
    // scroll position.
    CloadManager.Instance.SetCurrent(startIdx * (int)eLoadObj.num);
    int loopMax = c_dispGodNum;
    for (int i = 0; i < loopMax; ++i)
    {
      if (i + startIdx >= _godNum)
      {
        break;
      }
      // Entry index is row * 3 + offset, with the second argument picking a sub-entry; icon and
      // element each have only index 0.
      Sprite godSpr = CloadManager.Instance.GetAsset((i + startIdx) * (int)eLoadObj.num + (int)eLoadObj.icon, 0) as Sprite;
      Sprite elementSpr = CloadManager.Instance.GetAsset((i + startIdx) * (int)eLoadObj.num + (int)eLoadObj.element, 0) as Sprite;

      gui.SetGodIcon(i + startIdx, godSpr);
      gui.SetElementSpr(i + startIdx, elementSpr);

      for (int v = 0; v < CgodBoxGuiManager.c_ruiNum; v++)
      {
        Sprite kindSpr = CloadManager.Instance.GetAsset((i + startIdx) * (int)eLoadObj.num + (int)eLoadObj.rui, v) as Sprite;
        gui.SetRuiIcon(i + startIdx, v, kindSpr);

      }
    }
  }





  //-------------------------------------- ”ÄŽg—p_‰¼

  /// <summary>
  /// ‰Šú‰»
  /// </summary>
  public void Initialize(eFlowList nextFlow)
  {
    // Later calls do nothing until UnloadFile or ReSetting clears the flag.
    if (_initialize == false)
    {
      _initialize = true;

      Setting(nextFlow);
    }
  }

  /// <summary>
  /// ŠJŽn‚³‚¹‚é
  /// </summary>
  public void SetPrevFlow(eFlowList prevFlow)
  {
    CguiGodBox gui = _stateManager.GetGui((int)eGui.godBox) as CguiGodBox;

    gui.SetPrevFlow(prevFlow);
  }

  


  /// <summary>
  /// ‚»‚ÌƒGƒŠ[‚ÌÔÝÌÞ×²ÄÞÙ¼Ý“üóÝÄð‚Å‘€ì‚µ‚½‚¢‚Æ‚«‚Ég—p
  /// </summary>
  /// <param name="input"> ‚»‚ÌƒGƒŠ[‚ÌÔÝÌÞ×²ÄÞÙ¼Ý</param>
  public void SetGuiInput(CmtUIEventSystem input)
  {
    if (_stateManager != null)
    {
      // 1“üÍ‚ÅOK
      _stateManager.SetGuiInput(0, input);
    }
  }




  /// <summary>
  /// Scroll‚·‚é‚½‚ß‚ÌEventSystem‚ð‘}“ü‚µ‚Ü‚·
  /// </summary>
  /// <param name="input"> ‚»‚ÌƒGƒŠ[‚ÌÔÝÌÞ×²ÄÞÙ¼Ý</param>
  public void SetScrollInput(CmtUIEventSystem input)
  {
    if (_scrollPad != null)
    {
      _scrollPad.SetEventSystem(input);
    }
  }

  //-------------------------------------- €‘–—p


  /// <summary>
  /// ŠJ‚­u•Ô‚ª—Í¼Ýx
  /// </summary>
  public void BoxOpen()
  {
    // Open and close map to state indices 0 and 1 of the state manager.
    _stateManager.SetState((int)eManagerState.open, false);
  }
  /// <summary>
  /// •Â‚¶‚é u•Ô‚ª—Í¼Ýx
  /// </summary>
  public void BoxClose()
  {
    _stateManager.SetState((int)eManagerState.close, false);
  }

  public void BoxEndProc()
  {
    // Stops loading without unloading; files and the initialized flag are kept.
    CloadManager.Instance.Stop();
  }

  public void UnloadFile()
  {
    CloadManager.Instance.Unload();
    // Clearing the flag stops Update from reading released assets and lets the next Initialize
    // rebuild the list.
    _initialize = false;
  }

  public void Term()
  {

  }


  public bool IsReady()
  {
    return true;
  }

  public int GetPushSort()
  {
    CguiGodBox gui = _stateManager.GetGui((int)eGui.godBox) as CguiGodBox;
    return gui.GetPushSort();
  }

  public int GetPushBoxIdx()
  {
    CguiGodBox gui = _stateManager.GetGui((int)eGui.godBox) as CguiGodBox;
    return gui.GetPushBoxIdx();
  }

  public int GetPressBoxIdx()
  {
    CguiGodBox gui = _stateManager.GetGui((int)eGui.godBox) as CguiGodBox;
    return gui.GetPressBoxIdx();
  }


  public Vector3 GetMostRareGodPos()
  {
    // Before Setting has run the stored index is meaningless, so the origin is returned instead.
    if (_initialize == false)
    {
      return Vector3.zero;
    }
    CguiGodBox gui = _stateManager.GetGui((int)eGui.godBox) as CguiGodBox;

    return gui.GetInfoGuiPos(_mostStarGodIdx);
  }

  public bool IsLimitInfo(int index)
  {
    CguiGodBox gui = _stateManager.GetGui((int)eGui.godBox) as CguiGodBox;
    return gui.IsLimitInfo(index);
  }

  public void EnableBtn(bool enable)
  {
    CguiGodBox gui = _stateManager.GetGui((int)eGui.godBox) as CguiGodBox;
    gui.EnableBtn(enable);
    // Touch lock is the inverse of enable, so disabling buttons also blocks touches on the list.
    gui.SetTouchLock(!enable);
  }
}
