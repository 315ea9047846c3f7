/*
 * Displays the payDia and freeDia counts from CuserStatus user data as two labelled numbers, and
 * swaps a title sprite on request. Begin styles the four text objects, caches both counts and
 * draws them once. Run then reads the counts again and redraws only when either one differs from
 * the cached pair, so SetValue is the single place where numbers reach the screen.
 */
using UnityEngine;

public class CguiPcGemInfo :CguiAe
{
	enum eFont
	{
		pay = 0,
		val_pay,
		free,
		val_free,
	};

	enum eLayer
	{
		title = 0,
	};

	/// <summary>
	/// Last counts read from user data; Run compares new readings against these to skip redrawing
	/// when nothing changed.
	/// </summary>
	int _pay;
	int _free;

	public CguiPcGemInfo()
	{
	}

	public void SetValue( int pay , int free )
	{
		CfontObject fontPay = _fontCtrl.GetFontObject( (int)eFont.val_pay );
		// Values above 999999 are clamped so the text never exceeds six digits, e.g. 1234567 shows
		// as 999999; negative values pass through unchanged.
		if( pay>999999 )
		{
			pay = 999999;
		}
		fontPay.SetText( pay.ToString() );
		
		CfontObject fontFree = _fontCtrl.GetFontObject( (int)eFont.val_free );
		if( free>999999 )
		{
			free = 999999;
		}
		fontFree.SetText( free.ToString() );
	}

	public void SetTitle( CpurchaseView.eType type )
	{
		// Type values from 4 up are ignored and leave the current title sprite in place; lower
		// values index _changeSprite directly.
		if( (int)type >= 4 )
		{
			return;
		}
		
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.title ) , _changeSprite[ (int)type ] );
	}

	protected override void Begin()
	{
		base.Begin();

		CfontObject fontPay = _fontCtrl.GetFontObject( (int)eFont.pay );
		fontPay.SetFontSize( 20.0f );
		fontPay.SetAnchor( eFontAnchor.ml );
		fontPay.SetText( Cserver.GetMasterTextText( 110 ) + Cserver.GetMasterTextText( 13 ) );
		fontPay.SetOutline( true );
		fontPay.SetOutlineOffset( new Vector2( 1.0f , 1.0f ) );
		fontPay.SetOutlineColor( new Color( 0.0f/255.0f , 10.0f/255.0f , 63.0f/255.0f ) );

		CfontObject fontValPay = _fontCtrl.GetFontObject( (int)eFont.val_pay );
		fontValPay.SetFontSize( 21.0f );
		fontValPay.SetAnchor( eFontAnchor.mr );
		fontValPay.SetOutline( true );
		fontValPay.SetOutlineOffset( new Vector2( 1.0f , 1.0f ) );
		fontValPay.SetOutlineColor( new Color( 0.0f/255.0f , 10.0f/255.0f , 63.0f/255.0f ) );

		CfontObject fontFree = _fontCtrl.GetFontObject( (int)eFont.free );
		fontFree.SetFontSize( 20.0f );
		fontFree.SetAnchor( eFontAnchor.ml );
		fontFree.SetText( Cserver.GetMasterTextText( 111 ) + Cserver.GetMasterTextText( 13 ) );
		fontFree.SetOutline( true );
		fontFree.SetOutlineOffset( new Vector2( 1.0f , 1.0f ) );
		fontFree.SetOutlineColor( new Color( 0.0f/255.0f , 10.0f/255.0f , 63.0f/255.0f ) );

		CfontObject fontValFree = _fontCtrl.GetFontObject( (int)eFont.val_free );
		fontValFree.SetFontSize( 21.0f );
		fontValFree.SetAnchor( eFontAnchor.mr );
		fontValFree.SetOutline( true );
		fontValFree.SetOutlineOffset( new Vector2( 1.0f , 1.0f ) );
		fontValFree.SetOutlineColor( new Color( 0.0f/255.0f , 10.0f/255.0f , 63.0f/255.0f ) );

		_pay = CuserStatus.GetUserData().payDia;
		_free = CuserStatus.GetUserData().freeDia;
		SetValue( _pay , _free );
	}

	protected override void Run()
	{
		base.Run();

		int pay = CuserStatus.GetUserData().payDia;
		int free = CuserStatus.GetUserData().freeDia;
		if( pay != _pay ||
		    free != _free )
		{
			SetValue( pay , free );
		}

		// The cache is refreshed even when nothing changed, so the next comparison always uses the
		// latest reading.
		_pay = pay;
		_free = free;
	}
}
