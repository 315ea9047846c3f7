/*
 * Lower frame of a paged list. SetPageIdx writes a page label with master text 14 between the
 * current and maximum numbers, stores both, and lets UpdateArrow enable and show the arrow buttons
 * from them. Open hides and disables both arrows and the bulk button, and in this class only
 * UpdateArrow shows the arrows again. Begin gives the bulk and end children their sprites.
 */
using UnityEngine;

public class CguiPchFrmLower : CguiMenuBase
{
	public enum eBtnIdx
	{
		arrow_r = 0,
		arrow_l ,
		bulk,
		end,
		num
	}

	//	Child
	private enum eChild
	{
		arrow_r , 	 	//	→
		arrow_l , 	 	//	←
		bulk,
		end,
		num,			//	Child数
	}

	private enum eFont
	{
		page = 0,
		num,
	}
	
	private enum eEndBtnLayer
	{
		btn,
		num
	}

	private enum eEndBtnSprite
	{
		end = 0,
		bulk,
		num,
	}

	int _now;
	int _max;

	public CguiPchFrmLower()
	{

	}

	public void SetPageIdx( int now, int max)
	{
		string str = now.ToString() + Cserver.GetMasterTextText( 14 ) + max.ToString();

		SetFontText((int)eFont.page, str );

		_now = now;
		_max = max;

		UpdateArrow();
	}

	private void UpdateArrow()
	{
		bool backArow = true;
		bool nextArow = true;
		bool arowHide = false;

		// Example: now=1, max=1 hides both arrows; now=1, max=3 shows them but disables back;
		// now=3, max=3 disables next.
		if( _now == 1 && _max == 1)
		{
			arowHide = true;	//	ページなし
			backArow = false;
			nextArow = false;
		}

		if( _now == 1)
		{
			backArow = false;	//	最初なら、前は押せないようにする
		}

		if( _now == _max)
		{
			nextArow = false;	// 最後なら、後はおせないようにする
		}

		// The back state goes to arrow_l and the next state to arrow_r. A child without a button
		// control is skipped.
		CbuttonCtrl ctrl =  _childInfo[ (int)eChild.arrow_l].gui.GetButtonCtrl();

		if( ctrl != null)
		{
			ctrl.SetBtnEnable( backArow );
		}

		ctrl =  _childInfo[ (int)eChild.arrow_r].gui.GetButtonCtrl();

		if( ctrl != null)
		{
			ctrl.SetBtnEnable( nextArow );
		}

		_childInfo[ (int)eChild.arrow_l].gui.Hide( arowHide);
		_childInfo[ (int)eChild.arrow_r].gui.Hide( arowHide);
	}

	private void SetFontText( int idx, string str)
	{
		CfontObject fontObj = _fontCtrl.GetFontObject( idx);
		fontObj.SetText( str);
	}

	public override void Open( float time = 0)
	{
		base.Open( time);

		_childInfo[ (int)eChild.arrow_l].gui.Hide( true);
		_childInfo[ (int)eChild.arrow_l].gui.GetButtonCtrl().SetBtnEnable( false);

		_childInfo[ (int)eChild.arrow_r].gui.Hide( true);
		_childInfo[ (int)eChild.arrow_r].gui.GetButtonCtrl().SetBtnEnable( false);

		_childInfo[ (int)eChild.bulk].gui.Hide( true);
		_childInfo[ (int)eChild.bulk].gui.GetButtonCtrl().SetBtnEnable( false);
	}

	protected override void Begin()
	{
		base.Begin();

		// Both children use the same single-layer layout and differ only in the sprite index.
		CguiChangeSprite endSprite = _childInfo[ (int)eChild.bulk].gui as CguiChangeSprite;
		endSprite.SetSprite( (int)eEndBtnLayer.btn , (int)eEndBtnSprite.bulk);

		endSprite = _childInfo[ (int)eChild.end].gui as CguiChangeSprite;
		endSprite.SetSprite( (int)eEndBtnLayer.btn , (int)eEndBtnSprite.end);
	}
}
