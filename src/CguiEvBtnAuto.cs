/// <summary>
/// Toggle button: each Fix flips an on/off state, showing _changeSprite[0] and opening child 0 when
/// on, or _changeSprite[1] and hiding child 0 when off. Begin starts in the off look.
/// </summary>
public class CguiEvBtnAuto : CguiAe
{
	private enum eChild
	{
		icon
	}

	private bool _enable;

	public bool IsAuto()
	{
		return _enable;
	}

	public void SetAuto(bool auto)
	{
		_enable = auto;
		if (_enable)
		{
			_ae.SetLayerSprite(ConvLayerIdx(0), _changeSprite[0]);
			_childInfo[0].gui.Open(0f);
		}
		else
		{
			_ae.SetLayerSprite(ConvLayerIdx(0), _changeSprite[1]);
			_childInfo[0].gui.Hide(true);
		}
	}

	public override void Fix()
	{
		base.Fix();
		SetAuto(!_enable);
	}

	protected override void Begin()
	{
		base.Begin();
		_ae.SetLayerSprite(ConvLayerIdx(0), _changeSprite[1]);
		_childInfo[0].gui.Hide(true);
	}
}
