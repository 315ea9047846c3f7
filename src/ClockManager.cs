using UnityEngine;
using System;

/// <summary>
/// Lock-on markers. They are drawn either as pooled sprites or as effects, depending on whether
/// _lockEffect is assigned.
/// </summary>
public class ClockManager : CguiPool
{
    // ロック情報
    private struct sLock
    {
        public int      objectID;   // オブジェクトID
        public Vector3  pos;        // ロック座標
        public Vector3  offs;       // ロック位置から表示マーカーまでの差分
		public int		effectID;   // エフェクトID
    }

    private static ClockManager _lockMgr;
    private sLock[] _lock;

    // Inspector用
    [SerializeField] private Cparticles   _lockEffect;

    // GUI使用フラグ(最大数が違うのでとりあえず分ける)
    private bool    _guiUse;

    private const float MarkerZ   = -910.0f;
    private const float EffectScale = 0.8f;

    // インスタンス
    public static ClockManager Instance
    {
        get { return _lockMgr; }
    }

    // 閉じる
    public override void CloseAll()
    {
        // 全部閉じる
        base.CloseAll();

        // GUI全部非アクティブ化
        if (_guiUse)
        {
            // Sprite slots exist only in GUI mode.
            for (int i=0; i<_gui.Length; ++i)
            {
                InactiveObject(i);
            }
        }

        // エフェクト全部止める
        if (_lockEffect != null)
        {
			if (_lock != null) {
				for (int i = 0; i < _lock.Length; i++) {
					// An effectID of -1 marks a slot with no playing effect. Resetting it frees
					// the slot for Lock in effect mode.
					if (_lock [i].effectID != -1) {
						CeffectManager.Instance.Stop (_lock [i].effectID);
						_lock [i].effectID = -1;
					}
				}
			}
        }
    }


    // ロックマーカー作成
    public void Lock(int objectID, Vector3 offs, bool multi)
    {
        // 重複チェック
        if (!multi)
        {
            // When multi is false, a second lock on the same object is skipped while its marker or
            // effect is still shown.
            for (int i = 0; i < _lock.Length; ++i)
            {
                if (_lock[i].objectID == objectID)
                {
                    // マーカー系が存在していればスキップ
                    if ((_guiUse && _obj[i].active) ||
                        (_lock[i].effectID != -1)) return;
                }
            }
        }

        int num = -1;

        if (_guiUse)
        {
            // GUI方式
            num = ActiveObject(0);
        }
        else
        {
            // エフェクト方式
            for (int i = 0; i < _lock.Length; ++i)
            {
                // In effect mode the first slot with no effect is used. If none is free, num stays
                // -1 and no lock or sound happens.
                if (_lock[i].effectID == -1)
                {
                    num = i;
                    break;
                }
            }
        }

        if (num != -1)
        {
            _lock[num].objectID = objectID;
            _lock[num].offs     = offs;

            if(_guiUse)
            {
                UpdateLock(num);
                Open(num, false);
            }

			// エフェクト
			if(_lockEffect != null && _lock[num].effectID == -1)
			{
				_lock[num].effectID = CeffectManager.Instance.Play(_lockEffect.gameObject, 0.0f);

				// 回転をランダムに
                float rand = UnityEngine.Random.Range(-45.0f, 45.0f);
                Quaternion quat = Quaternion.Euler(0.0f, 0.0f, rand);
                CeffectManager.Instance.SetRotation(_lock[num].effectID, quat);
				// スケール調整
				CeffectManager.Instance.SetScale(_lock[num].effectID, EffectScale);
				CeffectManager.Instance.SetDestAtStopOnly(_lock[num].effectID, true);
			}

            if (_guiUse)
            {
                _gui[num].UpdateTransform();
            }
            else
            {
                UpdateLock(num);
            }

            // SE再生
            ((CsoundManager)CsoundManagerCri.Instance).Play(1419, false, 0.0f, 0, 1, 5);
        }
    }

