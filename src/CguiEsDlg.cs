/*
 * Builds a vertically scrolling dialog whose sections are stacked from eChild.begin downward:
 * banner, first-clear reward, drops, evolvable gods and date text. Callers fill the sections and
 * their counts through the Set methods before Open. Open then hides the empty sections, works out
 * each section's height from its icon count, stacks the sections with SetScrollOfs and sizes the
 * scroll bar to match. On each frame, Run takes the scroll distance from the dragged bar, from the
 * pad, or from leftover flick power, and moves the info layer by it. Run reads _pad whenever the
 * bar is not being dragged, so SetScrollPad must come before the first Run.
 */
using UnityEngine;


/// <summary>
/// 共通説明ダイアログ
/// </summary>
public class CguiEsDlg : CguiAe
{ // class CguiEsDlg
	//! 構成要素
	private enum eChild
	{ // enum eChild
		scrbar = 0,
		upper,
		lower,

		/// <summary>
		/// begin marks the first stacked section, and SetScrollOfs places child begin+i for the
		/// i-th offset, so the order banner to date here is the top-to-bottom order on screen.
		/// </summary>
		begin,

		banner = begin,
		initClear,
		drop,
		god,
		date,

		end,
		/// <summary>
		/// With begin = 3 and end = 8, num counts 5 stacked sections, the same as cDetailNum.
		/// </summary>
		num = end - begin,
	};	// enum eChild
    
	//! 文字管理
	private enum eFont
	{ // enum eFont
		title = 0,
		text,
	};

	//! レイヤー管理
	private enum eLayer
	{ // enum eLayer
		/// <summary>
		/// l, r and c are the frame layers that SetupWindowScale stretches; info is the layer that
		/// SetupWindowScale and Run move.
		/// </summary>
		l = 0,
		r,
		c,

		info,
	};

	//! 定数
	private const int cDetailNum = 5;
	/// <summary>
	/// Height of one visible slot: SetupWindowScale sets the bar length to dispNum × 130, so 5
	/// slots give 650.
	/// </summary>
	private const float cInfoY = 130.0f;
	/// <summary>
	/// Multiplies the c layer's sprite height before the stretch ratio is computed; cSideScale does
	/// the same for l and r.
	/// </summary>
	private const float cCenterScale = 3.030f;
	private const float cSideScale = 2.23f;
	private const float cCenterTex = 64.0f;

	/// <summary>
	/// Base Y of the info layer: SetupWindowScale also starts it at (5 - 1) × 65 = 260, so Run with
	/// _offset 0 keeps that position.
	/// </summary>
	private const float cDummyY = 260.0f;
	
	/// <summary>
	/// Icons per row, used to turn counts into rows: 5 drops give CeilToInt(5 / 4f) = 2 rows.
	/// </summary>
	private const int cIconRow = 4;

	// プライベート変数	
	private int _initClearNum;
	/// <summary>
	/// These counts feed the height formulas in Open; Init starts each at 1.
	/// </summary>
	private int _dropNum;
	private int _godNum;
	private int _textLength;

	// バナー情報
	private bool _hideBanner;	// バナー設置なし
	/// <summary>
	/// Set only by SetInitClear, and no method here clears it; Open reads it to hide the section
	/// and give it zero height.
	/// </summary>
	private bool _hideInitClear;	// 初期クリアアイテムが存在しない

	/// <summary>
	/// Current scroll distance; Run keeps it between 0 and _scrollMax.
	/// </summary>
	protected float _offset;
	/// <summary>
	/// Begin sets this to 42; it scales pad drags and caps the flick speed.
	/// </summary>
	protected float _scrPow;
	/// <summary>
	/// Speed kept after a flick, added to _offset on each frame after release and decayed until it
	/// reaches 0.
	/// </summary>
	protected float _flickPow;

	/// <summary>
	/// Total stacked height minus the visible length, computed in SetScrollOfs.
	/// </summary>
	protected float _scrollMax;

