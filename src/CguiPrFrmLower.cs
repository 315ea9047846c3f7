/*
 * Lower frame with a page counter, two arrow buttons and bulk, end and history buttons. SetPageIdx
 * and SetHistory store their state and apply it at once, and Open applies both again after
 * base.Open. Begin assigns each button its sprite and styles the page text.
 */
using UnityEngine;

public class CguiPrFrmLower :CguiMenuBase
{
	public enum eBtnIdx
	{
		arrow_r = 0,
	       arrow_l,
	       bulk,
	       end,
	       histroy,
		num,
	};

	enum eChild
	{
		arrow_r = 0,
	       arrow_l,
	       bulk,
	       end,
	       histroy,
	       num,
	};

	enum eFont
	{
		page = 0,
		num,
	};

	enum eEndBtnSprite
	{
		end = 0,
		bulk,
		histroy,
		num,
	};

	enum eEndBtnLayer
	{
		btn = 0,
		num,
	};

	int _now;
	int _max;

	bool _history;

	public CguiPrFrmLower()
	{
	}

	public void SetHistory( bool history )
	{
		_history = history;
		UpdateDispBtn();
	}

	public void SetPageIdx( int now , int max )
	{
		// The counter text is now, then master text 14, then max.
		string pageText = ((int)now).ToString()+Cserver.GetMasterTextText( 14 )+((int)max).ToString();
		SetFontText( 0 , pageText );

		_now = now;
		_max = max;

		UpdateArrow();
	}

	void UpdateArrow()
	{
		bool enableRight = true;
		bool enableLeft = true;
		bool hideRight = false;
		bool hideLeft = false;
		// With a single page both arrows are hidden and disabled. Otherwise page 1 turns off the
		// right-flagged arrow and page max turns off the left-flagged one, so for page 3 of 3 only
		// the arrow_r child goes. Before SetPageIdx both fields are 0, which takes the now==max
		// branch.
		if( _now==1 &&
		    _max==1 )
		{
			hideRight = true;
			hideLeft = true;
			enableRight = false;
			enableLeft = false;
		}
		else
		{
			if( _now==1 )
			{
				hideRight = true;
				enableRight = false;
			}
			if( _now==_max )
			{
				hideLeft = true;
				enableLeft = false;
			}
		}

		// The right flags drive the arrow_l child and the left flags drive the arrow_r child.
		CbuttonCtrl btnR = _childInfo[ (int)eChild.arrow_l ].gui.GetButtonCtrl();
		if( btnR != null )
		{
			btnR.SetBtnEnable( enableRight );
		}
		
		CbuttonCtrl btnL = _childInfo[ (int)eChild.arrow_r ].gui.GetButtonCtrl();
		if( btnL != null )
		{
			btnL.SetBtnEnable( enableLeft );
		}

		_childInfo[ (int)eChild.arrow_l ].gui.Hide( hideRight );
		_childInfo[ (int)eChild.arrow_r ].gui.Hide( hideLeft );
	}

	void SetFontText( int idx , string str )
	{
		CfontObject font = _fontCtrl.GetFontObject( (int)idx );
		font.SetText( str );
	}

	void UpdateDispBtn()
	{
		// Hiding is paired with disabling through _menuCtrl, so in history mode the bulk and
		// history buttons are both invisible and disabled.
		_childInfo[ (int)eChild.bulk ].gui.Hide( _history );
		_childInfo[ (int)eChild.histroy ].gui.Hide( _history );

		_menuCtrl.SetBtnEnable( (int)eChild.bulk , !_history );
		_menuCtrl.SetBtnEnable( (int)eChild.histroy , !_history );
	}

	public override void Open( float time = 0.0f )
	{
		base.Open( time );

		UpdateArrow();
		UpdateDispBtn();
	}

	protected override void Begin()
	{
		base.Begin();

		CguiChangeSprite bulk = _childInfo[ (int)eChild.bulk ].gui as CguiChangeSprite;
		bulk.SetSprite( 0 , (int)eEndBtnSprite.bulk );

		CguiChangeSprite histroy = _childInfo[ (int)eChild.histroy ].gui as CguiChangeSprite;
		histroy.SetSprite( 0 , (int)eEndBtnSprite.histroy );

		CguiChangeSprite end = _childInfo[ (int)eChild.end ].gui as CguiChangeSprite;
		end.SetSprite( 0 , (int)eEndBtnSprite.end );

		CfontObject page = _fontCtrl.GetFontObject( (int)eFont.page );
		page.SetFontSize( 16.0f );
		page.SetColor( Color.white );
		page.SetAnchor( eFontAnchor.mc );
		page.SetAlignByGeometry( false );
	}
}
