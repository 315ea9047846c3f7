/*
 * Runs the sort and filter window drawn over list screens. SetType picks the shared CsortParam for
 * one list kind from CsortState, and SetWindowType picks which tabs are allowed; both, along with
 * Begin, must come before Open, which copies the param into the GUI and keeps a snapshot. Run
 * streams in element icons and switches tabs. On the back button it waits for the press animation
 * before Close writes the GUI state back into the param. Callers then use IsChange to compare that
 * param with the snapshot and SetHitNum to show how many entries pass.
 */
using UnityEngine;
using elrinex.entity;
using System.Collections.Generic;

public class Csort : CcoverBase {
	private enum eGui
	{
		all = 0,
		num,
	}
	private enum eState{
		non = 0,
		open,
		close,
	}
	private enum eInput{
		input = 0,
		scroll,
	}

	public enum eSortType
	{
		god = 0,		// 神使.
		fiend,			// 魔物
	}

	public enum eType
	{
		sort = 0,			/// ソート.
		filter,				/// フィルター.
		sort_only,			/// ソートオンリー.
		filter_only,		/// フィルターオンリー.
	}

	private enum eStateType{
		main = 0,
	}

	private enum eManagerState{
		non = 0,
		idle,
		end,
	}

	private eState 	_state 	;
	private float 	_time 	;				// 時間.	s
	private bool 	_pause 	;

	/// <summary>
	/// Child 0 of the all GUI, fetched in Setting; it is null until then, so the flag properties
	/// return null before Begin.
	/// </summary>
	private CguiSoMnAll 			_guiAll 			;
	[SerializeField]
	private CbuttonCtrl 			_scrPad	 			;
	[SerializeField]
	private CbuttonCtrl[]			_stopper			;

	// ソート情報一時保存
	private CsortParam 				_sortParam;
	private CsortState.eType 		_sortType;
	private eType 					_type;
	/// <summary>
	/// Stays false until every element icon that has a resource has finished loading and been set.
	/// </summary>
	private bool					_elementEnd;

	// マスター情報
	private List<ElementMasterData>	_eleList		;
	private List<AbilityMasterData>	_abiList		;

	// ファイルID
	private List<int>				_loadFileList	;
	// 検索結果保存
	private int 					_hitNum			;
	/// <summary>
	/// Kept so SetHitNum can be called before the GUI exists and Open can redraw the last counts.
	/// </summary>
	private int 					_hitNumMax		;

	// 表示時の状態.
	private int 					_prevSortNo		;
	/// <summary>
	/// Copies taken in Open; IsChange compares the param against these.
	/// </summary>
	private bool[] 					_prevfilterEle	;
	private bool[] 					_prevfilterAbi	;

	//===============================
	//public method
	//===============================
	public bool[] eleFlags{
		get{ 
			if(_guiAll != null )return _guiAll.GetEleFlags();
			return null;
		}
	}

	public bool[] abiFlags{
		get{
			if(_guiAll != null )return _guiAll.GetAbiFlags();
			return null;
		}
	}

	/// <summary>
	/// The param's sort number and flags are pushed to the GUI and then copied into the snapshot,
	/// so IsChange reports false until Close writes new values.
	/// </summary>
	public override void Open()	{
		SetState( eState.open );

		_stateMgr[(int)eStateType.main].SetState( (int)eState.open, false );

		// ソート状態（すアイコン・テキスト）反映.
		_guiAll.SetSortFlag(_sortParam.sortNo ,_sortParam.sortTable.Length);

		// 絞り込み（属性）状態反映.
		_guiAll.SetEleFlag(_sortParam.filterEleTable);

		// 絞り込み（バフデバフ）状態反映.
		_guiAll.SetAbiFlag(_sortParam.filterAbiTable);
		// ヒット数表示.
		SetHitNum(_hitNum, _hitNumMax);

		for (int i = 0; i < _abiList.Count; i++) {
			_guiAll.SetAbiText(i, _abiList[i].name);
		}

		for (int i = 0; i < _sortParam.sortTable.Length; i++) {
			_guiAll.SetSortText (i, CsortState.GetSortText (_sortParam.sortTable [i]));
		}

		// Sort views disable the scroll pad; filter views enable it for scrolling the filter list.
		switch (_type) {
		case eType.sort:
		case eType.sort_only:
			_scrPad.SetBtnEnable (false);			
			break;
		case eType.filter:
		case eType.filter_only:
			_scrPad.SetBtnEnable (true);			
			break;
		}		

		_guiAll.SetType (_type);
		
		// 表示時の状態を保存.
		_prevSortNo				= _sortParam.sortNo;
		// Copied element by element so that in-place changes to the live tables cannot alter the
		// snapshot.
		_prevfilterEle			= new bool[_sortParam.filterEleTable.Length];
		for(int i = 0; i < _sortParam.filterEleTable.Length; i++){
			_prevfilterEle[i] 	= _sortParam.filterEleTable[i];
		}
		_prevfilterAbi			= new bool[_sortParam.filterAbiTable.Length];
		for(int i = 0; i < _sortParam.filterAbiTable.Length; i++){
			_prevfilterAbi[i] 	= _sortParam.filterAbiTable[i];
		}

		for(int i = 0; i < _stopper.Length; i++){
			_stopper[i].SetBtnEnable (true);			
		}
	}

