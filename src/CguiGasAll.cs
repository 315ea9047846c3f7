/*
 * Drives a gas screen panel built from child GUI objects: a name label, a face sprite with effect
 * layers, a skill text block and a scrolling list child. Most setters look up a child by its
 * eChild slot and cast it to the expected type, so the order of _childInfo must match that enum.
 * SetType switches layer visibility, frame sprites and the name label position between two looks.
 * Begin styles the name label that SetName and SetType later write to. List calls are forwarded to
 * the CguiGasDbfSet child, which needs InitSetObjectNum before SetInfo.
 */
using UnityEngine;

//===========================================
//ガス画面
//===========================================
public class CguiGasAll : CguiCoMnButton {

	private enum eSprite {
		god,
		enemy
	}

	public enum eType {
		god,
		enemy
	}

	/// <summary>
	/// Slot order of _childInfo; dbf (index 4) is the scrolling list that every list method here
	/// forwards to.
	/// </summary>
	private enum eChild {
		close,
		fish_eff,
		fish,
		god,
		dbf
	}

	private enum eLayer {
		fra1,
		fra2,
		d02,
		d03,
		d04,
		d05
	}

	//スクロールセット取得
	public CguiGasDbfSet	GetDbfSet()
	{
		return( _childInfo[ (int)eChild.dbf ].gui as CguiGasDbfSet );
	}
	
	//基底から呼ぶ
	public void SetScrollPad( CbuttonCtrl pad )
	{
		CguiGasDbfSet ggds = _childInfo[ (int)eChild.dbf ].gui as CguiGasDbfSet;
		ggds.SetScrollPad( pad );
	}
	
	//神ガス名前
	public void	SetName( string name )
	{
		CfontObject fo = _fontCtrl.GetFontObject( 0 );
		fo.SetText( name );
	}
	
	//顔演出スプライト
	public void SetFishEffective( Sprite[] god, Sprite[] chara )
	{
		// A null chara array counts as zero extra sprites, so only god sprites fill the slots.
		int charaNum = 0;
		if( chara != null ){
			charaNum = chara.Length;
		}

		CguiChangeSprite ge = _childInfo[ (int)eChild.fish_eff ].gui as CguiChangeSprite;
		// Fills at most three layers: god sprites first, then chara[0] repeated in every slot
		// after them, and unused slots are switched off. Example: god of length 1 and chara of
		// length 2 gives slot 0 = god[0] and slots 1 and 2 = chara[0]; god of length 1 with chara
		// null leaves slots 1 and 2 off. god itself must not be null.
		for( int i = 0; i < 3; i ++ ){
			if( i >= ( god.Length + charaNum ) ){
				ge.SetLayerActive( i, false );
				continue;
			}
			if( i < god.Length ){
				ge.SetLayerActive( i, true );
				ge.SetSprite( i, god[ i ] );
			}else if( chara != null ){
				ge.SetLayerActive( i, true );
				ge.SetSprite( i, chara[ 0 ] );
			}
		}
	}
	
	//顔スプライト
	public void SetFish( Sprite sp, string name )
	{
		CguiChangeSprite ge = _childInfo[ (int)eChild.fish ].gui as CguiChangeSprite;
		ge.SetSprite( 0, sp );
		
		CfontObject fo = ge.GetFontObject( 0 );
		fo.SetFontSize( 18.0f );
		fo.SetAnchor( eFontAnchor.ml );
		fo.SetOutline(true);
		fo.SetOutlineColor( new Color( 0.10980392f, 0.10980392f, 0.10980392f ) );
		
		fo.SetText( name );
	}
	
	//スキル
	public void	SetSkill( string name, string explain )
	{
		CguiChangeSprite ge = _childInfo[ (int)eChild.god ].gui as CguiChangeSprite;
		
		CfontObject fo = ge.GetFontObject( 0 );
		fo.SetFontSize( 18.0f );
		fo.SetAnchor( eFontAnchor.ml );
		fo.SetOutline(true);
		fo.SetOutlineColor( new Color( 0.0f, 0.13333334f, 0.73333335f ) );
		fo.SetShadow(true);
		fo.SetShadowColor( new Color( 0.20392157f, 0.58431375f, 1.0f ) );
		fo.SetText( name );
		
		fo = ge.GetFontObject( 1 );
		fo.SetFontSize( 16.0f );
		fo.SetAnchor( eFontAnchor.ul );
		fo.SetText( explain );
		fo.SetLineSpacing( 0.584f );
	}
	
	//スキルの種類
	public void	SetType( eType type )
	{
		CfontObject fo = _fontCtrl.GetFontObject( 0 );
		
		// Only y is replaced below, so the label keeps its x and z; god puts it at 0, enemy at
		// -50.
		Vector3 fontPos = fo.transform.localPosition;
		
		switch( type ){
		case eType.god:
			_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.d02 ), true );
			_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.d03 ), true );
			_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.d05 ), false );
			_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.fra1 ), _changeSprite[ (int)eSprite.god] );
			_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.fra2 ), _changeSprite[ (int)eSprite.god] );
			_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.d04 ), Vector3.zero );
			fo.SetOutlineColor( new Color( 0.05490196f, 0.14509805f, 0.54901963f ) );
			fontPos.y = 0.0f;
			break;
		case eType.enemy:
			_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.d02 ), false );
			_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.d03 ), false );
			_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.d05 ), true );
			_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.fra1 ), _changeSprite[ (int)eSprite.enemy] );
			_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.fra2 ), _changeSprite[ (int)eSprite.enemy] );
			_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.d04 ), new Vector3( 0.0f, 45.0f, 0.0f ) );
			fo.SetOutlineColor( new Color( 0.41568628f, 0.0f, 0.6784314f ) );
			fontPos.y = -50.0f;
			break;
		}
		
		fo.transform.localPosition = fontPos;
	}
	
	public void	InitSetObjectNum( int num )
	{
		CguiGasDbfSet ggds = _childInfo[ (int)eChild.dbf ].gui as CguiGasDbfSet;
		ggds.InitSetObjectNum( num );	
	}

	//スクロール内情報
	public void	SetInfo( int idx, string name, string explain, int turn = 0 )
	{
		CguiGasDbfSet ggds = _childInfo[ (int)eChild.dbf ].gui as CguiGasDbfSet;
		ggds.SetInfo( idx, name, explain, turn );
	}

	public void	SetSprite( int idx, Sprite sp )
	{
		CguiGasDbfSet ggds = _childInfo[ (int)eChild.dbf ].gui as CguiGasDbfSet;
		ggds.SetSprite( idx, sp );
	}



	//---------------------------------------

	protected override void Begin()
	{
		base.Begin();
		
		CfontObject fo = _fontCtrl.GetFontObject( 0 );
		fo.SetFontSize( 28.0f );
		fo.SetOutline(true);
		fo.SetShadow(true);
		fo.SetShadowColor( new Color( 0.33333334f, 0.92941177f, 1.0f ) );;
	}
}
