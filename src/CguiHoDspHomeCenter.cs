/*
 * Holds the centre part of the home screen, with fishery, scenario and multi buttons plus a popup.
 * SetMulti only records a flag. Open sets each button's type, opens, then hides multi unless that
 * flag is set, so SetMulti must come before Open to take effect. GetPushBtn polls the three
 * buttons and returns the index of the first pushed one.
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

public class CguiHoDspHomeCenter : CguiAe
{
	private static CguiHoBtnFishery.eBtnType[] c_fishBtnType = new CguiHoBtnFishery.eBtnType[]
	{
		CguiHoBtnFishery.eBtnType.fishery,
		CguiHoBtnFishery.eBtnType.scenario,
		CguiHoBtnFishery.eBtnType.multi
	};

	public enum eBtnIdx
	{
		fishery,
		scenario,
		multi,
	}

	private enum eChild
	{
		beginMenu,
		fishery = beginMenu,
		scenario,
		multi,
		endMenu,
		menuNum = endMenu - beginMenu,
		popup = endMenu,

		num
	}


	private bool _multi;

	public CguiHoDspHomeCenter()
	{

	}

	public void SetUpdateIcn( int btnIdx, bool enable )
	{
		// Only 0 to 2 are accepted; the popup at 3 is excluded.
		if( btnIdx < (int)eBtnIdx.fishery || btnIdx > (int)eBtnIdx.multi)
		{
			return;
		}
		CguiHoIcnUpdate icnUpdate = _childInfo[btnIdx].gui as CguiHoIcnUpdate;
		if( icnUpdate != null)
		{
			icnUpdate.SetUpdateIcon(enable);
		}
	}
	public void SetEvent( bool enable )
	{
		CguiHoIcnFishery icnFishery = _childInfo[(int)eBtnIdx.fishery].gui as CguiHoIcnFishery;
		icnFishery.SetEvent(enable);
	}
	public void SetKaihou( bool enable )
	{
		CguiHoIcnFishery icnFishery = _childInfo[(int)eBtnIdx.fishery].gui as CguiHoIcnFishery;
		icnFishery.SetKaihou(enable);
	}
	public void SetMulti( bool enable )
	{
		_multi = enable;
	}


	public void SetPopupText( string text )
	{
		CguiHoDspPopup popup = _childInfo[(int)eChild.popup].gui as CguiHoDspPopup;
		popup.SetText(text);
	}
	public int GetPushBtn()
	{
		int btn = -1;
		// First pushed button wins; -1 if none.
		for (int i = 0; i < (int)eBtnIdx.multi + 1; ++i)
		{
			btn = _childInfo[(int)eBtnIdx.fishery+i].gui.GetMenuCtrl().GetPushBtn();
			if( btn != -1 )
			{
				btn = i;
				break;
			}
		}
		


		return btn;
	}

	public override void Open(float time = 0.0f)
	{
		for( int ii = 0; ii < 3; ii++)
		{
			CguiHoIcnUpdate icnUpdate = _childInfo[(int)eChild.fishery+ii].gui as CguiHoIcnUpdate;
			CguiHoBtnFishery btnfishery = icnUpdate.GetBtnGui() as CguiHoBtnFishery;
			btnfishery.SetBtnType( c_fishBtnType[ii] );
		}
		base.Open(time);
		// Hidden unless SetMulti(true) was called beforehand.
		_childInfo[(int)eChild.multi].gui.Hide(!_multi);
	}
}
