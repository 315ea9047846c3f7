/*
 * Shows the gacha contents as a vertically scrolling grid of icons, each a god, item or costume
 * with its rate, plus a remaining-box count and a reset button for box gachas. Callers size the
 * list with InitSetObjectNum and fill entries with SetInfo, SetRuiIcon, SetIcon and SetElement.
 * SetGachaType and SetResetNum must be set before Open. Thirty display slots are reused while
 * scrolling: UpdateMenuIdx maps each slot to an entry with wrap-around and redraws it, and Run
 * calls it whenever a setter has raised _update. The press and push queries turn a button back
 * into an entry's master ID.
 */
using UnityEngine;
using CommLogic;
using CommData;
using CommCheck;

////////////////////////////////////////////////////////////////////////////////
// 神.
////////////////////////////////////////////////////////////////////////////////
public class CguiGlAll : CguiGodBox
{
	//============================================================================
	// private enum
	//============================================================================
	private enum eOriginChild
	{
		/// <summary>
		/// This is the children layout as authored; ChildSetting expands it into eChild by
		/// repeating god_list.
		/// </summary>
		god_list = 0,	// 神リスト
		arrowU,			// 上矢印
		arrowL,			// 下矢印
		scrBar,			// スクロールバー
		reset,			// リセットボタン
		all_num,		// 全体の中の箱の数
	}
	
	public enum eType
	{
		god = 0,
		item,
	}
	
	private enum eChild
	{
		arrowU = 0,		// 上矢印
		arrowL,			// 下矢印
		scrBar,			// スクロールバー
		reset,			// リセットボタン
		all_num,		// 全体の中の箱の数
		/// <summary>
		/// The fixed children take indexes 0 through 4, so the god icons occupy 5 through 34 and
		/// num is 35.
		/// </summary>
		god_begin,		// 神アイコン.
		
		god_end = god_begin + 30,
		god_num = god_end - god_begin,
		
		num = god_end,
	}
	
	private enum eIcnLayer
	{
		/// <summary>
		/// These are layer indexes within each icon slot's CguiChangeSprite. UpdateMenuIdx toggles
		/// them per entry and reads num1 and num2 as number children.
		/// </summary>
		slash = 0,
		num1,
		num2,
		bonus,
	}
	
	//============================================================================
	// 定数.
	//============================================================================
	const int cGodNum = 30;	// 神の数.
	
	//============================================================================
	// variable.
	//============================================================================
	//====================================================
	// private member.
	//====================================================
	private bool _update;
	/// <summary>
	/// Decides whether the reset button may be shown; Open hides the button when this is false.
	/// </summary>
	private bool _reset;
	
	/// <summary>
	/// Holds per-entry data, indexed like the base class's _godInfo, which supplies the texture,
	/// id, star and element.
	/// </summary>
	private	struct sInfo
	{
		public int			masterID;
		public double 		rate;
		public CguiCoIcnAll.eIconType	type;
		public bool  		empty;
		public Sprite[] 	rui;
		public long[]		ruiId;
		public bool 		bonus;
		/// <summary>
		/// now and max are drawn as "now / max" only for box gachas whose max exceeds 1.
		/// </summary>
		public int			now;
		public int			max;
	}
	sInfo[]				_info;
	CgachaData.eGachaType	_gachaType;		// <ガチャタイプ .
	
