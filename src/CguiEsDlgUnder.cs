using UnityEngine;

/// <summary>
/// 共通説明ダイアログ
/// </summary>
public class CguiEsDlgUnder : CguiCoMnButton
{ // class CguiEsDlgUnder
	//! 構成要素
	private enum eChild
	{ // enum eChild
		btn = 0,
	};	// enum eChild

	// コンストラクタ
	public CguiEsDlgUnder()
	{
	}

	// プロテクト関数

	/// <summary>
	/// モジュール開始直後に呼ばれます。
	/// </summary>
	protected override void Begin()
	{ // Begin()
		base.Begin();

		// ボタンの見た目修正
		CguiGaBtnDlg gui = _childInfo[(int)eChild.btn].gui as CguiGaBtnDlg;
		// Turns the shared dialog button into a pink close button.
		gui.SetTextureMoji(CguiGaBtnDlg.eTexture.close);
		gui.SetTextureButton(CguiGaBtnDlg.eTexture.pink);
		
	}	// Begin()
}	// class CguiEsDlgUnder
