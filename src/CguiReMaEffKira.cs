/*
 * Once its open animation finishes, it switches to and stays on the loop animation.
 */
using UnityEngine;

public class CguiReMaEffKira : CguiAe
{
	private enum eAnimIdx
	{
		open	= 0,
		loop,
	}
		
	#region Protected

	protected override void Run()
	{
		base.Run ();
		// Checking the current play number stops the loop from restarting every frame.
		if (IsOpenEnd () && GetPlayNo () != ((int)eAnimIdx.loop)) 
		{
			Play ((int)eAnimIdx.loop, 0f);
		}
	}
	#endregion
}
