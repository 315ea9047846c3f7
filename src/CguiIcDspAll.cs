/*
 * Extends the deck display with three deck panels, switch, fishery and detail buttons, a password
 * button, a dialog button and an item panel. SettingDuplicateChild rebuilds the child array from
 * the authored layout so the one deck child fills three slots, and later lookups use eIcChild
 * indices. Only fishery, password and the dialog button are menu buttons; item presses come from
 * the item panel's own menu. The base point display, arrows and detail hiding become no-ops.
 */
using UnityEngine;

public class CguiIcDspAll : CguiDspDeckAll
{
	public enum eIcBtnIdx
	{
		fishery = 0,
		password,
		dlgBtn,

		num
	}

	private enum eIcOriginChild
	{
		password = 0,
		deck,

		fishery,
		switchh,
		detail,

		btnDlg,
		item,
		
		num
	}

	/// <summary>
	/// Decks take 0–2, so deckNum and btnSwitch are 3, then fishery is 4, detail 5, password 6,
	/// dialog 7, item 8 and num 9.
	/// </summary>
	private	enum eIcChild
	{
		beginDeck = 0,
		endDeck		= 3,

		deckNum		= endDeck - beginDeck,

		btnSwitch	= deckNum,
		btnFishery,
		btnDetail,

		password,

		btnDlg,
		item,

		num
	}
	
	//コンストラクタ
	public	CguiIcDspAll() { }

	public int GetPushItem()
	{
		// Returns the pushed item slot, or -1 when nothing was pushed or the slot's count is 0 or
		// less; the panel stores a count of 0 as -1, so empty slots are rejected.
		int itemIdx = _childInfo[(int)eIcChild.item].gui.GetMenuCtrl().GetPushBtn();

		//押したのがニュートラルの場合は表示していないので戻す
		if( itemIdx != -1 )
		{
			CguiIcPtDspItem getItem = _childInfo[(int)eIcChild.item].gui as CguiIcPtDspItem;
			if( getItem != null )
			{
				int itemNum = getItem.GetItemNum( itemIdx );

				if( itemNum <= 0 )
				{
					itemIdx = -1;
				}
			}
		}
		
		return itemIdx;
	}

	public int GetLongPressItem()
	{
		return _childInfo[(int)eIcChild.item].gui.GetMenuCtrl().GetLongPressBtn();
	}
	
	public	void	ClearItemBtn()
	{
		_childInfo[(int)eIcChild.item].gui.GetMenuCtrl().ClearBtnAll();
	}
	
	public	bool IsPushDlgBtn()
	{
		// True only when this frame's pushed menu button is the dialog button, id 2.
		if( _menuCtrl.GetPushBtn() == (int)eIcBtnIdx.dlgBtn )
		{
			return true;
		}
		return false;
	}

	public void SetMark( int index, bool mark )
	{
		// The item panel ignores indices outside 0–2.
		CguiIcPtDspItem	item = _childInfo[(int)eIcChild.item].gui as CguiIcPtDspItem;
		
		item.SetMark( index, mark );
	}

	public void SetItem( int index, Sprite spr, int itemID )
	{
		CguiIcPtDspItem	item = _childInfo[(int)eIcChild.item].gui as CguiIcPtDspItem;
		
		item.SetItem( index, spr, itemID );
	}

	public void SetItemNum( int index, int num )
	{
		CguiIcPtDspItem	item = _childInfo[(int)eIcChild.item].gui as CguiIcPtDspItem;
		
		item.SetItemNum( index, num );
	}
	
	public	void	SetPassword( int password )
	{
		// 暗唱番
		CguiCoBtnPassword	gui = (CguiCoBtnPassword)_childInfo[(int)eIcChild.password].gui;
		gui.SetPassword( password );
	}
	
	public	void	SetEnablePassword( bool enable )
	{
		// 暗唱番
		CguiCoBtnPassword	gui = (CguiCoBtnPassword)_childInfo[(int)eIcChild.password].gui;
		gui.SetEnablePassword( enable );
	}
	
	public	bool	GetEnablePassword()
	{
		// 暗唱番
		CguiCoBtnPassword	gui = (CguiCoBtnPassword)_childInfo[(int)eIcChild.password].gui;
		return gui.GetEnablePassword();
	}

	public	override	void	SetHideDetail( bool hide ){		return;	}

	//----------------------------------------
	//内部
	//----------------------------------------

	//共通ポイント表示は非表示
	protected override	void	UpdateSelectPoint( bool posUpdate )	{	return;	}

	//矢印表示は非表示
	protected override	void	ArrowHide( bool hide )				{	return; }

