/*
 * Drives a vertically scrolling list of six status cards that are reused as the view scrolls; each
 * card holds a status button, a god icon and a chara icon. Init widens the child table so card
 * slots 0 to 5 come first. Begin then registers all eighteen card controls with the menu control.
 * The scroll base calls back into UpdateMenuIdx, Run and CalcStartMove to enable, disable or clear
 * those controls as scrolling starts and stops. Callers fill each slot through the Set methods and
 * poll GetPushBtn and GetUpdataFlag.
 */
using System.Collections.Generic;
using UnityEngine;

public class CguiHeSelect : CguiScrollBase
{
	/// <summary>
	/// Number of card slots in the child table; GetViewMax and BoardBtnClera use the same count as
	/// a literal 6.
	/// </summary>
	private const int cITEM_MAX = 6;

	/// <summary>
	/// Raised by UpdateMenuIdx and cleared only when GetUpdataFlag reads it.
	/// </summary>
	private bool _updataFlg;
	/// <summary>
	/// Scrolling state seen on the previous Run, so button enables change only on a transition.
	/// </summary>
	private bool _prevScroll;

    //カスタムイベント
    public enum eBtn
	{
		/// <summary>
		/// Event ids: status buttons take status plus slot (2 to 7), god icons take 8 to 13 and
		/// chara icons 14 to 19, so any id of 8 or more comes from an icon.
		/// </summary>
		sort,
		change,
		status,
		godIcon = 8,
		charaIcon = 14,

		num = 15
	};

	private enum eChild
	{
		/// <summary>
		/// After Init inserts five copies of statusItem, slots 0 to 5 are cards and the later
		/// entries sit five places further on, which is why lookups of them add 5.
		/// </summary>
		statusItem,
		scrollBar,
		summary,
		change,

		num
	}

	public CguiHeSelect()
	{

	}

	protected override void Init()
	{
		List<CguiObject.sChild> tmpChild = new List<CguiObject.sChild>();
		for (int i = 0; i < _childInfo.Length; ++i) {
			tmpChild.Add(_childInfo[i]);
		}
		// Inserting at index 1 five times turns the single statusItem entry into six adjacent
		// ones; e.g. statusItem, scrollBar, summary, change becomes six statusItems followed by
		// scrollBar at 6, summary at 7 and change at 8.
		for (int i = 0; i < 5; ++i) {
			tmpChild.Insert(1, _childInfo[(int)eChild.statusItem]);
		}
		// The widened array is installed before base.Init so the base sees all six card slots.
		SetChildInfoArray(tmpChild.ToArray());
        base.Init();
		m_objScrType = CguiScrollBase.eScrollType.vertical;

		// Five visible rows against six card slots; children 0 to 5 form the scrolled range, with
		// m_duplicateChild set.
		m_dispObjRow = 5;
        //1列のみ
        m_dispObjColumn = 1;

		m_objSize = new Vector2(580.0f, 152.0f);
		m_startScrChildIdx = 0;
		m_endScrChildIdx = 5;
		m_duplicateChild = true;
		m_scrStartDragOfsX = 20;
		m_scrStartDragOfsY = 20;
		m_onePowerOfs = 50;
		m_ofsScrEnd = 30.0f;
	}

	protected override void Begin()
	{
		base.Begin();

		// scrollBarを渡す
		CguiCoMnScrollbar scroll = _childInfo[(int)eChild.scrollBar + 5].gui as CguiCoMnScrollbar;
		SetScrollBar(scroll.GetScrollBar());

        //scrollBarの長さを設定
        scroll.SetSize(700);

		// Eighteen entries: indices 0 to 5 are status buttons, 6 to 11 god icons and 12 to 17
		// chara icons, each given its eBtn event id.
		_menuCtrl.InitSetBtnNum(cITEM_MAX * 3);
		for( int i = 0; i < cITEM_MAX; i++ )
		{
			_menuCtrl.SetBtnInfo(i, _childInfo[i + (int)eChild.statusItem].gui.GetButtonCtrl(), (int)eBtn.status + i);
		}
        for (int i = 0; i < cITEM_MAX; i++)
        {
            CguiHePramBtn btn = _childInfo[i + (int)eChild.statusItem].gui as CguiHePramBtn;
            _menuCtrl.SetBtnInfo(i + 6, btn.GetGodIconCtrl(), (int)eBtn.godIcon + i);
        }
        for (int i = 0; i < cITEM_MAX; i++)
        {
            CguiHePramBtn btn = _childInfo[i + (int)eChild.statusItem].gui as CguiHePramBtn;
            _menuCtrl.SetBtnInfo(i + 12, btn.GetCharaIconCtrl(), (int)eBtn.charaIcon + i);
        }

		//ボタンの種類を設定
		CguiCoBtnDetail sortButton = _childInfo[(int)eChild.summary + 5].gui as CguiCoBtnDetail;
		// The summary slot holds the sort button, whose press GetPushBtn reports as 0.
		sortButton.SetType(CguiCoBtnDetail.eType.sort);
	}

