/*
 * Shows up to seven pickup icons in a horizontally repeating scroll that drifts on its own when
 * there are more than three entries. InitSetObjectNum allocates the entries, centers the row and
 * disables unused buttons for short lists. SetGodInfo, SetGodIcon and SetElementSpr fill in the
 * entries. UpdateMenuIdx maps the seven god children to entries with wrap-around, and each god
 * child carries a kira child that Begin reparents to it. Run periodically reopens the kira
 * children, advances the scroll offset, and pauses the drift for a wait time after a fix press.
 */
using UnityEngine;
using CommLogic;
using CommData;
using CommCheck;

////////////////////////////////////////////////////////////////////////////////
// ピックアップ神付きルーレット.
////////////////////////////////////////////////////////////////////////////////
public class CguiGlPickup : CguiScrollBase
{
	//============================================================================
	// private enum
	//============================================================================
	private enum eOriginChild
	{
		god = 0,	// 神
		kira,		// キラ
		waku,		// キラ枠
	}
	
	private enum eChild
	{
		/// <summary>
		/// There are seven god children at 0–6, seven kira children at 7–13 and waku at 14, so num
		/// is 15.
		/// </summary>
		god_begin = 0,
		god_end = god_begin + 7,
		god_num = god_end - god_begin,
		
		kira_begin = god_end,
		kira_end = kira_begin + 7,
		kira_num = kira_end - kira_begin,
		
		waku = kira_end,
		
		num
	}
	
	//============================================================================
	// private variables.
	//============================================================================
	private struct sGodInfo
	{
		public int 		star;
		public int 		id;
		public CguiCoIcnAll.eIconType type;
		public Sprite 	tex;
		public Sprite 	element;
		public Sprite[]	rui;
	};
	/// <summary>
	/// Holds one element per entry. Its length is the modulus for every wrap-around below and is
	/// the entry count that Run tests.
	/// </summary>
	sGodInfo[] _godInfo;
	
	/// <summary>
	/// A running timer for the kira cycle, reset to 0 when it reaches 2.
	/// </summary>
	private float _time;
	/// <summary>
	/// The remaining pause before auto-scroll resumes. Run counts it down, and it can go below
	/// zero.
	/// </summary>
	private float _waitTime;
	const float cWaitTime = 1.5f;
	
