/*
 * Shows four ranking tabs as a sliding window over a longer list of ranking offsets, with left and
 * right arrows that move the window by one tab. SetOffsetList supplies the offsets and so the tab
 * count. Until it is called, _tabMax is 0 and UpdateBtn hides every tab and both arrows. Run moves
 * _tabIdx, the first offset shown, when an arrow is pressed. UpdateBtn then redraws arrows and
 * tabs from _tabIdx, _selectIdx and _offset.
 */
using UnityEngine;

/// <summary>
/// ランキング選択タブ表示
/// </summary>
public class CguiIEWrankTabSet : CguiAe
{
	public enum eBtn
	{
		btn4,
		btn3,
		btn2,
		btn1,

		arrowR,
		arrowL,

		num,
	}

	/// <summary>
	/// Children are ordered btn4 to btn1 and then the arrows, so screen slot i uses child 3 - i.
	/// </summary>
	enum eChild
	{
		btn4,
		btn3,
		btn2,
		btn1,

		arrowR,
		arrowL,

		num,

		/// <summary>
		/// Four visible tabs, because btn1 is 3.
		/// </summary>
		rankBtnNum = btn1 + 1,
	};

	/// <summary>
	/// 選択タブインデックス
	/// </summary>
	private int _selectIdx = 0;

	/// <summary>
	/// タブ総数
	/// </summary>
	private int _tabMax = 0;

	/// <summary>
	/// タブ表示開始インデックス
	/// </summary>
	private int _tabIdx = 0;

	/// <summary>
	/// ランキングオフセット値
	/// </summary>
	private int[] _offset;

