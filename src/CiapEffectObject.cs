/*
 * Animates one pooled sprite through a timed sequence: an optional wait, a grow-and-move outward,
 * a short hold, a second wait, then a two-part flight to the target during which it shrinks. Open
 * sets the path and starts the sequence. The manager calls Run each frame, since Start and Update
 * are empty, and IsEnd turns true when the flight completes. Each state times itself, because
 * SetState zeroes _elapsed.
 */
using UnityEngine;


public class CiapEffectObject : MonoBehaviour {
	//-----------------------------------------
	// Parameters
	const float	OpenMotionTime	= (0.150f);
	const float	StayMotionTime	= (0.050f);
	const float	ShootMotionTime	= (0.500f);
	
	const float	ShootMiddleRate	= (0.70f);
	
	const float	ShootScale		= (0.600f);


	//-----------------------------------------
	// Variables
	[SerializeField]
	SpriteRenderer	_spriteRenderer;

	//------------------------------------
	// Variables
	enum eState
	{
		/// <summary>
		/// non is both the initial and the finished state; IsEnd checks for it.
		/// </summary>
		non = 0,
		openDelay,
		open,
		stay,
		shootDelay,
		shoot,
	};

	eState	_state;

	Vector3	_occur;
	Vector3	_openVec;
	Vector3	_target;

	float	_scale;

	float	_elapsed;
	float	_openDelay;
	float	_shootDelay;



	//------------------------------------
	// Public Functions.
	public void Setup()
	{
		Sprite effectSprite = CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.gold);
		_spriteRenderer.sprite = effectSprite;
	}

	public void Open(Vector3 occur, Vector3 openVec, Vector3 target, float scale, float openDelay, float shootDelay)
	{
		_occur	= occur;
		this.transform.localPosition = occur;
		// Zero scale keeps the sprite invisible while it waits out openDelay.
		this.transform.localScale = Vector3.zero;


		_openVec	= openVec;
		_target		= target;
		_scale		= scale;
		_openDelay	= openDelay;
		_shootDelay	= shootDelay;

		// An object with no open delay, such as the first of a burst, goes straight to open.
		if( openDelay > 0.0f ){
			SetState(eState.openDelay);
		}else{
			SetState( eState.open );
		}
	}

	public void Run()
	{
		float	scale;
		Vector3	work;
		Vector3	mid;
		
		_elapsed += Ctime.GetUpdate();
		
		switch( _state ){
		case eState.openDelay:
			if( _elapsed >= _openDelay ){
				SetState(eState.open);
			}
			break;
		case eState.open:
			if( _elapsed < OpenMotionTime ){
				// Over 0.15 s the sprite grows from zero to _scale and slides from _occur along
				// _openVec, driven by the rate from Clerp.LerpSub.
				float	rate= Clerp.LerpSub(_elapsed, OpenMotionTime);
				this.transform.localScale = new Vector3(rate *_scale, rate *_scale, 1.0f);
				work.x = _occur.x + (_openVec.x * rate);
				work.y = _occur.y + (_openVec.y * rate);
				work.z = _occur.z;

				this.transform.localPosition = work;
			}else{
				// Snaps to the exact final open pose, so the next stage starts from a fixed point
				// even if a frame overshoots.
				this.transform.localScale = new Vector3(_scale, _scale, 1f);
				work.x = _occur.x + _openVec.x;
				work.y = _occur.y + _openVec.y;
				work.z = _occur.z;
				
				this.transform.localPosition = work;

				SetState(eState.stay);
			}
			break;
		case eState.stay:
			if( _elapsed < StayMotionTime ){

			}else{
				SetState(eState.shootDelay);
			}
			break;
		case eState.shootDelay:
			// The shoot delay counts from the end of stay, not from Open.
			if( _elapsed >= _shootDelay ){
				SetState(eState.shoot);
			}
			break;
		case eState.shoot:
			// With start (0,0), openVec (100,0) and target (300,0), the flight begins at x 100 and
			// the midpoint is 100 + 200 × 0.7 = 240. The first 0.35 s moves it from 100 to 240,
			// and the last 0.15 s from 240 to 300.
			if( _elapsed < (ShootMotionTime * ShootMiddleRate) ){	// 目標位置までの70%.
				float	rate = Clerp.LerpAdd(_elapsed, (ShootMotionTime * ShootMiddleRate));

				work.x	= _occur.x + _openVec.x;
				work.y	= _occur.y + _openVec.y;

				mid.x	= work.x + ((_target.x - work.x) * ShootMiddleRate);
				mid.y	= work.y + ((_target.y - work.y) * ShootMiddleRate);

				work.x = work.x + ((mid.x - work.x) * rate);
				work.y = work.y + ((mid.y - work.y) * rate);
				work.z = _occur.z;
				this.transform.localPosition = work;
			}else if( _elapsed < ShootMotionTime ){	// 目標位置まで.
				float	subElapsed = ShootMotionTime * ShootMiddleRate;
				float	rate = Clerp.LerpSub(_elapsed - subElapsed, ShootMotionTime - subElapsed);

				work.x	= _occur.x + _openVec.x;
				work.y	= _occur.y + _openVec.y;

				mid.x	= work.x + ((_target.x - work.x) * ShootMiddleRate);
				mid.y	= work.y + ((_target.y - work.y) * ShootMiddleRate);

				work.x	= mid.x + ((_target.x - mid.x) * rate);
				work.y	= mid.y + ((_target.y - mid.y) * rate);
				work.z	= _occur.z;

				this.transform.localPosition = work;

				// Scale goes from 1× to 0.6× of _scale as rate goes from 0 to 1.
				scale = 1f + ((ShootScale - 1f) * rate);	// 1.0f 〜 ShootScale 倍に変更.
				scale *= _scale;
				this.transform.localScale = new Vector3(scale, scale, 1f);
			}else{
				// The final frame pins position and scale to their end values before the object
				// reports finished.
				work.x	= _target.x;
				work.y	= _target.y;
				work.z	= _occur.z;
				this.transform.localPosition = work;

				scale = ShootScale * _scale;	// ShootScale 倍に変更.
				this.transform.localScale = new Vector3(scale, scale, 1f);

				SetState(eState.non);
			}
			break;
		}
	}

	public bool IsEnd()
	{
		return(_state==eState.non);
	}

	//------------------------------------
	// Internal Functions.
	void SetState(eState state)
	{
		_state		= state;
		_elapsed	= 0.0f;
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
