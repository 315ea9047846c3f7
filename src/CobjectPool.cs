/*
 * Base component that pools GameObjects in a fixed slot array. Prefabs are registered in a
 * dictionary keyed by resource number: the serialized _res from key 0, plus Cresources sets at
 * their offsets. In static mode a subclass pre-instantiates slots with CreateObject and then turns
 * them on and off by group with ActiveObject and InactiveObject. In dynamic mode CreateDynamic
 * instantiates on demand and may evict an active object of lower priority. With swap the array is
 * doubled and slot n is paired with n plus half. The Unity callbacks forward to the virtual Init,
 * Begin, Run, LateRun and Term hooks.
 */
using System.Collections.Generic;
using UnityEngine;

public class CobjectPool : MonoBehaviour {
    [SerializeField] protected GameObject _world;
    [SerializeField] protected GameObject[] _res;

    protected Dictionary<int, GameObject> _dic;

    /// <summary>
    /// count is the number of LateUpdate frames a slot has spent active and is used to pick the
    /// oldest for eviction. z is a depth spread over zMin–zMax by creation order. group is the
    /// matching key in static mode.
    /// </summary>
    protected struct sObject{
        public GameObject obj;
        public int priority;
        public uint count;
        public float z;
        public bool active;
        public int group;
    };
    protected bool _pause;
    protected float _speed;

    protected float _zMin;
    protected float _zMax;

    protected sObject[] _obj;
    /// <summary>
    /// This cycles through 0 to Length - 1 and sets the depth of the next instance.
    /// </summary>
    protected int _objectCount;
    protected bool _swap;
    protected bool _dynamic;

    public void AddResources(Cresources resources)
    {
        AddResources(resources.GetOffset(), resources.GetResources());
    }

    public void AddResources(int offs, GameObject[] objects)
    {
        if(objects == null) {
            return;
        }

        for(int idx = 0; idx < objects.Length; idx++) {
            AddResource(idx + offs, objects[idx]);
        }
    }

    public void AddResource(int offs, GameObject obj)
    {
        if(obj == null) {
            return;
        }

        // An existing key wins: a later resource with the same number is ignored, not replaced.
        if(_dic.ContainsKey(offs) == true) {
            return;
        }

        _dic.Add(offs, obj);
    }

    public void RemoveResources(Cresources resources)
    {
        RemoveResources(resources.GetOffset(), resources.GetResources());
    }

    public void RemoveResources(int offs, GameObject[] objects)
    {
        if(objects == null) {
            return;
        }

        for(int idx = 0; idx < objects.Length; idx++) {
            RemoveResource(idx + offs, objects[idx]);
        }
    }

    public void RemoveResource(int offs, GameObject obj)
    {
        if(obj == null) {
            return;
        }

        // The entry is removed only if it still holds this exact object, so removing one set does
        // not drop another set's prefab that took the same key.
        if(_dic.ContainsKey(offs) && _dic[offs] == obj) {
            _dic.Remove(offs);
        }
    }

    public int GetResourceCount()
    {
        return _dic.Count;
    }

    protected virtual int InitObjectPool(
        int max,
        float zMin,
        float zMax,
        bool swap = false,
        bool dynamic = false)
    {
        _zMin = zMin;
        _zMax = zMax;
        _swap = swap;
        if(_swap) {
            // Swap doubles the slots: max 8 becomes 16, and slots 8–15 pair with 0–7. The returned
            // value is the real slot count.
            max <<= 1;
        }
        _dynamic = dynamic;

        _obj = new sObject[max];
        for(int o = 0; o < _obj.Length; o++) {
            _obj[o] = new sObject();
        }

        return max;
    }

    protected virtual void InstanceTrigger(int objNo)
    {

    }

    protected virtual void InactiveTrigger(int objNo)
    {

    }

