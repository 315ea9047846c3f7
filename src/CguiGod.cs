/*
 * Draws a portrait with an additive light layer and a leader mark made of two child sprites.
 * SetLeader starts a 0.25 s grow or shrink of the mark; while the mark is on, it rotates once
 * every 5 s and its additive copy pulses every second. The light layer flashes red for 0.25 s on
 * Damage. While SetLight(true) holds, the light layer pulses grey and resumes after a damage flash
 * ends.
 */
using UnityEngine;

//==============================
// リーダークラス
//==============================
public class CguiGod : CguiSprite
{
	// ライト状態
	enum eLightState
	{
		non = -1,
		damage = 0,
		force,
	};

	struct sLeader
	{
		public bool enable;
		public float time;
	};

	struct sLight
	{
		public bool force;
		public int state;
		public float time;
	};

    // スプライト
    public enum eSprite
    {
        icon = 0,
		icon_add,
		ikari,
		ikari_add,
    };

	sLeader _leader;
	sLight _light;

	//---

	public void SetSprite( Sprite sp )
	{
		_sr[(int)eSprite.icon].sprite = sp;
		_sr[(int)eSprite.icon_add].sprite = sp;
	}

	public void SetLeader( bool leader )
	{
		// Switching resets the clock so the 0.25 s transition restarts; passing the current value
		// again changes nothing.
		if ( leader != _leader.enable )
		{
			_leader.enable = leader;
			_leader.time = 0;
		}
	}

	public void SetLight( bool light )
	{
		_light.force = light;
	}

	public void Damage()
	{
		_light.state = (int)eLightState.damage;
		_light.time = 0;
	}

	public override void Open( float time = 0 )
	{
		base.Open( time );

		// 常時表示
		Hide( false );
	}

	public override void Close()
	{
		base.Close();

		// 終わったら非表示
		Hide( true );
	}

	//---

	protected override void Init()
	{
		base.Init();

		// 初期化
		_leader = new sLeader();
		_leader.enable = false;
		// Starting at the transition length puts an unset mark at the end of its hide transition
		// from the first frame.
		_leader.time = 0.25f;

		_light = new sLight();

		_light.state = (int)eLightState.non;
	}

	protected override void Begin()
	{
		base.Begin();
	}

	protected override void Run()
	{
		base.Run();

		// 時間取得
        float updateTime = Ctime.GetUpdate() * _animSpeed;
        if (_pause) updateTime = 0;

		// リーダーアニメーション処理
		float t;

		float ikariAlpha = 0.0f;
		// While the mark is off, zero scale keeps the additive copy invisible.
		float ikariScale = 0.0f;

		float ikariAddAlpha = 1.0f;

		float ikariAddRot = 0.0f;

		// オンオフ判定
		if ( !_leader.enable )
		{
			t = Clerp.Lerp( _leader.time, 0.25f );
			ikariAlpha = 1.0f - t;
		}
		else
		{
			t = Clerp.Lerp( _leader.time, 0.25f );
			ikariAlpha = t;

			t = _leader.time / 5.0f;
			t -= ( int )t;
			ikariAddRot = 360.0f * t;

			t = _leader.time / 1.0f;
			t -= ( int )t;

			// 正規化
			t *= 0.5f;

			// 曲線
			t = ( Mathf.Sin( ( ( 2.0f * t ) - 0.5f ) * Mathf.PI ) + 1.0f ) * 0.5f;

			// The halved fraction of the time runs from 0 to 0.5 and the curve maps it to 0–1, so
			// each second the copy grows from 1x to 1.3x while fading out. For example, time 1.25
			// gives 0.146, scale 1.044 and alpha 0.854.
			ikariScale = ( t * 0.3f ) + 1.0f;
			ikariAddAlpha = 1.0f - t;
		}

		// 時間加算
		_leader.time += updateTime;

		_transform[2].SetScale( new Vector3( ikariAlpha * 1.42f, ikariAlpha * 1.42f, 1.0f ) );

		// デフォルトが上を向いているため-90
		_transform[2].SetRotationZ( ikariAddRot - 90 );

		_transform[3].SetScale( new Vector3( ikariScale * 1.42f, ikariScale * 1.42f, 1.0f ) );

		// デフォルトが上を向いているため-90
		_transform[3].SetRotationZ( ikariAddRot - 90 );

		_sr[3].color = new Color( 1.0f, 1.0f, 1.0f, ikariAddAlpha );

		// ライトアニメーション決定
		Color c = Color.white;

		// ライトアニメーション終了判定で、フォースと分離
		float time = 0;

		// Damage overrides the grey pulse. Once the flash ends the state returns to -1, and the
		// check after the switch re-enters the pulse on the same frame without resetting its
		// clock.
		switch ( _light.state )
		{
			case ( int )eLightState.damage:
			{
				t = Clerp.LerpSub( _light.time, 0.25f );
				time = 1.0f - t;
				c = new Color( 1, 0, 0, time );
				if ( _light.time > 0.25f )
				{
					_light.state = -1;
					_light.time = 0;
				}
				break;
			}

			case ( int )eLightState.force:
			{
				// Grey pulse with alpha 0.5 + 0.5·sin(3π·time), so the period is 2/3 s.
				time = Mathf.Sin( Mathf.PI * _light.time * 3.0f ) * 0.5f + 0.5f;
				c = new Color( 0.5f, 0.5f, 0.5f, time );
				if ( _light.force == false )
				{
					_light.state = -1;
				}
				break;
			}
		}

		// ライト色反映
		_sr[(int)eSprite.icon_add].color = c;

		//---

		// ライト時間更新
		if ( _light.state == -1 && _light.force == true ) _light.state = ( int )eLightState.force;

		// 時間加算
		_light.time += updateTime;
	}
}
