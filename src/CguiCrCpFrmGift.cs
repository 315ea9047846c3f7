/*
 * Drives a four-slot present frame that shows either gift-style item sets or costume entries,
 * depending on the display type. Each slot has two children: a gift set (children 0–3) and a
 * costume entry (children 4–7). UpdateHideItem hides the family the type does not use and any slot
 * flagged hidden, swaps the frame sprite and outline color, and shows the message only when all
 * four slots are hidden. SetDispType and SetItemHide only raise _updateFlg, so the visual refresh
 * happens in the next Run or on Open. Begin registers all eight child buttons, which the button
 * queries rely on.
 */
using UnityEngine;

/// <summary>キャラプレゼント画面 欠片・アイテムフレーム：CguiCrCpFrmGift</summary>
public class CguiCrCpFrmGift : CguiAe
{
	//============================================================
	//[CguiCrCpFrmGift メンバ定数]

	//子供
	private enum eChild
	{
		/// <summary>
		/// Values overlap: endIcon and beginCostume are both 4, so gift slots are children 0–3 and
		/// costume slots are children 4–7. Slot index i therefore maps to child i or to child 4 +
		/// i.
		/// </summary>
		beginIcon = 0,
		icon01 = 0,
		icon02,
		icon03,
		icon04,
		endIcon,
		iconNum = 4,

		beginCostume = 4,
		costume01 = 4,
		costume02,
		costume03,
		costume04,
		endCostume = beginCostume + iconNum,
		costumeNum = 4,

		num = 5,
	};

	//フォント
	private enum eFont
	{
		message = 0,
	};

	//レイヤー
	private enum eLayer
	{
		frame = 0,
		num,
	};

	//画像
	private enum eSprite
	{
		gift = 0,
		special,
		costume,
		closet,
		num,
	};

	//再生アニメ定義
	public enum eFrameAnim
	{
		open = 0,
		close,
		wait,
	};

	/// <summary>
	/// gift and special use the gift-set children, and costume and closet use the costume children.
	/// non matches no case in the type switches, so those lookups return their defaults, and
	/// UpdateHideItem falls back to the gift sprite with a white outline.
	/// </summary>
	public enum eDispType
	{
		gift = 0,
		special,
		costume,
		closet,

		non = -1,
	}

	//============================================================
	//[CguiCrCpFrmGift メンバ変数]
	private eDispType	_dispType;
	/// <summary>
	/// Set by SetDispType and SetItemHide and cleared after UpdateHideItem runs from Run or Open,
	/// so several changes in one frame cause a single refresh.
	/// </summary>
	private bool		_updateFlg;
	/// <summary>
	/// One flag per slot, allocated in Init with every entry false. A true entry hides both
	/// children of that slot whatever the display type.
	/// </summary>
	private bool[]		_itemHide;

	//============================================================
	//[CguiCrCpFrmGift メンバ関数]

	/// <summary>コンストラクタ</summary>
	public CguiCrCpFrmGift(){}

	/// <summary>開く</summary>
	public void OpenFrame()
	{
		// Open also refreshes slot visibility, so the frame is correct before the open animation
		// starts at frame 0.
		Open( 0.0f );

		//開始フレームから再生
		Play( (int)eFrameAnim.open, false, 0.0f, false );
	}

	/// <summary>開く(途中から)</summary>
	public void SkipOpenFrame()
	{
		// Starting at GetAnimFrame − 1 jumps to the last frame. For a 30-frame open animation,
		// playback starts at frame 29 and shows the fully opened state at once.
		Open( 0.0f );

		//終了フレームから再生
		Play( (int)eFrameAnim.open, false, _ae.GetAnimFrame( (int)eFrameAnim.open ) - 1.0f, false );
	}

	/// <summary>閉じる</summary>
	public void CloseFrame()
	{
		// Open runs before the close animation so the frame is visible and refreshed while the
		// animation plays out.
		Open( 0.0f );

		//開始フレームから再生
		Play( (int)eFrameAnim.close, false, 0.0f, false );
	}

	/// <summary>閉じる(即座)</summary>
	public void SkipCloseFrame()
	{
		// Hides at once without playing the close animation.
		Hide( true );
	}

