/*
 * Wrapper whose first child is the status panel; GetChildClass hands it out as CguiStcStatus,
 * giving null if that child has another type.
 */
using UnityEngine;

/*=========================================================================================================

	キャラリスト詳細
	
=========================================================================================================*/
public class CguiStcInStatus : CguiAe
{
	public CguiStcInStatus()
	{
	}

	public CguiStcStatus GetChildClass()
	{
		return _childInfo[0].gui as CguiStcStatus;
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
