/*
 * Shows an integer of up to eight digits, one sprite per digit, plus a decimal point sprite. Count
 * either applies a value at once or gives a target and duration to a Cvalue. Run then advances
 * that Cvalue by the frame time each frame, using zero while paused, and passes its current value
 * to UpdateValue. UpdateValue assigns the digit sprites and places the point. Slot 0 of _sr and
 * _transform is the point, and digits fill slot 1 onward.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// GUIで使う数値の表示用クラス
/// </summary>
public class CguiNumber : CguiSprite
{
	enum eSprite
	{
		dot	= 0
	}

	// 変化アニメーション
	Cvalue _count = null;

	// 数字のスプライト
	[SerializeField]
	private Sprite[] _number = null;

	// 値
	int _value = -1;

	// 表示桁数の指定
	int _digit = -1;
	int _decimal = 0;


	// デフォルトコンストラクタ
	public CguiNumber()
	{
	}
	
	/// <summary>
	/// 桁指定
	/// </summary>
	public void SetDigit(int digit)
	{
		_digit = digit;
	}

	/// <summary>
	/// 小数の桁数指定
	/// </summary>
	public void SetDecimal(int decimall)
	{
		_decimal = decimall;
	}

	/// <summary>
	/// 数値の更新
	/// </summary>
	private void UpdateValue(int value)
	{
		// 今指定できる値が、最大8桁
		if(value > 99999999) value = 99999999;
		// _value starts at -1, so the first call always draws. A later SetDigit or SetDecimal
		// shows only once a different value arrives.
		if (value == _value) return;
		_value = value;

		int		i;
		string text = value.ToString();

		// 長さを表示桁数に合わせる
		text = text.PadLeft(_sr.Length - 1, '0');

		// 数値を解析しながら、スプライトを割り当てる
		{
			for (i=0; i<(int)(text.Length); i++)
			{
				// With _digit 3, only the last three characters stay visible, so "00042" shows as
				// 042.
				if (_digit == -1 || i >= text.Length - _digit)
				{
					_sr[i + 1].sprite = _number[text[i] - '0'];
					_sr[i + 1].gameObject.SetActive(true);
				}
				else
				{
					_sr[i+1].gameObject.SetActive(false);
				}
			}
		}

		// 小数の表示/非表示
		if (_decimal == 0)
		{
			_sr[0].gameObject.SetActive(false);

			for (i=0; i<(int)(text.Length); i++)
			{
				_transform[i + 1].SetOffset(Vector3.zero);
			}
		}
		else
		{
			_sr[0].gameObject.SetActive(true);

			Vector3		offset = new Vector3(-25.0f, 0, 0);

			for (i=0; i<(int)(text.Length); i++)
			{
				if (i < text.Length - _decimal)
				{
					_transform[i + 1].SetOffset(offset);
				}
			}

			int		n = text.Length - _decimal;
			// n + 1 is the slot of the first fractional digit. With _decimal 2 and "00042", n is
			// 3, so the point goes 35 units left of the position reported for slot 4.
			Vector3	v = _transform[n + 1].GetPosition();

			v.x -= 35.0f;

			_transform[0].SetOffsetXY(v);
		}

		return;
	}

	/// <summary>
	/// 数値の取得
	/// </summary>
	public int GetCount()
	{
		return _value;
	}

	/// <summary>
	/// 数値の設定
	/// </summary>
	public void Count(int value, float time)
	{
		// A zero time also stops any running count, so Run cannot overwrite the value just set.
		if (time == 0.0f)
		{
			_count.Stop();
			_count.SetNow(value);
			UpdateValue(value);

			return;
		}
		
		_count.SetNext(value, time);
	}

	/// <summary>
	/// 数値の変化中？
	/// </summary>
	public bool IsCount()
	{
		return _count.IsCount();
	}

	//-------------------------------------------------------------
	//
	// 
	//		オーバーライド関数
	// 
	//
	//-------------------------------------------------------------

	// 初期化
	protected override void Init()
	{
		base.Init();

		_count = new Cvalue();

		// 値域の設定（最大8桁）
		_count.SetNow(0);
		_count.SetMax(99999999);
	}

	// 破棄
	protected override void Term()
	{
		base.Term();

		_count = null;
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

			UpdateValue(_count.GetNow());
		}
	}
}
