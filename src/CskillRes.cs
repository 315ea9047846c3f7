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
  }

  public GameObject[] effect
  {
    get { return this._effect; }
  }

  public float effFrame
  {
    get { return this._effFrame; }
  }

  public float fadeTime
  {
    get { return this._fadeTime; }
  }

  public float zOffs
  {
    get { return this._zOffs; }
  }

  public CsoundResourcesCri sound
  {
    get { return this._sound; }
  }

  public Sprite[] sprite
  {
    get { return this._sprite; }
  }
}
