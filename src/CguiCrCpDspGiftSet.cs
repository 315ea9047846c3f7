/*
 * Shows one item cell with a count. The icon child (CguiCoItemSet) shows the sprite, count and
 * remaining-purchase text; the cost font and the coin and back layers show the price; and the plus
 * and minus buttons sit beside it. _pluMinHide controls the buttons: while it is true they are
 * hidden and disabled and UpdatePluMin does nothing. While it is false, UpdatePluMin hides plus at
 * the upper limit and minus at 1 or below, using the values from SetItemNum. Open applies both
 * states again, and Init starts with the buttons hidden.
 */
using UnityEngine;

public class CguiCrCpDspGiftSet : CguiAe {
	//------------------------------enum----------------------------
	public enum eBtnIdx {
		plus	= 0,	//	増やす
		minus,			//	減らす
		num,
	}



	//--------------------------private-----------------------------
	private enum eLayer {
		coin	= 0,	//	コイン
		back,
		num,
	}

	private enum eChild {
		plus	= 0,	//	プラスボタン
		minus,			//	マイナスボタン
		icon,			//	アイコン
		num				//	ナンバー
	}

	private enum eFont {
		cost	= 0,
	}

	/// <summary>
	/// Remaining-purchase text last passed to the icon; null for a free item or when buyCount is
	/// negative.
	/// </summary>
	private string _restStr;
	private bool _pluMinHide;

	/// <summary>
	/// _dispNum and _upperLimit are the last values from SetItemNum, 0 before the first call.
	/// </summary>
	private int _dispNum;
	private int _upperLimit;

	public CguiCrCpDspGiftSet()
	: base() {
	}

	//---------------------------publicメソッド-----------------------------
	public GameObject GetIconObj()
	{
		return( _childInfo[(int)eChild.icon].gui.gameObject );
	}

	public Vector3 GetItemScale()
	{
		CguiCoItemSet gui = _childInfo[(int)eChild.icon].gui as CguiCoItemSet;
		return( gui.GetItemScale() );
	}

	public string GetRestStr()
	{
		return( _restStr );
	}

	public void SetBtnEnable( bool enable )
	{
		_buttonCtrl.SetBtnEnable( enable );
	}

