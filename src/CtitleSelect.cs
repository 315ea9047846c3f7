/*
 * Runs a paged title-selection cover that shows six titles of one category per page and lets the
 * player mark one as selected. Open reads the user's current title id, and Run polls the list GUI
 * each frame for item, arrow, close and tab presses. SetTitleData fills the visible page, flags
 * the entry with the selected id, and requests each entry's flag and frame sprite resources,
 * recording their ids in _loadIdList so Close and UnloadFile can release them. CalcGui keeps
 * reapplying sprites until the resource manager reports loading done. Closing with a changed
 * selection first sends the new title id to the server.
 */
using UnityEngine;
using System.Collections.Generic;

using prironor.ui;
using elrinex.entity;

/// <summary>
/// 称号選択処理クラス.
/// </summary>
public class CtitleSelect : CcoverBase
{
	/// <summary>
	/// ステートタイプ
	/// </summary>
	private enum eStateType
	{
		main,
	};
	/// <summary>
	/// ステート
	/// </summary>
	private enum eState
	{
		non	 = -1,
		start,
		connect,
		close,
		end,
	};
	/// <summary>
	/// ステートマネージャ
	/// </summary>
	private enum eManagerState
	{
		non	= -1,
		idle,
		end,
	};
	/// <summary>
	/// Gui
	/// </summary>
	private enum eGui
	{
		all,
		num,
	};
	/// <summary>
	/// 入力
	/// </summary>
	private enum eInput
	{
		input,
		scroll,
	};
	private enum eUpBtn
	{
		all	= 0,
		play,
		hunt,
	};
	private enum eLowBtn
	{
		arrowR	= 0,
		arrowL,
		btn0,
		close,
	};
	/// <summary>
	/// Titles per page; used for the page count, for converting a page slot into a list index, and
	/// as the bound of every per-page loop.
	/// </summary>
	private const int c_onePageItemNum	= 6;

	// Memberget
	private eState _state;			/// <summary> ステート管理用メンバ変数 </summary>
	/// <summary>
	/// Step counter inside a state, reset to 0 by SetState; the connect state uses 0 to send the
	/// request and 1 to wait for the server.
	/// </summary>
	private byte _wait;
	private float _time;			/// <summary> カバー開始からの時間カウント用メンバ変数 </summary>
	/// <summary>
	/// When true, Run adds no time to _time for that frame.
	/// </summary>
	private bool _pause;

	/// <summary>
	/// Titles of the current category, replaced by SetTitleList whenever a tab is pressed.
	/// </summary>
	private List<TitleMasterData>		_titleList;
	private CguiTsTitleList				_guiAll;

	/// <summary>
	/// Zero-based page shown; the GUI always receives _pageIdx+1 as a one-based page number.
	/// </summary>
	private int _pageIdx;
	/// <summary>
	/// Page count, never below 1.
	/// </summary>
	private int _pageMax;

	/// <summary>
	/// Title id held at Open; the close button compares against it to decide whether a server
	/// request is needed.
	/// </summary>
	private long _prevSelectId;
	private long _selectId;

	/// <summary>
	/// False while resources requested by SetTitleData are still loading; CalcGui polls until it
	/// turns true.
	/// </summary>
	private bool _loadEnd;
	/// <summary>
	/// Resource ids loaded by this cover, each at most once; Close and UnloadFile unload them all
	/// and clear the list.
	/// </summary>
	private List<int> _loadIdList;

	// Functionget

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CtitleSelect()
	{
	}

	public override void Open()
	{
		_selectId = CuserStatus.GetUserData().titleId;
		_prevSelectId = _selectId;
		
		// Needs _titleList and _guiAll, which Setting prepares from Begin.
		SetTitleData();
		_guiAll.SetPageIdx(_pageIdx+1, _pageMax);

		SetState(eState.start);
		_stateMgr[(int)eStateType.main].SetState((int)eManagerState.idle);
	}

	public override void Close()
	{
		_stateMgr[(int)eStateType.main].SetState((int)eManagerState.end);

		for (int i = 0; i < _loadIdList.Count; i++)
		{
			CresourceManager.Instance.Unload(_loadIdList[i]);
		}
		_loadIdList.Clear();
	}

	// カバー終了チェック.
	public override bool IsEnd()
	{
		// The cover reports its end once the main GUI stops drawing after Close moved the manager
		// to end.
		return (!_stateMgr[(int)eStateType.main].IsDraw((int)eGui.all));
	}

