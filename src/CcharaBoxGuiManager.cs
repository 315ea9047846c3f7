/*
 * Fills and refreshes the character box list for the flow. Setting runs once through Initialize
 * until UnloadFile clears the flag. It sorts the shared box by unique ID, registers an icon and an
 * element asset ID for each character with the load manager, sets each row's info, and marks
 * characters already in the current deck. After setup, Update runs each frame: it points the
 * loader at the first visible row and pushes up to 40 loaded sprites into the visible rows. The
 * other public methods forward to the CguiCharaBox held by the state manager.
 */
using System;
using UnityEngine;
using prironor.ui;

/// <summary>
/// キャラボックスGUI管理
/// </summary>
public class CcharaBoxGuiManager : MonoBehaviour
{
	enum eGui
	{
		charaBox = 0,
	}
	
	private enum eManagerState
	{
		open = 0,
		close,
	}
	
	private enum eState
	{
		non = -1,
		
		open = 0,
		idle,
		close,
	}
	
	private enum eLoadFileIdx
	{
		chara = 0,
		element,
	}
	
	[SerializeField]
	private CstateManager _stateManager;		// 状態管理
	
	[SerializeField]
	private CbuttonCtrl _scrollPad;			// スクロールパッド
	
	private int _charaNum;			// キャラの数
	private	bool _initialize;		// 初期化
	
	/// <summary>
	/// Size of the visible window. The loader is set up for this many entries, and Update refreshes
	/// at most this many rows per frame.
	/// </summary>
	private const int c_dispCharaNum = 40;	// 表示するキャラの数
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CcharaBoxGuiManager()
	{
	}

	public void Initialize()
	{
		// Setting runs once per load, so coming back to this screen after an unload rebuilds the
		// list.
		if(!_initialize)
		{
			_initialize = true;
			Setting();
		}
	}
	
	public void SetPrevFlow(eFlowList prevFlow)
	{
		CguiCharaBox gui = _stateManager.GetGui((int)eGui.charaBox) as CguiCharaBox;
		gui.SetPrevFlow(prevFlow);
	}
	
	/// <summary>
	/// 入力GUIをセット
	/// </summary>
	public void SetGuiInput(CmtUIEventSystem input)
	{
		if (_stateManager != null)
		{
			_stateManager.SetGuiInput((int)eGui.charaBox, input);
		}
	}
	
	public void SetScrollInput(CmtUIEventSystem input)
	{
		if (_scrollPad != null)
		{
			_scrollPad.SetEventSystem(input);
		}
	}
	
	/// <summary>
	/// ボックスを開く
	/// </summary>
	public void BoxOpen()
	{
		_stateManager.SetState((int)eManagerState.open, false);
	}
	
	/// <summary>
	/// ボックスを閉じる
	/// </summary>
	public void BoxClose()
	{
		_stateManager.SetState((int)eManagerState.close, false);
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	public void BoxEndProc()
	{
		CloadManager.Instance.Stop();
	}

	/// <summary>
	/// ファイルのアンロード
	/// </summary>
	public void UnloadFile()
	{
		CloadManager.Instance.Unload();
		// Clearing the flag stops Update from touching the loader and lets the next Initialize run
		// Setting again.
		_initialize = false;
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	public void Term()
	{
	}
	
	/// <summary>
	/// 準備できたか
	/// </summary>
	/// <returns>trueのときOK</returns>
	public bool IsReady()
	{
		return true;
	}
	
	/// <summary>
	/// ボックスの押されたボタンを取得
	/// </summary>
	public int GetPushBoxIdx()
	{
		CguiCharaBox gui = _stateManager.GetGui((int)eGui.charaBox) as CguiCharaBox;
		return gui.GetPushBoxIdx();
	}
	
	public int GetPressBoxIdx()
	{
		CguiCharaBox gui = _stateManager.GetGui((int)eGui.charaBox) as CguiCharaBox;
		return gui.GetPressBoxIdx();
	}
	
	public void EnableBtn(bool enable)
	{
		CguiCharaBox gui = _stateManager.GetGui((int)eGui.charaBox) as CguiCharaBox;
		gui.EnableBtn(enable);
	}
	
	/// <summary>
	/// ステータスの設定
	/// </summary>
	private void Setting()
	{
		CguiCharaBox gui = _stateManager.GetGui((int)eGui.charaBox) as CguiCharaBox;
		_charaNum = (int)CcharaBox.Instance.GetParamCount();
		
		// Sorting happens before anything is read by index. This way GUI row i, GetParam(i) here,
		// and the index the flow later passes to GetParam all refer to the same character.
		CcharaBox.Instance.Sort((int)CcharaBox.eSort.id, eSortOrder.ascending);

		gui.SetScrollPad(_scrollPad);
		
		int i, j;
		
		Cdeck deck = CdeckStatus.GetDeck(CgameStatus.deckNo);
		
		CloadManager.Instance.InitSetLoadNum(c_dispCharaNum, true);
		gui.InitSetObjectNum(_charaNum);
		
		for(i = 0; i < _charaNum; i++)
		{
			CcharaParam cParam = CcharaBox.Instance.GetParam(i);
			
			elrinex.entity.ElementMasterData eParam = Cserver.GetMasterElement(cParam.elementID);
			
			int elementRes = 0;
			// When no element master is found, the element resource stays 0. Otherwise the first
			// resourceId entry is used.
			if (eParam != null)
			{
				elementRes = (int)eParam.resourceId[0];
			}
			
			// Order follows eLoadFileIdx, which Update uses to fetch the icon at 0 and the element
			// at 1.
			int[] loadFileID = new int[2];
			loadFileID[(int)eLoadFileIdx.chara] = cParam.res_icon;
			loadFileID[(int)eLoadFileIdx.element] = elementRes;
			CloadManager.Instance.AddFileID(loadFileID);			// キャラアイコン
			
			gui.SetCharaInfo(i, cParam.charaID, cParam.lv, null);			// キャラアイコン情報
			
			// デッキにセットされているキャラ
			for(j = 0; j < deck.units.Length; j++)
			{
				// A character whose unique ID matches a deck unit's charaNo gets the in-use mark,
				// except when that unit sits in the slot given by CmenuStatus.SelectDeckGodIdx.
				if(cParam.uniqueID == deck.units[j].charaNo && CmenuStatus.SelectDeckGodIdx != j)
				{
					gui.SetUseIcon(i, true);
				}
			}
		}
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		if (!_initialize)
		{
			return;
		}

		CguiCharaBox gui = _stateManager.GetGui((int)eGui.charaBox) as CguiCharaBox;
		
		int i;
		
		int startIdx = gui.GetDispInfoStartIdx();
		CloadManager.Instance.SetCurrent(startIdx);
		// 表示部分だけ必ずアセットをセットされている状態にする
		for(i = 0; i < c_dispCharaNum; i++)
		{
			// Example: with 45 characters and startIdx 30, rows 30 to 44 are refreshed and the
			// loop stops at i = 15.
			if(i + startIdx >= _charaNum)
			{
				break;
			}
			
			gui.SetCharaIcon(i + startIdx, CloadManager.Instance.GetAsset(i + startIdx, (int)eLoadFileIdx.chara) as Sprite);
			gui.SetElementIcon(i + startIdx, CloadManager.Instance.GetAsset(i + startIdx, (int)eLoadFileIdx.element) as Sprite);
		}
	}
}
