using UnityEngine;

/// <summary>
/// Actions timed on an object's motions (attack shots, effects, sounds) and the effect and sound
/// tables they index with dataNo.
/// </summary>
public class Cseq : MonoBehaviour
{
  /// <summary>
  /// One action: it fires while motionID (a CmodelCtrl.eState) plays on model modelNo, when the
  /// motion's cycle passes start, count times; seqID is an eSeq. time above 0 stops it early.
  /// </summary>
  [System.Serializable]
  public class Caction
  {
    public int seqID;
    public int motionID;
    public sbyte modelNo;
    public float start;
    public sbyte count = 1;
    public float time;
    public int dataNo = -1;
    public int boneID = -1;
    public int regionNo = -1;
    public Vector3 offs;
    public Vector3 counterOffs;
    public float degree;
    public bool target;
    public int place;
    public bool kill;
    public bool drawCount;
  }

  [SerializeField]
  private Caction[] _action;
  [SerializeField]
  private GameObject[] _effect;
  [SerializeField]
  private CsoundResourcesCri _sound;

  public Caction[] action
  {
    get { return this._action; }
  }

  public GameObject[] effect
  {
    get { return this._effect; }
  }

  public CsoundResourcesCri sound
  {
    get { return this._sound; }
  }
}
