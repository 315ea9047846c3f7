/// <summary>
/// Bottom bar with change, end and receive-all buttons; once HideReceiveAll sets its flag nothing
/// clears it, so every later Open hides receive-all again.
/// </summary>
public class CguiWoUnder : CguiCoMnButton
{
	public enum eBtn
	{
		change = 0,
		end,
		all,
	}

	private bool _hideReceiveAll;

	public void HideReceiveAll()
	{
		_hideReceiveAll = true;
		_childInfo[(int)eBtn.all].gui.Hide(_hideReceiveAll);
	}

	protected override void Begin()
	{
		base.Begin();

		CguiChangeSprite endBtn = (CguiChangeSprite)( _childInfo[(int)eBtn.end].gui );
		endBtn.SetSprite(0, 0);
		CguiChangeSprite allBtn = (CguiChangeSprite)( _childInfo[(int)eBtn.all].gui );
		allBtn.SetSprite(0, 2);
	}

	public override void Open(float time = 0f)
	{
		base.Open(time);
		_childInfo[(int)eBtn.all].gui.Hide(_hideReceiveAll);
	}
}
