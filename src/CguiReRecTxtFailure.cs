/// <summary>
/// Once the GUI is idle, starts the wait animation from frame zero. The play-number check keeps it
/// from restarting on every frame.
/// </summary>
public class CguiReRecTxtFailure: CguiAe
{
		//アニメ
	private enum eTxtAnimIdx
	{
		open = 0,
		wait = 1,
	}

	public CguiReRecTxtFailure()
	{
	}
	//毎フレーム更新
	//入立ちアニメが終了したら、待機アニメ再生する
	protected override	void Run()
	{
		base.Run();
		if ( GetState() == eGuiState.idle && GetPlayNo() != (int)eTxtAnimIdx.wait )
		{
			Play( (int)eTxtAnimIdx.wait, true, 0.0f, false );
		}
	}
}
