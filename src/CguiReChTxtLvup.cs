/*
 * Puts the sprite chosen by eTexture onto both text layers at once, so the two layers always show
 * the same image.
 */
using UnityEngine;

public class CguiReChTxtLvup : CguiAe
{
	private enum eLayer
	{
		tex01 = 0,
		tex02,
	}
	public enum eTexture
	{
		runk_up = 0,
		lv_up,
	}

	public void SetTexture(eTexture tex)
	{
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.tex01), _changeSprite[(int)tex]);
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.tex02), _changeSprite[(int)tex]);
	}
}
