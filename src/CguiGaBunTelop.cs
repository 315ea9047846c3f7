/*
 * On Begin, calls SetSE with 68 and 0 on the telop child, which must be a CguiInOutSe.
 */
using UnityEngine;

public class CguiGaBunTelop : CguiAe
{

	private enum eChild
	{
		telop = 0,
	}

	protected override void Begin()
	{
		base.Begin();

		CguiInOutSe telop = _childInfo[(int)eChild.telop].gui as CguiInOutSe;
		telop.SetSE( 68, 0 );
	}
}
