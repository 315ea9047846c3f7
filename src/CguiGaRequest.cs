/*
 * On Begin, puts a fixed Japanese notice into its font at size 20.
 */
using UnityEngine;

public class CguiGaRequest : CguiAe
{

	//
	// 自クラスの静的メンバ変数
	//
	enum eFont{
		req,
	}

	//
	// 自クラスのメンバ変数
	//


	//
	// 自クラスのパブリックメソッド
	//
	protected override void Begin ()
	{
		base.Begin();
        // Font 0 must exist by Begin.
        CfontObject font = _fontCtrl.GetFontObject((int)eFont.req);
		font.SetText("申請が来ています！");
		font.SetFontSize(20f);
	}


	//
	// 自クラスのプロテクテッド/プライベートメソッド
	//
}
