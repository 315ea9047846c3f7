/*
 * Wraps a single banner icon child as a button. Texture, current banner index and pushability are
 * forwarded to the icon. The idle wait animation plays on the banner, and Begin links the icon to
 * this object's button control.
 */
using UnityEngine;
using elrinex;
using elrinex.entity;
using elrinex.types;
using elrinex.types.parameters;
using elrinex.request;
using elrinex.request.common;
using elrinex.request.battle;
using elrinex.request.user;
using prironor.ui;

public class CguiHoBtnBanner : CguiAe
{
	private enum eChild
	{
		banner,

		num
	}

	public CguiHoBtnBanner()
	{

	}
	public void SetBannerTex(Sprite[] tex)
	{
		CguiHoIcnBanner icnBanner = _childInfo[(int)eChild.banner].gui as CguiHoIcnBanner;
		icnBanner.SetTexture(tex);
	}
	public int GetBannerIdx()
	{
		CguiHoIcnBanner icnBanner = _childInfo[(int)eChild.banner].gui as CguiHoIcnBanner;
		return icnBanner.GetBannerIdx();
	}
	public bool IsPossiblePush()
	{
		CguiHoIcnBanner icnBanner = _childInfo[(int)eChild.banner].gui as CguiHoIcnBanner;
		return icnBanner.IsPossiblePush();
	}

	public override void Wait()
	{
		// Plays the banner animation only while idle.
		if( _guiState == eGuiState.idle )
		{
			Play((int)eChild.banner, 0.0f);
		}
	}

	/// <summary>
	/// Select and Fix do nothing for this button.
	/// </summary>
	public override void Select()
	{
	}

	public override void Fix()
	{
	}

	protected override void Begin()
	{
		base.Begin();
		// Links the icon to this object's button control after base.Begin.
		CguiHoIcnBanner icnBanner = _childInfo[(int)eChild.banner].gui as CguiHoIcnBanner;
		icnBanner.SetParentButtonCtrl(_buttonCtrl);
	}

}