	/// <summary>選択ボタン取得</summary>
	public int GetSelectBtn()
	{
		int i;
		int btn = -1;

		// Button slots 0–3 belong to gift sets and 4–7 to costume entries (see Begin), so costume
		// and closet check slot i + 4. The result is the slot index 0–3 of the first selected
		// button, or -1 when none is selected.
		for( i = 0; i < GetDispItemNum(); i++ )
		{
			if( _dispType == eDispType.closet || _dispType == eDispType.costume )
			{
				if( _menuCtrl.GetBtnState( i + GetDispItemNum() ) == eButtonState.select )
				{
					btn = i;
					break;
				}
			}
			else
			{
				if( _menuCtrl.GetBtnState( i ) == eButtonState.select )
				{
					btn = i;
					break;
				}
			}
		}

		return( btn );
	}

	/// <summary>プラス押下ボタン取得</summary>
	public int GetPushPlusBtn()
	{
		return( GetIconPushBtn( CguiCrCpDspGiftSet.eBtnIdx.plus ) );
	}

	/// <summary>マイナス押下ボタン取得</summary>
	public int GetPushMinusBtn()
	{
		return( GetIconPushBtn( CguiCrCpDspGiftSet.eBtnIdx.minus ) );
	}

	/// <summary>アイコン押下ボタン取得</summary>
	private int GetIconPushBtn( CguiCrCpDspGiftSet.eBtnIdx searchBtn )
	{
		int i;
		int btn = -1;

		// In costume or closet mode every iteration is skipped and -1 is returned. Otherwise each
		// gift set's own menu control reports its pushed button, and the first slot whose push
		// equals searchBtn wins.
		for( i = 0; i < GetDispItemNum(); i++ )
		{
			if( _dispType == eDispType.closet || _dispType == eDispType.costume )
			{
				continue;
			}
			else
			{
				if( _childInfo[i].gui.GetMenuCtrl().GetPushBtn() == (int)searchBtn )
				{
					btn = i;
					break;
				}
			}
		}

		return( btn );
	}

	/// <summary>期限テキスト取得</summary>
	public string GetRestStr( int index )
	{
		string	str = null;

		// Only gift and special produce a rest text; costume, closet and non leave str null. index
		// must be 0–3, since it indexes the children directly.
		switch( _dispType )
		{
		case eDispType.costume:
		case eDispType.closet:
			break;

		case eDispType.gift:
		case eDispType.special:
		{
			CguiCrCpDspGiftSet item = _childInfo[index].gui as CguiCrCpDspGiftSet;
			str = item.GetRestStr();
		}
			break;
		}

		return( str );
	}

	/// <summary>アイテム拡縮取得</summary>
	public Vector3 GetItemScale( int index )
	{
		Vector3	scale;
		scale = Vector3.one;

		// Costume types read the costume child at 4 + index, gift types read the gift child at
		// index, and non returns Vector3.one.
		switch( _dispType )
		{
		case eDispType.costume:
		case eDispType.closet:
		{
			CguiCrCpDspCostume item = _childInfo[(int)eChild.beginCostume + index].gui as CguiCrCpDspCostume;
			scale = item.GetCostumeScale();
		}
			break;

		case eDispType.gift:
		case eDispType.special:
		{
			CguiCrCpDspGiftSet item = _childInfo[index].gui as CguiCrCpDspGiftSet;
			scale = item.GetItemScale();
		}
			break;
		}

		return( scale );
	}

	/// <summary>ドラッグオブジェクト取得</summary>
	public GameObject GetDragObj( int index )
	{
		// An out-of-range index returns null before any child is touched; non also ends with null.
		if( index < 0 || index >= GetDispItemNum() ){ return null; }

		GameObject	obj = null;

		switch( _dispType )
		{
		case eDispType.costume:
		case eDispType.closet:
		{
			CguiCrCpDspCostume item = _childInfo[(int)eChild.beginCostume + index].gui as CguiCrCpDspCostume;
			obj = item.GetIconObj();
		}
			break;

		case eDispType.gift:
		case eDispType.special:
		{
			CguiCrCpDspGiftSet item = _childInfo[index].gui as CguiCrCpDspGiftSet;
			obj = item.GetIconObj();
		}
			break;
		}

		return( obj );
	}

