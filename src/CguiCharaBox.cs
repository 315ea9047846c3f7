/*
 * Scrollable 5-by-5 grid of character icons backed by a per-entry data array. Init lays out the
 * prefab's children as two arrows, 40 icon slots, a scrollbar and a sort button. Each refresh maps
 * the visible slots onto data entries from the scroll offset. Row fades, scrolling and enable
 * changes all set one dirty bit, and Run then recomputes which icon buttons may be pressed.
 */
using UnityEngine;

public class CguiCharaBox : CguiScrollBase
{
	struct sCharaInfo
	{
		public bool use;

		public int id;

		public int lv;

		public Sprite tex;

		public Sprite element;
	}

	enum eChildOrigin
	{
		change = 0,
		arrowUp = 1,
		arrowLow = 2,
		chara = 3,
		scrollBar = 4,
		num = 5
	}

	enum eChild
	{
		arrowUp = 0,
		arrowLow = 1,
		beginChara = 2,
		chara = 41,
		endChara = 42,
		charaNum = 40,
		scrollBar = 42,
		change = 43,
		num = 44
	}

	enum eFlg
	{
		btnEnable = 1
	}

	private const int c_dispCharaNum = 40;

	/// <summary>
	/// One entry per object, sized by InitSetObjectNum; it is indexed by data index, not by slot.
	/// </summary>
	private sCharaInfo[] _charaInfo;

	private bool _preIsScroll;

	private bool _enableBtn;

	/// <summary>
	/// One value per slot, true while that slot's row is fully opaque, so half-faded rows at the
	/// edges cannot be pressed.
	/// </summary>
	private bool[] _alphaEnableBtn;

	private int _updateFlg;

	private int _longPress;

	private eFlowList _prevFlow;

	public void SetPrevFlow(eFlowList prevFlow)
	{
		_prevFlow = prevFlow;
	}

	public int GetDispInfoStartIdx()
	{
		return GetOfsBtnIdx(Offset);
	}

	/// <summary>
	/// Converts the pressed slot to a data index by adding the first shown index; for example, slot
	/// 3 with a start of 10 gives 13. In deck edit, entries marked as used return -1 so they cannot
	/// be picked.
	/// </summary>
	public int GetPushBoxIdx()
	{
		int pushBtn = _menuCtrl.GetPushBtn();
		if (pushBtn != -1)
		{
			pushBtn += GetOfsBtnIdx(Offset);
		}
		if (pushBtn >= 0 && pushBtn < _charaInfo.Length && _charaInfo[pushBtn].use && _prevFlow == eFlowList.deck_edit)
		{
			pushBtn = -1;
		}
		return pushBtn;
	}

	public int GetPressBoxIdx()
	{
		int longPressBtn = _menuCtrl.GetLongPressBtn();
		if (longPressBtn != -1)
		{
			longPressBtn += GetOfsBtnIdx(Offset);
		}
		return longPressBtn;
	}

	public void EnableBtn(bool enable)
	{
		if (_enableBtn != enable)
		{
			_enableBtn = enable;
			_updateFlg |= 1;
		}
	}

	/// <summary>
	/// Stores the sprite and redraws the icon only when the entry falls inside the 40 visible
	/// slots; otherwise the next UpdateMenuIdx shows it.
	/// </summary>
	public void SetCharaIcon(int index, Sprite charaTex)
	{
		if (index >= 0 && index < ObjNum)
		{
			_charaInfo[index].tex = charaTex;
			int num = GetOfsBtnIdx(Offset);
			int num2 = index - num;
			if (num2 >= 0 && num2 < 40)
			{
				CguiCoIcnChara cguiCoIcnChara = _childInfo[2 + num2].gui as CguiCoIcnChara;
				cguiCoIcnChara.SetCharaInfo(_charaInfo[index].id, _charaInfo[index].lv, _charaInfo[index].tex, null);
			}
		}
	}

	public void SetElementIcon(int index, Sprite elementTex)
	{
		if (index >= 0 && index < ObjNum)
		{
			_charaInfo[index].element = elementTex;
			int num = GetOfsBtnIdx(Offset);
			int num2 = index - num;
			if (num2 >= 0 && num2 < 40)
			{
				CguiCoIcnChara cguiCoIcnChara = _childInfo[2 + num2].gui as CguiCoIcnChara;
				cguiCoIcnChara.SetElement(_charaInfo[index].element);
			}
		}
	}

