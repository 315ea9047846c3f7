/*
 * A button whose look is chosen by passing the button type on to its icon child.
 */
using _TIT02;
using UnityEngine;

public class CguiDsBtnFishery : CguiAe
{
	public enum eBtnType
	{
		start,
		teamFix,
		num
	}

	private enum eChild
	{
		icon,
		num
	}

	public void SetBtnType(eBtnType type)
	{
		// Child 0 is assumed to be a CguiDsIcnFishery; the cast is not checked.
		CguiDsIcnFishery cguiDsIcnFishery = _childInfo[0].gui as CguiDsIcnFishery;
		cguiDsIcnFishery.SetBtnType(type);
	}
}
