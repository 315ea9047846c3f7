/*
 * Holds the left part of the home screen, with present, notice, mission and training buttons. The
 * present button's look follows the stored present count. SetPresentNum updates the number shown
 * and switches between present and presentEmpty. Open reapplies that along with the fixed types of
 * the other three, and GetPushBtn returns the first pushed index or -1.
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

public class CguiHoDspHomeLeft : CguiAe
{
	/// <summary>
	/// Entry 0 is non because the present slot's type comes from UpdatePresentIcon instead.
	/// </summary>
	private static CguiHoBtnPresent.eBtnType[] c_preBtnType = new CguiHoBtnPresent.eBtnType[]
	{
		CguiHoBtnPresent.eBtnType.non,
		CguiHoBtnPresent.eBtnType.notice,
		CguiHoBtnPresent.eBtnType.mission,
        CguiHoBtnPresent.eBtnType.training,
	};

	public enum eBtnIdx
	{
		present,
		notice,
		mission,
        training
	}

	private enum eChild
	{
		beginPreType,
		present = beginPreType,
		notice,
		mission,
        training,
		endPreType,
		preTypeNum = endPreType - beginPreType,

		num
	}

	/// <summary>
	/// Starts at 0, so the present button shows as empty until a positive count arrives.
	/// </summary>
	private int _presentNum;


	public CguiHoDspHomeLeft()
	{

	}
	public void SetUpdateIcn( int btnIdx, bool enable )
	{
		// Accepts 0 to 3; other values are ignored.
		if( btnIdx < (int)eBtnIdx.present || btnIdx > (int)eBtnIdx.training)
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
		_presentNum = num;
		UpdatePresentIcon();

	}

	private void UpdatePresentIcon()
	{
		CguiHoIcnPresent icnPresent = _childInfo[(int)eBtnIdx.present].gui as CguiHoIcnPresent;
		CguiHoBtnPresent btnPresent = icnPresent.GetBtnGui() as CguiHoBtnPresent;

		CguiHoBtnPresent.eBtnType typeNum = CguiHoBtnPresent.eBtnType.presentEmpty;

		// A count of 0 or less keeps presentEmpty; e.g. 3 gives present and 0 gives presentEmpty.
		if( _presentNum > 0 )
		{
			typeNum = CguiHoBtnPresent.eBtnType.present;
		}
		btnPresent.SetBtnType( typeNum );
	}
	public int GetPushBtn()
	{
		int btn = -1;
		for (int i = 0; i < (int)eBtnIdx.training+1; ++i)
		{
			btn = _childInfo[(int)eBtnIdx.present+i].gui.GetMenuCtrl().GetPushBtn();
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
		
		// Types are applied before base.Open.
		for( int ii = 0; ii < 4; ii++)
		{
			// present
			if( ii == (int)eBtnIdx.present )
			{
				UpdatePresentIcon();
			}
			else
			{
				CguiHoIcnUpdate icnUpdate = _childInfo[(int)eChild.beginPreType+ii].gui as CguiHoIcnUpdate;
				CguiHoBtnPresent btnPresent = icnUpdate.GetBtnGui() as CguiHoBtnPresent;
				btnPresent.SetBtnType( c_preBtnType[ii] );
			}

		}

		base.Open(time);
	}
}
