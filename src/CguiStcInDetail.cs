/*
 * Plain animated panel that adds nothing to its base class.
 */
using UnityEngine;

public class CguiStcInDetail : CguiAe
{
	public CguiStcInDetail ()
	{
	}
}
