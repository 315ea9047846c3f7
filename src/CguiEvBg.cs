/*
 * Replaces the background layer's sprite with a given one.
 */
using UnityEngine;

public class CguiEvBg : CguiAe
{
	private enum eSprite
	{
		bg
	}

	public void SetSprite(Sprite sp)
	{
		_ae.SetLayerSprite(ConvLayerIdx(0), sp);
	}
}
