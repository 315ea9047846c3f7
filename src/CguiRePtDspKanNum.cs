/*
 * Shows one number through its canNumber child, set with no counting time. AnimSkip jumps each
 * child to its final open frame.
 */
using UnityEngine;

public class CguiRePtDspKanNum : CguiAe
{
	private enum eChild
	{
		canNumber = 0,
		num,
	}

	public CguiRePtDspKanNum()
		: base()
	{
	}

	public void AnimSkip()
	{
		for(int a=0;a<_childInfo.Length;a++)
		{
			CguiAe dsp = _childInfo[a].gui as CguiAe;

			dsp.Hide(false);
			dsp.Play(dsp.GetOpenIndex(), false, dsp.GetAe().GetAnimFrame(dsp.GetOpenIndex()) - 1);
		}
	}

	public void SetGetCanNum(int value)
	{
		CguiNumberBase num = _childInfo[(int)eChild.canNumber].gui as CguiNumberBase;
		num.SetValue(value, 0.0f);
	}

	protected override void Init()
	{
		base.Init();
		// After base.Init, the number child is set up with InitSetNumberOfs(23) and
		// InitSetDecimal(0, 0), while SetGetCanNum later passes 0 seconds so the value appears at
		// once.
		CguiNumberBase num = _childInfo[(int)eChild.canNumber].gui as CguiNumberBase;
		num.InitSetNumberOfs(23.0f);
		num.InitSetDecimal(0, 0.0f);
	}
}
