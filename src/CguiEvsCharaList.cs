/*
 * Scrolls a horizontal row of six character icon buttons over a longer list of icons. Init pads
 * the child list with copies of the first child, and Begin registers six buttons with the menu.
 * Each selection change re-skins the buttons from _iconList relative to the scroll offset and
 * raises a flag that the caller reads once through GetUpdataFlag. Buttons are disabled while a
 * scroll is in progress.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CguiEvsCharaList : CguiScrollBase
{
	private enum eChild
	{
		charIcn = 0,

		num,
	}

	private const int cBTN_MAX = 6;		//表示ボタン数

	private bool _updataFlg;

	/// <summary>
	/// Item index that UpdataChara draws with the selected frame and a disabled button.
	/// </summary>
	private int _selectIdx = 0;

	private bool _prevScroll;

	private Sprite[] _iconList;

	/// <summary>
	/// 一つ前にいたインデックス.
	/// </summary>
	public int SelectIdx {
		get { return _selectIdx; }
		set { _selectIdx = value; }
	}

	public override void Open(float time)
	{
		SetScrollOfs(0);
		base.Open(time);
		UpdateScroll(Offset, false);
	}

	/// <summary>
	/// 追加のInit.
	/// </summary>
	protected override void Init()
	{
		// 子は元になるCGUI部品だけなので、
		// 子の子追加処理

		// ChildInfo再設定
		// 従来使われているのでオブジェクトを流用

		//リストにLiplistのオブジェクトを足して
		List<CguiObject.sChild> childList = new List<CguiObject.sChild>();
		for (int i = 0; i < _childInfo.Length; i++)
		{
			childList.Add(_childInfo[i]);
		}

		// Appends five entries that reuse the first child's info, on top of the existing entries.
		for (int i = 0; i < 5; i++)
		{
			childList.Add( _childInfo[0] );	//とりあえずキャラのボタンをコピっておく
		}

		//オブジェクトの追加の反映
		SetChildInfoArray(childList.ToArray());

		base.Init();

		m_objScrType				= eScrollType.horizontal;

		m_dispObjRow				= 6;
		m_dispObjColumn				= 1;
		m_objSize					= new Vector2(KcountNsPerPixelX * 106, KcountNsPerPixelY * 135);

		// ボタン間スクロール距離
		m_scrStartDragOfsX			= 20;
		m_scrStartDragOfsY			= 20;

		m_duplicateChild			= true;
	}

	/// <summary>
	/// 追加のBegin
	/// </summary>
	protected override void Begin()
	{
		_menuCtrl.InitSetBtnNum(cBTN_MAX);
		// GUI全体のボタン数
		// ※CcomMenuneCtrlに設定。デフォルト256。
		// 消したいか（下すぎたり）、多いなら増やす。
		base.Begin();

		for(int i = 0; i < cBTN_MAX; i++)
		{
			_menuCtrl.SetBtnInfo(i, _childInfo[i].gui.GetButtonCtrl(), i);
		}
	}

	/// <summary>
	/// 処理
	/// </summary>
	protected override void Run()
	{
		base.Run();

		bool scroll = IsScroll();
		// Button enabling changes only when a scroll starts or stops, not every frame.
		if(_prevScroll != scroll) {
			_prevScroll = scroll;
			_menuCtrl.SetBtnEnableAll(!scroll);
		}

	}

	/// <summary>
	/// メニュー現在選択時ボタン変更.
	/// </summary>
	protected override void UpdateMenuIdx()
	{
		_updataFlg = true;
		UpdataChara();
	}

	/// <summary>
	/// 移動開始時（初）.
	/// </summary>
	protected override void CalcStartMove()
	{
		for( int i = 0; i < cBTN_MAX; i++ ) {
			_childInfo[i].gui.GetButtonCtrl().Clear();
		}
	}

	/// <summary>
	/// アイテム数設定.
	/// </summary>
	/// <param name="itemNum">アイテム数.</param>
	public void InitSetItemNum(int itemNum)
	{
		InitSetObjectNum(itemNum);
		Vector3 pos = Vector3.zero;

		int num = ObjNum;
		// Centres the visible row on x = 0. Example: 4 items of width w start at -1.5w, and any
		// count of six or more is centred as six.
		if(num >= m_dispObjRow)
		{
			num = (int)m_dispObjRow;
		}
		pos.x = -((num - 1) * (m_objSize.x / 2));
		m_initObjPos = pos;
	}

	/// <summary>
	/// 押したボタンID
	/// </summary>
	/// <returns>ボタンID</returns>
	public int GetPushBtn() {
		return _menuCtrl.GetPushBtn();
	}

	/// <summary>
	/// 現在いる場所
	/// </summary>
	/// <returns>メニューID</returns>
	public int GetIdx() {
		return GetOfsBtnIdx(Offset);
	}

	public bool GetUpdataFlag() {
		bool updataflg = _updataFlg;
		_updataFlg = false;
		return updataflg;
	}

	/// <summary>
	/// テクスチャ設定
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <param name="spr">妖精</param>
	public void SetCharaTex(int index, Sprite spr)
	{
		// Only the six button slots are addressed.
		if(index < 6)
		{
			CguiEvsCharaIcon scr = (CguiEvsCharaIcon)_childInfo[index].gui;
			scr.SetSprite(spr);
		}
	}

	public void UpdataChara(){
		for(int i = 0; i < _childInfo.Length; i++)
		{
			CguiEvsCharaIcon scr = (CguiEvsCharaIcon)_childInfo[i].gui;

			// Each button's list index is the offset's first button index plus i. Only the button
			// whose index equals SelectIdx is framed and disabled.
			if(GetOfsBtnIdx(Offset) + i != _selectIdx) {
				scr.SetWakuActive(false);
				scr.GetButtonCtrl().SetBtnEnable(true);
			} else {
				scr.SetWakuActive(true);
				scr.GetButtonCtrl().SetBtnEnable(false);
			}

			// Buttons past the item count keep their old sprite. SetIconList must be called before
			// this runs.
			if(GetOfsBtnIdx(Offset) + i < ObjNum) {
				scr.SetSprite(_iconList[GetOfsBtnIdx(Offset) + i]);
			}
		}
	}

	public void SetScrBtn(CbuttonCtrl btn)
	{
		SetScrollPad(btn);
	}

	public void SetIconList(Sprite[] iconList)
	{
		_iconList = iconList;
	}

}
