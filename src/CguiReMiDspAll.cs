/*
 * Drives the mission result screen as a timed sequence. Open hides every child, then Run reveals
 * the title, the three ikari icons, the three mission panels, the first-clear icon animations, the
 * completion item with its clear text, and the touch prompt, advancing one state at a time.
 * SetMissionInfo and SetItemInfo fill the children and record in _itemGet which mission items
 * count as obtained. AnimSkip jumps the current group of children to their final frame and moves
 * _wait ahead, while a negative _timer briefly stalls Run.
 */
using UnityEngine;

public class CguiReMiDspAll : CguiAe
{
	/// <summary>
	/// Ikari icons occupy slots 2 to 4 and missions 5 to 7. endIkariIcn and endMission reuse the
	/// values 5 and 8, so they address mission01 and compItem.
	/// </summary>
	private enum eChild
	{
		touchNext = 0,
		title,
		beginIkariIcn,
		ikariIcn01 = 2,
		ikariIcn02,
		ikariIcn03,
		endIkariIcn,
		ikariIcnNum = 3,
		beginMission = 5,
		mission01 = 5,
		mission02,
		mission03,
		endMission,
		missionNum = 3,
		compItem = 8,
		clearTxt,
		num,
	}

	/// <summary>
	/// These are the Run steps in order; _wait holds one of them as an int, and end (6) marks
	/// completion.
	/// </summary>
	private enum eEffState
	{
		title = 0,
		ikari_in,
		mission_in,
		firstSuccess,
		compItem,
		next,
		end,
		num,
	}

	public enum eItemIdx
	{
		mission01 = 0,
		mission02,
		mission03,
		allClear,
		num,
	}

	// ミッション毎のアイテム獲得フラグ
	bool[]		_itemGet;
	// 待機状態
	int	_wait;
	// タイマー
	float	_timer;

	public CguiReMiDspAll()
		: base()
	{
	}

	/// <summary>
	/// Skips only the group the sequence is in, so reaching end takes up to three calls (title;
	/// icons and missions; completion item), after which Run finishes next on its own.
	/// </summary>
	public void AnimSkip()
	{
		if (IsEndAnim()) {
			return;
		}
		_timer = 0.0f;
		AnimSkip(_wait);
	}
	private void AnimSkip(int state)
	{
		int setState = -1;
		switch (state)
		{
		case (int)eEffState.title:
			{
				CguiReRecDspTitle dsp = _childInfo[(int)eChild.title].gui as CguiReRecDspTitle;
				dsp.Hide(false);
				// The start frame is set one below what GetAnimFrame returns for the open
				// animation, so the title is placed at the end of that animation instead of
				// replaying it.
				dsp.Play(dsp.GetOpenIndex(), false, dsp.GetAe().GetAnimFrame(dsp.GetOpenIndex()) - 1);
				dsp.AnimSkip();

				setState = (int)eEffState.ikari_in;
				break;
			}
		// The icon and mission steps skip together, so a skip during any of them lands on compItem
		// even if the icons were never opened.
		case (int)eEffState.ikari_in:
		case (int)eEffState.mission_in:
		case (int)eEffState.firstSuccess:
			{
				// ミッション
				for(int index = 0; index < (int)eChild.missionNum; ++index){
					CguiReMiDspMission dsp = _childInfo[(int)eChild.beginMission + index].gui as CguiReMiDspMission;
					dsp.Hide(false);
					dsp.Play(dsp.GetOpenIndex(), false, dsp.GetAe().GetAnimFrame(dsp.GetOpenIndex()) - 1);
					// Only missions whose item SetItemInfo marked as cleared or held get the clear
					// effect replayed.
					if(_itemGet[index]){
						dsp.PlayClearEffect();
					}
					dsp.AnimSkip();
				}
				// イカリアイコン
				for(int index = 0; index < (int)eChild.ikariIcnNum; ++index){
					CguiReMiDspIkari dsp = _childInfo[(int)eChild.beginIkariIcn + index].gui as CguiReMiDspIkari;
					dsp.Hide(false);
					dsp.Play(dsp.GetOpenIndex(), false, dsp.GetAe().GetAnimFrame(dsp.GetOpenIndex()) - 1);
					dsp.AnimSkip();
				}
				setState = (int)eEffState.compItem;
				break;
			}
		case (int)eEffState.compItem:
			{
				CguiReMiFrmCompItem dsp = _childInfo[(int)eChild.compItem].gui as CguiReMiFrmCompItem;
				dsp.Hide(false);
				dsp.Play(dsp.GetOpenIndex(), false, dsp.GetAe().GetAnimFrame(dsp.GetOpenIndex()) - 1);
				dsp.AnimSkip();

				setState = (int)eEffState.next;
				break;
			}
		case (int)eEffState.next:
			{
				break;
			}
		case (int)eEffState.end:
			{
				break;
			}
		}
		// A state change also sets _timer to -0.4, and Run ignores the state machine while _timer
		// is negative, so the next group starts about 0.4 scaled seconds later.
		if(setState != -1){
			_wait = setState;
			_timer = -0.4f;
		}
	}