	/// <summary>
	/// 押下処理
	/// </summary>
	/// <returns>The run.</returns>
	protected override void Run()
	{
		base.Run();

		// 矢印の押下処理
		switch (GetMenuCtrl().GetPushBtn())
		{
		// 前へ
		case (int)eChild.arrowL:
			// Stops at 0, so the window never starts before the first offset.
			_tabIdx--;
			if (_tabIdx < 0)
			{
				_tabIdx = 0;
			}

			UpdateBtn();

			break;

		// 次へ
		case (int)eChild.arrowR:
			_tabIdx++;
			// The window stops at _tabMax - 4. With 6 offsets, _tabIdx stops at 2 and the tabs
			// show offsets 2 to 5.
			if (_tabIdx >= (_tabMax - (int)eChild.rankBtnNum))
			{
				_tabIdx = (_tabMax - (int)eChild.rankBtnNum);
			}

			UpdateBtn();

			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Open the specified time.
	/// </summary>
	/// <param name="time">Time.</param>
	public override	void Open(float time = 0.0f)
	{
		base.Open(time);

		// ボタン状態を更新します
		UpdateBtn();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <returns>The init.</returns>
	protected override void Init()
	{
		base.Init();
	}

	/// <summary>
	/// 開始
	/// </summary>
	protected override void Begin()
	{
		base.Begin();

		// ボタン設定
		_menuCtrl.InitSetBtnNum((int)eBtn.num);
		// Each button id equals its eBtn value, which matches eChild order, so Run can compare
		// GetPushBtn with eChild.arrowL and eChild.arrowR.
		for(int ii = 0; ii < (int)eBtn.num; ii++)
		{
			_menuCtrl.SetBtnInfo(ii, _childInfo[ii].gui.GetButtonCtrl(), ii);
		}
	}

	/// <summary>
	/// オフセット値のリストを設定します
	/// </summary>
	/// <param name="offset">Offset.</param>
	public void SetOffsetList(int[] offset)
	{
		_offset = offset;
		_tabMax = _offset.Length;
	}

	/// <summary>
	/// 選択タブインデックスを設定します
	/// </summary>
	/// <param name="selectIdx">Select index.</param>
	public void SetSelect(int selectIdx)
	{
		// The index is into the offset list, not a screen slot, so the highlight follows the same
		// entry while paging.
		_selectIdx = selectIdx;
		UpdateBtn();
	}

	/// <summary>
	/// タブ表示インデックスを初期化します
	/// </summary>
	public void InitIdx()
	{
		// This does not redraw; the next Open, SetSelect or arrow press shows the first page.
		_tabIdx = 0;
	}

	/// <summary>
	/// タブ表示インデックスを返します
	/// </summary>
	/// <returns>The index.</returns>
	public int GetIdx()
	{
		return _tabIdx;
	}

	/// <summary>
	/// ボタンの状態を更新します
	/// </summary>
	private void UpdateBtn()
	{
		// ランキングボタンと左矢印の状態を更新
		if (_tabMax > (int)eChild.rankBtnNum)
		{
			// With more than four offsets, the first page shows only the right arrow and the last
			// page only the left one.
			if (_tabIdx == 0)
			{
				_childInfo[(int)eChild.arrowL].gui.GetButtonCtrl().SetBtnEnable(false);
				_childInfo[(int)eChild.arrowL].gui.Hide(true);

				_childInfo[(int)eChild.arrowR].gui.GetButtonCtrl().SetBtnEnable(true);
				_childInfo[(int)eChild.arrowR].gui.Hide(false);
			}
			else if (_tabIdx == (_tabMax - (int)eChild.rankBtnNum))
			{
				_childInfo[(int)eChild.arrowL].gui.GetButtonCtrl().SetBtnEnable(true);
				_childInfo[(int)eChild.arrowL].gui.Hide(false);

				_childInfo[(int)eChild.arrowR].gui.GetButtonCtrl().SetBtnEnable(false);
				_childInfo[(int)eChild.arrowR].gui.Hide(true);
			}
			else
			{
				_childInfo[(int)eChild.arrowL].gui.GetButtonCtrl().SetBtnEnable(true);
				_childInfo[(int)eChild.arrowL].gui.Hide(false);

				_childInfo[(int)eChild.arrowR].gui.GetButtonCtrl().SetBtnEnable(true);
				_childInfo[(int)eChild.arrowR].gui.Hide(false);
			}
		}
		else
		{
			// ボタン数がランキングタブの表示数より少なかったら矢印は押せない
			_childInfo[(int)eChild.arrowL].gui.GetButtonCtrl().SetBtnEnable(false);
			_childInfo[(int)eChild.arrowL].gui.Hide(true);

			_childInfo[(int)eChild.arrowR].gui.GetButtonCtrl().SetBtnEnable(false);
			_childInfo[(int)eChild.arrowR].gui.Hide(true);
		}

		// ランキングボタンの表示を更新
		for (int i = 0; i < (int)eChild.rankBtnNum; i++)
		{
			CguiIEWrankTab rankingTab;
			// With _tabIdx 2, slot 0 shows offset 2 and slot 3 shows offset 5.
			int setIndex = i + _tabIdx;	// 表示位置から、セットするインデックスを算出

			if (setIndex < _tabMax)
			{
				rankingTab = _childInfo[((int)eChild.rankBtnNum - 1) - i].gui as CguiIEWrankTab;

				// テキストをセット
				string str = string.Empty;
				// An offset of 0 uses master text 419; any other offset is inserted into master
				// text 421 as the format argument.
				if (_offset[setIndex] == 0)
				{
					str = Cserver.GetMasterTextText(419);	// 今回の結果
				}
				else
				{
					str = string.Format(Cserver.GetMasterTextText(421), _offset[setIndex]);	// 前回の結果
				}
				rankingTab.SetText(str);
				_childInfo[((int)eChild.rankBtnNum - 1) - i].gui.Hide(false);
				_childInfo[((int)eChild.rankBtnNum - 1) - i].gui.GetButtonCtrl().SetBtnEnable(true);

				// 非選択中なら画素を暗くする（裏ボタンを有効にする）
				if (setIndex == _selectIdx)
				{
					rankingTab.SetBtnTex(true);
				}
				else
				{
					rankingTab.SetBtnTex(false);
				}
			}
			else
			{
				// 対応するランキング情報がなければ非表示
				_childInfo[((int)eChild.rankBtnNum - 1) - i].gui.Hide(true);
				_childInfo[((int)eChild.rankBtnNum - 1) - i].gui.GetButtonCtrl().SetBtnEnable(false);
			}
		}
	}
}