	protected float _dispLength;

	protected CbuttonCtrl _pad;
	protected CguiScrollBarBase _scrBar;

	/// <summary>
	/// Decay rate applied to _flickPow in Run, scaled by frame time.
	/// </summary>
	protected const float cMulPow = 3.5f;	// 減衰用

	// コンストラクタ
	public CguiEsDlg()
	{
	}

	// 外部関数

	/// <summary>
	/// ボタン押されたか
	/// </summary>
	/// <returns></returns>
	public int GetPushBtn()
	{ // GetPushBtn()
		// Returns the index of the button pushed in the lower child's menu control.
		return _childInfo[(int)eChild.lower].gui.GetMenuCtrl().GetPushBtn();
	}	// GetPushBtn()

	/// <summary>
	/// 開催日時
	/// </summary>
	public void SetDate(string[] date)
	{ // SetDate
		CguiEsDetail esDetail = _childInfo[(int)eChild.date].gui as CguiEsDetail;
		esDetail.SetDate(date);

		_textLength = date.Length;
	}	// SetDate

	/// <summary>
	/// 初クリア設定
	/// </summary>
	public void SetInitClear(int val, string name, Sprite icon, bool stamp, int itemID)
	{ // SetInitClear
		CguiEsDetail esDetail = _childInfo[(int)eChild.initClear].gui as CguiEsDetail;
		esDetail.SetItem(0, val, name, icon, stamp, itemID);

		// アイテム未指定なら隠す
		if (itemID == 0)
		{
			// Only the flag is set here; the section is still filled, and Open hides it.
			_hideInitClear = true;
		}
	}	// SetInitClear

	/// <summary>
	/// ドロップ設定
	/// </summary>
	public void SetDrop(int idx, int val, string name, Sprite icon, int itemID)
	{ // SetDrop
		CguiEsDetail esDetail = _childInfo[(int)eChild.drop].gui as CguiEsDetail;
		// CguiEsDetail.SetItem blanks the section text for any idx above 0, so only the name
		// passed with idx 0 is shown.
		esDetail.SetItem(idx, val, name, icon, false, itemID);
    }	// SetDrop

	/// <summary>
	/// 初クリア時のアイコン更新
	/// </summary>
	/// <param name="sp"></param>
	/// <param name="itemID"></param>
	public void SetInitClearItemIcon(Sprite sp, int itemID)
	{ // SetInitClearItemIcon
		CguiEsDetail esDetail = _childInfo[(int)eChild.initClear].gui as CguiEsDetail;
		esDetail.SetItemIcon(0, sp, itemID);
	}	// SetInitClearItemIcon

	/// <summary>
	/// ドロップ設定のアイコン更新
	/// </summary>
	/// <param name="idx"></param>
	/// <param name="sp"></param>
	/// <param name="itemID"></param>
	public void SetDropItemIcon(int idx, Sprite sp, int itemID)
	{ // SetDropItemIcon
		CguiEsDetail esDetail = _childInfo[(int)eChild.drop].gui as CguiEsDetail;
		esDetail.SetItemIcon(idx, sp, itemID);
	}	// SetDropItemIcon

	/// <summary>
	/// 守護神設定
	/// </summary>
	public void SetGod(int idx, int rare, Sprite icon, Sprite element, int godId)
	{ // SetGod
		CguiEsDetail esDetail = _childInfo[(int)eChild.god].gui as CguiEsDetail;
		esDetail.SetGod(idx, rare, icon, element, godId);
	}	// SetGod

	/// <summary>
	/// 守護神アイコン更新
	/// </summary>
	/// <param name="idx"></param>
	/// <param name="sp"></param>
	/// <param name="godID"></param>
	public void SetGodIcon(int idx, Sprite sp, int godID)
	{ // SetGodIcon
		CguiEsDetail esDetail = _childInfo[(int)eChild.god].gui as CguiEsDetail;
		esDetail.SetGodIcon(idx, sp, godID);
	}	// SetGodIcon

