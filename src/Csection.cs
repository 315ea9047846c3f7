/*
 * Keeps a grid of rectangular cells over a fixed area of the XY plane and returns the centre of a
 * randomly chosen free cell. Initialize builds the lattice of corner points and cells and marks
 * every cell free. SetObject, SetObjectPos and Refresh then mark cells as blocked, either when a
 * position lies inside a cell or when a circle covers one of its corners. The GetRandomPos
 * overloads pick from the cells still free, and Clear or Refresh must be called to free cells
 * again, because nothing else sets them back.
 */
using UnityEngine;

public class Csection : MonoBehaviour
{
    /// <summary>
    /// Single shared instance; Awake sets it only if it is still empty.
    /// </summary>
    private static Csection					_section;
    private int								_xx;
    private int								_yy;
    private Vector3[]						_point;
    private sRect[]							_rect;
    /// <summary>
    /// Scratch list of free cell indices, reused by both GetRandomPos overloads and sized to the
    /// cell count so it can never overflow.
    /// </summary>
    private int[]							_rectTmp;
    /// <summary>
    /// Column indices that GetRandomPos(deckNo) allows for deck numbers 0 to 3.
    /// </summary>
    private int[]							_line01 = {1,2};
    private int[]							_line02 = {3,4};
    private int[]							_line03 = {5,6};
    private int[]							_line04 = {7,8};

    public static Csection	Instance										{ get { return _section; } }
    private struct sRect{
        public int[]									pointNo;
        public Vector3									pos;
        public bool										valid;
    }

