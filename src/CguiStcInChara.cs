/*
 * Wrapper whose first child is the character panel; GetChildClass returns that child as
 * CguiStcChara, or null when it is of another type, since it uses an as cast.
 */
using UnityEngine;

/*=========================================================================================================

	キャラリスト詳細
	
=========================================================================================================*/
public class CguiStcInChara : CguiAe
{
	public CguiStcInChara()
	{
	}

	public CguiStcChara GetChildClass()
	{
		return _childInfo[0].gui as CguiStcChara;
	}

	public override void Open( float time=0.0f )
	{
		base.Open( time );
	}

	protected override void Init()
	{
		base.Init();
	}

	protected override void Begin()
	{
		base.Begin();
	}
}
