/*
 * Keeps orb entries in one sortable singleton container. CorbParam pairs a unique ID with an orb
 * ID, and CorbBox builds on CsortBox and overrides its CompareSort ordering hook. Call Initialize
 * before using Instance, because Instance stays null until then. Terminate destroys the box, and a
 * later Initialize then builds a new one.
 */
using UnityEngine;

public class CorbParam
{
    private long _uniqueID;
    private long _orbID;

    public long uniqueID
    {
        get { return _uniqueID; }
        set { _uniqueID = value; }
    }
    public long orbID
    {
        get { return _orbID; }
        set { _orbID = value; }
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

public class CorbBox : CsortBox<CorbParam>
{
    public enum eSort
    {
        non = -1,
        id = 0x00,
    }

    private static CorbBox _giftBox;
    public static CorbBox Instance { get { return _giftBox; } }

    /// <summary>
    /// Creates and sets up the box only when none exists, so repeated calls keep the first
    /// instance.
    /// </summary>
    public static void Initialize()
    {
        if (_giftBox == null)
        {
            _giftBox = new CorbBox();
            _giftBox.Create();
        }
    }

    /// <summary>
    /// Destroys the box and clears the reference, so Instance returns null until Initialize runs
    /// again.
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

    public override void AddParam(CorbParam param, long orbId)
    {
        base.AddParam(param, orbId);
    }

    public void FullOpen()
    {
    }

    protected override int CompareSort(CorbParam param1, CorbParam param2, int sortType)
    {
        int value = 0;
        // Only eSort.id gives an order, by ascending uniqueID, so 3 comes before 7. Any other
        // value, including non, leaves 0 and the pair counts as equal.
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
