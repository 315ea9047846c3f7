/*
 * Draws a scroll bar from a three-layer handle and an optional three-layer background, each made
 * of two end pieces and a stretched middle. It maps touch drags to a scroll rate from 0 to 1.
 * UpdateScrollBar reads sprite sizes, scales the middles to m_scrSize and the handle to
 * m_scrTouchTexRate of it, and records the handle's rest position. SetScrollRate then places the
 * handle along the travel length. Run polls the button controller taken in Begin each frame and,
 * while it is in select state, turns the touch position into a rate.
 */
using UnityEngine;

/// <summary>
/// スクロールバー用クラス
/// </summary>
public class CguiScrollBarBase : CguiAe
{
	[SerializeField]
	protected int		m_scrSize = 1114;
	[SerializeField]
	protected bool		m_scrollHorizontal = true;

	protected int		m_scrTexScrCenterSize;
	protected int		m_scrTexScrSideSize;
	protected int		m_scrTexBacCenterSize;
	protected int		m_scrTexBacSideSize;

	private float		m_rate = 0.0f;
	/// <summary>
	/// Handle length as a fraction of the track; Init sets 1, a full-length handle.
	/// </summary>
	private float		m_scrTouchTexRate;
	/// <summary>
	/// Handle length in pixels; m_scrSize minus this is the travel length.
	/// </summary>
	private int			m_touchSize;
	private bool 		m_enabled = false;

	private Vector3		m_originPos = Vector3.zero;
	/// <summary>
	/// Handle offset from m_originPos: 0 to travel along +x, or 0 to -travel along y.
	/// </summary>
	private Vector3		m_touchPos = Vector3.zero;
	/// <summary>
	/// Grab offset added to each drag position, so a press on the handle keeps its distance from
	/// the handle centre.
	/// </summary>
	private Vector3		m_touchHitOfsPos = Vector3.zero;

	CbuttonCtrl m_pad = null;

	// レイヤーの位置計算を変える為のフラグ
	private bool		_sameLayerPos = false;


	// デフォルトコンストラクタ
	public CguiScrollBarBase()
	{
	}

	/// <summary>
	/// レイヤーの位置計算を変える
	/// </summary>
	public void SetLayerSamePos(bool samePos)
	{
		_sameLayerPos = samePos;
	}

	// スクロールバーの全体の長さ設定(画面からはみ出さないように設定して下さい)
	public void SetScrollBarSize(int size)
	{
		m_scrSize = size;
		UpdateScrollBar();
	}

	// スクロールバーの向き指定
	public void SetScrollType(bool isHorizontal)
	{
		m_scrollHorizontal = isHorizontal;
		UpdateScrollBar();
	}

	// タッチ機能のアクティブ切替
	public void SetTouchEnabled(bool enabled)
	{
		_buttonCtrl.SetBtnEnable(enabled);
	}

	// バーの表示・非表示切替
	public void SetEnabled(bool enabled)
	{
		if (m_enabled != enabled)
		{
			m_enabled = enabled;

			if (enabled)
			{
				Play(0, 0);
				Hide(false);
				SetTouchEnabled(true);
			}
			else
			{
				Hide(true);
				SetTouchEnabled(false);
			}
		}
	}

	// つまみの大きさ変更
	public void SetBrockSizeRate(float rate)
	{
		if (m_scrTouchTexRate != rate)
		{
			m_scrTouchTexRate = rate;
			UpdateScrollBar();
		}
	}

	// つまみの移動(レートで指定)
	public void SetScrollRate(float rate, bool dataUpdate = false)
	{
		// Travel length: size 200 with handle 108 gives 92, so rate 0.5 moves the handle 46 right,
		// or 46 down when vertical.
		int     longSize = m_scrSize - m_touchSize;
		Vector3 touchPos = Vector3.zero;

		// 今回の入力値が前回と異なっていた場合もしくはデータ更新時に表示更新を実行。
		if (m_rate != rate || dataUpdate)
		{
			if (rate < 0.0f) rate = 0.0f;
			else if (rate > 1.0f) rate = 1.0f;

			if (m_scrollHorizontal) touchPos.x = (longSize) * rate;
			else touchPos.y = -((longSize) * rate);

			SetScrTouchPos(touchPos);

			// Stores the clamped rate, so GetScrollRate stays within 0..1.
			m_rate = rate;
		}
	}

	// つまみ位置のレート取得
	public float GetScrollRate()
	{
		return m_rate;
	}

	// パッド入力からっつまみ位置のレート計算
	public float ConvPadInputToRate(Vector3 vec, bool beginSelect)
	{
		float result = 0.0f;
		if (m_scrollHorizontal)
		{
			result = ConvPadInputXToRate(vec.x, beginSelect);
		}
		else
		{
			result = ConvPadInputYToRate(vec.y, beginSelect);
		}

		return result;
	}

