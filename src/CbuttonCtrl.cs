/*
 * Turns touch events into a per-frame button state machine with hit testing, flick, long-press and
 * repeat detection, plus sound and animation hooks. The touch callbacks only write a pending state
 * into _buttonState[2]. Update applies that state through SetButtonState, keeps the prior state in
 * slot 1, and advances the timer, the touch-position ring buffer and the repeat ticks. Callers
 * read per-frame edges with ChangeButtonState and results with GetDir, GetPow, GetVecDrag and
 * IsLongPress after Update has run. Init must run before anything touches the state arrays, and
 * Awake calls it. The plane and hit boxes are rebuilt whenever the transform's position, scale or
 * rotation changes.
 */
using UnityEngine;
using System;
using prironor.ui;

[RequireComponent(typeof(RectTransform))]
public class CbuttonCtrl : MonoBehaviour, ImtUIInteractable
{
	/// <summary>
	/// Minimum GetPow value for a release to count as a flick in IsFlick.
	/// </summary>
	private const float cFlickPow = 0.25f;

	/// <summary>
	/// Repeat timing in seconds, measured by Update from entering select. The tick count is
	/// truncated toward zero, so the first repeat fires when the timer crosses 0.85 + 0.15 = 1.0,
	/// then every 0.15 (1.15, 1.30, ...). These constants set the pace, while _barrageInterval only
	/// switches repeat on when it is above zero.
	/// </summary>
	private const float cBarrageFirstInterval = 0.85f;
	private const float cBarrageLater = 0.15f;

	private CmtUIEventSystem _eventSystem;
	private RectTransform _rectTransform;
	/// <summary>
	/// Reused buffer for GetWorldCorners, which fills bottom-left, top-left, top-right and
	/// bottom-right in that order.
	/// </summary>
	private Vector3[] _corners = new Vector3[4];
	/// <summary>
	/// Local-space rect of the RectTransform, used by HitTest when the button is not pressed.
	/// </summary>
	private Rect _hitbox;
	public Rect Hitbox {get{return _hitbox;}}

	/// <summary>
	/// World plane through the rect's corners, returned by Plane unless the button is pressed.
	/// </summary>
	private Plane _plane;
	/// <summary>
	/// Bitmask of the eEnableFlg bits currently disabling the button. Zero means enabled, so both
	/// the button and its layer must be enabled. Example: disabling both gives 3, and re-enabling
	/// only the button leaves 2, so Enabled stays false.
	/// </summary>
	private int _enable;
	/// <summary>有効フラグ</summary>
	private enum eEnableFlg
	{
		/// <summary>ボタンの操作が有効</summary>
		button=1,
		/// <summary>自分のレイヤーの操作が有効</summary>
		layer=2,
	};

	/// <summary>
	/// Scale of the enlarged hit area used while pressed. Vector2.one makes the plain rect and
	/// plane serve as the enlarged ones.
	/// </summary>
	[SerializeField]
	private Vector2 _multiPower = Vector2.one;
	private Plane _multiPlane;
	private Rect _multiHitBox;
	public Rect MultiHitBox {get{return _multiHitBox;}}
	
	/// <summary>
	/// Distance scale passed with the movement length to Clerp.Lerp in GetPow.
	/// </summary>
	[SerializeField]
	private float _length = 600f;
	/// <summary>SE再生ID</summary>
	[SerializeField]
	private int[] _seID;

	// もろもろ
	private Vector3[] _pos;
	/// <summary>
	/// Index of the newest entry in the five-slot _pos ring buffer of touch positions (z zeroed).
	/// The slot after it holds the oldest, so GetDir and GetPow span the last five samples.
	/// </summary>
	private int _currentNo;
	/// <summary>
	/// Bitmask of the eFlickFlg directions IsFlick accepts; zero disables flick detection.
	/// </summary>
	private int _flickFlg;


	
	/// <summary>
	/// Touch whose position Update samples each frame while pressed; set by OnTouchDown.
	/// </summary>
	private UITouch _touch;
	/// <summary>
	/// Latest position passed to the touch callbacks, used by HitTest on release and by GetVecDrag
	/// together with _touchStart.
	/// </summary>
	private Vector3 _touchPosition;
	private Vector3 _touchStart;