	public void SetItemCost( int cost, int buyCount, Sprite buyType )
	{
		// Both texts stay null when cost is 0 or below. The rest text exists only for a paid item
		// with buyCount of 0 or more, formatted from master text 359 with buyCount as the
		// argument.
		string costStr = null;
		string restStr = null;
		if( cost > 0 ) {
			costStr = cost.ToString();

			if( buyCount >= 0 ) {
				restStr = string.Format( Cserver.GetMasterTextText( 359L ), buyCount.ToString() );
			}
		}

		CguiCoItemSet coItem = _childInfo[(int)eChild.icon].gui as CguiCoItemSet;
		coItem.SetText( restStr, 0.0f );
		_restStr = restStr;

		CfontObject f = _fontCtrl.GetFontObject( (int)eFont.cost );
		f.SetText( costStr );

		// Same rule as the cost text: the back and coin layers show only for a positive cost.
		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.back), (cost>0) );
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.coin), buyType );
		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.coin), (cost>0) );
	}

	public void SetHidePlusMinus( bool hide )
	{
		// Acts only on a change. Switching to shown calls HidePlusMinus(false), which shows and
		// enables both buttons without the limit check until the next SetItemNum or Open.
		if( _pluMinHide != hide ) {
			_pluMinHide = hide;

			HidePlusMinus( _pluMinHide );
		}
	}

	public void SetItemNum( int num, int upperLimit )
	{
		CguiCoItemSet icon = _childInfo[(int)eChild.icon].gui as CguiCoItemSet;
		icon.SetValue( num, false );

		_dispNum	= num;
		_upperLimit	= upperLimit;

		UpdatePluMin();
	}

	public void SetItemSprite( Sprite spr, long itemId )
	{
		CguiCoItemSet icon = _childInfo[(int)eChild.icon].gui as CguiCoItemSet;
		icon.SetItem( spr, (int)itemId,eItemCategory.gift );
	}

	public void SetEffectSprite( Sprite spr )
	{
	}

	private void HidePlusMinus( bool hide )
	{
		_childInfo[(int)eChild.plus].gui.Hide( hide );
		CbuttonCtrl btnCtrl = _childInfo[(int)eChild.plus].gui.GetButtonCtrl();
		btnCtrl.SetBtnEnable( !hide );

		_childInfo[(int)eChild.minus].gui.Hide( hide );
		btnCtrl = _childInfo[(int)eChild.minus].gui.GetButtonCtrl();
		btnCtrl.SetBtnEnable( !hide );
	}

	private void UpdatePluMin()
	{
		if( _pluMinHide ) {
			return;
		}

		bool hidePlus = false;
		bool hideMinus = false;

		// For example, count 3 with limit 3 hides plus, count 1 hides minus, and count 0 with
		// limit 0 hides both.
		if( _dispNum >= _upperLimit ) {
			hidePlus = true;
		}

		if( _dispNum <= 1 ) {
			hideMinus = true;
		}
		
		_childInfo[(int)eChild.plus].gui.Hide( hidePlus );
		CbuttonCtrl btnCtrl = _childInfo[(int)eChild.plus].gui.GetButtonCtrl();
		btnCtrl.SetBtnEnable( !hidePlus );

		_childInfo[(int)eChild.minus].gui.Hide( hideMinus );
		btnCtrl = _childInfo[(int)eChild.minus].gui.GetButtonCtrl();
		btnCtrl.SetBtnEnable( !hideMinus );
	}


	public override void Open( float time=0.0f )
	{
		// The icon is set not active before base.Open. Afterwards, HidePlusMinus applies the
		// hidden flag and UpdatePluMin then applies the limits when the buttons are shown.
		CguiCoItemSet coItem = _childInfo[(int)eChild.icon].gui as CguiCoItemSet;
		coItem.SetNotActive();

		base.Open( time );

		HidePlusMinus( _pluMinHide );
		
		UpdatePluMin();
	}


	protected override void Init() {
		base.Init();

		// The buttons start hidden, so each cell needs SetHidePlusMinus(false) before they can
		// appear.
		_pluMinHide = true;
	}

	//	継承先クラスのスタート時に呼ばれるメソッド
	protected override void Begin()
	{
		base.Begin();

		// Registers the plus and minus children as buttons, with ids that match eBtnIdx.
		_menuCtrl.InitSetBtnNum( (int)eBtnIdx.num );
		
		_menuCtrl.SetBtnInfo( (int)eBtnIdx.plus, _childInfo[(int)eChild.plus].gui.GetButtonCtrl(), (int)eBtnIdx.plus );
		_menuCtrl.SetBtnInfo( (int)eBtnIdx.minus, _childInfo[(int)eChild.minus].gui.GetButtonCtrl(), (int)eBtnIdx.minus );

		CguiChangeSprite minus = _childInfo[(int)eChild.minus].gui as CguiChangeSprite;
		// Switches the minus button's change-sprite to entry 1; the plus button keeps its default.
		minus.SetSprite( 0, 1 );

		CfontObject f = _fontCtrl.GetFontObject( (int)eFont.cost );
		f.SetFontSize( 14.0f );
		f.SetAnchor( eFontAnchor.mr );
		f.SetColor( Color.white );
		f.SetOutline(true);
		f.SetOutlineColor( Color.black );
		f.SetOutlineOffset( new Vector2( 1.0f, 1.0f ) );

		_buttonCtrl.SetHoldOutSide( true );

		//UI座標調整
		RectTransform rc = _childInfo[(int)eChild.plus].gui.GetComponent<RectTransform>();
		if( rc != null ) {
			rc.sizeDelta = new Vector2(38,55);
		}
		rc = _childInfo[(int)eChild.minus].gui.GetComponent<RectTransform>();
		if( rc != null ) {
			rc.sizeDelta = new Vector2(38,55);
		}
	}
}
