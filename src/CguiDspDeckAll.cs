/*
 * Shows a horizontally scrolling, wrapping carousel of deck panels with a row of selection points,
 * left and right arrows, a status switch button and a detail button. Callers size the deck store
 * with InitSetObjectNum and fill it through the SetDeck, SetAtk and SetGod setters; setters that
 * set bit 1 of _updateFlg make the next Run copy the data into the three visible CguiDsDspDeck
 * panels through UpdateMenuIdx. Init duplicates template children before base initialisation,
 * Begin wires the point buttons into the menu controller, and Run handles pad presses, point taps,
 * drag-end sounds and the status switch each frame.
 */
using UnityEngine;

public class CguiDspDeckAll : CguiScrollBase
{
	/// <summary>
	/// Indexes into the menu controller's buttons: ten selection points, numbered 0 to 9.
	/// </summary>
	protected enum eBtnIdx
	{
		beginPoint,
		endPoint = 10,
		pointNum = 10,
		num = 10
	}

	/// <summary>
	/// Layout of the expanded child array built by SettingDuplicateChild: slots 0-2 are deck
	/// panels, 3 and 4 the arrows, 5-14 the ten selection points, 15 the switch button and 16 the
	/// detail button.
	/// </summary>
	protected enum eChild
	{
		beginDeck,
		endDeck = 3,
		deckNum = 3,
		arrowL = 3,
		arrowR,
		beginPoint = 5,
		endPoint = 15,
		pointNum = 10,
		btnSwitch = 15,
		btnDetail = 16,
		num = 17
	}

	/// <summary>
	/// Order of the template children before duplication; SettingDuplicateChild copies from these
	/// indices, with 4 as the deck panel template and 5 as the point template.
	/// </summary>
	private enum eOriginChild
	{
		btnSwitch,
		btnDetail,
		arrowL,
		arrowR,
		deck,
		point,
		num = 6
	}

	private enum ePad
	{
		left,
		right,
		num = 2
	}

	/// <summary>
	/// Bit values for _updateFlg; menu (1) asks Run to refresh the visible panels.
	/// </summary>
	protected enum eUpdateFlg
	{
		menu = 1
	}

	/// <summary>
	/// Cached display data for one deck; InitSetObjectNum gives each of its three arrays four
	/// entries, one per character, god and attack slot.
	/// </summary>
	protected struct sDeckInfo
	{
		public bool main;

		public string name;

		public int hp;

		public int defence;

		public int luck;

		public int virtue;

		public CguiDspDeckAll.sCharaInfo[] charaInfo;

		public CguiDspDeckAll.sGodInfo[] godInfo;

		public CguiDspDeckAll.sAttackInfo[] attackInfo;
	}

	protected struct sCharaInfo
	{
		public bool combiEffect;

		public int id;

		public int lv;

		public Sprite tex;

		public Sprite element;
	}

	protected struct sGodInfo
	{
		public int lv;

		public int id;

		public int rare;

		public Sprite tex;

		public Sprite element;

		public Sprite[] rui;
	}

	protected struct sAttackInfo
	{
		public Sprite element;

		public int shotAtk;

		public int shotElement;

		public int throwAtk;

		public int throwElement;

		public int rotAtk;

		public int rotElement;

		public Sprite mainAtkIcon;

		public Sprite subAtkIcon;

		public string skillName;

		public int mainAtk;

		public int subAtk;

		public int mainHit;

		public int subHit;

		public float speed;

		public int virtue;

		public bool reflect;
	}

	/// <summary>
	/// Pending refresh bits; Run clears bit 1 and calls UpdateMenuIdx whenever it is set.
	/// </summary>
	protected int _updateFlg;

	/// <summary>
	/// Whether the detail button (child 16) is hidden; Open applies it again each time.
	/// </summary>
	protected bool _detailHide;

	/// <summary>
	/// Optional external buttons; index 0 scrolls to the previous deck and any other index to the
	/// next.
	/// </summary>
	private CbuttonCtrl[] _lrPad;

	protected CguiDspDeckAll.sDeckInfo[] _deckInfo;

	/// <summary>
	/// Deck index that Open turns into the starting scroll offset.
	/// </summary>
	private int _startDeckIdx;

