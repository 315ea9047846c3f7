/*
 * Clear text element that adds nothing to its CguiAe base.
 */
using UnityEngine;

public class CguiReMiTxtClear : CguiAe
{
	public CguiReMiTxtClear()
		: base()
	{
	}
}
