/*
 * Draggable volume knob that shows its on sprite while held and reports the horizontal position a
 * drag moves it to.
 */
using UnityEngine;

public class CguiEvBtnVol : CguiAe
{
	private enum eTexture
	{
		on,
		off
	}

	private bool _on;

	private Vector3 _lastPos;

	/// <summary>
	/// Writes x only while the knob is held, adding the touch movement to its current x; otherwise
	/// the caller's value is kept.
	/// </summary>
	public void GetBtnPos(ref float x)
	{
		if (_buttonCtrl.GetButtonState() == eButtonState.select)
		{
			Vector3 position = GetPosition();
			position.x += _buttonCtrl.GetTouchPosition().x - _lastPos.x;
			_lastPos = _buttonCtrl.GetTouchPosition();
			x = position.x;
		}
		_lastPos = Vector3.zero;
	}

	public override void Open(float time = 0f)
	{
		base.Open(time);
		_ae.SetLayerSprite(0, _changeSprite[1]);
		// Open shows the off sprite but leaves _on unchanged; Run swaps sprites only when the held
		// state differs from _on.
		_lastPos = Vector3.zero;
	}

	protected override void Begin()
	{
		base.Begin();
		// Lets the button keep its hold when the touch leaves its bounds, so a drag past the edge
		// still moves the knob.
		_buttonCtrl.SetHoldOutSide(true);
	}

	protected override void Run()
	{
		base.Run();
		// _on records which sprite is shown, so a sprite is set only when the held state changes.
		if (!_on && _buttonCtrl.GetButtonState() == eButtonState.select)
		{
			_ae.SetLayerSprite(0, _changeSprite[0]);
			_on = true;
		}
		else if (_on && _buttonCtrl.GetButtonState() != eButtonState.select)
		{
			_ae.SetLayerSprite(0, _changeSprite[1]);
			_on = false;
		}
	}
}
