using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイコン欄
/// </summary>
public class CguiEsDetail : CguiChangeSprite
{ // class CguiEsDetail
	// メンバ定義	

	//! レイヤー管理
	private enum eLayer
	{ // enum eLayer
		stamp = 0,
	};

	//! 文字管理
	private enum eFont
	{ // enum eFont
		title = 0,
		text,
	};

	// プライベート変数

	//! ウィンドウまとめて設置する数から詳細初期数
	private int _num;

	//! 定数
	private const int cIconRow = 4;
	/// <summary>
	/// 52 slots, which is 13 rows of 4 icons.
	/// </summary>
	private const int cIconMax = 4 * 13;
	

	// コンストラクタ
	public CguiEsDetail()
	{
	}

	// 外部関数

	/// <summary>
	/// 説明表示
	/// </summary>
	public void SetDate(string[] date)
	{ // SetDate
		int i;
		string str = string.Empty;
		for (i = 0; i < date.Length; i++)
		{
			// Every entry, the last one included, is followed by a line break.
			str = str + date[i] + "\n";
		}
		CfontObject font = GetFontObject((int)eFont.text);
		if (font != null)
		{
			font.SetAnchor(eFontAnchor.ul);
			font.SetText(str);
		}
	}	// SetDate

	/// <summary>
	/// 神疑似挿入
	/// </summary>
	public void SetGod(int idx, int rare, Sprite icon, Sprite element, int godID)
	{ // SetGod
		CguiCoIcnGod item = _childInfo[idx].gui as CguiCoIcnGod;
		if (item != null)
		{
			item.SetGod(icon, godID);
			item.SetRare(rare, true);
			item.SetElement(element);
		}
	}	// SetGod

	/// <summary>
	/// 神アイコンアップデート
	/// </summary>
	public void SetGodIcon(int idx, Sprite sp, int godID)
	{ // SetGodIcon
		CguiCoIcnGod item = _childInfo[idx].gui as CguiCoIcnGod;
		if (item != null )
		{ 
            item.SetGod(sp, godID);
		}
	}	// SetGodIcon

	/// <summary>
	/// アイテム
	/// </summary>
	/// <param name="idx">対象の番号</param>
	/// <param name="val">値</param>
	/// <param name="text">タイトル</param>
	/// <param name="icon">アイコン</param>
	/// <param name="stamp">優先表示スタンプ表示非表示</param>
	/// <param name="itemID">アイテムの種類</param>
	public void SetItem(int idx, int val, string text, Sprite icon, bool stamp, int itemID)
	{ // SetItem
		CguiCoItemSet item = _childInfo[idx].gui as CguiCoItemSet;
		if (item != null)
		{
			item.SetItem(icon, itemID, eItemCategory.mat);
			item.SetValue(val);
			// The stamp layer belongs to this whole panel, not to the slot, so the last call
			// decides whether it shows.
			_ae.SetLayerActive(ConvLayerIdx((int)(eLayer.stamp)), stamp);
		}

		CfontObject font = GetFontObject((int)eFont.text);
		if (font != null)
		{
			// Only slot 0 supplies the heading text; for later slots the text is cleared.
			if (idx > 0)
			{
				text = string.Empty;
			}
			font.SetAnchor(eFontAnchor.ml);
			font.SetText(text);
		}
	}	// SetItem

	/// <summary>
	/// アイテムのアイコン更新
	/// </summary>
	/// <param name="idx"></param>
	/// <param name="sp"></param>
	/// <param name="itemID"></param>
	public void SetItemIcon(int idx, Sprite sp, int itemID)
	{ // SetItemIcon
		CguiCoItemSet item = _childInfo[idx].gui as CguiCoItemSet;
		if (item != null)
		{
			item.SetItem(sp, itemID, eItemCategory.mat);
		}
	}	// SetItemIcon

	/// <summary>
	/// 初期描画数
	/// </summary>
	public void SetNum(int num)
	{ // SetNum
		_num = num;
	}	// SetNum
	
	// プロテクト関数

	/// <summary>
	/// ウィンドウ開放
	/// </summary>
	/// <param name="time"></param>
	public override void Open(float time = 0)
	{ // Open
		base.Open(time);
		// 欄を減らす
		if (_childInfo.Length > 0)
		{
			for (int i = 0; i < _childInfo.Length; i++)
			{
				// Slots from _num onward are hidden; the first _num slots keep whatever visibility
				// they already had.
				if (i >= _num)
				{
					_childInfo[i].gui.Hide(true);
				}
			}
		}		
	}	// Open()
    
	/// <summary>
	/// 構成要素を返す
	/// </summary>
	protected override void Init()
	{ // Init()
		if ( _childInfo.Length > 0 )
		{
			List<CguiObject.sChild> CguiObjList = new List<CguiObject.sChild>();

			// Only a panel whose first child is a god or item icon is expanded to cIconMax copies
			// of it; other panels such as the schedule keep their children.
			CguiCoIcnGod godcheck = _childInfo[0].gui as CguiCoIcnGod;
			CguiCoItemSet itemcheck = _childInfo[0].gui as CguiCoItemSet;
			if (godcheck != null || itemcheck != null )
			{
				for (int i = 0; i < cIconMax; i++)
				{
					CguiObjList.Add(_childInfo[0]);
				}

				SetChildInfoArray(CguiObjList.ToArray());
			}			
		}

		base.Init();
	}	// Init()

	/// <summary>
	/// モジュール開始直後に呼ばれます
	/// </summary>
	protected override void Begin()
	{ // Begin()
		base.Begin();

		// 座標設定
		if ( _childInfo != null )
		{
			for (int i = 0; i < _childInfo.Length; ++i)
			{
				// Grid of 4 columns spaced 120 apart and rows 125 apart. Example: slot 5 sits at
				// (120, -125).
				Vector3 pos = new Vector3(120.0f * (i % cIconRow), -125.0f * (i / cIconRow));
				_childInfo[i].gui.SetPositionXY(pos);
			}
		}

		CfontObject font = GetFontObject((int)eFont.title);
		if (font != null)
		{
			font.SetAnchor(eFontAnchor.ml);
			font.SetFontSize(18.0f);
		}

		font = GetFontObject((int)eFont.text);
		if (font != null)
		{
			font.SetFontSize(18.0f);
			font.SetColor(new Color(0.33333333333333333333333333333333f,
									0.33333333333333333333333333333333f,
									0.33333333333333333333333333333333f));
		}
	}	// Begin()
}	// class CguiEsDetail
