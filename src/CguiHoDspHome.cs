/*
 * Builds the home screen from a banner, a menu button, three notice-style buttons, four mode
 * buttons and a popup. Open first assigns every button's type through BtnSetting, then opens, then
 * hides cat. Only banner and menu go through this object's menu control. The other buttons are
 * polled one by one in GetPushBtn, which folds every result into eBtnIdx values.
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
using elrinex.address;
using prironor.ui;

public class CguiHoDspHome : CguiAe
{
	/// <summary>
	/// Types for the three pre children in order; entry 0 belongs to the present child.
	/// </summary>
	private static CguiHoBtnPresent.eBtnType[] c_preBtnType = new CguiHoBtnPresent.eBtnType[]
	{
		CguiHoBtnPresent.eBtnType.present,
		CguiHoBtnPresent.eBtnType.notice,
		CguiHoBtnPresent.eBtnType.mission
	};

	private static CguiHoBtnFishery.eBtnType[] c_fishBtnType = new CguiHoBtnFishery.eBtnType[]
	{
		CguiHoBtnFishery.eBtnType.fishery,
		CguiHoBtnFishery.eBtnType.scenario,
		CguiHoBtnFishery.eBtnType.multi,
		CguiHoBtnFishery.eBtnType.cat
	};

	public enum eBtnIdx
	{
		banner,
		menu,

		present,
		notice,
		mission,

		fishery,
		scenario,
        multi,
		cat,
	}

	/// <summary>
	/// Layout: banner 0, menu 1, present 2, notice 3, mission 4, fishery 5, scenario 6, multi 7,
	/// cat 8, popup 9, num 10; btnNum is 2, and every eBtnIdx value equals the child index of the
	/// same name.
	/// </summary>
	private enum eChild
	{
		beginBtn,

		beginBanType = beginBtn,
		banner = beginBanType,
		menu,
		endBanType,
		banTypeNum = endBanType - beginBanType,

		endBtn = endBanType,
		btnNum = endBtn - beginBtn,

		beginMenu = endBtn,
		beginPreType = beginMenu,
		present = beginPreType,
		notice,
		mission,
		endPreType,
		preTypeNum = endPreType - beginPreType,

		beginFishType = endPreType,
		fishery = beginFishType,
		scenario,
		multi,
		cat,
		endFishType,
		fishTypeNum = endFishType - beginFishType,
		endMenu = endFishType,
		menuNum = endMenu - beginMenu,
		popup = endMenu,

		num
	}


	public CguiHoDspHome()
	{

	}
		
	public void SetBannerTex(Sprite[] tex)
	{
		CguiHoBtnBanner btnBanner = _childInfo[(int)eBtnIdx.banner].gui as CguiHoBtnBanner;
		btnBanner.SetBannerTex(tex);
	}
	public int GetBannerIdx()
	{
		CguiHoBtnBanner btnBanner = _childInfo[(int)eBtnIdx.banner].gui as CguiHoBtnBanner;
		return btnBanner.GetBannerIdx();
	}

	public void SetUpdateIcn( int btnIdx, bool enable )
	{
		// The bound is eChild.num, so index 9 passes too; any child that is not a CguiHoIcnUpdate
		// gives null from the cast and is skipped.
		if( btnIdx < 0 || btnIdx >= (int)eChild.num)
		{
			return;
		}
		CguiHoIcnUpdate icnUpdate = _childInfo[btnIdx].gui as CguiHoIcnUpdate;
		if( icnUpdate != null)
		{
			icnUpdate.SetUpdateIcon(enable);
		}
	}

	public void SetPresentNum( int num )
	{
		CguiHoIcnPresent icnPresent = _childInfo[(int)eBtnIdx.present].gui as CguiHoIcnPresent;
		icnPresent.SetNum(num);

	}
	public void SetEvent( bool enable )
	{
		CguiHoIcnFishery icnFishery = _childInfo[(int)eBtnIdx.fishery].gui as CguiHoIcnFishery;
		icnFishery.SetEvent(enable);
	}

	public void SetPopupText( string text )
	{
		CguiHoDspPopup popup = _childInfo[(int)eChild.popup].gui as CguiHoDspPopup;
		popup.SetText(text);
	}

	public int GetPushBtn()
	{
		// The menu control answers first for banner and menu, with event ids equal to eBtnIdx.
		// Otherwise children 2 to 8 are scanned and the first pushed one is returned as its
		// eBtnIdx, e.g. i 3 gives fishery (5).
		int btn = _menuCtrl.GetPushBtn();
		if( btn == -1 )
		{
			for (int i = 0; i < 7; ++i)
			{
				btn = _childInfo[(int)eBtnIdx.present + i].gui.GetMenuCtrl().GetPushBtn();
				if( btn != -1 )
				{
					btn = i + (int)eBtnIdx.present;
					break;
				}
			}
		}
		else if( btn == (int)eBtnIdx.banner)
		{
			CguiHoBtnBanner btnBanner = _childInfo[(int)eBtnIdx.banner].gui as CguiHoBtnBanner;
			// A banner press is dropped when the banner reports it cannot be pushed.
			if( btnBanner.IsPossiblePush() == false )
			{
				btn = -1;
			}
		}
		return btn;
	}


	private void BtnSetting()
	{
		for( int ii = 0; ii < 3; ii++)
		{
			// True only for ii 0, since beginPreType equals present; that child is a present icon,
			// the other two are update icons.
			if( ii+(int)eChild.beginPreType == (int)eChild.present )
			{
				CguiHoIcnPresent presentIcon = _childInfo[(int)eChild.beginPreType+ii].gui as CguiHoIcnPresent;
				CguiHoBtnPresent btnPresent = presentIcon.GetBtnGui() as CguiHoBtnPresent;
				btnPresent.SetBtnType( c_preBtnType[ii] );
			}
			else
			{
				CguiHoIcnUpdate icnUpdate = _childInfo[(int)eChild.beginPreType+ii].gui as CguiHoIcnUpdate;
				CguiHoBtnPresent btnPresent = icnUpdate.GetBtnGui() as CguiHoBtnPresent;
				btnPresent.SetBtnType( c_preBtnType[ii] );
			}
		}

		// The four mode buttons from child 5 onward get fishery, scenario, multi and cat.
		for( int ii = 0; ii < 4; ii++)
		{
			CguiHoIcnUpdate icnUpdate = _childInfo[(int)eChild.beginFishType+ii].gui as CguiHoIcnUpdate;
			CguiHoBtnFishery btnfishery = icnUpdate.GetBtnGui() as CguiHoBtnFishery;
			btnfishery.SetBtnType( c_fishBtnType[ii] );
		}
	}

	public override void Open(float time)
	{
		// Types are set before base.Open so buttons open with the right sprite and size; cat is
		// then hidden.
		BtnSetting();
		base.Open(time);
		_childInfo[(int)eChild.cat].gui.Hide(true);
	}

	protected override void Begin()
	{
		// Two menu entries, banner and menu, with event ids equal to their child indices.
		_menuCtrl.InitSetBtnNum((int)eChild.btnNum);
		_menuCtrl.SetBtnInfo((int)eBtnIdx.banner, _childInfo[(int)eBtnIdx.banner].gui.GetButtonCtrl(), (int)eChild.banner);
        _menuCtrl.SetBtnInfo((int)eBtnIdx.menu, _childInfo[(int)eBtnIdx.menu].gui.GetButtonCtrl(), (int)eChild.menu);
	}

}
