/*
 * A tips popup that shows one sprite from a supplied list and scales in and out over 0.15 seconds.
 * Open and Close set a state and reset the timer; Run then animates the scale each frame.
 * IsOpenEnd and IsCloseEnd report completion once the idle state or the end state is reached.
 */
using _TIT02;
using UnityEngine;

public class CguiCoTips : CguiSprite
{
	private enum eTipsState
	{
		open,
		idle,
		close,
		end
	}

	private const float c_tipsTime = 0.15f;

	private eTipsState _tipsState;

	private float _timer;

	private Sprite[] _tips;

	public void SetTips(Sprite[] tips)
	{
		_tips = tips;
	}

	public void SetTipsIndex(int index)
	{
		// Ignores a missing list, an out-of-range index or a missing renderer, leaving the current
		// sprite in place.
		if (_tips == null || index < 0 || index >= _tips.Length || _sr == null)
		{
			return;
		}
		_sr[0].sprite = _tips[index];
	}

	public int GetTipsNum()
	{
		int result = 0;
		if (_tips != null)
		{
			result = _tips.Length;
		}
		return result;
	}

	protected override bool IsOpenEnd()
	{
		return _tipsState == eTipsState.idle;
	}

	protected override bool IsCloseEnd()
	{
		return _tipsState == eTipsState.end;
	}

	public override void Open(float time = 0f)
	{
		base.Open(time);
		// Starts at zero scale so that Run can grow it from nothing.
		SetScale(new Vector3(0f, 0f, 1f));
		UpdateTransform();
		_timer = 0f;
		_tipsState = eTipsState.open;
	}

	public override void Close()
	{
		base.Close();
		_timer = 0f;
		_tipsState = eTipsState.close;
	}

	protected override void Init()
	{
		base.Init();
		// Starts in end, so the popup counts as fully closed until Open is called.
		_tipsState = eTipsState.end;
	}

	protected override void Begin()
	{
		base.Begin();
		_menuCtrl.InitSetBtnNum(1);
		_menuCtrl.SetBtnInfo(0, _buttonCtrl, 0);
	}

	protected override void Run()
	{
		base.Run();
		// While paused the frame delta is treated as zero, which freezes the animation.
		float @float = Ctime.GetUpdate();
		if (_pause)
		{
			@float = 0f;
		}
		float num = 0f;
		switch (_tipsState)
		{
		case eTipsState.open:
			// The scale factor comes from Clerp.Lerp over 0.15 seconds; the close branch uses one
			// minus that factor to shrink.
			num = Clerp.Lerp(_timer, 0.15f);
			SetScale(new Vector3(1f * num, 1f * num, 1f));
			// The state changes only after the timer passes 0.15, so the final frame is drawn from
			// the previous frame's timer.
			if (_timer > 0.15f)
			{
				_tipsState = eTipsState.idle;
			}
			break;
		case eTipsState.close:
			num = Clerp.Lerp(_timer, 0.15f);
			num = 1f - num;
			SetScale(new Vector3(1f * num, 1f * num, 1f));
			if (_timer > 0.15f)
			{
				_tipsState = eTipsState.end;
			}
			break;
		}
		// The timer is advanced after the state logic, so each frame uses the time accumulated
		// before it.
		_timer += @float;
	}
}
