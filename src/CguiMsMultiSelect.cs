/*
 * Scrolling vertical list of player entries that reuses seven button objects over a larger data
 * set. Callers size the list with InitSetObjectNum, then fill entries through the Set* methods,
 * which cache data in _playerInfo by data index and raise bits in _updateFlg. Each Run reads those
 * bits to recompute which buttons are enabled, rebuild the scroll layout, or copy the visible
 * window of cached data onto the buttons. GetPushBtn and the long-press queries turn a button slot
 * back into a data index by adding the scroll offset.
 */
using UnityEngine;

public class CguiMsMultiSelect : CguiScrollBase
{
	/// <summary>
	/// Bits of _btnFlg. Any set bit disables every player button in Run: bit 1 comes from
	/// SetBtnEnable(false), and bit 2 is set while the list is scrolling.
	/// </summary>
	private enum eBtnFlg
	{
		outside = 1,
		scroll = 2,
		hide = 4
	}

	public enum eBtnIdx
	{
		beginPlayer,
		player = 6,
		endPlayer = 7,
		playerNum = 7,
		num = 7
	}

	/// <summary>
	/// Layout of _childInfo after Init: slots 0 to 6 are player buttons, 7 the scrollbar, 8 the
	/// search button, 9 the change button and 10 the password control. Names that share a value
	/// mark a range end or a count, not a separate child.
	/// </summary>
	private enum eChild
	{
		beginPlayer,
		player = 6,
		endPlayer = 7,
		playerNum = 7,
		scrollbar = 7,
		detail = 8,
		change = 9,
		password = 10,
		num = 11
	}

	private enum eChildOrigin
	{
		detail,
		change,
		password,
		btnL,
		btnR,
		player,
		scrollbar,
		num = 7
	}

	/// <summary>
	/// Bits of _updateFlg handled in Run: 1 recomputes button enables, 2 copies cached data to the
	/// buttons through UpdateMenuIdx, and 4 calls UpdateSetInfo.
	/// </summary>
	private enum eUpdateFlg
	{
		btn = 1,
		info,
		hide = 4
	}

	/// <summary>
	/// Cached data for one list entry. Only seven button objects exist, so this copy is what gets
	/// pushed to whichever button currently shows the entry.
	/// </summary>
	private struct sPlayerInfo
	{
		public Sprite charaIcn;

		public Sprite godIcn;

		public string userName;

		public int rank;

		public int virtue;

		public string comment;

		public bool sub;

		public bool host;

		public int charaLv;

		public Sprite charaElement;

		public Sprite godElement;

		public int godLv;

		public int rare;

		public Sprite mainAtkIcon;

		public Sprite subAtkIcon;

		public int hp;

		public float speed;

		public int def;

		public bool reflect;

		public int mainAtk;

		public int hitNum;

		public int subAtk;

		public int subNum;

		public string skillName;

		public int skillTurn;

		public string titleName;

		public Sprite titleIcon;

		public Sprite titleFrame;

		public int godId;

		public int charaId;

		public string ikesuNo;

		public string gateDiff;

		public string gateName;
	}

	private const int c_playerGuiNum = 7;

	private CguiMsMultiSelect.sPlayerInfo[] _playerInfo;

	/// <summary>
	/// Per-slot flag, true once UpdateChildColor gives the slot an alpha of at least 0.8. Run
	/// enables only slots whose flag is set.
	/// </summary>
	private bool[] _btnAlpha;

	private bool _preIsScroll;

	private int _btnFlg;

	private int _updateFlg;

	public CguiMsMultiSelect()
	{
	}

	public int GetPushBtn()
	{
		// Button ids are the slot numbers 0 to 6 registered in Begin. When GetOfsBtnIdx returns
		// 10, slot 2 becomes data index 12, while -1 (nothing pushed) passes through unchanged.
		int pushBtn = this._menuCtrl.GetPushBtn();
		if (pushBtn != -1)
		{
			pushBtn += base.GetOfsBtnIdx(this.Offset);
		}
		return pushBtn;
	}

	public bool IsPushResearch()
	{
		return this._childInfo[8].gui.GetMenuCtrl().GetPushBtn() != -1;
	}

	public int GetPressCharaIdx()
	{
		int argIdx = -1;
		for (int i = 0; i < 7; i++)
		{
			CguiMsBtnPlayer cguiMsBtnPlayer = this._childInfo[i].gui as CguiMsBtnPlayer;
			// This method reports long-press id 0 and GetPressGodIdx reports id 1. The first
			// matching slot wins and is converted to a data index; -1 means no slot matched.
			if (cguiMsBtnPlayer.GetMenuCtrl().GetLongPressBtn() == 0)
			{
				argIdx = i + base.GetOfsBtnIdx(this.Offset);
				break;
			}
		}
		return argIdx;
	}

