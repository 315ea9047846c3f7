/*
 * Button animation that shows one sprite, chosen for solo or multi play, on all three of its
 * button layers. Close does nothing while the skip animation is playing. Wait and Select are
 * overridden with empty bodies, so the base behaviour doesn't run.
 */
using mtTween;
using prironor.ae;

using UnityEngine;

public class CguiIkBtnSolo : CguiAe  {
	private enum eLayer {
		btn,
		btn1,
		btn2,
		num,
	}
	
	private enum eSprite {
		solo = 0,
		multi,
		num,
	}
	
	public enum eBtnType {
		solo = 0,
		multi,
	}

	public CguiIkBtnSolo() {

	}

	/// <summary>
	/// A value outside solo and multi leaves sp null on all three layers.
	/// </summary>
	public void SetBtnType(eBtnType type) {
		
		Sprite sp = null;
		switch (type) {
		case eBtnType.solo:
			sp = _changeSprite[(int)eSprite.solo];
			break;
		case eBtnType.multi:
			sp = _changeSprite[(int)eSprite.multi];
			break;
		}
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.btn), sp);
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.btn1), sp);
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.btn2), sp);
	}
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
    public override void Close() {
		if(GetPlayNo() != (int)eMode.skip) {
			base.Close();
		}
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
	public override void Select() {
	}
}
