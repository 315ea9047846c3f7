/*
 * On the first Open only, sets the scroll type, a bar size of 960 and same-position layers, then
 * runs the base Open.
 */
using UnityEngine;

public class CguiEvScrollCursor : CguiScrollBarBase
{
    public CguiEvScrollCursor()
    {
    }

    bool _setFlg;

    public override void Open(float time = 0)
    {
        if(!_setFlg)
        {
            _setFlg = true;
            SetScrollType(false);
            SetScrollBarSize(960);
            SetLayerSamePos(true);
        }
        base.Open(time);
    }
}
