/*
 * Sets the look of a fishery-family home button: the chosen type picks both the icon sprite from
 * _changeSprite and the button size.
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

public class CguiHoBtnFishery : CguiAe
{
	public enum eBtnType
	{
		non = -1,
		fishery,
		cat,
		scenario,
		multi
	}

	private enum eLayer
	{
		icon,
	}

	/// <summary>
	/// Indexed by eBtnType value: fishery 280x230, cat 120x110, scenario 150x150, multi 150x140.
	/// </summary>
	private static Vector2[] c_btnRect =
	{
		new Vector2(280.0f,230.0f),
		new Vector2(120.0f,110.0f),
		new Vector2(150.0f,150.0f),
		new Vector2(150.0f,140.0f)
	};


	public CguiHoBtnFishery()
	{

	}

	public void SetBtnType( eBtnType type )
	{
		// non is -1 and would index out of range, so it leaves both sprite and size unchanged.
		if( type != eBtnType.non )
		{
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.icon),_changeSprite[(int)type]);
		}
		RectTransform rectTrans = GetComponent<RectTransform>();
		if( rectTrans!= null && type != eBtnType.non )
		{
			rectTrans.sizeDelta = c_btnRect[(int)type];
		}
	}
}
