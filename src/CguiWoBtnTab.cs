/*
 * Drives one tab of a tab bar. Child 0 is an update icon. Child 1 is a layered sprite whose layer
 * 0 shows the tab's label and whose layers 1 and 2 show its button face. The icon's visibility is
 * kept in _enable so that Open can restore it.
 */
using UnityEngine;

public class CguiWoBtnTab : CguiAe
{
	private enum eChild
	{
		icn,
		tab,
	}

	private enum eTabSprite
	{
		txt_begin = 0,
		txt_end = 4,

		btn_enable = 4,
		btn_disable,

		txt_num = 4,
	}

	private enum eTabLayer
	{
		txt = 0,
		btn1,
		btn2,
	}

	private bool _enable;
	
	public void SetTab( int idx )
	{
		CguiChangeSprite a = (CguiChangeSprite)( _childInfo[(int)eChild.tab].gui );
		// The index goes straight to layer 0 as a sprite index; CguiWoOver.Begin passes each tab's
		// position in its child list.
		a.SetSprite( 0, idx );
	}

	public void SetTabUpdateIcn( bool enable )
	{
		_childInfo[(int)eChild.icn].gui.Hide( !enable );
		if( enable )
		{
			// Animation 0 restarts from time 0 every time the icon is shown.
			_childInfo[(int)eChild.icn].gui.Play(0, 0f);
		}
		_enable = enable;
	}
	
	public void SetTabEnable( bool enable )
	{
		CguiChangeSprite a = (CguiChangeSprite)( _childInfo[(int)eChild.tab].gui );
		
		if( enable ) 
		{
			a.SetSprite( (int)eTabLayer.btn1, (int)eTabSprite.btn_enable );
			a.SetSprite( (int)eTabLayer.btn2, (int)eTabSprite.btn_enable );
		}
		else
		{
			a.SetSprite( (int)eTabLayer.btn1, (int)eTabSprite.btn_disable );
			a.SetSprite( (int)eTabLayer.btn2, (int)eTabSprite.btn_disable );
		}

		// Layer 2 is drawn only while the tab is enabled, so a disabled tab shows the label and
		// layer 1 in sprite 5.
		a.SetLayerActive((int)eTabLayer.btn2, enable);
	}
	
	public override void Open( float time = 0f )
	{
		base.Open( time );
		
		SetTabUpdateIcn( _enable );
	}
	
	public override void Play(int playNo, bool loop, float startTime = 0f, bool reverse = false)
	{
		base.Play(playNo, loop, startTime, reverse);
		
		Debug.Log("play");
	}
}
