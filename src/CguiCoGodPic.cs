/*
 * Sets the sprite on the single texture layer, and returns the GameObject of this object's
 * transform parent.
 */
using UnityEngine;

public class CguiCoGodPic : CguiAe {
	private enum eLayer
	{
		tex = 0,
		
		num
	}

	public CguiCoGodPic() {}

	public void SetSprite(Sprite spr)
	{
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.tex), spr);
	}

	public GameObject GetParentObj()
	{
		return gameObject.transform.parent.gameObject;
	}
}
