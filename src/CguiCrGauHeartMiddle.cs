using UnityEngine;

/// <summary>ハートゲージ・中：CguiCrGauHeartMiddle</summary>
public class CguiCrGauHeartMiddle : CguiCrGauHeart
{
	//============================================================
	//[CguiCrGauHeartMiddle メンバ定数]
	//なし

	//============================================================
	//[CguiCrGauHeartMiddle メンバ変数]
	//なし

	//============================================================
	//[CguiCrGauHeartMiddle メンバ関数]

	/// コンストラクタ
	public CguiCrGauHeartMiddle(){}

	//--------------------------------------
	//初期化
	protected override void Init()
	{
		base.Init();

		//ゲージの初期値最大値を設定
		_gaugeY = 47.0f;
		_initY  = 0.0f;
	}
}