	/// <summary>
	/// Only stores the data; the icon updates on the next UpdateMenuIdx.
	/// </summary>
	public void SetCharaInfo(int index, int id, int lv, Sprite charaTex)
	{
		if (index >= 0 && index < ObjNum)
		{
			_charaInfo[index].id = id;
			_charaInfo[index].lv = lv;
			_charaInfo[index].tex = charaTex;
		}
	}

	public void SetUseIcon(int index, bool use)
	{
		if (index >= 0 && index < ObjNum)
		{
			_charaInfo[index].use = use;
		}
	}

	public override void InitSetObjectNum(int num)
	{
		base.InitSetObjectNum(num);
		_charaInfo = new sCharaInfo[num];
	}

	private void UpdateArrow()
	{
		// With no scroll range, both arrows keep the hidden state set in Open. The up arrow hides
		// at the top (offset 0), and the down arrow hides at or past m_scrollMax.
		if (0 < m_scrollMax)
		{
			bool hide = false;
			bool hide2 = false;
			if (Offset >= (float)m_scrollMax)
			{
				hide2 = true;
			}
			if (Offset == 0f)
			{
				hide = true;
			}
			_childInfo[0].gui.Hide(hide);
			_childInfo[1].gui.Hide(hide2);
		}
	}

	/// <summary>
	/// Fades the edge rows by the scroll fraction within a row, num6 = ofsVec.y / 125. The top row
	/// uses 1 - num6. The sixth, seventh and eighth rows use 0.5*(num6+0.6)+0.5, 0.5*(num6+0.6) and
	/// 0.5*(num6-0.6), where 0.6 is 75/125. With num6 at 0.2 that gives 0.8 for the top row and
	/// 0.9, 0.4 and -0.2 below; all other rows keep 1.
	/// </summary>
	protected override void UpdateChildColor(int childIdx, Vector3 ofsVec)
	{
		float num = 75f / m_objSize.y;
		int num2 = childIdx - m_startScrChildIdx;
		int num3 = m_dispObjColumn * m_dispObjRow;
		int num4 = m_dispObjColumn;
		int num5 = num3;
		float num6 = ofsVec.y / m_objSize.y;
		float num7 = 1f;
		if (num2 < num4)
		{
			num7 = 1f - num6;
			_childInfo[num2 + m_startScrChildIdx].gui.SetMasterColor(new Color(1f, 1f, 1f, num7));
		}
		else if (num5 + m_dispObjColumn + m_dispObjColumn <= num2)
		{
			num7 = 0.5f * (num6 - num);
			_childInfo[num2 + m_startScrChildIdx].gui.SetMasterColor(new Color(1f, 1f, 1f, num7));
		}
		else if (num5 + m_dispObjColumn <= num2)
		{
			num7 = 0.5f * (num6 + num);
			_childInfo[num2 + m_startScrChildIdx].gui.SetMasterColor(new Color(1f, 1f, 1f, num7));
		}
		else if (num5 <= num2)
		{
			num7 = 0.5f * (num6 + num) + 0.5f;
			_childInfo[num2 + m_startScrChildIdx].gui.SetMasterColor(new Color(1f, 1f, 1f, num7));
		}
		// A slot's button is usable only at alpha 1 or more; any change to that raises the dirty
		// bit.
		if (_alphaEnableBtn[childIdx - m_startScrChildIdx] != num7 >= 1f)
		{
			_alphaEnableBtn[childIdx - m_startScrChildIdx] = num7 >= 1f;
			_updateFlg |= 1;
		}
	}

	protected override void UpdateChildDisp(int childIdx, bool isDisp)
	{
		base.UpdateChildDisp(childIdx, isDisp);
		_updateFlg |= 1;
	}

