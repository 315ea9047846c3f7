using UnityEngine;

/// <summary>
/// Lines a character says, indexed by the talk kind of the manager that uses them (several random
/// variants per kind, see CtalkManager and CcutinManager).
/// </summary>
public class CtalkResources : MonoBehaviour
{
  [SerializeField]
  private string[] _talk;

  public string[] talk
  {
    get { return this._talk; }
  }
}
