/*
 * Marks one page point as selected or not by showing exactly one of its two layers.
 */
using UnityEngine;

public class CguiGacPoint : CguiAe
{
	private enum eLayer
	{
		point1 = 0,
		point2,
		num,
	}

	public void SetPoint( bool flg )
	{
		_ae.SetLayerActive(ConvLayerIdx( (int)eLayer.point1 ),flg);
		_ae.SetLayerActive(ConvLayerIdx( (int)eLayer.point2 ),!flg);
	}

}
