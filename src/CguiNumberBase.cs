/*
 * Draws a non-negative integer on a layered sprite object, one digit per layer. It can add leading
 * zeros, left or right packing, a decimal point, thousands commas and an anchor shift. SetValue
 * applies a value at once or starts a Cvalue count, which Run advances by the frame time each
 * frame; both paths end in UpdateNumber. UpdateNumber redraws the digits on every value change. It
 * recomputes positions, the point and the commas only when the number of shown digits changes, and
 * the InitSet settings are read there.
 */
using UnityEngine;

/// <summary>
/// 数値表示
/// スプライトの合成バージョン
/// </summary>
public class CguiNumberBase : CguiAe
{
	// 寄せ方向
	public enum eAnchor
	{
		left,
		center,
		right,
		non = -1
	};


	// ０詰め表示するかどうか
	[SerializeField]
	protected bool m_bShowLeadingZeros = false;

	// 実際に表示している桁
	protected int m_value = -1;

	// 何桁表示しているか
	private int m_digitCount = 0;
	public int DigitCount { get { return m_digitCount; } }

	// 変化アニメーション
	private Cvalue _count = null;

	//表示桁数(-1で全桁数表示)
	private int	_digit = -1;

	//寄せ方向
	private eAnchor	m_anchor = eAnchor.non;
	private float	m_numberOfs;

	// 小数
	private int		m_decimal = -1;
	private float	m_dotSize = 0.0f;

	// 当たり判定設定用オフセット
	private float	m_offsetX = 0.0f;
	public float OffsetX { get { return m_offsetX; } }

	// カンマ関連
	private bool			m_comma = false;
	private readonly int	c_commaNum = 2;

	// 旧仕様に合わせる基準桁数
	private int			m_originDigit = 0;
	
	// 左詰のフラグ
	private bool		m_left = false;


	// デフォルトコンストラクタ
	public CguiNumberBase()
	{
	}
	
	/// <summary>
	/// 生成用
	/// </summary>
	public void InitSetShowZero(bool flg)
	{
		m_bShowLeadingZeros = flg;
	}

	/// <summary>
	/// 生成用
	/// </summary>
	public void InitSetAnchor(eAnchor anchor)
	{
		m_anchor = anchor;
	}

	/// <summary>
	/// 生成用
	/// </summary>
	public void InitSetNumberOfs(float ofs)
	{
		m_numberOfs = ofs;
	}

	/// <summary>
	/// 生成用
	/// </summary>
	public void InitSetComma(bool comma)
	{
		m_comma = comma;
	}

	/// <summary>
	/// 生成用
	/// </summary>
	public void InitSetLeft(bool left)
	{
		m_left = left;
	}

	/// <summary>
	/// 小数の桁数設定
	/// </summary>
	public void InitSetDecimal(int decimall, float dotSize)
	{
		m_decimal = decimall;
		m_dotSize = dotSize;
	}

	/// <summary>
	/// 生成専用
	/// </summary>
	public void InitSetOldType(int originDigit)
	{
		m_originDigit = originDigit;
	}

	/// <summary>
	/// 数値の設定.
	/// </summary>
	public void SetValue(int val, float time = 0.0f)
	{
		if (time <= 0.0f)
		{
			_count.Stop();
			_count.SetNow(val);
			UpdateNumber(val);
		}
		else
		{
			_count.SetNext(val, time);
			UpdateNumber(_count.GetNow());
		}
	}

	/// <summary>
	/// 色の設定
	/// </summary>
	public void SetColor(Color color)
	{
		SetMasterColor(color);
	}

	/// <summary>
	/// 数値の取得
	/// </summary>
	public int GetNow()
	{
		return _count.GetNow();
	}

	/// <summary>
	/// 数値の変化中？
	/// </summary>
	public bool IsCount()
	{
		return _count.IsCount();
	}

	/// <summary>
	/// 桁指定
	/// </summary>
	public void SetDigit(int digit)
	{
		_digit = digit;
	}

