/*
 * Drives a status panel with a voice child, ten gem children, move and shot children, several
 * sprite layers and nine text labels. The gem count and the voice flag are kept in fields so that
 * Open can reapply them. Open also turns off the toku layer and hides the virtue label every time
 * it runs. Begin registers one button per child by index, so eBtn and eChild must keep the same
 * order, and it styles each label according to its eFont index.
 */
using UnityEngine;
using Galvitia;

public class CguiStgStatusPanel : CguiAe
{
	//-------------------------------------------------------------
	//	Child
	//-------------------------------------------------------------
	private enum eChild{
		voice,
		gem1,
		gem2,
		gem3,
		gem4,
		gem5,
		gem6,
		gem7,
		gem8,
		gem9,
		gem10,
		move,
		shot,
		
		num,

		/// <summary>
		/// gem_num is set to 10 explicitly, so it is a count of gem slots and not a child index.
		/// Its value also matches gem9, which makes it unusable as a slot.
		/// </summary>
		gem_num = 10,
	}
	//-------------------------------------------------------------
	//	Layer
	//-------------------------------------------------------------
	private enum eLayer{
		icon_valid1,
		icon_valid2,
		icon_valid3,
		icon_mingod,

		toku,
		orb,
	}

	//-------------------------------------------------------------
	//	Font
	//-------------------------------------------------------------
	public enum eFont{
		// 説明文
		No,
		type,
		virtue,

		coopStrName,
		coopStr,

		skillName,
		skillSumarry1,

		skillSumarry2,

		skillTurn,

		num,
	}

	//-------------------------------------------------------------
	//	Texture
	//-------------------------------------------------------------
	public enum eTexture{
		reflect,
		through,
	}

	public enum eBtn{
		voice,
		gem1,
		gem2,
		gem3,
		gem4,
		gem5,
		gem6,
		gem7,
		gem8,
		gem9,
		gem10,
		move,
		shot,

		num,
	}

	private int			_gemNum = 0;
	private bool		_voice = false;
	
	//-------------------------------------------------------------
	//
	//-------------------------------------------------------------
	public	CguiStgStatusPanel()
	{
	}	
	
	/// <summary>
	/// Type 0 picks the through sprite and type 1 picks the reflect sprite. Any other value leaves
	/// the current sprite unchanged.
	/// </summary>
	public void	SetMoveType( int type )
	{
		CguiChangeSprite move = _childInfo[ (int)eChild.move ].gui as CguiChangeSprite;
		switch( type )
		{
			case 0:
				move.SetSprite( 0, _changeSprite[ (int)eTexture.through ]);
				break;
			case 1:
				move.SetSprite( 0, _changeSprite[ (int)eTexture.reflect ]);
				break;
		}
	}

	public void	SetShotIcon( Sprite icon )
	{
		CguiChangeSprite shot = _childInfo[ (int)eChild.shot ].gui as CguiChangeSprite;
		shot.SetSprite( 0, icon );
	}
	
	public void	SetValidIcon( int idx, Sprite icon)
	{
		// Only indices 0 to 2 are accepted. They are passed straight to ConvLayerIdx, where they
		// line up with icon_valid1 to icon_valid3. Other values are ignored.
		if( idx > -1 && idx < 3)
		{
			_ae.SetLayerSprite( ConvLayerIdx( idx ), icon );
		}
	}

