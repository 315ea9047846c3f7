/*
 * Vertical scroll list of scenario detail entries that reuses cCREATE_BTN row buttons.
 * InitSetItemNum sizes the entry array, SetScenarioSubTitle fills it one entry at a time, and
 * UpdataView writes the visible window into the rows. Run disables all buttons while a scroll is
 * moving and redraws the rows when it stops. GetUpdataFlag reports an index change once, then
 * clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using elrinex.entity;
/// <summary>
/// シナリオ詳細リストビュー
/// </summary>
public class CguiEvsSceList : CguiScrollBase {
	/// <summary>
	/// Number of reused row buttons; Init grows the child table to this count.
	/// </summary>
	private const int	cCREATE_BTN	= 5;
	/// <summary>
	/// Display data for one detail entry, kept per entry and copied into a row when that entry
	/// comes into view.
	/// </summary>
	private struct	eSceBoard{
		public string	title;
		public string	text;
		public int		read;
		public bool		lockk;
		public int		lockNum;
		public bool		work;
	}
	/// 内部子
	public enum eChild{
		sceBtn		= 0,

		num			,
	}

	private eSceBoard[] _sceBoardList;

	private bool	_updataFlg;
	private int		_btnMax;
	private int		_startIdx;		/// スクロール開始位置
	private bool	_prevScroll = false;

	// プロパティ
	public int btnMax
	{
		get
		{
			return _btnMax;
		}
		// The visible row count is kept one below the button count, as in Init: 5 buttons give 4
		// rows.
		set{
			_btnMax = value;
			m_dispObjRow = _btnMax - 1;
		}
	}

	/// <summary>
	/// オープン
	/// </summary>
	public override void Open(float time)
	{	
		base.Open(time);

		UpdateScrPoint(_startIdx);
		UpdateItems();
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init()
	{	
		int	i;

		List<sChild>	childInfo	= new List<sChild>();
		_btnMax	= cCREATE_BTN;
		for (i = 0; i < _childInfo.Length; i++) {
			childInfo.Add(_childInfo[i]);
		}
		// Appends _btnMax - 1 = 4 copies of the sceBtn entry, so one authored row becomes five.
		for (i = 0; i < _btnMax - 1; i++) {
			childInfo.Add(_childInfo[(int)eChild.sceBtn]);
		}
		SetChildInfoArray(childInfo.ToArray());

		base.Init();	
		m_objScrType			= eScrollType.vertical;
		m_dispObjColumn			= 1;
		m_dispObjRow			= cCREATE_BTN - 1;
		m_objSize				= new Vector2(125f,125f);
		m_scrStartDragOfsX		= 20;
		m_scrStartDragOfsY		= 20;
		m_onePowerOfs			= 50;
		m_duplicateChild		= true;
		m_ofsScrEnd				= 20f;
	}
	
	/// <summary>
	/// 実行開始
	/// </summary>
	protected override void Begin()
	{
		// The button count is set before base.Begin, then each of the _btnMax rows is registered
		// as button i.
		_menuCtrl.InitSetBtnNum(_btnMax);
		base.Begin();
		
		for (int i = 0; i < _btnMax; i++) {
			_menuCtrl.SetBtnInfo(i, _childInfo[i].gui.GetButtonCtrl(), i );
		}
	}

	/// <summary>
	/// 実行
	/// </summary>
	protected override void Run()
	{
		base.Run();
		
		bool nowScroll = IsScroll();
		// Acts only when scrolling starts or stops: buttons stay disabled for the whole scroll,
		// and the rows are redrawn once it ends.
		if (_prevScroll != nowScroll){
			
			_prevScroll = nowScroll;
			_menuCtrl.SetBtnEnableAll(!nowScroll);
			if (!nowScroll) {
				UpdateItems();
			}
		}
	}

	protected override void UpdateMenuIdx(){
		// Redraws the rows and raises the flag that GetUpdataFlag reports.
		UpdateItems();
		_updataFlg = true;
	}

	protected override void CalcStartMove()
	{
		// Clears every row button when a scroll movement starts.
		for (int i = 0; i < _btnMax; i++) {
			_childInfo[i].gui.GetButtonCtrl().Clear();
		}
	}

	public void InitSetItemNum(int itemNum) {
		// Discards earlier entry data; later SetScenarioSubTitle indices must stay below itemNum.
		InitSetObjectNum(itemNum);
		_sceBoardList = new eSceBoard[itemNum];
	}

	public int GetPushBtn() {
		return _menuCtrl.GetPushBtn();
	}

	/// <summary>
	/// ボタンインデックスの取得
	/// </summary>
	public int GetIdx() {
		// Index of the entry in the top visible row.
		return GetOfsBtnIdx(Offset);
	}
	
	public bool GetUpdataFlag()
	{
		// Returns the flag and clears it, so each index change is reported once.
		bool data = _updataFlg;
		_updataFlg = false;
		return data;
	}

	public void SetScenarioSubTitle(int index, string title, string titleData, int read, bool Lock, int lockNum, bool work) {
		_sceBoardList[index].title		= title;
		_sceBoardList[index].text		= titleData;
		_sceBoardList[index].read		= read;
		_sceBoardList[index].lockk		= Lock;
		_sceBoardList[index].lockNum	= lockNum;
		_sceBoardList[index].work		= work;
	}
	
	public void UpdataView() {
		UpdateItems();
	}


	private void UpdateItems()
	{
		if (_sceBoardList != null) {
			// Row i shows entry first-visible + i, and rows past the last entry are disabled: with
			// 6 entries and first visible 3, rows 0 to 2 show entries 3 to 5 and rows 3 and 4 are
			// disabled.
			for (int i = 0; i < _btnMax; i++) {

				int hoge = GetOfsBtnIdx(Offset) + i;
				CguiEvsSubTitle gui = _childInfo[i].gui as CguiEvsSubTitle;

				if (hoge < _sceBoardList.Length) {
					gui.SetTitleText(_sceBoardList[hoge].title);
					gui.SetDataText(_sceBoardList[hoge].text);
					gui.SetWork(_sceBoardList[hoge].work);
					gui.SetFlag(_sceBoardList[hoge].read,
					           _sceBoardList[hoge].lockk,
					           _sceBoardList[hoge].lockNum);
					gui.ViewLock();
					gui.GetButtonCtrl().SetBtnEnable(true);
				}
				else {
					gui.GetButtonCtrl().SetBtnEnable(false);
				}
			}
		}
	}

	public void SetBoardTex(Sprite tex)
	{
		// Does nothing until InitSetItemNum has created the entry array; after that every row gets
		// the sprite.
		if(_sceBoardList != null){
			for (int i = 0; i < _btnMax; i++) {

				CguiEvsSubTitle	gui	= _childInfo[i].gui	as	CguiEvsSubTitle;
				gui.SetBoardTex(tex);
			}
		}
	}

	public void SetLockTex(Sprite body, Sprite haps, Sprite keyTex, CguiEvsSubTitle.eType type)
	{
		for (int i = 0; i < _btnMax; i++) {
			
			CguiEvsSubTitle	gui	= _childInfo[i].gui	as	CguiEvsSubTitle;
			gui.SetLockTex(body, haps, keyTex, type);
		}
	}
	
	/// <summary>
	/// Changes the lock sprites of one row child only.
	/// </summary>
	public void SetLockTex(int idx, Sprite body, Sprite haps, Sprite keyTex, CguiEvsSubTitle.eType type)
	{
		CguiEvsSubTitle	gui	= _childInfo[idx].gui	as	CguiEvsSubTitle;
		gui.SetLockTex(body, haps, keyTex, type);
	}


	
	public void SetScrBtn(CbuttonCtrl btn) {
		SetScrollPad(btn);
	}
	
	public void UpdateScrPoint(int idx)
	{
		// _startIdx is reapplied on every Open.
		_startIdx = idx;
		Offset = GetHeightToIndexInfo(idx);
		UpdateSetInfo();
	}
}
