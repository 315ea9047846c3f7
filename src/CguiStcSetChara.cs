/*
 * Outer wrapper whose first child is the CguiStcInChara wrapper; GetChildClass returns it, or null
 * if that child is another type.
 */
using UnityEngine;

/*=========================================================================================================

	キャラリスト詳細
	
=========================================================================================================*/
public class CguiStcSetChara : CguiAe
{
	public CguiStcSetChara()
	{
	}

	public CguiStcInChara GetChildClass()
	{
		return _childInfo[0].gui as CguiStcInChara;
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
