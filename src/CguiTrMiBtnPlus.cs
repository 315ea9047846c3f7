/// <summary>
/// Plus button with no behaviour of its own; each override only calls the base.
/// </summary>
public class CguiTrMiBtnPlus : CguiAe
{
	public override void Open( float time = 0.0f )
	{
		base.Open(time);
	}
	
	protected override void Init()
	{
		base.Init();
	}
	
	protected override void Begin()
	{
		base.Begin();
	}
}
