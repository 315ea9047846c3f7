/*
 * Shows scenario books as a horizontal carousel that repeats at both ends, built on CguiScrollBase
 * with three item slots (left, center, right). Each slot holds a scroll bar, a title board and a
 * detail list. SetData stores the book and detail lists, SetRes fills the per-book resources, and
 * Open restores the position saved by SetPos. On each index change, UpdateMenuIdx calls
 * UpdateView, which fills the three slots with the books around GetScrIdx. Arrow presses come
 * through _menuCtrl, and list queries go to the center slot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using elrinex.entity;
using System.Xml.Serialization;
 
/// <summary>
/// 通常中メニュー
/// </summary>
public class CguiEvsMainMenu : CguiScrollBase {
	/// <summary>
	/// Number of book slots: Init makes the child table hold this many item entries, and Begin and
	/// UpdateView loop over them.
	/// </summary>
	private const int	cITEM_MAX	= 3;

	/// <summary>
	/// Button values equal the arrows' child indices, so Begin registers child i as button i and
	/// GetPushBtn returns 0 for the left arrow and 1 for the right; num is 2.
	/// </summary>
	public enum eBtn {
		arrowL	= (int)eChild.arrowLeft	,	/// メニュー左ボタン
		arrowR	= (int)eChild.arrowRight	,	/// メニュー右ボタン
		num		,
	}
	
	/// <summary>
	/// Layout after Init: arrows at 0 and 1, item slots at 2, 3 and 4, num 5; btnEnd and btnCnt
	/// both equal 2, the count of entries before the items.
	/// </summary>
	private enum eChild	{
		btnStart = 0				,	/// ボタンスタート
		arrowLeft = eChild.btnStart	,	/// 矢印左
		arrowRight	,					/// 矢印右
		btnEnd = arrowRight + 1		,	/// ボタンエンド

		itemL = arrowRight + 1		,	/// 左アイテム
		itemC						,	/// 中央アイテム
		itemR						,	/// 右アイテム

		num							,

		btnCnt = btnEnd				,	/// ボタン数
	}
	/// <summary>
	/// The same layout with a single item entry at index 2 and num 3, the shape Init expands into
	/// eChild's three item slots.
	/// </summary>
	private enum eOriginChild	{
		btnStart = 0				,	/// ボタンスタート
		arrowLeft = eOriginChild.btnStart	,	/// 矢印左
		arrowRight	,					/// 矢印右
		btnEnd = arrowRight + 1		,	/// ボタンエンド
		
		item = arrowRight + 1		,	/// 左アイテム
		num							,
		
		btnCnt = btnEnd				,	/// ボタン数
	}
	/// <summary>
	/// Indices into each item slot's own child table: its scroll bar, its title board
	/// (CguiEvsTitle) and its detail list (CguiEvsSceList).
	/// </summary>
	private enum eChildChild {
		scrollBar = 0				,	/// 棒
		bigItem						,	/// 大きいアイテム
		smallItem					,	/// 小さいアイテム
		num							,
	}

	private int		_scenarioCnt;	///< シナリオ数	

	/// <summary>
	/// Both are saved by SetPos and reapplied on every Open, so reopening returns to the same book
	/// and list position.
	/// </summary>
	private int		_initScrIdx =0;		/// 初期化時のスクロールIDX
	private int		_initPageIdx=0;		/// 初期化時のページIDX

	private Sprite	_key;			/// キースプライト
	/// <summary>
	/// Resources per book, indexed like _sceList; SetData recreates it with every entry null, and
	/// UpdateView leaves a slot untouched while its book's entry is still null.
	/// </summary>
	private CscenarioRes[]	_resTable;	/// シナリオリソーステーブル

	/// 書籍データ
	private List<ScenarioMasterData>	_sceList;
	/// 書籍詳細データ
	private List<ScenarioDetailMasterData>[]	_sceDetaList;
	/// 次出現データ
	private List<StudentScenarioDetailData>	_nextStudentDetailData;


	/// <summary>
	/// オープン
	/// </summary>
	public override void Open(float time)
	{
		base.Open(time);
		
		// Arrows are shown and enabled only when there is more than one book; this reads _sceList,
		// so SetData has to have run before Open.
		if (_sceList.Count > 1) {
			ArronwBtnActive(true, true);
		}
		else {
			ArronwBtnActive(false, false);
		}

		SetPos(_initPageIdx, _initScrIdx);
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init()
	{		
		int		i;
		List<sChild>	childInfo	= new List<sChild>();
		// Copies the authored child table, then inserts cITEM_MAX - 1 = 2 more copies of the itemL
		// entry at itemC; a three-entry table in eOriginChild order becomes the five entries
		// eChild expects.
		for (i = 0; i < _childInfo.Length; i++) {
			childInfo.Add(_childInfo[i]);
		}
		for (i = 0; i < cITEM_MAX - 1; i++) {
			childInfo.Insert((int)eChild.itemC, _childInfo[(int)eChild.itemL]);
		}
		// The expanded table is registered before base.Init runs.
		SetChildInfoArray(childInfo.ToArray());

		base.Init();
		m_dispObjRow			= 1;
		m_dispObjColumn			= 1;
		m_objSize				= new Vector2(580f,0f);
		// GetScrIdx adds this 1 to the offset's button index, and UpdateView puts book scrIdx in
		// the center slot (i = 1).
		m_startSetBtn			= 1;
		// Only the three item slots scroll; the arrows stay where they are.
		m_startScrChildIdx		= (int)eChild.itemL;
		m_endScrChildIdx		= (int)eChild.itemR;
		m_duplicateChild		= true;
		// Together with the wrapping in GetScrIdx and UpdateView, repeat scrolling lets the
		// carousel run past the last book back to the first.
		m_scrRepeat				= true;
		m_justScroll			= true;
		m_scrPlayTime			= 0.25f;
		m_justPlayTime			= 0.25f;
		m_onePowerOfs			= 50;
	}

	/// <summary>
	/// 実行開始
	/// </summary>
	protected override void Begin()
	{
		base.Begin();
		{
			int i;
			// Ties each slot's detail list to that slot's own scroll bar, placed at (-55, 106) and
			// sized 480 + 5 = 485.
			for (i = 0; i < cITEM_MAX; i++) {
				CguiScrollBarBase scrBar	= _childInfo[(int)eChild.itemL + i].gui.GetChildInfo((int)eChildChild.scrollBar).gui as CguiScrollBarBase;
				
				CguiEvsSceList gui = _childInfo[(int)eChild.itemL + i].gui.GetChildInfo((int)eChildChild.smallItem).gui as CguiEvsSceList;
				scrBar.SetPositionXY(new Vector3(-55f, 106f,0f));
				gui.SetScrollBar(scrBar);
				scrBar.SetScrollBarSize(480 + 5);
				scrBar.SetScrollType(false);
			}
		}
		// Registers only the two arrow buttons; the item slots are not menu buttons here.
		_menuCtrl.InitSetBtnNum((int)eBtn.num);
		CguiCoIcnArrow	arlw	= _childInfo[(int)eChild.arrowLeft].gui	as	CguiCoIcnArrow;
		CguiCoIcnArrow	arrw	= _childInfo[(int)eChild.arrowRight].gui	as	CguiCoIcnArrow;
		arlw.SetTouchAnim( false );
		arrw.SetTouchAnim( false );

		// Only the left slot's big item gets these flick directions and hold-outside handling.
		CbuttonCtrl btn = _childInfo[(int)eChild.itemL].gui.GetChildInfo((int)eChildChild.bigItem).gui.GetButtonCtrl();
		btn.SetFlickFlg( (int)(eFlickSet.six | eFlickSet.up | eFlickSet.down));
		btn.SetHoldOutSide(true);

		for (int i = 0; i < (int)eBtn.num; i++) {
			_menuCtrl.SetBtnInfo(i, _childInfo[i].gui.GetButtonCtrl(), i );
		}
	}
	
	/// <summary>
	/// ボタンのＧＥＴ関数
	/// </summary>
	public int GetPushBtn() {
		int ret = _menuCtrl.GetPushBtn();
		return ret;
	}
	/// <summary>
	/// Reads the center slot because UpdateView shows the current book there; GetIdx and SetScrBtn
	/// use the same slot.
	/// </summary>
	public int GetScePushBtn()
	{
		CguiEvsSceList smlList		= _childInfo[(int)eChild.itemC].gui.GetChildInfo((int)eChildChild.smallItem).gui	as	CguiEvsSceList;
		int ret = smlList.GetPushBtn();
		
		return ret;
	}

	/// <summary>
	/// Each arrow is hidden and its button disabled together, driven by its own flag.
	/// </summary>
	public void ArronwBtnActive(bool left, bool right) {
		_childInfo[(int)eChild.arrowLeft].gui.Hide(!left);
		_childInfo[(int)eChild.arrowLeft].gui.GetButtonCtrl().SetBtnEnable(left);
		_childInfo[(int)eChild.arrowRight].gui.Hide(!right);
		_childInfo[(int)eChild.arrowRight].gui.GetButtonCtrl().SetBtnEnable(right);
	}
	public void SetScrBtn(CbuttonCtrl btn)
	{
		CguiEvsSceList	gui = _childInfo[(int)eChild.itemC].gui.GetChildInfo((int)eChildChild.smallItem).gui	as	CguiEvsSceList;
		gui.SetScrBtn(btn);
	}
	
	/// <summary>
	/// インデックスの取得
	/// </summary>
	public int GetIdx(){
		CguiEvsSceList	gui = _childInfo[(int)eChild.itemC].gui.GetChildInfo((int)eChildChild.smallItem).gui	as	CguiEvsSceList;
		return gui.GetIdx();
	}

	
	/// <summary>
	/// Keeps the given lists as passed and replaces _resTable with one null entry per book, so
	/// SetRes calls must follow SetData; sceDetaList is read with the same index as sceList.
	/// </summary>
	public void SetData(List<ScenarioMasterData> sceList, List<ScenarioDetailMasterData>[] sceDetaList, List<StudentScenarioDetailData> nextStudentDetailData)
	{
		_sceList = sceList;
		_sceDetaList = sceDetaList;
		_nextStudentDetailData = nextStudentDetailData;

		_resTable = new CscenarioRes[_sceList.Count];
	}

	
	public void SetKey(Sprite tex)
	{
		_key = tex;
	}

	
	/// <summary>
	/// Indices outside 0 to book count - 1 are ignored.
	/// </summary>
	public void SetRes(int idx, CscenarioRes res) {
		if(0<=idx && idx<_sceList.Count){
			_resTable[idx] = res;
		}
	}
	/// <summary>
	/// idx here is a slot offset (0 left, 1 center, 2 right), not a book index.
	/// </summary>
	public void SetTitleBoard(int idx, Sprite spr)
	{
		CguiEvsTitle gui = _childInfo[(int)eChild.itemL + idx].gui.GetChildInfo((int)eChildChild.bigItem).gui	as	CguiEvsTitle;
		gui.SetBoardTex(spr);
	}
	
	/// <summary>
	/// titleIdx picks the slot in the same way as in SetTitleBoard.
	/// </summary>
	public void SetSubTitleBoard(int titleIdx, int idx, Sprite spr)
	{
		CguiEvsSceList gui = _childInfo[(int)eChild.itemL + titleIdx].gui.GetChildInfo((int)eChildChild.smallItem).gui	as	CguiEvsSceList;
		gui.SetBoardTex(spr);
	}

	
	/// <summary>
	/// Returns without change until SetData has supplied both lists.
	/// </summary>
	public void UpdateView(int scrIdx) {

		if (_sceList == null || _sceDetaList == null) {
			return;
		}
	
		// Keeps the scroll base's object count, read back as ObjNum by GetScrIdx, equal to the
		// book count.
		InitSetObjectNum(_sceList.Count);
	
		for (int i = 0; i < cITEM_MAX; i++) {
			
			// Slot i shows book scrIdx - 1 + i, wrapped at both ends: with 5 books, scrIdx 0 gives
			// slots 4, 0, 1 and scrIdx 4 gives 3, 4, 0.
			int	idx	= scrIdx + i - 1;
			
			if(idx < 0) {
				idx = _sceList.Count-1;
			}
			
			if(idx >= _sceList.Count)
			{
				idx = 0;
			}
			
			if(idx < _sceList.Count && _resTable[idx] != null)
			{
				CguiEvsTitle gui			= _childInfo[(int)eChild.itemL + i].gui.GetChildInfo((int)eChildChild.bigItem).gui	as	CguiEvsTitle;
				CguiEvsSceList	smlList		= _childInfo[(int)eChild.itemL + i].gui.GetChildInfo((int)eChildChild.smallItem).gui	as	CguiEvsSceList;
				
				gui.SetBoardTex(_resTable[idx].sprite[(int)CscenarioRes.eTexName.main_arch]);
				
				string title = _sceList[idx].title;
				string startTitle = string.Empty;
				string endTitle = string.Empty;
				
				// The book title is a format string: {0} becomes the first detail's title and {1}
				// the last one's, and both are empty when the book has no details.
				if (_sceDetaList[idx] !=null && _sceDetaList[idx].Count > 0){
					
					startTitle	= _sceDetaList[idx][0].title;
					endTitle		= _sceDetaList[idx][_sceDetaList[idx].Count-1].title;
				}
				
				title = string.Format(title,startTitle,endTitle);
				
				gui.SetTitleText(title, _resTable[idx].textCol);
				smlList.InitSetItemNum(_sceDetaList[idx].Count);
				smlList.SetBoardTex(_resTable[idx].sprite[(int)CscenarioRes.eTexName.main_sub]);
				smlList.SetLockTex( _resTable[idx].sprite[(int)CscenarioRes.eTexName.body],
				                  	_resTable[idx].sprite[(int)CscenarioRes.eTexName.heart],
				                  	_key,
				                  	CguiEvsSubTitle.eType.main);

				// Each refreshed list starts scrolled to its top.
				smlList.UpdateScrPoint(0);
				
			
				int openItemNum = 0;
				int	c = -1;
				// For each detail, state comes from the saved ScenarioDetailData (0 when there is
				// none). isLastSenario stays true unless that data has playPossibleFlag set. A
				// matching _nextStudentDetailData entry's openItemNum overrides the master value.
				for (int j = 0; j < _sceDetaList[idx].Count; j++) {
					
					var data = CbaseParam<ScenarioDetailData>.GetParam(_sceDetaList[idx][j].id);
					int state = 0;
					bool isLastSenario = true;
					if (data != null)
					{
						state = data.state;
						if (data.playPossibleFlag) isLastSenario = false;
					}
					c = _nextStudentDetailData.FindIndex(detail => detail.scenarioDetailId == _sceDetaList[idx][j].id);

					if (c != -1)
					{
						openItemNum = _nextStudentDetailData[c].openItemNum;
					}
					else
					{
						openItemNum = _sceDetaList[idx][j].openItemNum;
					}

					// state becomes the row's read value, shown as check marks by CguiEvsSubTitle;
					// the work flag is true only when IsWork holds and state is 0.
					smlList.SetScenarioSubTitle	(j,
					                             _sceDetaList[idx][j].title,
					                             _sceDetaList[idx][j].story,
					                             state,
												 isLastSenario,
					                             openItemNum,
					                             CscenarioStatus.IsWork(_sceDetaList[idx][j].id) && state == 0);

				}
				// Pushes the entries just set into the visible rows.
				smlList.UpdataView();
			}
		}
	}

	protected override void UpdateMenuIdx(){
		// Redraws the three slots for the current scroll index.
		UpdateView(GetScrIdx());
	}

	public int GetScrIdx() {
			
		// Adds m_startSetBtn (1) to the offset's button index and wraps once by ObjNum: with 5
		// books, 4 + 1 = 5 becomes 0, and a sum of -1 becomes 4.
		int hoge = GetOfsBtnIdx(Offset) + m_startSetBtn;
		
		if (hoge < 0) {
			hoge += ObjNum;
		}
		if (hoge > ObjNum - 1) {
			hoge -= ObjNum;
		}

		return hoge;
	}

	/// <summary>
	/// Animates to the book one step left or right of the current index over m_scrPlayTime and
	/// plays a sound effect.
	/// </summary>
	public void MoveScroll(bool left) {
		if (left == true) {
			SetScrollAnim(GetHeightToIndexInfo(GetScrIdx() - 1),m_scrPlayTime);
		}
		else {
			SetScrollAnim(GetHeightToIndexInfo(GetScrIdx() + 1),m_scrPlayTime);
		}
		((CsoundManager)CsoundManagerCri.Instance).Play(94, false, 0.0f, 8, 0, 5);
	}

	/// <summary>
	/// Saves page and scrIdx for later Opens, moves the carousel to page and refreshes it, then
	/// scrolls the center slot's list to scrIdx.
	/// </summary>
	public void SetPos(int page, int scrIdx) {
		_initScrIdx = scrIdx;
		_initPageIdx = page;

		Offset = GetHeightToIndexInfo(page);

		UpdateSetInfo();

		CguiEvsSceList	smlList		= _childInfo[(int)eChild.itemC].gui.GetChildInfo((int)eChildChild.smallItem).gui	as	CguiEvsSceList;
		smlList.UpdateScrPoint(scrIdx);
	}
}
