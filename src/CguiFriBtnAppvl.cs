/*
 * Button with one layer that shows one of three swappable sprites; SetTexture uses the eTexture
 * value as the _changeSprite index.
 */
using UnityEngine;

public class CguiFriBtnAppvl : CguiAe {
	
	private enum eLayer	{
		btnTex	,
		num		,
	}
	
	public enum eTexture{
		appvl	= 0	,
		denial		,
		removee		,
		num			,
	}
	
	public void SetTexture( eTexture tex )
	{
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.btnTex ), _changeSprite[ (int)tex ] );
	}
}