	/// <summary>
	/// Counts status switch presses; each new count goes to all three panels to choose their status
	/// view.
	/// </summary>
	private int _switchCount;

	/// <summary>
	/// Cleared when a point tap starts a scroll and set again once no scroll is running.
	/// </summary>
	private bool _soundFlg;

	/// <summary>
	/// True from the frame a pad or point press starts a scroll; while it is true the m_pad buttons
	/// are disabled.
	/// </summary>
	private bool _lrAnim;

	/// <summary>
	/// Drag state from the previous frame, used to find the frame on which a drag ends.
	/// </summary>
	private bool _preDrag;

	public void SetLRPad(CbuttonCtrl[] lrPad)
	{
		_lrPad = lrPad;
	}

	/// <summary>
	/// Allocates one sDeckInfo per scroll object, each with four default character, god and attack
	/// entries; any stored deck data is dropped, so this must run before the setters.
	/// </summary>
	public override void InitSetObjectNum(int num)
	{
		base.InitSetObjectNum(num);
		_deckInfo = new CguiDspDeckAll.sDeckInfo[num];
		for (int i = 0; i < _deckInfo.Length; i++)
		{
			_deckInfo[i] = default(CguiDspDeckAll.sDeckInfo);
			_deckInfo[i].charaInfo = new CguiDspDeckAll.sCharaInfo[4];
			_deckInfo[i].godInfo = new CguiDspDeckAll.sGodInfo[4];
			_deckInfo[i].attackInfo = new CguiDspDeckAll.sAttackInfo[4];
			for (int j = 0; j < 4; j++)
			{
				_deckInfo[i].charaInfo[j] = default(CguiDspDeckAll.sCharaInfo);
				_deckInfo[i].godInfo[j] = default(CguiDspDeckAll.sGodInfo);
				_deckInfo[i].attackInfo[j] = default(CguiDspDeckAll.sAttackInfo);
			}
		}
	}

	public virtual void SetHideDetail(bool hide)
	{
		_detailHide = hide;
		// Child 16 is the detail button in the duplicated layout.
		_childInfo[16].gui.Hide(_detailHide);
	}

	/// <summary>
	/// Out-of-range deck indices are ignored; this setter does not set the refresh bit, so the
	/// change shows only on a later UpdateMenuIdx call.
	/// </summary>
	public void SetDeckInfo(int deckIdx, string name, int hp, int defence, int luck)
	{
		if (deckIdx >= 0 && deckIdx < _deckInfo.Length)
		{
			_deckInfo[deckIdx].name = name;
			_deckInfo[deckIdx].hp = hp;
			_deckInfo[deckIdx].defence = defence;
			_deckInfo[deckIdx].luck = luck;
		}
	}

	public void SetDeckInfo02(int deckIdx, string name, bool mainDeck, int hp, int maxVirtue)
	{
		if (deckIdx >= 0 && deckIdx < _deckInfo.Length)
		{
			_deckInfo[deckIdx].name = name;
			_deckInfo[deckIdx].main = mainDeck;
			_deckInfo[deckIdx].hp = hp;
			_deckInfo[deckIdx].virtue = maxVirtue;
		}
	}

	/// <summary>
	/// Marks exactly one deck as main by clearing the flag on every other deck, then requests a
	/// refresh; an invalid index leaves all flags unchanged.
	/// </summary>
	public void SetDeckMain(int deckIdx)
	{
		if (deckIdx < 0 || deckIdx >= _deckInfo.Length)
		{
			return;
		}
		for (int i = 0; i < _deckInfo.Length; i++)
		{
			bool main = false;
			if (deckIdx == i)
			{
				main = true;
			}
			_deckInfo[i].main = main;
		}
		_updateFlg |= 1;
	}

	/// <summary>
	/// Renames the centre panel (m_startSetBtn, which Init sets to 1) directly and stores the name
	/// at the selected index, so the new name shows without waiting for a refresh.
	/// </summary>
	public virtual void SetSelectDeckName(string name)
	{
		CguiDsDspDeck cguiDsDspDeck = _childInfo[m_startSetBtn].gui as CguiDsDspDeck;
		cguiDsDspDeck.SetDeckName(name);
		_deckInfo[GetSelectIdx()].name = name;
	}