	//============================================================================
	// functions.
	//============================================================================
	//============================================================
	/*! マニュアルスクロールバー
	 * @param	wait
	 * @return	void	
	*///============================================================
	public void SetWaitTime( float wait )
	{
		// Sets an arbitrary pause and also clears m_pad, unlike the parameterless overload, which
		// only restores cWaitTime.
		_waitTime = wait;
		m_pad.Clear();
	}
	//============================================================
	/*! 長押ししたときの神IDを返す.
	 * @param	
	 * @return	int	
	*///============================================================
	public int GetPressGodID()
	{
		int btnIdx = _menuCtrl.GetLongPressBtn( );
		if( btnIdx != -1 ){
			// The pressed button is a display slot; adding the scroll's base index and wrapping
			// gives the entry. With 5 entries and base -3, slot 1 becomes -2, then -2 % 5 = -2,
			// plus 5 = 3.
			btnIdx += GetOfsBtnIdx( Offset );
			
			// 現在アイコンが表示されている範囲のループ管理.
			if( btnIdx < 0 ){
				// 配列のセグメント管理.
				btnIdx %= _godInfo.Length;
				// 0 の対応.
				if( btnIdx != 0 )
				{
					// 始の対応.
					btnIdx += _godInfo.Length;
				}
			}
			else if( btnIdx >= _godInfo.Length ) {
				// 配列のセグメント管理.
				btnIdx %= _godInfo.Length;
			}
			// Only god entries return an ID; items and costumes give -1, the same as no press.
			if( _godInfo[btnIdx].type != CguiCoIcnAll.eIconType.god ){
				return -1;
			}
			return _godInfo[btnIdx].id;
		}
		return -1;
	}
	//============================================================
	/*! 押した時の神IDを返す.
	 * @param	
	 * @return	int	
	*///============================================================
	public int GetPushGodID()
	{
		// Uses the same mapping as GetPressGodID, but for the pushed button.
		int btnIdx = _menuCtrl.GetPushBtn( );
		if( btnIdx != -1 ){
			btnIdx += GetOfsBtnIdx( Offset );
			
			// 現在アイコンが表示されている範囲のループ管理.
			if( btnIdx < 0 ){
				// 配列のセグメント管理.
				btnIdx %= _godInfo.Length;
				// 0 の対応.
				if( btnIdx != 0 )
				{
					// 始の対応.
					btnIdx += _godInfo.Length;
				}
			}
			else if( btnIdx >= _godInfo.Length ) {
				// 配列のセグメント管理.
				btnIdx %= _godInfo.Length;
			}
			if( _godInfo[btnIdx].type != CguiCoIcnAll.eIconType.god ){
				return -1;
			}
			return _godInfo[btnIdx].id;
		}
		return -1;
	}
	//============================================================
	/*! ウェイト時間のリセット
	 * @param	
	 * @return	void	
	*///============================================================
	public void SetWaitTime(  )
	{
		_waitTime = cWaitTime;
	}
	//============================================================
	/*! 
	 * @brief	神情報のセット（テクスチャ）.
	 * @param	index	インデックス.
	 * @param	godTex	テクスチャ.
	 * @return	void	
	*///============================================================
	public void SetGodIcon( int index, Sprite godTex )
	{
		// Out-of-range indexes are ignored.
		if( index < 0 || index >= ObjNum ) {
			return;
		}
		_godInfo[index].tex = godTex;
		
		/*** 一括設定 ***/
		int btnIdx = GetOfsBtnIdx( Offset );
		// Redraws at once only when the entry sits in one of the seven god slots counted from the
		// base index, without wrap-around. Other entries wait for UpdateMenuIdx.
		int checkIdx = index-btnIdx;
		if( checkIdx >= 0 && checkIdx < _godInfo.Length && checkIdx < (int)eChild.god_num ) {
			CguiCoIcnAll iconGui = (_childInfo[checkIdx].gui as CguiCoIcnAll);
			iconGui.SetMainIcon(_godInfo[index].tex, 0);
		}
	}
	//============================================================
	/*! 属性のテクスチャのセット
	 * @param	index	神情報セットした際のインデックス.
	 * @param	elementSpr	属性のテクスチャ.
	 * @return	void	
	*///============================================================
	public void SetElementSpr( int index, Sprite elementSpr )
	{
		if( index < 0 || index >= ObjNum ) {
			return;
		}
		_godInfo[index].element = elementSpr;
		
		/*** 一括設定 ***/
		int btnIdx = GetOfsBtnIdx( Offset );
		// Uses the same visibility check as SetGodIcon, but updates only the element sprite of the
		// god view.
		int checkIdx = index-btnIdx;
		if( checkIdx >= 0 && checkIdx < _godInfo.Length && checkIdx < (int)eChild.god_num ) {
			CguiCoIcnAll iconGui = (_childInfo[checkIdx].gui as CguiCoIcnAll);
			CguiCoIcnGod godIcon = iconGui.GetIconGod( );
			godIcon.SetElement(_godInfo[index].element);
		}
	}
	//============================================================
	/*! 神情報のセット.
	 * @param	index	神情報セットした際のインデックス.
	 * @param	lv	神のレベル.
	 * @param	star	神の星の数.
	 * @param	godTex	神テクスチャ.
	 * @param	element	属性のテクスチャ.
	 * @return	void	
	*///============================================================
	public void SetGodInfo( int index, int lv, int star, int id, CguiCoIcnAll.eIconType type ,Sprite godTex, Sprite element, Sprite[] rui )
	{
		// Only stores the entry; the visible icons change on the next UpdateMenuIdx.
		if( index < 0 || index >= ObjNum ) {
			return;
		}
		
		_godInfo[index].star = star;
		_godInfo[index].tex = godTex;
		_godInfo[index].element = element;
		_godInfo[index].id = id;
		_godInfo[index].type = type;
		_godInfo[index].rui = rui;
	}
	//============================================================
	/*! 中身の数をセットする
	 * @param	cnt	
	 * @return	void	
	*///============================================================
	public override void InitSetObjectNum( int num )
	{
		// _godInfo takes the full num before num is clamped for the layout below.
		base.InitSetObjectNum(num);
		
		// 神情報リストを作成.
		_godInfo = new sGodInfo[num];
		
		// オフセットをセットすることによってこのオブジェクトの神様一覧の位置を決める
		float offsetX = 0.0f;
		if( num >= 4 ) {
			num = 4;
		}
		// With num clamped to 4, the god layer is placed at (num − 1) × -80. One entry gives 0,
		// two give -80, three give -160, and four or more give -240.
		offsetX = (num-1)*-80.0f;
		_ae.SetLayerPosition( ConvLayerIdx( (int)eOriginChild.god ), new Vector3(offsetX,0.0f) );
		
		// 空いていたらしまう
		if( num < 4 )
		{
			for( int i = 0; i < 7; ++ i ) {
				// For a short list, only buttons 1 through num stay enabled. With 2 entries,
				// buttons 1 and 2 remain, and 0, 3, 4, 5 and 6 are disabled.
				if( i > 0 && i <= num )
				{
					continue;
				}
				_childInfo[i].gui.GetButtonCtrl().SetBtnEnable(false);
			}
		}
	}
	
