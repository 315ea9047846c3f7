/*
 * Puts one sprite on both character layers, chara001 and chara002.
 */
using UnityEngine;

public class CguiSkillIcnGod : CguiAe {
  enum eLayer {
    chara001,
    chara002,
    num,
  }

  public void SetGodSprte(Sprite sprite) {
    for (int i = 0; i < (int)eLayer.num; ++i) {
      _ae.SetLayerSprite(ConvLayerIdx(i), sprite);
    }
  }
}