	/// <summary>表示アイテム数取得</summary>
	public int GetDispItemNum()
	{
		// 4 − 0 = 4, the slot count shared by both child families.
		return( eChild.endIcon - eChild.beginIcon );
	}

	/// <summary>画面を設定</summary>
	public void SetDispType( eDispType type )
	{
		_dispType  = type;
		// The visual change is deferred to the next Run through _updateFlg.
		_updateFlg = true;
	}

	/// <summary>アイテムを非表示</summary>
	public void SetItemHide( int idx, bool hide )
	{
		// Indices outside 0–3 are ignored.
		if( idx < 0 || idx >= (int)eChild.iconNum ){ return; }

		_updateFlg      = true;
		_itemHide[idx] = hide;
	}

	/// <summary>アイテムのスプライトを設定</summary>
	public void SetItemSprite( int idx, Sprite spr, long itemId )
	{
		if( idx < 0 || idx >= (int)eChild.iconNum ){ return; }

		// Writes only to the family the current type shows, so SetDispType should be called first.
		// Under non nothing is written.
		switch( _dispType )
		{
		case eDispType.costume:
		case eDispType.closet:
		{
			CguiCrCpDspCostume item = _childInfo[(int)eChild.beginCostume + idx].gui as CguiCrCpDspCostume;
			item.SetCostumeIcon( spr, itemId );
		}
			break;

		case eDispType.gift:
		case eDispType.special:
		{
			CguiCrCpDspGiftSet item = _childInfo[idx].gui as CguiCrCpDspGiftSet;
			item.SetItemSprite( spr, itemId );
		}
			break;

		default:
			break;
		}
	}

	/// <summary>エフェクトのスプライトを設定</summary>
	public void SetEffectSprite( int idx, Sprite spr )
	{
		if( idx < 0 || idx >= (int)eChild.iconNum ){ return; }
		
		// Always targets the gift-set child, whatever the display type.
		CguiCrCpDspGiftSet item = _childInfo[idx].gui as CguiCrCpDspGiftSet;
		item.SetEffectSprite( spr );
	}

	/// <summary>アイテムの情報を設定</summary>
	public void SetItemInfo( int idx, string name, int num, int cost, int buyCount, bool newIcon, bool drag, Sprite buyType, int upperLimit )
	{
		if( idx < 0 || idx >= (int)eChild.iconNum ){ return; }

		bool	btnUse = true;

		// Costume types use only name, cost, newIcon and buyType and always enable the button.
		// num, buyCount, drag and upperLimit matter only for gift types.
		switch( _dispType )
		{
		case eDispType.costume:
		case eDispType.closet:
		{
			btnUse = true;
			CguiCrCpDspCostume item = _childInfo[(int)eChild.beginCostume + idx].gui as CguiCrCpDspCostume;
			item.SetInfo( name, cost, newIcon, buyType );
			item.SetBtnEnable( btnUse );
		}
			break;

		case eDispType.gift:
		case eDispType.special:
		{
			CguiCrCpDspGiftSet item = _childInfo[idx].gui as CguiCrCpDspGiftSet;

			//通常色
			Color	col = Color.white;
			// A slot turns gray with its button disabled only when num <= 0 and cost == 0. For
			// example, num 0 with cost 50 stays white and enabled, while num 0 with cost 0 turns
			// gray.
			if( num <= 0 )
			{
				//コストが更新され次第非表示にする
				if( cost == 0 )
				{
					//残り１つの場合、所持数が０になってもコストが更新されるまではグレー表示しない
					col = Color.gray;
					btnUse = false;
				}
			}

			item.SetMasterColor( col );
			item.SetItemCost( cost, buyCount, buyType );
			item.SetItemNum( num, upperLimit );
			// drag keeps the button enabled even on a grayed slot.
			item.SetBtnEnable( btnUse || drag );
		}
			break;

		default:
			break;
		}
	}


