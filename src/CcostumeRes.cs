/*
 * Stores one model GameObject and a costume texture array on a Unity component, set and read
 * through paired methods; the setters keep the passed references.
 */
using UnityEngine;

public class CcostumeRes : MonoBehaviour
{
  [SerializeField]
  private GameObject _model;
  [SerializeField]
  private Texture2D[] _costume;

  public void SetModelObj(GameObject model)
  {
    this._model = model;
  }

  public GameObject GetModelObj()
  {
    return this._model;
  }

  public void SetCostumeTex(Texture2D[] costume)
  {
    this._costume = costume;
  }

  public Texture2D[] GetCostumeTex()
  {
    return this._costume;
  }
}
