using UnityEngine;

/// <summary>
/// Pool of link lines between objects. The same slot index is used in _link, _obj and _gui, so slot
/// data and sprite always stay paired.
/// </summary>
public class ClinkManager : CguiPool
{
    // リンク線種別
    public enum eLine
    {
        light = 0,
        original,

        num
    };

    // リンク先オブジェクト
    private enum eObj
    {
        god = 0,        // 女神
        chara,          // 死体・間欠泉など
    };

    // リンクデータ
    private struct sLink
    {
        public int objectID01;

        public int objectID02;
        public eObj obj;    // 先端オブジェクトの種別
        public Vector3 pos; // リンク線伸ばし座標(固定)

        public eLine line;
    }

    private static ClinkManager _linkMgr;
    private sLink[] _link;

    // インスタンス
    public static ClinkManager Instance
    {
        get { return _linkMgr; }
    }

    // リンク線作成(objはGod/Chara)
    public bool Create(int objectID01, int objectID02)
    {
        // 重複チェック
        for (int i=0; i<_link.Length; ++i)
        {
            // A link counts as a duplicate in either order, so A→B and B→A are treated as the same
            // line and only one is created.
            if ((_link[i].objectID01 == objectID01 && _link[i].objectID02 == objectID02) ||
                (_link[i].objectID01 == objectID02 && _link[i].objectID02 == objectID01)) return false;
        }

        bool flag = false;
        
        // ルート色設定
        eLine line = eLine.light;       // 女神のみ光の線
        // ActiveObject returns -1 when no slot of this line type is free. Then nothing is set up
        // and false is returned.
        int num = ActiveObject((int)line);

        if (num != -1)
        {
            _link[num].objectID01 = objectID01;
            _link[num].objectID02 = objectID02;
            _link[num].obj  = eObj.god;
            _link[num].pos  = Vector3.zero;     // 女神の場合は参照ポジション。指定は不要
            _link[num].line = line;

            Open(num, false);
            // UpdateLink runs before UpdateTransform so the line has its length, position and
            // angle on its first frame. UpdateLink can also close the slot straight away if an end
            // object is already gone.
            UpdateLink(num);
            _gui[num].UpdateTransform();

            flag = true;
        }

        return flag;
    }

    // リンク線作成(objはChara、posは先端ポジション)
    public bool Create(int objectID01, Vector3 pos)
    {
        // 重複チェック
        for (int i=0; i<_link.Length; ++i)
        {
            // A line to a fixed position is marked by objectID02 == -1. Only one such line is
            // allowed per source object.
            if ((_link[i].objectID01 == objectID01 && _link[i].objectID02 == -1)) return false;
        }

        bool flag = false;

        // ルート色設定
        eLine line = eLine.original;        // ジャッジメントのみオリジナルの線
        int num = ActiveObject((int)line);

        if (num != -1)
        {
            _link[num].objectID01 = objectID01;
            _link[num].objectID02 = -1;
            _link[num].obj  = eObj.chara;
            _link[num].pos  = pos;
            _link[num].line = line;

            Open(num, false);
            UpdateLink(num);
            _gui[num].UpdateTransform();

            flag = true;
        }

        return flag;
    }

    // リンク線削除(objはGod/Chara)
    public bool Remove(int objectID01, int objectID02 = -1)
    {
        int num;

        bool flag = false;

        for (num=0; num<_link.Length; ++num)
        {
            if (_obj[num].active &&
                (_link[num].objectID01 == objectID01 && _link[num].objectID02 == objectID02) ||
                (_link[num].objectID01 == objectID02 && _link[num].objectID02 == objectID01))
            {
                Close(num, false);
                flag = true;
                break;
            }
        }

        return flag;
    }

    // 非アクティブ時に実行するトリガー
    protected override void InactiveTrigger(int objNo)
    {
        base.InactiveTrigger(objNo);

        if(_link != null)
        {
            // Reset the IDs so a closed slot no longer matches in the duplicate checks of Create.
            _link[objNo].objectID01 = -1;
            _link[objNo].objectID02 = -1;
        }
    }

