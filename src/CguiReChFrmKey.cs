/*
 * Key frame adding no behaviour to CguiAe beyond naming its child slots.
 */
using UnityEngine;

public class CguiReChFrmKey : CguiAe
{
	//	Child
	private enum eChaild
	{
		icon = 0,
		rate,
	}

	public CguiReChFrmKey()
	{
		
	}
}
