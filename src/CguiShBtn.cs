/*
 * Button with no fix, select or wait reaction; PlayFix plays animation 1.
 */
using UnityEngine;

public class CguiShBtn : CguiChangeSprite {
  public void PlayFix() {
    Play(1, 0f);
  }
  public override void Fix() { ; }
  public override void Select() { ; }
  public override void Wait() { ; }
}
