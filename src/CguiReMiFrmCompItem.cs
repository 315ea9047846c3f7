/*
 * Outer frame for the all-clear reward. SetItemInfo forwards the item data to the inner
 * CguiReMiPtFrmCompItem, and AnimSkip shows every child at its final open frame before the inner
 * frame skips its item icon.
 */
using UnityEngine;

public class CguiReMiFrmCompItem : CguiAe
{
	private enum eChild
	{
		compItem = 0,
		num,
	}

	public CguiReMiFrmCompItem()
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
		CguiReMiPtFrmCompItem msn = _childInfo[(int)eChild.compItem].gui as CguiReMiPtFrmCompItem;
		msn.AnimSkip();
	}

	/// <summary>
	/// getItem carries the caller's clear flag, and openGetEff decides whether the inner frame
	/// plays its achievement animation on Open.
	/// </summary>
	public void SetItemInfo(long masterId, Sprite itemTex, Sprite subTex, CguiCoIcnAll.eIconType itemType, int value, CguiReRewIcnFirst.eType getType, bool getItem, bool already, bool openGetEff, Sprite elementTex, int lv, int starNum, Sprite[] ruiIcon)
	{
		CguiReMiPtFrmCompItem dsp = _childInfo[(int)eChild.compItem].gui as CguiReMiPtFrmCompItem;
		dsp.SetItemInfo(masterId, itemTex, subTex, itemType, value, getType, getItem, already, openGetEff, elementTex, lv, starNum, ruiIcon);
	}
}
