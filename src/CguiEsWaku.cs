/*
 * Scrolling list that shows any number of schedule entries through six reusable slot panels, each
 * a copy of child 0. InitSetObjectNum sizes the _info records, and SetInfo, SetBossIcn and
 * SetReserve fill them. UpdateMenuIdx copies the records visible at the current offset into each
 * slot's CguiEsBtnWaku child. Run disables slot buttons while the list scrolls, and it refreshes
 * the slots after SetBossIcn changes an icon. UpdateChildColor fades slots by scroll position and
 * records in _btn which slots are opaque enough to press. InitSetObjectNum must run before the
 * setters, since they index _info without creating it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CguiEsWaku : CguiScrollBase {
	private enum eBtn {
		boss = 0,
		reserve,
	}
	
	private enum eChild {
		waku = 0,
	}
	
	private const int cWakuNum = 6;
	
	/// <summary>
	/// One record per list entry, kept apart from whichever slot currently shows it. playReserve
	/// asks for a one-shot stamp animation the next time UpdateMenuIdx displays the record.
	/// </summary>
	private struct sInfo {
		public bool		reserve;
		public bool		playReserve;
		public long		scheduleID;
		public int		dateIdx;
		public string[]	dlgDate;	

		public string	descr;
		public string	initName;	
		public string	dropName;	
		public Sprite	bossIcn;
		public bool		silhouette;
	}
	
	private sInfo[]		_info;
	/// <summary>
	/// Per-slot press permission written by UpdateChildColor and combined with the scroll state in
	/// SetButtonEnabled.
	/// </summary>
	private bool[]		_btn;

	private bool		_update;

	/// <summary>
	/// First record index shown by the previous UpdateMenuIdx, used to measure how far the view has
	/// moved since then.
	/// </summary>
	private int			_end;

	public CguiEsWaku() {
	}

	public void SetInfo(int idx, long scheduleID, int dateIdx, string[] dlgDate, string descr, string initName, string dropName = null) {
		if(idx >= _info.Length || idx < 0) {
			return;
		}
		
		_info[idx].scheduleID			    = scheduleID;
		_info[idx].dateIdx				    = dateIdx;
		_info[idx].dlgDate				    = dlgDate;
		_info[idx].descr					= descr;
		_info[idx].initName					= initName;
		_info[idx].dropName 				= dropName;
	}

	public void SetBossIcn(int idx, Sprite sp, bool silhouette) {
		if(idx >= _info.Length || idx < 0) {
			return;
		}

		// Only a changed sprite reference schedules a refresh in Run; a silhouette change alone
		// waits for the next UpdateMenuIdx.
		if(_info[idx].bossIcn != sp) {
			_update = true;
		}
		
		_info[idx].bossIcn = sp;
		_info[idx].silhouette = silhouette;
	}
	
	/// <summary>
	/// idx must index _info. Clearing the reservation leaves any pending stamp request in place.
	/// </summary>
	public void SetReserve(int idx, bool reserve) {
		_info[idx].reserve = reserve;
		if(reserve)  {
			_info[idx].playReserve = true;
		}
	}

	/// <summary>
	/// Marks every record whose schedule ID and date index both match, not just the first, and
	/// returns whether any matched. The stamp plays when those records are next displayed.
	/// </summary>
	public bool SetReserve(long scheduleID, int dateIdx) {
		bool ret = false;

		if(_info != null) {
			for(int i = 0; i < _info.Length; i++) {
				if(_info[i].scheduleID == scheduleID && _info[i].dateIdx == dateIdx) {
					_info[i].reserve = true;
					_info[i].playReserve = true;
					ret = true;
				}
			}
		}

		return ret;
	}

	public int GetInfoNum() {
		int ret = 0;
		if(_info != null) {
			ret = _info.Length;
		}
		
		return ret;
	}

	/// <summary>
	/// Returns 0 when _info is missing or idx is out of range.
	/// </summary>
	public long GetScheduleID(int idx) {
		long ret = 0;
		if(_info == null) {
			return ret;
		}
		
		if(idx >= _info.Length || idx < 0) {
			return ret;
		}
		
		ret = _info[idx].scheduleID;
		
		return ret;
	}
	
	/// <summary>
	/// Same lookup as GetDateIdx, but range-checked, returning -1 for a missing array or a bad idx.
	/// </summary>
	public int GetScheduleIdx(int idx) {
		int ret = -1;
		if(_info == null) {
			return ret;
		}
		
		if(idx >= _info.Length || idx < 0) {
			return ret;
		}
		
		ret = _info[idx].dateIdx;
		
		return ret;
	}
	
	/// <summary>
	/// Lists the other records that share btn's schedule ID. For example, IDs {10, 20, 10} with btn
	/// 0 give {2}, and an out-of-range btn gives an empty array.
	/// </summary>
	public int[] getSameEvent(int btn) {
		List<int> list = new List<int>();
		
		if(btn >= _info.Length || btn < 0) {
			return list.ToArray();
		}
		
		for(int i = 0; i < _info.Length; i++) {
			if(i != btn && _info[i].scheduleID == _info[btn].scheduleID) {
				list.Add(i);
			}
		}
		
		return list.ToArray();
	}
	
	public bool GetReserve(int idx) {
		return _info[idx].reserve;
	}

	/// <summary>
	/// Guards only against a missing or empty array; idx itself must be in range.
	/// </summary>
	public int GetDateIdx(int idx) {
		int ret = -1;
		if(_info != null && _info.Length > 0) {
			ret = _info[idx].dateIdx;
		}

		return ret;
	}

	public int GetOfsIdx() {
		return GetOfsBtnIdx(Offset) + 1;
	}
	
	/// <summary>
	/// The menu reports a slot index, registered in Begin. Adding the first visible record index
	/// turns it into a record index: slot 2 at offset index 5 gives 7. A -1, meaning nothing was
	/// pressed, passes through unchanged.
	/// </summary>
	public int GetPushBtn(){
		int ret = _menuCtrl.GetPushBtn();
		if(ret != -1) {
			ret += GetOfsBtnIdx(Offset);
		}
		return ret;
		
	}

	/// <summary>
	/// Polls each slot's inner menu for its boss button; if several report a press, the last slot
	/// wins. The result is a record index, or -1.
	/// </summary>
	public int GetPushBossBtn() {
		int ret = -1;

		for(int i = 0; i < cWakuNum; i++) {
			CguiParent parent = (CguiParent)_childInfo[i].gui;
			if(parent.GetChild(0).GetMenuCtrl().GetPushBtn() == (int)eBtn.boss) {
				ret = i + GetOfsBtnIdx(Offset);
			}
		}	
		return ret;
	}
	
	/// <summary>
	/// Same as GetPushBossBtn, but for the reserve button.
	/// </summary>
	public int GetPushResBtn() {
		int ret = -1;

		for(int i = 0; i < cWakuNum; i++) {
			CguiParent parent = (CguiParent)_childInfo[i].gui;
			if(parent.GetChild(0).GetMenuCtrl().GetPushBtn() == (int)eBtn.reserve) {
				ret = i + GetOfsBtnIdx(Offset);
			}
		}	
		return ret;
	}

	/// <summary>
	/// Opens every slot and rewinds the scroll to the top before refreshing slot contents.
	/// </summary>
	public void UpdateSet() {
		for(int i = 0; i < cWakuNum; i++) {
			_childInfo[i].gui.Open();
		}

		Offset = 0;
		UpdateScroll(Offset);
		UpdateMenuIdx();
		
		UpdateSetInfo();
	}

	public void UpdateMenu() {
		UpdateMenuIdx();
	}
	
	public override void InitSetObjectNum(int num) {
		base.InitSetObjectNum(num);
		_info = new sInfo[num];
	}

	public void ScrollBarSetting() {
		m_scrBar.SetScrollType(false);
		m_scrBar.SetScrollBarSize(700);
	}

	protected void SetButtonEnabled(bool enabled) {
		for(int i = 0; i < cWakuNum; i++) {
			_childInfo[i].gui.GetButtonCtrl().SetBtnEnable(enabled && _btn[i]);
		}
	}
	
	/// <summary>
	/// Slot i shows record idx + i. The loop stops at the end of _info, so trailing slots keep
	/// whatever they showed before.
	/// </summary>
	protected override void UpdateMenuIdx() {
		int idx = GetOfsBtnIdx(Offset);
		
		int i;
		for(i = 0; i < cWakuNum;i++) {
			int setIdx = idx + i;
			
			if(setIdx >= _info.Length){
				break;
			}

			CguiParent parent = (CguiParent)_childInfo[i].gui;
			
			CguiEsBtnWaku gui = parent.GetChild(0) as CguiEsBtnWaku;
			if(gui == null || setIdx < 0) {
				continue;
			}

			gui.SetReserve(_info[setIdx].reserve);
			gui.SetExplain(_info[setIdx].descr);
			gui.SetBossIcon(_info[setIdx].bossIcn, _info[setIdx].silhouette);

			// The date text is dlgDate[dateIdx] when the array covers that index, otherwise empty.
			string dateStr = string.Empty;
			if(_info[setIdx].dlgDate != null && _info[setIdx].dlgDate.Length > _info[setIdx].dateIdx) {
				dateStr = _info[setIdx].dlgDate[_info[setIdx].dateIdx];
			}
			gui.SetDate(dateStr);
		
			// The flag is cleared after playing, so the stamp runs once per reservation.
			if(_info[setIdx].playReserve) {
				gui.PlayStamp();
				_info[setIdx].playReserve = false;
			}

			// addOfs is how many records the view moved since the last call. Record idx + i was
			// previously in slot i + addOfs, so its animation positions are copied from there to
			// keep the motion continuous. For example, _end 3 and idx 4 give addOfs 1, so slot 0
			// continues from slot 1.
			int addOfs = idx - _end;
			if(addOfs != 0 && i + addOfs >= 0 && i + addOfs < cWakuNum){
				parent = (CguiParent)_childInfo[i+addOfs].gui;
				CguiEsBtnWaku preGui = parent.GetChild(0) as CguiEsBtnWaku;
				gui.PlayInfo(preGui.GetPlayBackPosInfo());
				gui.PlayBoss(preGui.GetPlayBackPosBoss());
			}
		}
		_end = idx;
	}
	
	protected override void Init() {
		List<sChild> list = new List<CguiObject.sChild>();
		// The child list becomes six copies of child 0 before base.Init. These are the six slots
		// the rest of the class indexes by cWakuNum.
		for(int i = 0; i < cWakuNum; i++) {
			list.Add(_childInfo[0]);
		}
		SetChildInfoArray(list.ToArray());
		
		base.Init();
		
		// Vertical list with one column and four rows shown, children 0 through 5 scrolled, each
		// item 400 by 170.
		m_objScrType      = eScrollType.vertical;
		m_dispObjColumn   = 1;
		m_dispObjRow      = 4;
		m_startScrChildIdx= 0;
		m_endScrChildIdx  = 5;
		m_duplicateChild  = true;
		m_objSize         = new Vector2(400, 170);
		m_scrStartDragOfsX= 10;
		m_scrStartDragOfsY= 10;
		m_startSetBtn     = 1;
		m_onePowerOfs	  = 100;
		_btn = new bool[cWakuNum];

	}
	
	protected override void Begin() {
		base.Begin();
		
        // Each slot's button is registered with its own slot index as id, which GetPushBtn then
        // offsets.
        _menuCtrl.InitSetBtnNum(cWakuNum);
		for(int i = 0; i < cWakuNum; i++) {
			_menuCtrl.SetBtnInfo(i, _childInfo[i].gui.GetButtonCtrl(), i);
		}
	}
	
	protected override void Run() {
		base.Run();
		
		// Buttons stay disabled while the list is scrolling.
		SetButtonEnabled(!IsScroll());

		if(_update) {
			UpdateMenuIdx();
			_update = false;
		}
	}

	protected override void UpdateChildColor(int childIdx, Vector3 ofsVec){
		int scrIdx = childIdx - m_startScrChildIdx;
		
		// With one column and four rows, endIdx is 3, startIdx 1 and btnIdx 4. setRatio is the
		// vertical offset measured in item heights.
		int endIdx = m_dispObjColumn * m_dispObjRow - 1;
		int startIdx = m_dispObjColumn;
		
		int btnIdx = endIdx + m_startSetBtn;
		
		float setRatio = ofsVec.y/m_objSize.y;
		
		float setVal = 1;
		if(scrIdx < startIdx) {
			setVal = 0.5f - Clerp.LerpSub(setRatio, 0.25f) * 0.5f;
		} else if(scrIdx == startIdx) {
			// Second slot: alpha is 1.5 - setRatio, so a ratio of 0.5 gives 1.0.
			setVal = 1.0f - setRatio + 0.5f;
		} else if(btnIdx != scrIdx) {
			if(btnIdx < scrIdx) {
				setVal = -1 + Clerp.Lerp(setRatio, 1) * 1.75f;
			} else {
				setVal = 1.0f;
			}
		}
		_childInfo[scrIdx + m_startScrChildIdx].gui.SetMasterColor(new Color(1, 1, 1, setVal));
		// A slot is pressable only above 0.8 alpha. For example, the second slot at ratio 0.8 has
		// 0.7 and is disabled.
		_btn[scrIdx + m_startScrChildIdx] = (setVal > 0.8f);
	}
}
