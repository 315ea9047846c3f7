/*
 * Icon with a lock layer and an optional minute count. A non-negative _kaihouMinute shows the
 * number child and its three text layers, while -1 hides them. Open reapplies the count, and
 * setting the public _aaaa flag makes the next Run reapply it once.
 */
using mtTween;
using prironor.ae;

using UnityEngine;

public class CguiIkIcnTop : CguiChangeSprite {
	private enum eChild {
		minute = 0,
	}

	private enum eLayer {
		lockk = 0,
		icon,
		minute,
		rest,
		kaihou,
	}

	/// <summary>
	/// Spacing between the digits of the minute number, set in Init along with centre anchoring.
	/// </summary>
	private const float	c_digitInterval	= 15f;

	public bool			_aaaa;

	public int			_kaihouMinute = -1;

	public CguiIkIcnTop() {

	}

	public void SetLock(bool lockk) {
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.lockk), lockk);
    }

	public void SetKaihou(int minute) {
		_kaihouMinute = minute;
		UpdateKaihou();
	}
	
	private void UpdateKaihou() {
		bool view = (_kaihouMinute >= 0);

		CguiNumberBase num = (CguiNumberBase)_childInfo[(int)eChild.minute].gui;
		// The value is written only when shown, so a hidden number keeps its old value.
		if(view) {
			num.SetValue(_kaihouMinute, 0);
		}
		_childInfo[(int)eChild.minute].gui.Hide(!view);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.rest), view);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.kaihou), view);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.minute), view);
	}
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	public override void Open(float time = 0) {
		base.Open(time);
		
		UpdateKaihou();
	}
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	protected override void Init() {
		base.Init();
		CguiNumberBase num = (CguiNumberBase)_childInfo[(int)eChild.minute].gui;
		num.InitSetNumberOfs(c_digitInterval);
	    num.InitSetAnchor(CguiNumberBase.eAnchor.center);
	}
	
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	protected override void Run() {
		base.Run();
		if(_aaaa) {
			_aaaa = false;
			UpdateKaihou();
		}
	}
}
