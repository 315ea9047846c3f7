using UnityEngine;

/// <summary>
/// Battle item assets: the icon sprites and when the item's effect is shown (effType, compared
/// as int with eEffType; CbattleItemManager also shows type 5 on every use of the item).
/// </summary>
public class CgameItemRes : MonoBehaviour
{
  public enum eEffType
  {
    start = 1,
    god = 2,
    enemy = 3,
    boss = 4,
  }

  [SerializeField]
  private int _effType;
  [SerializeField]
  private Sprite[] _sprite;

  public int effType
  {
    get { return this._effType; }
  }

  public Sprite[] sprite
  {
    get { return this._sprite; }
  }
}
