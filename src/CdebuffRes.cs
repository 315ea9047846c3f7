/*
 * Bundles a sound resource, effect objects, sprites and a kill flag on a Unity component, each
 * exposed by a plain property; in each enum, num equals the count of entries before it.
 */
using UnityEngine;

public class CdebuffRes : MonoBehaviour
{
  public enum eType
  {
    born,
    loop,
    end,
    num,
  }

  public enum eSprite
  {
    icon,
    num,
  }

  [SerializeField]
  private CsoundResourcesCri _sound;
  [SerializeField]
  private GameObject[] _effect;
  [SerializeField]
  private Sprite[] _sprite;
  /// <summary>
  /// _kill is public as well as reachable through kill, so both paths read and write the same flag.
  /// </summary>
  public bool _kill;

  public CsoundResourcesCri sound
  {
    get
    {
      return this._sound;
    }
    set
    {
      this._sound = value;
    }
  }

  public GameObject[] effect
  {
    get
    {
      return this._effect;
    }
    set
    {
      this._effect = value;
    }
  }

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

  public bool kill
  {
    get
    {
      return this._kill;
    }
    set
    {
      this._kill = value;
    }
  }
}
