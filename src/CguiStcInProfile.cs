/*
 * Wrapper whose first child is the profile panel; GetChildClass hands it out as CguiStcProfile,
 * giving null if that child has another type.
 */
using UnityEngine;

/*=========================================================================================================

	プロフィール詳細
	
=========================================================================================================*/
public class CguiStcInProfile : CguiAe
{
	public CguiStcInProfile()
	{
	}

	public CguiStcProfile GetChildClass()
	{
		return _childInfo[0].gui as CguiStcProfile;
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