	/// <summary>
	/// Stores all fields of one character slot without requesting a refresh; the texture and
	/// element setters below do request one.
	/// </summary>
	public void SetDeckCharaInfo(int deckIdx, int charaIdx, int id, int lv, Sprite charaTex, Sprite element, bool combiEff)
	{
		if (deckIdx >= 0 && deckIdx < _deckInfo.Length && charaIdx >= 0 && charaIdx < _deckInfo[deckIdx].charaInfo.Length)
		{
			_deckInfo[deckIdx].charaInfo[charaIdx].id = id;
			_deckInfo[deckIdx].charaInfo[charaIdx].lv = lv;
			_deckInfo[deckIdx].charaInfo[charaIdx].tex = charaTex;
			_deckInfo[deckIdx].charaInfo[charaIdx].element = element;
			_deckInfo[deckIdx].charaInfo[charaIdx].combiEffect = combiEff;
		}
	}

	public void SetDeckCharaTex(int deckIdx, int charaIdx, Sprite charaTex)
	{
		if (deckIdx >= 0 && deckIdx < _deckInfo.Length && charaIdx >= 0 && charaIdx < _deckInfo[deckIdx].charaInfo.Length)
		{
			_deckInfo[deckIdx].charaInfo[charaIdx].tex = charaTex;
			_updateFlg |= 1;
		}
	}

	public void SetDeckGodInfo(int deckIdx, int godIdx, int lv, int rare, Sprite godTex, Sprite element, int godID)
	{
		if (deckIdx >= 0 && deckIdx < _deckInfo.Length && godIdx >= 0 && godIdx < _deckInfo[deckIdx].godInfo.Length)
		{
			_deckInfo[deckIdx].godInfo[godIdx].lv = lv;
			_deckInfo[deckIdx].godInfo[godIdx].rare = rare;
			_deckInfo[deckIdx].godInfo[godIdx].tex = godTex;
			_deckInfo[deckIdx].godInfo[godIdx].element = element;
			_deckInfo[deckIdx].godInfo[godIdx].id = godID;
		}
	}

	public void SetDeckGodTex(int deckIdx, int godIdx, Sprite godTex)
	{
		if (deckIdx >= 0 && deckIdx < _deckInfo.Length && godIdx >= 0 && godIdx < _deckInfo[deckIdx].godInfo.Length)
		{
			_deckInfo[deckIdx].godInfo[godIdx].tex = godTex;
			_updateFlg |= 1;
		}
	}

	public void SetDeckAttackInfo(int deckIdx, int atkIdx, Sprite element, int shotAtk, int shotElement, int throwAtk, int throwElement, int rotAtk, int rotElement)
	{
		if (deckIdx >= 0 && deckIdx < _deckInfo.Length && atkIdx >= 0 && atkIdx < _deckInfo[deckIdx].attackInfo.Length)
		{
			_deckInfo[deckIdx].attackInfo[atkIdx].element = element;
			_deckInfo[deckIdx].attackInfo[atkIdx].shotAtk = shotAtk;
			_deckInfo[deckIdx].attackInfo[atkIdx].shotElement = shotElement;
			_deckInfo[deckIdx].attackInfo[atkIdx].throwAtk = throwAtk;
			_deckInfo[deckIdx].attackInfo[atkIdx].throwElement = throwElement;
			_deckInfo[deckIdx].attackInfo[atkIdx].rotAtk = rotAtk;
			_deckInfo[deckIdx].attackInfo[atkIdx].rotElement = rotElement;
		}
	}

