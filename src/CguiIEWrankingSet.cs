using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ランキングパネル
/// </summary>
public class CguiIEWrankingSet : CguiScrollBase
{
	// 表示する人数
	private const int cDispNum = 5;
	/// <summary>
	/// One more player row than the five shown, so a partly scrolled row still has an object to
	/// draw into.
	/// </summary>
	private const int cBtnNum = 6;
	private const float cInfoY = 120.0f;
	private const float cCenterScale = 3.03f;
	private const float cSideScale = 2.23f;

	/// <summary>
	/// レイヤーID
	/// </summary>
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
		scrbar,

		upper,
		lower,

		player,

		/// <summary>
		/// The player range is cBtnNum long once Init has copied the single template into the extra
		/// rows.
		/// </summary>
		font = player + cBtnNum,
		num = font + 1,
	}

	/// <summary>
	/// Layout of the children as authored, with a single player template; Init expands it into the
	/// eChild layout.
	/// </summary>
	enum eOriginChild
	{
		scrbar,

		upper,
		lower,

		player,
		font = player + 1,
		num = font + 1,
	}

	/// <summary>
	/// プレイヤーリスト
	/// </summary>
	private List<CrankingData> _playerList;

	/// <summary>
	/// 上下ボタンの有効、無効の保存
	/// </summary>
	private bool _prevScroll;

	/// <summary>
	/// 押されたボタンタイプ
	/// </summary>
	private int _pushType;

	/// <summary>
	/// 押されたボタンのインデックス
	/// </summary>
	private int _pushIdx;

	/// <summary>
	/// 押されたボタンのタイプを返します
	/// </summary>
	/// <value>The type of the button.</value>
	public int btnType
	{
		get
		{
			return _pushType;
		}
	}

	/// <summary>
	/// 押されたボタンのインデックスを返します
	/// </summary>
	/// <value>The index of the button.</value>
	public int btnIdx
	{
		get
		{
			return _pushIdx;
		}
	}

	/// <summary>
	/// 開く時のエフェクト
	/// </summary>
	/// <param name="time">Time.</param>
	public override void Open(float time = 0.0f)
	{
		base.Open(time);

		// 枠のサイズ調整
		SetupWindowScale(cDispNum);
		// The scroll bar is moved only after base.Open has run.
		_childInfo[(int)eChild.scrbar].gui.SetPositionXY(new Vector3(0.0f, -241.0f, 0.0f));
	}

	/// <summary>
	/// 表示位置を指定します
	/// </summary>
	/// <param name="idx">Index.</param>
	public void SetScrIdx(int idx)
	{
		Offset = GetHeightToIndexInfo(idx);
		UpdateSetInfo();
	}

	/// <summary>
	/// 要素の設定
	/// </summary>
	/// <param name="num">Number.</param>
	public override	void InitSetObjectNum(int num)
	{
		base.InitSetObjectNum(num);

		// 表示を更新
		UpdateSetInfo();
	}

	/// <summary>
	/// プレイヤーボタンの押下をチェックします
	/// </summary>
	/// <returns>The push.</returns>
	public bool GetPush()
	{
		// Long presses are dropped and a normal press is reported as button l, so every tap on a
		// row reads as one type.
		CguiIEWplayerData tp;		// 部品

		bool push = false;			// 押下判断

		int ret = -1;				// メニュー制御のプッシュ情報

		// スクロール中かどうか、スクロール中に押してしまった時の検知
		if(IsScroll())
		{
			return false;
		}

		// プレイヤー
		for(int ii = 0; ii < cBtnNum; ii++)
		{
			tp = _childInfo[(int)eChild.player + ii].gui as CguiIEWplayerData;
			ret = tp.GetMenuCtrl().GetLongPressBtn();
			if (ret != -1)
			{
				// 長押しは無視する
				if (ret == (int)CguiIEWplayerData.eBtn.board)
				{
					ret = -1;	// 無効値
				}
			}
			if (ret == -1)
			{
				ret = tp.GetMenuCtrl().GetPushBtn();
				if (ret != -1)
				{
					ret = (int)CguiIEWplayerData.eBtn.board;
				}
			}

			if (ret != -1)
			{
				// 押されたので記憶
				_pushType = ret;
				_pushIdx = ii;
				push = true;
				break;
			}
		}

		return push;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <returns>The init.</returns>
	protected override void Init()
	{
		int ii;

		// 管理情報設定
		List<CguiObject.sChild>	childInfo = new List<CguiObject.sChild>();

		for(ii = 0; ii < (int)eOriginChild.num; ii++)
		{
			childInfo.Add(_childInfo[ii]);
		}

		// Five copies inserted in front of the template give six player entries before the font
		// child, matching eChild.font = player + 6.
		for(int jj = 0; jj < cDispNum; jj++)
		{
			childInfo.Insert((int)eChild.player, _childInfo[(int)eChild.player]);
		}

		// The child array must be replaced before base.Init so the base class sees the expanded
		// list.
		SetChildInfoArray(childInfo.ToArray());

		base.Init();

		m_objScrType = eScrollType.vertical;			// スクロールのタイプ
		m_dispObjColumn = 1;							// 表示列数
		m_dispObjRow = cDispNum;						// 表示行数
		m_startScrChildIdx = ((int)eChild.player);		// スクロールオブジェクトのスタートインデックス
		m_endScrChildIdx = ((int)eChild.player + cDispNum);	// スクロールオブジェクト数
		m_duplicateChild = true;						// 子オブジェクトの複製が必要だったりするか？
		m_objSize = new Vector2(512.0f, 130.0f);		// 要素のサイズ
		m_initObjPos = new Vector3(0.0f, 262f, 0.0f);	// 開始位置(オブジェクトの左上～中心位置)
		m_scrStartDragOfsX = 10;						// 横スワイプと認識する移動量
		m_scrStartDragOfsY = 10;						// 縦スワイプと認識する移動量
		m_startSetBtn = 0;		
		m_ofsScrEnd = 30;

		// スクロールバー
		SetScrollBar(_childInfo[(int)eChild.scrbar].gui);
	}


	/// <summary>
	/// 開始
	/// </summary>
	/// <returns>The begin.</returns>
	protected override void Begin()
	{
		base.Begin();

		// 枠のタイプを設定
		CguiIEWwindowUp up = _childInfo[(int)eChild.upper].gui as CguiIEWwindowUp;
		up.SetType(CguiIEWwindowUp.eType.ranking);

		// 枠のタイプを設定
		CguiIEWwindowBottom low = _childInfo[(int)eChild.lower].gui as CguiIEWwindowBottom;
		low.SetType(CguiIEWwindowBottom.eType.ranking);

		// 中段
		CguiChangeSprite ss = _childInfo[(int)eChild.font].gui as CguiChangeSprite;
		CfontObject obj = ss.GetFontObject(0);
		obj.SetColor(new Color32(0x55, 0x55, 0x55, 255));

		CguiScrollBarBase bar = _childInfo[(int)eChild.scrbar].gui as CguiScrollBarBase;
		bar.SetScrollBarSize(700);
		bar.SetScrollType(false);
	}

	/// <summary>
	/// 子更新時処理
	/// </summary>
	/// <param name="childIdx">Index of the child.</param>
	/// <param name="ofsVec">Ofs vector.</param>
	/// <returns>The child update position.</returns>
	protected override void UpdateChildColor(int childIdx, Vector3 ofsVec)
	{
		// 表示インデックス
		int dispIndex = childIdx - m_startScrChildIdx;

		// オブジェクト数
		int objMax = (m_dispObjColumn * m_dispObjRow);

		// 中心行
		int objCenter = m_dispObjColumn;

		// 最終設定インデックス
		int endIndex = (objMax + m_startSetBtn);

		// 中心からの移動で処理判断(0～1で利用する)
		float lerp = (ofsVec.y - m_initObjPos.y) / m_objSize.y;
		float masterColor = 1.0f;

		// With one column, only row 0 is the top row; it fades out once it has moved past half a
		// row.
		if (dispIndex < objCenter)
		{
			// 上部
			// 中心に参照すると消える
			// 境に来た時に透明度100%にして、境を過ぎたら丁度0になる
			if (lerp > 0.5f)
			{
				// lerp 0.75 gives alpha 0.5; lerp 1.0 gives 0.
				masterColor = 1.0f - ((lerp - 0.5f) * 2.0f);
			}

			_childInfo[dispIndex + (int)eChild.player].gui.SetMasterColor(new Color(1.0f, 1.0f, 1.0f, masterColor));
		}
		else if (endIndex <= dispIndex)
		{
			// 下部
			// (dispIndex - endIndex)位置から徐々に出す
			if (lerp < 0.5f)
			{
				// Rows at or past the end fade in; lerp 0.25 gives alpha 0.5.
				masterColor = (lerp * 2.0f);
			}

			_childInfo[dispIndex + (int)eChild.player].gui.SetMasterColor(new Color(1.0f, 1.0f, 1.0f, masterColor));
		}
	}

	/// <summary>
	/// 実行
	/// </summary>
	/// <returns>The run.</returns>
	protected override void Run()
	{
		base.Run();

		// Rows are refreshed while resources report finished, so icons that loaded late appear.
		if (CresourceManager.Instance.IsEnd(false))
		{
			// メニューのインデックス情報の更新
			UpdatePlayer();
		}

		// スクロール時上下ボタン無効
		bool scroll = IsScroll();
		// Buttons are toggled only when the scrolling state changes, not every frame; rows with no
		// player stay disabled.
		if(_prevScroll != scroll)
		{
			_prevScroll = scroll;
			for (int ii = 0; ii < cBtnNum; ii++)
			{
				CguiIEWplayerData tp = _childInfo[(int)eChild.player + ii].gui as CguiIEWplayerData;
				int playerIdx = GetScrIdx() + ii;
				if (playerIdx < ObjNum)
				{
					tp.GetMenuCtrl().SetBtnEnableAll(!scroll);	// 機能無効（押せない）かどうか設定
				}
				else
				{
					tp.GetMenuCtrl().SetBtnEnableAll(false);
				}
			}
		}
	}

	/// <summary>
	/// 移動計算開始
	/// </summary>
	protected override void CalcStartMove()
	{
		// Presses are cleared and buttons disabled when movement starts, so no row fires during
		// the motion.
		for (int ii = 0; ii < cBtnNum; ii++)
		{
			CguiIEWplayerData tp = _childInfo[(int)eChild.player + ii].gui as CguiIEWplayerData;
			tp.BtnClear();

			// 押下予防
			tp.GetMenuCtrl().SetBtnEnableAll(false);
		}
	}

	/// <summary>
	/// メニューのインデックス更新
	/// </summary>
	/// <returns>The menu index info.</returns>
	protected override void UpdateMenuIdx()
	{
		UpdatePlayer();
	}

	/// <summary>
	/// 表示中の左上インデックスを返します
	/// </summary>
	/// <returns>The scr index.</returns>
	public int GetScrIdx()
	{
		return GetOfsBtnIdx(Offset);
	}

	/// <summary>
	/// 手動スクロールまたは、表示数によって表示範囲を微調整を行います
	/// </summary>
	/// <returns>The window.</returns>
	/// <param name="num">Number.</param>
	void SetupWindowScale(int num)
	{
		// 移動量
		Vector3 local = Vector3.zero;

		// 0 ～ cInfoNum-1 の範囲
		int addNum = num;
		// Only the visible row count sizes the frame; larger counts are capped at five.
		if (addNum > cDispNum)
		{
			addNum = cDispNum;
		}

		// 位置を全部
		local.y = ((addNum - 1) * cInfoY) * 0.5f + 10.0f;
		local.y -= 10.0f;

		// レイヤーを移動
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.info), local);

		// キー下枠が下の位置に居るから1つ上に移動
		local.y += 10.0f;

		// 上下枠のレイヤー移動
		_childInfo[(int)eChild.upper].gui.SetPositionXY(local);
		_childInfo[(int)eChild.lower].gui.SetPositionXY(-local);

		float scale = 0.0f;
		Vector3 posscale = Vector3.one;
		
		scale = _ae.GetLayer(ConvLayerIdx((int)eLayer.c)).GetSpriteSize().y * cCenterScale;
		// The factor that stretches the sprite height by twice the offset, covering both the top
		// and bottom frame moves.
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
	/// 枠上ボタンの押下情報を返します
	/// </summary>
	/// <returns>The push up.</returns>
	public int GetUpPush()
	{
		return _childInfo[(int)eChild.upper].gui.GetMenuCtrl().GetPushBtn();
	}

	/// <summary>
	/// 枠下枠ボタンの押下情報を返します
	/// </summary>
	/// <returns>The push bottom.</returns>
	public int GetBottomPush()
	{
		return _childInfo[(int)eChild.lower].gui.GetMenuCtrl().GetPushBtn();
	}

	/// <summary>
	/// 中心の文字列を設定します
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetCenterText(string text)
	{
		CguiChangeSprite ss = _childInfo[(int)eChild.font].gui as CguiChangeSprite;
		ss.SetText(0, text);
	}

	/// <summary>
	/// 左右矢印の表示を設定します
	/// </summary>
	/// <returns>The arrow.</returns>
	/// <param name="prev">If set to <c>true</c> previous.</param>
	/// <param name="next">If set to <c>true</c> next.</param>
	public void SetArrow(bool prev, bool next)
	{
		CguiIEWwindowBottom low = _childInfo[(int)eChild.lower].gui as CguiIEWwindowBottom;
		low.SetArrow(prev, next);
	}

	/// <summary>
	/// ランキング情報を設定
	/// </summary>
	public void SetPlayerList(List<CrankingData> playerList, int initIdx = 0)
	{
		// A null list is turned into an empty one, so the display simply shows no players.
		if (playerList == null)
		{
			playerList = new List<CrankingData>();
		}

		// 情報保持
		_playerList = playerList;

		// 表示数は最大人数
		InitSetObjectNum(_playerList.Count);

		// 表示位置
		SetScrIdx(initIdx);

		UpdatePlayer();
	}

	/// <summary>
	/// プレイヤー表示を更新
	/// </summary>
	private void UpdatePlayer()
	{
		Sprite icon;
		Sprite element;

		if ((_playerList != null) && (_playerList.Count > 0))
		{
			// アイコン
			icon = null;
			element = null;
			for (int ii = 0; ii < cBtnNum; ii++)
			{
				// プレイヤー番号
				int playerIdx = ii + GetScrIdx();
				CguiIEWplayerData tp = _childInfo[(int)eChild.player + ii].gui as CguiIEWplayerData;

				if (playerIdx < _playerList.Count)
				{
					// 表示情報設定
					tp.SetRanking(_playerList[playerIdx].name, _playerList[playerIdx].rank, _playerList[playerIdx].ranking, _playerList[playerIdx].point);

					elrinex.entity.RarityMasterData rarity = Cserver.GetMasterRarity(_playerList[playerIdx].gp.godRarityID);
					elrinex.entity.ElementMasterData elemMasterG = Cserver.GetMasterElement(_playerList[playerIdx].gp.elementID);

					// ゴッド
					icon = (CresourceManager.Instance.GetAsset(_playerList[playerIdx].gp.res_icon)) as Sprite;
					element = (CresourceManager.Instance.GetAsset((int)elemMasterG.resourceId[0])) as Sprite;
					tp.SetGod(icon, _playerList[playerIdx].gp.lv, rarity.starNum, element, _playerList[playerIdx].gp.godID);

					// ゴッドの種類アイコン
					Sprite[] rui_icon = new Sprite[_playerList[playerIdx].rui.Length];
					// One kind icon per entry in rui; an empty array gives an empty icon list.
					for(int jj = 0; jj < _playerList[playerIdx].rui.Length; jj++)
					{
						elrinex.entity.KindMasterData kind = Cserver.GetMasterKind(_playerList[playerIdx].rui[jj]);
						rui_icon[jj] = (CresourceManager.Instance.GetAsset((int)kind.iconFileId[1])) as Sprite;
					}
					tp.SetGodRui(rui_icon);

					// キャラ
					elemMasterG = Cserver.GetMasterElement(_playerList[playerIdx].cp.elementID);

					icon = (CresourceManager.Instance.GetAsset(_playerList[playerIdx].cp.res_icon)) as Sprite;
					element = (CresourceManager.Instance.GetAsset((int)elemMasterG.resourceId[0])) as Sprite;
					tp.SetChara(_playerList[playerIdx].cp.charaID, icon, _playerList[playerIdx].cp.lv, element);

					// ステータスを表示
					tp.GetMenuCtrl().SetBtnEnableAll(true);
				}
				else
				{
					// ステータスを非表示
					tp.GetMenuCtrl().SetBtnEnableAll(false);
				}
			}
		}
		else
		{
			// プレイヤーが一人もセットされていない場合は何も表示しない
			for (int ii = 0; ii < cBtnNum; ii++)
			{
				CguiIEWplayerData tp = _childInfo[(int)eChild.player + ii].gui as CguiIEWplayerData;
				tp.GetMenuCtrl().SetBtnEnableAll(false);
			}
		}
	}

	/// <summary>
	/// タブを初期化設定します
	/// </summary>
	/// <param name="num">Number.</param>
	public void InitSetTabNum(int num)
	{
		CguiIEWwindowUp up = _childInfo[(int)eChild.upper].gui as CguiIEWwindowUp;
		up.InitSetTabNum(num);
	}

	/// <summary>
	/// タブのテキストを設定します
	/// </summary>
	/// <param name="idx">Index.</param>
	/// <param name="text">Text.</param>
	public void SetTabText(int idx, string text)
	{
		CguiIEWwindowUp up = _childInfo[(int)eChild.upper].gui as CguiIEWwindowUp;
		up.SetTabStr(idx, text);
	}

	/// <summary>
	/// 選択中のタブを返します
	/// </summary>
	/// <returns>The select tab.</returns>
	public int GetSelectTabIdx()
	{
		CguiIEWwindowUp up = _childInfo[(int)eChild.upper].gui as CguiIEWwindowUp;
		return up.GetSelectTabIdx();
	}
}
