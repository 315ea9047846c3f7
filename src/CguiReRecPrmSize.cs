/// <summary>
/// Forwards boss info, crown playback and animation skipping to its single size child, cast to
/// CguiReRecPtPrmSize. The float SetBossInfo overload also passes the success flag, and the int
/// overload does not.
/// </summary>
public class CguiReRecPrmSize: CguiAe
{
	//子供アクセス用
	private enum eChild
	{
		size = 0,	//		大きさ
		num,
	}
	//エフェクト用
	private enum eEffState
	{
		crown = 0,		//	王冠
		end,			//	終了
	}

	public CguiReRecPrmSize()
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
		CguiReRecPtPrmSize seq_size = _childInfo[(int)eChild.size].gui as CguiReRecPtPrmSize;
		seq_size.AnimSkip();
	}
	//王冠を始める
	public bool PlayCrown()
	{
		CguiReRecPtPrmSize seq_size = _childInfo[(int)eChild.size].gui as CguiReRecPtPrmSize;
		// Returns true only when the crown was hidden and this call opened it.
		return seq_size.PlayClown();
	}
	//ボスの名前を設定する
	//		float size,				大きさ
	//		bool gold,				黄金サイズであるならtrue
	//		bool success			成功かどうか
	public void SetBossInfo( UnityEngine.Sprite bossName, float size, bool gold , bool success )
	{
		CguiReRecPtPrmSize seq_size = _childInfo[(int)eChild.size].gui as CguiReRecPtPrmSize;
		seq_size.SetBossInfo( bossName, size, gold, success );
	}
	//		int size,		整数のサイズ
	//		bool gold		黄金サイズであるならtrue
	public void SetBossInfo( UnityEngine.Sprite bossName , int size , bool gold )
	{
		CguiReRecPtPrmSize seq_size = _childInfo[(int)eChild.size].gui as CguiReRecPtPrmSize;
		// This overload leaves the child's success flag as it already was.
		seq_size.SetBossInfo( bossName, size, gold );
	}
}
