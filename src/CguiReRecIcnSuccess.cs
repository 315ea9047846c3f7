/// <summary>
/// Plays the open animation, then switches to the wait animation once the GUI is idle. IsEndAnim is
/// true only after that switch.
/// </summary>
public class CguiReRecIcnSuccess: CguiAe
{
	//アニメ
	private enum eAnimIdx
	{
		open = 0,
		wait = 1,
	}
	
	public CguiReRecIcnSuccess()
	{
	}

	//アニメは完了しているかどうか
	public bool IsEndAnim()
	{
		return ( GetPlayNo() == (int)eAnimIdx.wait );
	}

	//毎フレーム更新
	protected override	void Run()
	{
		base.Run();
		if ( _guiState == eGuiState.idle && GetPlayNo() != (int)eAnimIdx.wait )
		{
			Play( (int)eAnimIdx.wait, 0.0f );
		}
	}
}
