/*
 * Builds a single debug button screen: Begin registers the button as menu entry 0 with event id 0
 * and gives it the debug texture.
 */
using UnityEngine;
using elrinex.gui;
using prironor.ui;

public class CguiHoDebugMenu : CguiObject
{
    private enum eChild
    {
        debugBtn,

        num
    };

    public CguiHoDebugMenu()
    {

    }

    protected override void Begin()
    {
        base.Begin();

        _menuCtrl.InitSetBtnNum(1);
        _menuCtrl.SetBtnInfo(0, _childInfo[(int)eChild.debugBtn].gui.GetButtonCtrl(), 0);

        CguiDeBtn btn = _childInfo[(int)eChild.debugBtn].gui as CguiDeBtn;
        btn.SetTexture(CguiDeBtn.eTexture.debug);
    }
}
