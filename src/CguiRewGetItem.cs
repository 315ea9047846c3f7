/*
 * Swaps the sprite on its single item image layer.
 */
using UnityEngine;

public class CguiRewGetItem : CguiAe {
  enum eLayer {
    itemImg,

    num,
  }

  public void SetSprite(Sprite item) {
    _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.itemImg), item);
  }
}
