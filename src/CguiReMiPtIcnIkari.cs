/// <summary>
/// Ikari icon part that adds nothing to its CguiAe base.
/// </summary>
public class CguiReMiPtIcnIkari : CguiAe
{
	public CguiReMiPtIcnIkari()
		: base()
	{
	}
}
