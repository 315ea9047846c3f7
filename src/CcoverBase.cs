/*
 * Base for a screen cover component driven by Unity. Awake resets readiness and calls Init. Update
 * runs Run and then CalcGui each frame, but only after Ready has been called, and Ready also fires
 * Begin a single time. The owning flow injects callbacks through the Set* methods for ending the
 * cover, dialogs, tutorial commands and server checks. The protected wrappers invoke those
 * callbacks directly, so each one must be set before a subclass uses its wrapper. Subclasses
 * override the empty virtual hooks, and layer setting and queries fan out over the serialized
 * state managers.
 */
using UnityEngine;
using System;

/**
* カバー制御の基礎クラス
*/
public class CcoverBase : MonoBehaviour
{
    //===================================================================
    //変数
    //===================================================================
    private bool _ready = false;

	//制御ステート
	[SerializeField]
	protected CstateManager[] _stateMgr = null;

	//チュートリアルフラグ
	protected bool _tutorialFlg = false;

	//現在のフロー
	protected eFlowList _nowFlow = eFlowList.non;
	//カバー後のフロー
	protected eFlowList _nextFlow = eFlowList.non;

	//カバー終了関数
	private Action<eFlowList, float, float, bool> _endProcFunc = null;
	//ダイアログ開始関数
	private Action<int, float> _startDialogFunc = null;
	//ダイアログ情報削除関数
	private Action<int> _clearDialogFunc = null;
	//ダイアログ開始
	private Action<int, CflowBase.sDlgConvDispInfo> _requestDlgFunc = null;
	//ダイアログ終了判定関数
	private Func<int, bool> _isEndDialogFunc = null;
	//チュートリアルコマンド設定関数
	private Func<CtutorialCtrl.eCommand, bool, float, bool> _setTutorialCommand = null;
	//チュートリアルセーブ試行開始関数
	private Action<bool> _startTutorialSave = null;
	//サーバ判定関数
	private Func<bool> _isEndServer = null;
	//ダイアログの押下ボタン取得
	private Func<int, int, int> _getDlgPushBtn = null;

	//===================================================================
	//関数
	//===================================================================
	/**
	* 読み込み
	*/
	public void Load()
	{
		// Only forwards to the LoadFile hook; neither Load nor Unload checks the ready flag.
		LoadFile();
	}

	/**
	* 読み込み破棄
	*/
	public void Unload()
	{
		UnloadFile();
	}

	/**
	* 準備
	*/
	public void Ready()
	{
		// The guard makes repeated calls no-ops, so Begin runs at most once after Awake.
		if (!_ready)
		{
			_ready = true;
			Begin();
		}
	}

	/**
	* カバーの終了処理
	*/
	public void CoverEndProc(eFlowList nextFlow)
	{
		//次のフローを格納
		_nextFlow = nextFlow;
		//終了処理
		EndCoverProc();
	}

	/**
	* カバーの終了
	*/
	public void CoverTerm()
	{
		Term();
	}

	/**
	* GUI入力更新設定
	*/
	public virtual void SetGuiInput(prironor.ui.CmtUIEventSystem input)
	{

	}

	/**
	* スクロール入力更新設定
	*/
	public virtual void SetScrollInput(prironor.ui.CmtUIEventSystem input)
	{
		
	}

	/**
	* チュートリアルフラグの設定
	*/
	public void SetTutorialFlg(bool flg)
	{
		_tutorialFlg = flg;
	}

	/**
	* 現在フローの設定
	*/
	public void SetNowFlow(eFlowList nowFlow)
	{
		_nowFlow = nowFlow;
	}

	/**
	* カバー終了の設定
	*/
	public void SetEndProc(Action<eFlowList, float, float, bool> func)
	{
		_endProcFunc = func;
	}

	/**
	* ダイアログ開始の設定
	*/
	public void SetStartDlgFunc(Action<int, float> func)
	{
		_startDialogFunc = func;
	}

	/**
	* ダイアログ削除の設定
	*/
	public void SetClearDlgFunc(Action<int> func)
	{
		_clearDialogFunc = func;
	}

	/**
	* ダイアログ開始の設定
	*/
	public void SetRequestDlgFunc(Action<int, CflowBase.sDlgConvDispInfo> func)
	{
		_requestDlgFunc = func;
	}

	/**
	* ダイアログ判定設定
	*/
	public void SetIsEndDlgFunc(Func<int, bool> func)
	{
		_isEndDialogFunc = func;
	}

	/**
	* チュートリアルコマンドの設定
	*/
	public void SetSetTutorialCommand(Func<CtutorialCtrl.eCommand, bool, float, bool> func)
	{
		_setTutorialCommand = func;
	}

	/**
	* チュートリアルセーブ試行開始設定
	*/
	public void SetStartTutorialSave(Action<bool> func)
	{
		_startTutorialSave = func;
	}

	/**
	* サーバ判定設定
	*/
	public void SetIsEndServer(Func<bool> func)
	{
		_isEndServer = func;
	}

	/**
	* ダイアログ取得設定
	*/
	public void SetGetDlgPushBtn(Func<int, int, int> func)
	{
		_getDlgPushBtn = func;
	}

	/**
	* レイヤーの設定
	*/
	public void SetMasterLayer(short layer)
	{
		// Pushes the same layer to every non-null manager; a null array does nothing.
		if (_stateMgr != null)
		{
			for (int i = 0; i < _stateMgr.Length; i++)
			{
				if (_stateMgr[i] != null)
				{
					_stateMgr[i].SetMasterLayer(layer);
				}
			}
		}
	}

