/*
 * Wrapper whose first child is the name panel; GetChildClass hands it out as CguiStcName, giving
 * null if that child has another type.
 */
using UnityEngine;

/*=========================================================================================================

	個性名称詳細
	
=========================================================================================================*/
public class CguiStcInName : CguiAe
{
	public CguiStcInName()
	{
	}

	public CguiStcName GetChildClass()
	{
		return _childInfo[0].gui as CguiStcName;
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
