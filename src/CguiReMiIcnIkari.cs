/*
 * Inner ikari icon that stores the mission result. Only the first result plays the big animation
 * and opens its children on Open, and AnimSkip jumps big to its last frame for that result.
 */
using UnityEngine;

public class CguiReMiIcnIkari : CguiAe
{
	private enum eAnimIdx
	{
		wait = 0,
		big,
	}

	private enum eChild
	{
		ikariIcn = 0,
	}

	CguiReMiDspIkari.eMissionResult	_resultType;

	public CguiReMiIcnIkari()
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
		if(_resultType == CguiReMiDspIkari.eMissionResult.first)
		{
			// This matches Open, which plays big only for first, so other results are left as the
			// child loop put them.
			Play((int)eAnimIdx.big, false, _ae.GetAnimFrame((int)eAnimIdx.big) - 1);
		}
	}

	public void SetMissionResult(CguiReMiDspIkari.eMissionResult type)
	{
		_resultType = type;
	}

	public override void Open(float time = 0.0f)
	{
		base.Open(time);
		if(_resultType == CguiReMiDspIkari.eMissionResult.first)
		{
			Play((int)eAnimIdx.big);
			for(int a=0;a<_childInfo.Length;++a)
			{
				_childInfo[a].gui.Open();
			}
		}
	}
}
