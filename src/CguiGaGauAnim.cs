/*
 * Animates an HP-style bar made of two layers, nowGau and changeGau, each placed at x = (-_ofs +
 * _gap) * rate + _ofs. The color layer is tinted blue for a gain and red for a loss. SetRate
 * records a target and snaps one layer to it; StartAnim then lets Run slide the other layer over
 * 0.3 s. When the animation ends, the target becomes the new base. Begin and ResetRate place both
 * layers using the current _ofs and _gap, so those must be set first.
 */
using UnityEngine;

/// <summary>
/// Gui・ガチャバトルゲージアニメ
/// </summary>
public class CguiGaGauAnim : CguiAe
{
	//================================================================
	// 定数定義
	//================================================================
	/// <summary>
	/// レイヤー
	/// </summary>
	private enum eLayer
	{
		nowGau = 0,	// 展開状態
		changeGau,	// 差分状態
		color,
	}


	//================================================================
	// 変数定義
	//================================================================
	static readonly Color cDamageColor = new Color( 240.0f/255.0f, 53.0f/255.0f, 62.0f/255.0f );
	static readonly Color cRecoverColor = new Color( 56.0f/255.0f, 159.0f/255.0f, 255.0f/255.0f );




	/// <summary>
	/// _baseRate is the settled value and _changeRate the target; Init sets both to 1.
	/// </summary>
	private float		_baseRate;
	private float		_changeRate;
	private float		_time;
	private float		_ofs;
	private float		_gap;
	private bool		_anim;


	//================================================================
	// 定数定義
	//================================================================
	private const float	cAnimTime = 0.3f;

	//================================================================
	// 関数
	//================================================================

	/// <summary>
	/// ゲージ割合設定
	/// </summary>
	/// <param name="rate">0-1</param>
	public void SetRate( float rate )
	{
		// Only the upper end is clamped; negative rates pass through unchanged.
		if( rate > 1.0f )
			rate = 1.0f;

		if( rate == _changeRate )
			return;

		_changeRate = rate;

		Vector3 pos = Vector3.zero;

		// 更新中に置き換わったら即更新
		if( rate > _baseRate ){
			// On a gain, changeGau jumps to the target at once while nowGau stays at the base; Run
			// then slides nowGau up.
			rate = _baseRate;
			pos = Vector3.zero;
			pos.x = ( -_ofs + _gap ) * _changeRate + _ofs;
			_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.changeGau ), pos );
		}
		pos = Vector3.zero;
		// On a loss, nowGau jumps to the target immediately and changeGau keeps the old value; Run
		// then slides changeGau down.
		pos.x = ( -_ofs + _gap ) * rate + _ofs;
		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.nowGau ), pos );


		if( _changeRate - _baseRate >= 0.0f ){
			_ae.SetLayerColor( ConvLayerIdx( (int)eLayer.color ), cRecoverColor );
		}else{
			_ae.SetLayerColor( ConvLayerIdx( (int)eLayer.color ), cDamageColor );
		}
	}

	/// <summary>
	/// 差分表示スタート
	/// </summary>
	/// <param name="skip">即時発動スキップ</param>
	public void StartAnim( bool skip=false )
	{
		_time = 0.0f;
		_anim = true;

		if( skip ){
			// Skipping puts the timer at the end, so the next Run lands on the target and
			// finishes.
			_time = cAnimTime;
		}
	}

	/// <summary>
	/// ゲージ最大の原点
	/// </summary>
	public void SetOffset( float ofs )
	{
		_ofs = ofs;
	}

	/// <summary>
	/// ナンバの間隔
	/// </summary>
	public void SetGap( float gap )
	{
		_gap = gap;
	}

	/// <summary>
	/// ゲージのリセット
	/// </summary>
	/// <param name="rate">0-1</param>
	public void ResetRate( float rate )
	{
		_baseRate 	= rate;
		_changeRate = rate;

		Vector3 pos = Vector3.zero;

		pos.x = ( -_ofs + _gap ) * _baseRate + _ofs;

		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.changeGau ), pos );
		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.nowGau ), pos );
	}

	protected override void Init()
	{
		base.Init();

		_baseRate = 1.0f;
		_changeRate = 1.0f;
	}

	protected override void Begin()
	{
		base.Begin();

		Vector3 pos = Vector3.zero;

		pos.x = ( -_ofs + _gap ) * _baseRate + _ofs;

		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.changeGau ), pos );
		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.nowGau ), pos );
	}

	protected override void Run()
	{
		base.Run();

		if( _anim ){

			float rate = _baseRate + ( _changeRate - _baseRate )* Clerp.Lerp( _time, cAnimTime );

			Vector3 pos = Vector3.zero;

			pos = Vector3.zero;
			pos.x = ( -_ofs + _gap ) * rate + _ofs;

			// Picks the layer SetRate left behind: nowGau on a gain, changeGau on a loss.
			if( _changeRate - _baseRate >= 0.0f ){
				_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.nowGau ), pos );
			}else{
				_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.changeGau ), pos );
			}

			// On finishing, the reached rate becomes the base, and later SetRate calls compare
			// against it.
			if( _time >= cAnimTime ){
				_anim = false;
				_baseRate = rate;
			}

			// Time advances after the end check, so the final frame is drawn with _time at or past
			// cAnimTime.
			_time += Ctime.GetUpdate();

		}
	}
}
