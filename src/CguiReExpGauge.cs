/*
 * Animates an exp gauge whose mask layer slides across a fixed travel distance. The rate value
 * grows from a start rate by a move rate, and its whole part counts completed fills. SetGauge
 * prepares a run and StartMove begins it. Run then advances time each frame, raises a one-shot
 * flag on every whole-number crossing, and can pause itself there. Skip jumps to the final rate.
 * GaugeStop and GaugeReStart toggle the inherited pause flag, and IsStop reads it.
 */
using UnityEngine;

public class CguiReExpGauge : CguiAe
{
	private enum eLayer
	{
		mask = 0,
		num,
	};

	private enum eMoveState
	{
		wait = 0,
		move,
		end,
	};


	/// <summary>
	/// Init leaves this at end, so IsEnd is true until StartMove is called.
	/// </summary>
	private eMoveState _moveState;
	private float _time;
	private float _timeMax;

	private float _moveRate;
	private bool _endMax;

	private bool _skip;
	/// <summary>
	/// The current rate. Its whole part is the number of fills passed and its fraction is the mask
	/// position.
	/// </summary>
	private float _nowRate;
	private float _startRate;
	/// <summary>
	/// Whole part of the rate last seen. A change means a fill was passed.
	/// </summary>
	private int _prevNum;

	private float _progress;
	private float _speed;

	private bool _gaugeUpStop;
	private bool _gaugeUp;

	/// <summary>
	/// Mask travel for a full gauge. SetGaugeSize can replace it.
	/// </summary>
	private float _gaugeMaxMove = 524f;

	public float Time{ get { return _timeMax; } }
	public float MoveRate{ get { return _moveRate; } }
	public float StartRate{get {return _startRate;}}
	public float NowRate{get {return _nowRate;}}
	public float Progress{get{return _progress;}}

	//----------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init()
	{
		base.Init ();
		_moveState = eMoveState.end;
		_gaugeUpStop = false;
	}

	//----------------------------------
	/// <summary>
	/// 動かずゲージをセットする||
	/// </summary>
	public void SetGauge(float rate)
	{
		//原点ずれ
		Vector3 movepos = new Vector3(0,0,0);
		//ゲージ位置
		movepos.x = _gaugeMaxMove * rate;
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.mask),movepos);

	}

    //-----------------------------------
    /// <summary>
    /// ゲージセット
    /// </summary>
    public void SetGauge(float startRate,float moveRate,float time,bool maxGage = false)
    {
		//原点ずれ
		Vector3 movepos = new Vector3(0,0,0);
		//ゲージ位置
		movepos.x = _gaugeMaxMove * startRate;

        _timeMax = time;
        _moveRate = moveRate;
        _startRate = startRate;
        // A run with no movement, or one starting already full, is marked to finish on its first
        // move frame.
        if (_moveRate == 0 || _startRate == 1f)
            _skip = true;
        else
            _skip = false;
        _time = 0f;
        _endMax = maxGage;
		//ゲージ位置セット
		movepos.x = _gaugeMaxMove * startRate;
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.mask),movepos);
		_nowRate = _startRate;
		_progress = 0f;
		_speed = 1f;
		// Fill counting starts from the start rate's whole part, so a start of 0.4 counts its
		// first fill when the rate reaches 1.
		_prevNum = (int)_startRate;
    }

    //-----------------------------------
    /// <summary>
    /// 動作開始
    /// </summary>
    public void StartMove()
    {
        _moveState = eMoveState.move;
    }

    //-----------------------------------
    /// <summary>
    /// アニメ終わったか
    /// </summary>
    public bool IsEnd()
    {
        if (_moveState != eMoveState.end)
            return false;
        return true;
    }

    //-----------------------------------
    /// <summary>
    /// スキップ
    /// </summary>
    public void Skip()
    {
        _skip = true;
    }

    //-----------------------------------
    /// <summary>
    /// ゲージアップ時止まる
    /// </summary>
    public void SetGaugeUpStop(bool flg)
    {
        _gaugeUpStop = flg;
    }

    //-----------------------------------
    /// <summary>
    /// ゲージサイズ設定
    /// </summary>
	public void SetGaugeSize(float val)
	{
		_gaugeMaxMove = val;
	}

	//-----------------------------------
	/// <summary>
	/// ゲージ１↑
	/// </summary>
	public bool GetUp()
	{
		bool up = _gaugeUp;
		_gaugeUp = false;
		return up;
	}
		
	//-----------------------------------
	/// <summary>
	/// 停止中か
	/// </summary>
	public bool IsStop()
	{
		return _pause;
	}

	//-----------------------------------
	/// <summary>
	/// ゲージ停止
	/// </summary>
    public void GaugeStop()
    {
        _pause = true;
    }

    //-----------------------------------
    /// <summary>
    /// ゲージ再開
    /// </summary>
    public void GaugeReStart()
    {
        _pause = false;
    }

	//-----------------------------------
	/// <summary>
	/// スピード変更
	/// </summary>
	public void SetSpeed(float speed)
	{
		_speed = speed;
	}



    //-----------------------------------
    /// <summary>
    /// 描画前更新
    /// </summary>
    protected override void Run ()
    {
        base.Run ();

		if (_moveState == eMoveState.move)
		{
			//フレーム
			Vector3 movepos;

			// While paused, time does not advance, so the rate holds.
			float time = Ctime.GetUpdate();
			if(_pause)
			{
				time = 0f;
			}
			
			_progress = Clerp.Lerp (_time, _timeMax);
			_nowRate = _progress * _moveRate + _startRate;

			//スキップ
			if (_skip)
			{
				// Skipping forces the final rate and clears the pause, so a gauge stopped on a
				// fill finishes at once.
				_progress = 1f;
				_nowRate = _startRate + _moveRate;
				_pause = false;
			}

			if (_progress == 1f)
			{
				// Nudges the final rate up by 0.000001, so a final rate lying within that amount
				// below a whole number still crosses it.
				_nowRate += 0.000001f;
			}

			//ゲージアップ
			if ((int)_prevNum != (int)_nowRate) 
			{
				_gaugeUp = true;
				_prevNum = (int)_nowRate;
				// When stopping on fill is on, the mask is drawn full and the gauge pauses.
				// Skipping overrides this.
				if (_gaugeUpStop && !_skip) 
				{
					SetGauge (1f);
					time = 0;
					GaugeStop ();
				}
			}

			if (!_pause) 
			{
				movepos = new Vector3 (0, 0, 0);
				// The mask offset is the travel times the rate's fraction. With a travel of 300
				// and a rate of 1.4, the offset is 120.
				movepos.x = _gaugeMaxMove * _nowRate - _gaugeMaxMove * Mathf.Floor(_nowRate);
				_ae.SetLayerPosition (ConvLayerIdx ((int)eLayer.mask), movepos);

				//終わり
				if(_progress != 1.0f)
				{
					// Elapsed time only grows until progress reaches 1. The end state is then set
					// on that frame's else branch.
					_time += time * _speed;
				}
				else
				{
					if(_endMax)
					{
						// With the max-end option, the mask is left drawn full instead of at the
						// final fraction.
						SetGauge(1f);
					}
					_moveState = eMoveState.end;
				}
			}
		}
    }		
}
