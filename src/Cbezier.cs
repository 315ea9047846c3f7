/*
 * Builds a polyline that follows a path through the ordered CbezierCtrl points, then returns
 * positions along it by fraction of total length. CreatePoint adds the first point's position. For
 * each curved segment it adds points sampled from a cubic Bezier built from the two points and
 * their handles; for each straight segment it adds the next point. Then it stores every piece's
 * length, direction and share of the whole. GetPosition walks those shares. Null entries in _list
 * are skipped. Once points exist, CreatePoint does nothing until DestroyPoint clears them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ベジエ曲線を描く拡張クラス
/// </summary>
[ExecuteInEditMode]
public class Cbezier : MonoBehaviour
{
    //=========================================================
    // 定義
    //=========================================================
    private struct sPoint
    {
        /// <summary>
        /// pos is a vertex, and dir and length describe the piece to the next vertex. rate is that
        /// piece's share of the whole length; the last vertex keeps length and rate at 0.
        /// </summary>
        public Vector3  pos;        // 移動先
        public Vector3  dir;        // 移動方向
        public float    length;     // 移動距離
        public float    rate;       // 率
    }

    //=========================================================
    // 変数
    //=========================================================
    [SerializeField]
    private List<CbezierCtrl>   _list;          // コントローラー（編集時付け外し可能とする為public）
    private bool                _draw=false;    // 描画中フラグ（trueの場合はRun時に再生成しない）
    [SerializeField]
    [HideInInspector]
    private int                 _dummy;
    /// <summary>
    /// Capacity of _point, which sets the limit on vertices.
    /// </summary>
    private const int           cPointMax = 100;
    private sPoint[]            _point;
    private int                 _count;
    [SerializeField]
    private bool                _guide=true;    // エディタ上線はただしくガイドがひかれているか

    //=========================================================
    // 関数
    //=========================================================
    public void SetDraw( bool draw )
    {
        _draw = draw;
    }

    public void SetGuide( bool guide )
    {
        _guide = guide;
    }

    public bool GetGuide()
    {
        return _guide;
    }

    public void AppendCtrl( CbezierCtrl ctrl )
    {
        _list.Add(ctrl);
        // SetParent with false keeps the control's local values, so its world position becomes
        // relative to this object.
        ctrl.gameObject.transform.SetParent( gameObject.transform, false );
    }

    public void InsertCtrl( int index, CbezierCtrl ctrl )
    {
        _list.Insert(index, ctrl);
        ctrl.gameObject.transform.SetParent( gameObject.transform, false );
    }

    public int GetCtrlIndex( CbezierCtrl ctrl )
    {
        // Stays -1 when ctrl is not in the list.
        int index = -1;
        for( int i=0; i<_list.Count; ++i )
        {
            if( _list[i]==ctrl )
            {
                index = i;
                break;
            }
        }
        return index;
    }

    // ポイントを作る
    public void CreatePoint()
    {
        // Existing points are kept even if controls have moved since; DestroyPoint must be called
        // first to rebuild.
        if( _point!=null )
        {
            return;
        }
        _count = 0;
        int i;
        int ctrlCount = 0;  // ポイントの数
        for( i=0; i<_list.Count; ++i )
        {
            if( _list[i]!=null )
            {
                ctrlCount++;
            }
        }
        // With no valid control, no points are built and _point stays null, so a later call tries
        // again.
        if( ctrlCount==0 )
        {
            return;
        }

        _point = new sPoint[cPointMax];

        // 配置ポイント数を合計100が限度として制限する
        int getCtrlCount = 0;
        int curveCount = 0;
        int ptNo=0;
        int regPointCount=0;
        int insertCount=0;
        for( i=0; i<_list.Count; ++i )
        {
            if( _list[i]!=null )
            {
                // 直線では接続専用移動分が不要
                if( _list[i].GetLinear()==false )
                {
                    curveCount++;
                }
                getCtrlCount++;
            }
            // Counts every non-null control, the last one included. With four curved controls,
            // curveCount is 4, regPointCount is -1 and insertCount is 100/4 = 25, giving 1 + 3*25
            // = 76 vertices.
            if( getCtrlCount>=ctrlCount )
            {
                break;
            }
        }
        // 終点は直線で決め打ち登録する 0=no,1=yes
        regPointCount = ctrlCount - 1 - curveCount;
        if( curveCount!=0 )
        {
            insertCount = ((cPointMax-1)-regPointCount) / curveCount;
            if( insertCount>30 )
            {
                // Caps samples per curved segment. Two curved controls would give 100/2 = 50,
                // which is cut to 30.
                insertCount=30;
            }
        }       

        Vector3[]   sample = new Vector3[4];
        // 中継点を決める
        for( i=0; i<(_list.Count-1); ++i )
        {
            if( _list[i]==null )
            {
                continue;
            }
            // 始点終点は必ず登録する
            // 始点と次ポイントの間
            CbezierCtrl next=null;
            // The segment runs to the next non-null control, skipping nulls in between.
            for( int j=i+1; j<_list.Count; ++j )
            {
                if( _list[j] != null )
                {
                    next = _list[j];
                    break;
                }
            }
            if( next==null )
            {
                break;
            }
            // Cubic control polygon: this point, its handle 1, the next point's handle 0, then the
            // next point.
            sample[0] = _list[i].GetPosition();
            sample[1] = _list[i].GetCtrlPosition(1);
            sample[2] = next.GetCtrlPosition(0);
            sample[3] = next.GetPosition();
            // The path start is added once; every later segment appends only points after its own
            // start.
            if( _count==0 )
            {
                _point[_count].pos = _list[i].GetPosition();
                _count++;
            }
            if( !_list[i].GetLinear() )
            {
                for( int j=1; j<=insertCount; ++j )
                {
                    float   rate = Clerp.Lerp(j, insertCount);
                    _point[_count].pos = BezierSample( sample, rate );
                    _count++;
                }
            }
            else
            {
                // A straight segment adds just its end point.
                _point[_count].pos = next.GetPosition();
                _count++;
            }
        }

        // 距離を算出する
        float   pathLength = 0.0f;
        for( i=0; i<(_count-1); ++i )
        {
            Vector3 vec = _point[i+1].pos - _point[i].pos;
            _point[i].length = vec.magnitude;
            // A zero-length piece keeps a zero direction instead of normalizing a zero vector.
            if( _point[i].length > 0.0f )
            {
                _point[i].dir = vec.normalized;
            }
            pathLength += _point[i].length;
        }
        // If the whole path has zero length, every rate stays 0.
        if( pathLength > 0.0f )
        {
            for( i=0; i<(_count-1); ++i )
            {
                _point[i].rate = _point[i].length / pathLength;
            }
        }
    }

    public void DestroyPoint()
    {
        _point = null;
    }
    
    public Vector3 GetPosition( float rate )
    {
        // Defaults to the last vertex, so a rate at or past the total returns the path end. With
        // pieces of length 3 and 1 (rates 0.75 and 0.25), rate 0.9 becomes 0.15 on the second
        // piece, 0.6 units along it.
        Vector3 pos = _point[_count-1].pos;
        for( int i=0; i<_count; ++i )
        {
            if( rate < _point[i].rate )
            {
                float   length = _point[i].length * rate / _point[i].rate;
                pos = _point[i].pos + (_point[i].dir * length);
                break;
            }
            rate -= _point[i].rate;
        }
        return pos;
    }

    //=========================================
    // unity stuff
    //=========================================
    void Awake()
    {
        if( _list == null )
        {
            _list = new List<CbezierCtrl>();
        }
    }
    void OnDestroy()
    {
        _list = null;
    }
    void Start() { }
    void Update() { }

    // 曲線を求める
    // 階乗計算
    int Factorial( int value )
    {
        if( value==0 )
        {
            return 1;
        }
        // Recursive; here it is only called with values up to 3.
        return value * Factorial(value-1);
    }
    // ブレンド計算
    float BezierBlend( int max, int no, float rate )
    {
        // Bernstein weight C(max,no) * rate^no * (1-rate)^(max-no). For max 3, no 1 and rate 0.5,
        // the weight is 3 * 0.5 * 0.25 = 0.375.
        float   bais = Factorial(no) * Factorial(max-no);
        bais = Factorial(max) / bais;
        float   irlc1 = 1.0f;
        float   irlc2 = 1.0f;
        for( int i=1; i<=no; ++i )
        {
            irlc1 *= rate;
        }
        rate = 1.0f - rate;
        for( int i=1; i<=max-no; ++i )
        {
            irlc2 *= rate;
        }
        return bais * irlc1 * irlc2;
    }
    // 曲線位置を求める
    Vector3 BezierSample( Vector3[] ctrl, float rate )
    {
        Vector3 pos = Vector3.zero;
        {
            // Four control points give max 3, a cubic curve.
            int     max = ctrl.Length - 1;
            int     i;
            float   blend;
            Vector3 vec;
            for( i=0; i<=max; ++i )
            {
                blend = BezierBlend( max, i, rate );
                vec = ctrl[i]*blend;
                pos = pos + vec;
            }
        }
        return pos;
    }
};