	/// <summary>
	/// Slot 0 is the state applied this frame and slot 1 the state before this frame's Update. Slot
	/// 2 is a pending state from the touch callbacks, which Update applies and then resets to non.
	/// </summary>
	private eButtonState[] _buttonState;

	// 始めての当たりが画面外かどうか
	[SerializeField]
	private bool _startOutSide;
	// 触っている最中に移動して画面外に触れたら終了
	[SerializeField]
	private bool _holdOutSide;
	

	/// <summary>
	/// Seconds spent in select before Update sets the long-press flag.
	/// </summary>
	[SerializeField]
	private float _timeToLongPress = 1.0f;
	
	// ボタンのアニメ開始デリゲート
	private Action[] _startAnim;
	// ボタンのアニメ終了デリゲート
	private Func<bool>[] _isEndAnim;

	// 現在の計算に必要な情報
	private Vector3 _currentPosition;
	/// <summary>
	/// Last transform values seen by Update; any change triggers a rebuild of the plane and hit
	/// boxes.
	/// </summary>
	private Vector3 _currentScale;
	private Vector3 _currentRotation;
	/// <summary>
	/// When true, Update adds zero time, so the cancel, long-press and repeat timers stand still
	/// while pending states still apply.
	/// </summary>
	private bool _pause;

	/// <summary>
	/// Seconds since the last SetButtonState, also reset on entering select.
	/// </summary>
	private float _timer;

	[SerializeField]
	private float _barrageInterval;
	/// <summary>
	/// True only during the Update frame in which a repeat tick fired, including the press frame;
	/// cleared at the start of each Update.
	/// </summary>
	private bool _barrageFlg;
	private bool _longPress;
	
	// ボタンのキャンセル時間
	[SerializeField]
	private float _timeCancel;
	// 範囲が画面全体
	[SerializeField]
	private bool _rectScreenAll;
	
	public Transform Transform{get{return gameObject.transform;}}
	/// <summary>
	/// Returns the enlarged plane while pressed, matching the enlarged box HitTest uses in that
	/// state.
	/// </summary>
	public Plane Plane{get{if(_buttonState[0]==eButtonState.select){return _multiPlane;}return _plane;}}

	/// <summary>アクティブかどうか</summary>
	public bool Active{get {return this.gameObject.activeInHierarchy;}}
	
	public bool Enabled { get { return (_enable == 0); } }

	/// <summary>キャンセル時間</summary>
	public float timeCancel
	{
		set{ _timeCancel = value;}
	}

	/// <summary>クリア</summary>
	public void Clear()
	{
		// Resets the current, previous and pending states, so a press in flight is dropped and
		// Update moves to wait on its next run.
		for(int i=0;i<_buttonState.Length;i++){_buttonState[i]=eButtonState.non;}
		_longPress = false;
	}
	
	/// <summary>接触しているEventSystemをセット</summary>
	public void SetEventSystem(CmtUIEventSystem eveytSystem)
	{
		// Detaches from the previous event system before attaching, so through this method the
		// button is registered with at most one; passing null only detaches.
		if(_eventSystem != null)
		{
			_eventSystem.RemoveElement(this);
		}
		_eventSystem = eveytSystem;
		if(_eventSystem != null)
		{
			_eventSystem.AddElement(this);
		}
	}
	
	/// <summary>パワーを長さに変換するときの移動距離セット</summary>
	public void SetPowerLength(float length)
	{
		_length = length;
	}

	/// <summary>最初が画面外でも、画面内に戻ってきたら、その時点で記録を開始するかどうか</summary>
	public void SetStartOutSide(bool flg)
	{
		_startOutSide = flg;
	}

	/// <summary>画面外に出ても、触れている限り記録を続けるかどうか</summary>
	public void SetHoldOutSide(bool flg)
	{
		_holdOutSide = flg;
	}

	/// <summary>連射インターバル設定</summary>
	public void SetBarrageInterval(float interval)
	{
		_barrageInterval = interval;
	}
	
