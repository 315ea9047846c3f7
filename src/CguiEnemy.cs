/*
 * Draws an enemy icon with an additive copy that flashes when Damage is called. Each frame Run
 * sets both alphas from the depth alpha and cBaseAlpha, and adds a 0.25 s fading flash to the
 * additive layer. Open shows the object and Close hides it.
 */
using UnityEngine;

//==============================
// 敵クラス
//==============================
public class CguiEnemy : CguiSprite
{
    // スプライト
    public enum eSprite
    {
        icon = 0,
		icon_add,
    };

	struct sDamage
	{
		public int state;
		public float time;
	};

	const float cBaseAlpha = 0.9411765f;

	//----

	sDamage _damage;
	float _depthAlpha;

	//------

	// スプライト設定
	public void SetSprite( Sprite sp )
	{
		_sr[(int)eSprite.icon].sprite = sp;
		_sr[(int)eSprite.icon_add].sprite = sp;
	}

	public void SetDepthAlpha( float depthAlpha )
	{
		_depthAlpha = depthAlpha;
	}

	public void Damage()
	{
		// Restarts the flash even if one is already running.
		_damage.state = 0;
		_damage.time = 0;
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

		_damage = new sDamage();

		// -1 means no flash, so the additive layer starts at alpha 0.
		_damage.state = -1;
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
        // Pausing freezes the flash.
        if (_pause) updateTime = 0;

		float t;

		float addAlpha = 0.0f;

		switch ( _damage.state )
		{
			case 0:
			{
				t = Clerp.LerpSub( _damage.time, 0.25f );
				addAlpha = 1.0f - t;
				// After 0.25 s the flash ends and addAlpha stays 0.
				if ( _damage.time > 0.25f )
				{
					_damage.state = -1;
					_damage.time = 0;
				}
				break;
			}
		}

		// 色アニメーション処理
		_sr[(int)eSprite.icon_add].color = new Color( 1.0f, 1.0f, 1.0f, addAlpha * _depthAlpha * cBaseAlpha );
		_sr[(int)eSprite.icon].color = new Color( 1.0f, 1.0f, 1.0f, _depthAlpha * cBaseAlpha );

		// 時間更新
		_damage.time += updateTime;
	}
}