    // ロック数取得
    public int GetLockCount()
    {
        int i;

        int cnt = 0;

        for (i = 0; i < _lock.Length; ++i)
        {
            // A slot counts as locked if its sprite is active or its effect is playing.
            if ((_guiUse && _obj[i].active) ||
                (_lock[i].effectID != -1)) cnt++;
        }

        return cnt;
    }

    // ロック座標を取得
    public Vector3 GetLockPosition(int lockNo)
    {
        int i;

        int cnt = 0;
        Vector3 pos = Vector3.zero;

        for (i = 0; i < _lock.Length; ++i)
        {
            if ((_guiUse && _obj[i].active) ||
                (_lock[i].effectID != -1))
            {
                // lockNo counts only live locks, in slot order. An index past the last lock
                // returns Vector3.zero.
                if (lockNo == cnt)
                {
                    pos = (_lock[i].pos + _lock[i].offs);
                    break;
                }

                cnt++;
            }
        }

        return pos;
    }

    // 演算
    private void UpdateLock(int guiNo)
    {
        // GUI非アクティブ、もしくはエフェクト未再生なら抜ける
        if (_guiUse)
        {
            if (_gui[guiNo] == null || !_obj[guiNo].active) return;
        }
        else
        {
            if (_lock[guiNo].effectID == -1) return;
        }

        // Lock中のオブジェクトを参照して座標取得
        Cobject obj = CobjectManager.Instance.GetObject(_lock[guiNo].objectID);
        // If the object is gone, the last known position is kept, so the marker stays where it
        // was.
        if (obj != null)
        {
            _lock[guiNo].pos = obj.GetPosition();
        }

        Vector3 pos = _lock[guiNo].pos + _lock[guiNo].offs;
        if(_guiUse)
        {
            pos.z = _obj[guiNo].z;
        }
        else
        {
            pos.z = ClockManager.MarkerZ;
        }

        // 変化用スプライトは座標設定まで行う
        if (_guiUse)
        {
            CguiChangeSprite cgui = _gui[guiNo] as CguiChangeSprite;
            cgui.SetPosition(pos);
        }

		// エフェクトはエフェクト側で更新
		if(_lock[guiNo].effectID != -1)
		{
			CeffectManager.Instance.SetPosition(_lock[guiNo].effectID, pos);
		}
    }

    // 初期化
    protected override void Init()
    {
        if (_lockMgr != null)
        {
            Debug.LogWarning("ClockManagerは複数作成できません");
            return;
        }
        _lockMgr = this;

		// エフェクト方式かどうか
		_guiUse = true;

		// Assigning an effect in the Inspector switches to effect mode for the whole manager.
		if(_lockEffect != null)
		{
			_guiUse = false;
		}

        base.Init();

        // オブジェクトプール作成
        int num,i;

        // The lock array has 24 entries in both modes. In effect mode the sprite pool has only one
        // entry, so _lock is indexed independently of _gui.
        num = 24;		// 24 = 8 * 3（弱点数最大）

		// GUI方式
		if (_guiUse)
		{
			num = InitObjectPool (24, MarkerZ, MarkerZ, false, false);

			for (i = 0; i < 24; ++i)
			{
				CreateObject (i);
			}
		}
		else
		{
			// エフェクト方式はプール1個
			InitObjectPool(1, MarkerZ, MarkerZ, false, false);
		}

        _lock = new sLock[num];

        // Lockデータ作成
        for (i=0; i<_lock.Length; ++i)
        {
            _lock[i] = new sLock();
            _lock[i].objectID = -1;
			_lock[i].effectID = -1;
        }

        _autoDel = false;   // 強制的に閉じない
    }

    // 終了
    protected override void Term()
    {
        if (_lockMgr == this) _lockMgr = null;
        _lock = null;

        base.Term();
    }

    // 更新
    protected override void Run()
    {
        base.Run();

        // 個別更新
        if (_lock != null)
        {
            for (int i = 0; i < _lock.Length; ++i)
            {
                UpdateLock(i);
            }
        }
    }
}
