/*
 * Shows the mission rewards as a vertical scrolling list built on CguiScrollBase. InitSetObjectNum
 * allocates one sInfo per reward, opens the list and shows an empty message when there are none.
 * Callers then fill entries through SetInfo, SetIconParam, SetNow, SetMainIcon and SetElement.
 * SetSize sets each row height from whether it and the next row show a title. UpdateMenuIdx maps
 * the scroll offset to a first entry index and copies up to eight entries into the reused
 * CguiIEWrewardIcn children. Icon changes set _update, which Run applies on its next pass.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
///	ミッション受け取り可能な報酬リスト
/// </summary>
public class CguiIEWrewardSet : CguiScrollBase
{
	//! @brief	情報構造体
	struct sInfo
	{
		/// <summary>
		/// A count of 0 or more makes a points reward titled from count; a negative count makes a
		/// rank reward titled from min and max.
		/// </summary>
		public int count;				//! 個数
		public int min;					//! 最小順位
		public int max;					//! 最大順位
		public int num;					//! 所持数
		public long masterId;			//! マスタID
		public bool stamp;				//! 受け取り済みかどうか
		public string name;				//! 名称
		public string explain;			//! 説明
		public UnityEngine.Sprite sp;	//! メインアイコン
		public UnityEngine.Sprite element;	//! 属性アイコン
		public bool title;				//! タイトルを表示するかどうか
		public bool now;                //! 現在の報酬
        public int starNum;             //! レア度
        public int type;                //! アイテム種別
	}

	string _TitleEndOfWord;				//! 1位～10位の「位」の表示用文字列
	sInfo[] _info;						//! 報酬情報
	/// <summary>
	/// One flag per item child, true while its alpha is at least 0.8. UpdateChildColor sets it;
	/// Init allocates eight.
	/// </summary>
	bool[] _btnAlpha;					//! ボタンの不透明状態
	protected bool _update;				//! true:メニュー制御のインデックスを更新する
	float _time;

	/// <summary>
	/// Eight item children are created, while six rows are shown.
	/// </summary>
	protected const int cInfoNum = 8;			// 情報の設定数
	protected const int cDispNum = 6;			// 表示できる数

	private const float cInfoY = 130.0f;
	private		const	float	cCenterScale		= 3.03f;
	private		const	float	cSideScale			= 2.23f;
	private const float cChangeTime = 1.0f;

	private const float cTitleSizeY = 145;

	enum eLayer
	{
		// 左
		l,
		// 右
		r,

		// 中央
		c,

		// 情報
		info,
	}

	/// <summary>
	/// 子ID
	/// </summary>
	enum eChild
	{
		/// <summary>
		/// Indexes the array rebuilt by ChildSetting: empty, scrbar, upper and lower first, then
		/// eight item copies starting at 4. eOriginChild indexes the children before that rebuild.
		/// </summary>
		empty,
		scrbar,

		upper,
		lower,

		item,	// mission reward
	}

	enum eOriginChild
	{
		scrbar,

		upper,
		lower,

		item,
		empty,
	}

	/// <summary>
	/// 情報更新
	/// </summary>
	public void UpdateInfo()
	{
		// 表示数は最大人数
		Offset = 0;

		// Returns to the top of the list, then rewrites the visible children.
		UpdateSetInfo();
		UpdateMenuIdx();
	}

	/// <summary>
	/// 設定
	/// </summary>
	/// <returns>The info.</returns>
	/// <param name="idx">Index.</param>
	public void SetInfo(int idx, int count, int num, Sprite sp, long id, bool stamp, string name, string explain, int min, int max)
	{
		// 情報設定
		_info[idx].count = count;
		_info[idx].num = num;
		_info[idx].sp = sp;
		_info[idx].masterId = id;
		_info[idx].stamp = stamp;
		_info[idx].name = name;
		_info[idx].explain = explain;
		_info[idx].title = true;
		_info[idx].min = min;
		_info[idx].max = max;

		// 前と表示内容が被っていたら表示しないようにする
		int prev = idx - 1;
		// The first entry always keeps its title. Later entries hide it when they repeat the
		// previous count, or the previous min for rank rewards. For counts 100, 100, 200, only the
		// second entry loses its title.
		if (prev >= 0)
		{
			// 個数が0以上
			if (_info[idx].count >= 0)
			{
				// 前と合致していたら表示しないようにする
				if (_info[idx].count == _info[prev].count)
				{
					_info[idx].title = false;
				}
			}
			// 順位系
			else
			{
				// For a rank reward, a negative min is never compared, so it keeps its title.
				if (_info[idx].min >= 0)
				{
					// 前と合致していたら表示しないようにする
					if (_info[idx].min == _info[prev].min)
					{
						_info[idx].title = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// アイテムアイコンのパラメータをセットする
	/// </summary>
	/// <returns>The info.</returns>
	/// <param name="idx">Index.</param>
	public void SetIconParam(int idx, int starNum, int type)
	{
        _info[idx].starNum = starNum;
        _info[idx].type = type;
	}

	public void SetNow(int idx)
	{
		_info[idx].now = true;
	}

	public void SetOffsetNowReward()
	{
		// With no entry marked now, nowIdx stays 0 and the list scrolls to the top.
		int nowIdx = 0;
		float offset = 0;
		for (int i = 0; i < _info.Length; i++)
		{
			if (_info[i].now)
			{
				nowIdx = i;
				break;
			}
		}

		// Sums the heights of the rows before the current reward. Heights 182.5 and 100 before
		// index 2 give an offset of 282.5.
		for (int i = 0; i < nowIdx; i++)
		{
			offset += _objectInfo[i].size.y;
		}

		Offset = offset;
		UpdateSetInfo();
		UpdateMenuIdx();
	}

	/// <summary>
	/// タイトル表示の有無に合わせて要素の高さを設定する
	/// </summary>
	public void SetSize()
	{
		// 最後以外の要素に対して設定する
		for (int i = 0; i < _info.Length; i++)
		{
			// The last entry, and any entry with both count and min negative, keeps its existing
			// height.
			int addIdx = i + 1;
			if (addIdx < _info.Length)
			{
				if (_info[i].count >= 0 || _info[i].min >= 0)
				{
					float y = 0;
					if (_info[i].title)
					{
						// タイトルあり同士
						if (_info[addIdx].title)
						{
							// The row is 182.5 high whenever the next row shows a title. It is
							// 122.5 when only this row shows one, and 100 when neither does.
							y = 182.5f;
						}
						// 現在を表示で相手なし
						else
						{
							y = 122.5f;
						}
					}
					else
					{
						// 現在を表示＆相手あり
						if (_info[addIdx].title)
						{
							y = 182.5f;
						}
						// 両方表示なし
						else
						{
							y = 100f;
						}
					}

					// 高さを設定して完成
					_objectInfo[i].size.y = y;
				}
			}
		}
		// Redraws so the new row heights take effect.
		UpdateSetInfo();
	}

	/// <summary>
	/// 報酬アイテムのボタン押下を知らせます
	/// </summary>
	/// <returns>The push button.</returns>
	public virtual int GetPushBtn()
	{
		int ret = -1;
		for (int ii = 0; ii < cInfoNum; ii++)
		{
			// アイテムの押下
			CguiIEWrewardIcn rw = _childInfo[(int)eChild.item + ii].gui as CguiIEWrewardIcn;
			if (rw.GetMenuCtrl().GetPushBtn() != -1)
			{
				// Converts the pressed child slot to an entry index by adding the first visible
				// index. If nothing is pressed, it returns -1.
				ret = ii + GetOfsBtnIdx(Offset);
				break;
			}
		}

		return ret;
	}

	/// <summary>
	/// 枠下のボタン押下検知
	/// </summary>
	/// <returns>The push lower button.</returns>
	public int GetPushLowerBtn()
	{
		CguiIEWwindowBottom low = _childInfo[(int)eChild.lower].gui as CguiIEWwindowBottom;
		return low.GetMenuCtrl().GetPushBtn();
	}

	/// <summary>
	/// タブ情報を返します
	/// </summary>
	/// <returns>The tab.</returns>
	public CguiIEWwindowUp GetTab()
	{
		return _childInfo[(int)eChild.upper].gui as CguiIEWwindowUp;
	}

	/// <summary>
	/// 報酬数を返します
	/// </summary>
	/// <returns>The info length.</returns>
	public int GetInfoNum()
	{
		return _info.Length;
	}

	/// <summary>
	/// 表示する要素があるかどうか
	/// </summary>
	public bool CheckGateLength(int btn)
	{
		// True only when btn is a valid index into _info.
		if (_info.Length <= btn)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// パッドに EventSystem を設定します。
	/// 引数が null の場合は EventSystem.current が設定されます。
	/// </summary>
	/// <param name="eventSystem">パッドに対して UGUI を使用する場合に設定した EventSystem</param>
	public void SetPadEventSystem(prironor.ui.CmtUIEventSystem eventSystem)
	{
		m_pad.SetEventSystem(eventSystem);
	}

	/// <summary>
	/// 要素の設定
	/// </summary>
	/// <param name="num">Number.</param>
	public override	void InitSetObjectNum(int num)
	{
		base.InitSetObjectNum(num);
		// The base count is set first, then _info is allocated and the list is opened. At that
		// point every entry still holds default values.
		CreateArray(num);
	
		// 表示数は最大人数
		Offset = 0;
		// Passes -1 to SetAutoScrTime.
		SetAutoScrTime(-1);
		InitOpen();

		for (int i = 0; i < num; i++)
		{
			// New entries start with titles on; SetInfo may turn them off later.
			_info[i].title = true;
		}

		FontSetting(num);
	}

	/// <summary>
	/// フォント設定
	/// </summary>
	/// <param name="num"></param>
	protected virtual void FontSetting(int num)
	{
		// 説明
		CguiChangeSprite cs = _childInfo[(int)eChild.empty].gui as CguiChangeSprite;
		CfontObject obj = cs.GetFontObject(0);
		// With no rewards, master text 411 is shown centred in grey; otherwise the message is
		// cleared.
		if (num == 0)
		{
			obj.SetAnchor(eFontAnchor.mc);
			obj.SetFontSize(20);
			obj.SetColor(new Color(0.33f, 0.33f, 0.33f, 1.0f));
			obj.SetText(Cserver.GetMasterTextText(411));
		}
		else
		{
			obj.SetText("");
		}
	}

	/// <summary>
	/// 初期表示
	/// </summary>
	protected virtual void InitOpen()
	{
		Open(0.0f);
	}

	/// <summary>
	/// 配列の初期化
	/// </summary>
	/// <param name="num"></param>
	protected virtual void CreateArray(int num)
	{
		_info = new sInfo[num];		
	}

	/// <summary>
	/// スクロールの有効化
	/// </summary>
	/// <param name="enabled"></param>
	public void SetScrollEnabled(bool enabled)
	{
		m_pad.SetBtnEnable(enabled);
	}

	/// <summary>
	/// スクロールバーの全長を設定
	/// </summary>
	/// <param name="length"></param>
	public void SetBarLength(int length)	
	{
		CguiScrollBarBase bar = _childInfo[(int)eChild.scrbar].gui as CguiScrollBarBase;
		bar.SetScrollBarSize((int)length);
	}

	public override void Open(float time = 0.0f)
	{
		// The time argument is ignored; the base class always opens with 0.
		base.Open(0.0f);

		// 枠のサイズ調整
		SetupWindowScale(cDispNum);

		SetPositionXY(new Vector3(0, -30, 0));

		// 表示を更新
		UpdateInfo();

		// Runs after UpdateInfo, so the list ends scrolled to the first entry marked now.
		SetOffsetNowReward();
	}

	/// <summary>
	/// ミッションで発生する、アイテムの画像を指定する
	/// </summary>
	/// <param name="idx"></param>
	/// <param name="sp"></param>
	public void SetMainIcon(int idx, Sprite sp)
	{
		// Sets _update only when the sprite really changes, so Run redraws once instead of every
		// frame.
		if(_info[idx].sp != sp)
		{
			_update = true;
		}
		_info[idx].sp = sp;
	}

	/// <summary>
	/// 属性アイコンの画像を設定
	/// </summary>
	/// <returns>The element.</returns>
	/// <param name="idx">Index.</param>
	/// <param name="sp">Sp.</param>
	public void SetElement(int idx, Sprite sp)
	{
		if(_info[idx].element != sp)
		{
			_update = true;
		}
		_info[idx].element = sp;
	}

	/// <summary>
	/// 枠のサイズを調整します
	/// </summary>
	/// <returns>The window.</returns>
	/// <param name="num">Number.</param>
	protected virtual void SetupWindowScale(int num)
	{
		// 移動量
		Vector3 local = Vector3.zero;
		local.z = 5.0f;

		// 0 ～ cInfoNum-1 の範囲
		int addNum = num;
		if (addNum > cDispNum)
		{
			addNum = cDispNum;
		}

		// Each row gets 130 of bar length; six rows give 780.
		SetBarLength(addNum * 130);

		// 位置を全部
		local.y = ((addNum - 1) * cInfoY) * 0.5f + 10.0f;
		local.y -= 30.0f;

		// レイヤーを移動
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.info), local);

		// キー下枠が下の位置に居るから1つ上に移動
		local.y += 30.0f;

		// 上下枠のレイヤー移動
		_childInfo[(int)eChild.upper].gui.SetPositionXY(local);
		_childInfo[(int)eChild.lower].gui.SetPosition(-local);

		float scale = 0.0f;
		Vector3 posscale = Vector3.one;

		// The centre layer is stretched so its height grows by twice local.y. For a scaled height
		// s, the scale is (s + 670) / s with six rows.
		scale = _ae.GetLayer(ConvLayerIdx((int)eLayer.c)).GetSpriteSize().y * cCenterScale;
		scale = (scale + (local.y * 2.0f)) / scale;
		posscale.y = scale;

		// スケールも移動に合わせて調整
		_ae.SetLayerScale(ConvLayerIdx((int)eLayer.c), posscale);

		scale = _ae.GetLayer(ConvLayerIdx((int)eLayer.l)).GetSpriteSize().y * cSideScale;
		scale = (scale + (local.y * 2.0f)) / scale;
		posscale.y = scale;

		// スケールも移動に合わせて調整
		_ae.SetLayerScale(ConvLayerIdx((int)eLayer.l), posscale);
		_ae.SetLayerScale(ConvLayerIdx((int)eLayer.r), posscale);
	}

	/// <summary>
	/// ボタン有効設定
	/// </summary>
	protected virtual void SetBtnEnabled(bool enabled)
	{
	}

	/// <summary>
	/// 表示情報を更新
	/// </summary>
	protected override void UpdateMenuIdx()
	{
		// _info stays null until InitSetObjectNum, so any refresh before then does nothing.
		if (_info == null)
		{
			return;
		}

		// ボタン表示数とオフセットの計算
		int idx = GetOfsBtnIdx(Offset);	// 親から表示オフセット値からinfoへのオフセットを算出 

		int ii;
		for (ii = 0; ii < cInfoNum; ii++)
		{
			// 親から表示オフセット値からinfoへのオフセットを算出 
			int infoIdx = idx + ii;
			// Stops early when fewer than eight entries remain after the first visible one; the
			// remaining children are not rewritten.
			if (infoIdx >= _info.Length)
			{
				break;
			}
			UpdateInfo(ii, infoIdx);
		}
	}

	protected virtual void UpdateInfo(int ii, int idx, int move = 0)
	{
		if (idx >= 0)
		{
			CguiIEWrewardIcn rw = _childInfo[ii + (int)eChild.item].gui as CguiIEWrewardIcn;
			// Each child is reopened before its title, stamp, text and icon are rewritten from the
			// entry.
			rw.Open(0.0f);
			rw.SetEnableTitle(_info[idx].title);
			rw.SetEnableStamp(_info[idx].stamp);

			string title = string.Empty;
			// Count 50 gives "50pt達成". Count -1 with min 1 and max 3 gives "1位 ～ 3位".
			if (_info[idx].count >= 0)
			{
				title = _info[idx].count + "pt達成";
			}
			else
			{
				title = _info[idx].min + "位 ～ " + _info[idx].max + "位";
			}

			rw.SetTitle(title);
			rw.SetText(_info[idx].name, _info[idx].explain);
			// The stored type is cast to the icon type, and starNum follows SetItem's rule that
			// negative values skip the stars.
			rw.SetItem(_info[idx].sp, (int)_info[idx].masterId, _info[idx].num, (CguiCoIcnAll.eIconType)_info[idx].type, _info[idx].starNum);
			rw.SetElement(_info[idx].element);
			rw.SetNowReward(_info[idx].now);
		}
	}

	/// <summary>
	/// 子更新時処理
	/// DrawOfsとマスク位置から、テクスチャ表示の透明度を手動調整します
	/// </summary>
	/// <param name="childIdx">Index of the child.</param>
	/// <param name="ofsVec">Ofs vector.</param>
	/// <returns>The child update position.</returns>
	override protected void UpdateChildColor(int childIdx, Vector3 ofsVec)
	{
		// 表示インデックス
		int dispIndex = childIdx - m_startScrChildIdx;

		// オブジェクト数
		int objMax = (m_dispObjColumn * m_dispObjRow) - 1;

		// 中心行
		int objCenter = m_dispObjColumn;

		// 最終設定インデックス
		int endIndex = (objMax + m_startSetBtn);

		// 中心からの移動で処理判断(0～1で利用する)
		float lerp = (ofsVec.y) / m_objSize.y;
		float masterColor = 1.0f;
		if (dispIndex < objCenter)
		{
			masterColor = 0.5f - (Clerp.LerpSub(lerp, 0.25f) * 0.5f);
		}
		else if (dispIndex == objCenter)
		{
			// The first row below the top slot gets 1.5 at lerp 0 and 1.0 at lerp 0.5.
			masterColor = (1.0f - lerp) + 0.5f;
		}
		else if (endIndex == dispIndex)
		{
			masterColor = 0.25f + (Clerp.LerpAdd(lerp, 1.000f) * 1.3f);
		}
		else if (endIndex < dispIndex)
		{
			// endIndex is 6 × 1 - 1 + 1 = 6. Slot 6 fades through LerpAdd, and any slot after it
			// stays at 0.25. Slots 2 to 5 keep 1.0.
			masterColor = 0.25f;
		}

		_childInfo[dispIndex + m_startScrChildIdx].gui.SetMasterColor(new Color(1.0f, 1.0f, 1.0f, masterColor));

		// Records whether the slot is opaque enough, at alpha 0.8 or more, as a flag per child
		// slot.
		if (_btnAlpha != null && _btnAlpha[dispIndex] != (masterColor >= 0.8f))
		{
		 	_btnAlpha[dispIndex] = (masterColor >= 0.8f);
		}
	}

	protected virtual void ChildSetting()
	{
		// 管理情報設定
		List<CguiObject.sChild> childInfo = new List<CguiObject.sChild>();
		childInfo.Add(_childInfo[(int)eOriginChild.empty]);
		childInfo.Add(_childInfo[(int)eOriginChild.scrbar]);
		childInfo.Add(_childInfo[(int)eOriginChild.upper]);
		childInfo.Add(_childInfo[(int)eOriginChild.lower]);

		// All eight item slots start from the same authored item child; m_duplicateChild is set in
		// Init after this.
		for (int ii = 0; ii < cInfoNum; ii++)
		{
			childInfo.Add(_childInfo[(int)eOriginChild.item]);
		}

		SetChildInfoArray(childInfo.ToArray());
	}

	protected override void Init()
	{
		// データの関係上ここにデータ加工

		ChildSetting();

		base.Init();

		m_objScrType = eScrollType.vertical;			// スクロールのタイプ
		m_dispObjColumn = 1;							// 表示列数
		m_dispObjRow = cDispNum;						// 表示行数
		m_startScrChildIdx = ((int)eChild.item);		// スクロールオブジェクトのスタートインデックス
		// 4 + 6 + 1 = 11, so seven item children take part in scrolling.
		m_endScrChildIdx = m_startScrChildIdx + m_dispObjRow + 1;	// スクロールオブジェクト数
		m_duplicateChild = true;						// 子オブジェクトの複製が必要だったりするか？
		m_objSize = new Vector2(512.0f, cTitleSizeY);	// 要素のサイズ
		m_scrStartDragOfsX = 10;						// 横スワイプと認識する移動量
		m_scrStartDragOfsY = 10;						// 縦スワイプと認識する移動量
		m_startSetBtn = 1;
		m_ofsScrEnd = 100;


		// スクロールバー
		SetScrollBar(_childInfo[(int)eChild.scrbar].gui);

		_btnAlpha = new bool[cInfoNum];
	}

	protected override void Begin()
	{
		base.Begin();

		// スクロールタイプ
		CguiScrollBarBase bar = _childInfo[(int)eChild.scrbar].gui as CguiScrollBarBase;
		bar.SetScrollType(false);
	}

	protected override void Run()
	{
		base.Run();
		
		// 更新リクエストあり
		if (_update)
		{
			// The flag is cleared only after the redraw, so icon changes made before this pass are
			// all picked up at once.
			UpdateMenuIdx();
			_update = false;
		}

		_time += Ctime.GetUpdate();
	}
}
