/*
 * Fills the name panel: up to five star icons, the name and reading texts, and two layer sprites
 * for element and frame. SetGodInfo records the star count so Open can re-apply the same star
 * visibility after the base open. The two sprite setters can also be called alone.
 */
using UnityEngine;

public class CguiTrToPtDspName : CguiAe {
	enum eSprite{
		getu,
		hi,
		mizu,
		ki,
		kin,
		tuchi,
		num,
	};
	enum eFont{
		name,
		furigana,
		num,
	};
	enum eChild{
		beginStar,
		star01 = beginStar,
		star02,
		star03,
		star04,
		star05,
		endStar,
		starNum = endStar - beginStar,
		num = endStar,
	};
	enum eLayer{
		element,
		frame,
	};
	
	private	int		_star;

	public	void	SetGodInfo( string name, string furigana, int star, Sprite element, Sprite frame, bool red)
	{
		for( int i = 0; i < (int)eChild.starNum; i++ ){
			// Stars below the count are opened and the rest hidden, so star 3 shows star01 to
			// star03. A count of 0 or less hides all five; above 5 shows all five.
			if( i >= star ){
				_childInfo[(int)eChild.beginStar+i].gui.Hide(true);
			}else{
				_childInfo[(int)eChild.beginStar+i].gui.Open();
			}
			CguiCoIcnRare rare = _childInfo[(int)eChild.beginStar+i].gui as CguiCoIcnRare;
			// The red flag is applied to all five stars, including hidden ones.
			rare.SetStarRed( red );
		}
		_star = star;
		CfontObject	font = _fontCtrl.GetFontObject( (int)eFont.name );
		font.SetText( name );
		font = _fontCtrl.GetFontObject( (int)eFont.furigana );
		font.SetText( furigana );
		SetElementSpr( element );
		SetFrameSpr( frame );
	}

	public	void	SetElementSpr( Sprite element )
	{
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.element), element );
	}
	
	public	void	SetFrameSpr( Sprite frame )
	{
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.frame), frame );
	}
	
	public	override	void	Open(float time = 0)
	{
		base.Open( time );
		for( int i = 0; i < (int)eChild.starNum; i++ ){
			if( i >= _star ){
				_childInfo[(int)eChild.beginStar+i].gui.Hide(true);
			}else{
				_childInfo[(int)eChild.beginStar+i].gui.Open();
			}
		}
	}
	
	protected	override	void	Begin()
	{
		base.Begin();
		// Name and reading share outline colour, shadow colour and shadow offset. Only the size
		// differs: 38 for the name against 18 for the reading.
		CfontObject	font = _fontCtrl.GetFontObject( (int)eFont.name );
		font.SetFontSize( 38.0f );
		font.SetShadow( true );
		font.SetAnchor( eFontAnchor.ml );
		font.SetOutline( true );
		font.SetShadowOffset( new Vector2( 2,-3) );
		font.SetOutlineColor( new Color32( 14,37,140,255 ) );
		font.SetShadowColor( new Color32( 85,237,255,255 ) );
		
		font = _fontCtrl.GetFontObject( (int)eFont.furigana );
		font.SetFontSize( 18.0f );
		font.SetAnchor( eFontAnchor.ml );
		font.SetShadow( true );
		font.SetOutline( true );
		font.SetShadowOffset( new Vector2( 2,-3) );
		font.SetOutlineColor( new Color32( 14,37,140,255 ) );
		font.SetShadowColor( new Color32( 85,237,255,255 ) );
	}
}
