/// <summary>
/// Declares nothing beyond a constructor over CguiAe.
/// </summary>
public class CguiReRecTxtMoney: CguiAe
{
	public CguiReRecTxtMoney()
	{
	}
}
