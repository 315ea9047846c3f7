/*
 * Windowed variant of the progress display that only forwards calls: gauge and explanation text go
 * to the CguiDlWindow child, and state and type go to the CguiDlCat child.
 */
using UnityEngine;
using prironor.ui;


public class CguiDlDispWindow : CguiAe
{	
	private enum eChild{
		cat,
		window,
	};
	
	public void SetGauge( float rate ){
		CguiDlWindow gui = _childInfo[(int)eChild.window].gui as CguiDlWindow; 
		gui.SetGauge(rate);
	}
	
	public void SetExplain( string str )
	{		
		CguiDlWindow gui = _childInfo[(int)eChild.window].gui as CguiDlWindow; 
		gui.SetExplain(str);
	}

	public void	SetState( CguiDlCat.eState state ){
		CguiDlCat gui = _childInfo[(int)eChild.cat].gui as CguiDlCat;		
		gui.SetState(state);
	}

	public void SetType( CguiDlCat.eType type ){
		CguiDlCat gui = _childInfo[(int)eChild.cat].gui as CguiDlCat;	
		gui.SetType(type);
	}

}
