/// <summary>
/// Closes itself right after base Begin, so it stays hidden until opened.
/// </summary>
public class CguiEvBtnNext : CguiAe
{
	protected override void Begin()
	{
		base.Begin();
		Close();
	}
}
