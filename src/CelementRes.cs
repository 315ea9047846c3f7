/*
 * Exposes a serialized GameObject array on a Unity component through the Obj property.
 */
using UnityEngine;

public class CelementRes : MonoBehaviour
{
  [SerializeField]
  private GameObject[] _obj;

  public GameObject[] Obj
  {
    get
    {
      return this._obj;
    }
    set
    {
      this._obj = value;
    }
  }
}