	public void SetDeckAttackInfo02(int deckIdx, int atkIdx, int mainAtk, int subAtk, int mainHit, int subHit, string skillName, float speed, int virtue, bool reflect)
	{
		if (deckIdx >= 0 && deckIdx < _deckInfo.Length && atkIdx >= 0 && atkIdx < _deckInfo[deckIdx].attackInfo.Length)
		{
			_deckInfo[deckIdx].attackInfo[atkIdx].mainAtk = mainAtk;
			_deckInfo[deckIdx].attackInfo[atkIdx].subAtk = subAtk;
			_deckInfo[deckIdx].attackInfo[atkIdx].mainHit = mainHit;
			_deckInfo[deckIdx].attackInfo[atkIdx].subHit = subHit;
			_deckInfo[deckIdx].attackInfo[atkIdx].skillName = skillName;
			_deckInfo[deckIdx].attackInfo[atkIdx].speed = speed;
			_deckInfo[deckIdx].attackInfo[atkIdx].virtue = virtue;
			_deckInfo[deckIdx].attackInfo[atkIdx].reflect = reflect;
		}
	}

	public void SetAtkMainIcon(int deckIdx, int atkIdx, Sprite icon)
	{
		if (deckIdx >= 0 && deckIdx < _deckInfo.Length && atkIdx >= 0 && atkIdx < _deckInfo[deckIdx].attackInfo.Length)
		{
			_deckInfo[deckIdx].attackInfo[atkIdx].mainAtkIcon = icon;
			_updateFlg |= 1;
		}
	}

	public void SetAtkSubIcon(int deckIdx, int atkIdx, Sprite icon)
	{
		if (deckIdx >= 0 && deckIdx < _deckInfo.Length && atkIdx >= 0 && atkIdx < _deckInfo[deckIdx].attackInfo.Length)
		{
			_deckInfo[deckIdx].attackInfo[atkIdx].subAtkIcon = icon;
			_updateFlg |= 1;
		}
	}

	/// <summary>
	/// The slot index is checked against the attack array, which InitSetObjectNum makes the same
	/// length (four) as the character array.
	/// </summary>
	public void SetCharaElementSpr(int deckIdx, int charaIdx, Sprite element)
	{
		if (deckIdx >= 0 && deckIdx < _deckInfo.Length && charaIdx >= 0 && charaIdx < _deckInfo[deckIdx].attackInfo.Length)
		{
			_deckInfo[deckIdx].charaInfo[charaIdx].element = element;
			_updateFlg |= 1;
		}
	}

	/// <summary>
	/// Writes the same sprite to the god slot and to the matching attack slot; IsEmptyElement
	/// checks both for gods.
	/// </summary>
	public void SetGodElementSpr(int deckIdx, int charaIdx, Sprite element)
	{
		if (deckIdx >= 0 && deckIdx < _deckInfo.Length && charaIdx >= 0 && charaIdx < _deckInfo[deckIdx].attackInfo.Length)
		{
			_deckInfo[deckIdx].godInfo[charaIdx].element = element;
			_deckInfo[deckIdx].attackInfo[charaIdx].element = element;
			_updateFlg |= 1;
		}
	}

	/// <summary>
	/// Keeps the passed array itself; a call with no sprites stores an empty array rather than
	/// null, so IsEmptyRui then returns false.
	/// </summary>
	public void SetGodRuiIcon(int deckIdx, int charaIdx, params Sprite[] ruiIcon)
	{
		if (deckIdx >= 0 && deckIdx < _deckInfo.Length && charaIdx >= 0 && charaIdx < _deckInfo[deckIdx].attackInfo.Length)
		{
			_deckInfo[deckIdx].godInfo[charaIdx].rui = ruiIcon;
			_updateFlg |= 1;
		}
	}

	public void SetStartDeckIdx(int deckIdx)
	{
		_startDeckIdx = deckIdx;
	}

	/// <summary>
	/// While a scroll is running the scroll's end index is used instead of the current offset, so
	/// the result names the deck that will be selected once it settles. Adding m_startSetBtn maps
	/// the leftmost visible slot to the centre one, and the sum is wrapped into 0..ObjNum-1: with 5
	/// decks, -1 becomes 4 and 5 becomes 0.
	/// </summary>
	public int GetSelectIdx()
	{
		int num = (!IsScroll()) ? (GetOfsBtnIdx(Offset) + m_startSetBtn) : (GetScrollEndBtnIdx() + m_startSetBtn);
		if (num < 0)
		{
			num += ObjNum;
		}
		else if (num >= ObjNum)
		{
			num %= ObjNum;
		}
		return num;
	}

