/*
 * Keeps a static registry of live sync components and uses Photon to create networked objects and
 * spawn prefabs on every client. Components join in Awake and leave in OnDestroy only while the
 * list made by Initialize exists. Otherwise Add and Remove do nothing and Instance returns null.
 */
using UnityEngine;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////

//通信同期スクリプト
// 通信させたいオブジェクトにスクリプトを設置してinit関数を呼び出すと自動的に通信処理が行われます
public class CnetworkSync : Photon.MonoBehaviour
{
    ///////////////////////////////////////////////////////////////////////

    // 同期インスタンス
    protected static List<CnetworkSync> _sync;
    // Spawn用
    protected static GameObject[] _obj;

    ///////////////////////////////////////////////////////////////////////

    // 初期化
    public static void Initialize()
    {
        // Components that ran Awake before this call stay unregistered.
        _sync = new List<CnetworkSync>();
    }
    // 終了
    public static void Terminate()
    {
        _sync = null;
    }
    public static void CreateSyncObject(string path)
    {
        // Only the master client instantiates, so the networked object is created once rather than
        // once per client.
        if (CphotonManager.Instance.masterClient)
        {
            PhotonNetwork.Instantiate(path, Vector3.zero, Quaternion.identity, 0);
        }
    }
    // 例 生成
    public static void Add(CnetworkSync sync)
    {
        if (_sync != null)
        {
            _sync.Add(sync);
        }
    }
    // 例 削除
    public static void Remove(CnetworkSync sync)
    {
        if (_sync != null)
        {
            _sync.Remove(sync);
        }
    }

    // シングルトン的
    public static CnetworkSync Instance
    {
        get
        {
            // 代表のインスタンスを返す.
            CnetworkSync cache = null;
            if (_sync != null && _sync.Count >= 1)
            {
                // The earliest registered component serves as the representative.
                cache = _sync[0];
            }
            return cache;
        }
    }

    //Spawn用の味方オブジェクトの登録
    public static GameObject[] obj
    {
        set { _obj = value; }
    }

    ///////////////////////////////////////////////////////////////////////

    //**********************
    //Spawn用関数
    public void Spawn(int objNo, Vector3 pos)
    {
        // The view ID is allocated once here and sent in the RPC so every client gives its clone
        // the same ID.
        int key = PhotonNetwork.AllocateViewID();
        photonView.RPC("SpawnOnNetwork", PhotonTargets.AllViaServer, objNo, pos.x, pos.y, pos.z, key);
    }
    //Spawn用のRPC
    [PunRPC]
    protected void SpawnOnNetwork(int objNo, float xx, float yy, float zz, int viewID)
    {
        // An unset table or an index outside it is ignored; for example, 3 with three prefabs.
        if (_obj == null || objNo < 0 || objNo >= _obj.Length)
        {
            return;
        }
        Vector3 pos = new Vector3(xx, yy, zz);
        Quaternion qua = Quaternion.identity;
        GameObject clone = (GameObject)Instantiate(_obj[objNo], pos, qua);
        PhotonView[] photoViews = clone.GetComponentsInChildren<PhotonView>();
        // Only the first PhotonView found under the clone receives the ID, so each prefab needs at
        // least one.
        photoViews[0].viewID = viewID;
    }

    //UNITY標準関数************

    void Awake()
    {
        CnetworkSync.Add(this);
    }
    void OnDestroy()
    {
        CnetworkSync.Remove(this);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
