/*
 * Drives a rotating ring of up to twelve icon buttons on an ellipse, plus a banner panel that
 * follows the icon facing front. The rotation is one offset _x, with 100 units per icon. StartAnim
 * sets a target, Run eases _x toward it each frame and redraws every icon from it, and GetBtnIndex
 * turns _x back into the front icon. Per-icon data lives in _btnTop, so SetBtnNum must run before
 * SetIcon, SetBannerInfo and Open. Run reloads the banner sprites and text from that data each
 * frame, and closes and reopens the banner when the front icon's banner changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CguiIkMnTop : CguiAe {
	//------------------------------------
	private enum eChild {
		sitaji = 0,
		banner,
		btn,
	}
	
	/// <summary>
	/// Per-icon record: the ID, type and lock flag come from SetIcon, and the banner resource IDs,
	/// start and end text and banner ID come from SetBannerInfo.
	/// </summary>
	private struct sBtnTop {
		public long cosmosID;
		public int type;
		public bool lockk;
		public int bannerResId1;
		public int bannerResId2;
		public long bannerId;
		public string start;
		public string end;
	}
	
	//------------------------------------
	private sBtnTop[] _btnTop;
	private int _btnNum;
	
	/// <summary>
	/// Ring offset kept within 0 to cBtnMax-free range 0..100*_btnNum by Run; 100 units turn the
	/// ring by one icon, which is 360/_btnNum degrees.
	/// </summary>
	private float _x;

	private float _xStart;
	private float _anim;
	private float _animTime;
	private float _time;
	private bool _startAnim;
	private bool _btn;
	private bool _hideBanner;
	private bool _close;
	private int _index;

	private const int cBtnMax = 12;
	/// <summary>
	/// Offset units per icon step; all offset, angle and duration maths scales by this.
	/// </summary>
	private const float cMoveX = 100f;
	
	private const float cPosX = 215f;
	private const float cPosY = 130f;
	private const float cOfsY = 60f;
	/// <summary>
	/// Seconds of animation per 100 units travelled, so a two-icon move takes 0.8 seconds.
	/// </summary>
	private const float cAnimTime = 0.4f;
	
	public float X { get { return _x; } }

	//------------------------------------
	// 見てる画像から位置
	public int GetBtnIndex() {
		int pos = (int) _x;
		if( pos >= cMoveX*_btnNum ) {
			pos = 0;
		}
		int btn = _btnNum - Mathf.RoundToInt( pos/cMoveX );
		int wk = (int) pos*100 - 50;
		if( wk < 0 ) {
			wk += 100*_btnNum;
		}
		if( btn >= _btnTop.Length ) {
			btn = 0;
		}
		return btn;
	}

	/// <summary>
	/// Buttons at or above _btnNum are forced off even when enabled is true, so unused ring slots
	/// stay inert.
	/// </summary>
	public void SetBtnEnabled( bool enabled ) {
		CguiIkMnBanner cgui;
		cgui = _childInfo[(int) eChild.banner].gui as CguiIkMnBanner;
		cgui.GetMenuCtrl().SetBtnEnableAll( enabled );
		for( int i=0; i<cBtnMax; i++ ) {
			CguiIkBtnTop btn;
			btn = _childInfo[(int) eChild.btn + i].gui as CguiIkBtnTop;
			btn.GetButtonCtrl().SetBtnEnable(enabled);
			if( _btnNum <= i ) {
				btn.GetButtonCtrl().SetBtnEnable( false );
			}

		}
	}

	public void SetText(string str1, string str2) {
		CguiIkMnBanner cgui;
		cgui = _childInfo[(int) eChild.banner].gui as CguiIkMnBanner;
		cgui.SetText( str1, str2 );
	}

	public int GetPushBanner() {
		CguiIkMnBanner cgui;
		cgui = _childInfo[(int)eChild.banner].gui as CguiIkMnBanner;
		return cgui.GetPushBtn();
	}
	
	// ID情報
	// CosmosID取得
	public long GetCosmosID( int btn ) {
		return _btnTop[btn].cosmosID;
	}
	
	// バナーID取得
	public long GetBannerID( int btn ) {
		return _btnTop[btn].bannerId;
	}

	// type取得
	public int GetType( int btn ) {
		return _btnTop[btn].type;
	}
	
	public bool GetLock( int btn ) {
		return _btnTop[btn].lockk;
	}


	// 対象にパターン変更
	public void PlayFix( int btn ) {
		CguiIkBtnTop btnTop = _childInfo[(int) eChild.btn + btn].gui as CguiIkBtnTop;
		btnTop.PlayFix();
	}

	public void SetBanner(Sprite banner) {
		CguiIkMnBanner cgui;
		cgui = _childInfo[(int) eChild.banner].gui as CguiIkMnBanner;
		cgui.SetBanner( banner );
	}

	public void SetBanner(Sprite banner1, Sprite banner2) {
		CguiIkMnBanner cgui;
		cgui = _childInfo[(int) eChild.banner].gui as CguiIkMnBanner;
		cgui.SetBanner( banner1, banner2 );
	}

	/// <summary>
	/// Showing the banner also replays its Open, and the flag is kept in _hideBanner.
	/// </summary>
	public void HideBanner(bool hide) {
		_childInfo[(int) eChild.banner].gui.Hide( hide );
		if(!hide) {
			_childInfo[(int) eChild.banner].gui.Open();
		}
		_hideBanner = hide;
	}

	/// <summary>
	/// Unlike SetBannerInfo, this has no bounds check, so idx must be below the SetBtnNum count.
	/// </summary>
	public void SetIcon(int idx, Sprite sp, bool lockk, int type, int minute, long id) {
		CguiIkBtnTop btnTop;
		btnTop = _childInfo[(int) eChild.btn + idx].gui as CguiIkBtnTop;
		btnTop.SetIcon( sp, lockk, minute );
		_btnTop[idx].cosmosID = id;
		_btnTop[idx].type = type;
		_btnTop[idx].lockk = lockk;
	}

	/// <summary>
	/// Indices past the array are ignored. A bannerResId1 of 0 marks "no banner", which keeps the
	/// banner hidden in Open and StartBanner and makes Run skip sprite loading.
	/// </summary>
	public void SetBannerInfo(int idx, int banner1, int banner2, string start, string end, long bannerId) {
		if( _btnTop.Length <= idx ) {
			return;
		}
		_btnTop[idx].bannerResId1 = banner1;
		_btnTop[idx].bannerResId2 = banner2;
		_btnTop[idx].start = start;
		_btnTop[idx].end = end;
		_btnTop[idx].bannerId = bannerId;
	}

	/// <summary>
	/// Replaces the whole record array, so any icon or banner data set earlier is discarded.
	/// </summary>
	public void SetBtnNum(int btnNum) {
		_btnNum = btnNum;
		_btnTop = new sBtnTop[ btnNum ];
	}
	
	public void SetPositionX( float x ) {
		if( x != _x ) {
		}
		_x = x;
	}
	
	public bool IsEnd() {
		return !_startAnim;
	}
	
	/// <summary>
	/// Rotates so that icon current comes to the front by the shorter way. toDeg is wrapped into
	/// (-180,180], making the target -100*current or 100*(n-current). For example, with 5 icons,
	/// _x=300 and current=1: the target is -100 and wk is -400. That exceeds the threshold of
	/// 500-ceil(1.5)*100=300, so wk becomes 100. The ring moves forward 100 units to 400, which
	/// Run's wrap and GetBtnIndex read as icon 1.
	/// </summary>
	public void StartAnim( int current ) {
		_startAnim = true;
		_time = 0f;
		// 動き値
		float toDeg = current * cMoveX / (cMoveX*_btnNum) * 360f;
		if( toDeg > 180f ) {
			toDeg -= 360f;
		}
		_anim = -toDeg * ( cMoveX*_btnNum / 360f );
		_xStart = _x;
		float wk = _anim - _xStart;
		// From _x=400 to -100, wk is -500, and adding 500 gives 0. Both points are the same place
		// on the ring, so _animTime is 0 and Run snaps in one frame.
		if( Mathf.Abs( wk ) >= cMoveX*_btnNum - Mathf.Ceil( (_btnNum-2) *0.5f)*cMoveX ) {
			wk += cMoveX*_btnNum;
		}
		_animTime = Mathf.Abs( wk ) / cMoveX * cAnimTime;
		_btn = true;
	}

	/// <summary>
	/// Moves to a raw offset with no shortest-way correction, and _btn=false keeps Run from
	/// applying the wrap adjustment. A target equal to the current _x starts nothing.
	/// </summary>
	public void StartAnim( float x ) {
		if( x != _x ) {
			_startAnim = true;
			_time = 0f;
			_anim = x;
			_xStart= _x;
			float wk = _anim - _xStart;
			_animTime = Mathf.Abs( wk ) / cMoveX * cAnimTime;
			_btn = false;
		}
	}
	/// <summary>
	/// Stops where _x currently is; it does not jump to the target.
	/// </summary>
	public void SkipAnim() {
		_startAnim = false;
		_time = 0f;
	}
	
	public void StartBanner() {
		_index = GetBtnIndex();
		HideBanner( _btnTop[_index].bannerResId1 == 0);
		_close = false;
	}
	
	/// <summary>
	/// Places every active icon from the current _x before the first Run, and hides slots past
	/// _btnNum. Reading _btnTop[_index] requires that SetBtnNum has already run with at least one
	/// icon.
	/// </summary>
	public override void Open( float time = 0f ) {
		base.Open( time );
		// アイコンの座標再設定
		for( int i=0; i<cBtnMax; i++ ) {
			float x = _x /(cMoveX*_btnNum)*360f;		// 速度的には良くないけどまあ良いだろう
			float deg = ( 360f/_btnNum * i - 90f + x)	* Mathf.Deg2Rad;
			float setPosX = cPosX * Mathf.Cos(deg);
			float setPosY = cPosY * Mathf.Sin(deg) + cOfsY;
			if( i >= _btnNum ) {
				_childInfo[(int) eChild.btn + i].gui.Hide(true);
			} else {
				_childInfo[(int) eChild.btn + i].gui.SetPositionXY(new Vector3( setPosX, setPosY) );
			}
		}
		
		for( int i=0; i<cBtnMax; i++ ) {
			if( _btnNum <= i ) {
				_menuCtrl.SetBtnEnable( i+1, false );
			}
		}
		_index = GetBtnIndex();
		HideBanner( _btnTop[_index].bannerResId1 == 0);
		_close = false;
	}
	
	/// <summary>
	/// The single button child is added cBtnMax times, giving 2+12 entries. This is what makes
	/// indices eChild.btn+0 to eChild.btn+11 used everywhere else valid. This must run before
	/// base.Init consumes the array.
	/// </summary>
	protected override void Init() {
		_startAnim = false;
		_time = 0f;
		_animTime = 0f;
		//設定用の配列を作る
		List<CguiObject.sChild> list = new List<CguiObject.sChild>();
		list.Add( _childInfo[(int) eChild.sitaji] );
		list.Add( _childInfo[(int) eChild.banner] );
		for( int i=0; i<cBtnMax; i++ ) {
			list.Add( _childInfo[(int) eChild.btn] );
		}
		SetChildInfoArray( list.ToArray() );
		
		base.Init();
	}

	protected override void Begin() {
		base.Begin();
		//メニュー設定
		_menuCtrl.InitSetBtnNum( cBtnMax + 1 );
		for( int i=0; i<cBtnMax; i++ ) {
			_menuCtrl.SetBtnInfo( i , _childInfo[(int) eChild.btn + i].gui.GetButtonCtrl() , i ); 
		}
	}

	protected override void Run() {
		base.Run();
		// Taken before this frame's animation step, so a change of front icon during the move is
		// seen by the banner logic below.
		int btnTopIndex = GetBtnIndex();
		// アニメーション
		if( _startAnim ) {
			float setTime = Ctime.GetUpdate() * _animSpeed;
			_time += setTime;

			// 位置補間
			if( _animTime == 0 ) {
				_x = _xStart;
			} else {
				float wk = _anim - _xStart;
				// Mirrors the wrap test in StartAnim(int), so the interpolation travels the same
				// corrected distance that the duration was computed from.
				if( Mathf.Abs( wk ) >= cMoveX*_btnNum - Mathf.Ceil( (_btnNum-2) *0.5f)*cMoveX && _btn == true) {
					_x = _xStart + Clerp.LerpSub( _time, _animTime ) * ( cMoveX*_btnNum + wk) ;
				} else {
					_x = _xStart + Clerp.LerpSub( _time, _animTime ) * wk ;
				}
			}
			// もっか周期考慮
			if( _x > _btnNum * cMoveX ) {
				_x -= _btnNum * cMoveX;
			} else if( _x < 0f ) {
				_x += _btnNum * cMoveX;
			}

			// 終了
			if( _time >= _animTime ) {
				_startAnim = false;
			}
		}

		// アイコンの座標更新
		for( int i=0; i<_btnNum; i++ ) {
			// Icon i sits at 360/n*i degrees plus the ring rotation, minus 90. At rotation 0, icon
			// 0 is at -90 degrees, which gives (0, -130+60) = (0, -70): the front-centre point of
			// the ellipse.
			float x = _x /(cMoveX*_btnNum)*360f;
			float deg = ( 360f/_btnNum * i - 90f + x)	* Mathf.Deg2Rad;
			float setPosX = cPosX * Mathf.Cos(deg);
			float setPosY = cPosY * Mathf.Sin(deg) + cOfsY;
			float iconAngle = 360f/_btnNum * i;
			if( iconAngle > 180f ) {
				iconAngle -= 360f;
			}
			// x becomes the icon's angle from the front, in (-180,180]. Brightness falls linearly
			// from 1.0 at the front to 0.4 at the back, and z is tied to the scale so that scale
			// and depth change together.
			x += iconAngle;
			if( x > 180f ) {
				x -= 360f;
			}

			float scale = 1.5f - Clerp.LerpSub( Mathf.Abs( x ), 180 ) * 0.8f;
			_childInfo[(int)eChild.btn+i].gui.SetScaleXY( new Vector3(scale, scale) );
			float color = 1f - Mathf.Abs( x )/180f*0.6f;
			Color col = new Color( color, color, color, 1f );
			_childInfo[(int)eChild.btn+i].gui.SetMasterColor( col );

			float setPosZ = -scale * 50f;
			_childInfo[(int)eChild.btn+i].gui.SetPosition(new Vector3(setPosX, setPosY, setPosZ));
		}

		// バナーの切り替え
		if( _btnTop != null && _btnTop.Length > _index ) {
			if( _btnTop[_index].bannerResId2 != 0 ) {
				SetBanner( CresourceManager.Instance.GetAsset( _btnTop[_index].bannerResId1 ) as Sprite, 
				           CresourceManager.Instance.GetAsset( _btnTop[_index].bannerResId2 ) as Sprite );
			} else if( _btnTop[_index].bannerResId1 != 0 ) {
				SetBanner( CresourceManager.Instance.GetAsset( _btnTop[_index].bannerResId1 ) as Sprite );
			}
			SetText(_btnTop[_index].start, _btnTop[_index].end);
			
			// バナーテクスチャ切り替え時に閉じる
			if (btnTopIndex != _index) {
				// Closes only once per change, and only when the banner resource differs, so
				// neighbours sharing a banner do not flicker.
				if (_close == false && _btnTop[btnTopIndex].bannerResId1 != _btnTop[_index].bannerResId1) {
					_close = true;
					_childInfo[(int) eChild.banner].gui.Close();
				}
				_index = btnTopIndex;
			}			
		}
		
		//　切り替え時のバナー
		if (_close && _btnTop[_index].bannerResId1 != 0 && !_childInfo[(int) eChild.banner].gui.IsPlaying(1)) {
			HideBanner(false);
			_close = false;	
		}
	}
}
