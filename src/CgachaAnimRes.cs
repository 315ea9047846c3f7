/*
 * Holds serialized animation data for a Unity component: an object list, timed entries, motion
 * text assets and a sound resource, each exposed by a property. System is imported for the
 * Serializable attribute on the nested entry class.
 */
using System;
using UnityEngine;

public class CgachaAnimRes : MonoBehaviour
{
  public enum eType
  {
    objectt,
    trgger,
    sound,
    live2d,
    ae,
    num,
  }

  /// <summary>
  /// Serializable so Unity stores the _animData array with the component; each entry carries a
  /// frame range, an object index list, play states, transform tweaks, five weight tables and sound
  /// indices.
  /// </summary>
  [Serializable]
  public class CgAnimData
  {
    public int[] objIdx_list;
    public string[] play_state;
    public int start_frame;
    public int end_frame;
    public int trigger;
    public int type;
    public bool end_active;
    public short rot_z;
    public int live2d_charaID;
    public int live2d_costumeID;
    public int motion_idx;
    public Vector3 offset;
    public Vector2 scale;
    public string cmd;
    public short lot_group;
    public int[] weight_table1;
    public int[] weight_table2;
    public int[] weight_table3;
    public int[] weight_table4;
    public int[] weight_table5;
    public int[] soundIdx;
    public bool loop;
    public int assetIdx;
    public int not_underIdx;
    public int orderNo;
  }

  [SerializeField]
  private GameObject[] _objList;
  [SerializeField]
  private CgAnimData[] _animData;
  [SerializeField]
  private TextAsset[] _motionList;
  [SerializeField]
  private CsoundResourcesCri _sound;

  public GameObject[] ObjList
  {
    get
    {
      return this._objList;
    }
    set
    {
      this._objList = value;
    }
  }

  public CgAnimData[] AnimData
  {
    get
    {
      return this._animData;
    }
    set
    {
      this._animData = value;
    }
  }

  public TextAsset[] motionList
  {
    get
    {
      return this._motionList;
    }
    set
    {
      this._motionList = value;
    }
  }

  public CsoundResourcesCri Sound
  {
    get
    {
      return this._sound;
    }
    set
    {
      this._sound = value;
    }
  }
}
