/// <summary>
/// Adds no behaviour of its own to CguiAe.
/// </summary>
public class CguiReRecPtPrmTime: CguiAe
{
	public CguiReRecPtPrmTime()
	{
	}
}