	// スクロールバーの更新
	private void UpdateScrollBar()
	{
		GetInitScrBarTexSize();

		Vector3 localScale   = Vector3.one;
		Vector3 localPos     = Vector3.zero;
		Vector3 touchPos     = Vector3.zero;
		float   center_scale = 0.0f;
		float   inst_pos     = 0.0f;
		float   longSize     = m_scrSize - (m_scrTexScrSideSize*2);

		// 背景作成
		if (m_scrTexBacCenterSize != 0)
		{
			// When a middle size is 0, center_scale is not updated. The background then uses 0,
			// and the handle reuses the background's scale.
			center_scale = (longSize) / m_scrTexBacCenterSize;
			inst_pos     = m_scrTexBacCenterSize / 2.0f;
		}

		if (m_scrollHorizontal)
		{
			localScale.x = center_scale;

			localPos.x += center_scale*inst_pos;

			if (!_sameLayerPos)
			{
				localPos.x -= inst_pos + (m_scrTexBacSideSize / 2);
			}
		}
		else
		{
			localScale.y = center_scale;

			localPos.y += center_scale * inst_pos;

			if (!_sameLayerPos)
			{
				localPos.y -= inst_pos + (m_scrTexBacSideSize / 2);
			}
		}

		// Background layers are used only when more than three sprites exist.
		if (3 < _ae.GetSpriteCount())
		{
			_ae.SetLayerScale(ConvLayerIdx((int)eSRIdx.bac_center), localScale);
			_ae.SetLayerPosition(ConvLayerIdx((int)eSRIdx.bac_LeftOrLow), -localPos);
			_ae.SetLayerPosition(ConvLayerIdx((int)eSRIdx.bac_RightOrUp), localPos);
		}

		// つまみ作成
		if (m_scrTexScrCenterSize != 0)
		{
			center_scale = (longSize) / m_scrTexScrCenterSize;
			inst_pos     = m_scrTexScrCenterSize / 2.0f;
		}

		if (m_scrollHorizontal)
		{
			localScale.x  = center_scale * m_scrTouchTexRate;
			// Size 200, side 10, middle 20 and rate 0.5 give scale 4.5, handle 90 + 20 - 2 = 108
			// and origin x -100 + 54 = -46.
			m_touchSize   = ((int)(localScale.x * m_scrTexScrCenterSize) + (m_scrTexScrSideSize * 2) - 2); // レンダリング補間
			touchPos.x = -(m_scrSize / 2);
			touchPos.x += m_touchSize / 2;
		}
		else
		{
			localScale.y  = center_scale * m_scrTouchTexRate;
			m_touchSize   = ((int)(localScale.y * m_scrTexScrCenterSize) + (m_scrTexScrSideSize * 2) - 2); // レンダリング補間
			touchPos.y = (m_scrSize / 2);
			touchPos.y -= m_touchSize / 2;
		}

		// Rest position at the left end when horizontal, the top end when vertical.
		m_originPos = touchPos;

		_ae.SetLayerScale(ConvLayerIdx((int)eSRIdx.scr_center), localScale);

		// dataUpdate forces a reposition even though the rate is unchanged.
		SetScrollRate(m_rate, true);
	}

	// つまみの位置設定
	private void SetScrTouchPos(Vector3 vec)
	{
		Vector3 Ofs = Vector3.zero;

		m_touchPos = vec;
		vec        += m_originPos;

		_ae.SetLayerPosition(ConvLayerIdx((int)eSRIdx.scr_center), vec);

		if (m_scrollHorizontal)
		{
			// End pieces sit half the handle length minus one side size from the centre. Without
			// _sameLayerPos they are pulled in by a further half middle and half side.
			Ofs.x = m_touchSize / 2 - m_scrTexScrSideSize;

			if (!_sameLayerPos)
			{
				Ofs.x -= (m_scrTexScrCenterSize / 2) + (m_scrTexScrSideSize / 2);
			}
		}
		else
		{
			Ofs.y = m_touchSize / 2 - m_scrTexScrSideSize;

			if (!_sameLayerPos)
			{
				Ofs.y -= (m_scrTexScrCenterSize / 2) + (m_scrTexScrSideSize / 2);
			}
		}

		_ae.SetLayerPosition(ConvLayerIdx((int)eSRIdx.scr_LeftOrLow),  vec - Ofs);
		_ae.SetLayerPosition(ConvLayerIdx((int)eSRIdx.scr_RightOrUp), vec + Ofs);
	}

	// パッド入力からっつまみ位置のレート計算(x軸依存)
	private float ConvPadInputXToRate(float padInputX, bool beginSelect)
	{
		float result     = 0.0f;
		int   longSize   = m_scrSize - m_touchSize;
		int   half_TSize = m_touchSize / 2;

		// 座標変換
		padInputX += (longSize / 2);

		// The shift above maps input into m_touchPos space, since the handle centre sits at
		// m_touchPos.x - travel/2. A press within half a handle of it keeps its offset. A press
		// elsewhere clears the offset, so the centre jumps to the press.
		if (beginSelect)
		{
			m_touchHitOfsPos = Vector3.zero;
			if (padInputX < m_touchPos.x + half_TSize && padInputX > m_touchPos.x - half_TSize)
			{
				m_touchHitOfsPos.x = m_touchPos.x - padInputX;
			}
		}

		padInputX += m_touchHitOfsPos.x;

		if (padInputX < 0) padInputX = 0.0f;
		else if (padInputX > longSize) padInputX = longSize;

		// Zero travel, a handle as long as the bar, yields rate 0.
		if (longSize != 0) result = padInputX / longSize;

		return result;
	}

