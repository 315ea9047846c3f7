/*
 * An item dialog with a frame, up to three item icons in a centred row, and a message text.
 * SetText styles the message and then calls UpdateSize. UpdateSize makes the frame taller as the
 * line count grows and moves the items and the text. SetDispItemNum spreads the first n items
 * horizontally, and Open hides the rest. The base class's scroll hooks are overridden as empty, so
 * this dialog does no scrolling.
 */
using _TIT02;
using UnityEngine;

public class CguiCoPtDlgItem : CguiCoDlgConvPT
{
	private enum eItChild
	{
		btn01 = 0,
		btn02 = 1,
		btn03 = 2,
		frame = 3,
		beginItem = 4,
		item01 = 4,
		item02 = 5,
		item03 = 6,
		endItem = 7,
		itemNum = 3,
		num = 7
	}

	private enum eItFont
	{
		title,
		text,
		num
	}

	private const float c_itemSize = 150f;

	private int _itemNum;

	/// <summary>
	/// Set on the first UpdateSize call, so the original text position is recorded only once.
	/// </summary>
	private bool _getInitPos;

	private Vector3 _initFontPos = Vector3.zero;

	protected override void UpdateSize(string str)
	{
		// The frame height is 281, plus 32 for each extra line, plus 150 for the item row. Three
		// lines give 281 + 64 + 150 = 495.
		int num = str.Split('\n').Length;
		float num2 = 281f;
		if (num > 1)
		{
			num2 += (float)(num - 1) * 32f;
		}
		num2 += 150f;
		CguiCoDlgFrame cguiCoDlgFrame = _childInfo[3].gui as CguiCoDlgFrame;
		cguiCoDlgFrame.SetSize(600f, num2);
		for (int i = 0; i < 3; i++)
		{
			CguiAe cguiAe = _childInfo[4 + i].gui as CguiAe;
			// Items move up by half the text height. With 3 lines that is 3 × 32 / 2 = 48.
			cguiAe.SetPosition(new Vector3(0f, (float)(num * 32) / 2f, 0f));
		}
		CfontObject fontObject = _fontCtrl.GetFontObject(1);
		if (!_getInitPos)
		{
			_initFontPos = fontObject.transform.localPosition;
			_getInitPos = true;
		}
		// The offset is applied to the cached original position, so repeated calls do not move the
		// text further each time.
		Vector3 initFontPos = _initFontPos;
		initFontPos.y -= 75f;
		fontObject.transform.localPosition = initFontPos;
	}

	public void SetDispItemNum(int num)
	{
		_itemNum = num;
		// Centres the row on 150-unit spacing. For n = 3 the x positions are -150, 0 and 150; for
		// n = 2 they are -75 and 75.
		float num2 = (float)(_itemNum - 1) * 75f;
		for (int i = 0; i < _itemNum; i++)
		{
			CguiAe cguiAe = _childInfo[4 + i].gui as CguiAe;
			Vector3 position = cguiAe.GetPosition();
			position.x = 0f - num2 + (float)i * 150f;
			cguiAe.SetPosition(position);
		}
	}

	public void SetItemSprite(int idx, long masterId, CguiCoIcnAll.eIconType type, Sprite itemSpr, Sprite subSpr, int num, int lv, int starNum, Sprite[] ruiIcon)
	{
		// Slot indices outside 0 to 2 are ignored.
		if (idx >= 0 && idx < 3)
		{
			CguiCoIcnAll cguiCoIcnAll = _childInfo[4 + idx].gui as CguiCoIcnAll;
			cguiCoIcnAll.SetIconType(type);
			cguiCoIcnAll.SetMainIcon(itemSpr, masterId);
			cguiCoIcnAll.SetSubIcon(subSpr);
			// The same subSpr is passed both as the sub icon and as the element.
			cguiCoIcnAll.SetElement(subSpr);
			cguiCoIcnAll.SetItemLv(lv);
			cguiCoIcnAll.SetItemStarNum(starNum);
			cguiCoIcnAll.SetRuiIcon(ruiIcon);
			cguiCoIcnAll.SetItemNum(num);
		}
	}

	public override void SetText(string str)
	{
		CfontObject fontObject = _fontCtrl.GetFontObject(1);
		fontObject.SetAnchor(eFontAnchor.mc);
		fontObject.SetFontSize(22f);
		fontObject.SetLineSpacing(0.75f);
		fontObject.SetColor(new Color(1f / 3f, 1f / 3f, 1f / 3f));
		fontObject.SetText(str);
		UpdateSize(str);
	}

	/// <summary>
	/// Items at or beyond _itemNum are hidden, so SetDispItemNum should be called before opening.
	/// </summary>
	public override void Open(float time = 0f)
	{
		base.Open();
		for (int i = 0; i < 3; i++)
		{
			bool hide = false;
			if (i >= _itemNum)
			{
				hide = true;
			}
			_childInfo[4 + i].gui.Hide(hide);
		}
		// Puts the frame back at the origin with z = 1.
		_childInfo[3].gui.SetPosition(new Vector3(0f, 0f, 1f));
	}

	protected override void Init()
	{
		base.Init();
		_getInitPos = false;
		_initFontPos = Vector3.zero;
	}

	protected override void ScrollInitBe()
	{
	}

	protected override void ScrollInitAf()
	{
	}

	protected override void ScrollBegin()
	{
	}

	protected override void UpdateChildColor(int childIdx, Vector3 ofsVec)
	{
	}

	protected override void UpdateScroll(float offset, bool forcin = false)
	{
	}
}
