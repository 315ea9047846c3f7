/*
 * Animates a can icon through a one-way sequence: Born pops it in at a start point after a delay,
 * and it then waits until Throw flies it to a target. It rests at the target until Close returns
 * it to idle. Run recomputes scale and XY position from the state and elapsed time every frame, so
 * SetEndPos can retarget a can already in flight. IsEnd reports that the flight finished, and
 * getters hand back the stored HP number, can kind and enemy type.
 */
using UnityEngine;

//==============================
// 缶クラス
//==============================
public class CguiCan : CguiSprite
{
    // スプライト
    public enum eSprite
    {
        icon = 0,
    };

	// 状態
	enum eState
	{
		non = -1,
		born = 0,
		fall,
		throww,
		end,
	};

	//---

	eState _state;

	float _time;
	Vector3 _start;
	Vector3 _end;

	float _delay;
	float _timeMax;

	int _hpNo;
	eCan _canID;
	eEnemyType _enemyType;

	float _scale;

	[SerializeField]
		Sprite[] _sprite = null;

	//---

	public override void Close()
	{
		base.Close();

		_state = eState.non;
		_time = 0.0f;
	}

	// 生成
	public void Born( Vector3 start, float delay, eEnemyType enemyType, int hpNo, eCan canID )
	{
		// 開始位置、遅延時間、時間設定
		_start = start;
		_delay = delay;
		// Length of the pop-in; Throw may replace it.
		_timeMax = 0.15f; // 終了時間0.15秒で飛ぶ感じ落ちる感じ

		// 状態更新
		_state = eState.born;
		_time = 0;

		_enemyType = enemyType;
		_hpNo = hpNo;
		_canID = canID;

		// 大きさ
		_scale = 1.0f;
		// Gold cans draw at 1.2x and rainbow and black cans at 1.5x; the factor multiplies the
		// scale in every state.
		if ( _canID == eCan.gold ) _scale = 1.2f;
		if ( _canID == eCan.rainbow ) _scale = 1.5f;
		if ( _canID == eCan.black ) _scale = 1.5f;

		// スプライト反映
		_sr[0].sprite = _sprite[((int)_canID)];

		// 初期化状態
		SetPosition( start );
		// Zero scale is applied at once, so the can stays invisible until its delay passes.
		SetScale( Vector3.zero );
		UpdateTransform();
	}

	// 投げられた演出
	public void Throw( Vector3 end, float delay, float timeMax = 0.15f )
	{
		// A throw is accepted only after the pop-in has finished; in any other state the call is
		// ignored.
		if ( _state == eState.fall )
		{
			// 開始位置、遅延時間、時間設定
			_start = GetPosition();
			_end = end;
			// Only XY moves; z keeps the start depth.
			_end.z = _start.z;
			_delay = delay;
			_timeMax = timeMax;

			// 状態更新
			_state = eState.throww;
			_time = 0;
		}
	}

	// 移動先更新
	public void SetEndPos( Vector3 end )
	{
		_end = end;
	}

	// HP番号取得
	public int GetHpNo()
	{
		return _hpNo;
	}
	// 缶の種類取得
	public eCan GetCan()
	{
		return _canID;
	}

	// 敵タイプ取得
	public eEnemyType GetEnemyType()
	{
		return _enemyType;
	}


	// 個が終わったかどうか
	public bool IsEnd()
	{
		return ( _state == eState.end );
	}

	//---

	protected override void Init()
	{
		base.Init();

		// 最初は非表示
		_state = eState.non;
		_time = 0;
	}

	protected override void Run()
	{
		base.Run();

		// 動作していないので演出しない
		if ( _state == eState.non ) return;

		// 時間取得
        float updateTime = Ctime.GetUpdate() * _animSpeed;
		if( _pause ) updateTime = 0;

		// 演出結果
		float scale = 1.0f;
		Vector3 pos = Vector3.zero;

		// 状態によって演出を分岐させる
		switch( _state )
		{
			case eState.born:
			{
				// 生成
				// 遅延時間を引く
				float t = _time - _delay;
				if ( t < 0.0f ) t = 0.0f;

				// 正規化
				float rate = Clerp.Lerp( t, _timeMax );

				// サイン波で大きくなる感じ
				rate = rate + Mathf.Sin( Mathf.PI * rate );

				// 通常表示
				pos = _start;
				// rate + sin(π·rate) overshoots: progress 0.5 gives scale 1.5, which settles to 1
				// at the end.
				scale = rate;

				// 終わったら投げられ待ち
				if ( t > _timeMax )
				{
					_state = eState.fall;
					_time = 0;
				}

				break;
			}

			case eState.fall:
			{
				// 投げられるまでは演出なし
				pos = _start;
				break;
			}

			// Cubing the progress eases in, so half the progress value covers only 1/8 of the way.
			// The scale bump peaks at 1.25 when the cubed rate is 0.5.
			case eState.throww:
			{
				// 投げられる
				// 遅延時間を引く
				float t = _time - _delay;
				if ( t < 0.0f ) t = 0.0f;

				// 正規化
				float rate = Clerp.Lerp( t, _timeMax );

				// 速度をある程度にする
				// ちょっとずつ飛んでいく感じかな
				rate = rate * rate * rate;

				// 位置はリニア移動
				pos = ( ( _end - _start ) * rate ) + _start;

				// 途中で少し大きくなる感じ
				scale = Mathf.Sin( Mathf.PI * rate ) * 0.25f + 1.0f;

				// 終わったかどうか
				if ( t > _timeMax )
				{
					// 次の状態
					_state = eState.end;
					_time = 0;
				}
				break;
			}

			case eState.end:
			{
				// 終了
				pos = _end;
				break;
			}
		}

		// 大きさ反映
		scale *= _scale;
		SetScale( new Vector3( scale, scale, 1.0f ) );
		// Only XY is set, so z keeps the value set in Born.
		SetPositionXY( pos );
		UpdateTransform();

		// 時間加算
		_time += updateTime;
	}
}
