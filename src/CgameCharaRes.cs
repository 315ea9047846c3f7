/*
 * Groups a character's sprites, a voice sound resource and talk resources on a Unity component
 * behind plain properties. The enums name four sprite slots and two talk kinds, each closed by a
 * num entry equal to that count.
 */
using UnityEngine;

public class CgameCharaRes : MonoBehaviour
{
  public enum eSprite
  {
    icon_normal,
    icon_damage,
    cutin_normal,
    cutin_damage,
    num,
  }

  public enum eTalk
  {
    system,
    cutin,
    num,
  }

  [SerializeField]
  private Sprite[] _sprite;
  [SerializeField]
  private CsoundResourcesCri _voice;
  [SerializeField]
  private CtalkResources[] _talkRes;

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

  public CsoundResourcesCri voice
  {
    get
    {
      return this._voice;
    }
    set
    {
      this._voice = value;
    }
  }

  public CtalkResources[] talkRes
  {
    get
    {
      return this._talkRes;
    }
    set
    {
      this._talkRes = value;
    }
  }
}