	/// <summary>
	/// Character and god press queries read the centre panel only.
	/// </summary>
	public virtual int GetPushChara()
	{
		CguiDsDspDeck cguiDsDspDeck = _childInfo[m_startSetBtn].gui as CguiDsDspDeck;
		return cguiDsDspDeck.GetPushChara();
	}

	public virtual int GetPressChara()
	{
		CguiDsDspDeck cguiDsDspDeck = _childInfo[m_startSetBtn].gui as CguiDsDspDeck;
		return cguiDsDspDeck.GetPressChara();
	}

	public virtual void ClearPressCharaBtn()
	{
		CguiDsDspDeck cguiDsDspDeck = _childInfo[m_startSetBtn].gui as CguiDsDspDeck;
		cguiDsDspDeck.ClearPressCharaBtn();
		if (m_pad != null)
		{
			m_pad.Clear();
		}
	}

	public virtual int GetPushGod()
	{
		CguiDsDspDeck cguiDsDspDeck = _childInfo[m_startSetBtn].gui as CguiDsDspDeck;
		return cguiDsDspDeck.GetPushGod();
	}

	public virtual int GetPressGod()
	{
		CguiDsDspDeck cguiDsDspDeck = _childInfo[m_startSetBtn].gui as CguiDsDspDeck;
		return cguiDsDspDeck.GetPressGod();
	}

	public virtual void ClearPressGodBtn()
	{
		CguiDsDspDeck cguiDsDspDeck = _childInfo[m_startSetBtn].gui as CguiDsDspDeck;
		cguiDsDspDeck.ClearPressGodBtn();
		if (m_pad != null)
		{
			m_pad.Clear();
		}
	}

	/// <summary>
	/// Returns false, not true, for out-of-range indices; chara picks the character slot, otherwise
	/// the god slot. Unity's == also treats a destroyed Sprite as null.
	/// </summary>
	public bool IsEmptyIcon(int deckIdx, int charaIdx, bool chara)
	{
		if (deckIdx < 0 || deckIdx >= _deckInfo.Length)
		{
			return false;
		}
		if (charaIdx < 0 || charaIdx >= _deckInfo[deckIdx].attackInfo.Length)
		{
			return false;
		}
		bool result = false;
		if (chara)
		{
			result = (_deckInfo[deckIdx].charaInfo[charaIdx].tex == null);
		}
		else
		{
			result = (_deckInfo[deckIdx].godInfo[charaIdx].tex == null);
		}
		return result;
	}

	public bool IsEmptyElement(int deckIdx, int charaIdx, bool chara)
	{
		if (deckIdx < 0 || deckIdx >= _deckInfo.Length)
		{
			return false;
		}
		if (charaIdx < 0 || charaIdx >= _deckInfo[deckIdx].attackInfo.Length)
		{
			return false;
		}
		bool result = false;
		if (chara)
		{
			result = (_deckInfo[deckIdx].charaInfo[charaIdx].element == null);
		}
		else
		{
			// A god slot counts as empty if either its own element or its attack element is
			// missing.
			result = (_deckInfo[deckIdx].godInfo[charaIdx].element == null || _deckInfo[deckIdx].attackInfo[charaIdx].element == null);
		}
		return result;
	}

	public bool IsEmptyMainAtk(int deckIdx, int charaIdx)
	{
		if (deckIdx < 0 || deckIdx >= _deckInfo.Length)
		{
			return false;
		}
		if (charaIdx < 0 || charaIdx >= _deckInfo[deckIdx].attackInfo.Length)
		{
			return false;
		}
		return _deckInfo[deckIdx].attackInfo[charaIdx].mainAtkIcon == null;
	}

	public bool IsEmptySubAtk(int deckIdx, int charaIdx)
	{
		if (deckIdx < 0 || deckIdx >= _deckInfo.Length)
		{
			return false;
		}
		if (charaIdx < 0 || charaIdx >= _deckInfo[deckIdx].attackInfo.Length)
		{
			return false;
		}
		return _deckInfo[deckIdx].attackInfo[charaIdx].subAtkIcon == null;
	}