	/// <summary>
	/// バナー設定
	/// </summary>
	public void SetBanner(Sprite sp)
	{ // SetBanner
		CguiChangeSprite cangeSprite = _childInfo[(int)eChild.banner].gui as CguiChangeSprite;
		cangeSprite.SetSprite(0, sp);
	}	// SetBanner

	/// <summary>
	/// バナーを非表示に
	/// </summary>
	public void HideBanner()
	{ // HideBanner
		// Open applies this flag, which also cuts the banner's height from 200 to 20.
		_hideBanner = true;
	}	// HideBanner

	/// <summary>
	/// 守護神の初期欄
	/// </summary>
	public void SetGodNum(int num)
	{ // SetGodNum
		CguiEsDetail esDetail = _childInfo[(int)eChild.god].gui as CguiEsDetail;
		// The section hides slots beyond this count when it opens; the count is also kept for the
		// height calculation in Open.
		esDetail.SetNum(num);
		_godNum = num;
	}	// SetGodNum

	/// <summary>
	/// 獲得できるものの初期欄
	/// </summary>
	public void SetDropNum(int num)
	{ // SetDropNum
		CguiEsDetail esDetail = _childInfo[(int)eChild.drop].gui as CguiEsDetail;
		esDetail.SetNum(num);
		_dropNum = num;
	}	// SetDropNum

	/// <summary>
	/// スクロール用パッド設定
	/// </summary>
	public void SetScrollPad(CbuttonCtrl pad)
	{ // SetScrollPad
		_pad = pad;
	}	// SetScrollPad

	/// <summary>
	/// スクロール用バー設定
	/// </summary>
	public void SetScrollBar(CguiScrollBarBase scrBar)
	{ // SetScrollBar
		_scrBar = scrBar;
	}	// SetScrollBar

	/// <summary>
	/// オフセット設定
	/// </summary>
	public virtual void SetScrollOfs(params float[] ofs)
	{ // SetScrollOfs
		// Each offset is one section's height: child begin+i goes to the running y, then y falls
		// by ofs[i].
		float y = 0;
		for (int i = 0; i < ofs.Length; ++i)
		{
			_childInfo[(int)eChild.begin + i].gui.SetPosition(new Vector3(0, y));
			y -= ofs[i];
		}
		// Example: heights 200, 180, 180, 185 and 108 total 853, and with _dispLength 650,
		// _scrollMax is 203.
		_scrollMax = Mathf.Abs(y) - _dispLength;
	}	// SetScrollOfs

	// public関数

	/// <summary>
	/// ウィンドウ開放
	/// </summary>
	/// <param name="time"></param>
	public override void Open(float time = 0)
	{ // Open
		base.Open(time);

		// 説明の数を設定
		SetupWindowScale(cDetailNum);

		// オフセット調整
		_childInfo[(int)eChild.banner].gui.Hide(_hideBanner);
		float bannerOfs = 200.0f;
		if (_hideBanner)
		{
			bannerOfs = 20.0f;
		}

		_childInfo[(int)eChild.initClear].gui.Hide(_hideInitClear);
		// With _initClearNum left at 1 from Init, this is 60 + 120 × 1 = 180.
		float initClearOfs = 60.0f + 120.0f * Mathf.CeilToInt(_initClearNum / (float)(cIconRow));
		if (_hideInitClear)
		{
			initClearOfs = 0.0f;
		}

		CguiScrollBarBase scrBar = _childInfo[(int)eChild.scrbar].gui as CguiScrollBarBase;

		// Must follow SetupWindowScale, which sets _dispLength for _scrollMax; drops add 120 per
		// row, gods 125 per row and date text 36 per line.
		SetScrollOfs(bannerOfs,
					initClearOfs,
					60.0f + 120.0f * Mathf.CeilToInt(_dropNum / (float)(cIconRow)),
					60.0f + 125.0f * Mathf.CeilToInt(_godNum / (float)(cIconRow)),
					36 * _textLength);

		// The thumb size is the visible part of the total, for example 650 / 853 ≈ 0.76.
		scrBar.SetBrockSizeRate(_dispLength / (_scrollMax + _dispLength));
		scrBar.SetEnabled(true);
	}	// Open()

