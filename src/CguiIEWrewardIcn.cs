/*
 * One row of the reward list: an item icon child, a title child with its own font, title and stamp
 * layers, and name and explanation fonts. CguiIEWrewardSet refills it on every refresh through
 * SetTitle, SetText, SetItem, SetElement, SetNowReward and the two layer switches. Begin sets font
 * size, anchor and outline for the title, name and explanation text once.
 */
using UnityEngine;

/// <summary>
///		ミッション受け取り可能な報酬一覧表示
///	</summary>
public class CguiIEWrewardIcn : CguiAe
{
	enum eChild
	{
		item,			// アイテムアイコン
		title,			// タイトル
	}

	enum eLayer
	{
		title,			// タイトル
		stamp,			// スタンプ
	}

	enum eFont
	{
		name,			// 名称
		ex1,			// 説明
		ex2,
	}

	/// <summary>
	/// タイトル表示の有効設定
	/// </summary>
	/// <param name="enable">If set to <c>true</c> enable.</param>
	public void SetEnableTitle(bool enable)
	{
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.title), enable);
	}

	/// <summary>
	///	受け取り済み項目のスタンプの表示設定
	/// </summary>
	/// <param name="enable">有効かどうか</param>
	public void SetEnableStamp(bool enable)
	{
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.stamp), enable);
	}

	/// <summary>
	/// アイテム情報を表示します
	/// </summary>
	/// <param name="sp">Sp.</param>
	/// <param name="id">Identifier.</param>
	/// <param name="num">Number.</param>
	/// <param name="iconType">Icon type.</param>
	/// <param name="star">レア度</param>
	public void SetItem(UnityEngine.Sprite sp, int id, int num, CguiCoIcnAll.eIconType iconType, int star = 0)
	{
		CguiCoIcnAll item = _childInfo[(int)eChild.item].gui as CguiCoIcnAll;
		item.SetIconType(iconType);
		item.SetMainIcon(sp, id);
		item.SetItemNum(num);
		// A star count of 0 or more is passed on with true; a negative count skips the star call
		// entirely.
		if(0 <= star)
		{
			item.SetItemStarNum(star, true);
		}
	}

	/// <summary>
	/// 属性アイコンを表示します
	/// </summary>
	/// <param name="element">Element.</param>
	public void SetElement(Sprite element)
	{
		CguiCoIcnAll item = _childInfo[(int)eChild.item].gui as CguiCoIcnAll;
		item.SetElement(element);
	}

	/// <summary>
	/// タイトルテキストを設定します
	/// </summary>
	/// <param name="title">Title.</param>
	public void SetTitle(string title)
	{
		CguiChangeSprite cs = _childInfo[(int)eChild.title].gui as CguiChangeSprite;
		CfontObject obj = cs.GetFontObject(0);
		obj.SetText(title);
	}

	/// <summary>
	/// 文字列設定
	/// </summary>
	public void SetText(string name, string explain)
	{
		CfontObject obj;

		// name
		obj = _fontCtrl.GetFontObject((int)eFont.name);
		obj.SetText(name);

		// 説明文
		obj = _fontCtrl.GetFontObject((int)eFont.ex1);
		// Only the name and ex1 fonts are written here; ex2 is never set by this class.
		obj.SetText(explain);
	}

	public void SetNowReward(bool active)
	{
		CguiChangeSprite cs = _childInfo[(int)eChild.title].gui as CguiChangeSprite;
		// Toggles layer 0 of the title child, separate from the title layer switched by
		// SetEnableTitle.
		cs.SetLayerActive(0, active);
	}

	protected override void Begin()
	{
		base.Begin();

		// フォントの初期化
		CguiChangeSprite csTitle = _childInfo[(int)eChild.title].gui as CguiChangeSprite;
		CfontObject obj;

		obj = csTitle.GetFontObject(0);
		obj.SetFontSize(18);
		obj.SetAnchor(eFontAnchor.ml);
		obj.SetOutline(true);
		obj.SetOutlineOffset(new Vector2(1.0f, 1.0f));
		// Each byte is divided by 255 because Color takes components from 0 to 1.
		obj.SetOutlineColor(new Color(0x00 / 255.0f, 0x0a / 255.0f, 0x3f / 255.0f));

		// name
		obj = _fontCtrl.GetFontObject((int)eFont.name);
		obj.SetFontSize(18);
		obj.SetAnchor(eFontAnchor.ml);
		obj.SetOutline(true);
		obj.SetOutlineOffset(new Vector2(1.0f, 1.0f));
		obj.SetOutlineColor(new Color(0x00 / 255.0f, 0x0a / 255.0f, 0x3f / 255.0f));

		// 説明文
		obj = _fontCtrl.GetFontObject((int)eFont.ex1);
		obj.SetFontSize(16);
		obj.SetAnchor(eFontAnchor.ul);
		obj.SetLineSpacing(0.62f);
		obj.SetOutline(true);
		obj.SetOutlineOffset(new Vector2(1.0f, 1.0f));
		obj.SetOutlineColor(new Color(0x00 / 255.0f, 0x0a / 255.0f, 0x3f / 255.0f));

		// Keeps x and z of the explanation text and sets only its local y to 13.
		Vector3 pos = obj.transform.localPosition;
		pos.y = 13;
		obj.transform.localPosition = pos;
	}
}
