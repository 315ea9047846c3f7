/// <summary>
/// Base text effect. Init calls the virtual InitSetAnimation, which subclasses override to load a
/// different state list. Open plays animation index 0, and IsOpenEnd waits until that animation
/// stops.
/// </summary>
public class CguiTrCmnEffLimitTxt : CguiObject
{
	
	//アニメ
	private enum eAnimIdx{
		open = 0,//オープン
		num,
	}
	private static string[] c_animStateStr = new string[]{
			"GC_text_genkaitoppa",	//限界突破アニメ
		};
	
	protected virtual void InitSetAnimation(){
		
		if (_animator != null)
		{
			//アニメーターの作成
			_animator.InitAnimation(c_animStateStr);
		}
	}
	
	public override void Open( float time = 0.0f )
	{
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
		// Subclass overrides load their own state array here, and index 0 of that array is what
		// Open plays.
		InitSetAnimation();
	}
	
}
