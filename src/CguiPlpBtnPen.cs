/*
 * A CguiAe subclass whose Open and Begin only call their base versions.
 */
using UnityEngine;

public class CguiPlpBtnPen : CguiAe
{
	public CguiPlpBtnPen()
	{
	}

	//! オープン.
	public override void Open( float time = 0.0f )
	{
		base.Open( time );
	}

	//! 開始処理.
	protected override void Begin()
	{
		base.Begin();
	}
}
