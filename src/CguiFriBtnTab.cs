/*
 * Exposes child 0 as a CguiFriTab, or null when that child is of another type.
 */
using UnityEngine;

public class CguiFriBtnTab : CguiAe {
	
	private enum eChiled	{
		tab	= 0,
		num
	}
	
	public CguiFriTab GetTabClass()
	{
		return _childInfo[(int)eChiled.tab].gui as CguiFriTab;
	}
}
