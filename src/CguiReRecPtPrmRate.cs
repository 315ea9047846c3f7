/// <summary>
/// Shows a stage rate as a number with one decimal place, with a multiplier layer placed to the
/// left of the digits. Init sets the digit spacing and decimal on the number child, and
/// SetStageRate converts the value and moves the layer.
/// </summary>
public class CguiReRecPtPrmRate: CguiAe
{
	//子供アクセス用
	private enum eChild
	{
		rateNumber = 0,
		num,
	}
	//レイヤー用
	private enum eLayer
	{
		mul = 0,
		num,
	}
	public CguiReRecPtPrmRate()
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
	}
	//倍率を設定する
	public void SetStageRate(float rate)
	{
		CguiNumberBase seq_stage = (CguiNumberBase)_childInfo[(int)eChild.rateNumber].gui as CguiNumberBase;

		// The rate is scaled by ten and truncated, so 2.5 becomes 25 and, with one decimal place,
		// reads as 2.5.
		int rateInt = (int)(rate * 10.0f);
		seq_stage.SetValue( rateInt , 0.0f);


		// The multiplier moves 23 units left for each extra digit, plus 10. Two digits give x =
		// -33, and three give -56.
		UnityEngine.Vector3 pos = new UnityEngine.Vector3 ( -23.0f * ( seq_stage.DigitCount - 1 ) - 10.0f, 0.0f, 0.0f );
		_ae.SetLayerPosition(ConvLayerIdx( (int)eLayer.mul ), pos);
	}
	//継承先	初期化
	//	文字の間隔を設定する
	protected override void Init()
	{
		base.Init();
		
		CguiNumberBase seq_stage = (CguiNumberBase)_childInfo[ (int)eChild.rateNumber].gui as CguiNumberBase;
		seq_stage.InitSetNumberOfs(23.0f);
		seq_stage.InitSetDecimal( 1, 10.0f);
	}

}