	public void	SetGodIcon( Sprite icon)
	{
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.icon_mingod ), icon );
	}
	
	public void	SetText( eFont font, string text )
	{
		CfontObject fObj = _fontCtrl.GetFontObject( (int)font );
		fObj.SetText( text );
	}

	/// <summary>
	/// Uses the same two colour schemes as the gauge set. When up is true, the text is white with
	/// outline 0,34,187. Otherwise the text is 0,255,255 with outline 0,0,255. The shadow colour is
	/// the same in both cases.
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
		base.Open( time );

		// 宝玉関連
		SetGemNum( _gemNum );

		// マイク
		SetVoiceUse( _voice );

		// スライダーはひとまずオフ
		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.toku), false );

		CfontObject fObj;
		fObj = _fontCtrl.GetFontObject((int)eFont.virtue);
		fObj.Hide( true );
	}

	protected override void Init()
	{
		base.Init();
	}

	protected override void Begin()
	{
		base.Begin();

		// ボタン設定
		{
			_menuCtrl.InitSetBtnNum( (int)eBtn.num );

			// The button index, the child index and the third argument are the same number, so
			// reordering eChild or eBtn would bind buttons to different children.
			for( int btnIdx=0; btnIdx<(int)eBtn.num; ++btnIdx)
			{
				_menuCtrl.SetBtnInfo (btnIdx, _childInfo[ btnIdx ].gui.GetButtonCtrl (), btnIdx);
			}
		}

		// フォント設定

		// 文字サイズ
		float skillMiddleSize = 18f;
		float nameSize = 18f;
		float skillSize = 16f;

		// 色
		Color32 basicColor = new Color32( 255, 255, 255, 255);
		Color32 outColor = new Color32( 28, 28, 28, 255);
		Color32 outColor2 = new Color32( 0, 34, 187, 255);
		Color32 shadowColor = new Color32( 52, 149, 255, 255);

		// 位置
		Vector2 offset = new Vector2( 2, 2 );
		Vector2 shadowOffset = new Vector2( 2, -3);

		for( int idx=0; idx<_fontCtrl.GetFontCount(); ++idx)
		{
			CfontObject fObj = _fontCtrl.GetFontObject( idx );

			// type and virtue get only size, anchor and a dark colour, with no outline. virtue is
			// centred (mc), while every other label is anchored middle-left. coopStr and skillTurn
			// use a fixed size of 21.
			switch( idx )
			{
				case (int)eFont.No:
					fObj.SetFontSize( skillMiddleSize);
					fObj.SetAnchor( eFontAnchor.ml );
					fObj.SetColor( basicColor );
					fObj.SetOutline( true );
					fObj.SetOutlineOffset( offset );
					fObj.SetOutlineColor( outColor2 );
					break;

				case (int)eFont.type:
					fObj.SetFontSize( skillMiddleSize);
					fObj.SetAnchor( eFontAnchor.ml );
					fObj.SetColor( outColor );
					break;

				case (int)eFont.virtue:
					fObj.SetFontSize( skillMiddleSize);
					fObj.SetAnchor( eFontAnchor.mc );
					fObj.SetColor( outColor );
					break;

				case (int)eFont.coopStr:
				case (int) eFont.skillTurn:
					fObj.SetFontSize(21f);
					fObj.SetAnchor(eFontAnchor.ml);
					fObj.SetColor(basicColor);
					fObj.SetOutline(true);
					fObj.SetOutlineOffset(offset);
					fObj.SetOutlineColor(outColor);
					break;

				case (int)eFont.coopStrName:
				case (int)eFont.skillName:
					fObj.SetFontSize( nameSize);
					fObj.SetAnchor( eFontAnchor.ml );
					fObj.SetColor( basicColor );
					fObj.SetOutline( true );
					fObj.SetOutlineOffset( offset );
					fObj.SetOutlineColor( outColor2 );
					fObj.SetShadow( true );
					fObj.SetShadowColor( shadowColor );
					fObj.SetShadowOffset( shadowOffset );
					break;
				
				case (int)eFont.skillSumarry1:
				case (int)eFont.skillSumarry2:
					fObj.SetFontSize( skillSize);
					fObj.SetAnchor( eFontAnchor.ml );
					fObj.SetColor( basicColor );
					fObj.SetOutline( true );
					fObj.SetOutlineOffset( offset );
					fObj.SetOutlineColor( outColor );
					break;
			}
		}
	}

	/// <summary>
	/// Gem children start at gem1 (child 1). With num 3, gem1 to gem3 are shown and their buttons
	/// enabled, while gem4 to gem10 are hidden and disabled. A num of 0 or below hides all ten, and
	/// anything above 10 shows all ten.
	/// </summary>
	public void	SetGemNum( int num )
	{
		_gemNum = num;

		for( int idx=0; idx<(int)eChild.gem_num; ++idx)
		{
			int ganary = ( int )eChild.gem1 + idx;

			if( idx < _gemNum )
			{
				_childInfo[ ganary ].gui.Hide( false );
				_childInfo[ ganary ].gui.GetButtonCtrl().SetBtnEnable( true );
			}
			else
			{
				_childInfo[ ganary ].gui.Hide( true );
				_childInfo[ ganary ].gui.GetButtonCtrl().SetBtnEnable( false );
			}
		}
	}

	/// <summary>
	/// idx counts from gem1, so idx 0 addresses gem1. That child must be a CguiStgGem.
	/// </summary>
	public void SetGemIcon( int idx, Sprite icon, long gemId )
	{
		CguiStgGem gem = _childInfo[ (int)eChild.gem1 + idx ].gui as CguiStgGem;
		gem.SetIcon( icon, gemId );
	}

	/// <summary>
	/// The flag is stored so that Open can reapply it. true shows the voice child and enables its
	/// button, and false hides it and disables the button.
	/// </summary>
	public void SetVoiceUse( bool flg )
	{
		_voice = flg;
		_childInfo[ (int)eChild.voice ].gui.Hide( !flg );
		_childInfo[ (int)eChild.voice ].gui.GetButtonCtrl().SetBtnEnable( flg);
	}
}
