/*
 * Lower frame holding one dialog button. Begin registers it as button 0 (close) and styles it with
 * the pink button texture and the close label.
 */
using UnityEngine;

/// <summary>キャラ選択画面全体 枠画面：CguiCrCsFrmLower</summary>
public class CguiCrCsFrmLower : CguiAe
{
	//============================================================
	//[CguiCrCsFrmLower メンバ定数]

	//子供
	private enum eChild
	{
		btnDlg = 0,

		num,
	};

	//ボタン入力番号
	private enum eBtnIdx
	{
		close = 0,

		num,
	};

	//============================================================
	//[CguiCrCsFrmLower メンバ変数]

	//============================================================
	//[CguiCrCsFrmLower メンバ関数]

	/// コンストラクタ
	public CguiCrCsFrmLower(){}

	//最初の１回目のフレーム実行処理
	protected override void Begin()
	{
		base.Begin();
		_menuCtrl.InitSetBtnNum( (int)eBtnIdx.num );
		// Slot and value are both 0, so the parent's push query reads 0 for close.
		_menuCtrl.SetBtnInfo( (int)eBtnIdx.close, _childInfo[(int)eChild.btnDlg].gui.GetButtonCtrl(), (int)eBtnIdx.close );

		CguiGaBtnDlg	btn = _childInfo[(int)eChild.btnDlg].gui as CguiGaBtnDlg;
		btn.SetTextureButton( CguiGaBtnDlg.eTexture.pink );
		btn.SetTextureMoji( CguiGaBtnDlg.eTexture.close );
	}
}
