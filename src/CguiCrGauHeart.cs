using UnityEngine;

/// <summary>ハートゲージ：CguiCrGauHeart</summary>
public class CguiCrGauHeart : CguiAe
{
	//============================================================
	//[CguiCrGauHeart メンバ定数]

	//レイヤー
	private enum eLayer
	{
		/// <summary>
		/// The mask layer's Y position sets how full the gauge looks.
		/// </summary>
		gauMask = 0,	//ゲージ上限
		frame,			//フレーム
	};

	//画像
	private enum eSprite
	{
		waku01 = 0,		//最下層画像
		waku02,
		waku03,
		waku04,
		waku05,
		waku06,			//最上層画像

		num,
	}

	private const float c_gaugeY	= 50f;	//ゲージの最大値
	private const float c_initY		= 5f;	//ゲージの初期値

	//============================================================
	//[CguiCrGauHeart メンバ変数]
	protected float		_gaugeY;			//ゲージの最大値
	protected float		_initY;				//ゲージの初期値
	private float		_gaugeTime;			//ゲージ移動時間
	private float		_gaugeRate;			//目標ゲージ量
	private float		_curRate;			//現在ゲージ量


	//============================================================
	//[CguiCrGauHeart メンバ関数]

	/// コンストラクタ
	public CguiCrGauHeart(){}

	/// <summary>ゲージの枠を設定</summary>
	public void SetFrame( int frameIdx )
	{
		//0 <= frameIdx < 6 になるよう調整
		if( frameIdx < 0 )
		{
			frameIdx = 0;
		}
		// The frame index is clamped to 0 to 5; for example, 9 becomes 5.
		if( frameIdx >= (int)eSprite.num )
		{
			frameIdx =(int)eSprite.num - 1;
		}

		//画像変更
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.frame ), _changeSprite[frameIdx] );
	}

	/// <summary>ゲージの量を設定</summary>
	public void SetGaugeRate( float rate, float time = 0f )
	{
		//指定時間を付けてゲージ量を更新
		_gaugeTime = time;
		_gaugeRate = rate;
		// Only a zero time applies the rate immediately.
		if( time == 0f )
		{
			SetRate( rate );
		}
	}


	/// <summary>レート設定量に合致するように調整(Y位置の変更)</summary>
	private void SetRate( float rate )
	{
		//ゲージの量に対して、レイヤーのY軸位置を変更する
		_curRate = rate;
		float gaugeY = (_gaugeY * rate) + _initY;

		Vector3 lay  = _ae.GetLayerPosition( ConvLayerIdx( (int)eLayer.gauMask ) );
		lay.y = gaugeY;

		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.gauMask ), lay );
	}


	/// <summary>初期設定</summary>
	protected override void Init()
	{
		base.Init();

		//ゲージの初期値最大値を設定
		_initY = c_initY;
		_gaugeY= c_gaugeY;
	}

	/// <summary>更新</summary>
	protected override void Run()
	{
		base.Run();

		float	delta = Ctime.GetUpdate();
		if( _pause ){ delta = 0.0f; }

		//指定時間からゲージの量変化
		if( _gaugeTime > 0f )
		{
			// The timer counts down while not paused, moving the rate toward the target.
			float step = Mathf.Min( delta / _gaugeTime, 1f );
			_gaugeTime -= delta;
			SetRate( _curRate + (_gaugeRate - _curRate) * step );
		}
	}
}
