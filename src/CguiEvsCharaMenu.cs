/*
 * Shows scenario chapters as a horizontal carousel with three item slots: left, centre and right.
 * Each slot holds a title board, a small scrollable list of episode entries and its scroll bar.
 * SetData, SetRes and SetKey supply the chapters, their resources and the key sprite, and Open
 * needs SetData first because it reads the chapter count. Each selection change calls UpdateView
 * with the wrapped chapter index, which fills the three slots from that chapter and its
 * neighbours. Episode queries and the scroll pad go to the centre slot's list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using elrinex.entity;


//————————————————————
/// <summary>
///	キャラクター選択シナリオメニュークラス
/// </summary>
//————————————————————
public class CguiEvsCharaMenu : CguiScrollBase
{
	//————————————————
	//■定数　列挙
	//————————————————
	/// <summary> ボタン </summary>
	public enum eBtn {
		btnChara = 0,

		arrowL,
		arrowR,

		num,
	}

	private enum eChild {
		btnStart		= 0,

		btnChara		= 0,
		arrowLeft		,
		arrowRight		,
		btnEnd			,

		itemL			= 3,
		itemC			,
		itemR			,

		num				,
		btnCnt			= 3,
	}

	private enum eOriginChild {
		btnStart		= 0,

		btnChara		= 0,
		arrowLeft		,
		arrowRight		,
		btnEnd			,

		item			= 3,

		num				,
		btnCnt			= 3,
	}

	private enum eChildChild {
		scrollBar		= 0,
		bigItem			,
		smallItem		,

		num
	}

	//————————————————
	//■定数　パターン
	//————————————————
	private const int cITEM_MAX		= 3;

	//————————————————
	//■変数
	//————————————————

	private bool			_unRead			;

	/// <summary>
	/// Page and list position stored by SetPos and reapplied by every Open.
	/// </summary>
	private int				_initScrIdx		;
	private int				_initPageIdx	;

	// データ
	private Sprite[]				_keyTex			;
	private Sprite[]				_lockkTex		;
	private Sprite[]				_hapsTex		;
	private Sprite[]				_titleTex		;
	private Sprite[]				_subTitleTex	;

	private Sprite					_key			;
	/// <summary>
	/// Per-chapter resources, sized to the chapter count by SetData; UpdateView skips chapters left
	/// null.
	/// </summary>
	private CscenarioRes[]			_resTable		;
	private List<ScenarioMasterData>					 _sceList;
	private List<ScenarioDetailMasterData>[] _sceDetaList;

	private List<StudentScenarioDetailData> _nextStudentDetailData;       /// 次章シナリオ

	//————————————————
	//■関数(public)
	//————————————————
	/// <summary>
	/// 表示時・開いた直後の処理.
	/// </summary>
	public override void Open(float time)
	{
		base.Open( time );
		// The arrows are shown and enabled only when there is more than one chapter.
		if( _sceList.Count > 1 )
		{
			ArronwBtnActive( true, true );
		}
		else
		{
			ArronwBtnActive( false, false );
		}
		SetUnRead( _unRead );
		SetPos( _initPageIdx, _initScrIdx );
	}

	//————————————————
	//■関数(protected)
	//————————————————
	/// <summary>
	/// 追加のInit.
	/// </summary>
	protected override void Init()
	{
		List<CguiObject.sChild> childList = new List<CguiObject.sChild>();
		for( int i = 0; i < _childInfo.Length; i++ ) {
			childList.Add( _childInfo[i] );
		}
		for( int j = 0; j < 2; j++ ) {
			// Inserting two copies of the item entry at index 4 gives three consecutive item
			// slots, 3 to 5, matching itemL, itemC and itemR. Any later entries shift up by two.
			childList.Insert( 4, _childInfo[(int)eOriginChild.item] );	//スクロールするアイテム群
		}

		SetChildInfoArray( childList.ToArray() );
		base.Init();

		m_dispObjRow				= 1;
		m_dispObjColumn				= 1;
		m_objSize					= new Vector2(KcountNsPerPixelX * 580, 0);

		m_startSetBtn				= (int)eChild.arrowLeft;
		m_startScrChildIdx			= (int)eChild.itemL;
		m_endScrChildIdx			= (int)eChild.itemR;
		m_duplicateChild			= true;
		m_scrRepeat					= true;

		m_justScroll				= true;

		m_scrPlayTime				= 0.25f;
		m_justPlayTime				= 0.25f;

		m_onePowerOfs				= 50;
	}

	/// <summary>
	/// 追加のBegin.
	/// </summary>
	protected override void Begin()
	{
		base.Begin();

		for( int i = 0; i < cITEM_MAX; i++ ) {
			// Each slot's scroll bar is placed and sized, then linked to that slot's episode list.
			CguiScrollBarBase bar = (CguiScrollBarBase)_childInfo[(int)eChild.itemL + i].gui.GetChildInfo( (int)eChildChild.scrollBar ).gui;
			CguiEvsSceList sceList = (CguiEvsSceList)_childInfo[(int)eChild.itemL + i].gui.GetChildInfo( (int)eChildChild.smallItem ).gui;
			bar.SetPositionXY( new Vector3( KcountNsPerPixelX * -55, KcountNsPerPixelY * 106, 0 ) );
			sceList.SetScrollBar( bar );
			bar.SetScrollBarSize( 485 );
			bar.SetScrollType( false );
		}

		_menuCtrl.InitSetBtnNum( (int)eOriginChild.num );

		CguiCoIcnArrow chAa = (CguiCoIcnArrow)_childInfo[(int)eChild.arrowLeft].gui;
		chAa.SetTouchAnim( false );

		chAa = (CguiCoIcnArrow)_childInfo[(int)eChild.arrowRight].gui;
		chAa.SetTouchAnim( false );

		// スクロールでボタンが押せると申請が出てないので特殊処理
		CbuttonCtrl btnCs = _childInfo[(int)eChild.itemL].gui.GetChildInfo( (int)eChildChild.bigItem ).gui.GetButtonCtrl();
		btnCs.SetFlickFlg( (int)eFlickFlg.left | (int)eFlickFlg.right );
		btnCs.SetHoldOutSide( true );// スクロールでボタンが押せると申請が出てないので特殊処理

		// Registers the character button at 0 and the two arrows at 1 and 2. btnEnd is 3, so the
		// loop stops before the item slots.
		_menuCtrl.SetBtnInfo( 0, _childInfo[(int)eChild.btnChara].gui.GetButtonCtrl(), (int)eChild.btnChara );
		for( int i = (int)eChild.btnChara + 1; i < (int)eChild.btnEnd; i++ ) {
			_menuCtrl.SetBtnInfo( i, _childInfo[i].gui.GetButtonCtrl(), i );

		}
	}

	/// <summary>
	/// 押したボタンID
	/// </summary>
	/// <returns>ボタンID</returns>
	public int GetPushBtn() {
		int btn = _menuCtrl.GetPushBtn();
		return btn;
	}

	public void ArronwBtnActive( bool left, bool right )
	{
		// Hiding and disabling go together, so a hidden arrow cannot be pressed.
		_childInfo[(int)eChild.arrowLeft].gui.Hide( !left );
		_childInfo[(int)eChild.arrowLeft].gui.GetButtonCtrl().SetBtnEnable( left );
		_childInfo[(int)eChild.arrowRight].gui.Hide( !right );
		_childInfo[(int)eChild.arrowRight].gui.GetButtonCtrl().SetBtnEnable( right );
	}

	public int GetScePushBtn()
	{
		CguiEvsSceList btn = (CguiEvsSceList)_childInfo[(int)eChild.itemC].gui.GetChildInfo( (int)eChildChild.smallItem ).gui;
		int retPushBtn = btn.GetPushBtn();
		return retPushBtn;
	}

	public void SetScrBtn( CbuttonCtrl btn )
	{
		CguiEvsSceList item = (CguiEvsSceList)_childInfo[(int)eChild.itemC].gui.GetChildInfo( (int)eChildChild.smallItem ).gui;
		item.SetScrBtn( btn );

	}

	public int GetIdx()
	{
		CguiEvsSceList item = (CguiEvsSceList)_childInfo[(int)eChild.itemC].gui.GetChildInfo( (int)eChildChild.smallItem ).gui;
		int ret = item.GetIdx();
		return ret;
	}

	public void SetUnRead( bool flg )
	{
		_unRead = flg;
		// The first child of the character button is shown only while the unread flag is set.
		_childInfo[(int)eChild.btnChara].gui.GetChildInfo( 0 ).gui.Hide( !flg );
	}

	public void SetData( List<ScenarioMasterData> sceList, List<ScenarioDetailMasterData>[] sceDetaList,List<StudentScenarioDetailData> nextStudentDetailData )
	{
		_sceList = sceList;
		_sceDetaList = sceDetaList;
		_nextStudentDetailData = nextStudentDetailData;

		_resTable = new CscenarioRes[_sceList.Count];
	}

	public void SetKey( Sprite tex )
	{
		_key = tex;
	}

	public void SetRes( int idx, CscenarioRes res )
	{
		// Indices outside the chapter list are ignored.
		if( 0 <= idx && idx < _sceList.Count ) {
			_resTable[idx] = res;
		}
	}

	public void SetTitleBoard( int idx, Sprite spr )
	{
		CguiEvsTitle scr = (CguiEvsTitle)_childInfo[(int)eChild.itemL + idx].gui.GetChildInfo( (int)eChildChild.bigItem ).gui;
		scr.SetBoardTex( spr );
	}

	public void SetSubTitleBoard( int titleIdx, int idx, Sprite spr )
	{
		CguiEvsSceList scr = (CguiEvsSceList)_childInfo[(int)eChild.itemL + titleIdx].gui.GetChildInfo( (int)eChildChild.smallItem ).gui;
		scr.SetBoardTex( spr );
	}

	public void UpdateView( int scrIdx )	//offset
	{
		if( _sceList == null || _sceDetaList == null )
		{
			return;
		}

		InitSetObjectNum( _sceList.Count );

		// Slot i shows chapter scrIdx + i - 1, wrapped once at each end. Example: with 5 chapters,
		// scrIdx 0 gives 4, 0, 1 and scrIdx 4 gives 3, 4, 0.
		int idx = -1;
		for( int i = 0; i < cITEM_MAX; i++ ) {
			idx = scrIdx + i - 1;

			if( idx < 0 ) {
				idx = _sceList.Count - 1;
			}
			if( idx >= _sceList.Count ) {
				idx = 0;
			}

			if( idx >= 0 && idx < _sceList.Count && _resTable[idx] != null ) {
				CguiEvsTitle title = (CguiEvsTitle)_childInfo[(int)eChild.itemL + i].gui.GetChildInfo( (int)eChildChild.bigItem ).gui;
				CguiEvsSceList sceList = (CguiEvsSceList)_childInfo[(int)eChild.itemL + i].gui.GetChildInfo( (int)eChildChild.smallItem ).gui;
				title.SetBoardTex( _resTable[idx].sprite[(int)CscenarioRes.eSprite.scenarioTitleBoard] );

				// タイトル表示(章)
				string titleText = _sceList[idx].title;
				string startText = string.Empty;
				string endText = string.Empty;
				if( _sceDetaList[idx] != null && _sceDetaList[idx].Count > 0 ) {
					startText = _sceDetaList[idx][0].title;
					endText = _sceDetaList[idx][_sceDetaList[idx].Count - 1].title;
				}
				// The chapter title is a format string: {0} takes the first episode's title and
				// {1} the last one's, and both are empty when the chapter has no episodes.
				titleText = string.Format( titleText, startText, endText );

				title.SetTitleText( titleText, _resTable[idx].textCol );

				// タイトル詳細
				sceList.InitSetItemNum( _sceDetaList[idx].Count );
				sceList.SetBoardTex( _resTable[idx].sprite[(int)CscenarioRes.eSprite.scenarioBoard] );
				sceList.SetLockTex( _resTable[idx].sprite[(int)CscenarioRes.eSprite.scenarioLock], _resTable[idx].sprite[(int)CscenarioRes.eSprite.scenarioLockStrong], _key, CguiEvsSubTitle.eType.chara );
				sceList.UpdateScrPoint( 0 );

				// 各タイトルデータ
				int itemNum = 0;
				int scenarioState = 0;
				bool canEntry = true;
				ScenarioDetailData data;
				int findNextStudentAliveType = -1;
				for( int j = 0; j < _sceDetaList[idx].Count; j++ ) {
					// An episode without player data keeps state 0 and entry allowed. With data,
					// entry is turned off when playPossibleFlag is set.
					data = CbaseParam<ScenarioDetailData>.GetParam( _sceDetaList[idx][j].id );
					itemNum = 0;
					scenarioState = 0;
					canEntry = true;
					if( data != null ) {
						scenarioState = data.state;
						if( data.playPossibleFlag ) {
							canEntry = false;
						}
					}

					//次章データの取得     
					findNextStudentAliveType = _nextStudentDetailData.FindIndex( detail => detail.scenarioDetailId == _sceDetaList[idx][j].id );

					//出現タイプ
					//次章
					if( findNextStudentAliveType != -1 ) {
						itemNum = _nextStudentDetailData[findNextStudentAliveType].openItemNum;
					}
					//そのまま
					else {
						itemNum = _sceDetaList[idx][j].openItemNum;
					}
					// The final flag is true only when CscenarioStatus.IsWork reports the id and
					// the state is still 0.
					sceList.SetScenarioSubTitle( j, _sceDetaList[idx][j].title, _sceDetaList[idx][j].story, scenarioState, canEntry, itemNum, CscenarioStatus.IsWork( _sceDetaList[idx][j].id ) && scenarioState == 0 );
				}
				sceList.UpdataView();
			}
		}
	}

	/// <summary>
	/// メニュー現在選択時ボタン変更.
	/// </summary>
	protected override void UpdateMenuIdx()
	{
		// 中央のアイテムを更新
		UpdateView( GetScrIdx() );
	}

	public int GetScrIdx()
	{
		// Shifts the offset's button index by m_startSetBtn (1) and wraps it once into the range 0
		// to ObjNum - 1. Example: with 5 chapters, button index 4 gives 5, which wraps to 0.
		int num = GetOfsBtnIdx( Offset ) + m_startSetBtn;

		if( num < 0 ) {
			num += ObjNum;
		}
		if( num > ObjNum - 1 ) {
			num -= ObjNum;
		}

		return num;
	}

	public void MoveScroll( bool left )
	{
		if( left )
		{
			// Animates one chapter left or right over m_scrPlayTime, then plays the interface
			// sound.
			SetScrollAnim( GetHeightToIndexInfo( GetScrIdx() - 1 ), m_scrPlayTime );

		} else
		{
			SetScrollAnim( GetHeightToIndexInfo( GetScrIdx() + 1 ), m_scrPlayTime );
		}
		CsoundManagerCri.Instance.Play((int)CsoundManager.eCueTypeCri.SE_5_INTERFACE);
	}

	public void SetPos( int page, int scrIdx )
	{
		_initScrIdx		= scrIdx;
		_initPageIdx	= page;
		// Sets the offset directly from the page, then UpdateSetInfo refreshes the slots and the
		// centre list jumps to scrIdx.
		Offset = GetHeightToIndexInfo( page );
		UpdateSetInfo();

		CguiEvsSceList sceList = (CguiEvsSceList)_childInfo[(int)eChild.itemC].gui.GetChildInfo( (int)eChildChild.smallItem ).gui;
		sceList.UpdateScrPoint( scrIdx );
	}

}
