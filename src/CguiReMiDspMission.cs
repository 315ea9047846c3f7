/*
 * Forwards mission text, reward item data and the clear effect to its one inner
 * CguiReMiPtDspMission panel. AnimSkip unhides every child at its final open frame, then lets the
 * inner panel skip its own children.
 */
using UnityEngine;

public class CguiReMiDspMission : CguiAe
{
	private enum eChild
	{
		mission = 0,
		num,
	}

	public CguiReMiDspMission()
		: base()
	{
	}

	/// <summary>
	/// Unlike the inner panel, this shows all its own children whatever the clear state; the inner
	/// AnimSkip decides whether the success mark appears.
	/// </summary>
	public void AnimSkip()
	{
		for(int a=0;a<_childInfo.Length;a++)
		{
			CguiAe dsp = _childInfo[a].gui as CguiAe;

			dsp.Hide(false);
			dsp.Play(dsp.GetOpenIndex(), false, dsp.GetAe().GetAnimFrame(dsp.GetOpenIndex()) - 1);
		}

		CguiReMiPtDspMission msn = _childInfo[(int)eChild.mission].gui as CguiReMiPtDspMission;
		msn.AnimSkip();
	}
	
	public void SetMissionInfo(int index, string missionStr, bool clear, bool already)
	{
		CguiReMiPtDspMission dsp = _childInfo[(int)eChild.mission].gui as CguiReMiPtDspMission;
		dsp.SetMissionInfo(index, missionStr, clear, already);
	}
	
	public void SetItemInfo(long masterId, Sprite itemTex, Sprite subTex, CguiCoIcnAll.eIconType itemType, int value, CguiReRewIcnFirst.eType getType, bool clear, bool already, bool openGetEff, Sprite elementTex, int lv, int starNum, Sprite[] ruiIcon)
	{
		CguiReMiPtDspMission dsp = _childInfo[(int)eChild.mission].gui as CguiReMiPtDspMission;
		dsp.SetItemInfo(masterId, itemTex, subTex, itemType, value, getType, clear, already, openGetEff, elementTex, lv, starNum, ruiIcon);
	}

	public void PlayClearEffect()
	{
		CguiReMiPtDspMission dsp = _childInfo[(int)eChild.mission].gui as CguiReMiPtDspMission;
		dsp.PlayClearEffect();
	}
}
