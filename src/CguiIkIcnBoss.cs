/*
 * Boss icon that scales any sprite to 320 units square on its first layer. It dims the sprite
 * almost to black when view is false and hides the layer when no sprite is given.
 */
using mtTween;
using prironor.ae;

using UnityEngine;

public class CguiIkIcnBoss : CguiAe  {
	public CguiIkIcnBoss() {

	}

	public void SetSprite(Sprite sp, bool view) {
		if(sp != null) {
			_ae.SetLayerActive(ConvLayerIdx(0), true);
			Vector3 size = new Vector3(320, 320, 1);
			// For example, a sprite 1.6 units wide gets an x scale of 200.
			size.x /= sp.bounds.size.x;
			size.y /= sp.bounds.size.y;
			_ae.SetLayerScale(0, size);
			_ae.SetLayerSprite(0, sp);
			if(view == false) {
				_ae.SetLayerColor(0, new Color(0.07f, 0.07f, 0.07f));
			} else {
				_ae.SetLayerColor(0, Color.white);
			}
		} else {
			_ae.SetLayerActive(ConvLayerIdx(0), false);
		}
	}
}