	// パッド入力からっつまみ位置のレート計算(y軸依存)
	private float ConvPadInputYToRate(float padInputY, bool beginSelect)
	{
		float result     = 0.0f;
		int   longSize   = m_scrSize - m_touchSize;
		int   half_TSize = m_touchSize / 2;

		// 座標変換
		padInputY -= (longSize / 2);

		// The handle centre sits at travel/2 + m_touchPos.y and positions run from 0 down to
		// -travel, so the rate is negated below.
		if (beginSelect)
		{
			m_touchHitOfsPos = Vector3.zero;
			if (padInputY < m_touchPos.y + half_TSize && padInputY > m_touchPos.y - half_TSize)
			{
				m_touchHitOfsPos.y = m_touchPos.y - padInputY;
			}
		}

		padInputY += m_touchHitOfsPos.y;

		if (padInputY > 0) padInputY = 0.0f;
		else if (padInputY < -longSize) padInputY = -longSize;

		if (longSize != 0) result = -padInputY / longSize;

		return result;
	}

	// バー挿花をするに当たって読み取る初期サイズ
	private void GetInitScrBarTexSize()
	{
		if (m_scrollHorizontal)
		{
			m_scrTexScrCenterSize = (int)_ae.GetSpriteSize(ConvLayerIdx((int)eSRIdx.scr_center)).x;
			// The side size is read from the right/up layer and used for both ends.
			m_scrTexScrSideSize = (int)_ae.GetSpriteSize(ConvLayerIdx((int)eSRIdx.scr_RightOrUp)).x;

			if (3 < _ae.GetSpriteCount())
			{
				m_scrTexBacCenterSize = (int)_ae.GetSpriteSize(ConvLayerIdx((int)eSRIdx.bac_center)).x;
				m_scrTexBacSideSize = (int)_ae.GetSpriteSize(ConvLayerIdx((int)eSRIdx.bac_RightOrUp)).x;
			}
		}
		else
		{
			m_scrTexScrCenterSize = (int)_ae.GetSpriteSize(ConvLayerIdx((int)eSRIdx.scr_center)).y;
			m_scrTexScrSideSize = (int)_ae.GetSpriteSize(ConvLayerIdx((int)eSRIdx.scr_RightOrUp)).y;

			if (3 < _ae.GetSpriteCount())
			{
				m_scrTexBacCenterSize = (int)_ae.GetSpriteSize(ConvLayerIdx((int)eSRIdx.bac_center)).y;
				m_scrTexBacSideSize = (int)_ae.GetSpriteSize(ConvLayerIdx((int)eSRIdx.bac_RightOrUp)).y;
			}
		}
	}

	/// <summary>
	/// 表示オープン
	/// </summary>
	public override void Open(float time)
	{
		base.Open(time);

		// ここからスクロールバーの更新
		UpdateScrollBar();

		// Layout is rebuilt on every open, and a bar that is not enabled is hidden again after
		// base.Open.
		if (!m_enabled)
		Hide(true);

		return;
	}

	// 初期化
	protected override void Init()
	{
		base.Init();

		m_enabled        = false;
		m_scrTouchTexRate = 1.0f;
		return;
	}

	// 開始
	protected override void Begin()
	{
		base.Begin();
		m_pad = _buttonCtrl;
		_buttonCtrl.SetHoldOutSide(true);
		return;
	}

	// 更新
	protected override void Run()
	{
		base.Run();
		float scrollRate = 0.0f;

		if (m_pad != null)
		{
			m_pad.SetLayerEnable(_layerEnabled);

			if (m_pad.GetButtonState() == eButtonState.select)
			{
				// ChangeButtonState(select)'s result is passed as beginSelect, which decides
				// whether the grab offset is recomputed.
				scrollRate = ConvPadInputToRate(m_pad.GetTouchPosition(), m_pad.ChangeButtonState(eButtonState.select));
				SetScrollRate(scrollRate);
			}
		}

		return;
	}


	// 各スプライトレイヤーの内容
	private enum eSRIdx
	{
		scrollStart     = 0 + 0,
		scr_LeftOrLow   = scrollStart + 0,
		scr_center      = scrollStart + 1,
		scr_RightOrUp   = scrollStart + 2,
		scrollEnd       = scrollStart + 3,
		scrollNum       = 3,

		/// <summary>
		/// Background layers follow the three handle layers; 3 &lt; GetSpriteCount() is used as the
		/// check for them.
		/// </summary>
		bac_LeftOrLow   = 3,
		bac_center      = 4,
		bac_RightOrUp   = 5,
	}
}
