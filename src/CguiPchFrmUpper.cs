/*
 * Upper list frame that adds nothing to CguiMenuBase but an empty constructor.
 */
using UnityEngine;

public class CguiPchFrmUpper : CguiMenuBase
{

	public CguiPchFrmUpper()
	{
		
	}
}
