using UnityEngine;

/// <summary>
/// God status screen assets: the voices played in turn and the sprites (0 is the icon).
/// </summary>
public class CgodStatusRes : MonoBehaviour
{
  [SerializeField]
  private CsoundResourcesCri _sound;
  [SerializeField]
  private Sprite[] _sprite;

  public CsoundResourcesCri sound
  {
    get { return this._sound; }
  }

  public Sprite[] sprite
  {
    get { return this._sprite; }
  }
}
