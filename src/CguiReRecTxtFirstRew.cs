/// <summary>
/// Only a public constructor; everything else is inherited from CguiAe.
/// </summary>
public class CguiReRecTxtFirstRew: CguiAe
{
	public CguiReRecTxtFirstRew()
	{
	}
}