	/// <summary>
	/// Indices outside 0 to 2 are ignored. An already achieved mission counts as cleared:
	/// clear=false with already=true gives the icon result already, and clear=true with
	/// already=false gives first; with neither set, the icon keeps its previous result.
	/// </summary>
	public void SetMissionInfo(int index, string missionStr, bool clear, bool already)
	{
		if(index < 0 || index >= (int)eChild.missionNum){
			return;
		}
		// 既に達成済みならクリア扱いにする
		clear = clear | already;
		CguiReMiDspMission dsp = _childInfo[(int)eChild.mission01 + index].gui as CguiReMiDspMission;
		dsp.SetMissionInfo(index, missionStr, clear, already);
		if(clear){
			CguiReMiDspIkari icn = _childInfo[(int)eChild.ikariIcn01 + index].gui as CguiReMiDspIkari;
			if(already){
				icn.SetMissionResult(CguiReMiDspIkari.eMissionResult.already);
			}else{
				icn.SetMissionResult(CguiReMiDspIkari.eMissionResult.first);
			}
		}
	}

	/// <summary>
	/// index follows eItemIdx: 0 to 2 go to the mission panels, 3 goes to the completion frame, and
	/// any other value is ignored.
	/// </summary>
	public void SetItemInfo(int index, long masterId, Sprite itemTex, Sprite subTex, CguiCoIcnAll.eIconType itemType, int value, bool clear, CguiReRewIcnFirst.eType getType, bool already, Sprite elementTex, int lv, int starNum, Sprite[] ruiIcon)
	{
		int child = -1;
		switch (index) {
		case (int)eItemIdx.mission01: child = (int)eChild.mission01; break;
		case (int)eItemIdx.mission02: child = (int)eChild.mission02; break;
		case (int)eItemIdx.mission03: child = (int)eChild.mission03; break;
		case (int)eItemIdx.allClear:  child = (int)eChild.compItem; break;
		}
		if(child != -1){
			// The get effect opens only for a new clear, for example clear=true with
			// already=false. Mission panels always receive false here and get their effect through
			// PlayClearEffect instead.
			bool openGetEff = !already && clear;
			if(child == (int)eChild.compItem){
				// 全クリア達成
				CguiReMiFrmCompItem dsp = _childInfo[child].gui as CguiReMiFrmCompItem;
				dsp.SetItemInfo(masterId, itemTex, subTex, itemType, value, getType, clear, already, openGetEff, elementTex, lv, starNum, ruiIcon);
			}else{
				CguiReMiDspMission dsp = _childInfo[child].gui as CguiReMiDspMission;
				dsp.SetItemInfo(masterId, itemTex, subTex, itemType, value, getType, clear, already, false, elementTex, lv, starNum, ruiIcon);
				// eItemIdx values mission01 to mission03 are 0 to 2, so index doubles as the
				// _itemGet slot.
				_itemGet[index] = clear | already;
			}
		}
	}

	public bool IsEndAnim()
	{
		return (_wait >= (int)eEffState.end);
	}

	/// <summary>
	/// Hiding all ten children lets IfAction, which opens a child only while it is invisible,
	/// reveal each one exactly once during Run.
	/// </summary>
	private void OpenActiveSetting()
	{
		for (int index = 0; index < (int)eChild.num; ++index)
		{
			_childInfo[index].gui.Hide(true);
		}
	}

	/// <summary>
	/// Returns true only on the call that makes the child visible and opens it. Later calls see it
	/// visible and return false, which Run uses to detect entering a step.
	/// </summary>
	private bool IfAction(eChild child)
	{
		bool ret = false;
		CguiAe dsp = _childInfo[(int)child].gui as CguiAe;
		bool isVisible = dsp.GetAe().Visible;
		if(isVisible == false){
			_childInfo[(int)child].gui.Hide(false);
			_childInfo[(int)child].gui.Open();
			ret = true;
		}
		return ret;
	}

	private bool IsPlayEnd(eChild child)
	{
		return (_childInfo[(int)child].gui.IsPlaying(-1) == false);
	}

	/// <summary>
	/// The time argument is ignored and _timer is not reset; only _wait returns to title.
	/// </summary>
	public override void Open(float time = 0.0f)
	{
		base.Open(0.0f);
		_wait = (int)eEffState.title;
		OpenActiveSetting();
	}

	protected override void Init()
	{
		base.Init();
		_itemGet = new bool[(int)eChild.missionNum];
		for(int index = 0; index < _itemGet.Length; ++index){
			_itemGet[index] = false;
		}
	}

