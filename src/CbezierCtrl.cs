/*
 * Marks one point of a Cbezier path. Its own position is the vertex, the objects in _ctrl act as
 * handles that shape the curve, and _linear makes the segment that starts here a straight line.
 */
using UnityEngine;

/// <summary>
/// ベジエ曲線を描くためのポイント
/// </summary>
public class CbezierCtrl : MonoBehaviour
{
    [SerializeField]
    private GameObject[]    _ctrl;      // コントローラー
    [SerializeField]
    private bool            _linear;    // true:中継地点を通る　false:ベジエ曲線

    public void SetCtrlArray( GameObject[] ctrl )
    {
        _ctrl = ctrl;
    }

    public void SetLinear( bool linear )
    {
        _linear = linear;
    }

    public bool GetLinear()
    {
        return _linear;
    }

    public Vector3 GetPosition()
    {
        return gameObject.transform.position;
    }

    public Vector3 GetCtrlPosition( int ctrlNo )
    {
        Vector3 pos = GetPosition();
        // A null handle falls back to this point's own position. Cbezier reads only indexes 0 and
        // 1.
        if( _ctrl[ctrlNo]!=null )
        {
            pos = _ctrl[ctrlNo].gameObject.transform.position;
        }
        return pos;
    }

    //=========================================
    // unity stuff
    //=========================================
    void Awake() { }
    void Start() { }
    void Update() { }
};