	//============================================================================
	// public functions.
	//============================================================================
	//============================================================
	/*!
	 * @brief	ガチャタイプセット.
	 * @param	gachaType	<ガチャタイプ.
	 * 
	 * @return	void	
	 * @note	背景テクスチャを切り替える時に使う.
	*///============================================================
	public void SetGachaType( CgachaData.eGachaType gachaType )
	{
		// This value is read only in Open and UpdateMenuIdx, so it must be set before opening to
		// affect the box controls.
		_gachaType = gachaType;
	}
	//============================================================
	/*! 中身の数をセットする
	 * @param	cnt	
	 * @return	void	
	*///============================================================
	public override void InitSetObjectNum( int num )
	{
		// Allocates _info with one slot per entry. SetInfo and the other setters index into it, so
		// this must run first, and a later call discards all entries.
		base.InitSetObjectNum(num);
		// データ
		_info = new sInfo[num];
	}
	//============================================================
	/*! 中身の情報をセットする
	 * @param	cnt	インデックス
	 * @param	id	唯一のID
	 * @return	void	
	*///============================================================
	public void SetInfo( int idx, int masterID, double rate, CguiCoIcnAll.eIconType type, bool empty, long[] ruiId, bool bonus = false, int now = 0, int max = 0 )
	{
		_info[idx].masterID = masterID;
		_info[idx].rate = rate;
		_info[idx].type = type;
		_info[idx].empty = empty;
		_info[idx].bonus = bonus;
		_info[idx].now = now;
		_info[idx].max = max;
		_info[idx].ruiId = ruiId;
		// The rui sprite array is sized from ruiId and left empty for SetRuiIcon to fill slot by
		// slot.
		_info[idx].rui = new Sprite[ruiId.Length];	
	}
	//============================================================
	/*! 
	 * @brief	アイコン情報（ルイ).
	 * @param	idx アイコンインデックス
	 * @param	ruiIdx ルイインデックス
	 * @param	rui
	 * @return	void	
	*///============================================================
	public void SetRuiIcon( int idx, int ruiIdx, Sprite rui )
	{
		if( rui == null ){
			// Null sprites are skipped, which leaves that rui slot as it was.
			return;
		}
		_info[idx].rui[ruiIdx] = rui;
	}
	//============================================================
	/*! アイコン情報
	 * @param	cnt	インデックス
	 * @param	sp	セットするスプライト
	 * @return	void	
	*///============================================================
	public void SetIcon( int idx, Sprite sp )
	{
		// A slot keeps its first stored texture. While nothing is stored yet, any non-null sp
		// differs from it and raises _update for the next Run.
		if( _godInfo[idx].tex != null ){
			return;
		}
		if( _godInfo[idx].tex != sp ){
			_update = true;
		}
		_godInfo[idx].tex = sp;
	}
	//============================================================
	/*! 属性情報
	 * @param	idx	インデックス
	 * @param	sp	属性のスプライト
	 * @return	void	
	*///============================================================
	public void SetElement( int idx, Sprite sp )
	{
		// Only a changed sprite raises _update, so repeating the same element does not force a
		// redraw.
		if( _godInfo[idx].element != sp ){
			_update = true;
		}
		_godInfo[idx].element = sp;
	}
	//============================================================
	/*! 箱の残りの数
	 * @param	
	 * @return	void	
	*///============================================================
	public void SetBoxNum( int nokori,int max )
	{
		string nokoriText = string.Empty;
		// 箱の数
		CguiChangeSprite boxNum = _childInfo[(int)eChild.all_num].gui as CguiChangeSprite;
		// Each digit beyond three shrinks the font by 2. For example, nokori 12345 gets 22 - 2×2 =
		// 18, and max 1000 gets 18 - 2 = 16.
		float diff = 2.0f;
		float nokoriSize = 22.0f;
		float maxSize = 18.0f;
		int size = nokori.ToString().Length;
		if( size > 3 ){
			nokoriSize -= diff * (float)( size - 3 );
		}
		size = max.ToString().Length;
		if( size > 3 ){
			maxSize -= diff * (float)( size - 3 );
		}
		
		nokoriText += nokori;
		nokoriText += Cserver.GetMasterTextText((int)CtextMaster.eTextID.GACHA_GACHABOX_RIMAIN);
		// The max part is wrapped in a rich-text size tag so it can be smaller than the remaining
		// count, giving "12345" + master text + "<size=16>1000</size>".
		nokoriText += "<size=" + maxSize + ">" + max + "</size>";
		boxNum.SetFont( 0, nokoriText, nokoriSize, eFontAnchor.mc );
	}
	//============================================================
	/*! リセットに関わるもののセットを行う.
	 * @param	num	-1ならば無限.
	 * @param	reset	リセットボタンを押すかどうか判断する.
	 * @return	void	
	*///============================================================
	public void SetResetNum( int num, bool reset )
	{
		// リセットボタンの有効無効.
		CguiGacResetBtn btnGui = (((_childInfo[(int)eChild.reset].gui as CguiAe).GetChildInfo( 0 ).gui) as CguiGacResetBtn);
		// A negative num picks the unlimited art, but SetNokori hides the count only for exactly
		// -1.
		btnGui.SetResetUnlimited( ( num < 0 ) );
		btnGui.SetNokori( num );
		
		// This value is only stored here; Open reads it to decide whether the reset button is
		// hidden.
		_reset = reset;
	}
	
