/*
 * Drives a full-screen tint on a renderer as a GUI object. Open starts a fade whose factor rises
 * from 0 to 1, and Close starts the reverse. Run advances a timer each frame, frozen while paused.
 * It then derives the factor from the current state, multiplies it by the stored initial alpha and
 * writes the color to the material. IsOpenEnd and IsCloseEnd hold back the base class's end checks
 * until the matching fade has left its fading state.
 */
using UnityEngine;

public class CfadeCtrl : CguiObject
{
	/// <summary>
	/// non is the covered rest state after a fade-out (factor 1), and idle is the clear rest state
	/// after a fade-in (factor 0). As a field default, _fadeState starts at idle because idle is 0.
	/// </summary>
	private enum eFadeState
	{
		non = -1,
		idle,
		fadeIn,
		fadeOut,
	}

	private	eFadeState	_fadeState;
	private	float		_time		= 0.0f;

	[SerializeField] private	Renderer	_renderer		= null;
	[SerializeField] private	Color		_color			= Color.black;
	[SerializeField] private	float		_outMax			= 0.5f;
	[SerializeField] private	float		_inMax			= 0.5f;
	/// <summary>
	/// The peak opacity: each frame's alpha is the state factor times this value.
	/// </summary>
	private						float		_initAlpha		= 0.0f;

	//--------------------------------------------------
	// パブリック.


	public void SetMaxTime( float time )
	{
		_inMax	= time;
		_outMax	= time;
	}

	public void SetInTime( float time )
	{
		_inMax	= time;
	}

	public void SetOutTime( float time )
	{
		_outMax	= time;
	}

	public bool IsFadeIn()
	{
		return ( _fadeState == eFadeState.fadeIn );
	}

	public bool IsFadeOut()
	{
		return ( _fadeState == eFadeState.fadeOut );
	}

	public void SetFadeColor( Color color )
	{
		_color		= color;
		// Taking the alpha from the new color makes it the peak opacity for later fades.
		_initAlpha	= color.a;
	}

	//--------------------------------------------------
	// オーバーライド.

	private void SetFadeState( eFadeState state )
	{
		// Resetting the timer makes each fade measure from its own start.
		_fadeState	= state;
		_time		= 0.0f;
	}

	public override void Open( float time = 0.0f )
	{
		SetFadeState( eFadeState.fadeOut );
		base.Open( time );

		// Alpha is written at once so the material is clear before the first Run.
		_color.a = 0.0f;
		_renderer.material.color	= _color;
	}

	public override void Close()
	{
		SetFadeState( eFadeState.fadeIn );
		base.Close();

		_color.a = _initAlpha;
		_renderer.material.color	= _color;
	}

	protected override bool IsOpenEnd()
	{
		bool ret	= base.IsOpenEnd();

		if ( ret )
		{
			ret = ( !IsFadeOut() );
		}

		return ret;
	}

	protected override bool IsCloseEnd()
	{
		bool ret	= base.IsCloseEnd();

		if ( ret )
		{
			ret = ( !IsFadeIn() );
		}

		return ret;
	}

	protected override void Init()
	{
		base.Init();

		_initAlpha	= _color.a;
		_renderer.material.color	= _color;
	}

	protected override void Run()
	{
		base.Run();

		float update	= Ctime.GetUpdate();
		if ( _pause )
		{
			update = 0.0f;
		}

		float alpha		= 0.0f;
		switch ( _fadeState )
		{
		case eFadeState.non:
			alpha = 1.0f;
			break;
		case eFadeState.idle:
			alpha = 0.0f;
			break;
		case eFadeState.fadeIn:
			// A zero or negative duration skips Clerp.Lerp and shows the end value at once, but
			// the state still changes only after _time exceeds the duration.
			if ( _inMax > 0.0f )
			{
				alpha = 1.0f - Clerp.Lerp( _time, _inMax );
			}
			else
			{
				alpha = 0.0f;
			}
			if ( _time > _inMax )
			{
				SetFadeState( eFadeState.idle );
			}
			break;
		case eFadeState.fadeOut:
			if ( _outMax > 0.0f )
			{
				alpha = Clerp.Lerp( _time, _outMax );
			}
			else
			{
				alpha = 1.0f;
			}
			if ( _time > _outMax )
			{
				SetFadeState( eFadeState.non );
			}
			break;
		default:
			break;
		}

		// With _initAlpha 0.8 and a factor of 0.5, the material alpha is 0.4.
		_color.a = alpha * _initAlpha;
		_renderer.material.color	= _color;

		// _time grows after the state check, so a state just set by SetFadeState starts from this
		// frame's update rather than 0.
		_time += update;
	}
}