	public bool IsEmptyRui(int deckIdx, int charaIdx)
	{
		if (deckIdx < 0 || deckIdx >= _deckInfo.Length)
		{
			return false;
		}
		if (charaIdx < 0 || charaIdx >= _deckInfo[deckIdx].attackInfo.Length)
		{
			return false;
		}
		return _deckInfo[deckIdx].godInfo[charaIdx].rui == null;
	}

	/// <summary>
	/// Only the three deck panels (children 0-2) receive the new count.
	/// </summary>
	protected virtual void UpdateDspStatus(int switchCount)
	{
		for (int i = 0; i < 3; i++)
		{
			CguiDsDspDeck cguiDsDspDeck = _childInfo[i].gui as CguiDsDspDeck;
			cguiDsDspDeck.SetStatusDspIdx(switchCount);
		}
	}

	/// <summary>
	/// Lays out and highlights the ten point children (5-14), hiding points from index ObjNum
	/// upward. Points sit 32 units apart, centred on zero: with 4 decks num2 is 48, giving x
	/// positions -48, -16, 16 and 48. The highlighted point is the centre slot's deck index,
	/// wrapped once into range.
	/// </summary>
	protected virtual void UpdateSelectPoint(bool posUpdate)
	{
		float num = 32f;
		float num2 = num / 2f * (float)(ObjNum - 1);
		int i;
		int num3;
		for (i = 0; i < 10; i++)
		{
			CguiCoIcnSelectPoint cguiCoIcnSelectPoint = _childInfo[i + 5].gui as CguiCoIcnSelectPoint;
			if (i >= ObjNum)
			{
				cguiCoIcnSelectPoint.Hide(true);
				continue;
			}
			num3 = GetOfsBtnIdx(Offset) + m_startSetBtn;
			if (num3 < 0)
			{
				num3 += ObjNum;
			}
			else if (num3 >= ObjNum)
			{
				num3 -= ObjNum;
			}
			if (i == num3)
			{
				cguiCoIcnSelectPoint.SetSelect(true);
			}
			else
			{
				cguiCoIcnSelectPoint.SetSelect(false);
			}
			if (posUpdate)
			{
				cguiCoIcnSelectPoint.SetPosition(new Vector3(num * (float)i - num2, 0f, 0f));
			}
		}
	}

	/// <summary>
	/// Expands the six templates into the seventeen-slot eChild layout: the deck template fills
	/// three slots, the point template ten, and the arrows and buttons move to their new indices.
	/// Init calls this before base.Init.
	/// </summary>
	protected virtual void SettingDuplicateChild()
	{
		CguiObject.sChild[] array = new CguiObject.sChild[17];
		for (int i = 0; i < 3; i++)
		{
			array[i] = _childInfo[4];
		}
		for (int j = 0; j < 10; j++)
		{
			array[j + 5] = _childInfo[5];
		}
		array[3] = _childInfo[2];
		array[4] = _childInfo[3];
		array[15] = _childInfo[0];
		array[16] = _childInfo[1];
		base.SetChildInfoArray(array);
	}

	/// <summary>
	/// Registers the ten point buttons with the menu controller, giving each its own index, so
	/// GetPushPoint returns the tapped point.
	/// </summary>
	protected virtual void SettingBtnInfo()
	{
		if (_menuCtrl != null)
		{
			_menuCtrl.InitSetBtnNum(10);
			for (int i = 0; i < 10; i++)
			{
				_menuCtrl.SetBtnInfo(i, _childInfo[5 + i].gui.GetButtonCtrl(), i);
			}
		}
	}

	/// <summary>
	/// True when child 15, the switch button, reports any pushed button.
	/// </summary>
	protected virtual bool GetPushChangeBtn()
	{
		CmenuCtrl menuCtrl = _childInfo[15].gui.GetMenuCtrl();
		return menuCtrl.GetPushBtn() != -1;
	}

	protected virtual int GetPushPoint()
	{
		return _menuCtrl.GetPushBtn();
	}

	protected virtual void ArrowHide(bool hide)
	{
		_childInfo[3].gui.Hide(hide);
		_childInfo[4].gui.Hide(hide);
	}

