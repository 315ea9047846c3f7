/*
 * Sets up a two-button choice menu. Begin registers the first two child buttons as menu buttons 0
 * and 1, then tells each child, which must be a CguiIkBtnSolo, whether it shows the solo or the
 * multi variant.
 */
using UnityEngine;

public class CguiIkMnSolo : CguiAe {
	//------------------------------------
	public enum eBtnIdx {
		solo = 0,
		multi,
		num
	}

	private enum eChild {
		solo = 0,
		multi,

		num
	}

	
	//------------------------------------
	protected override void Begin() {
		base.Begin();
		// The menu is sized from eBtnIdx.num, so adding a value to eBtnIdx also needs a matching
		// child and SetBtnInfo call.
		_menuCtrl.InitSetBtnNum( (int) eBtnIdx.num );
		_menuCtrl.SetBtnInfo( (int) eBtnIdx.solo , _childInfo[(int) eBtnIdx.solo].gui.GetButtonCtrl() , 0 ); 
		_menuCtrl.SetBtnInfo( (int) eBtnIdx.multi , _childInfo[(int) eBtnIdx.multi].gui.GetButtonCtrl() , 1 ); 
		//ボタン指定
		CguiIkBtnSolo cgui;
		cgui = _childInfo[(int) eBtnIdx.solo].gui as CguiIkBtnSolo;
		cgui.SetBtnType( CguiIkBtnSolo.eBtnType.solo );
		cgui = _childInfo[(int) eBtnIdx.multi].gui as CguiIkBtnSolo;
		cgui.SetBtnType( CguiIkBtnSolo.eBtnType.multi );
	}	
}
