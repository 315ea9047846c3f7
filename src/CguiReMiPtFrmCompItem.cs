/*
 * Inner frame of the all-clear reward. SetItemInfo fills its single item icon and keeps openGetEff
 * in _get, and Open then plays the icon's achievement animation only when _get is true. AnimSkip
 * shows each child at its final open frame and lets the icon skip its own animation.
 */
using UnityEngine;

public class CguiReMiPtFrmCompItem : CguiAe
{
	private enum eChild
	{
		itemIcn = 0,
		num,
	}
	bool	_get;

	public CguiReMiPtFrmCompItem()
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

		CguiReRecDspItem icn = _childInfo[(int)eChild.itemIcn].gui as CguiReRecDspItem;
		icn.AnimSkip();
	}

	public void SetItemInfo(long masterId, Sprite itemTex, Sprite subTex, CguiCoIcnAll.eIconType itemType, int value, CguiReRewIcnFirst.eType getType, bool getItem, bool already, bool openGetEff, Sprite elementTex, int lv, int starNum, Sprite[] ruiIcon)
	{
		CguiReRecDspItem icn = _childInfo[(int)eChild.itemIcn].gui as CguiReRecDspItem;
		icn.SetItemInfo(masterId, itemTex, subTex, itemType, value, getType, getItem, already, false, openGetEff, null, elementTex, lv, starNum, ruiIcon );
		// _get stays false until SetItemInfo sets it, so SetItemInfo has to run before Open for
		// the achievement animation to play.
		_get = openGetEff;
	}

	public override void Open(float time = 0.0f)
	{
		base.Open(time);
		if(_get){
			CguiReRecDspItem icn = _childInfo[(int)eChild.itemIcn].gui as CguiReRecDspItem;
			icn.PlayTassei();
		}
	}
}
