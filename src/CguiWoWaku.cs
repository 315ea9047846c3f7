/*
 * Fills one entry panel of a scrolling list: a name line, two explanation lines, a progress
 * percentage, an icon, a receive stamp and an action button. The icon shows either child 0 or
 * child 1 of a parent object. SetStamp, SetBtnType and SetType store state that Open reads to
 * decide which children to hide. Begin styles the text objects once, and CguiWoWorkSet calls the
 * setters whenever a row of its data is drawn into this panel.
 */
using UnityEngine;

public class CguiWoWaku : CguiCoMnButton
{
	public enum eType
	{
		category,
		chara,
	}
	
	private enum eChild
	{
		updateicn,
		receive,
		icon,
		btn,
	}
	
	private enum eLayer
	{
		board,
	}
	
	private enum eSprite
	{
		receive,
		good,
	}

	private enum eFont
	{
		name = 0,
		explain1,
		explain2,
		progress,
		per,
	}
	
	/// <summary>
	/// Outline and shadow colours for the progress number and the percent sign, written as 0-255
	/// channel values divided by 255.
	/// </summary>
	readonly Color cOutLineColor = new Color(0f, 112f / 255f, 190f / 255f, 1f);
	readonly Color cShadowColor = new Color(0f, 77f / 255f, 114f / 255f, 1f);
	
	private int _type;
	private int _btnType;
	private bool _hideStamp;
	
	public void SetType(int type)
	{
		_type = type;
	}
	
	/// <summary>
	/// Only changes the tint, white when active and gray otherwise; enabling the menu entry itself
	/// is done separately by SetBtnEnabled.
	/// </summary>
	public void SetBtnActive( bool active )
	{
		if( active )
		{
			_childInfo[(int)eChild.btn].gui.SetMasterColor(Color.white);
		}
		else
		{
			_childInfo[(int)eChild.btn].gui.SetMasterColor(Color.gray);
		}
	}
	
	public void SetBtnEnabled( bool enabled )
	{
		_menuCtrl.SetBtnEnable( 0, enabled );
	}

	public void SetIconTr( Sprite sp )
	{
		CguiParent a = (CguiParent)( _childInfo[(int)eChild.icon].gui );
		
		CguiChangeSprite tr = (CguiChangeSprite)( a.GetChild(1) );
		tr.SetSprite( 0, sp );
	}

	public void SetIconTr( Sprite sp, long id)
	{
		CguiParent a = (CguiParent)( _childInfo[(int)eChild.icon].gui );

		CguiChangeSprite tr = (CguiChangeSprite)( a.GetChild(1) );
		// Places the sprite on layer 0 of icon child 1 through CmenuUtility.SettingTexOffsetChara,
		// passing the id narrowed to int and scale factors of 1.
		CmenuUtility.SettingTexOffsetChara(tr.GetLayer(0), sp, (int)id, 1f, 1f);
	}
	
	public void SetIconWo( Sprite sp )
	{
		CguiParent a = (CguiParent)( _childInfo[(int)eChild.icon].gui );

		CguiChangeSprite wo = (CguiChangeSprite)( a.GetChild(0) );
		wo.SetSprite( 0, sp );
	}

	public void SetIcon( int type )
	{
		CguiParent a = (CguiParent)( _childInfo[(int)eChild.icon].gui );

		CguiChangeSprite wo = (CguiChangeSprite)( a.GetChild(0) );
		wo.SetSprite( 0, type );
	}
	
	public void SetStamp( int stamp )
	{
		// A stamp of -1 hides the stamp and records that, so Open keeps it hidden; any other value
		// becomes the sprite index.
		if( stamp == -1 )
		{
			_childInfo[(int)eChild.receive].gui.Hide( true );
			_hideStamp = true;
		}
		else
		{
			_childInfo[(int)eChild.receive].gui.Hide( false );
			// Open is skipped while animation 1, which PlayStamp starts, is still running.
			if( _childInfo[(int)eChild.receive].gui.IsPlaying(1) == false )
			{
				_childInfo[(int)eChild.receive].gui.Open( 0f );
			}
			( (CguiChangeSprite)( _childInfo[(int)eChild.receive].gui ) ).SetSprite( (int)eSprite.receive, stamp );
			_hideStamp = false;
		}
	}

	public void PlayStamp()
	{
		_childInfo[(int)eChild.receive].gui.Play( 1, 0f );
	}
	
