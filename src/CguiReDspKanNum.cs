/*
 * Wraps a counter display, and can jump every child straight to its finished open animation.
 */
using UnityEngine;

public class CguiReDspKanNum : CguiAe
{
	private enum eChild
	{
        canNumber = 0,
        num = 1,
	}

    //----------------------------------
    /// <summary>
    /// アニメスキップ
    /// </summary>
   public void AnimSkip()
    {
        // Each child is unhidden and played at the last frame of its open animation, so it appears
        // already finished.
        for (int i = 0; i < _childInfo.Length; ++i)
        {
			CguiAe e = _childInfo [i].gui as CguiAe;
			e.Hide (false);
			e.Play (e.GetOpenIndex (), false, e.GetAe ().GetAnimFrame (e.GetOpenIndex ()) - 1, false);
        }

		// The counter child is then told to skip its own animation as well.
		CguiRePtDspKanNum num = _childInfo [(int)eChild.canNumber].gui as CguiRePtDspKanNum;
		num.AnimSkip ();
    }
	//-----------------------------------
	/// <summary>
	/// 現在所持缶バッチ数NUMセット
	/// </summary>
	public void SetGetCanNum(int value)
	{
		// The value is handed to the counter child, which does the display.
		CguiRePtDspKanNum num = _childInfo [(int)eChild.canNumber].gui as CguiRePtDspKanNum;
		num.SetGetCanNum (value);
	}
}
