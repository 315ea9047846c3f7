/// <summary>
/// Shows either a timer or a no-score marker, depending on success. SetTime stores the flag and
/// sets the time, Open hides whichever child is not wanted, and AnimSkip snaps only the wanted
/// child to its end frame. SetTime should run before Open and AnimSkip, because both read _success.
/// </summary>
public class CguiReRecPrmTime: CguiAe
{
	//子供アクセス用
	private enum eChild
	{
		timer = 0,	//		時間
		notScore,	//		見送った時のスコア無やつ
		num,
	}
	
	bool _success = false;

	public CguiReRecPrmTime()
	{
	}

	//子供をアニメの最初の状態にして、アニメを最後まで飛ばす
	public void AnimSkip()
	{
		
		for( int i = 0; i < _childInfo.Length; i ++ )
		{
			// On success the no-score child is skipped, and on failure the timer is skipped,
			// matching what Open hides.
			if(_success)
			{
				if ( i == (int)eChild.notScore )
					continue;
			}
			else
			{
				if ( i == (int)eChild.timer )
					continue;
			}
			
			
			CguiAe child = _childInfo[i].gui as CguiAe;

			child.Hide( false );
			child.Play( child.GetOpenIndex(), false, (float)( child.GetAe().GetAnimFrame( child.GetOpenIndex() ) - 1 ), false );
		}
	}

	//時間を設定する
	//		int time,		時間
	//		bool success	成功かどうか
	public void SetTime( int time , bool success)
	{
		_success = success;
		CguiGaTimer seq_timer = (CguiGaTimer)_childInfo[(int)eChild.timer].gui as CguiGaTimer;
		
		seq_timer.SetTime(time,false);
	}
	//開始
	public override void Open( float time = 0.0f )
	{
		base.Open( 0.0f );
		_childInfo[ (int)eChild.timer].gui.Hide( !_success );
		_childInfo[ (int)eChild.notScore].gui.Hide ( _success );
	}

	//開始
	protected override void Begin()
	{
		base.Begin();
		_childInfo[ (int)eChild.notScore].gui.SetPosition( new UnityEngine.Vector3( 139.0f, 0.0f, 0.0f ) );
	}

}