	/// <summary>
	/// Turns off input on all three panels while auto-scrolling or while the view still needs to
	/// snap, so the panels take input only when the view is at rest.
	/// </summary>
	protected virtual void CalcCheckJustPos()
	{
		for (int i = 0; i < 3; i++)
		{
			CguiDsDspDeck cguiDsDspDeck = _childInfo[i].gui as CguiDsDspDeck;
			if (IsAutoScroll() || IsNeedJust())
			{
				cguiDsDspDeck.SetInputEnable(false);
			}
			else
			{
				cguiDsDspDeck.SetInputEnable(true);
			}
		}
	}

	/// <summary>
	/// Fills each of the three visible panels from the deck at its wrapped index, then highlights
	/// the points again without moving them. Negative indices wrap by remainder: with 3 decks, -1 %
	/// 3 is -1 and adding 3 gives 2, while -3 % 3 is 0 and stays 0. The early return on no decks
	/// keeps the remainder from dividing by zero.
	/// </summary>
	protected override void UpdateMenuIdx()
	{
		if (_deckInfo == null || _deckInfo.Length == 0)
		{
			return;
		}
		int i;
		for (i = 0; i < 3; i++)
		{
			int num = GetOfsBtnIdx(Offset) + i;
			CguiDsDspDeck cguiDsDspDeck = _childInfo[i].gui as CguiDsDspDeck;
			if (num < 0)
			{
				num %= _deckInfo.Length;
				if (num != 0)
				{
					num += _deckInfo.Length;
				}
			}
			else if (num >= _deckInfo.Length)
			{
				num %= _deckInfo.Length;
			}
			cguiDsDspDeck.SetDeckName(_deckInfo[num].name);
			cguiDsDspDeck.SetDeckMain(_deckInfo[num].main);
			cguiDsDspDeck.GetAtkClass().SetDeckInfo(_deckInfo[num].hp, _deckInfo[num].virtue);
			// Four slots per deck, matching the array sizes from InitSetObjectNum.
			for (int j = 0; j < 4; j++)
			{
				cguiDsDspDeck.SetCombiEff(j, _deckInfo[num].charaInfo[j].combiEffect);
				cguiDsDspDeck.SetCharaInfo(j, _deckInfo[num].charaInfo[j].id, _deckInfo[num].charaInfo[j].lv, _deckInfo[num].charaInfo[j].tex, _deckInfo[num].charaInfo[j].element);
				cguiDsDspDeck.SetGodInfo(j, _deckInfo[num].godInfo[j].lv, _deckInfo[num].godInfo[j].rare, _deckInfo[num].godInfo[j].tex, _deckInfo[num].godInfo[j].element, _deckInfo[num].godInfo[j].id);
				cguiDsDspDeck.GetAtkClass().SetAttackInfo(j, _deckInfo[num].attackInfo[j].mainAtk, _deckInfo[num].attackInfo[j].subAtk, _deckInfo[num].attackInfo[j].mainHit, _deckInfo[num].attackInfo[j].subHit);
				cguiDsDspDeck.GetAtkClass().SetVirtueInfo(j, _deckInfo[num].attackInfo[j].speed, _deckInfo[num].attackInfo[j].virtue, _deckInfo[num].attackInfo[j].reflect);
				cguiDsDspDeck.GetAtkClass().SetSkillInfo(j, _deckInfo[num].attackInfo[j].skillName);
				cguiDsDspDeck.GetAtkClass().SetAtkMainIcon(j, _deckInfo[num].attackInfo[j].mainAtkIcon);
				cguiDsDspDeck.GetAtkClass().SetAtkSubIcon(j, _deckInfo[num].attackInfo[j].subAtkIcon);
				cguiDsDspDeck.SetRuiIcon(j, _deckInfo[num].godInfo[j].rui);
			}
		}
		UpdateSelectPoint(false);
		if (_soundFlg)
		{
		}
	}

	/// <summary>
	/// Turns _startDeckIdx into an offset before base.Open so the carousel opens on that deck; the
	/// arrows are hidden when nothing can scroll (m_scrollMax &lt;= 0), and only this class's Open
	/// lays out point positions.
	/// </summary>
	public override void Open(float time = 0f)
	{
		Offset = GetHeightToIndexInfo(_startDeckIdx);
		base.Open(time);
		if (m_pad != null)
		{
			m_pad.SetFlickFlg(12);
		}
		if (m_scrollMax <= 0)
		{
			ArrowHide(true);
		}
		SetHideDetail(_detailHide);
		UpdateSelectPoint(true);
		_soundFlg = true;
	}

