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
    set { this._objects = value; }
  }

  public Vector3[] fixedBgPos
  {
    get { return this._fixedBgPos; }
    set { this._fixedBgPos = value; }
  }

  public float[] bgScale
  {
    get { return this._bgScale; }
    set { this._bgScale = value; }
  }

  public Color bgColor
  {
    get { return this._bgColor; }
    set { this._bgColor = value; }
  }

  public Material[] materials
  {
    get { return this._materials; }
    set { this._materials = value; }
  }
}
