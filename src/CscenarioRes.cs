using UnityEngine;

/// <summary>
/// Scenario menu assets: sprites in eTexName order (eSprite names the same slots in the character
/// menu) and the title text colour.
/// </summary>
public class CscenarioRes : MonoBehaviour
{
  public enum eTexName
  {
    body = 0,
    heart = 1,
    main_arch = 2,
    main_sub = 3,
  }

  public enum eSprite
  {
    scenarioLock = (int)eTexName.body,
    scenarioLockStrong = (int)eTexName.heart,
    scenarioTitleBoard = (int)eTexName.main_arch,
    scenarioBoard = (int)eTexName.main_sub,
  }

  [SerializeField]
  private Sprite[] _sprite;
  [SerializeField]
  private Color _textCol = Color.white;

  public Sprite[] sprite
  {
    get { return this._sprite; }
  }

  public Color textCol
  {
    get { return this._textCol; }
  }
}
