/*
 * Exposes a serialized sprite array on a Unity component; eSprite.num equals its two named
 * entries.
 */
using UnityEngine;

public class CgachaRes : MonoBehaviour
{
  public enum eSprite
  {
    main,
    copyText,
    num,
  }

  [SerializeField]
  private Sprite[] _sprite;

  public Sprite[] sprite
  {
    get
    {
      return this._sprite;
    }
    set
    {
      this._sprite = value;
    }
  }
}