	/// <summary>長押し判定になるまでのタイム設定</summary>
	public void SetTimeToLongPress(float time)
	{
		_timeToLongPress = time;
	}
	
	/// <summary>画面端当たり判定設定</summary>
	public void SetRectScreenAll(bool enable)
	{
		_rectScreenAll = enable;
	}
	
	/// <summary>当たり判定のスケール補正値を設定</summary>
	public void SetMultiPower(Vector2 pow)
	{
		// Rebuilds only on change, since both the enlarged plane and the enlarged box depend on
		// this value.
		if(!_multiPower.Equals(pow))
		{
			_multiPower = pow;
			CalcMultiPlane();
			CalcMultiHitBox();
		}
	}
	
	/// <summary>ボタンのアニメ開始デリゲートセット</summary>
	public void SetStartAnim(eButtonState state , Action startAnim){_startAnim[(int)state]=startAnim;}

	/// <summary>ボタンのアニメ終了デリゲートセット</summary>
	public void SetIsEndAnim(eButtonState state , Func<bool> isEndAnim){_isEndAnim[(int)state]=isEndAnim;}

	/// <summary>ボタンのステイットを設定</summary>
	/// <param name="buttonState">Button state.</param>
	private void SetButtonState(eButtonState buttonState)
	{
		// Resetting here makes each state's time count from its own entry.
		_timer = 0;
		_buttonState[0] = buttonState;
		if (_buttonState[0] != eButtonState.non)
		{
			// Start animations are indexed by the state's integer value; unset entries are
			// skipped.
			if(_startAnim[(int)_buttonState[0]] != null)
			{
				_startAnim[(int)_buttonState[0]]();
			}
			// SE再生 BarrageInterval == 0のときはここで再生
			if(_barrageInterval > 0f && buttonState == eButtonState.select)
			{
				// With repeat on, a press goes through OnBarrageTouchDown, which plays the
				// wait-slot sound and sets _barrageFlg so that ChangeButtonState(fix) reports the
				// press frame as a tick. Otherwise each state plays its own slot.
				OnBarrageTouchDown();
			}
			else
			{
				PlaySound((int)buttonState);
			}
		}
	}
	
	/// <summary>ボタンのステータスを取得する</summary>
	/// <returns>The button status.</returns>
	public eButtonState GetButtonState()
	{
		return _buttonState[0];
	}
	
	/// <summary>ボタンのステータスを変更して行ったか</summary>
	/// <returns><c>true</c>, if button status was changeed, <c>false</c> otherwise.</returns>
	/// <param name="buttonState">Button state.</param>
	public bool ChangeButtonState(eButtonState buttonState)
	{
		// True only on the frame the state was entered: slot 0 matches and slot 1 differs.
		// Example: wait last frame and select now returns true for select once, then false on the
		// next frame.
		bool ret = (_buttonState[0] == buttonState && _buttonState[0] != _buttonState[1]);
		if(_barrageInterval > 0f && buttonState == eButtonState.fix)
		{
			// With repeat on, fix is reported on every repeat-tick frame rather than on release.
			ret = _barrageFlg;
		}
		return ret;
	}
	
	/// <summary>長押し判定になったかを返す</summary>
	public bool IsLongPress()
	{
		// Reported only while enabled, although disabling through SetBtnEnable does not clear the
		// flag itself.
		return (_longPress == true && Enabled == true);
	}

	/// <summary>一時停止を設定</summary>
	public void SetPause(bool pause)
	{
		_pause = pause;
	}

	
	/// <summary>ボタンの有効無効を設定</summary>
	public void SetBtnEnable(bool enable)
	{
		if (enable == true)
		{
			_enable &= ~((int)eEnableFlg.button);
		}
		else
		{
			_enable |= ((int)eEnableFlg.button);
		}
	}
	
	/// <summary>レイヤーの有効無効を設定</summary>
	public void SetLayerEnable(bool enable)
	{
		if (enable == true)
		{
			_enable &= ~((int)eEnableFlg.layer);
		}
		else
		{
			_enable |= ((int)eEnableFlg.layer);
			// Disabling the layer also drops any current press through Clear; disabling only the
			// button does not.
			Clear();
		}
	}
	
