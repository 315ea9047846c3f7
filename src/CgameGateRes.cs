using UnityEngine;

/// <summary>
/// Gate (stage) assets. objects 0 to 3 are the backgrounds, 4 and 5 the expectation objects and
/// an optional 6 a fifth background; the rest sets how the backgrounds are placed, drawn and
/// tinted.
/// </summary>
public class CgameGateRes : MonoBehaviour
{
  [SerializeField]
  private GameObject[] _objects;
  [SerializeField]
  private Vector3[] _fixedBgPos;
  [SerializeField]
  private float[] _bgScale;
  [SerializeField]
  private Color _bgColor = Color.white;
  [SerializeField]
  private Material[] _materials;

  public GameObject[] objects
  {
    get { return this._objects; }
  }

  public Vector3[] fixedBgPos
  {
    get { return this._fixedBgPos; }
  }

  public float[] bgScale
  {
    get { return this._bgScale; }
  }

  public Color bgColor
  {
    get { return this._bgColor; }
  }

  public Material[] materials
  {
    get { return this._materials; }
  }
}
