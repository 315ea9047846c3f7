/*
 * Swaps the key layer's sprite for the colour index given.
 */
using UnityEngine;

public class CguiReExpKey : CguiAe
{
	public enum eColor
	{
		r = 0,
		b,
		g,

		num
	}

	private enum eLayer
	{
		key = 0,

		num,
	}

	public void SetKeyCol(int num)
	{
		// Indices of 3 or more are ignored and the current sprite is kept. 0 to 2 follow eColor.
		if (num >= 3)
			return;

		//スプライト差し替え
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.key), _changeSprite[num]);
	}
}
