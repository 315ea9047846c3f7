/*
 * Arrow part for the web ranking board; on Begin it sets its tab layer to the btn_on sprite, and
 * Open and Init only call the base.
 */
using UnityEngine;

//----=================----
//
//	Web用ランキングボード　上下の矢印
//
//----=================----
public class CguiIEWrankArrow : CguiAe
{
    enum eLayer
    {
        tab
    }
    enum eTexture
    {
        btn_on,
        btn_off
    }

    public override void Open(float time = 0.0f)
    {
        base.Open(time);
    }

    protected override void Init()
    {
        base.Init();
    }

    protected override void Begin()
    {
        base.Begin();

        _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.tab),_changeSprite[(int)eTexture.btn_on]);
    }
}