	/*** from CguiScrollBase ***/
	//============================================================
	/*! これは各神様の情報を更新する処理.
	 * @param	void
	 * @return	void	
	*///============================================================
	protected override void UpdateMenuIdx()
	{
		// With no entries there is nothing to map, and the modulo below would divide by zero.
		if( _godInfo == null || _godInfo.Length == 0 )
		{
			return;
		}
		int btnIdx = GetOfsBtnIdx( Offset );
		for( int i = 0; i < 7; ++ i ) {
			// Uses the same wrap as the press lookups: each of the seven slots shows entry (base +
			// i) modulo the entry count, so short lists repeat.
			int idx = btnIdx + i;
			
			// 現在アイコンが表示されている範囲のループ管理.
			if( idx < 0 )
			{
				// 配列のセグメント管理.
				idx %= _godInfo.Length;
				// 0 の対応.
				if( idx != 0 )
				{
					// 始の対応.
					idx += _godInfo.Length;
				}
			}
			else if( idx >= _godInfo.Length ) {
				// 配列のセグメント管理.
				idx %= _godInfo.Length;
			}
			
			CguiCoIcnAll iconGui = _childInfo[i].gui as CguiCoIcnAll;
			iconGui.SetIconType( _godInfo[idx].type );
			iconGui.SetRuiIcon( _godInfo[idx].rui );
			switch( _godInfo[idx].type ){
			case CguiCoIcnAll.eIconType.god:
				CguiCoIcnGod godIcon = iconGui.GetIconGod( );
				godIcon.SetRare( _godInfo[idx].star, true );
				godIcon.SetGod( _godInfo[idx].tex, _godInfo[idx].id, false, false );
				godIcon.SetElement( _godInfo[idx].element );
				break;
			case CguiCoIcnAll.eIconType.item:
				CguiCoItemSet Itemicon = iconGui.GetIconItem( );
				Itemicon.SetItem( _godInfo[idx].tex, _godInfo[idx].id , eItemCategory.mat);
				break;
			case CguiCoIcnAll.eIconType.costume:
				CguiCoIcnGod costumeIcon = iconGui.GetIconGod( );
				costumeIcon.SetRare( 0, true );
				costumeIcon.SetGod( _godInfo[idx].tex, _godInfo[idx].id, false, true );
				costumeIcon.SetElement( _godInfo[idx].element );
				break;
			}
		}
	}
	
	/*** from CguiScrollBase ***/
	//============================================================
	/*! 開く.キラ枠は一旦すべて閉じる
	 * @param	
	 * @return	void	
	*///============================================================
	public override void Open( float time = 0.0f )
	{
		base.Open(time);
		
		// キラ枠を閉じる
		for( int i = 0; i < 7; ++ i ) {
			// Kira children 7–13 start closed, and Run reopens the ones it wants on its next
			// cycle.
			_childInfo[7+i].gui.Close();
		}
	}
	
