/// <summary>
/// Wraps the scrolling item list child. GetClassDspItem returns that child cast to
/// CguiReRewPtDspItemSet. AnimSkip snaps every child to its end frame and then has the list skip
/// its own animation.
/// </summary>
public class CguiReRewDspItemSet: CguiAe
{
	//子供アクセス用
	private enum eChild
	{
		
		dspItem = 0,
		
		num,
	}

	public CguiReRewDspItemSet()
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
		CguiReRewPtDspItemSet seq = (CguiReRewPtDspItemSet)_childInfo[ (int)eChild.dspItem ].gui as CguiReRewPtDspItemSet;
		seq.AnimSkip();

	}
	//アイテム表示のクラスを返す
	public CguiReRewPtDspItemSet GetClassDspItem()
	{
		CguiReRewPtDspItemSet seqDspItem= (CguiReRewPtDspItemSet)_childInfo[ (int)eChild.dspItem ].gui as CguiReRewPtDspItemSet;
		//アイテム表示のクラスを返す
		return seqDspItem;
	}
	
	
}