	/// <summary>
	/// Writes the GUI's sort number and flag arrays into the shared param, then starts the close
	/// animation and disables the scroll pad and stopper buttons.
	/// </summary>
	public override void Close()	{
		_sortParam.sortNo = _guiAll.GetSortNo ();
		_sortParam.filterAbiTable = _guiAll.GetAbiFlags ();
		_sortParam.filterEleTable = _guiAll.GetEleFlags ();
		_stateMgr[(int)eStateType.main].SetState((int)eState.close, false);
		_scrPad.SetBtnEnable (false);
		for(int i = 0; i < _stopper.Length; i++){
			_stopper[i].SetBtnEnable (false);			
		}
	}

	public override bool IsEnd()	{
		// True whenever the close state is not being drawn, which includes after its animation has
		// finished.
		return !_stateMgr[(int)eStateType.main].IsDraw( (int)eState.close );
	}

	//===============================
	//private method
	//===============================
	private void SetState( eState state )	{
		_state 	= state ;
		_time 	= 0f	;
	}

	private void Setting()	{		
		_guiAll = _stateMgr[(int)eStateType.main].GetGui((int)eGui.all).GetChildInfo(0).gui as CguiSoMnAll;
		_guiAll.SetScrPad (_scrPad);
		_scrPad.SetBtnEnable (false);

		_loadFileList = new List<int> ();
		_elementEnd = false;

		// 属性マスター取得.
		_eleList = Cserver.GetMasterElementSimple (true);
		// Sorted with EleSort so that icon index i in the GUI matches _eleList index i in Run.
		_eleList.Sort (delegate(ElementMasterData a, ElementMasterData b) {
			return EleSort(a,b);
		});
		for (int i = 0; i < _eleList.Count; i++) {
			// Only the first resource ID of each element is loaded, and each ID only once even
			// when elements share it; UnloadFile releases exactly this list.
			if (_eleList [i].resourceId != null && _eleList [i].resourceId.Length > 0
				&& !_loadFileList.Contains ((int)_eleList [i].resourceId [0])) {
				_loadFileList.Add ((int)_eleList [i].resourceId [0]);
				CresourceManager.Instance.Load ((int)_eleList [i].resourceId [0], true, true, -1);
			}
		}

		// アビリティマスター取得.
		_abiList = Cserver.GetMasterAbilityFilter ();

		// ゴミ箱対策★
		for (int i = 0; i < _stopper.Length; i++) {
			_stopper[i].SetBtnEnable (false);			
		}
	}
	#region 汎用.

