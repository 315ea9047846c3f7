/*
 * Heart that pops up and then flies to a target. Born places it at a start point at scale zero
 * and, after a delay, grows it with an overshoot over 0.15 s. It then waits in fall until Throw
 * sends it toward an end point along a cubic ease, and it stops in end, where IsEnd becomes true.
 * Init and Close reset the state to non, in which Run does nothing.
 */
using UnityEngine;

public class CguiCrTrustHeart : CguiAe
{
	/// <summary>
	/// Order of use: born, then fall, then throww, then end. non means idle.
	/// </summary>
	private enum eState
	{
		non = -1,
		born,
		fall,
		throww,
		end,
	};

	public enum eSprite
	{
		icon = 0,
	};

	private eState	_state;
	private float	_time;

	private Vector3	_start;
	private Vector3	_end;
	private float	_delay;		// 遅延
	private float	_timeMax;
	private float	_scale;

	[SerializeField]
	private Sprite[]	_sprite = null;		// スプライト

	public CguiCrTrustHeart()
	{
	}


	//!	クローズ。
	public override void Close()
	{
		base.Close();
		_state = eState.non;
		_time = 0.0f;
	}
	
	//!	ハートを出す
	public void Born( Vector3 start, float delay )
	{
		_start		= start;

		_delay		= delay;
		// The pop-in always lasts 0.15 s after the delay.
		_timeMax	= 0.15f;

		_state = eState.born;
		_time = 0.0f;

		_scale = 1.0f;

		SetPosition( start );
		// Starts at scale zero so nothing shows until Run grows it.
		SetScale( Vector3.zero );
		UpdateTransform();
	}

	//!	ハートを投げる。
	public void	Throw( Vector3 end, float delay, float timeMax )
	{
		// Throw has no effect unless the heart has finished appearing and is waiting in fall.
		if( _state == eState.fall )
		{
			_start		= GetPosition();
			_end		= end;
			// The end point takes the current depth, so only x and y move.
			_end.z		= _start.z;

			_delay		= delay;
			_timeMax	= timeMax;

			_state = eState.throww;
			_time = 0.0f;
		}
	}

	//!	エンド
	public void	SetEndPos( Vector3 end )
	{
		// Sets the resting point used in end. A later Throw replaces it.
		_end	= end;
	}

	//!	終了したかどうか
	public bool	IsEnd()
	{
		return (_state == eState.end);
	}

	//---------------------------------------------------------------
	//! 初期化処理。
	//---------------------------------------------------------------
	protected override void	Init()
	{
		base.Init();
		_state		= eState.non;
		_time		= 0.0f;
	}

	//---------------------------------------------------------------
	//! 毎フレーム呼ばれる処理。
	//---------------------------------------------------------------
	protected override void	Run()
	{
		base.Run();

		if( _state == eState.non )
		{
			return;
		}

		// The step is scaled by _animSpeed and set to zero while paused, which also holds the
		// delay countdown.
		float	upTime = Ctime.GetUpdate() * _animSpeed;
		if( _pause == true )
		{
			upTime = 0.0f;
		}

		float	scale = 1.0f;
		Vector3	pos = Vector3.zero;

		switch( _state )
		{
		case eState.born:		// 出現
			{
				// 時間。
				float	timer = _time - _delay;
				if( timer < 0.0f )
				{
					timer = 0.0f;
				}

				// 割合
				float	wei = Clerp.Lerp( timer, _timeMax );
				// Adds a sine bump so the scale overshoots. At wei 0.5 the scale is 0.5 + 1 = 1.5,
				// and at wei 1 it is back to 1.
				wei += Mathf.Sin( Mathf.PI * wei );

				// 補間。
				pos = _start;
				scale = wei;

				if( timer > _timeMax )
				{
					_state = eState.fall;
					_time = 0.0f;
				}
			}
			break;

		case eState.fall:		// 停止
			pos = _start;
			break;

		case eState.throww:		// 投げ込み
			{
				// 時間。
				float	timer = _time - _delay;
				if( timer < 0.0f )
				{
					timer = 0.0f;
				}

				// 割合
				float	wei = Clerp.Lerp( timer, _timeMax );
				// Cubing gives a slow start and a fast finish: halfway through the time, the heart
				// has covered 0.125 of the distance.
				wei = wei * wei * wei;	// 3乗

				// 補間。
				pos = ( _end - _start ) * wei + _start;
				// The heart swells by up to a quarter mid-flight: 1.25 at wei 0.5 and 1 at both
				// ends.
				scale = Mathf.Sin( Mathf.PI * wei ) * 0.25f + 1.0f;

				if( timer > _timeMax )
				{
					_state = eState.end;
					_time = 0.0f;
				}
			}
			break;

		case eState.end:
			pos = _end;
			break;
		}

		// In fall this sets the scale to 1 and the position stays at the start point.
		scale *= _scale;
		SetScale( new Vector3( scale,scale, 1.0f ) );
		SetPositionXY( pos );
		UpdateTransform();
		// Time advances after the transform update, so the first frame of each state is drawn at
		// time 0.
		_time += upTime;
	}
}