	public void SetExplain( string text )
	{
		if( text != null )
		{
			string[] a = text.Split('\n');
			// The loop runs progress - explain1 = 2 times and fills explain1 and explain2. For
			// "A\nB\nC" the lines show A and B and C is dropped; for "A" the second line is
			// cleared.
			for( int i = 0; i < (int)eFont.progress - (int)eFont.explain1; ++i )
			{
				CfontObject font =  _fontCtrl.GetFontObject( (int)eFont.explain1 + i );
				if( font != null )
				{
					font.SetFontSize(14f);
					font.SetAnchor(eFontAnchor.ml);
					if( a.Length > i )
					{
						font.SetText( a[i]  );
					}
					else
					{
						font.SetText( string.Empty );
					}
				}
			}
		}
		else
		{
			CfontObject font =  _fontCtrl.GetFontObject( (int)eFont.explain1 );
			font.SetText( string.Empty  );
			font =  _fontCtrl.GetFontObject( (int)eFont.explain2 );
			font.SetText( string.Empty  );
		}
	}
	
	public void SetProgress( int progress )
	{
		CfontObject i = _fontCtrl.GetFontObject( (int)eFont.progress );
		CfontObject j = _fontCtrl.GetFontObject( (int)eFont.per );
		// Zero and above show the number with a separate percent sign, so 75 gives "75" and "%"; a
		// negative value blanks both.
		if( progress >= 0 )
		{
			i.SetText( progress.ToString()  );
			j.SetText( "%" );
		}
		else
		{
			i.SetText( string.Empty );
			j.SetText( string.Empty );
		}
	}
	
	public void SetBtnType( int btnType )
	{
		CguiChangeSprite a = (CguiChangeSprite)( _childInfo[(int)eChild.btn].gui );
		
		// A value of -1 hides the button and is remembered so that Open hides it again; other
		// values restart animation 0 and pick the sprite.
		if( btnType == -1 )
		{
			a.Hide( true );
		}
		else
		{
			a.Hide( false );
			a.Play( 0, 0f );
			a.SetSprite( 0, btnType );
		}
		
		_btnType = btnType;
	}
	
	public void SetName( string text )
	{
		CfontObject a = _fontCtrl.GetFontObject( (int)eFont.name );
		
		a.SetFontSize(18f);
		a.SetAnchor(eFontAnchor.ml);
		a.SetText( text );
	}

	public void SetBoard( int type )
	{
		// Both known types set the board layer to the good sprite; any other value leaves the
		// layer as it was.
		switch( type )
		{
		case (int)eType.category:
		case (int)eType.chara:
			_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.board), _changeSprite[(int)eSprite.good] );
			break;
		}
	}
	
	public override void Open( float time = 0f )
	{
		base.Open( time );
		
		CguiParent a = (CguiParent)( _childInfo[(int)eChild.icon].gui );
			
		switch( _type )
		{
		case (int)eType.category:
			a.GetChild(1).Hide(true);
			break;
		case (int)eType.chara:
			a.GetChild(0).Hide(true);
			break;
		}
		
		if( _btnType == -1 )
		{
			CguiChangeSprite btn = (CguiChangeSprite)( _childInfo[(int)eChild.btn].gui );
			btn.Hide( true );
		}
		
		// The update icon is always hidden on open, and the stamp follows the last SetStamp call.
		_childInfo[(int)eChild.updateicn].gui.Hide( true );
		_childInfo[(int)eChild.receive].gui.Hide( _hideStamp );
	}
	
	protected override void Begin()
	{
		base.Begin();
		
		CfontObject progressText = _fontCtrl.GetFontObject((int)eFont.progress);
		progressText.SetOutline( true );
		progressText.SetOutlineColor( cOutLineColor );
		progressText.SetShadow(true);
		progressText.SetShadowColor(cShadowColor);
		progressText.SetAnchor(eFontAnchor.mr);
		progressText.SetFontSize(18f);

		progressText = _fontCtrl.GetFontObject((int)eFont.per);
		progressText.SetOutline( true );
		progressText.SetOutlineColor( cOutLineColor );
		progressText.SetShadow(true);
		progressText.SetShadowColor(cShadowColor);
		progressText.SetFontSize(18f);
		
		CfontObject nameText = _fontCtrl.GetFontObject((int)eFont.name);
		nameText.SetOutline( true );
		nameText.SetOutlineOffset( new Vector2(1f, 1f) );
		nameText.SetOutlineColor( new Color(0, 10 / 255f, 63 / 255f, 1f) );

		nameText = _fontCtrl.GetFontObject((int)eFont.explain1);
		nameText.SetOutline( true );
		nameText.SetOutlineOffset( new Vector2(1f, 1f) );
		nameText.SetOutlineColor( new Color(0, 10 / 255f, 63 / 255f, 1f) );

		nameText = _fontCtrl.GetFontObject((int)eFont.explain2);
		nameText.SetOutline( true );
		nameText.SetOutlineOffset( new Vector2(1f, 1f) );
		nameText.SetOutlineColor( new Color(0, 10 / 255f, 63 / 255f, 1f) );

		CguiParent a = (CguiParent)_childInfo[(int)eChild.icon].gui;
		CguiChangeSprite tr = (CguiChangeSprite)a.GetChild(1);
		// Scales icon child 1 by 1/0.7, about 1.43, in x and y.
		tr.SetScaleXY( Vector3.one / 0.7f );
	}
}