    // 初期化
    protected override void Init()
    {
        // Only one instance is allowed. A second instance returns here without initialising, so
        // its _link stays null.
        if (_linkMgr != null)
        {
            Debug.LogWarning("ClinkManagerは複数作成できません");
            return;
        }
        _linkMgr = this;

        base.Init();

        // オブジェクトプール作成
        int num = InitObjectPool(8, -20.0f, -20.0f, false, false);

        _link = new sLink[num];

        // Linkデータ作成
        for (int i=0; i<_link.Length; ++i)
        {
            _link[i] = new sLink();
            _link[i].objectID01 = -1;
            _link[i].objectID02 = -1;
        }

        // GUI作成
        for (int i = 0; i < 8; ++i)
        {
            // The second argument follows the eLine values: slots 0–3 get 0 and slots 4–7 get 1
            // (e.g. i=5 → 5/4 = 1).
            int val = i / 4;
            CreateObject(i, val, val);
        }
    }

    // 終了
    protected override void Term()
    {
        if (_linkMgr == this) _linkMgr = null;
        _link = null;

        base.Term();
    }

    // 更新
    protected override void Run()
    {
        base.Run();

        // 個別更新
        for (int i=0; i<_gui.Length; ++i)
        {
            UpdateLink(i);
        }
    }

    // 演算
    private void UpdateLink(int guiNo)
    {
        if(_gui[guiNo] == null || !_obj[guiNo].active)     return;

        // 先端側オブジェクト
        bool flag = false;

        Cobject  obj01 = CobjectManager.Instance.GetObject(_link[guiNo].objectID01);
        if (obj01 == null || !obj01.IsLink())
        {
            Close(guiNo, false);
            flag = true;
        }

        Vector3 pos = _link[guiNo].pos;
        // The stored position is treated as a screen position and converted to world space every
        // frame. For god links it is replaced below by the second object's position.
        pos = CwtsCtrl.ScreenToWorld(pos, (int)CwtsFlag.StayType.Upper, 0.5f);

        // Godの場合は更新中のオブジェクトから座標取得
        if (_link[guiNo].obj == eObj.god)
        {
            Cobject  obj02 = CobjectManager.Instance.GetObject(_link[guiNo].objectID02);
            if (obj02 == null || !obj02.IsLink())
            {
                Close(guiNo, false);
                flag = true;
            }
            else
            {
                pos = obj02.GetPosition();
            }
        }
        else
        {
            // 残HPの表示更新
            CguiCoop cugui = _gui[guiNo] as CguiCoop;
            if (obj01 != null)
            {
                cugui.SetRate(obj01.GetDurableRate());
            }
        }

        // When either end object is missing or no longer linkable, the line is closed and its
        // geometry is not updated. A chara line still refreshes its rate first, if its source
        // object exists.
        if (flag)   return;

        // 前後のオブジェクト情報取得
        Vector3 pos01 = obj01.GetPosition();
        Vector3 pos02 = pos;
        // Depth is dropped so the length and angle are measured in the screen plane only.
        pos01.z = 0.0f;
        pos02.z = 0.0f;
        Vector3 offs = pos02 - pos01;

        // 線作成
        float length = offs.magnitude;
        // The sprite is taken as 256 units long at scale 1. For example, a gap of 512 gives an x
        // scale of 2, and the sprite is centred at the midpoint.
        Vector3  scale = new Vector3(length/256.0f, 1.5f, 1.0f);
        Vector3 posNew = pos01 + offs * 0.5f;
        posNew.z = _obj[guiNo].z;

        _gui[guiNo].SetScale(scale);
        _gui[guiNo].SetPosition(posNew);

        // 角度
        float angle = CgameUtility.GetTargetDegree(pos01, pos02);
        _gui[guiNo].SetRotationZ(angle);

        _gui[guiNo].UpdateTransform();
    }
}
