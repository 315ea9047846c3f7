/*
 * Button whose icon child bobs up and down. Each Run advances a phase by frame time, animation
 * speed and a per-button random factor, then places the icon at the sine of the phase times five
 * units. SetIcon forwards the sprite, lock state and minute count to the icon, and SetMove pauses
 * or resumes the motion. Fix, Select and Wait are overridden with empty bodies.
 */
using mtTween;
using prironor.ae;

using UnityEngine;

public class CguiIkBtnTop : CguiAe {
	private enum eChild {
		icon = 0,
	}

	private float 	_rand;
	private float 	_rad;
	private bool	_move;
	private const float	cLength = 5f;

	public CguiIkBtnTop() {

	}

	public void SkipAnim() {
		Play(0, 14);
	}

	public void SetIcon(Sprite sp,  bool lockk, int minute = -1) {
		CguiIkIcnTop icn = (CguiIkIcnTop)_childInfo[(int)eChild.icon].gui;
		icn.SetSprite(1, sp);
		icn.SetLock(lockk);
		icn.SetKaihou(minute);
	}

	public void SetMove(bool enable) {
		_move = enable;
	}

	public void PlayFix() {
		Play(1);
	}
	
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	public override void Fix() {
	}
	
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	public override void Select() {
		
	}
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	public override void Wait() {
		
	}
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	protected override void Init() {
		base.Init();
		_move = true;
	}
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	protected override void Begin() {
		base.Begin();
		// A factor between 0.7 and 1.2, drawn once per Begin, so the buttons drift out of step.
		_rand = Random.Range(0.7f, 1.2f);
	}
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	protected override void Run() {
		base.Run();
		if(_move) {
			float addTime = Ctime.GetUpdate() * _animSpeed;
			_rad += addTime * _rand;
			// The offset stays within ±5; a phase of π/2 gives 5.
			float ofsY = Mathf.Sin(_rad) * cLength;
			_childInfo[(int)eChild.icon].gui.SetPositionXY(new Vector3(0, ofsY));
		}
	}
}
