/*
 * Each Open gives the add02 layer a random rotation between 0 and 360 degrees.
 */
using UnityEngine;

public class CguiCoEffTouch : CguiAe {

	private enum eLayer
	{
		add02 = 0,
	}

	public CguiCoEffTouch() {}

	public override void Open(float time = 0)
	{
		base.Open(time);

		float rot = Random.Range(0, 360f);

		_ae.SetLayerRot(ConvLayerIdx((int)eLayer.add02), rot);
	}

}
