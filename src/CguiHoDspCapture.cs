/*
 * Holds a small picker whose child reports movie (0) or wiki (1) as pushed; GetPushBtn passes that
 * result straight through for callers to match against eBtnIdx.
 */
using UnityEngine;
using elrinex;
using elrinex.entity;
using elrinex.types;
using elrinex.types.parameters;
using elrinex.request;
using elrinex.request.common;
using elrinex.request.user;
using elrinex.request.battle;
using elrinex.gui;
using prironor.ui;

public class CguiHoDspCapture : CguiAe
{
	public enum eBtnIdx
	{
		movie,
		wiki,
		num
	}

	private enum eChild
	{
		capture,
	}


	public CguiHoDspCapture()
	{

	}

	public int GetPushBtn()
	{
		return _childInfo[(int)eChild.capture].gui.GetMenuCtrl().GetPushBtn();
	}


}
