/// <summary>
/// Shows a boss name sprite with either a size number or a no-score marker, plus a second crown
/// that can be started on demand. SetBossInfo stores the size, gold and success values. Open hides
/// the crown and shows the number only when success is set and the size is above zero. AnimSkip
/// snaps the same set of children to their end frames.
/// </summary>
public class CguiReRecPtPrmSize: CguiAe
{
	//子供アクセス用
	private enum eChild
	{
		sizeNum = 0,	//サイズ
		notScore,	//		見送った時のスコア無やつ
		crown,		//		二個目の王冠
		num,
	}
	//レイヤー用
	private enum eLayer
	{
		bossName = 0,  //		ボス名
		num,
	}

	bool _goldSize = false;
	bool _success = false;
	float _fishSize = 0.0f;
	public CguiReRecPtPrmSize()
	{
	}
	//子供をアニメの最初の状態にして、アニメを最後まで飛ばす
	public void AnimSkip()
	{
		for( int i = 0; i < _childInfo.Length; i ++ )
		{
			
			// The crown is skipped unless the size is gold. A successful positive size skips the
			// no-score child, and any other case skips the number. A gold crown matches neither
			// skip, so it is always snapped.
			if(i == (int)eChild.crown && !_goldSize)
			{
				continue;
			}
			else if ( _success && (_fishSize>0) )
			{
				if ( i == (int)eChild.notScore )
				continue;
			}
			else
			{
				if ( i == (int)eChild.sizeNum )
				continue;
			}
			
			CguiAe child = _childInfo[i].gui as CguiAe;

			child.Hide( false );
			child.Play( child.GetOpenIndex(), false, (float)( child.GetAe().GetAnimFrame( child.GetOpenIndex() ) - 1 ), false );
		}
	}
	//王冠を始める
	public bool PlayClown()
	{
		bool isFirst = false;
		
		CguiAe child = _childInfo[(int)eChild.crown].gui as CguiAe;
		// A hidden crown is shown and opened and the call returns true. A visible crown is left
		// alone and the call returns false, so repeated calls open it only once.
		bool IsAecontrol = child.GetAe().Visible;
		
		if( IsAecontrol != true ){
			_childInfo[(int)eChild.crown].gui.Hide ( false );
			_childInfo[(int)eChild.crown].gui.Open ( 0.0f );
			isFirst = true;
		}
		
		return isFirst;
	}
	//ボスの名前を設定する
	public void SetBossInfo( UnityEngine.Sprite bossName, float size, bool gold , bool success)
	{
		CguiNumberBase seq_boss = (CguiNumberBase)_childInfo[(int)eChild.sizeNum].gui as CguiNumberBase;

		// The size is scaled by 100 and truncated for the two-decimal display, so 12.5 becomes
		// 1250 and reads 12.50.
		int sizeInt = (int)(size * 100.0f);
		seq_boss.SetValue (sizeInt, 0.0f);
	
		_goldSize = gold;
		_fishSize = size;
		_success = success;
	
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.bossName), bossName );
	}
	//ボスの名前を設定する
	public void SetBossInfo( UnityEngine.Sprite bossName, int size , bool gold )
	{
		CguiNumberBase seq_boss = (CguiNumberBase)_childInfo[(int)eChild.sizeNum].gui as CguiNumberBase;

		// The int overload passes the value unscaled and does not change _success.
		seq_boss.SetValue (size , 0.0f);
		
		_fishSize = size;
		_goldSize = gold;
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.bossName), bossName );
	}
	public override void Open( float time = 0.0f )
	{
		base.Open( time );
		// For example, success with size 0 shows the no-score marker and hides the number.
		bool size = _success && ( _fishSize > 0.0f );
		_childInfo[ (int)eChild.crown].gui.Hide( true );
		_childInfo[ (int)eChild.notScore].gui.Hide( size );
		_childInfo[ (int)eChild.sizeNum].gui.Hide ( !size );
	}
	//継承先	初期化
	//	文字の間隔を設定する
	protected override void Init()
	{
		//親の初期化
		base.Init();

		CguiNumberBase seqSize = (CguiNumberBase)_childInfo[(int)eChild.sizeNum].gui as CguiNumberBase;
		seqSize.InitSetNumberOfs(23.0f);
		seqSize.InitSetDecimal( 2 , 10.0f );

	}
	//開始
	protected override void Begin()
	{
		base.Begin();
		_childInfo[ (int)eChild.notScore].gui.SetPosition( new UnityEngine.Vector3( -38.0f, 0.0f, 0.0f ) );
	}
}
