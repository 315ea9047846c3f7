/*
 * Key icon with wait and go animations. SetKeyTex places the sprite on its icon_key layer.
 */
using UnityEngine;

public class CguiReChPtIcnKey : CguiAe
{
	public enum eAe
	{
		wait = 0,
		go ,
		num,
	}
	
	private enum eLayer
	{
		icon_key = 0,
		num
	}

	public CguiReChPtIcnKey()
	{
		
	}

	public void SetKeyTex( Sprite tex)
	{
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.icon_key),tex);
	}
}
