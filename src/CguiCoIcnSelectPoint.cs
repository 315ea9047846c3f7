/*
 * A selection marker whose point layer is active only while selected.
 */
using UnityEngine;

public class CguiCoIcnSelectPoint : CguiAe
{
	private enum eLayer{
		point,
	};

	public void SetSelect(bool isSelect){
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.point), isSelect);
	}
}
