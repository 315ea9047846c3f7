/*
 * Keeps gift entries in a singleton CgiftBox built on CsortBox, where each entry holds a unique
 * ID, a gift ID and a count. Initialize creates the box once and Terminate destroys it, so
 * Instance is null outside that window. CompareSort supplies the per-pair ordering by unique ID.
 */
using UnityEngine;

public class CgiftParam
{
    private long _uniqueID;
    private int _giftID;
    private int _count;

    public long uniqueID
    {
        get { return _uniqueID; }
        set { _uniqueID = value; }
    }
    public int giftID
    {
        get { return _giftID; }
        set { _giftID = value; }
    }
    public int count
    {
        get { return _count; }
        set { _count = value; }
    }

    static public bool IsParam(long id)
    {
        return false;
    }

    static public elrinex.entity.GiftData GetParam(long id)
    {
        return null;
    }

    static public void AddParam(long id, elrinex.entity.GiftData data)
    {
    }
}

public class CgiftBox : CsortBox<CgiftParam>
{
    public enum eSort
    {
        non = -1,
        id = 0x00,
    }

    /// <summary>
    /// Numbering starts at 1, so greadSuccess, rare and rainbow take 2, 3 and 4.
    /// </summary>
    public enum eType
    {
        key = 0x1,
        greadSuccess,
        rare,
        rainbow
    }

    private static CgiftBox _giftBox;
    public static CgiftBox Instance { get { return _giftBox; } }

    /// <summary>
    /// Builds and sets up the singleton only on the first call; later calls keep the existing box.
    /// </summary>
    public static void Initialize()
    {
        if (_giftBox == null)
        {
            _giftBox = new CgiftBox();
            _giftBox.Create();
        }
    }

    /// <summary>
    /// Destroys the box and nulls the reference, so Instance is null until Initialize runs again.
    /// </summary>
    public static void Terminate()
    {
        if (_giftBox != null)
        {
            _giftBox.Destroy();
            _giftBox = null;
        }
    }

    public override void Create(){
        base.Create();
    }

    public override void AddParam(CgiftParam param, long giftId)
    {
        base.AddParam(param, giftId);
    }

    public void FullOpen()
    {
    }

    protected override int CompareSort(CgiftParam param1, CgiftParam param2, int sortType)
    {
        int value = 0;
        // A sortType of 0 orders by ascending uniqueID. Every other value, including -1, returns 0
        // and treats the two gifts as equal.
        eSort sort = (eSort)sortType;

        switch (sort)
        {
            case eSort.id:
                value = param1.uniqueID.CompareTo(param2.uniqueID);
                break;
            default:
                break;
        }

        return value;
    }
}
