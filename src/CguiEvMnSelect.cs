/*
 * Fills choice buttons with text. Begin registers every child as a menu button whose id is its
 * child index, so a press yields the chosen index.
 */
using UnityEngine;

public class CguiEvMnSelect : CguiAe
{
    public CguiEvMnSelect()
    {
    }

    public void SetText(int index, string str)
    {
        // Indices at or past the child count are ignored.
        if (_childInfo.Length > index)
        {
            var btn = _childInfo[index].gui as CguiEvBtnSelect;
            btn.SetText(str);
        }
    }

    protected override void Begin()
    {
        base.Begin();

        _menuCtrl.InitSetBtnNum(_childInfo.Length);
        for (int i = 0; i < _childInfo.Length; i++)
        {
            var btn = _childInfo[i].gui as CguiEvBtnSelect;
            _menuCtrl.SetBtnInfo(i, btn.GetButtonCtrl(), i);
        }
    }
}
