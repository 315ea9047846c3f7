/*
 * Forwards gauge and explanation updates unchanged to its single CguiDlWindowPt child, which draws
 * them.
 */
using UnityEngine;
using prironor.ui;


public class CguiDlWindow : CguiAe
{	
	private enum eChild{
		window,
	};
	
	public void SetGauge( float rate ){
		CguiDlWindowPt gui = _childInfo[(int)eChild.window].gui as CguiDlWindowPt; 
		gui.SetGauge(rate);
	}
	
	public void SetExplain( string str )
	{		
		CguiDlWindowPt gui = _childInfo[(int)eChild.window].gui as CguiDlWindowPt; 
		gui.SetExplain(str);
	}

}