	/// <summary>フリックを有効にするフラグ設定</summary>
	public void SetFlickFlg(int flg)
	{
		_flickFlg = flg;
	}

	/// <summary>SE再生IDの設定</summary>
	public void SetSEID(int[] seID)
	{
		_seID = seID;
	}
	
	/// <summary>方向を取得する</summary>
	/// <returns></returns>
	public Vector3 GetDir()
	{
		// First is the oldest ring-buffer sample and last the newest. Zero movement returns a zero
		// vector because normalizing is skipped.
		Vector3 vec = this.GetLastPos() - this.GetFirstPos();
		if(vec.sqrMagnitude > 0)
		{
			vec.Normalize();
		}
		return vec;
	}
	
	/// <summary>パワーを取得する</summary>
	/// <returns></returns>
	public float GetPow()
	{
		Vector3 vec = this.GetLastPos() - this.GetFirstPos();
		// Depth is dropped so only movement in the screen plane counts.
		vec.z = 0;
		return Clerp.Lerp(vec.magnitude, _length);
	}
	
	/// <summary>ドラッグした移動量を取得する</summary>
	/// <returns>ドラッグした移動量</returns>
	public Vector3 GetVecDrag()
	{
		Vector2 vec = Vector2.zero;

		if(GetButtonState() == eButtonState.select)
		{
			// Nonzero only while pressed; the result passes through a Vector2, so z is discarded.
			vec = _touchPosition - _touchStart;
		}

		return vec;
	}


	/// <summary>開始地点を取得する</summary>
	/// <returns></returns>
	Vector3 GetFirstPos()		{return _pos [(_currentNo + 1) % _pos.Length];}
	/// <summary>最終位置を取得する</summary>
	/// <returns></returns>
	Vector3 GetLastPos()		{return _pos [_currentNo];}

	/// <summary>当たり判定を計算する</summary>
	private void CalcHitBox()
	{
		if(_rectTransform != null)
		{
			// The rect is in local space with the pivot at the origin, the same space as the
			// relative positions HitTest receives.
			_hitbox = _rectTransform.rect;
			CalcMultiHitBox();
		}
	}
	
	/// <summary>当たり判定（パワー補正分）を計算する</summary>
	private void CalcMultiHitBox()
	{
		if(_rectTransform != null)
		{
			// 始めからないなら、通常のものを
			if(_multiPower.Equals(Vector2.one))
			{
				_multiHitBox = _hitbox;
			}
			else
			{
				// Size is sizeDelta times the power, placed so the pivot stays at the origin.
				// Example: sizeDelta 100x50, power (1.2,1.2) and pivot (0.5,0.5) give
				// Rect(-60,-30,120,60).
				Vector2 adjust = new Vector2(_rectTransform.sizeDelta.x * _multiPower.x,_rectTransform.sizeDelta.y * _multiPower.y);
				_multiHitBox = new Rect(-adjust.x * _rectTransform.pivot.x , -adjust.y * _rectTransform.pivot.y , adjust.x , adjust.y);
			}
		}
	}

	/// <summary>平面を計算する</summary>
	private void CalcPlane()
	{
		if(_rectTransform != null)
		{
			_rectTransform.GetWorldCorners (_corners);
			_plane = new Plane (_corners[0], _corners[1], _corners[2]);
			CalcMultiPlane();
		}
	}

