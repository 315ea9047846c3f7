/*
 * Groups four CguiStgGauge children, a shot-icon child and a set of text labels into one panel.
 * Callers pick a gauge with eGauge, which SetGauge maps onto a child slot, and pick a label with
 * eFont, whose value is used directly as the font index. Begin registers the shot child as the
 * only menu button, sets the first four children to width 400 and applies the base text style.
 * SetUpColor later switches a single label between two colour schemes.
 */
using UnityEngine;
using Galvitia;

public class CguiStgGaugeSet : CguiAe
{
	//-------------------------------------------------------------
	//	Child
	//-------------------------------------------------------------
	private enum eChild{
		hp,
		def,
		speed,
		atc,
		shot,
	}

	// ゲージ
	public enum eGauge{
		hp,
		def,
		speed,
		str,

		num,
	}

	// フォント
	public enum eFont{
		hp,
		def,
		speed,
		strName,
		str,

		num,
	}

	//-------------------------------------------------------------
	//
	//-------------------------------------------------------------
	public	CguiStgGaugeSet()
	{
	}

	/// <summary>
	/// Any eGauge without a case, such as num, leaves matchCh at -1, and the call does nothing. str
	/// is routed to the atc child. The ints widen to float when passed to SetVal, so 50 of 200
	/// gives a rate of 0.25.
	/// </summary>
	public void SetGauge( eGauge gauge, int now, int max )
	{
		int matchCh = -1;

		switch( gauge )
		{
			case eGauge.hp:		matchCh = (int)eChild.hp;		break;
			case eGauge.def:	matchCh = (int)eChild.def;		break;
			case eGauge.speed:	matchCh = (int)eChild.speed;	break;
			case eGauge.str:	matchCh = (int)eChild.atc;		break;
		}

		if( matchCh != -1 )
		{
			// The child at this slot must be a CguiStgGauge, because the result of the as-cast is
			// used without a null check.
			CguiStgGauge stgGauge = _childInfo[ matchCh ].gui as CguiStgGauge;
			stgGauge.SetVal( now, max );
		}
	}

	/// <summary>
	/// Uses the same eGauge-to-child mapping as the int overload, but passes fractional values
	/// through unchanged.
	/// </summary>
	public void SetGauge( eGauge gauge, float now, float max )
	{
		int matchCh = -1;

		switch( gauge )
		{
			case eGauge.hp:		matchCh = (int)eChild.hp;		break;
			case eGauge.def:	matchCh = (int)eChild.def;		break;
			case eGauge.speed:	matchCh = (int)eChild.speed;	break;
			case eGauge.str:	matchCh = (int)eChild.atc;		break;
		}

		if( matchCh != -1 )
		{
			CguiStgGauge stgGauge = _childInfo[ matchCh ].gui as CguiStgGauge;
			stgGauge.SetVal( now, max );
		}
	}

	public void	SetShotIcon( Sprite icon )
	{
		CguiChangeSprite gui = _childInfo[ (int)eChild.shot ].gui as CguiChangeSprite;
		gui.SetSprite( 0, icon );
	}

	public void	SetText( eFont font, string text )
	{
		CfontObject fObj = _fontCtrl.GetFontObject( (int)font );
		fObj.SetText( text );
	}

	/// <summary>
	/// When up is true, the text is 255,255,255 with outline 0,34,187. Otherwise the text is
	/// 0,255,255 with outline 0,0,255. The shadow colour is the same in both cases, and only
	/// colours change here, not sizes or on/off flags.
	/// </summary>
	public void SetUpColor( eFont font, bool up)
	{
		CfontObject fObj = _fontCtrl.GetFontObject( (int)font );

		Color32 color, outColor;
		Color32 shadowColor = new Color32( 52, 149, 255, 255);
		if( up)
		{
			color = new Color32( 255, 255, 255, 255);
			outColor = new Color32( 0, 34, 187, 255);
		}
		else
		{
			color = new Color32( 0, 255, 255, 255);
			outColor = new Color32( 0, 0, 255, 255);
		}

		fObj.SetColor( color);
		fObj.SetOutlineColor( outColor);
		fObj.SetShadowColor( shadowColor);
	}

	public override void Open( float time=0.0f)	
	{
		base.Open( time);
	}

	protected override void Init()
	{
		base.Init();
	}

	protected override void Begin()
	{
		base.Begin();

		{
			// Exactly one button is registered, at index 0, and it is bound to the shot child's
			// button control.
			_menuCtrl.InitSetBtnNum( 1);
			_menuCtrl.SetBtnInfo (0, _childInfo[ (int)eChild.shot ].gui.GetButtonCtrl (), 0);
		}

		// 横幅設定
		{
			// Indices 0 to 3 are the hp, def, speed and atc gauge children in eChild order. The
			// shot child at index 4 is not a gauge and is skipped.
			for( int idx=0; idx<4; ++idx)
			{
				CguiStgGauge gauge = _childInfo[ idx ].gui as CguiStgGauge;
				gauge.SetSize( 400f );
			}
		}

		// フォント設定

		// 文字サイズ
		float nameSize = 20f;
		float normSize = 18f;

		// 色
		Color32 basicColor = new Color32( 255, 255, 255, 255);
		Color32 outColor = new Color32( 28, 28, 28, 255);

		Color32 upColor = new Color32( 255, 255, 255, 255);
		Color32 upOutColor = new Color32( 0, 34, 187, 255);
		Color32 upShadow = new Color32( 52, 149, 255, 255);

		// offset
		Vector2 outOffset = new Vector2( 2, 2);
		Vector2 shadowOffset = new Vector2( 2, -3);

		for( int idx=0; idx<_fontCtrl.GetFontCount(); ++idx)
		{
			CfontObject fObj = _fontCtrl.GetFontObject( idx );

			fObj.SetAnchor( eFontAnchor.ml);

			fObj.SetOutline( true);

			// strName gets size 20, the same colours as SetUpColor's up scheme, and a shadow.
			// Every other label gets size 18 and white text with outline 28,28,28, and no shadow
			// is set for them here.
			if( idx != (int)eFont.strName)
			{
				fObj.SetFontSize( normSize );
				fObj.SetColor( basicColor);
				fObj.SetOutlineColor( outColor);
				fObj.SetOutlineOffset( outOffset);
			}
			else
			{
				fObj.SetFontSize( nameSize );
				fObj.SetColor( upColor);
				fObj.SetOutlineColor( upOutColor);
				fObj.SetOutlineOffset( outOffset);

				fObj.SetShadow( true);
				fObj.SetShadowColor( upShadow);
				fObj.SetShadowOffset( shadowOffset);
			}
		}
	}
}
