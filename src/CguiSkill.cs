/*
 * Caches each child's CguiSkillIcnGod component in Init and gives one sprite to all of them,
 * skipping children that lack it.
 */
using UnityEngine;

using Random = System.Random;

public class CguiSkill : CguiAe {

  CguiSkillIcnGod[] _icnGod;

  public void SetGodSprite(Sprite sprite) {
    if (_icnGod == null) { return; }

    for (int i = 0; i < _icnGod.Length; ++i) {
      if (_icnGod[i] == null) { continue; }
      _icnGod[i].SetGodSprte(sprite);
    }
  }

  protected override void Init() {
    base.Init();
    _icnGod = new CguiSkillIcnGod[_childInfo.Length];
    for (int i = 0; i < _icnGod.Length; ++i) {
      _icnGod[i] = _childInfo[i].gui.GetComponent<CguiSkillIcnGod>();
    }
  }
}
