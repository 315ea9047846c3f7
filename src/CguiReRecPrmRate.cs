/// <summary>
/// Forwards the stage rate and animation skipping to its rate-number child, cast to
/// CguiReRecPtPrmRate.
/// </summary>
public class CguiReRecPrmRate: CguiAe
{
	//子供アクセス用
	private enum eChild
	{
		rateNumber = 0,
		num,
	}
	
	public CguiReRecPrmRate()
	{
	}
	//子供をアニメの最初の状態にして、アニメを最後まで飛ばす
	public void AnimSkip()
	{
		for( int i = 0; i < _childInfo.Length; i ++ )
		{
			CguiAe child = _childInfo[i].gui as CguiAe;

			child.Hide( false );
			child.Play( child.GetOpenIndex(), false, (float)( child.GetAe().GetAnimFrame( child.GetOpenIndex() ) - 1 ), false );
		}
		//個別にあわせて実行
		CguiReRecPtPrmRate seq_rate = _childInfo[(int)eChild.rateNumber].gui as CguiReRecPtPrmRate;
		seq_rate.AnimSkip();
	}
		//倍率を設定する
	public void SetStageRate(float rate)
	{
		CguiReRecPtPrmRate seq_rate = _childInfo[(int)eChild.rateNumber].gui as CguiReRecPtPrmRate;
		seq_rate.SetStageRate( rate );
	}


}
