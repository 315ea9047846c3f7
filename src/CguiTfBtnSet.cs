/*
 * Wraps one CguiTfBtn child, registers it as the only menu button under index 0, and forwards name
 * updates to it.
 */
using UnityEngine;

public class CguiTfBtnSet : CguiChangeSprite {
	enum eChild{
		btn,
	};
	public CguiTfBtnSet() {
	}
	public void SetName(string name) {
		CguiTfBtn		btn = _childInfo[(int)eChild.btn].gui as CguiTfBtn;
		btn.SetName( name );
	}
	protected override void Begin() {
		base.Begin();
		_menuCtrl.InitSetBtnNum(1);
		_menuCtrl.SetBtnInfo( 0, _childInfo[(int)eChild.btn].gui.GetButtonCtrl(), (int)eChild.btn );
	}
}
