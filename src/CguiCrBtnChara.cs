/*
 * Menu button whose icon layer 0 takes either one of its preset sprites, chosen by button type, or
 * a given sprite. An update badge child shows after SetUpdate(true). Its animation is held on the
 * last frame: Skip jumps there, and Wait does so while idle.
 */
using System;
using UnityEngine;

public class CguiCrBtnChara : CguiAe
{
	[Serializable]
	public enum eBtnType
	{
		chara = 0,
		closet = 1,
		present = 2,
		eventt = 3,
		status = 4,
		num = 5
	}

	[Serializable]
	private enum eLayer
	{
		icon = 0
	}

	[Serializable]
	private enum eSprite
	{
		chara = 0,
		closet = 1,
		present = 2,
		eventt = 3,
		status = 4,
		num = 5
	}

	[Serializable]
	private enum eChild
	{
		updateIcn = 0
	}

	private bool _update;

	public void Skip()
	{
		Play(GetPlayNo(), false, _ae.GetAnimFrame(GetPlayNo()) - 1, false);
	}

	public void SetUpdate(bool update)
	{
		_update = update;
		_childInfo[0].gui.Hide(!_update);
	}

	public void SetBtnType(eBtnType type)
	{
		// The enum value indexes _changeSprite directly.
		_ae.SetLayerSprite(ConvLayerIdx(0), _changeSprite[(int)type]);
	}

	public void SetBtnIcon(Sprite icon)
	{
		_ae.SetLayerSprite(ConvLayerIdx(0), icon);
	}

	public override void Open(float time = 0f)
	{
		base.Open(time);
		_childInfo[0].gui.Hide(!_update);
	}

	public override void Wait()
	{
		if (_guiState == eGuiState.idle)
		{
			Play(0, false, _ae.GetAnimFrame(0) - 1, false);
		}
	}

	public override void Select()
	{
	}
}