	/// <summary>
	/// Child duplication has to come before base.Init. The settings that follow make a repeating,
	/// snapping horizontal scroll of 620 by 580 objects, one at a time, with children 0-2 scrolled
	/// and index 1 as the selected slot.
	/// </summary>
	protected override void Init()
	{
		SettingDuplicateChild();
		base.Init();
		m_objScrType = CguiScrollBase.eScrollType.horizontal;
		m_dispObjColumn = 1;
		m_dispObjRow = 1;
		m_startSetBtn = 1;
		m_objSize = new Vector2(620f, 580f);
		m_scrRepeat = true;
		m_duplicateChild = true;
		m_justScroll = true;
		m_startScrChildIdx = 0;
		m_endScrChildIdx = 2;
		m_scrPlayTime = 0.25f;
		m_justPlayTime = 0.25f;
		m_onePowerOfs = 31;
		m_scrStartDragOfsX = 10;
		m_scrStartDragOfsY = 10;
	}

	protected override void Begin()
	{
		base.Begin();
		SettingBtnInfo();
	}

	/// <summary>
	/// Pad and point input are read only when no scroll is running, so a second press cannot start
	/// a scroll partway through another.
	/// </summary>
	protected override void Run()
	{
		base.Run();
		bool flag = IsDrag();
		if (!IsScroll())
		{
			_lrAnim = false;
			_soundFlg = true;
			if (_lrPad != null)
			{
				for (int i = 0; i < _lrPad.Length; i++)
				{
					_lrPad[i].SetLayerEnable(_layerEnabled);
					// The first pad that reaches the fix state wins (break); with a single deck
					// nothing scrolls. Index 0 targets the deck before the centre one, any other
					// index the deck after it.
					if (_lrPad[i].ChangeButtonState(eButtonState.fix) && ObjNum > 1)
					{
						((CsoundManager)CsoundManagerCri.Instance).Play(94, false, 0f, 8, 0, 5);
						int offsBtnIdx = GetOfsBtnIdx(Offset);
						_lrAnim = true;
						if (i == 0)
						{
							SetScrollAnim(GetHeightToIndexInfo(offsBtnIdx + m_startSetBtn - 1), m_justPlayTime);
						}
						else
						{
							SetScrollAnim(GetHeightToIndexInfo(offsBtnIdx + m_startSetBtn + 1), m_justPlayTime);
						}
						break;
					}
				}
			}
			if (_menuCtrl != null)
			{
				int pushPoint = GetPushPoint();
				// A tap on the point that is already selected is ignored; any other point scrolls
				// straight to that deck, timed by m_scrPlayTime.
				if (pushPoint != -1 && pushPoint >= 0 && pushPoint < 10 && GetSelectIdx() != pushPoint)
				{
					_lrAnim = true;
					_soundFlg = false;
					SetScrollAnim(GetHeightToIndexInfo(pushPoint), m_scrPlayTime);
					((CsoundManager)CsoundManagerCri.Instance).Play(94, false, 0f, 8, 0, 5);
				}
			}
		}
		// Plays the scroll sound on the frame a drag ends, but only if the scroll offset is beyond
		// 50 units either way.
		if (!flag && _preDrag && (m_offsetScroll > 50f || m_offsetScroll < -50f))
		{
			((CsoundManager)CsoundManagerCri.Instance).Play(94, false, 0f, 8, 0, 5);
		}
		if (m_pad != null)
		{
			// m_pad buttons stay disabled while a pad or point scroll is pending.
			m_pad.SetBtnEnable(!_lrAnim);
		}
		CalcCheckJustPos();
		if (GetPushChangeBtn())
		{
			_switchCount++;
			UpdateDspStatus(_switchCount);
		}
		if ((_updateFlg & 1) != 0)
		{
			// & -2 clears only bit 1, keeping any other bits.
			_updateFlg &= -2;
			UpdateMenuIdx();
		}
		// Saved for the end-of-drag check on the next frame.
		_preDrag = flag;
	}
}
