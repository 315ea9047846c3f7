/*
 * Switches the button layer's sprite to the _changeSprite entry indexed by the eTexture value, so
 * the enum order must match the order of that sprite list.
 */
using UnityEngine;

//----=================----
//
//	イベント報酬U_前後ボタン
//
//----=================----
public class CguiIEWarrow : CguiAe
{
	public enum eTexture
	{
		mae_on,
		mae_off,
		tugi_on,
		tugi_off
	}

    enum eLayer
    {
        btn,
    }

    /*---------------------------------------
	テクスチャのセット
　　-----------------------------------------*/
	public void SetTexture(eTexture tex)
	{
        _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.btn), _changeSprite[(int)tex]);
	}

}