	//============================================================
	/*! 長押ししたときの神IDを返す.
	 * @param	
	 * @return	int	
	*///============================================================
	public int GetPressGodID()
	{
		int btnIdx = GetPressBoxIdx();
		// An index of -1 means no icon was long-pressed. Items and costumes also return -1, so
		// only gods yield an ID.
		if( btnIdx != -1 && _info[btnIdx].type == CguiCoIcnAll.eIconType.god ) {
			return _info[btnIdx].masterID;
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
		int btnIdx = GetPushBoxIdx();
		if( btnIdx != -1 && _info[btnIdx].type == CguiCoIcnAll.eIconType.god ) {
			return _info[btnIdx].masterID;
		}
		return -1;
	}
	//============================================================
	/*! ルイIDを返す
	 * @param	
	 * @return	int	
	*///============================================================
	public long[] GetRuiId( int idx )
	{
		return _info[idx].ruiId;	
	}
	//============================================================
	/*! 個別リセット確認用ボタンを押したかどうか.
	 * @param	void
	 * @return	bool	
	*///============================================================
	public bool GetPushReset()
	{
		// Returns what the reset slot's button control reports from ChangeButtonState with
		// eButtonState.fix.
		return (_childInfo[(int)eChild.reset].gui.GetButtonCtrl().ChangeButtonState(eButtonState.fix));
	}
	
	//============================================================================
	// overrides.
	//============================================================================
	//============================================================
	/*!
	 * @brief	開く.
	 * @param	
	 * 
	 * @return	void	
	 * @note	
	*///============================================================
	public override void Open( float time = 0.0f )
	{
//override用してるので必ず書いておく
		base.Open( time );
		
		// 箱ではない時はリセットボタンを隠す
		if( _gachaType != CgachaData.eGachaType.box ){
			// A non-box gacha hides both the box count and the reset slot, and it disables the
			// reset button.
			_childInfo[(int)eChild.all_num].gui.Hide( true );
			_childInfo[(int)eChild.reset].gui.Hide( true );
			_childInfo[(int)eChild.reset].gui.GetButtonCtrl().SetBtnEnable(false);
		}
		if( _reset == false ){
			// Even for a box gacha, the reset button stays hidden and disabled unless SetResetNum
			// passed true.
			_childInfo[(int)eChild.reset].gui.Hide( true );
			_childInfo[(int)eChild.reset].gui.GetButtonCtrl().SetBtnEnable(false);
		}
	}
	//============================================================
	/*! 一応スクロールバーが動いているときもUpdateMenuIdxのセットを行う
	 * @param	void
	 * @return	void	
	*///============================================================
	protected override void UpdateMenuIdx()
	{
		// This is the entry index shown in display slot 0 for the current scroll offset.
		int btnIdx = GetOfsBtnIdx( Offset );
		
		CguiCoIcnAll			iconGui;
		CguiCoIcnGod			godGui;
		for( int i = 0, i_end = _dispGodNum; i < i_end; ++ i ){
			// C# % keeps the dividend's sign, so negative indexes get ObjNum added back. With
			// ObjNum 5, -7 % 5 is -2 and becomes 3, -5 gives 0 and stays 0, and 12 becomes 2.
			int idx = btnIdx + i;
			
			// 現在アイコンが表示されている範囲のループ管理.
			if( idx < 0 )
			{
				// 配列のセグメント管理.
				idx %= ObjNum;
				// 0 の対応.
				if( idx != 0 )
				{
					// 始の対応.
					idx += ObjNum;
				}
			}
			else if( idx >= ObjNum )
			{
				// 配列のセグメント管理.
				idx %= ObjNum;
			}
			
			// Each slot wraps its CguiCoIcnAll as child 0 of a CguiChangeSprite. The god and item
			// views are fetched up front, and the switch below chooses between them by type.
			iconGui = (((_childInfo[(int)eChild.god_begin+i].gui as CguiChangeSprite)).GetChild(0)) as CguiCoIcnAll;
			CguiCoIcnGod godIcon = iconGui.GetIconGod( );
			CguiCoItemSet itemIcon = iconGui.GetIconItem( );
			godGui = iconGui.GetIconGod( );
			
			// Hidden slots are skipped and keep whatever they last drew.
			if( iconGui != null && iconGui.GetAe().Visible  ){
				// ボーナス対応.
				CguiChangeSprite boxBonus = (_childInfo[(int)eChild.god_begin+i].gui as CguiChangeSprite);
				boxBonus.SetLayerActive((int)eIcnLayer.bonus,_info[idx].bonus);
				
				// 一応箱が複数かそれ依外かネで判断
				bool boxMulti = (_gachaType == CgachaData.eGachaType.box && _info[idx].max > 1);
				// boxMulti requires a box gacha with max above 1. The slash and both number layers
				// share its state, so a single-copy entry shows no counts.
				boxBonus.SetLayerActive((int)eIcnLayer.slash,boxMulti);
				boxBonus.SetLayerActive((int)eIcnLayer.num1,boxMulti);
				boxBonus.SetLayerActive((int)eIcnLayer.num2,boxMulti);
				if( boxMulti ){
					CguiNumberBase num1Gui = boxBonus.GetChild((int)eIcnLayer.num1) as CguiNumberBase;
					// now is right-anchored and max is left-anchored, so the two numbers sit on
					// either side of the slash.
					num1Gui.InitSetNumberOfs(22.0f);
					num1Gui.InitSetAnchor(CguiNumberBase.eAnchor.right);
					num1Gui.SetValue(_info[idx].now,0.0f);
					
					CguiNumberBase num2Gui = boxBonus.GetChild((int)eIcnLayer.num2) as CguiNumberBase;
					num2Gui.InitSetNumberOfs(22.0f);
					num2Gui.InitSetAnchor(CguiNumberBase.eAnchor.left);
					num2Gui.SetValue(_info[idx].max,0.0f);
				}
				
				// アイコン情報セット
				iconGui.SetRuiIcon( _info[idx].rui );
				// The type is passed on before the switch fills the view that matches it.
				iconGui.SetIconType( _info[idx].type );
				
				switch( _info[idx].type ){
				case CguiCoIcnAll.eIconType.god:
					godIcon.SetRare( _godInfo[idx].star, true );
					godIcon.SetGod( _godInfo[idx].tex, _godInfo[idx].id, false, false );
					godIcon.SetElement( _godInfo[idx].element );
					godIcon.SetRate( _info[idx].rate );
					break;
				case CguiCoIcnAll.eIconType.item:
					itemIcon.SetItem( _godInfo[idx].tex, _godInfo[idx].id, eItemCategory.mat );
					itemIcon.SetRate( _info[idx].rate );
					break;
				// Costumes reuse the god view with rarity 0 and with the last SetGod flag set to
				// true.
				case CguiCoIcnAll.eIconType.costume:
					godIcon.SetRare( 0, true );
					godIcon.SetGod( _godInfo[idx].tex, _godInfo[idx].id, false ,true );
					godIcon.SetElement( _godInfo[idx].element );
					godIcon.SetRate( _info[idx].rate );
					break;
				}
				// Empty entries are tinted gray on every view, and other entries are reset to
				// white. This is needed because slots are reused and would otherwise keep a
				// previous entry's tint.
				if( _info[idx].empty ){
					godGui.SetMasterColor(Color.gray);
					godIcon.SetMasterColor(Color.gray);
					itemIcon.SetMasterColor(Color.gray);
				}
				else {
					godGui.SetMasterColor(Color.white);
					godIcon.SetMasterColor(Color.white);
					itemIcon.SetMasterColor(Color.white);
				}
			}
		}
	}
	//============================================================
	/*! 子の設定.
	 * @param	
	 * @return	void	
	 * @note	子をどのように表示するかを決める.LONGにして同じ物でループさせている
	 * @note	_dispGodNum分の数は確保する
	*///============================================================
	protected override void ChildSetting()
	{
		// Builds the 35-entry layout: the single god_list child is repeated into all thirty god
		// slots, then the fixed children are copied to their new indexes.
		CguiObject.sChild[] childInfo = new CguiObject.sChild[( (int)eChild.num )];
		for( int i = 0; i < cGodNum; ++ i ){
			childInfo[(int)eChild.god_begin + i] = _childInfo[(int)eOriginChild.god_list];
		}
		childInfo[(int)eChild.arrowU] = _childInfo[(int)eOriginChild.arrowU];
		childInfo[(int)eChild.arrowL] = _childInfo[(int)eOriginChild.arrowL];
		childInfo[(int)eChild.scrBar] = _childInfo[(int)eOriginChild.scrBar];
		childInfo[(int)eChild.reset] = _childInfo[(int)eOriginChild.reset];
		childInfo[(int)eChild.all_num] = _childInfo[(int)eOriginChild.all_num];
		
		SetChildInfoArray( childInfo );
	}
	//============================================================
	/*! 　個別同じ子供でも少し位置を少しずらしたいときに使う
	 * @param	void
	 * @return	void	
	 * @note	StateFUnique用の関数なので本来のStateFChidで初期位置を同じにやったほうがいい
	*///============================================================
	protected override void UniqueChildSetting()
	{
		// Only the scroll bar is shifted, to y -210.
		_childInfo[(int)eChild.scrBar].gui.SetPositionXY( new Vector3( 0.0f, -210.0f ) );
	}
	//============================================================
	/*! 矢印のセットを行わない（スクロールバーで代わり行っている
	 * @param	
	 * @return	void	
	 * @note	
	*///============================================================
	protected override void UpdateArrow()
	{
		return;
	}
	
	//============================================================================
	// List系関数.
	//============================================================================
	//============================================================
	/*! 初期設定（コンストラクタっぽい
	 * @param	
	 * @return	void	
	*///============================================================
	protected override void Init()
	{
		base.Init();
		// Sets up a 5 × 4 grid of 115 × 125 cells scrolling vertically, in which only god slots 5
		// through 34 take part in scrolling.
		m_objScrType = eScrollType.vertical;
		m_dispObjColumn = 5;
		m_dispObjRow = 4;
		m_scrStartDragOfsX = 10;
		m_scrStartDragOfsY = 10;
		m_objSize = new Vector2( 115.0f, 125.0f );
		//スクロール処理は変える
		m_duplicateChild = true;
		m_startScrChildIdx = (int)eChild.god_begin;
		m_endScrChildIdx = (int)eChild.god_end-1;
		m_ofsScrEnd = 30.0f;
		
		//表示する神の数は固定
		_dispGodNum = cGodNum;
		
		// 座標を変更
		_ae.SetLayerPosition( ConvLayerIdx( (int)eIcnLayer.slash ), new Vector3(-240.0f,0.0f) );
	}
	
	//============================================================
	/*! 初期設定（アwake,Startっぽい
	 * @param	
	 * @return	void	
	*///============================================================
	protected override void Begin()
	{
		base.Begin();
		
		// スクロールバー
		CguiCoMnScrollbar scrBar = (_childInfo[(int)eChild.scrBar].gui as CguiCoMnScrollbar);
		// 横向きなので設定はわかるだろうか？
		scrBar.SetSize(550);
		//OriginはPositionXYで座標を指定しない.PositionXYは編集画面で使う
		scrBar.SetPositionXY( new Vector3(0.0f,-150.0f) );
		
		// 箱数表記
		_childInfo[(int)eChild.arrowU].gui.SetPosition( new Vector3(0.0f,0.0f,-100) );
		_childInfo[(int)eChild.arrowL].gui.SetPosition( new Vector3(0.0f,0.0f,-100) );
		
		// ボタン情報を保存.
		_menuCtrl.InitSetBtnNum(_dispGodNum);
		// Input is read from each slot's outer icon button; the inner god, item, enemy and chara
		// buttons are turned off.
		for( int i = 0; i < _dispGodNum; ++ i ){
			CguiCoIcnAll iconGui = (((_childInfo[(int)eChild.god_begin+i].gui as CguiChangeSprite)).GetChild(0)) as CguiCoIcnAll;
			iconGui.SetBtnUse( true );
			// 一応すべてのボタンを使用不可.
			CguiCoIcnGod godIcon = iconGui.GetIconGod( );
			godIcon.SetBtnUse( false );
			CguiCoItemSet item = iconGui.GetIconItem( );
			item.SetBtnUse( false );
			CguiCoIcnEnemy enemyIcon = iconGui.GetIconEnemy( );
			enemyIcon.SetBtnEnable( false );
			CguiCoIcnChara chara = iconGui.GetIconChara( );
			chara.SetBtnUse( false );
			
			// Each outer button is registered under its display slot index, and its long-press
			// threshold is set to 0.4 right after.
			_menuCtrl.SetBtnInfo( i, iconGui.GetButtonCtrl(), i );
			// long用の判定するための時間セット
			iconGui.GetButtonCtrl().SetTimeToLongPress(0.4f);
		}
		
		// 無限表示分は表示して位置も変更.
		_childInfo[(int)eChild.all_num].gui.SetPosition( new Vector3(0.0f,0.0f,-35.0f) );
	}

	//============================================================
	/*! 動き（毎フレームよばれるUpdateっぽい
	 * @param	
	 * @return	void	
	*///============================================================
	protected override void Run()
	{
//override用してるので必ず書いておく
		base.Run();
		
		// 更新.
		if( _update == true ){
			// これで新しく更新
			UpdateMenuIdx();
			// The flag is cleared after redrawing, so several setter calls in one frame cause only
			// one redraw.
			_update = false;
		}
		
		// スクロールバーが動いているときは神のボタンイベントを取らない
		for( int i = 0; i < _dispGodNum; ++ i ){
			CguiCoIcnAll iconGui = (((_childInfo[(int)eChild.god_begin+i].gui as CguiChangeSprite)).GetChild(0)) as CguiCoIcnAll;
			if( iconGui != null ){
				// This is recomputed every frame: a slot accepts input only while its Ae is
				// visible and the list is not scrolling.
				iconGui.SetBtnUse( (iconGui.GetAe().Visible && !IsScroll()) );// これで動いているときは触らせない
			}
		}
	}
}
