/*
 * Volume bar whose fill mask slides with a 0-1 rate and whose name label sprite is picked per
 * sound type.
 */
using UnityEngine;

public class CguiEvControlBar : CguiAe
{
	public enum eTexture
	{
		bgm,
		se,
		voice
	}

	private enum eLayer
	{
		mask,
		name
	}

	private const float cRateX = 448f;

	public void SetRate(float rate)
	{
		Vector3 zero = Vector3.zero;
		// Rate 1 leaves the mask at x 0 and rate 0 moves it 448 left; 0.25 gives (1 - 0.25) * -448
		// = -336.
		zero.x = (1f - rate) * -448f;
		_ae.SetLayerPosition(ConvLayerIdx(0), zero);
	}

	public void GetBarPos(ref float x)
	{
		if (_buttonCtrl.GetButtonState() == eButtonState.fix)
		{
			Vector3 vector = _buttonCtrl.GetTouchPosition();
			x = vector.x;
		}
	}

	public void SetTexture(int tex)
	{
		// Sprites are stored in reverse eTexture order: bgm (0) uses entry 2 and voice (2) uses
		// entry 0.
		_ae.SetLayerSprite(ConvLayerIdx(1), _changeSprite[2 - tex]);
	}

	protected override void Run()
	{
		base.Run();
	}
}
