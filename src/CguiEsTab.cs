using UnityEngine;

/// <summary>
/// 共通説明ダイアログ
/// </summary>
public class CguiEsTab : CguiCoMnButton
{ // class CguiEsTab
	//! タブ配置
	public enum eTab
	{ // enum eTab
		all = 0,	// すべて
		notice,		// 注目
		star5,		// ☆5
		star4,		// ☆4
		num,
	};	// enum eTab

	//! セットするモノ
	private enum eSprite
	{ // enum eSprite
		select = 0,
		wait,
	};	// enum eSprite

	//! テキストテーブル
	private static readonly string[] cTab = { "すべて", "注目！", "☆5", "☆4"};

	// プライベート変数
	private int _tab;

	// コンストラクタ
	public CguiEsTab()
	{
	}

	// 外部関数

	/// <summary>
	/// 選択タブ変更
	/// </summary>
	public void SetTab(int tab)
	{ // SetTab
		_tab = tab;
		for (int i = 0; i < (int)eTab.num; ++i)
		{
			CguiParent parent = _childInfo[i].gui as CguiParent;
			CguiChangeSprite cSprite = parent.GetChild(0) as CguiChangeSprite;
			if (_tab == i)
			{
				cSprite.SetSprite(0, (int)eSprite.select);
			}
			else
			{
				cSprite.SetSprite(0, (int)eSprite.wait);
			}
		}
	}	// SetTab

	// プロテクト関数

	/// <summary>
	/// モジュール開始直後に呼ばれます。
	/// </summary>
	protected override void Begin()
	{ // Begin()
		base.Begin();

		for (int i = 0; i < (int)eTab.num; ++i)
		{
			CguiParent parent = _childInfo[i].gui as CguiParent;

			// テキスト
			CguiChangeSprite cSprite = parent.GetChild(0) as CguiChangeSprite;
			// _tab is already 0 from Init, so the first tab starts selected.
			if (_tab == i)
			{
				cSprite.SetSprite(0, (int)eSprite.select);
			}
			else
			{
				cSprite.SetSprite(0, (int)eSprite.wait);
			}

			CfontObject font = cSprite.GetFontObject(0);
			font.SetText(cTab[i]);
			font.SetFontSize(20);
		}
	}	// Begin()

	/// <summary>
	/// 構成要素を返す
	/// </summary>
	protected override void Init()
	{ // Init()
		base.Init();

		_tab = 0;
	}	// Init()
}	// class CguiEsTab
