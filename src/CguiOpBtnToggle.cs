/// <summary>
/// Two-state button that keeps its state in _on (0 or 1) and shows the matching change sprite on
/// layer 0. Whenever ChangeButtonState reports the fix state, the state flips; SetBtnOnOff sets it
/// directly.
/// </summary>
public class CguiOpBtnToggle : CguiAe
{
	private enum eToggle
	{
		off,
		on,
		num
	}

	private enum eSprite
	{
		off,
		on
	}

	private enum eLayer
	{
		btn,
		num = 1
	}

	private int _on;

	public CguiOpBtnToggle()
	{
	}

	public void SetBtnOnOff(bool isOn)
	{
		this._on = 0;
		if (isOn)
		{
			this._on = 1;
		}
		this.SetBtnTex(this._on);
	}

	public bool GetBtnOnOff()
	{
		return this._on == 1;
	}

	private void SetBtnTex(int onToggle)
	{
		if (onToggle < 0 || onToggle >= 2)
		{
			return;
		}
		this._ae.SetLayerSprite(this.ConvLayerIdx(0), this._changeSprite[onToggle]);
	}

	protected override void Run()
	{
		base.Run();
		if (this._buttonCtrl.ChangeButtonState(eButtonState.fix))
		{
			this._on = 1 - this._on;
			this.SetBtnTex(this._on);
		}
	}
}