	/// <summary>平面を計算する</summary>
	private void CalcMultiPlane()
	{
		if(_rectTransform != null)
		{
			// 始めからないなら、通常のものを
			if(_multiPower.Equals(Vector2.one))
			{
				_multiPlane = _plane;
				// Also restores the unscaled hit box, so the plane and box agree when the power is
				// one.
				_multiHitBox = _hitbox;
			}
			else
			{
				Vector2 adjust = new Vector2(_rectTransform.sizeDelta.x * _multiPower.x,_rectTransform.sizeDelta.y * _multiPower.y);
				// Extra size beyond the original, split between sides by the pivot. Left and
				// bottom move out by the pivot's share and right and top by the rest. Example:
				// pivot x 0.5 and add.x 20 move each side out by 10.
				Vector2 add = new Vector2 (adjust.x - _rectTransform.sizeDelta.x , adjust.y - _rectTransform.sizeDelta.y);
				Vector3[] corners = new Vector3[_corners.Length];
				// Works on a copy so _corners keeps the unscaled corners behind _plane.
				for(int i=0;i<corners.Length;i++){corners[i]=_corners[i];}
				corners[0].x -= add.x * _rectTransform.pivot.x;
				corners[1].x -= add.x * _rectTransform.pivot.x;
				corners[2].x += add.x * (1f - _rectTransform.pivot.x);
				corners[3].x += add.x * (1f - _rectTransform.pivot.x);
				corners[0].y -= add.y * _rectTransform.pivot.y;
				corners[1].y += add.y * (1f - _rectTransform.pivot.y);
				corners[2].y += add.y * (1f - _rectTransform.pivot.y);
				corners[3].y -= add.y * _rectTransform.pivot.y;
				_multiPlane = new Plane (corners[0], corners[1], corners[2]);
			}
		}
	}

	/// <summary>フリックを判定する</summary>
	/// <returns></returns>
	bool IsFlick(Vector3 dir , float pow)
	{
		bool ret = false;
		
		if(pow >= cFlickPow && _flickFlg != 0)
		{
			// Each allowed direction accepts a 90-degree sector centred on its axis, with open
			// bounds, over Atan2's -180..180 degree range. Example: dir (1,1) normalized is
			// exactly 45 degrees and falls in neither the up nor the right sector.
			float size = 45f;
			float ang = (float)(Mathf.Atan2(dir.y,dir.x)*180.0 / Math.PI);
			if((_flickFlg & (int)eFlickFlg.upper) != 0 && ang >  90f - size && ang <  90f + size){ret=true;}
			if((_flickFlg & (int)eFlickFlg.lower) != 0 && ang > -90f - size && ang < -90f + size){ret=true;}
			// The left sector wraps across ±180, so it tests either end of the range.
			if((_flickFlg & (int)eFlickFlg.left) != 0 && (ang > 180f - size || ang < -180f + size)){ret=true;}
			if((_flickFlg & (int)eFlickFlg.right)!= 0 && ang > -size && ang < size){ret=true;}
		}
				
		return ret;
	}
	
	/// <summary>SEを再生</summary>
	private void PlaySound(int index)
	{
		// A missing table, an out-of-range index or a -1 entry means no sound.
		if(_seID == null || index < 0 || index >= _seID.Length || _seID[index] == -1)
		{
			return;
		}
		
		// 連射指定があるなら、1回目は鳴らさない
		if(index == (int)eButtonState.wait && _barrageInterval > 0 && !_barrageFlg)
		{
			// With repeat on, the wait slot acts as the repeat sound. It plays only when
			// _barrageFlg was set this frame, so returning to wait after a press is silent.
			return;
		}
		
		CsoundManagerCri.Instance.Play(_seID[index]);
	}
	
	/// <summary>タッチされた開始時処理</summary>
	public void OnTouchDown(UITouch touch , Vector3 vecPosRel )
	{
		if(!Enabled)
		{
			return;
		}

		_touch = touch;
		// Start and current are set to the same point, so GetVecDrag starts at zero; the state
		// change waits for Update.
		_touchPosition = vecPosRel ;
		_touchStart = vecPosRel;
		_buttonState[2] = eButtonState.select;

		return;
	}

	/// <summary>タッチされた時処理</summary>
	public bool OnTouchHold(UITouch touch , Vector3 vecPosRel )
	{
		if(!Enabled)
		{
			return false;
		}

		bool ret = false;
		// Only a pressed button tracks movement. With _startOutSide, a touch that began elsewhere
		// and slides in starts a press here, and true tells the caller so.
		if(_buttonState[0] == eButtonState.select)
		{
			_touchPosition = vecPosRel;
		}
		else if ((_buttonState[0] == eButtonState.wait || _buttonState[0] == eButtonState.non) && _startOutSide)
		{
			OnTouchDown(touch,vecPosRel);
			ret = true;
		}

		return ret;
	}

