/// <summary>
/// Plays one panel animation on Open. IsOpenEnd reports the open as finished only when the base
/// open has ended and the animator has stopped playing.
/// </summary>
public class CguiTrCmnEffLimitPanel : CguiObject
{
	//アニメ
	private enum eAnimIdx{
		open = 0,//オープン
		num,
	}
	private static string[] c_animStateStr = new string[]{
			"MIX_text_panel",//パネルの動き
		};
	
	public override void Open( float time = 0.0f )
	{
		// The time argument is ignored; the base open always gets zero.
		base.Open(0.0f);
		
		if ( _animator != null ) 
		{
			_animator.Play((int)eAnimIdx.open);
		}
	}
	
	protected override bool IsOpenEnd(){
		
		bool bRet = base.IsOpenEnd();
		if(bRet == true){
			if ( _animator != null ) 
			{
				bRet = _animator.IsPlaying() == false;
			}
		}
		return bRet;
	}
	
	protected override void Init(){
		base.Init();
		
		if (_animator != null)
		{
			//アニメーターの作成
			_animator.InitAnimation(c_animStateStr);
		}
	}
}
