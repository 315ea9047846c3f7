/*
 * Menu button that plays animation 0 as its wait, but only while idle.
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
using elrinex.gui;
using prironor.ui;

public class CguiHoBtnMenu : CguiHoIcnUpdate
{
	public CguiHoBtnMenu()
	{

	}
		
	// 待機
	public override void Wait()
	{
		if( _guiState == eGuiState.idle )
		{
			Play(0, 0.0f);
		}
	}
	

}
