/*
 * Wraps one ikari icon and keeps its mission result, which SetMissionResult also passes to the
 * inner CguiReMiIcnIkari. Open hides the inner icon unless the result is already. For first,
 * PlayInAnim opens it once and IsEndInAnim reports when it is finished. AnimSkip shows children at
 * their final frame but leaves the inner icon out when the result is notYet.
 */
using UnityEngine;

public class CguiReMiDspIkari : CguiAe
{
	private enum eChild
	{
		ikariIcn = 0,
		num,
	}

	public enum eMissionResult
	{
		notYet = 0,	// まだ
		first,		// 初めて達成
		already,	// 既に達成
	}

	private int	_wait;
	private eMissionResult	_missionType;

	public CguiReMiDspIkari()
		: base()
	{
	}

	public void AnimSkip()
	{
		for(int a=0;a<_childInfo.Length;a++)
		{
			CguiAe dsp = _childInfo[a].gui as CguiAe;

			// 初回達成していない場合は、フェードイン中の演出となる
			if( (a == 0) && (_missionType == eMissionResult.notYet) )
			{
				continue;
			}

			dsp.Hide(false);
			dsp.Play(dsp.GetOpenIndex(), false, dsp.GetAe().GetAnimFrame(dsp.GetOpenIndex()) - 1);
		}

		CguiReMiIcnIkari ikariIcn = _childInfo[(int)eChild.ikariIcn].gui as CguiReMiIcnIkari;
		ikariIcn.AnimSkip();
	}
	public void SetMissionResult(eMissionResult type)
	{
		CguiReMiIcnIkari ikari = _childInfo[(int)eChild.ikariIcn].gui as CguiReMiIcnIkari;
		_missionType = type;
		ikari.SetMissionResult(type);
	}

	public bool PlayInAnim()
	{
		bool isPlay = false;
		if(_missionType != eMissionResult.first)
		{
			return false;
		}
		// _wait goes from 0 to 1 on the first call and is reset only by Init, so the inner icon
		// opens once per instance.
		if(_wait == 0)
		{
			CguiReMiIcnIkari ikari = _childInfo[(int)eChild.ikariIcn].gui as CguiReMiIcnIkari;
			ikari.Open();
			_wait++;
			isPlay = true;
		}
		return isPlay;
	}

	public bool IsEndInAnim()
	{
		bool ret = true;
		// Results other than first have no in animation and count as finished at once.
		if(_missionType == eMissionResult.first)
		{
			ret = (
				(_childInfo[(int)eChild.ikariIcn].gui.GetState() == eGuiState.idle) &&
				(_childInfo[(int)eChild.ikariIcn].gui.IsPlaying(-1) == false)
			);
		}
		return ret;
	}

	public override void Open(float time = 0.0f)
	{
		base.Open(time);
		if(_missionType != eMissionResult.already)
		{
			_childInfo[(int)eChild.ikariIcn].gui.Hide(true);
		}
	}

	protected override void Init()
	{
		base.Init();
		_wait = 0;
		_missionType = eMissionResult.notYet;
	}
}