	/// <summary>離された時処理</summary>
	public void OnTouchRelease()
	{
		// Order matters. A flick wins even outside the button; next, a release sooner than
		// _timeCancel seconds after the press cancels to wait. Only then does the hit test at the
		// last touch position decide between fix and wait.
		if(IsFlick(GetDir(), GetPow()))
		{
			_buttonState[2] = eButtonState.flick;
		}
		else if (_timer < _timeCancel)
		{
			_buttonState[2] = eButtonState.wait;
		}
		else if(HitTest(_touchPosition))
		{
			_buttonState[2] = eButtonState.fix;
		}
		else
		{
			_buttonState[2] = eButtonState.wait;
		}
		_longPress = false;
		return;
	}

	/// <summary>触っている際にタッチがキャンセルされた時の処理</summary>
	public bool OnTouchCancel()
	{
		// With _holdOutSide the press is kept and false is returned; otherwise the press ends as
		// wait and true is returned.
		if(!_holdOutSide)
		{
			_buttonState[2] = eButtonState.wait;
			_longPress = false;
		}
		return !_holdOutSide;
	}

	/// <summary>連射を行なっているときに毎回呼ばれる</summary>
	public void OnBarrageTouchDown()
	{
		_barrageFlg = true;
		// SE再生
		PlaySound((int)eButtonState.wait);
	}

	/// <summary>長押し時に呼ばれる</summary>
	public void OnLongPress()
	{
		_longPress = true;
	}


	/// <summary>ヒットテスト</summary>
	public bool HitTest(Vector2 vecRelPos )
	{
		// Full-screen mode accepts every point.
		bool ret = true;
		
		if(!_rectScreenAll)
		{
			// While pressed, the enlarged box is used, so a release slightly outside the normal
			// rect still counts.
			if(_buttonState[0] == eButtonState.select)
			{
				ret = _multiHitBox.Contains(vecRelPos);
			}
			else
			{
				ret = _hitbox.Contains(vecRelPos);
			}
		}

		return ret;
	}

	/// <summary>初期化系処理</summary>
	public void Init()
	{
		// 二回以上初期化を行わないようにする.
		if( _buttonState != null )
		{
			return;
		}

		_enable = 0;
		{
			// Update fills every slot with the press point on entering select.
			_pos = new Vector3[5];
			_currentNo = 0;
		}

		_buttonState = new eButtonState[3];	// 3つ必要
		for(int i=0;i<_buttonState.Length;i++)
		{
			_buttonState[i] = eButtonState.non;
		}

		_rectTransform = gameObject.GetComponent<RectTransform>();
		
		// Delegate tables have four entries, indexed by the eButtonState value.
		_startAnim = new Action[4];
		_isEndAnim = new Func<bool>[4];

		// The plane is built first because CalcMultiPlane may copy _hitbox. CalcHitBox then
		// refreshes _hitbox and the enlarged box last.
		CalcPlane();
		CalcHitBox();
	}

	/// <summary>初期化の事前処理</summary>
	private void Awake()
	{
		Init();
	}

	/// <summary>初期化</summary>
	private void Start()
	{
	}

	/// <summary>破棄。コルーチンの停止やリソースの開放</summary>
	private void OnDestroy()
	{
		if(_eventSystem != null)
		{
			_eventSystem.RemoveElement(this);
		}
	}

