/// <summary>
/// Forwards scene state and stage info to its title child, cast to CguiReRecPtDspTitle. AnimSkip
/// snaps every child to the end of its open animation. Open always starts at time zero and plays a
/// sound cue.
/// </summary>
public class CguiReRecDspTitle : CguiAe
{
	//子供アクセス用
	private enum eChild
	{
		title = 0,
		num,
	}

	public CguiReRecDspTitle()
	{
	}
	//子供をアニメの最初の状態にして、アニメを最後まで飛ばす
	public void AnimSkip()
	{
		for( int i = 0; i < _childInfo.Length; i ++ )
		{
			CguiAe child = _childInfo[i].gui as CguiAe;

			child.Hide( false );
			// Playing the open animation from its frame count minus one lands on its final frame.
			// The child then shows its finished look without animating.
			child.Play( child.GetOpenIndex(), false, (float)( child.GetAe().GetAnimFrame( child.GetOpenIndex() ) - 1 ), false );
		}
	}
	//シーンの状態を変更する
	public void SetSceneState( CguiReRecPtDspTitle.eSceneState state )
	{
		CguiReRecPtDspTitle seq_title = _childInfo[(int)eChild.title].gui as CguiReRecPtDspTitle;
		seq_title.SetSceneState( state );
	}
	public void SetStageInfo( int ikesuNo, int gateNo, string stageName, string ikesuNoName , bool success)
	{
		CguiReRecPtDspTitle seq_title = _childInfo[(int)eChild.title].gui as CguiReRecPtDspTitle;
		seq_title.SetStageInfo( ikesuNo, gateNo, stageName, ikesuNoName ,success );
	}
	
	public override void Open( float time = 0.0f )
	{
		// The passed time is ignored, so opening always starts from zero.
		base.Open( 0.0f );
		((CsoundManager)CsoundManagerCri.Instance).Play( 94 , false , 0.0f , 8 , 0 , 5 );
	}

}