    void Awake()
    {
        if(_section != null)
        {
            // A second component leaves the first as Instance and stays unregistered.
            Debug.LogWarning("Csectionは複数作成できません");
            return;
        }
        _section = this;
    }
    //=============================================================================
    void OnDestroy()
    {
        // Only the registered instance clears the static, so destroying a duplicate does not unset
        // it.
        if(_section == this) _section = null;
        _rectTmp = null;
        _rect = null;
        _point = null;
    }
    //=============================================================================
    public void Initialize(int xx, int yy)
    {
        _xx = xx;
        _yy = yy;
        int rectlen = (_xx - 1) * (_yy - 1);
        _rect = new sRect[rectlen];
        _rectTmp = new int[rectlen];
        _point = new Vector3[_xx * _yy];

        // Points span x from -315 to 315 and y from -300 to 450. For xx=yy=4, w=210 and h=250, so
        // point 5 (ix=1, jx=1) is at (-105, -50).
        float w = 630f / (_xx - 1);
        float h = 750f / (_yy - 1);
        for(int ii = 0; ii < _point.Length; ii++)
        {
            int ix = ii % _xx;
            int jx = ii / _xx;
            _point[ii] = new Vector3(w * ix + -315f, h * jx + -300f, 0f);
        }
        for (int ii = 0; ii < _rect.Length; ii++)
        {
            _rect[ii] = new sRect();
            int ix = ii % (_xx - 1);
            int jx = ii / (_xx - 1);
            _rect[ii].pointNo = new int[4];
            _rect[ii].pointNo[0] = _xx * jx + ix;
            _rect[ii].pointNo[1] = _xx * jx + (ix + 1);
            _rect[ii].pointNo[2] = _xx * (jx + 1) + (ix + 1);
            _rect[ii].pointNo[3] = _xx * (jx + 1) + ix;
            // The centre is the midpoint of the diagonal. For cell 0 above, that is the midpoint
            // of (-315,-300) and (-105,-50), which is (-210,-175).
            _rect[ii].pos = (_point[_rect[ii].pointNo[2]] - _point[_rect[ii].pointNo[0]]) * 0.5f + _point[_rect[ii].pointNo[0]];
        }
        Clear();
    }
    //=============================================================================
    private bool CheckCircle(Vector3 pos, float radius, int pointNo)
    {
        bool            ret = false;

        Vector3         tmpPos = pos - _point[pointNo];
        // Distance is measured in the XY plane only, and a point exactly at radius counts as
        // outside.
        tmpPos.z = 0f;
        if (tmpPos.magnitude < radius)
            ret = true;

        return ret;
    }
    //=============================================================================
    private bool CheckCircle(int objectID, int pointNo)
    {
        bool ret = false;
        Cobject obj = CobjectManager.Instance.GetObject(objectID);
        int r_count = obj.GetRadiusCount();
        // When the object has several radii, entry 0 is skipped and only the others are tested.
        int start = r_count > 1 ? 1 : 0;

        for (int ii = start; ii < r_count; ii++)
        {
            if (CheckCircle(obj.GetPosition() + obj.GetRadiusOffset(ii), obj.GetRadius2(ii), pointNo))
            {
                ret = true;
                break;
            }
        }
        return ret;
    }
    //=============================================================================
    private bool CheckInnerRect(Vector3 pos, int rectNo)
    {
        bool            ret = true;
        for (int ii = 0; ii < _rect[rectNo].pointNo.Length; ii++)
        {
            Vector3 tmp1 = pos - _point[_rect[rectNo].pointNo[ii]];
            Vector3 tmp2 = _point[_rect[rectNo].pointNo[(ii + 1) % 4]] - _point[_rect[rectNo].pointNo[ii]];
            tmp1.z = 0f;
            tmp2.z = 0f;
            if(Vector3.Cross(tmp1, tmp2).z > 0f)
            {
                ret = false;
                break;
            }
        }
        return ret;
    }
    //=============================================================================
    private void CheckRect(int objectID, int rectNo)
    {
        Cobject obj = CobjectManager.Instance.GetObject(objectID);
        // A cell is blocked if the object's position is inside it. Failing that, it is blocked if
        // one of the object's circles covers any corner.
        if (CheckInnerRect(obj.GetPosition(), rectNo))
        {
            _rect[rectNo].valid = false;
        } 
        else 
        {
            for (int ii = 0; ii < _rect[rectNo].pointNo.Length; ii++)
            {
                if (CheckCircle(objectID, _rect[rectNo].pointNo[ii]))
                {
                    _rect[rectNo].valid = false;
                    break;
                }
            }
        }
    }
    //=============================================================================
    public void SetObject(int objectID)
    {
        Cobject obj = CobjectManager.Instance.GetObject(objectID);
        // Objects that are missing, not targets or flagged no-hit block nothing.
        if (obj == null || !obj.IsTarget() || obj.IsNoHit())
            return;
        
        for (int ii = 0; ii < _rect.Length; ii++)
        {
            CheckRect(objectID, ii);
        }
    }
    //=============================================================================
    private void CheckRect(Vector3 pos, float radius, int rectNo)
    {
        // Same test as the objectID overload, using one explicit circle instead of the object's
        // radii.
        if (CheckInnerRect(pos, rectNo))
        {
            _rect[rectNo].valid = false;
        }
        else
        {
            for (int ii = 0; ii < _rect[rectNo].pointNo.Length; ii++)
            {
                if (CheckCircle(pos, radius, _rect[rectNo].pointNo[ii]))
                {
                    _rect[rectNo].valid = false;
                    break;
                }
            }
        }
    }
    //=============================================================================
    public void SetObjectPos(Vector3 pos, float radius)
    {
        for (int ii = 0; ii < _rect.Length; ii++)
        {
            CheckRect(pos, radius, ii);
        }
    }
    //=============================================================================
    public void Clear()
    {
        for (int ii = 0; ii < _rect.Length; ii++)
        {
            _rect[ii].valid = true;
        }
    }
    //=============================================================================
    public void Refresh()
    {
        Clear();
        // Frees all cells, then re-blocks them from object IDs 0 to 131.
        for(int ii = 0; ii < 132; ii++)
            SetObject(ii);
    }
    //=============================================================================
    public Vector3 GetRandomPos()
    {
        int         no;
        int         tmpcnt = 0;

        for (no = 0; no < _rect.Length; no++)
        {
            if (_rect[no].valid)
            {
                _rectTmp[tmpcnt] = no;
                tmpcnt++;
            }
        }
        Vector3     ret = Vector3.zero;
        // Random.Range with ints excludes the upper bound, so rd indexes only the filled part of
        // _rectTmp.
        if (tmpcnt > 0)
        {
            int rd = Random.Range(0, tmpcnt);
            ret = _rect[_rectTmp[rd]].pos;
        } else
        {
            int rd = Random.Range(0, _rect.Length);
            ret = _rect[rd].pos;
        }

        return ret;
    }
    //=============================================================================
    private bool CheckLine(int[] line, int lineNo)
    {
        bool        ret = false;
        // A null list accepts every column. Deck numbers outside 0 to 3 therefore place no column
        // restriction.
        if (line == null)
            return true;
        for (int ii = 0; ii < line.Length; ii++)
        {
            if(line[ii] == lineNo)
            {
                ret = true;
                break;
            }
        }
        return ret;
    }
    //=============================================================================
    public Vector3 GetRandomPos(int deckNo)
    {
        int[] line = null;
        switch (deckNo)
        {
            case 0: line = _line01; break;
            case 1: line = _line02; break;
            case 2: line = _line03; break;
            case 3: line = _line04; break;
        }
        int no;
        int tmpcnt = 0;

        // Skips the first and last _xx*2 cell indices. The column is no % (_xx-1) because cells
        // are xx-1 wide.
        for (no = _xx * 2; no < _rect.Length - _xx * 2; no++)
        {
            int ix = no % (_xx - 1);
            if (!CheckLine(line, ix))
                continue;

            if (_rect[no].valid)
            {
                _rectTmp[tmpcnt] = no;
                tmpcnt++;
            }
        }
        Vector3     ret = Vector3.zero;
        if (tmpcnt > 0)
        {
            int rd = Random.Range(0, tmpcnt);
            ret = _rect[_rectTmp[rd]].pos;
        } 
        else 
        {
            int rd = Random.Range(0, _rect.Length);
            ret = _rect[rd].pos;
        }

        return ret;
    }
}