	/// <summary>
	/// Elements with more elementNo entries come first, and ties go by the first entry in ascending
	/// order. Example: [0,2] sorts before [1], and [1] sorts before [3].
	/// </summary>
	public int EleSort(ElementMasterData a, ElementMasterData b){		
		int result = 0;
		result = b.elementNo.Length - a.elementNo.Length;
		if (result != 0)
			return result;
		result = a.elementNo[0] - b.elementNo[0];

		return result;
	}
	#endregion 
	// 入力元.
	public override void	SetGuiInput( prironor.ui.CmtUIEventSystem input ){
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.all,input);
		for(int i = 0; i < _stopper.Length; i++){
			// Stoppers share the GUI's event system, not the scroll one.
			_stopper[i].SetEventSystem (input);			
		}
	}
	
	public override void SetScrollInput(prironor.ui.CmtUIEventSystem input)	{
		_scrPad.SetEventSystem(input);
	}
	// 初期化.
	protected override void Init()	{
		_state 		= eState.non	;
		_time 		= 0f			;
		_pause 		= false			;
	}

	protected override void UnloadFile()	{
		if (CresourceManager.Instance != null) {
			for (int i = 0; i < _loadFileList.Count; i++) {
				CresourceManager.Instance.Unload(_loadFileList[i], true);
			}
		}
	}

	protected override void Term(){
	}
	// 始まり.
	protected override void Begin()	{
		Setting()	;
	}
	// 動き.
	protected override void Run()	{
		float deltaTime = Ctime.GetUpdate();
		if( _pause ){
			deltaTime 	= 0f	;
		}
		
		// 属性アイコン.
		if (!_elementEnd) {
			_elementEnd = true;
			for (int i = 0; i < _eleList.Count; i++) {
				if (_eleList [i].resourceId == null || _eleList [i].resourceId.Length == 0) {
					continue;
				}
				if (CresourceManager.Instance.IsEnd ((int)_eleList [i].resourceId [0], false)) {
					Sprite tex = CresourceManager.Instance.GetAsset ((int)_eleList [i].resourceId [0]) as Sprite;
					_guiAll.SetElementIcon (i, tex);
				} else {
					_elementEnd = false;
				}
			}
		}

		switch( _state ){
		case eState.open:
			switch( _guiAll.GetPushBtn() ){
			case (int)CguiSoMnAll.eBtn.sort:			// ソート押下.
				// The sort tab is refused in filter_only windows and the filter tab in sort_only
				// windows, so a locked window keeps its mode.
				if( _type != eType.filter_only ){
					_guiAll.ChangeType(eType.sort);
					_scrPad.SetBtnEnable (false);
					_type = eType.sort;
				}
				break;
			case (int)CguiSoMnAll.eBtn.filter:		// フィルター押下.
				if( _type != eType.sort_only ){
					_guiAll.ChangeType(eType.filter);
					_scrPad.SetBtnEnable (true);
					_type = eType.filter;
				}
				break;
			case (int)CguiSoMnAll.eBtn.close:			// もどる押下.
				// Back only marks the close state; Close itself runs later in Run.
				SetState( eState.close );
				break;

			case -1:
				break;	// 未操作.
			}
			break;
		case eState.close:
			// Close is deferred until the back button's press animation ends (IsEndBtnFix is true
			// while the button is still in its fix state).
			if( !_guiAll.IsEndBtnFix() ){
				Close();
				SetState( eState.non );
			}
			break;
		case eState.non:
		default:					break;
		}
		
		
		_time 		+= deltaTime;
	}

	protected override void CalcGui(){}

	// ソートタイプ.
	public void SetType(CsortState.eType type){
		_sortType = type;
		// Must come before Open; CsortState.GetParam fails if CsortState.Initialize has not run.
		_sortParam = CsortState.GetParam ((CsortState.eType)type);
	}
	public void SetWindowType(eType type){
		_type = type;
	}

	// ソート変更確認.
	public bool IsChange(){
		bool result = false;
		// True if the sort number or any element or ability flag differs from the snapshot taken
		// in Open.
		if (_sortParam.sortNo != _prevSortNo) {
			result = true;
		}
		for (int i = 0; i < _sortParam.filterEleTable.Length; i++) {
			if (_sortParam.filterEleTable [i] != _prevfilterEle [i]) {
				result = true;
				break;
			}
		}
		for (int i = 0; i < _sortParam.filterAbiTable.Length; i++) {
			if (_sortParam.filterAbiTable [i] != _prevfilterAbi [i]) {
				result = true;
				break;
			}
		}
		return result;
	}

	public void SetHitNum(int num, int max){
		_hitNum = num;
		_hitNumMax = max;
		if (_guiAll != null) {
			string tgt = string.Empty;

			switch (_sortType) {
			case CsortState.eType.helper_select:				
				tgt += "対象助っ人　";
				break;
			case CsortState.eType.friend:				
				tgt += "対象フレンド　";
				break;
			case CsortState.eType.god_list:				
				tgt += "対象守護神　";
				break;
			case CsortState.eType.god_dictionary:				
				tgt += "守護神　";
				break;
			case CsortState.eType.enemy_dictionary:				
				tgt += "宇宙魚　";
				break;
			default:
				tgt += "対象　";
				break;
			}

			tgt += _hitNum + Cserver.GetMasterTextText(14) + _hitNumMax;
			_guiAll.SetUnderText (tgt);
		}
	}

	public bool GetFilterUpdate(){
		bool result = false;
		if (_guiAll != null) {
			// Returns false before the GUI exists.
			result = _guiAll.GetUpdate();
		}
		return result;
	}
}