	public int GetPressGodIdx()
	{
		int argIdx = -1;
		for (int i = 0; i < 7; i++)
		{
			CguiMsBtnPlayer cguiMsBtnPlayer = this._childInfo[i].gui as CguiMsBtnPlayer;
			if (cguiMsBtnPlayer.GetMenuCtrl().GetLongPressBtn() == 1)
			{
				argIdx = i + base.GetOfsBtnIdx(this.Offset);
				break;
			}
		}
		return argIdx;
	}

	public void SetPassword(int pass)
	{
		CguiCoPassword cguiCoPassword = this._childInfo[10].gui as CguiCoPassword;
		cguiCoPassword.SetPassword(pass);
	}

	public void SetEnablePassword(bool enable)
	{
		CguiCoPassword cguiCoPassword = this._childInfo[10].gui as CguiCoPassword;
		cguiCoPassword.SetEnablePassword(enable);
	}

	public void SetIconInput(prironor.ui.CmtUIEventSystem input)
	{
		for (int i = 0; i < 7; i++)
		{
			CguiMsBtnPlayer cguiMsBtnPlayer = this._childInfo[i].gui as CguiMsBtnPlayer;
			if (cguiMsBtnPlayer != null)
			{
				cguiMsBtnPlayer.SetIconInput(input);
			}
		}
	}

	public void SetBtnEnable(bool enable)
	{
		// The touch lock covers the whole view, and bit 1 of _btnFlg also keeps the player buttons
		// disabled. -2 is ~1, so enabling clears only that bit and leaves the scrolling bit alone.
		base.SetTouchLock(!enable);
		if (enable)
		{
			this._btnFlg &= -2;
		}
		else
		{
			this._btnFlg |= 1;
		}
		this._updateFlg |= 1;
	}

	public override void InitSetObjectNum(int num)
	{
		base.InitSetObjectNum(num);
		// Replaces every cached entry and visibility flag, so any data set earlier is lost. Update
		// bit 4 makes the next Run call UpdateSetInfo.
		this._playerInfo = new CguiMsMultiSelect.sPlayerInfo[num];
		for (int i = 0; i < num; i++)
		{
			this._playerInfo[i] = default(CguiMsMultiSelect.sPlayerInfo);
		}
		this._btnAlpha = new bool[num];
		this._updateFlg |= 4;
	}

	public void SetCommonInfo(int index, int rank, string name, int virtue, string comment, bool sub)
	{
		// Out-of-range indexes, or calls made before InitSetObjectNum, are ignored. Text and
		// number setters like this one raise no update bit, so their values reach the buttons only
		// at the next UpdateMenuIdx, which a sprite change triggers.
		if (index < 0 || this._playerInfo == null || index >= this._playerInfo.Length)
		{
			return;
		}
		this._playerInfo[index].rank = rank;
		this._playerInfo[index].userName = name;
		this._playerInfo[index].virtue = virtue;
		this._playerInfo[index].comment = comment;
		this._playerInfo[index].sub = sub;
	}

	public void SetCharaIcon(int index, Sprite charaIcn)
	{
		if (index < 0 || this._playerInfo == null || index >= this._playerInfo.Length)
		{
			return;
		}
		// Sprite setters raise update bit 2 only when the sprite actually changes, so assigning
		// the same sprite again causes no refresh.
		if (this._playerInfo[index].charaIcn != charaIcn)
		{
			this._playerInfo[index].charaIcn = charaIcn;
			this._updateFlg |= 2;
		}
	}

	public void SetCharaElement(int index, Sprite element)
	{
		if (index < 0 || this._playerInfo == null || index >= this._playerInfo.Length)
		{
			return;
		}
		if (this._playerInfo[index].charaElement != element)
		{
			this._playerInfo[index].charaElement = element;
			this._updateFlg |= 2;
		}
	}

	public void SetCharaInfo(int index, int id, int lv)
	{
		if (index < 0 || this._playerInfo == null || index >= this._playerInfo.Length)
		{
			return;
		}
		this._playerInfo[index].charaId = id;
		this._playerInfo[index].charaLv = lv;
	}