	/// <summary>
	/// スクロール座標設定
	/// </summary>
	/// <param name="num">表示数がいくつか</param>
	protected void SetupWindowScale(int num)
	{ // SetupWindowScale
		Vector3 ofs = Vector3.zero;

		int dispNum = num;

		// Caps the slot count at 5; Open passes exactly 5.
		if (dispNum > cDetailNum) { dispNum = cDetailNum; }

		SetBarLength(dispNum * (int)(cInfoY) );	// 拡大率に合わせてスクロールバーを調整

		// 上下座標
		ofs.y = ( dispNum - 1) * (cInfoY * 0.5f) + 10;
		// For 5 slots, ofs.y is 4 × 65 + 10 - 10 = 260, and the info layer is placed there.
		ofs.y -= 10.0f;	// メニュー側を少し下げたいので調整用

        _ae.SetLayerPosition(ConvLayerIdx((int)(eLayer.info)), ofs);
		// After this step, upper sits at +270 and lower at -270.
		ofs.y += 10.0f;
		_childInfo[(int)eChild.upper].gui.SetPositionXY(ofs);
		_childInfo[(int)eChild.lower].gui.SetPositionXY(-ofs);

		// 小さい方が画像延ばすの小さくていい
		float ofsY = 0.0f;

		// レイヤーのサイズを変える
		Vector3 scale = Vector3.one;

        ofsY = _ae.GetLayer(ConvLayerIdx((int)(eLayer.c))).GetSpriteSize().y * cCenterScale;
		// The ratio stretches the layer so its height grows by 2 × ofs.y, which is 540 at this
		// point.
		ofsY = (ofsY + ofs.y * 2) / ofsY;
		scale.y = ofsY;
        _ae.SetLayerScale(ConvLayerIdx((int)(eLayer.c)), scale);

        ofsY = _ae.GetLayer(ConvLayerIdx((int)(eLayer.l))).GetSpriteSize().y * cSideScale;
		ofsY = (ofsY + ofs.y * 2) / ofsY;
		scale.y = ofsY;

        _ae.SetLayerScale(ConvLayerIdx((int)(eLayer.l)), scale);
        _ae.SetLayerScale(ConvLayerIdx((int)(eLayer.r)), scale);
	}	// SetupWindowScale

	/// <summary>
	/// バーの長さを設定
	/// </summary>
	public void SetBarLength(int length)
	{ // SetBarLength
		CguiScrollBarBase cgui = _childInfo[(int)eChild.scrbar].gui as CguiScrollBarBase;
		cgui.SetScrollBarSize(length);
		// Kept because SetScrollOfs and Open need the visible length.
		_dispLength = length;
	}	// SetBarLength

	/// <summary>
	/// 構成要素を返す
	/// </summary>
	protected override void Init()
	{ // Init()
		base.Init();

		_offset = 0.0f;

		// 初期値
		_initClearNum = 1;
		_dropNum = 1;
		_godNum = 1;


		CguiEsDetail esDetail = _childInfo[(int)eChild.initClear].gui as CguiEsDetail;
		esDetail.SetNum(_initClearNum);

		esDetail = _childInfo[(int)eChild.drop].gui as CguiEsDetail;
		esDetail.SetNum(_dropNum);

		esDetail = _childInfo[(int)eChild.god].gui as CguiEsDetail;
		esDetail.SetNum(_godNum);
	}	// Init()

