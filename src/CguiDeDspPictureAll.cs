/*
 * Places a sprite into one of three picture children, chosen by slot index.
 */
using _TIT02;
using UnityEngine;

public class CguiDeDspPictureAll : CguiAe
{
	private enum eChild
	{
		pic01,
		pic02,
		pic03,
		num
	}

	public void SetGodPicture(int index, Sprite tex)
	{
		// Indexes outside 0 to 2 are ignored rather than thrown.
		if (index >= 0 && index < 3)
		{
			CguiCoGodPic cguiCoGodPic = _childInfo[index].gui as CguiCoGodPic;
			cguiCoGodPic.SetSprite(tex);
		}
	}
}
