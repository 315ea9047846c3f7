/*
 * Shows a remaining-target count. One number child holds the value and three layers are shown or
 * hidden together.
 */
using UnityEngine;

public class CguiGaTargetNum : CguiAe
{

	//
	// 自クラスの静的メンバ変数
	//
	enum eChild{
		num,
	}
	
	enum eLayer{
		nokori,
		hiki,
		num
	}

	//
	// 自クラスのメンバ変数
	//


	//
	// 自クラスのパブリックメソッド
	//
	public void SetTargetNum(int target)
	{
		CguiNumberBase span = _childInfo[(int)eChild.num].gui as CguiNumberBase;
		span.SetValue(target, 0f);
		// A one-digit count moves to x -14, and UpdateTransform applies the move at once; longer
		// counts keep their position.
		if(target.ToString().Length == 1){
			span.SetPositionXY(new Vector3(-14f, 0f));
			span.UpdateTransform();
		}
	}
	
	public void SetActiveTargetNum(bool active)
	{
		// The three layers always share one visibility.
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.nokori), active);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.hiki), active);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.num), active);
	}
	//
	// 自クラスのプロテクテッド/プライベートメソッド
	//
	protected override void Init ()
	{
		base.Init();
		CguiNumberBase span = _childInfo[(int)eChild.num].gui as CguiNumberBase;
		// Zero is not shown, and one digit is set as the starting width.
		span.InitSetShowZero(false);
		span.SetDigit(1);
	}
}