	/// <summary>
	/// モジュール開始直後に呼ばれます
	/// </summary>
	protected override void Begin()
	{ // Begin()
		base.Begin();
		
		// スクロール
		CguiScrollBarBase scr = _childInfo[(int)eChild.scrbar].gui as CguiScrollBarBase;
		scr.SetScrollType(false);
		SetScrollBar(scr);

		// ウィンドウ周りＺソート
		Vector3 pos = _childInfo[(int)eChild.lower].gui.GetPosition();
		// Sets upper and lower to the same z of -100.
		pos.z = -100.0f;
		_childInfo[(int)eChild.lower].gui.SetPosition(pos);
		pos = _childInfo[(int)eChild.upper].gui.GetPosition();
		pos.z = -100.0f;
		_childInfo[(int)eChild.upper].gui.SetPosition(pos);

		// 説明に文字を設定
		CguiChangeSprite cSprite = _childInfo[(int)eChild.initClear].gui as CguiChangeSprite;
		// Title index 0 on each section's font control receives that section's heading.
		CfontObject font = cSprite.GetFontObject((int)eFont.title);
		font.SetText("初クリア報酬");

		cSprite = _childInfo[(int)eChild.drop].gui as CguiChangeSprite;
		font = cSprite.GetFontObject((int)eFont.title);
		font.SetText("このイケスで獲得できるもの");

		cSprite = _childInfo[(int)eChild.god].gui as CguiChangeSprite;
		font = cSprite.GetFontObject((int)eFont.title);
		font.SetText("進化できる守護神");

		cSprite = _childInfo[(int)eChild.date].gui as CguiChangeSprite;
		font = cSprite.GetFontObject((int)eFont.title);
		font.SetText("開催予定期間");

		_scrPow = 42.0f;
	}	// Begin()

	/// <summary>
	/// 更新
	/// </summary>
	protected override void Run()
	{ // Run()
		// 処理スピード
		float speed = Ctime.GetUpdate();

		// Dragging the scroll bar takes priority and sets _offset straight from the bar's rate.
		if (_scrBar.GetButtonCtrl().GetButtonState() == eButtonState.select)
		{ // スクロールバー直接操作
			// スクロールバーの状態で調整
			_offset = _scrBar.GetScrollRate() * _scrollMax;
		}
		else if( _pad.GetButtonState() == eButtonState.select )
		{ // パッド操作なら
			// Moves with the drag direction and strength, scaled by 42.
			float pow = (_pad.GetDir().y * _pad.GetPow()) * _scrPow;

			_offset += pow;
			if (_offset > _scrollMax)
			{
				_offset = _scrollMax;
			}
			else if (_offset < 0.0f)
			{
				_offset = 0.0f;
			}

			// Keeps the bar in step with the position the pad set.
			_scrBar.SetScrollRate(_offset / _scrollMax);
		}
		else if (_pad.GetButtonState() == eButtonState.fix)
		{ // フリック中
			// During a flick only the speed is stored, capped to ±42; it is applied once the pad
			// is released.
			_flickPow = _pad.GetVecDrag().y * _pad.GetPow();
			_flickPow = Mathf.Clamp(_flickPow, -_scrPow, _scrPow);
		}
		else
		{ // 離した
			_offset += _flickPow;
			if (_offset > _scrollMax)
			{
				_offset = _scrollMax;
			}
			else if (_offset < 0.0f)
			{
				_offset = 0.0f;
			}

			_scrBar.SetScrollRate(_offset / _scrollMax);

			// 移動力を減衰させる
			_flickPow -= (_flickPow * cMulPow) * speed;
			// Small leftovers are zeroed so the content stops instead of drifting.
			if (Mathf.Abs(_flickPow) < 0.8f)
			{
				_flickPow = 0.0f;
			}
		}

        // Moves the info layer to _offset above the 260 base, e.g. _offset 100 puts it at 360.
        _ae.SetLayerPosition(ConvLayerIdx((int)(eLayer.info)), new Vector3(0, _offset + cDummyY));    } // Run()
}	// class CguiEsDlg
