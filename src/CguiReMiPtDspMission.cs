/*
 * Shows one mission line. SetMissionInfo stores the text and flags, writes the text into the font
 * object and swaps the number layer to the sprite for the mission index, and SetItemInfo fills the
 * reward icon. Open shows the success mark at its final frame only for a mission achieved earlier;
 * a new clear gets it later through PlayClearEffect, which also plays the icon's get effect. Begin
 * styles the font and reapplies the stored text.
 */
using UnityEngine;

public class CguiReMiPtDspMission : CguiAe
{
	private enum eAnimIdx
	{
		getItem = 0,
		noItem,
		num,
	}

	private enum eChild
	{
		success = 0,
		itemIcn,
		num,
	}

	private enum eFontIdx
	{
		missionStr = 0,
		num,
	}

	private enum eLayerIdx
	{
		number = 0,
		num,
	}

	/// <summary>
	/// numberNum works out to 3, and SetMissionInfo uses any index below it directly as a
	/// _changeSprite index.
	/// </summary>
	private enum eTexture
	{
		beginNumber = 0,
		number01 = 0,
		number02,
		number03,
		endNumber,
		numberNum = (endNumber - beginNumber),
		num = endNumber,
	}

	string _missionStr;
	bool _clear;
	bool _already;

	public CguiReMiPtDspMission()
		: base()
	{
	}

	public void AnimSkip()
	{
		for(int a=0;a<_childInfo.Length;a++)
		{
			if((a == (int)eChild.success) && (_clear == false))
			{
				// ミッション未達成 → 成功演出は出さない
				continue;
			}
			CguiAe dsp = _childInfo[a].gui as CguiAe;
			dsp.Hide(false);
			dsp.Play(dsp.GetOpenIndex(), false, dsp.GetAe().GetAnimFrame(dsp.GetOpenIndex()) - 1);
		}

		CguiReRecDspItem icn = _childInfo[(int)eChild.itemIcn].gui as CguiReRecDspItem;
		icn.AnimSkip();
	}

	public void SetMissionInfo(int index, string missionStr, bool clear, bool already)
	{
		// Indices outside 0 to 2 leave text, flags and sprite unchanged.
		if(index < 0 || index >= (int)eTexture.numberNum){
			return;
		}
		_missionStr = missionStr;
		_clear = clear;
		_already = already;
		FontSetting();

		_ae.SetLayerSprite(
			ConvLayerIdx((int)eLayerIdx.number),
			_changeSprite[index] );
	}

	public void SetItemInfo(long masterId, Sprite itemTex, Sprite subTex, CguiCoIcnAll.eIconType itemType, int value, CguiReRewIcnFirst.eType getType, bool clear, bool already, bool openGetEff, Sprite elementTex, int lv, int starNum, Sprite[] ruiIcon)
	{
		CguiReRecDspItem icn = _childInfo[(int)eChild.itemIcn].gui as CguiReRecDspItem;
		icn.SetItemInfo(masterId, itemTex, subTex, itemType, value, getType, false, already, false, openGetEff, null, elementTex, lv, starNum, ruiIcon );
		// SetTassei runs only for a fresh clear, for example clear=true with already=false; an
		// item held from before never gets it here.
		if(clear && !already){
			icn.SetTassei(true);
		}
	}

	public void PlayClearEffect()
	{
		CguiReRecDspItem icn = _childInfo[(int)eChild.itemIcn].gui as CguiReRecDspItem;
		icn.PlayGetEff();
		_childInfo[(int)eChild.success].gui.Hide(false);
		_childInfo[(int)eChild.success].gui.Open();
	}

	private void FontSetting()
	{
		CfontObject fontObj = _fontCtrl.GetFontObject((int)eFontIdx.missionStr);
		if(fontObj != null){
			fontObj.SetText(_missionStr);
		}
	}

	public override void Open(float time = 0.0f)
	{
		base.Open(0.0f);
		if(_clear == false || _already == false)
		{
			// ミッション未達成 || 今回初達成 → 成功演出はここでは出さない
			_childInfo[(int)eChild.success].gui.Hide(true);
		}
		else if(_already)
		{
			// Only clear and already both true reach here, and the mark is shown finished instead
			// of playing.
			CguiAe dsp = _childInfo[(int)eChild.success].gui as CguiAe;
			
			dsp.Hide(false);
			dsp.Play(dsp.GetOpenIndex(), false, dsp.GetAe().GetAnimFrame(dsp.GetOpenIndex()) - 1);
		}
	}

	protected override void Begin()
	{
		base.Begin();
		CfontObject fontObj = _fontCtrl.GetFontObject((int)eFontIdx.missionStr);
		fontObj.SetFontSize(20.0f);
		fontObj.SetOutline(true);
		fontObj.SetOutlineOffset(new Vector2(1.8f, 1.8f));
		fontObj.SetOutlineColor(new Color32(0, 118, 163, 255));
		// FontSetting reapplies _missionStr once the size, outline and outline colour are set.
		FontSetting();
	}
}
