/*
 * Holds a serialized sprite array for a Unity component and hands out the ten digit sprites as a
 * separate array.
 */
using UnityEngine;

public class CareaBoardRes : MonoBehaviour
{
  public enum eSprite
  {
    area,
    area_lock,
    gate_diff,
    gate_mission,
    gate_item,
    num_board,
    num00,
    num01,
    num02,
    num03,
    num04,
    num05,
    num06,
    num07,
    num08,
    num09,
    select,
    gate_lock,
    num,
  }

  [SerializeField]
  private Sprite[] _sp;

  public Sprite[] sp
  {
    get
    {
      return this._sp;
    }
    set
    {
      this._sp = value;
    }
  }

  /// <summary>
  /// Copies _sp[6] through _sp[15], the slots that line up with num00..num09 in eSprite, so result
  /// index 3 holds _sp[9]; _sp needs at least 16 entries.
  /// </summary>
  public Sprite[] GetNum()
  {
    Sprite[] spriteArray = new Sprite[10];
    for (int index = 0; index < 10; ++index)
      spriteArray[index] = this._sp[6 + index];
    return spriteArray;
  }
}
