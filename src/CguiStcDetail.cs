/*
 * Scrolling list that shows a multi-line text one line per row, using 18 copies of one text child
 * that are refilled from the stored lines as the view scrolls. SetText splits the text and sizes
 * the scroll range. Open runs the one-time Begin before opening and then redraws from the top.
 * Every scroll step comes back through UpdateMenuIdx to UpdateText.
 */
using UnityEngine;

public class CguiStcDetail : CguiScrollBase
{
	/// <summary>
	/// Child layout after Init expands it; eOriginChild describes the layout before, with one text
	/// child and one scroll bar.
	/// </summary>
	private enum eChild
	{
		text,
		scrollbar = text + cLIST_ITEM_MAX,
		num = scrollbar +1,
	}
	private enum eOriginChild
	{
		text,
		scrollbar,
		num,
	}
	
	private const int cLIST_ITEM_MAX = 18;

	private string[] _textList;
	private bool _begin;
	
	public CguiStcDetail ()
	{
	}
	
	public void SetText(string text)
	{
		_textList = null;
		
		if (!string.IsNullOrEmpty(text))
		{
			Cstring.SplitCodeNewLine (out _textList, text, System.StringSplitOptions.RemoveEmptyEntries);
		}
		
		if (_textList != null)
		{
			InitSetObjectNum(_textList.Length);
		}
		else
		{
			InitSetObjectNum(0);
		}
	}
	
	public override void Open (float time = 0.0f)
	{
		Begin ();

		base.Open (time);
		
		Offset = GetHeightToIndexInfo (0);
		UpdateSetInfo ();
		UpdateScrollInfo ();
		UpdateText();
	}
	
	protected override void Init ()
	{
		int i;
		
		System.Collections.Generic.List<CguiObject.sChild> childList = new System.Collections.Generic.List<CguiObject.sChild>();
		_childInfo[(int)eOriginChild.text].posZ = -12f;
		
		for (i=0 ; i<_childInfo.Length ; ++i)
		{
			childList.Add(_childInfo[i]);
		}
		
		// Inserting 17 copies at index 1 leaves 18 text entries at 0 to 17 and pushes the scroll
		// bar to 18, which is why Begin reads it at cLIST_ITEM_MAX.
		for (i=0 ; i<cLIST_ITEM_MAX-1 ; ++i)
		{
			childList.Insert(1, _childInfo[(int)eOriginChild.text]);
		}
		
		SetChildInfoArray(childList.ToArray());
		
		base.Init ();
		
		m_objScrType = CguiScrollBase.eScrollType.vertical;
		
		m_initObjPos = new Vector3 ( 0f, 10f, 0f );
		m_dispObjRow = cLIST_ITEM_MAX-1;
		m_dispObjColumn = 1;
		
		m_objSize = new Vector2 ( 100f, 31f );
		
		m_startScrChildIdx = 0;
		m_endScrChildIdx = cLIST_ITEM_MAX-1;
		m_duplicateChild = true;
		
		m_scrStartDragOfsX = 20;
		m_scrStartDragOfsY = 20;
		m_onePowerOfs = 50;
	}
	
	protected override void UpdateMenuIdx()
	{
		UpdateText ();
	}
	
	public int GetScrIdx()
	{
		return GetOfsBtnIdx (Offset);
	}

	public void PosReset()
	{
		Offset = GetHeightToIndexInfo (0);
		UpdateSetInfo();
	}
	
	/// <summary>
	/// Runs its setup once; the flag lets Open call it on every opening without repeating it.
	/// </summary>
	protected override void Begin()
	{
		if(_begin)
		{
			return;
		}
		_begin = true;
		base.Begin ();
		int i;
		
		CguiScrollBarBase scrljump = _childInfo[cLIST_ITEM_MAX].gui as CguiScrollBarBase;
		SetScrollBar(scrljump);
		// スクロールバーのタイプHorizontal
		scrljump.SetScrollType(false);
		// スクロールバーのサイズ
		scrljump.SetScrollBarSize(500);
		
		SetScrollPad(GetButtonCtrl());
		
		CfontObject fontObj;
		Color32 color = new Color32(85, 85, 85, 255);
		Color32 outline = (Color32)Color.white;
		Vector2 ofsSize = new Vector2(2f, 2f);
		for (i=0 ; i<cLIST_ITEM_MAX ; ++i)
		{
			CguiChangeSprite changeSprite = _childInfo[i].gui as CguiChangeSprite;
			fontObj = changeSprite.GetFontObject(0);
			
			fontObj.SetAnchor( eFontAnchor.ml );
			fontObj.SetOutline(true);
			fontObj.SetFontSize(22f);
			fontObj.SetColor((Color)color);
			fontObj.SetOutlineColor((Color)outline);
			fontObj.SetOutlineOffset(ofsSize);
		}
	}
	
	public void UpdateText()
	{
		for (int i=0 ; i<cLIST_ITEM_MAX ; ++i)
		{
			int idx = i + GetScrIdx();
			if (_textList != null && idx < _textList.Length)
			{
				CguiChangeSprite changeSprite = _childInfo[i].gui as CguiChangeSprite;
				
				changeSprite.SetFont(0, _textList[idx], 22f, eFontAnchor.ml);
			}
		}
	}
}
