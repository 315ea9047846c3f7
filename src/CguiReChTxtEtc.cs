/*
 * Exposes the child at index 0 as the rank/exp display panel so callers can drive it.
 */
using UnityEngine;

public class CguiReChTxtEtc : CguiAe
{
	private enum eChild
	{
		txt_exp		= 0,
		num			= 1,
	}

	public CguiReChPtTxtEtc GetClassPtTxtEtc()
	{
		return _childInfo [(int)eChild.txt_exp].gui as CguiReChPtTxtEtc;
	}
}