    /// <summary>更新</summary>
	private void Update()
	{
		// timer更新
		float timer = _timer;
		// Ctime.GetUpdate supplies the time added this frame; pause replaces it with zero.
		float deltaTime = Ctime.GetUpdate();
		if(_pause){deltaTime=0;}
		_timer += deltaTime;
		// Cleared each frame so _barrageFlg marks only ticks raised in this Update. The next line
		// keeps last frame's state in slot 1 for ChangeButtonState.
		_barrageFlg = false;

		
		// Old準備
		_buttonState[1] = _buttonState[0];
		
		if(!Enabled)
		{
			// Touches are dropped while disabled, so a press queued before disabling never lands;
			// a release of a held press still ends it as wait.
			_buttonState [2] = (_buttonState [0] == eButtonState.select && _buttonState [2] != eButtonState.non) ? eButtonState.wait : eButtonState.non;
		}
		
		// 最新情報あり
		if (_buttonState [2] != eButtonState.non)
		{
			// セット
			SetButtonState(_buttonState [2]);
			// The pending slot is consumed so the same event applies only once.
			_buttonState [2] = eButtonState.non;

			// 指が下りて始めたときにレイヤを有効にするかチェック
			if (ChangeButtonState(eButtonState.select))
			{
				// On a new press, every ring slot gets the press point, so GetDir and GetPow start
				// from zero movement rather than stale samples. The timer also restarts for cancel
				// and long-press timing.
				for (int i = 0; i < _pos.Length; i++)
				{
					_pos[i] = _touch.position;
					_pos[i].z = 0;
				}
				_currentNo=0;
				_timer = 0;
			}
		}
		else if (_buttonState [0] == eButtonState.non)
		{
			// A cleared or newly created button settles to wait on its next Update.
			SetButtonState (eButtonState.wait);
		}
		
		
		// ウエイト中
		else if (_buttonState [0] == eButtonState.select)
		{
			// タッチ中
			_currentNo++;
			// Example: _currentNo 4 wraps to 0, overwriting the oldest sample.
			_currentNo %= _pos.Length;
			_pos[_currentNo] = _touch.position;
			_pos[_currentNo].z = 0;
			
			// 連射ボタンあり
			if(_barrageInterval > 0)
			{
				// A tick is the count of 0.15-second steps past 0.85, truncated, and one fires
				// when that count grows between last frame's and this frame's timer. Example:
				// timer 0.98 then 1.01 gives counts 0 then 1, so a tick fires.
				float oldIndex = (timer-cBarrageFirstInterval)/cBarrageLater;
				float index = (_timer-cBarrageFirstInterval)/cBarrageLater;
				int oldCnt = (int)oldIndex;
				int cnt = (int)index;
				if(oldCnt >= 0 && cnt > oldCnt)
				{
					OnBarrageTouchDown();
				}
			}
			
			// 長押しの判定がないなら
			if(!_longPress && _timeToLongPress < _timer)
			{
				// Set once per press; OnTouchRelease and OnTouchCancel clear it.
				OnLongPress();
			}
		}
		
		//　アニメ中
		else if (_buttonState [0] == eButtonState.fix || _buttonState [0] == eButtonState.flick)
		{
			// アニメない場合、待機中へ
			if (_isEndAnim[(int)_buttonState[0]] == null || _isEndAnim[(int)_buttonState[0]]() == true)
			{
				SetButtonState(eButtonState.wait);
			}
		}
		
		// ボタン状態にかかわらず、常に当たり判定を更新
		{
			// 平面と当たり判定の計算
			bool recalc = false;
			// Compares against the cached values so the plane and boxes are rebuilt only when the
			// transform changes.
			if(gameObject.transform.position != _currentPosition)
			{
				_currentPosition = gameObject.transform.position;
				recalc = true;
			}
			if(gameObject.transform.lossyScale != _currentScale)
			{
				_currentScale = gameObject.transform.lossyScale;
				recalc = true;
			}
			if(gameObject.transform.eulerAngles != _currentRotation)
			{
				_currentRotation = gameObject.transform.eulerAngles;
				recalc = true;
			}
			if(recalc)
			{
				// Same order as in Init, so the enlarged box ends up derived from the fresh
				// _hitbox.
				CalcPlane();
				CalcHitBox();
			}
		}
	}
	
	/// <summary>タッチ位置取得 ＠待機、連射中、長押し中のみ有効</summary>
	public Vector3 GetTouchPosition()
	{
		return _touchPosition;
	}
	
	/// <summary>ギズモ表示</summary>
	public void OnDrawGizmos()
	{
		// _rectTransform is set by Init, so nothing is drawn before Init runs.
		if (_rectTransform == null)
		{
			return;
		}
		
		Cgizmos.SetColor(Color.green);
		Cgizmos.DrawRectTransform(_rectTransform);
	}
}