	/// <summary>
	/// Each data index is the start index plus the slot, wrapped into 0..ObjNum-1. C# % keeps the
	/// sign, so with ObjNum 30 a value of -3 stays -3 and 30 is added to give 27, while 32 becomes
	/// 2. Hidden slots are skipped.
	/// </summary>
	protected override void UpdateMenuIdx()
	{
		int num = GetOfsBtnIdx(Offset);
		CguiCoIcnChara cguiCoIcnChara = _childInfo[2 + (m_startSetBtn * m_dispObjColumn + 1)].gui as CguiCoIcnChara;
		for (int i = 0; i < 40; i++)
		{
			int num2 = num + i;
			if (num2 < 0)
			{
				num2 %= ObjNum;
				if (num2 != 0)
				{
					num2 += ObjNum;
				}
			}
			else if (num2 >= ObjNum)
			{
				num2 %= ObjNum;
			}
			cguiCoIcnChara = (_childInfo[2 + i].gui as CguiCoIcnChara);
			if (!(cguiCoIcnChara != null) || !cguiCoIcnChara.GetAe().Visible)
			{
				continue;
			}
			cguiCoIcnChara.SetCharaInfo(_charaInfo[num2].id, _charaInfo[num2].lv, _charaInfo[num2].tex, null);
			if (_charaInfo[num2].use && _prevFlow == eFlowList.deck_edit)
			{
				cguiCoIcnChara.SetUseIcn(true, 0f);
			}
			else
			{
				cguiCoIcnChara.SetUseIcn(false, 0f);
			}
		}
	}

	public override void Open(float time = 0f)
	{
		base.Open(time);
		_childInfo[0].gui.Hide(true);
		_childInfo[1].gui.Hide(true);
		UpdateArrow();
		_updateFlg |= 1;
	}

	protected override void Init()
	{
		// Builds the 44-slot layout before base.Init. The single chara template fills slots 2..41,
		// the arrows go to 0 and 1, the scrollbar to 42 and the sort button to 43.
		CguiObject.sChild[] array = new CguiObject.sChild[44];
		for (int i = 0; i < 40; i++)
		{
			array[2 + i] = _childInfo[3];
		}
		array[1] = _childInfo[2];
		array[0] = _childInfo[1];
		array[43] = _childInfo[0];
		array[42] = _childInfo[4];
		// Chosen so that posZ plus the parent's local z comes to -470 for both arrows.
		array[1].posZ = -470f - array[1].parent.localPosition.z;
		array[0].posZ = -470f - array[0].parent.localPosition.z;
		SetChildInfoArray(array);
		base.Init();
		m_objScrType = eScrollType.vertical;
		m_dispObjColumn = 5;
		m_dispObjRow = 5;
		m_scrStartDragOfsX = 4;
		m_scrStartDragOfsY = 4;
		m_objSize = new Vector2(115f, 125f);
		m_duplicateChild = true;
		m_startScrChildIdx = 2;
		m_endScrChildIdx = 41;
		_enableBtn = true;
	}

	protected override void Begin()
	{
		base.Begin();
		CguiCoMnScrollbar cguiCoMnScrollbar = _childInfo[42].gui as CguiCoMnScrollbar;
		SetScrollBar(cguiCoMnScrollbar.GetScrollBar());
		cguiCoMnScrollbar.SetSize(700);
		if (_menuCtrl != null)
		{
			_alphaEnableBtn = new bool[40];
			_menuCtrl.InitSetBtnNum(40);
			for (int i = 0; i < 40; i++)
			{
				_alphaEnableBtn[i] = true;
				_menuCtrl.SetBtnInfo(i, _childInfo[2 + i].gui.GetButtonCtrl(), i);
				CguiCoIcnChara cguiCoIcnChara = _childInfo[2 + i].gui as CguiCoIcnChara;
				cguiCoIcnChara.SetBtnUse(true);
			}
		}
		CguiCoBtnChange cguiCoBtnChange = _childInfo[43].gui as CguiCoBtnChange;
		cguiCoBtnChange.SetType(CguiCoBtnChange.eType.sort);
	}

	protected override void Run()
	{
		base.Run();
		bool flag = IsScroll();
		UpdateArrow();
		if (_preIsScroll != flag)
		{
			_preIsScroll = flag;
			_updateFlg |= 1;
		}
		// Recomputes every slot's enable from the scroll, global, alpha and visibility states; the
		// mask -2 clears only bit 1.
		if ((_updateFlg & 1) != 0)
		{
			_updateFlg &= -2;
			for (int i = 0; i < 40; i++)
			{
				CguiCoIcnChara cguiCoIcnChara = _childInfo[2 + i].gui as CguiCoIcnChara;
				if (cguiCoIcnChara != null)
				{
					cguiCoIcnChara.SetBtnEnable(!_preIsScroll && _enableBtn && _alphaEnableBtn[i] && cguiCoIcnChara.GetAe().Visible);
				}
			}
		}
	}
}
