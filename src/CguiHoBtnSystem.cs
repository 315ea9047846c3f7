/*
 * Picks a system button's wait animation by whether it marks the current flow. SetNowFlow stores
 * the flag and replays Wait. Open reapplies the now animation after the base opening.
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

public class CguiHoBtnSystem : CguiHoIcnUpdate
{
	public enum eBtnType
	{
		home,
		fishery,
		scenario,
		training,
		gacha,
		shop,
	}

	private enum eAeIdx
	{
		wait,
		selectt,
		fix,
		now,
	}

	private enum eBtnSystemLayer
	{
		btnTex = 0,
		btnAdd = 1,
	}

	private bool _nowFlow;


	

	public CguiHoBtnSystem()
	{

	}

	public void SetBtnType( eBtnType type )
	{
		// Both layers receive the same sprite for the type.
		_ae.SetLayerSprite(ConvLayerIdx((int)eBtnSystemLayer.btnTex),_changeSprite[(int)type]);
		_ae.SetLayerSprite(ConvLayerIdx((int)eBtnSystemLayer.btnAdd),_changeSprite[(int)type]);
	}
		
	public void SetNowFlow( bool now )
	{
		// Wait runs right away so the change shows without reopening.
		_nowFlow = now;
		Wait();
	}

	public override void Open(float time = 0.0f)
	{
		base.Open(time);
		if( _nowFlow == true)
		{
			// Applied after base.Open so the button opens showing the now animation.
			Play((int)eAeIdx.now, true, 0.0f, false);
		}
	}
	public override void Wait()
	{
		if( _nowFlow == true)
		{
			Play((int)eAeIdx.now, true, 0.0f, false);
		}
		else
		{
			Play((int)eAeIdx.wait, 0.0f);
		}
	}

}