	public override void Open(float time = 0.0f)
	{
		base.Open(time);
		_childInfo[(int)eChild.summary + 5].gui.SetPosition(new Vector3(0, 0.0f, -200.0f));
		_childInfo[(int)eChild.change + 5].gui.SetPosition(new Vector3(0, 0.0f, -200.0f));
	}

	protected override void UpdateMenuIdx()
	{
    	// Slots whose data index GetScrIdx() plus i reaches ObjNum are disabled outright; the rest
    	// are enabled only while not scrolling. E.g. with 3 items at scroll index 0, slots 3 to 5
    	// stay disabled.
    	_updataFlg = true;
		for( int i = 0; i < cITEM_MAX; i++ )
		{
			int idx = GetScrIdx() + i;
			if( idx < ObjNum )
			{
				bool scrFlg = IsScroll();
				_childInfo[(int)eChild.statusItem + i].gui.GetButtonCtrl().SetBtnEnable(!scrFlg);
                CguiHePramBtn btn = _childInfo[(int)eChild.statusItem + i].gui as CguiHePramBtn;
                btn.GetGodIconCtrl().SetBtnEnable(!scrFlg);
                btn.GetCharaIconCtrl().SetBtnEnable(!scrFlg);
			}
			else
			{
				_childInfo[(int)eChild.statusItem + i].gui.GetButtonCtrl().SetBtnEnable(false);
                CguiHePramBtn btn = _childInfo[(int)eChild.statusItem + i].gui as CguiHePramBtn;
                btn.GetGodIconCtrl().SetBtnEnable(false);
                btn.GetCharaIconCtrl().SetBtnEnable(false);
			}
		}
	}

	protected override void UpdateChildColor(int childIdx, Vector3 ofsVec)
	{
		// Fades the top row out and the bottom row in by the offset within one 152-pixel card:
		// ofs.y 114 gives rate 0.75 and top alpha 1-(0.25)*2 = 0.5, while a bottom card at rate
		// 0.25 gets alpha 0.5; rows in between are not touched.
		int realidx = childIdx - m_startScrChildIdx;
		int dispNum = m_dispObjColumn * m_dispObjRow;
		int dispColumn = m_dispObjColumn;
		int argStartScrChildIdx = dispNum + m_startSetBtn;
		float scrOfsRate = ofsVec.y / m_objSize.y;
		float colorRate = 1.0f;
	
		if( realidx < dispColumn )
		{
			if( scrOfsRate > 0.5 )
			{
				colorRate = 1 - (scrOfsRate - 0.5f) * 2;
			}
			_childInfo[realidx + m_startScrChildIdx].gui.SetMasterColor( new Color(1.0f, 1.0f, 1.0f, colorRate ) );
		}
		else if( argStartScrChildIdx <= realidx )
		{
			// Rows from dispNum plus m_startSetBtn onward count as the lower edge.
			if( scrOfsRate < 0.5 )
			{
				colorRate = scrOfsRate * 2;
			}
			_childInfo[realidx + m_startScrChildIdx].gui.SetMasterColor( new Color(1.0f, 1.0f, 1.0f, colorRate ) );
		}

	}

	protected override void Run()
	{
		base.Run();

		// Acts only when scrolling starts or stops; slots past ObjNum keep the disabled state
		// UpdateMenuIdx gave them.
		bool scrFlg = IsScroll();
		if( _prevScroll != scrFlg )
		{
			_prevScroll = scrFlg;

			for( int i = 0; i < cITEM_MAX; i++ )
			{
				int idx = GetScrIdx() + i;
				if( idx < ObjNum )
				{
					_childInfo[(int)eChild.statusItem + i].gui.GetButtonCtrl().SetBtnEnable(!scrFlg);
                    // Icons on every card follow the status buttons.
                    CguiHePramBtn btn = _childInfo[i + (int)eChild.statusItem].gui as CguiHePramBtn;
                    btn.GetGodIconCtrl().SetBtnEnable(!scrFlg);
                    btn.GetCharaIconCtrl().SetBtnEnable(!scrFlg);
				}
			}
		}
	}

	protected override void CalcStartMove()
	{
		for( int i = 0; i < cITEM_MAX; i++ )
		{
			// When a scroll move begins, pressed state is cleared on all three controls of every
			// card so a press does not carry into the drag.
			_childInfo[(int)eChild.statusItem + i].gui.GetButtonCtrl().Clear();
            // Icon state on every card is cleared here.
            CguiHePramBtn btn = _childInfo[i + (int)eChild.statusItem].gui as CguiHePramBtn;
            btn.GetGodIconCtrl().Clear();
            btn.GetCharaIconCtrl().Clear();
		}
	}

	public int GetScrIdx()
	{
		// Slot 0 shows data index GetScrIdx(); slot i shows GetScrIdx() plus i.
		return GetOfsBtnIdx(Offset);
	}

	public void SetPad(CbuttonCtrl pad)
	{
		SetScrollPad(pad);
	}