	/*** from CguiScrollBase ***/
	//============================================================
	/*! 子の設定
	 * @param	
	 * @return	void	
	*///============================================================
	protected override void Init()
	{
		// 子供設定.
		CguiObject.sChild[]	childInfo = new CguiObject.sChild[( (int)eChild.num )];
		// The child array is rebuilt before base.Init, so the base sees the 15-entry layout with
		// seven copies each of the god and kira originals.
		for( int i = 0; i < 7; ++ i ) {
			childInfo[i] = _childInfo[(int)eOriginChild.god];
		}
		for( int i = 0; i < 7; ++ i ) {
			childInfo[(int)eChild.kira_begin + i] = _childInfo[(int)eOriginChild.kira];
		}
		childInfo[(int)eChild.waku] = _childInfo[(int)eOriginChild.waku];
		SetChildInfoArray( childInfo );
	
		base.Init();
		// Sets up a horizontal repeating scroll of 160 × 125 cells over god slots 0–6.
		m_objScrType = eScrollType.horizontal;
		m_dispObjColumn = 1;
		m_dispObjRow = 3;
		m_startSetBtn = 1;
		m_objSize = new Vector2( 160.0f, 125.0f );
		//スクロール処理は変える
		m_scrRepeat = true;
		m_duplicateChild = true;
		m_startScrChildIdx = (int)eChild.god_begin;
		m_endScrChildIdx = (int)eChild.god_end-1;
		m_onePowerOfs = 50;
		
		// The outer CguiCoIcnAll button takes input, and its inner god, item, enemy and chara
		// buttons are disabled.
		for( int i = 0; i < 7; ++ i ) {
			CguiCoIcnAll iconGui = (_childInfo[i].gui as CguiCoIcnAll);
			iconGui.SetBtnUse(true);
			
			CguiCoIcnGod godIcon = iconGui.GetIconGod( );
			godIcon.SetBtnUse( false );
			
			CguiCoItemSet item = iconGui.GetIconItem( );
			item.SetBtnUse( false );
			CguiCoIcnEnemy enemyIcon = iconGui.GetIconEnemy( );
			enemyIcon.SetBtnEnable( false );
			CguiCoIcnChara chara = iconGui.GetIconChara( );
			chara.SetBtnUse( false );
		}
	}
	
	/*** from CguiScrollBase ***/
	//============================================================
	/*! 初期設定（アwake,Startっぽい
	 * @param	
	 * @return	void	
	*///============================================================
	protected override void Begin()
	{
		base.Begin();
		
		_menuCtrl.InitSetBtnNum(7);
		
		// 枠は神の子にする
		for( int i = 0; i < 7; ++i ){
			(_childInfo[7+i].gui).gameObject.transform.SetParent((_childInfo[i].gui).gameObject.transform);
			_menuCtrl.SetBtnInfo( i, _childInfo[i].gui.GetButtonCtrl(), i );
		}
		
		_time = 0.0f;
		_waitTime = 0.0f;
	}
	
	/*** from CguiScrollBase ***/
	//============================================================
	/*! 動き（毎フレームよばれるUpdateっぽい
	 * @param	
	 * @return	void	
	*///============================================================
	protected override void Run()
	{
		//override用してるので必ず書いておく
		base.Run();
		
		// This step is used both for the kira timer and for the scroll distance.
		float executeTime = Ctime.GetUpdate();
		
		// キラの枠の処理.
		if( _time == 0.0f ){
			// This runs on the first frame and again after each reset at 2.0. Kira 1 through the
			// entry count open, and kira 0 opens only when there are more than 3 entries.
			for( int i = 0; i < 7; ++ i ){
				if( i > 0 && i <= _godInfo.Length ){
					_childInfo[(int)eChild.kira_begin+i].gui.Open(0.0f);
				}
				else if( i == 0 && _godInfo.Length > 3 ){
					_childInfo[(int)eChild.kira_begin+i].gui.Open(0.0f);
				}
			}
		}
		
		// 動かす処理.
		if( _godInfo.Length > 3 ){
			// Drift applies only to more than 3 entries. A fix press restores the 1.5 wait;
			// otherwise, while idle and once the wait has run out, the offset grows by 84 per unit
			// of step.
			if( m_pad.GetButtonState() == eButtonState.fix ){
				_waitTime = cWaitTime;
			}
			else if( IsScroll() == false && m_pad.GetButtonState() != eButtonState.select && _waitTime <= 0.0f ) {
				Offset += (80.0f+4.0f) * executeTime;
			}
			// The wait is counted down every frame, including right after the reset above, so the
			// pause lasts about cWaitTime after the last fix state.
			_waitTime -= executeTime;
		}
		
		// 情報を更新.
		UpdateSetInfo();
		// The timer wraps to 0 once it reaches 2.0, which reruns the kira opening on the next
		// frame.
		_time += executeTime;
		if( _time >= 2.0f ){
			_time = 0.0f;
		}
	}
}
