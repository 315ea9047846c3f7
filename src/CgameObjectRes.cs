using UnityEngine;
using ResourceRepository;

/// <summary>
/// Battle object assets, assigned in the inspector: GUI and 3D model, motion, hit outline,
/// effects, shot emitters, routes, sounds, sprites and talk lines. attack has one entry per attack pattern
/// of the model (five), seq the motion-timed actions.
/// </summary>
public class CgameObjectRes : MonoBehaviour
{
  /// <summary>
  /// Per attack pattern: route, its time and the attack type.
  /// </summary>
  [System.Serializable]
  public class Cattack
  {
    public int routeNo;
    public float routeTime;
    public int attackType;
  }

  /// <summary>
  /// Gimmick display: intervals and which effects are drawn.
  /// </summary>
  [System.Serializable]
  public class CgimmickParam
  {
    public float[] interval;
    public bool[] draw;
  }

  [SerializeField]
  private CguiObject _ae;
  [SerializeField]
  private CmodelCtrl _model;
  [SerializeField]
  private RuntimeAnimatorController _motion;
  [SerializeField]
  private Material _material;
  [SerializeField]
  private Cattack[] _attack;
  [SerializeField]
  private Cseq _seq;
  [SerializeField]
  private ChitRes _hitRes;
  [SerializeField]
  private GameObject[] _effect;
  [SerializeField]
  private CshotEmitter[] _emitter;
  [SerializeField]
  private Cbezier[] _routes;
  [SerializeField]
  private CsoundResourcesCri _sound;
  [SerializeField]
  private Sprite[] _sprite;
  [SerializeField]
  private CgimmickParam _gimmickParam;
  [SerializeField]
  private CtalkResources[] _talkRes;

  public CguiObject ae
  {
    get { return this._ae; }
  }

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

  public Cattack[] attack
  {
    get { return this._attack; }
  }

  public Cseq seq
  {
    get { return this._seq; }
  }

  public ChitRes hitRes
  {
    get { return this._hitRes; }
  }

  public GameObject[] effect
  {
    get { return this._effect; }
  }

  public CshotEmitter[] emitter
  {
    get { return this._emitter; }
  }

  public Cbezier[] routes
  {
    get { return this._routes; }
  }

  public CsoundResourcesCri sound
  {
    get { return this._sound; }
  }

  public Sprite[] sprite
  {
    get { return this._sprite; }
  }

  public CgimmickParam gimmickParam
  {
    get { return this._gimmickParam; }
  }

  public CtalkResources[] talkRes
  {
    get { return this._talkRes; }
  }
}
