/*
 * Shows a pause or continue dialog with one or two buttons and a preset message chosen by eType.
 * Begin creates the message font from _font if none exists. It then registers one button when
 * there are two children, or two buttons when there are three. SetType sets the message and font
 * size, and sets the right button texture to yellow.
 */
using UnityEngine;

public class CguiCoDlgPt : CguiAe {
	public enum eButton
	{
		left = 0,
		right,
	}

	public enum eType
	{
		boss_before = 0,
		boss_after,
		secret,
		gameover,
	}

	[SerializeField]
	private GameObject _font;

	/// <summary>
	/// One message per eType value, in the same order. SetType indexes it with the enum value.
	/// </summary>
	private string[] cText =
	{
		"ポーズ\n［あきらめる］を選択すると\n獲得した報酬は全て失われてしまいます。",
		"ポーズ\nすでにイケスの目標は達成しています！\n報酬を確定して帰港しますか？",
		"目標達成！\n目標の宇宙魚は撃破しましたが\n残り時間を使ってさらに奥へ挑むことが出来ます。",
		"コンティニュー？\n［あきらめる］を選択すると\n獲得した報酬は全て失われてしまいます。",
	};

	public CguiCoDlgPt() {}

	public void SetType(eType type)
	{
		CguiGaBtnDlg center = _childInfo[(int)eButton.right].gui as CguiGaBtnDlg;

		CfontObject font = _fontCtrl.GetFontObject(0);
		if (font == null)
		{
			return;
		}

		// The secret type uses a 24-point font; every other type uses 28.
		switch (type)
		{
			case eType.boss_before:
				center.SetTexture(CguiCoDlg.eTexture.yellow);
				font.SetFontSize(28f);
				break;

			case eType.boss_after:
				center.SetTexture(CguiCoDlg.eTexture.yellow);
				font.SetFontSize(28f);
				break;

			case eType.secret:
				center.SetTexture(CguiCoDlg.eTexture.yellow);
				font.SetFontSize(24f);
				break;

			case eType.gameover:
				center.SetTexture(CguiCoDlg.eTexture.yellow);
				font.SetFontSize(28f);
				break;
		}

		font.SetText(cText[(int)type]);
	}

	public void SetText(string str)
	{
		CfontObject font = _fontCtrl.GetFontObject(0);
		if (font == null)
		{
			return;
		}

		font.SetText(str);
	}

	/// <summary>
	/// Does nothing when the child at idx is not a CguiGaBtnDlg.
	/// </summary>
	public void SetButtonText(int idx, string str)
	{
		CguiGaBtnDlg btn = _childInfo[idx].gui as CguiGaBtnDlg;
		if (btn != null)
		{
			btn.SetText(str);
		}
	}

	public void SetButtonTexture(int idx, CguiCoDlg.eTexture tex)
	{
		CguiGaBtnDlg btn = _childInfo[idx].gui as CguiGaBtnDlg;
		if (btn != null)
		{
			btn.SetTexture(tex);
		}
	}

	public void SetSE(int idx, int seNo)
	{
		CguiGaBtnDlg btn = _childInfo[idx].gui as CguiGaBtnDlg;
		if (btn != null)
		{
			btn.SetSE(seNo);
		}
	}

	protected override void Begin()
	{
		base.Begin();

		if (_fontCtrl.GetFontCount() == 0)
		{
			_fontCtrl.CreateFont(_font);
		}

		CfontObject font = _fontCtrl.GetFontObject(0);
		font.SetAlphaReflection(true);

		// Two children give one registered button at index 0, and three children give buttons 0
		// and 1. Each registered button gets its own font created from _font.
		if (_childInfo.Length == 2)
		{
			_menuCtrl.InitSetBtnNum((int)eButton.left + 1);
			_menuCtrl.SetBtnInfo((int)eButton.left, _childInfo[(int)eButton.left].gui.GetButtonCtrl(), (int)eButton.left);
			var child1 = _childInfo[(int)eButton.left].gui as CguiGaBtnDlg;
			child1.CreateFontObj(_font);
		}
		else if (_childInfo.Length == 3)
		{
			_menuCtrl.InitSetBtnNum((int)eButton.right + 1);
			_menuCtrl.SetBtnInfo((int)eButton.left, _childInfo[(int)eButton.left].gui.GetButtonCtrl(), (int)eButton.left);
			_menuCtrl.SetBtnInfo((int)eButton.right, _childInfo[(int)eButton.right].gui.GetButtonCtrl(), (int)eButton.right);

			var child2 = _childInfo[(int)eButton.left].gui as CguiGaBtnDlg;
			child2.CreateFontObj(_font);

			var child3 = _childInfo[(int)eButton.right].gui as CguiGaBtnDlg;
			child3.CreateFontObj(_font);
		}
	}
}
