/*
 * Draws a level gauge by sliding a mask layer sideways in proportion to a rate.
 */
using UnityEngine;

/*=========================================================================================================

	LvゲージGUI
	
=========================================================================================================*/
public class CguiStcLvGauge : CguiAe
{
	// オフセット
	private const float cOFFSET = 72f;
	// サイズ
	private const float cSIZE = 130f;
	
	private enum eLayer
	{
		mask,	// マスク
	}

	public CguiStcLvGauge()
	{
	}

	/// <summary>
	/// The rate is clamped to 0..1, and the mask moves to x = 72 + 130 * rate. So 0.5 puts it at
	/// 137, and anything above 1 stops at 202.
	/// </summary>
	public void SetGauge( float rate )
	{
		if( rate > 1f )
		{
			rate = 1f;
		}
		else if( rate < 0f )
		{
			rate = 0f;
		}

		float	x = cOFFSET + cSIZE * rate;
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.mask), new Vector3(x, 0f, -4f));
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
