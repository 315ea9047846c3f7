/*
 * Sets the frame sprite and the icon image of a single icon.
 */
using UnityEngine;

public class CguiReExpIcon : CguiAe
{
	private enum eLayer
	{
		waku = 0,
		icon,

		num,
	}

	private enum eTexture
	{
		waku = 0,
		wakuGin,

		num,
	}

	public void SetWaku(bool gold)
	{
		// true selects sprite 0 and false selects sprite 1 for the frame layer.
		if (gold) 
		{
			_ae.SetLayerSprite (ConvLayerIdx ((int)eLayer.waku), _changeSprite [(int)eTexture.waku]);
		}
		else 
		{
			_ae.SetLayerSprite (ConvLayerIdx ((int)eLayer.waku), _changeSprite [(int)eTexture.wakuGin]);
        }
	}

	public void SetIcon(Sprite spr)
	{
		_ae.SetLayerSprite (ConvLayerIdx ((int)eLayer.icon), spr);
	}

}