    /// <summary>
    /// value is the priority in dynamic mode and the group in static mode. Negative values are
    /// rejected.
    /// </summary>
    private int GetEmptyObjectID(int value)
    {
        if(value < 0) {
            return -1;
        }

        int n;
        int objNo = -1;
        int o = _obj.Length;

        if(_swap) {
            o >>= 1;
            if(_dynamic) {
                for(n = 0; n < o; n++) {
                    // With swap, a slot counts as free only when both it and its partner are
                    // inactive.
                    if(_obj[n].active == false && _obj[n + o].active == false) {
                        objNo = n;
                        break;
                    }
                }
            } else {
                int g = value;

                for(n = 0; n < o; n++) {
                    if(_obj[n].group == g && _obj[n].active == false && _obj[n + o].active == false) {
                        objNo = n;
                        break;
                    }
                }
            }

            // When nothing is free, an active object is evicted. Dynamic mode takes the lowest
            // priority among active objects, and only if it is no higher than the request, then
            // the slot with the largest count at that priority. For example, priorities 2, 5, 2
            // with counts 10, 3, 40 and a request of 3 give p 2 and evict the count-40 slot.
            // Static mode takes the largest count within the same group. Slots with count 0 are
            // never chosen, since c starts at 0.
            if(objNo == -1) {
                if(_dynamic) {
                    int p = -1;
                    for(n = 0; n < _obj.Length; n++) {
                        if(_obj[n].active == true) {
                            if(p == -1 || _obj[n].priority < p) {
                                p = _obj[n].priority;
                            }
                        }
                    }

                    if(p != -1 && p <= value) {
                        uint c = 0;
                        for(n = 0; n < _obj.Length; n++) {
                            if(_obj[n].active == true) {
                                if(p == _obj[n].priority) {
                                    if(c < _obj[n].count) {
                                        c = _obj[n].count;
                                        objNo = n;
                                    }
                                }
                            }
                        }
                    }
                } else {
                    int g = value;
                    uint c = 0;
                    for(n = 0; n < _obj.Length; n++) {
                        if(_obj[n].active == true) {
                            if(g == _obj[n].group) {
                                if(c < _obj[n].count) {
                                    c = _obj[n].count;
                                    objNo = n;
                                }
                            }
                        }
                    }
                }

                // The evicted slot is deactivated (and destroyed in dynamic mode), and its partner
                // in the other half is returned: with 16 slots, evicting 3 returns 11 and evicting
                // 11 returns 3.
                if(objNo != -1) {
                    InactiveTrigger(objNo);
                    _obj[objNo].active = false;
                    if(_dynamic){
                        Destroy(objNo);
                    }

                    if(objNo < o) {
                        objNo += o;
                    } else {
                        objNo -= o;
                    }
                }
            }
        } else {
            // Without swap nothing is evicted: the result is -1 when no slot is free.
            if(_dynamic) {
                for(n = 0; n < o; n++) {
                    if(_obj[n].active == false) {
                        objNo = n;
                        break;
                    }
                }
            } else {
                int g = value;
                for(n = 0; n < o; n++) {
                    if(_obj[n].group == g && _obj[n].active == false) {
                        objNo = n;
                        break;
                    }
                }
            }
        }

        return objNo;
    }

    private int InstanceObject(int objNo, GameObject resource, int priority, int group)
    {
        // A slot that already holds an instance is refused with -1.
        if(_obj[objNo].obj != null) {
            return -1;
        }

        if(resource == null) {
            return -1;
        }

        _obj[objNo].obj = Instantiate(resource) as GameObject;
        if(_world != null) {
            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent.
            _obj[objNo].obj.transform.SetParent(_world.transform, false);
        }

        // The trigger runs before z, priority, group and count are written for this slot.
        InstanceTrigger(objNo);

        // Depth example: zMin 0, zMax 10, 4 slots and _objectCount 2 give t 0.5, so z is 5. The
        // counter wraps, so depths repeat after one instance per slot.
        float t = Clerp.Lerp(_objectCount, _obj.Length);
        _obj[objNo].z = (_zMax - _zMin) * t + _zMin;
        _obj[objNo].priority = priority;
        _obj[objNo].group = group;
        _obj[objNo].count = 0;

        _objectCount++;
        _objectCount %= _obj.Length;

        return objNo;
    }