	public void SetItemNum(int num)
	{
		// Order matters: set the count, reset the offset to the top, recompute placement, then
		// re-evaluate which card controls are enabled.
		InitSetObjectNum(num);
		Offset = GetHeightToIndexInfo(0);
		UpdateSetInfo();
		UpdateMenuIdx();
	}

	public int GetPushBtn()
	{
		// Returns 0 for sort and 1 for change (change wins if both report), matching eBtn.sort and
		// eBtn.change. Otherwise it returns a long press, but only on an icon (id 8 or more).
		// Failing that, it returns any plain press, or -1 when nothing was pushed.
		int btn = -1;

		CguiCoMnButton button = _childInfo[(int)eChild.summary + 5].gui as CguiCoMnButton;
		if( button.GetMenuCtrl().GetPushBtn() != -1 )
		{
			btn = 0;
		}
		button = _childInfo[(int)eChild.change + 5].gui as CguiCoMnButton;
		if( button.GetMenuCtrl().GetPushBtn() != -1 )
		{
			btn = 1;
		}
		if( btn == -1)
		{
			btn = _menuCtrl.GetLongPressBtn();
            if (btn < (int)eBtn.godIcon)
            {
                btn = -1;
            }
		}
		if( btn == -1)
		{
			btn = _menuCtrl.GetPushBtn();
		}

		return btn;
	}

	public int GetViewMax()
	{
		// Matches cITEM_MAX.
		return 6;
	}

	//_updataFlgを返して、FALSE したい。
	public bool GetUpdataFlag()
	{
		// Read-and-reset: a second call returns false until UpdateMenuIdx runs again.
		bool bFlg = _updataFlg;
		_updataFlg = false;
		return bFlg;
	}

    public void SetUserDataInit(int idx)
    {
        // idx here and in the other Set methods is a card slot 0 to 5, not a data index.
        CguiHePramBtn btn = _childInfo[(int)eChild.statusItem + idx].gui as CguiHePramBtn;
        btn.InitText();
    }

    public void SetChara(int idx, int id, Sprite charaTex, int charaLv, Sprite ele)
    {
        CguiHePramBtn btn = _childInfo[(int)eChild.statusItem + idx].gui as CguiHePramBtn;
        btn.SetChara(id, charaTex, charaLv, ele);
    }
    public void SetGod(int idx, Sprite godTex, int godLv, int rare, Sprite elemetn, int godId)
    {
        CguiHePramBtn btn = _childInfo[(int)eChild.statusItem + idx].gui as CguiHePramBtn;
        btn.SetGod(godTex, godLv, rare, elemetn, godId);
    }

    public void SetShotIcon(int idx, Sprite str, Sprite coopStr)
    {
        CguiHePramBtn btn = _childInfo[(int)eChild.statusItem + idx].gui as CguiHePramBtn;
        btn.SetShotIcon(str, coopStr);
    }

    public void SetRuiIcon(int idx, params Sprite[] ruiIcon)
    {
        CguiHePramBtn btn = _childInfo[(int)eChild.statusItem + idx].gui as CguiHePramBtn;
        btn.SetGodRui(ruiIcon);
    }

    public void SetData(int idx, 
        int rank, string name, int hp, float speed, int def, int friendPt, int moveType,
         int str, int hitNum, int strcoop, int chitNum,
         string skillName, int skillTurn, CguiHePram.eState state)
    {
        CguiHePramBtn btn = _childInfo[(int)eChild.statusItem + idx].gui as CguiHePramBtn;
        btn.SetData(rank, name, hp, speed, def, friendPt, moveType,
            str, hitNum, strcoop, chitNum,
            skillName, skillTurn, state);
    }

    public void SetIconEnable(bool flg)
    {
        for (int i = 0; i < cITEM_MAX; i++)
        {
            CguiHePramBtn btn = _childInfo[(int)eChild.statusItem + i].gui as CguiHePramBtn;
            btn.SetGodIconEnable(flg);
            btn.SetCharaIconEnable(flg);
        }

    }

    public void SetIconEventSystem(prironor.ui.CmtUIEventSystem system)
    {
        for (int i = 0; i < cITEM_MAX; i++)
        {
            CguiHePramBtn btn = _childInfo[(int)eChild.statusItem + i].gui as CguiHePramBtn;
            btn.GetGodIconCtrl().SetEventSystem(system);
            btn.GetCharaIconCtrl().SetEventSystem(system);
        }

    }

    public void SetType(CguiHePram.eType type)
    {
        for (int i = 0; i < cITEM_MAX; i++)
        {
            CguiHePramBtn btn = _childInfo[(int)eChild.statusItem + i].gui as CguiHePramBtn;
            btn.SetType(type);
        }
    }

    /*
     * クリア
     */
    public void BoardBtnClera()
    {
        // Clears only the status buttons; icon controls keep their state, unlike in CalcStartMove.
        for (int i = 0; i < 6; ++i)
        {
            _childInfo[(int)eChild.statusItem + i].gui.GetButtonCtrl().Clear();
        }
    }
}