	protected override	void	SettingDuplicateChild()
	{
		int i;

		CguiObject.sChild[]	dupChild = new CguiObject.sChild[(int)eIcChild.num];

		// CguiDsDspDeck 3つ
		for( i = 0; i < (int)eIcChild.deckNum; i++ )
		{
			// All three deck slots take the single origin deck entry; the other slots take the
			// origin entry with the same role.
			dupChild[i] = _childInfo[(int)eIcOriginChild.deck];
		}

		dupChild[(int)eIcChild.btnSwitch] = _childInfo[(int)eIcOriginChild.switchh];
		dupChild[(int)eIcChild.btnFishery] = _childInfo[(int)eIcOriginChild.fishery];
		dupChild[(int)eIcChild.btnDetail] = _childInfo[(int)eIcOriginChild.detail];

		dupChild[(int)eIcChild.password] = _childInfo[(int)eIcOriginChild.password];

		dupChild[(int)eIcChild.btnDlg] = _childInfo[(int)eIcOriginChild.btnDlg];
		dupChild[(int)eIcChild.item] = _childInfo[(int)eIcOriginChild.item];

		// Later code indexes _childInfo by eIcChild, so every slot up to num is filled before this
		// call.
		SetChildInfoArray( dupChild );
	}

	protected override	void	SettingBtnInfo()
	{
		// Menu ids equal eIcBtnIdx values; switch and detail are not registered, and
		// GetPushChangeBtn reads the switch child's own menu.
		if( _menuCtrl != null )
		{
			_menuCtrl.InitSetBtnNum( (int)eIcBtnIdx.num );

			// 漁場
			_menuCtrl.SetBtnInfo( (int)eIcBtnIdx.fishery, _childInfo[(int)eIcChild.btnFishery].gui.GetButtonCtrl(), (int)eIcBtnIdx.fishery );
			// 暗唱番
			_menuCtrl.SetBtnInfo( (int)eIcBtnIdx.password, _childInfo[(int)eIcChild.password].gui.GetButtonCtrl(), (int)eIcBtnIdx.password );

			// 決定用ボタン
			_menuCtrl.SetBtnInfo( (int)eIcBtnIdx.dlgBtn, _childInfo[(int)eIcChild.btnDlg].gui.GetButtonCtrl(), (int)eIcBtnIdx.dlgBtn );
		}
	}

	//----------
	
	protected	override		bool		GetPushChangeBtn()
	{
		// Any button pushed on the switch child's menu counts as a change.
		if( _childInfo[(int)eIcChild.btnSwitch].gui.GetMenuCtrl().GetPushBtn() == -1 )
		{
			return false;
		}
		return true;
	}

	//選択ポイント取得
	protected	override		int			GetPushPoint()
	{
		// 他では使用しないので-1を返す
		return -1;
	}

	//開く
	public override void Open( float time=0 )
	{
		base.Open ( time );

		bool			hideBtn = false;
		CguiDsBtnFishery.eBtnType	type = CguiDsBtnFishery.eBtnType.teamFix;

		hideBtn = true;
		type = CguiDsBtnFishery.eBtnType.start;
		
		// hideBtn ends as true, so the password button is hidden and disabled and the fishery
		// button takes the start type.
		_childInfo[(int)eIcChild.password].gui.Hide( hideBtn );
		_childInfo[(int)eIcChild.password].gui.GetButtonCtrl().SetBtnEnable( !hideBtn );
		
		CguiDsBtnFishery	btnFisheryGui = (CguiDsBtnFishery)_childInfo[(int)eIcChild.btnFishery].gui;
		btnFisheryGui.SetBtnType( type );

		// 詳細ボタンはホームではなしという話に
		_childInfo[(int)eIcChild.btnDetail].gui.Hide( true );

		// ホームはお気に入りなし
		for( int i = 0; i < (int)eIcChild.deckNum; i++ )
		{
			CguiDsDspDeck	gui = (CguiDsDspDeck)_childInfo[(int)eIcChild.beginDeck + i].gui;
			gui.SetFavoHideFlow( true );
		}
	}

	//初期化クラス
	protected override void Init()
	{
		base.Init();

		//戦闘ステータスの初期化
		for( int i = 0; i < (int)eIcChild.deckNum; i++ )
		{
			CguiDsDspDeck	gui = (CguiDsDspDeck)_childInfo[(int)eIcChild.beginDeck + i].gui;
			// Each deck panel is put in confirm mode.
			gui.InitSetConfirm( true );
		}
	}

	//開始時初期化
	protected override void Begin()
	{
		base.Begin();

		// Gives the dialog button its change-item label and yellow texture.
		CguiGaBtnDlg gbdGui = (CguiGaBtnDlg)_childInfo[(int)eIcChild.btnDlg].gui;
		gbdGui.SetTextureMoji( CguiGaBtnDlg.eTexture.change_item );
		gbdGui.SetTextureButton( CguiGaBtnDlg.eTexture.yellow );
	}

	//毎フレーム
	protected override void Run()
	{
		// Each frame, a push of the fishery menu button plays a sound through the sound manager.
		base.Run();

		//押されたかのチェック
		int itemIdx = -1;

		CmenuCtrl itemMenuCtrl = _childInfo[(int)eIcChild.btnDetail].gui.GetMenuCtrl();
		if( itemMenuCtrl != null )
		{
			itemIdx = itemMenuCtrl.GetPushBtn();
		}

		//１番目のボタンの時
		if( _menuCtrl.GetPushBtn() == (int)eIcBtnIdx.fishery )
		{
			((CsoundManager)CsoundManagerCri.Instance).Play(
				100, false, 0, 8, 0, 5 );
		}

	}

}
