/*
 * Heart icon that passes a gauge rate to its CguiCrGauHeart child with time 0. The gauge therefore
 * jumps straight to the rate instead of animating.
 */
using UnityEngine;

/// <summary>ハート・アイコン：CguiCrIcnHeart</summary>
public class CguiCrIcnHeart : CguiAe
{
	//------------------------------
	//[CguiCrIcnHeart メンバ定数]

	//子供
	private enum eChild
	{
		gauge = 0,
	};

	public enum eAnimIdx
	{
		wait = 0,
		fix,
	};

	//============================================================
	//[CguiCrIcnHeart メンバ関数]

	//コンストラクタ
	public CguiCrIcnHeart(){}

	/// <summary>ハートゲージ量設定</summary>
	public void SetGaugeRate( float rate )
	{
		CguiCrGauHeart	heart = _childInfo[(int)eChild.gauge].gui as CguiCrGauHeart;
		heart.SetGaugeRate( rate, 0f );
	}
}