	public override void SetGuiInput(CmtUIEventSystem input)
	{
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.all, input);
	}

	public override void SetScrollInput(CmtUIEventSystem input)
	{
	}


	/// <summary>
	///   f[^̏
	/// </summary>
	protected override void Init()
	{
		_state		= eState.non;
		_time		= 0f;
		_pause		= false;
		
		_loadIdList = new List<int>();
	}

	protected override void UnloadFile()
	{
		for (int i = 0; i < _loadIdList.Count; i++)
		{
			CresourceManager.Instance.Unload(_loadIdList[i]);
		}
		_loadIdList.Clear();
	}

	protected override void Term()
	{
	}

	protected override void Begin()
	{
		Setting();
	}

	protected override void Run()
	{
		int findex	= -1;

		float updateTime = Ctime.GetUpdate();	// Updatep̎Ԏ擾.
		// While paused, the frame adds nothing to _time.
		if(_pause)	updateTime = 0f;

		// s邻Ɓ@܂
		switch(_state)
		{
		//----------------
		// JnX
		//----------------
		case eState.start:
			// -1 when no item was pushed, otherwise the slot index on the current page.
			findex	= _guiAll.GetItemPushIdx();
			if(findex != -1)
			{
				// Turns a page slot into a list index: slot 2 on the second page (_pageIdx 1)
				// gives 2 + 6*1 = 8.
				int idx = (findex + c_onePageItemNum * _pageIdx); 
				if(_selectId != _titleList[idx].id)
				{
					_selectId = _titleList[idx].id;
					
					// Only redraws the use marks on the visible page; nothing is sent to the
					// server until the cover closes.
					ChangeUpdate();
				}
			}
			else
			{
				findex	= _guiAll.GetLowerPushIdx();
				switch(findex)
				{
				// nx[
				case (int)eLowBtn.arrowL:
					// Decrement, then test: on page 0 the index becomes -1, fails the check and is
					// set back to 0 without refilling the list.
					_pageIdx--;
					if(_pageIdx > -1)
					{
						SetTitleData();
						
						_guiAll.SetPageIdx(_pageIdx+1, _pageMax);
					}
					else
					{
						_pageIdx = 0;
					}
					break;

				// nx[
				case (int)eLowBtn.arrowR:
					// Mirror of the left arrow: with _pageMax 3 on page 2 the index becomes 3,
					// fails the check and is clamped back to 2.
					_pageIdx++;
					if(_pageIdx < _pageMax)
					{
						SetTitleData();
						
						_guiAll.SetPageIdx(_pageIdx+1, _pageMax);
					}
					else
					{
						_pageIdx = _pageMax-1;
					}
					break;
				// {^
				case (int)eLowBtn.btn0:
					break;

				// ƂȂI
				case (int)eLowBtn.close:
					// The server request is made only when the selection differs from the one read
					// at Open; otherwise the cover closes directly.
					if(_selectId != _prevSelectId)
					{
						SetState(eState.connect);
					}
					else
					{
						SetState(eState.close);	
					}

					break;
				}

				// ^u{^
				if(findex == -1)
				{
					findex	= _guiAll.GetTabPushIdx();
					switch(findex)
					{

					// SƂ
					case (int)eUpBtn.all:
						// A category change resets to the first page before the list and page
						// count are rebuilt, so the old page index cannot run past the new list.
						_pageIdx = 0;
						SetTitleList(CtitleParam.eCategory.all);
						SetTitleData();
						
						_guiAll.SetPageIdx(_pageIdx+1, _pageMax);
						_guiAll.SetSelectTab((int)eUpBtn.all);
						_guiAll.SetSelectTab((int)eUpBtn.all);
						break;

					// X^[Ɋւ邠[
					case (int)eUpBtn.play:
						_pageIdx = 0;
						SetTitleList(CtitleParam.eCategory.playRecord);
						SetTitleData();
						
						_guiAll.SetPageIdx(_pageIdx+1, _pageMax);
						_guiAll.SetSelectTab((int)eUpBtn.play);
						_guiAll.SetSelectTab((int)eUpBtn.play);
						break;

					// n^[Ɋւ邠[
					case (int)eUpBtn.hunt:
						_pageIdx = 0;
						SetTitleList(CtitleParam.eCategory.hunterRecord);
						SetTitleData();
						
						_guiAll.SetPageIdx(_pageIdx+1, _pageMax);
						_guiAll.SetSelectTab((int)eUpBtn.hunt);
						_guiAll.SetSelectTab((int)eUpBtn.hunt);
						break;
					default:
						break;
						
					}
				}
			}
			break;

		case eState.connect:

			// _wait 0 sends the set-title request once; _wait 1 waits until the server reports the
			// request finished.
			if(_wait == 0)
			{
				Cserver.RequestSetTitle(_selectId);
				_wait = 1;
			}
			else if(_wait == 1)
			{
				if(Cserver.IsEnd)
				{
					SetState(eState.close);
				}
			}

			break;

		//----------------
		// \Ȃ
		//----------------
		case eState.close:
			// Close moves the manager to end and unloads all recorded resources; IsEnd then turns
			// true once the GUI stops drawing.
			Close();
			break;
		//----------------
		// I
		//----------------
		case eState.end:
			break;
		}

		_time += updateTime;
	}

	// `oGUI

	protected override void CalcGui()
	{
		if (_loadEnd == false)
		{
			// Sprites are reassigned each frame until loading finishes, so entries whose images
			// arrive later still get them.
			_loadEnd = CresourceManager.Instance.IsEnd();
			SetTitleSprite();
		}
	}

	// WԃZbg
	void SetState(eState state)
	{
		_state	= state;
		
		// Every state starts with a fresh step counter and timer.
		_wait	= 0;
		
		_time	= 0.0f;
	}

	void Setting()
	{
	

		// The list GUI that every other method drives.
		_guiAll		= _stateMgr[(int)eStateType.main].GetGui((int)eGui.all) as CguiTsTitleList;

		SetTitleList(CtitleParam.eCategory.all);
		_guiAll.SetSelectTab(0);

		_pageIdx	= 0;
	}

	public void SetTitleList(CtitleParam.eCategory category)
	{
		_titleList	= CtitleParam.GetTitleList(category);

		_guiAll.InitSetItemNum(_titleList.Count);

		// Ceiling division with a minimum of one page: 13 titles give 2 + 1 = 3 pages, 0 titles
		// give 1.
		_pageMax	= (_titleList.Count / c_onePageItemNum);
		if(_titleList.Count%c_onePageItemNum != 0)
		{
			_pageMax++;
		}
		if(_pageMax == 0)
		{
			_pageMax = 1;
		}
	}

	public void SetTitleData()
	{
		int i;
		// Entries left from this page's start, capped at six: 13 titles on the third page
		// (_pageIdx 2) give 13 - 12 = 1.
		int max	= _titleList.Count - (c_onePageItemNum * _pageIdx);
		if(max > c_onePageItemNum)
		{
			max = c_onePageItemNum;
		}
		_guiAll.InitSetItemNum(max);
		for(i = 0; i < c_onePageItemNum; i++)
		{
			int tidx = (_pageIdx*c_onePageItemNum)+i;
			if(tidx < _titleList.Count)
			{
				// Seɂ
				bool f;
				if(_selectId == _titleList[tidx].id)
				{
					f = true;
				}
				else
				{
					f = false;
				}
				_guiAll.SetTitleInfo(i, _titleList[tidx].name, _titleList[tidx].termsText, f);

				// A new load sets _loadEnd false so CalcGui resumes polling and applies the sprite
				// when it arrives.
				if (_loadIdList.Contains((int)_titleList[tidx].flagResourceId) == false)
				{
					_loadIdList.Add((int)_titleList[tidx].flagResourceId);
					CresourceManager.Instance.Load((int)_titleList[tidx].flagResourceId, true);
					_loadEnd = false;
				}

				if (_loadIdList.Contains((int)_titleList[tidx].frameResourceId) == false)
				{
					_loadIdList.Add((int)_titleList[tidx].frameResourceId);
					CresourceManager.Instance.Load((int)_titleList[tidx].frameResourceId, true);
					_loadEnd = false;
				}
			}
		}

		SetTitleSprite();
	}

	public bool SetTitleSprite()
	{
		// ret is never changed, so the method returns true.
		bool ret = true;

		for (int i = 0; i < c_onePageItemNum; i++)
		{
			int tidx = (_pageIdx*c_onePageItemNum) + i;
			if(tidx < _titleList.Count)
			{
				Sprite spriteFlag = null;
				Sprite spriteFrame = null;

				// The as cast yields null when the asset is not a Sprite.
				spriteFlag = CresourceManager.Instance.GetAsset((int)_titleList[tidx].flagResourceId) as Sprite;
				spriteFrame = CresourceManager.Instance.GetAsset((int)_titleList[tidx].frameResourceId) as Sprite;

				_guiAll.SetTitleSprite(i, spriteFlag, spriteFrame);
			}
		}

		return ret;
	}

	public void ChangeUpdate()
	{
		// Updates only the use mark of the visible entries; text and sprites stay as they are.
		for(int i = 0; i < c_onePageItemNum; i++)
		{
			int tidx = (_pageIdx*c_onePageItemNum)+i;
			if(tidx < _titleList.Count)
			{
				// Seɂ
				bool f;
				if(_selectId == _titleList[tidx].id)
				{
					f = true;
				}
				else
				{
					f = false;
				}
			
				_guiAll.ChangeUse(i, f);
			}
		}
	}
}