	protected override void Begin()
	{
		base.Begin();
		CguiReRecDspTitle dsp = _childInfo[(int)eChild.title].gui as CguiReRecDspTitle;
		dsp.SetSceneState(CguiReRecPtDspTitle.eSceneState.mission);
	}

	// 定期更新
	protected override void Run()
	{
		base.Run();

		// t is the scaled frame time, forced to 0 while paused so the timers hold.
		float t = Ctime.GetUpdate() * _animSpeed;
		if(_pause){ t = 0.0f; }

		// A negative _timer left by AnimSkip stalls every state until it climbs back to 0.
		if(IsEndAnim() == false && _timer >= 0.0f)
		{
			if(_wait == (int)eEffState.title)
			{
				//*** タイトル再生待ち ***//
				if (IfAction(eChild.title))
				{
					_timer = 0.0f;
				}
				else
				{
					if(IsPlayEnd(eChild.title))
					{
						_wait = (int)eEffState.ikari_in;
					}
				}
			}
			else if (_wait == (int)eEffState.ikari_in)
			{
				//*** 開始前イカリアイコンの演出 ***//
				bool endIcn = true;
				// beginIkariIcn is ikariIcn01, so the first tick here opens all three icons with a
				// single sound. The step ends once none of them is playing and more than 0.6 s
				// have passed.
				if(IfAction(eChild.beginIkariIcn))
				{
					IfAction(eChild.ikariIcn02);
					IfAction(eChild.ikariIcn03);
					CsoundManagerCri.Instance.Play(94, false, 0.0f, 8, 0, 5);
					_timer = 0.0f;
				}
				for(int index = 0; index < (int)eChild.ikariIcnNum; ++index){
					if(IsPlayEnd((eChild)(eChild.ikariIcn01 + index)) == false){
						endIcn = false;
						break;
					}
				}
				if(endIcn && _timer > 0.6f){
					_wait = (int)eEffState.mission_in;
				}
			}
			else if (_wait == (int)eEffState.mission_in)
			{
				//*** ミッション表示の演出 ***//
				if(IfAction(eChild.endIkariIcn))
				{
					_timer = 0.0f;
					CsoundManagerCri.Instance.Play(94, false, 0.0f, 8, 0, 5);
				}
				else if(_timer > 0.5f)
				{
					if (IfAction(eChild.mission02))
					{
						_timer = 0.0f;
						CsoundManagerCri.Instance.Play(94, false, 0.0f, 8, 0, 5);
					}
					else if (IfAction(eChild.mission03))
					{
						_timer = 0.0f;
						CsoundManagerCri.Instance.Play(94, false, 0.0f, 8, 0, 5);
					}
					else
					{
						_wait = (int)eEffState.firstSuccess;
					}
				}
			}
			else if (_wait == (int)eEffState.firstSuccess)
			{
				//*** 初クリア演出 ***//
				bool endIcn = true;
				bool openTassei = false;
				// PlayInAnim returns true once, and only for icons whose result is first. Each
				// newly cleared mission therefore gets its clear effect one time, and sound 96
				// plays at most once per tick.
				for(int index = 0; index < (int)eChild.ikariIcnNum; ++index){
					CguiReMiDspIkari ikari = _childInfo[(int)eChild.ikariIcn01 + index].gui as CguiReMiDspIkari;
					if(ikari.PlayInAnim()){
						openTassei = true;
						CguiReMiDspMission mission = _childInfo[(int)eChild.mission01 + index].gui as CguiReMiDspMission;
						mission.PlayClearEffect();
					}
					if(ikari.IsEndInAnim() == false){
						endIcn = false;
					}
				}
				if(openTassei){
					CsoundManagerCri.Instance.Play(96, false, 0.0f, 8, 0, 5);
				}
				
				// _timer is not reset on entering this step, so it already holds just over 0.5 s,
				// and the 1.5 s limit adds roughly one more second.
				if(endIcn && _timer > 1.5f){
					_wait = (int)eEffState.compItem;
				}
			}
			else if (_wait == (int)eEffState.compItem)
			{
				//*** コンプアイテム演出 ***//
				if(IfAction(eChild.clearTxt))
				{
					IfAction(eChild.endMission);
					CsoundManagerCri.Instance.Play(94, false, 0.0f, 8, 0, 5);
					_timer = 0.0f;
				}
				else if(_timer > 0.2f)
				{
					_wait = (int)eEffState.next;
				}
			}
			else if (_wait == (int)eEffState.next)
			{
				//*** タッチ演出再生 ***//
				IfAction(eChild.touchNext);
				_wait = (int)eEffState.end;
			}
		}
		// _timer advances every tick, including after end and while it is negative.
		_timer += t;
	}
}
