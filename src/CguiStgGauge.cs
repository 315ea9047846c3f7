/*
 * Draws a horizontal gauge by moving one mask layer. SetVal stores the current and maximum values,
 * and UpdateGauge (also run on Open) places the layer at x = (now / max) × the gauge width, which
 * is 400 unless SetSize changes it.
 */
using UnityEngine;
using Galvitia;

public class CguiStgGauge : CguiAe
{
	//-------------------------------------------------------------
	//	Layer
	//-------------------------------------------------------------
	private enum eLayer{
		mask,
	}

	private float	_maxVal;
	private float	_nowVal;
	private float	_gaugeSize = 400f;

	public	CguiStgGauge()
	{
	}

	public override void Open( float time=0.0f)	
	{
		base.Open( time);

		UpdateGauge();
	}

	protected override void Init()
	{
		base.Init();
	}

	protected override void Begin()
	{
		base.Begin();
	}

	public void UpdateGauge()
	{
		float rate;

		// レート計算
		if( _maxVal != 0f)
			rate = (_nowVal / _maxVal);
		else
			rate = 0f;

		// レイヤー移動
		Vector3 pos = Vector3.zero;
		// A maximum of 0 gives a rate of 0, which puts the mask at x 0. For example, 30 of 120 at
		// width 400 gives x 100.
		pos.x = rate * _gaugeSize;

		_ae.SetLayerPosition( ConvLayerIdx((int)eLayer.mask), pos);
	}

	public void	SetSize( float size)
	{
		_gaugeSize = size;
	}

	public void SetVal( float nowVal, float maxVal )
	{
		_nowVal = nowVal;
		_maxVal = maxVal;

		UpdateGauge();
	}
}
