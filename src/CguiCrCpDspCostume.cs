/*
 * Shows one costume entry. SetCostumeIcon places the sprite on the icon child's icon layer and
 * keeps the scale that CmenuUtility.SettingTexOffsetCostume returns, and GetCostumeScale hands
 * that scale back. SetInfo switches the new, back and coin layers and fills the name and cost
 * texts. Begin sets the font styling once, so SetInfo only changes the text and, for the name, the
 * size.
 */
using UnityEngine;

public class CguiCrCpDspCostume : CguiAe {
	//------------------------------enum----------------------------
	public enum eCosIconLayer {
		icon	= 0,	//	コスチュームアイコン
		num,
	}


	//--------------------------private-----------------------------
	private enum eLayer {
		coin	= 0,	//	コイン
		back,			//	背景
		newIcon,
		num,
	}

	private enum eChild {
		icon	= 0,	//	アイコン
		num,			//	ナンバー
	}

	private enum eFont {
		cost	= 0,
		name,
		num
	}



	//------------------------本体--------------------------
	private Vector3 _costumeScale;

	public CguiCrCpDspCostume()
	: base() {
	}

	//---------------------------publicメソッド-----------------------------
	public GameObject GetIconObj() {
		return( _childInfo[(int)eChild.icon].gui.gameObject );
	}

	public Vector3 GetCostumeScale() {
		return( _costumeScale );
	}

	public void SetBtnEnable( bool enable )
	{
		_buttonCtrl.SetBtnEnable( enable );
	}

	public void SetCostumeIcon( Sprite icon, long costumeId )
	{
		CguiChangeSprite costumeIcon = _childInfo[(int)eChild.icon].gui as CguiChangeSprite;

		//コスチュームアイコンセットすると、そのマスタから取得したScaleを返す
		_costumeScale = CmenuUtility.SettingTexOffsetCostume( costumeIcon.GetLayer( (int)eCosIconLayer.icon ),
																icon,(int)costumeId, 1, 1);
	}

	public void SetInfo( string name, int cost, bool newIcon, Sprite buyType )
	{
		// The back and coin layers show only when cost is positive, so a free entry (cost 0 or
		// below) shows neither layer and gets an empty cost text.
		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.newIcon), newIcon );
		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.back), (cost>0) );
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.coin), buyType );
		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.coin), (cost>0) );

		// Names longer than 8 characters drop from size 14 to 10; for example, a 9-character name
		// gets 10. A null name keeps 14.
		float fontSize = 14.0f;
		if( name != null && name.Length > 8 ) {
			fontSize = 10.0f;
		}

		CfontObject f = _fontCtrl.GetFontObject( (int)eFont.name );
		f.SetFontSize( fontSize );
		f.SetText( name );

		// A cost of 0 or below leaves the text empty, so no "0" appears.
		string costStr = string.Empty;
		if( cost > 0 ) {
			costStr = cost.ToString();
		}

		f = _fontCtrl.GetFontObject( (int)eFont.cost );
		f.SetText( costStr );
	}

	//-----------------------------protectedメソッド(オーバーライド用)-------------------------
	//	継承先クラスのスタート時に呼ばれるメソッド

	protected override void Begin()
	{
		base.Begin();

		CfontObject f = _fontCtrl.GetFontObject( (int)eFont.cost );
		f.SetFontSize( 14.0f );
		f.SetAnchor( eFontAnchor.mr );
		f.SetColor( Color.white );
		f.SetOutline(true);
		f.SetOutlineColor( Color.black );
		f.SetOutlineOffset( new Vector2( 1.0f, 1.0f ) );

		f = _fontCtrl.GetFontObject( (int)eFont.name );
		f.SetAnchor( eFontAnchor.mc );
		f.SetColor( Color.white );
		f.SetOutline(true);
		f.SetOutlineColor( Color.black );
		f.SetOutlineOffset( new Vector2( 1.0f, 1.0f ) );

		_buttonCtrl.SetHoldOutSide( true );
	}
}
