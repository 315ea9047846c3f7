/// <summary>
/// No members beyond the constructor; all behaviour comes from CguiAe.
/// </summary>
public class CguiReRewDspItem: CguiAe
{
	public CguiReRewDspItem()
	{
	}
}
