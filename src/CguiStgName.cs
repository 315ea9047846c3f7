/*
 * Shows a name board, two text labels and five star children. SetRare stores the rarity and shows
 * that many stars, and Open runs SetRare again with the stored value, so the stars are reapplied
 * each time the panel opens. Begin gives both labels outline and shadow, with name at size 38 and
 * kana at 18.
 */
using UnityEngine;
using Galvitia;

public class CguiStgName : CguiAe
{
	//-------------------------------------------------------------
	//	Layer
	//-------------------------------------------------------------
	private enum eLayer{
		// Main
		board,

		num,
	}
	
	//-------------------------------------------------------------
	//	Child
	//-------------------------------------------------------------
	private enum eChild{
		star1,
		star2,
		star3,
		star4,
		star5,

		num,
	}
	
	//-------------------------------------------------------------
	//	Font
	//-------------------------------------------------------------
	public enum eFont{
		name,
		kana,

		num,
	}

	private int	_rare = 0;

	public	CguiStgName()
	{
	}

	public void	SetBoard( Sprite board )
	{
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.board ), board );
	}

	public void	SetRare( int rare)
	{
		_rare = rare;

		// Stars fill from the last child backwards. With rare 3, idx 0 to 2 show children 4, 3 and
		// 2, and children 1 and 0 are hidden. A rare of 0 or below hides all five, and any value
		// above 5 shows all five.
		for( int idx=0; idx<5; ++idx)
		{
			int chIdx = 4 - idx;
			if( idx < rare)
				_childInfo[ chIdx ].gui.Hide( false );
			else
				_childInfo[ chIdx ].gui.Hide( true );
		}
	}

	public void	SetRareRed( bool red )
	{
		for( int idx=0; idx<5; ++idx)
		{
			int chIdx = 4 - idx;
			// All five star children must be CguiCoIcnRare for this cast, because the result is
			// used without a null check.
			CguiCoIcnRare star = _childInfo[ chIdx ].gui as CguiCoIcnRare;
			star.SetStarRed( red );
		}
	}

	public void	SetText( eFont font, string text)
	{
		CfontObject fObj = _fontCtrl.GetFontObject( (int)font );
		fObj.SetText( text );

		// Writing the name label also resets its size to 38, the same value Begin uses.
		if( font == eFont.name )
		{
			fObj.SetFontSize( 38f );
		}
	}
	
	public override void Open( float time=0.0f)	
	{
		base.Open( time);

		SetRare( _rare );
	}	
	
	protected override void Init()
	{
		base.Init();
	}
	
	protected override void Begin()
	{
		base.Begin();
		
		float normSize = 38f;
		float kanaSize = 18f;

		// 色
		Color32 basicColor = new Color32( 255, 255, 255, 255);
		Color32 outColor = new Color32( 14, 37, 140, 255);
		Color32 shadowColor = new Color32( 85, 237, 255, 255);

		// offset
		Vector2 outOffset = new Vector2( 2, 2);
		Vector2 shadowOffset = new Vector2( 2, -3);

		for( int idx=0; idx<_fontCtrl.GetFontCount(); ++idx)
		{
			CfontObject fObj = _fontCtrl.GetFontObject( idx );

			fObj.SetAnchor( eFontAnchor.ml);
			fObj.SetOutline( true);
			fObj.SetShadow( true);
			fObj.SetColor( basicColor );
			fObj.SetOutlineColor( outColor );
			fObj.SetOutlineOffset( outOffset );
			fObj.SetShadowColor( shadowColor );
			fObj.SetShadowOffset( shadowOffset );

			if( idx != (int)eFont.kana )
				fObj.SetFontSize( normSize );
			else
				fObj.SetFontSize( kanaSize );
		}
	}
}