	public void SetGodIcon(int index, Sprite godIcon)
	{
		if (index < 0 || this._playerInfo == null || index >= this._playerInfo.Length)
		{
			return;
		}
		if (this._playerInfo[index].godIcn != godIcon)
		{
			this._playerInfo[index].godIcn = godIcon;
			this._updateFlg |= 2;
		}
	}

	public void SetGodElement(int index, Sprite element)
	{
		if (index < 0 || this._playerInfo == null || index >= this._playerInfo.Length)
		{
			return;
		}
		if (this._playerInfo[index].godElement != element)
		{
			this._playerInfo[index].godElement = element;
			this._updateFlg |= 2;
		}
	}

	public void SetGodInfo(int index, int id, int lv, int rare)
	{
		if (index < 0 || this._playerInfo == null || index >= this._playerInfo.Length)
		{
			return;
		}
		this._playerInfo[index].godId = id;
		this._playerInfo[index].godLv = lv;
		this._playerInfo[index].rare = rare;
	}

	public void SetAttackIcon(int index, Sprite main, Sprite sub)
	{
		if (index < 0 || this._playerInfo == null || index >= this._playerInfo.Length)
		{
			return;
		}
		if (this._playerInfo[index].mainAtkIcon != main)
		{
			this._playerInfo[index].mainAtkIcon = main;
			this._updateFlg |= 2;
		}
		if (this._playerInfo[index].subAtkIcon != sub)
		{
			this._playerInfo[index].subAtkIcon = sub;
			this._updateFlg |= 2;
		}
	}

	public void SetParamInfo(int index, int hp, float speed, int def, bool reflect)
	{
		if (index < 0 || this._playerInfo == null || index >= this._playerInfo.Length)
		{
			return;
		}
		this._playerInfo[index].hp = hp;
		this._playerInfo[index].speed = speed;
		this._playerInfo[index].def = def;
		this._playerInfo[index].reflect = reflect;
	}

	public void SetAttackInfo(int index, int mainAtk, int hitNum, int subAtk, int subNum, string skillName, int skillTurn)
	{
		if (index < 0 || this._playerInfo == null || index >= this._playerInfo.Length)
		{
			return;
		}
		this._playerInfo[index].mainAtk = mainAtk;
		this._playerInfo[index].hitNum = hitNum;
		this._playerInfo[index].subAtk = subAtk;
		this._playerInfo[index].subNum = subNum;
		this._playerInfo[index].skillName = skillName;
		this._playerInfo[index].skillTurn = skillTurn;
	}

	public void SetTitleIcon(int index, Sprite title, Sprite frame)
	{
		if (index < 0 || this._playerInfo == null || index >= this._playerInfo.Length)
		{
			return;
		}
		if (this._playerInfo[index].titleIcon != title)
		{
			this._playerInfo[index].titleIcon = title;
			this._updateFlg |= 2;
		}
		if (this._playerInfo[index].titleFrame != frame)
		{
			this._playerInfo[index].titleFrame = frame;
			this._updateFlg |= 2;
		}
	}

	public void SetTitleInfo(int index, string titleName)
	{
		if (index < 0 || this._playerInfo == null || index >= this._playerInfo.Length)
		{
			return;
		}
		this._playerInfo[index].titleName = titleName;
	}

	public void SetIkesuInfo(int index, string ikesuNo, string gateDiff, string gateName)
	{
		if (index < 0 || this._playerInfo == null || index >= this._playerInfo.Length)
		{
			return;
		}
		this._playerInfo[index].ikesuNo = ikesuNo;
		this._playerInfo[index].gateDiff = gateDiff;
		this._playerInfo[index].gateName = gateName;
	}

	protected override void CalcStartMove()
	{
	}

