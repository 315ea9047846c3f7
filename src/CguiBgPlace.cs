/*
 * Keeps one background panel at a time under layer 0: assigning a new one closes the previous,
 * reparents the new one and opens it.
 */
using System;

public class CguiBgPlace : CguiAe
{
	[Serializable]
	private enum eLayer
	{
		place = 0
	}

	private CguiAe _bg;

	public void SetParentBg(CguiAe bg)
	{
		if (_bg != null)
		{
			_bg.Close();
		}
		_bg = bg;
		if (bg != null)
		{
			bg.transform.SetParent(_ae.GetLayer(ConvLayerIdx(0)).GetObject().transform, false);
			bg.Open();
		}
	}

	public CguiAe GetDispBg()
	{
		return _bg;
	}
}
