using UnityEngine;

/// <summary>
/// An enemy as shown in menus: its 3D model, motion, material and name sprite.
/// </summary>
public class CmenuEnemyRes : MonoBehaviour
{
  [SerializeField]
  private CmodelCtrl _model;
  [SerializeField]
  private RuntimeAnimatorController _motion;
  [SerializeField]
  private Material _material;
  [SerializeField]
  private Sprite _name;

  public CmodelCtrl model
  {
    get { return this._model; }
  }

  public RuntimeAnimatorController motion
  {
    get { return this._motion; }
  }

  public Material material
  {
    get { return this._material; }
  }

  /// <summary>
  /// The name plate sprite; hides the object's name.
  /// </summary>
  public new Sprite name
  {
    get { return this._name; }
  }
}