	/// <summary>
	/// Fades the slots at the edges of the four visible rows. With 150-unit rows, num = 70/150 ≈
	/// 0.467 and num5 is the in-row scroll fraction. Slot 0 lies above the view, slot 1 is the top
	/// row, and slots 5 and 6 lie below. At num5 = 0.2, slot 0 gets alpha 0.267, slot 1 gets 1.267,
	/// slot 5 gets 0.833 and slot 6 gets 0.333. The color of slots 2 to 4 is not touched.
	/// </summary>
	protected override void UpdateChildColor(int childIdx, Vector3 ofsVec)
	{
		float num = 70f / this.m_objSize.y;
		int num2 = childIdx - this.m_startScrChildIdx;
		int num3 = this.m_dispObjColumn * this.m_dispObjRow;
		int dispObjColumn = this.m_dispObjColumn;
		int num4 = num3 + this.m_startSetBtn;
		float num5 = ofsVec.y / this.m_objSize.y;
		float num6 = 1f;
		if (num2 < this.m_startSetBtn)
		{
			num6 = num - num5;
			this._childInfo[num2 + this.m_startScrChildIdx].gui.SetMasterColor(new Color(1f, 1f, 1f, num6));
		}
		else if (num2 < dispObjColumn + this.m_startSetBtn)
		{
			num6 = 1f - num5 + num;
			this._childInfo[num2 + this.m_startScrChildIdx].gui.SetMasterColor(new Color(1f, 1f, 1f, num6));
		}
		else if (num4 + this.m_dispObjColumn + this.m_dispObjColumn <= num2)
		{
			num6 = 0.5f * (num5 - num);
			this._childInfo[num2 + this.m_startScrChildIdx].gui.SetMasterColor(new Color(1f, 1f, 1f, num6));
		}
		else if (num4 + this.m_dispObjColumn <= num2)
		{
			num6 = 0.5f * (num5 + num);
			this._childInfo[num2 + this.m_startScrChildIdx].gui.SetMasterColor(new Color(1f, 1f, 1f, num6));
		}
		else if (num4 <= num2)
		{
			num6 = 0.5f * (num5 + num) + 0.5f;
			this._childInfo[num2 + this.m_startScrChildIdx].gui.SetMasterColor(new Color(1f, 1f, 1f, num6));
		}
		// The 0.8 threshold decides whether the slot can be pressed. A change here raises no
		// update bit, so Run applies it the next time bit 1 is raised.
		if (childIdx < this._btnAlpha.Length)
		{
			bool flag = num6 >= 0.8f;
			if (this._btnAlpha[childIdx - this.m_startScrChildIdx] != flag)
			{
				this._btnAlpha[childIdx - this.m_startScrChildIdx] = flag;
			}
		}
	}

	protected override void UpdateMenuIdx()
	{
		// Each slot shows data index offset + slot. Slots whose index falls outside _playerInfo
		// keep whatever they displayed before.
		int ofsBtnIdx = base.GetOfsBtnIdx(this.Offset);
		for (int i = 0; i < 7; i++)
		{
			int num = ofsBtnIdx + i;
			if (num >= 0 && num < this._playerInfo.Length)
			{
				CguiMsBtnPlayer cguiMsBtnPlayer = this._childInfo[i].gui as CguiMsBtnPlayer;
				cguiMsBtnPlayer.SetCommonInfo(this._playerInfo[num].rank, this._playerInfo[num].userName, this._playerInfo[num].virtue, this._playerInfo[num].comment, this._playerInfo[num].sub);
				cguiMsBtnPlayer.SetChara(this._playerInfo[num].charaId, this._playerInfo[num].charaIcn, this._playerInfo[num].charaLv, this._playerInfo[num].charaElement);
				cguiMsBtnPlayer.SetGodParam(this._playerInfo[num].godIcn, this._playerInfo[num].godElement, this._playerInfo[num].godLv, this._playerInfo[num].rare, this._playerInfo[num].godId);
				cguiMsBtnPlayer.SetAttackIcon(this._playerInfo[num].mainAtkIcon, this._playerInfo[num].subAtkIcon);
				cguiMsBtnPlayer.SetParamInfo(this._playerInfo[num].hp, this._playerInfo[num].speed, this._playerInfo[num].def, this._playerInfo[num].reflect);
				cguiMsBtnPlayer.SetAttackInfo(this._playerInfo[num].mainAtk, this._playerInfo[num].hitNum, this._playerInfo[num].subAtk, this._playerInfo[num].subNum, this._playerInfo[num].skillName, this._playerInfo[num].skillTurn);
				cguiMsBtnPlayer.SetTitleIcon(this._playerInfo[num].titleName, this._playerInfo[num].titleIcon, this._playerInfo[num].titleFrame);
				cguiMsBtnPlayer.SetIkesuInfo(this._playerInfo[num].ikesuNo, this._playerInfo[num].gateDiff, this._playerInfo[num].gateName);
				cguiMsBtnPlayer.UpdateDisp();
			}
		}
	}

	public override void Open(float time = 0f)
	{
		base.Open(time);
		this._updateFlg |= 1;
	}