    protected int CreateObject(int objNo, int resNo = 0, int group = 0)
    {
        if(_dic == null || _dic.ContainsKey(resNo) == false) {
            return -1;
        }

        return CreateObject(objNo, _dic[resNo], group);
    }

    protected int CreateObject(int objNo, GameObject resource, int group)
    {
        if(_dynamic) {
            return -1;
        }

        if(_swap)
        {
            int o = _obj.Length >> 1;
            // With swap the partner copy is made first, with the same resource and group. Only the
            // lower-half index is returned.
            InstanceObject(objNo + o, resource, 0, group);
        }

        // Static objects always get priority 0.
        objNo = InstanceObject(objNo, resource, 0, group);

        return objNo;
    }

    protected int ActiveObject(int group)
    {
        if(_dynamic) {
            return -1;
        }

        int objNo = GetEmptyObjectID(group);
        // Activation needs an instance already made in that slot by CreateObject.
        if(objNo == -1 || _obj[objNo].obj == null) {
            return -1;
        }

        _obj[objNo].active = true;
        // Resetting count makes eviction order count from activation, not from creation.
        _obj[objNo].count = 0;
        return objNo;
    }

    protected void InactiveObject(int objNo)
    {
        if(_dynamic) {
            return;
        }

        InactiveTrigger(objNo);

        // The GameObject is kept here; only the active flag changes after the trigger.
        _obj[objNo].active = false;
    }

    protected int CreateDynamic(int resNo, int priority = 0)
    {
        if(_dic == null || _dic.ContainsKey(resNo) == false) {
            return -1;
        }
        return CreateDynamic(_dic[resNo], priority);
    }

    protected int CreateDynamic(GameObject resource, int priority)
    {
        if(_dynamic == false) {
            return -1;
        }

        // Dynamic objects always get group 0.
        int objNo = GetEmptyObjectID(priority);
        if(objNo != -1) {
            objNo = InstanceObject(objNo, resource, priority, 0);
            if(objNo != -1) {
                _obj[objNo].active = true;
            }
        }

        return objNo;
    }

    public void Destroy(int objNo)
    {
        // The trigger runs even for an empty slot, before the instance is destroyed.
        InactiveTrigger(objNo);

        if(_obj[objNo].obj != null) {
            Destroy(_obj[objNo].obj);
            _obj[objNo].obj = null;
            _obj[objNo].active = false;
        }
    }

    public virtual void DestroyAll()
    {
        if(_obj != null) {
            for(int o = 0; o < _obj.Length; o++) {
                Destroy(o);
            }
        }
    }

    public virtual void SetPause(bool pause)
    {
        _pause = pause;
    }
    public bool GetPause()
    {
        return _pause;
    }

    public virtual void SetSpeed(float speed)
    {
        _speed = speed;
    }
    public float GetSpeed()
    {
        return _speed;
    }

    void Awake()
    {
        // The dictionary exists from Awake, before Init, so resources can be added from Init
        // onward.
        _dic = new Dictionary<int, GameObject>();
        if(_res != null && _res.Length > 0) {
            AddResources(0, _res);
        }

        _pause = false;
        _speed = 1.0f;

        Init();
    }

    void Start()
    {
        Begin();
    }

    void OnDestroy()
    {
        // Subclass teardown runs before every slot is destroyed.
        Term();
        DestroyAll();
    }

    void Update()
    {
        Run();
    }

    void LateUpdate()
    {
        // This runs after all Update calls, so each active slot ages by one per frame.
        for(int o = 0; o < _obj.Length; o++) {
            if(_obj[o].active == false) {
                continue;
            }
            _obj[o].count++;
        }

        LateRun();
    }

    protected virtual void Init()
    {

    }

    protected virtual void Begin()
    {

    }

    protected virtual void Term()
    {

    }

    protected virtual void Run()
    {

    }

    protected virtual void LateRun()
    {

    }
}
