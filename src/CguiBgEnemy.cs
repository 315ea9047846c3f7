/*
 * Fades the first sprite in and out in a loop: Open makes it transparent and restarts the clock,
 * and Run sets its alpha from a cosine of elapsed time.
 */
using UnityEngine;

//==============================
// 背景敵クラス
//==============================
public class CguiBgEnemy : CguiSprite
{
	float _time;

	[SerializeField]
		float _speed = 1.0f;

	//---

	public override void Open( float time )
	{
		base.Open( time );

		_sr[0].color = new Color( 1, 1, 1, 0 );
		_time = 0;
	}

	//---

	protected override void Init()
	{
		base.Init();

		_time = 0;
	}

	protected override void Run()
	{
		base.Run();

		// 時間取得
        float updateTime = Ctime.GetUpdate() * _animSpeed;

		// 色決定
		float t = 1.0f - ( Mathf.Cos( Mathf.PI * _time * _speed ) + 1.0f ) / 2.0f;
		// With _speed 1, the alpha above is 0 at 0 s, 1 at 1 s and 0 again at 2 s.
		Color c = _sr[0].color;
		c.a = t;
		_sr[0].color = c;

		_time += updateTime;
	}
}
