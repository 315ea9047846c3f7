/// <summary>
/// After the base Fix handling, plays a fixed sound effect through the shared sound manager
/// instance.
/// </summary>
public class CguiCoBtnBack : CguiAe
{
	public override void Fix()
	{
		base.Fix();
		((CsoundManager)CsoundManagerCri.Instance).Play( 98, false, 0.0f, 8, 0, 5 );
	}
}