	protected override void Init()
	{
		// Builds the eChild layout from the eChildOrigin children. The player template (origin 5)
		// fills all seven slots, and the scrollbar, detail, change and password children move to
		// 7–10; origins 3 and 4 get no place. The remap comes before base.Init.
		CguiObject.sChild[] array = new CguiObject.sChild[11];
		for (int i = 0; i < 7; i++)
		{
			array[i] = this._childInfo[5];
		}
		array[8] = this._childInfo[0];
		array[9] = this._childInfo[1];
		array[10] = this._childInfo[2];
		array[7] = this._childInfo[6];
		base.SetChildInfoArray(array);
		base.Init();
		// UpdateChildColor treats m_startSetBtn slots as lying above the view. With one column and
		// four rows, slots 0 to 6 cover one row above, four visible rows and two rows below.
		this.m_startSetBtn = 1;
		this.m_objScrType = CguiScrollBase.eScrollType.vertical;
		this.m_dispObjColumn = 1;
		this.m_dispObjRow = 4;
		this.m_scrStartDragOfsX = 20;
		this.m_scrStartDragOfsY = 20;
		this.m_objSize = new Vector2(600f, 150f);
		this.m_duplicateChild = true;
		this.m_startScrChildIdx = 0;
		this.m_endScrChildIdx = 6;
		this.m_ofsScrEnd = -70f;
	}

	protected override void Begin()
	{
		base.Begin();
		this._menuCtrl.InitSetBtnNum(7);
		for (int i = 0; i < 7; i++)
		{
			this._menuCtrl.SetBtnInfo(i, this._childInfo[i].gui.GetButtonCtrl(), i);
		}
		CguiCoMnScrollbar cguiCoMnScrollbar = this._childInfo[7].gui as CguiCoMnScrollbar;
		base.SetScrollBar(cguiCoMnScrollbar.GetScrollBar());
		cguiCoMnScrollbar.SetSize(670);
		CguiCoBtnDetail cguiCoBtnDetail = this._childInfo[8].gui as CguiCoBtnDetail;
		cguiCoBtnDetail.SetType(CguiCoBtnDetail.eType.search);
		CguiCoPassword cguiCoPassword = this._childInfo[10].gui as CguiCoPassword;
		cguiCoPassword.SetBtnEnable(false);
	}

	protected override void Run()
	{
		base.Run();
		bool flag = base.IsScroll();
		// A push on the change button (child 9) advances the page of every player slot.
		if (this._childInfo[9].gui.GetMenuCtrl().GetPushBtn() != -1)
		{
			for (int i = 0; i < 7; i++)
			{
				CguiMsBtnPlayer cguiMsBtnPlayer = this._childInfo[i].gui as CguiMsBtnPlayer;
				if (cguiMsBtnPlayer != null)
				{
					cguiMsBtnPlayer.NextPage();
				}
			}
		}
		// Reacts only when scrolling starts or stops. Bit 2 is set for the whole drag and cleared
		// afterwards (-3 is ~2), and each change raises update bit 1.
		if (this._preIsScroll != flag)
		{
			if (flag)
			{
				this._btnFlg |= 2;
			}
			else
			{
				this._btnFlg &= -3;
			}
			this._updateFlg |= 1;
		}
		if ((this._updateFlg & 1) != 0)
		{
			this._updateFlg &= -2;
			for (int j = 0; j < 7; j++)
			{
				// A slot is enabled only when no _btnFlg bit is set, its data index lies in [0,
				// ObjNum) and its alpha flag is on. Slots past the end of _btnAlpha count as
				// visible. With ObjNum 3 and offset 0, slots 3 to 6 are still disabled by the
				// index check.
				bool flag2 = true;
				bool flag3 = true;
				int num = base.GetOfsBtnIdx(this.Offset) + j;
				if (num < 0 || num >= base.ObjNum)
				{
					flag2 = false;
				}
				if (this._btnAlpha != null && j < this._btnAlpha.Length)
				{
					flag3 = this._btnAlpha[j];
				}
				CguiMsBtnPlayer cguiMsBtnPlayer2 = this._childInfo[j].gui as CguiMsBtnPlayer;
				if (cguiMsBtnPlayer2 != null)
				{
					cguiMsBtnPlayer2.SetBtnEnable(this._btnFlg == 0 && flag2 && flag3, this._btnFlg == 0 && flag2 && flag3);
				}
			}
		}
		// Bit 4 is handled before bit 2, so after InitSetObjectNum the layout is rebuilt before
		// any cached data is copied in the same frame.
		if ((this._updateFlg & 4) != 0)
		{
			this._updateFlg &= -5;
			base.UpdateSetInfo();
		}
		if ((this._updateFlg & 2) != 0)
		{
			this._updateFlg &= -3;
			this.UpdateMenuIdx();
		}
		this._preIsScroll = flag;
	}
}
