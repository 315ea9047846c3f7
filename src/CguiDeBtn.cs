/*
 * A button whose base-layer sprite can be swapped between two textures and whose label is created
 * lazily, with at most one font object.
 */
using _TIT02;
using UnityEngine;

public class CguiDeBtn : CguiAe
{
	public enum eTexture
	{
		debug,
		back
	}

	/// <summary>
	/// The enum value is used directly as the index into _changeSprite, so entry 0 must be the
	/// debug sprite and entry 1 the back sprite.
	/// </summary>
	public void SetTexture(eTexture tex)
	{
		_ae.SetLayerSprite(ConvLayerIdx(0), _changeSprite[(int)tex]);
	}

	public void CreateFontObj(GameObject fontObj)
	{
		// Creates a font only when none exists yet, so repeated calls never add a second label.
		if (_fontCtrl != null && _fontCtrl.GetFontCount() == 0)
		{
			_fontCtrl.CreateFont(fontObj);
		}
	}

	public void SetText(string str)
	{
		// Does nothing until CreateFontObj has produced a font.
		if (_fontCtrl.GetFontCount() != 0)
		{
			CfontObject fontObject = _fontCtrl.GetFontObject(0);
			fontObject.SetText(str);
		}
	}
}
