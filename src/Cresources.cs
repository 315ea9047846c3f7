/*
 * Holds a prefab array and a base key. CobjectPool registers each prefab under offset plus index,
 * so offset 100 gives keys 100, 101 and so on.
 */
using UnityEngine;

public class Cresources : MonoBehaviour
{
    [SerializeField] protected int _offset;
    [SerializeField] protected GameObject[] _resources;

    public void SetOffset(int offset)
    {
        _offset = offset;
    }

    public int GetOffset()
    {
        return _offset;
    }

    public void SetResources(GameObject[] resources)
    {
        _resources = resources;
    }

    public GameObject[] GetResources()
    {
        return _resources;
    }
}