	/**
	* 最大レイヤーの取得
	*/
	public short GetMaxLayer()
	{
		// Starts at -1, so a null array, an empty one or one with only null entries returns -1;
		// for example, managers reporting 2 and 5 give 5.
		short layerNum = -1;

		if (_stateMgr != null)
		{
			for (int i = 0; i < _stateMgr.Length; i++)
			{
				if (_stateMgr[i] != null)
				{
					short layer = _stateMgr[i].GetMaxLayer();
					if (layer > layerNum)
					{
						layerNum = layer;
					}
				}
			}
		}

		return layerNum;
	}

	/**
	* チュートリアルコマンドの設定
	*/
	protected bool SetTutorialCommand(CtutorialCtrl.eCommand command, bool success = true, float delay = 0.0f)
	{
		// Invokes the injected callback directly; if it was never set, this throws
		// NullReferenceException, as do the other wrappers below.
		return _setTutorialCommand(command, success, delay);
	}

	/**
	* チュートリアルセーブの試行開始
	*/
	protected void StartTutorialSave(bool local = false)
	{
		_startTutorialSave(local);
	}

	/**
	* サーバとの通信終了判定
	*/
	protected bool IsEndServer()
	{
		return _isEndServer();
	}

	/**
	* カバーの終了処理
	*/
	protected void EndProc(eFlowList nextFlow, float waitTime = 0.0f, float fadeTime = 0.250f, bool useFade = true)
	{
		// The defaults mean no wait and a 0.25 second fade; all arguments pass straight to the
		// callback set by SetEndProc.
		_endProcFunc(nextFlow, waitTime, fadeTime, useFade);
	}

	/**
	* ダイアログ開始
	*/
	protected void RequestDialog(int idx, string title, string text, CflowBase.sDlgConvBtnInfo[] btnInfo, CflowBase.sDlgConvItemInfo[] itemInfo = null)
	{
		// A new display info is built for each request; this overload fills the text title and
		// sets texture to non.
		CflowBase.sDlgConvDispInfo dispInfo = new CflowBase.sDlgConvDispInfo();
		dispInfo.title = title;
		dispInfo.text = text;
		dispInfo.btnInfoArray = btnInfo;
		dispInfo.itemInfoArray = itemInfo;
		dispInfo.texture = CguiCoDlgConv.eTitle.non;

		_requestDlgFunc(idx, dispInfo);
	}

	/**
	* ダイアログ開始
	*/
	protected void RequestDialog(int idx, CguiCoDlgConv.eTitle title, string text, CflowBase.sDlgConvBtnInfo[] btnInfo, CflowBase.sDlgConvItemInfo[] itemInfo = null)
	{
		// Differs from the string overload: the eTitle value goes into texture, and title is left
		// at the value the new info starts with.
		CflowBase.sDlgConvDispInfo dispInfo = new CflowBase.sDlgConvDispInfo();
		dispInfo.texture = title;
		dispInfo.text = text;
		dispInfo.btnInfoArray = btnInfo;
		dispInfo.itemInfoArray = itemInfo;

		_requestDlgFunc(idx, dispInfo);
	}

	/**
	* ダイアログ情報削除
	*/
	protected void ClearDialogInfo(int idx)
	{
		_clearDialogFunc(idx);
	}

	/**
	* ダイアログ開始
	*/
	protected void StartDialog(int idx, float zPos = -900.0f)
	{
		// Unless the caller passes another value, a z position of -900 goes to the dialog start
		// callback.
		_startDialogFunc(idx, zPos);
	}

	/**
	* ダイアログ終了判定
	*/
	protected bool IsEndDialog(int idx)
	{
		return _isEndDialogFunc(idx);
	}

	/**
	* ダイアログの押下ボタン取得
	*/
	protected int GetDlgPushBtn(int dlgIdx, int index = 0)
	{
		return _getDlgPushBtn(dlgIdx, index);
	}

	/**
	* 開始
	*/
	public virtual void Open()
	{

	}

	/**
	* 終了
	*/
	public virtual void Close()
	{
		
	}

	/**
	* 終了判定
	*/
	public virtual bool IsEnd()
	{
		// The base returns true, so a subclass that does not override IsEnd counts as finished at
		// once.
		return true;
	}

	/**
	* 初期化
	*/
	protected virtual void Init()
	{

	}

	/**
	* 終了処理
	*/
	protected virtual void Term()
	{

	}

    /**
    * 読み込み
    */
    protected virtual void LoadFile()
    {

    }

    /**
    * 破棄
    */
    protected virtual void UnloadFile()
    {

    }

	/**
	* 開始処理
	*/
	protected virtual void Begin()
	{

	}

	/**
	* 実行
	*/
	protected virtual void Run()
	{

	}

	/**
	* gui計算
	*/
	protected virtual void CalcGui()
	{

	}

	/**
	* カバーの終了処理
	*/
	protected virtual void EndCoverProc()
	{

	}

	//===================================================================
	//MonoBehaviourから
	//===================================================================
	private void Awake()
	{
		// Cleared before Init so the cover stays idle in Update until Ready is called.
		_ready = false;
		Init();
	}

    /**
    * 更新
    */
    private void Update()
    {
        // Run always precedes CalcGui within a frame, and neither runs before Ready.
        if(_ready)
        {
		    Run();
		    CalcGui();
        }
    }
}
