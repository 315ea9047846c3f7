/*
 * Scrolls one vertical info layer of the animation by a pixel offset, driven by a pad drag,
 * inertia after a flick, or direct scroll-bar movement. SetBarLength gives the visible length and
 * SetScrollOfs stacks the child elements and derives the scrollable maximum from them. Run then
 * moves the offset each frame and keeps the scroll bar rate in step.
 */
using UnityEngine;
using UnityEngine.UI;
using mtb;

public class CguiScrollView : CguiAe {
	private enum eLayer {
		l,
		r,
		c,
		info,
	}

	private enum eFont {
		title,
		text,
	}
	#region define
	/// <summary>
	/// Inertia decay per second: each frame the flick speed loses cMulPow times the frame time of
	/// itself.
	/// </summary>
	protected const float cMulPow  = 3.5f;
	protected const int   cWindowNum   = 5;
	protected const float cInfoY   = 130;
	#endregion

	#region field

	// 一度でもクリアしているか
	private int	_initClearNum = 0;
	// 内容
	private int	_dropNum = 0;
	private int	_godNum = 0;
	private int _textLength = 0;
	private bool _hideBanner;
	private bool _hideInitClear;

	protected	int					_startOfsIdx	= 0;
	protected	float				_dummyOfs		= 0;
	protected	float				_offset			= 0;
	protected	float				_scrPow			= 0;
	protected	float				_flickPow		= 0f;
	protected	float				_scrollMax		= 0;
	protected	float				_dispLength		= 0;

	protected	CbuttonCtrl			_pad			= null;
	protected	CguiScrollBarBase	_scrBar			= null;

	#endregion

	public void SetScrollPad( CbuttonCtrl pad ) {
		_pad = pad;
	}

	public void SetScrollBar( CguiScrollBarBase scrBar ) {
		_scrBar = scrBar;
	}

	/// <summary>
	/// Stacks children downward from _startOfsIdx, each entry being one child's height. Example:
	/// three heights of 100 with display length 200 give a scrollable maximum of 100; call
	/// SetBarLength first so _dispLength is set.
	/// </summary>
	public virtual void SetScrollOfs( params float[] ofs ) {

		float setOfs = 0.0f;
		for( int i = 0; i < ofs.Length; i++ ) {
			_childInfo[_startOfsIdx + i].gui.SetPosition( new Vector3( 0, setOfs ) );
			setOfs -= ofs[i];
		}

		_scrollMax = Mathf.Abs( setOfs ) - _dispLength;
		if( _scrollMax < 0 ) {
			_scrollMax = 0;
		}
	}

	public virtual void SetBarLength( int length ) {
		if( _scrBar != null ) {
			_scrBar.SetScrollBarSize( length );
		}
		_dispLength = length;
	}

	#region CguiObject
	/// <summary>
	/// 表示設定
	/// </summary>
	/// <param name="time">Time.</param>
	public override void Open( float time = 0 ) {
		base.Open( time );
		if( _scrBar != null ) {
			if( _scrollMax > 0 ) {
				_scrBar.SetBrockSizeRate( _dispLength / ( _scrollMax + _dispLength ) );
				_scrBar.SetEnabled( true );
			} else {
				_scrBar.SetEnabled( false );
			}
		}
	}
	#endregion CguiObject

	#region CguiAe
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init( ) {
		//### フィールドの初期化 ###
		base.Init();

		_offset			= 0;
	}

	/// <summary>
	/// 実行最初の更新
	/// </summary>
	protected override void Begin( ) {
		base.Begin();
		// Maximum scroll step per frame for both held drags and flicks.
		_scrPow			= 82;
	}
	/// <summary>
	/// アップデート
	/// </summary>
	protected override void Run( ) {
		float time = Ctime.GetUpdate();
		// Both _scrBar and _pad must be set before Run. Bar dragging sets the offset directly,
		// holding the pad scrolls by direction times power times _scrPow, the fix state stores a
		// flick speed limited to ±_scrPow, and otherwise that speed is applied and decays.
		if( _scrBar.GetButtonCtrl().GetButtonState() == eButtonState.select ) {
			if( _scrollMax > 0 ) {
				_offset = _scrBar.GetScrollRate() * _scrollMax;
			}
		} else if( _pad.GetButtonState() == eButtonState.select ) {
			float barWork = _pad.GetDir().y * _pad.GetPow() * _scrPow;
			_offset +=  barWork;
			if( _offset > _scrollMax ) {
				_offset = _scrollMax;
			} else if( _offset < 0 ) {
				_offset = 0;
			}
			if( _scrollMax > 0 ) {
				_scrBar.SetScrollRate( _offset / _scrollMax );
			}
		} else if( _pad.GetButtonState() == eButtonState.fix ) {
			_flickPow = _pad.GetVecDrag().y * _pad.GetPow();
			_flickPow = Mathf.Clamp( _flickPow, -_scrPow, _scrPow );
		} else {
			_offset += _flickPow;
			if( _offset > _scrollMax ) {
				_offset = _scrollMax;
			} else if( _offset < 0 ) {
				_offset = 0;
			}
			if( _scrollMax > 0 ) {
				_scrBar.SetScrollRate( _offset / _scrollMax );
			}

			// At 60 frames per second the speed keeps about 94% per frame and stops once below
			// 0.8.
			_flickPow -= _flickPow * cMulPow * time;
			if( Mathf.Abs( _flickPow ) < 0.8f ) {
				_flickPow = 0;
			}
		}
		// Only the info layer moves, by the offset plus _dummyOfs.
		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.info ), new Vector3( 0, _offset + _dummyOfs ) );
	}
	#endregion CguiAe
}
