/*
 * Puts one sprite on both copy layers of its animation; opening it leaves it hidden until
 * something unhides it.
 */
using UnityEngine;

public class CguiGacCopy : CguiAe
{
	public enum elayer
	{
		copy1 = 0,
		copy2,
		num,
	}

	public void SetTextuer( Sprite spr )
	{
		_ae.SetLayerSprite(ConvLayerIdx((int)elayer.copy1), spr);
		_ae.SetLayerSprite(ConvLayerIdx((int)elayer.copy2), spr);
	}

	public override void Open(float time = 0f)
	{
		base.Open(time);
        Hide(true);
	}

}
