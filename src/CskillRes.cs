using UnityEngine;

/// <summary>
/// A god's skill assets: the skill GUI object, its effects (started effFrame frames into the
/// skill, zOffs in front), the fade time handed to the fade delegate, sounds (eSound.voice and
/// eSound.gimmick) and sprites.
/// </summary>
public class CskillRes : MonoBehaviour
{
  [SerializeField]
  private GameObject _skill;
  [SerializeField]
  private GameObject[] _effect;
  [SerializeField]
  private float _effFrame;
  [SerializeField]
  private float _fadeTime;
  [SerializeField]
  private float _zOffs;
  [SerializeField]
  private CsoundResourcesCri _sound;
  [SerializeField]
  private Sprite[] _sprite;

  public GameObject skill
  {
    get { return this._skill; }
    set { this._skill = value; }
  }

  public GameObject[] effect
  {
    get { return this._effect; }
    set { this._effect = value; }
  }

  public float effFrame
  {
    get { return this._effFrame; }
    set { this._effFrame = value; }
  }

  public float fadeTime
  {
    get { return this._fadeTime; }
    set { this._fadeTime = value; }
  }

  public float zOffs
  {
    get { return this._zOffs; }
    set { this._zOffs = value; }
  }

  public CsoundResourcesCri sound
  {
    get { return this._sound; }
    set { this._sound = value; }
  }

  public Sprite[] sprite
  {
    get { return this._sprite; }
    set { this._sprite = value; }
  }
}