	/// <summary>非表示アイテムの更新</summary>
	private void UpdateHideItem()
	{
		bool costume = false;
		bool itemHide = true;
		Color	col = Color.white;
		int idx;
		// costume selects which family shows. changeIdx and col default to the gift sprite and
		// white, which is what non ends with.
		int changeIdx = (int)eSprite.gift;

		//画像変更
		switch( _dispType )
		{
		case eDispType.gift:
			changeIdx = (int)eSprite.gift;
			col = new Color32(0xBB, 0x55, 0x00, 0xFF);
			break;
		case eDispType.special:
			changeIdx = (int)eSprite.special;
			col = new Color32(0x00, 0xBB, 0x77, 0xFF);
			break;
		case eDispType.costume:
			costume = true;
			changeIdx = (int)eSprite.costume;
			col = new Color32(0x99, 0x00, 0xFF, 0xFF);
			break;
		case eDispType.closet:
			costume = true;
			changeIdx = (int)eSprite.closet;
			col = new Color32(0x00, 0x99, 0xBB, 0xFF);
			break;
		}

		// Each slot shows at most one child: the gift set outside costume mode, the costume entry
		// in costume mode, and neither when the slot is hidden. Hidden children also lose their
		// buttons, but shown ones are not re-enabled here; SetItemInfo sets their enable state.
		for( idx = 0; idx < (int)eChild.iconNum; idx++ )
		{
			CguiCrCpDspGiftSet gift = _childInfo[(int)eChild.beginIcon + idx].gui as CguiCrCpDspGiftSet;

			//アイコン
			bool hide = costume || _itemHide[idx];
			gift.Hide( hide );

			if( hide )
			{
				gift.SetBtnEnable( false );
			}

			//コスチューム
			hide = (costume == false) || _itemHide[idx];

			CguiCrCpDspCostume costumeItem = _childInfo[(int)eChild.beginCostume + idx].gui as CguiCrCpDspCostume;
			costumeItem.Hide( hide );

			if( hide )
			{
				costumeItem.SetBtnEnable( false );
			}

			//全て非表示かどうか
			if( itemHide )
			{
				// itemHide stays true only while every slot checked so far is hidden. Once one
				// visible slot is seen, it stays false.
				itemHide = _itemHide[idx];
			}
		}


		//フォント非表示設定
		CfontObject fontObj = _fontCtrl.GetFontObject( (int)eFont.message );
		if( fontObj != null )
		{
			fontObj.SetOutlineColor( col );
			// The message shows only when all four slots are hidden. Flags {true,true,true,true}
			// show it, while {true,false,true,true} hide it.
			fontObj.Hide( (bool)(itemHide == false) );
		}

		//画像変更
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.frame ), _changeSprite[changeIdx] );
	}

	//表示
	public override void Open( float time = 0.0f )
	{
		// time is ignored and 0 is passed to the base. The pending refresh runs at once, so the
		// frame never opens with stale visibility.
		base.Open( 0.0f );
		UpdateHideItem();
		_updateFlg = false;
	}

	//--------------------------------------
	//初期化
	protected override void Init()
	{
		base.Init();
		_itemHide = new bool[(int)eChild.iconNum];
	}

	//最初の１回目のフレーム実行処理
	protected override void Begin()
	{
		base.Begin();

		int idx;
		int num = GetDispItemNum();
		//各ボタン入力情報設定
		_menuCtrl.InitSetBtnNum( num * 2 );
		for( idx = 0; idx < num; idx++ )
		{
			_menuCtrl.SetBtnInfo( idx, _childInfo[(int)eChild.beginIcon + idx].gui.GetButtonCtrl(), idx%num );
			_menuCtrl.SetBtnInfo( idx + num, _childInfo[(int)eChild.beginCostume + idx].gui.GetButtonCtrl(), idx%num );
		}

		//------------------
		//フォント情報設定
		CfontObject	fontObj = _fontCtrl.GetFontObject( (int)eFont.message );
		if( fontObj != null )
		{
			fontObj.SetFontSize( 24.0f );
			fontObj.SetColor( Color.white );
			fontObj.SetOutline( true );
			fontObj.SetOutlineOffset( new Vector2(1.2f, 1.2f) );
			// The text comes from master text entry 370. Its outline color is replaced per display
			// type in UpdateHideItem.
			fontObj.SetText( Cserver.GetMasterTextText( 370 ) );
		}
	}

	//動作処理
	protected override void Run()
	{
		base.Run();

		// Applies deferred visibility changes at most once per frame.
		if( _updateFlg )
		{
			UpdateHideItem();
			_updateFlg = false;
		}
	}
}