	/// <summary>
	/// 尺取り虫の桁指定
	/// </summary>
	public void UpdateDigit(int digit)
	{
		// Hides layers from _digit-1 down to digit, and does nothing while _digit is -1. For
		// example, _digit 5 and digit 2 hide layers 4, 3 and 2.
		if ( (digit >= 0) && (digit < _digit) ) {
			for (int i = _digit-1; i >= digit; i--) {
				_ae.SetLayerActive(ConvLayerIdx(i), false);
			}
		}
	}

	//---------
	//	数値の設定
	//---------
	protected virtual void UpdateNumber(int val)
	{
		if (m_value == val) return;
		m_value = val;

		// 必要な桁数分のレイヤーは確保しておいて、不要分は後ろ（小数やカンマ用のレイヤー）から順に閉じていく

		int prevDigit = m_digitCount;
		int fig = 0;
		int digit = 0;
		int id = 0;
		bool zero = true;

		// 設定できる最大の桁数(スプライトレイヤーの数から、カンマ用・小数点用のレイヤーを除く)
		int maxDigit = _ae.GetSpriteCount();
		// maxDigit counts digit layers only. Eight sprites with commas and a point leave 8 - 2 - 1
		// = 5 digits, so values clamp to 0..99999.
		if(_digit != -1) maxDigit = _digit;

		if (m_comma) maxDigit -= c_commaNum;	// カンマ用の2レイヤー分
		if (m_decimal != -1) maxDigit--;		// 小数点のレイヤー分

		val = Mathf.Clamp(val, 0, (int)Mathf.Pow(10, maxDigit) - 1);

		// 数値の設定
		m_digitCount = 0;
		// Walks from the highest digit down: 305 with maxDigit 4 gives 0, 3, 0, 5. The leading 0
		// is skipped unless zeros are shown. The ones digit (id 0) is never skipped, so 0 still
		// shows one digit.
		for(digit = 0, id = maxDigit-1; id >= 0; digit++, id--)
		{
			fig = (int)Mathf.Pow(10, id);
			fig = val / fig;
			val = val % ((int)Mathf.Pow(10, id));

			if (fig != 0) zero = false;
			_ae.SetLayerActive(ConvLayerIdx(id), false);
			if (zero && !m_bShowLeadingZeros && id != 0) continue;

			//レイヤーの入替え
			int idx = 0;
			if (m_left) 	{ // 左詰のケース
				// Left packing puts the n-th shown digit on layer maxDigit-1-n. That index is
				// never below id, so clearing layer id on a later pass cannot hide a layer already
				// filled.
				idx = ConvLayerIdx(maxDigit - 1 - m_digitCount);
			}
			else 			{ // 右詰のケース
				idx = ConvLayerIdx(id);
			}

			_ae.SetLayerActive(idx, true);
			_ae.SetLayerSprite(idx, _changeSprite[fig]);
			m_digitCount++;
		}

		// prevDigit starts at 0 and at least one digit is always shown, so the first draw always
		// runs this layout.
		if (m_digitCount != prevDigit)
		{
			// スプライト間隔のリセット（あとで再設定）
			for (int i=0; i<_layerIdx.Length; i++) _ae.SetLayerPosition(ConvLayerIdx(i), Vector3.zero);

			// 小数の表示/非表示
			if (m_decimal == 0)
			{
				_ae.SetLayerActive(ConvLayerIdx(_layerIdx.Length-1), false);
			}
			else if (m_decimal != -1)
			{
				_ae.SetLayerActive(ConvLayerIdx(_layerIdx.Length-1), true);

				Vector3		offset = new Vector3(m_dotSize, 0, 0);

				for (int i=0; i < _layerIdx.Length-1; i++)
				{
					if (i >= m_decimal) {
						// Layers at or above m_decimal hold the integer part and move left by the
						// dot width.
						_ae.SetLayerPosition(ConvLayerIdx(i), -offset);
					}
				}

				// 小数点のレイヤーは、正確な位置にくるように（後で、左寄せのオフセットで調整している）
				float instPos = (m_decimal - 1) * m_numberOfs;

				// With m_decimal 2, m_numberOfs 20 and m_dotSize 10, the point sits at -(20 + 10 +
				// 5) = -35 before the anchor shift.
				instPos += m_numberOfs/2 + m_dotSize/2;

				Vector3 pos = new Vector3(-instPos, 0, 0);

				// 小数点のレイヤーだけ右寄せで表示する
				_ae.SetLayerPosition(	ConvLayerIdx(_layerIdx.Length-1),	pos);
			}

			//寄せ方向を設定（０の時は設定しない）
			if(m_anchor != eAnchor.non && m_numberOfs != 0.0f)
			{
				int		base_digit		= 1;
				float	base_position	= 0.0f;
				Vector3	pos				= Vector3.zero;

				if(m_originDigit != 0) base_digit = m_originDigit;

				switch(m_anchor)
				{
				case eAnchor.left:
					// With 3 digits, base_digit 1, spacing 20 and no dot, left shifts by 40 and
					// center by 20, while right stays at 0.
					base_position = (m_digitCount - base_digit) * m_numberOfs + m_dotSize;
					break;
				case eAnchor.center:
					base_position = (m_digitCount - base_digit) * (m_numberOfs/2) + m_dotSize/2;
					break;
				case eAnchor.right:
					break;
				}

				if (m_left) { // 左詰の場合は位置を右にずらす
					// Adds room for every unused layer, less the point layer when there is one.
					int amount = _layerIdx.Length - m_digitCount;
					if (m_decimal != -1) {
						amount--;
					}
					base_position += amount * m_numberOfs  + m_dotSize;
				}

				// Kept for hit-area setup through OffsetX. It keeps its last value when no anchor
				// is applied.
				m_offsetX = base_position;

				// カンマの表示/非表示
				if(m_comma)
				{
					// Adding back the two comma layers makes maxDigit-1 and maxDigit-2 the comma
					// layers, shown above 3 and 6 digits. Comma visibility changes only inside
					// this anchor branch.
					maxDigit += c_commaNum;
					_ae.SetLayerActive(ConvLayerIdx(maxDigit-1), false);
					_ae.SetLayerActive(ConvLayerIdx(maxDigit-2), false);
					if(m_digitCount > 3) _ae.SetLayerActive(ConvLayerIdx(maxDigit-1), true);
					if(m_digitCount > 6) _ae.SetLayerActive(ConvLayerIdx(maxDigit-2), true);
				}

				// オフセット分だけずらす
				for(int i=0; i < maxDigit; i++)
				{
					// The point is the last layer, outside 0..maxDigit-1, so it is shifted
					// separately below.
					pos = _ae.GetLayerPosition(ConvLayerIdx(i));
					pos.x += base_position;
					_ae.SetLayerPosition(ConvLayerIdx(i), pos);
				}

				// 小数点もオフセット分だけずらす
				if (m_decimal != -1)
				{
					pos = _ae.GetLayerPosition(ConvLayerIdx(_layerIdx.Length-1));
					pos.x += base_position;

					_ae.SetLayerPosition(ConvLayerIdx(_layerIdx.Length-1), pos);
				}
			}
		}

		return;
	}

	// 初期化
	protected override void Init()
	{
		base.Init();

		// オフセット値を初期化
		m_offsetX = 0;

		// 変化クラスを初期化
		_count = new Cvalue();

		// 値域の設定（最大8桁）
		_count.SetNow(0);
		_count.SetMax(99999999);
		_digit = -1;

		// 数値を非表示にしておく
		int num = _ae.GetSpriteCount();

		for (int i=0; i<num; i++)
		{
			_ae.SetLayerActive(ConvLayerIdx(i), false);
		}

		return;
	}

	// 更新
	protected override void Run()
	{
		base.Run();

		float arg = Ctime.GetUpdate();
		if (_pause) arg = 0;

		// 現在の値の更新
		if (_count.IsCount())
		{
			_count.Calc(arg);

			UpdateNumber(_count.GetNow());
		}
	}
}
