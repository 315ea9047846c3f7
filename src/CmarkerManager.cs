using UnityEngine;

// GaugeManager
public class CmarkerManager : CguiPool
{
    // ゲージ情報
    private struct sGauge
    {
        public int      objectID;       // オブジェクトID
        public int      regionNo;       // 部位No
    }

    private static CmarkerManager _markerMgr;
    private sGauge[] _gauge;
    
    private bool _draw;         // 描画状態

    // インスタンス
    public static CmarkerManager Instance
    {
        get { return _markerMgr; }
    }

    // 状態設定
    public void SetDraw(bool draw)
    {
        _draw = draw;
    }

    // 閉じる
    public override void CloseAll()
    {
        // 全部閉じる
        base.CloseAll();

        // 動的に生成しているのでこの時点では全部非アクティブ化
        for (int i = 0; i < _gui.Length; ++i)
        {
            InactiveObject(i);
        }
    }

    // オブジェクトへの接続
    public void AttachObject(int objectID, int regionNo)
    {
        int num = ActiveObject(0);
        if (num != -1)
        {
            _gauge[num].objectID = objectID;
            _gauge[num].regionNo = regionNo;
            UpdateGauge(num);
            _gui[num].UpdateTransform();

            // 弱点用マーカーの場合は最初の1回だけ特別処理
            CguiGaWeak cgui = _gui[num] as CguiGaWeak;
            // Only weak-point gauges are filled to full when first attached.
            if (cgui != null)
            {
                cgui.ResetRate(1.0f);
            }
        }
    }

	// マーカー復帰（一時停止からの復帰等）
	public void ResumeGauge()
	{
		for (int i=0; i<_gui.Length; ++i)
		{
			Cobject  obj = CobjectManager.Instance.GetObject(_gauge[i].objectID);
			int      num = _gauge[i].regionNo;
			// HP indices are the region number plus one. Missing, ended or zero-HP regions are
			// skipped.
			if (obj == null || obj.IsEnd() || obj.GetHp(num+1) == 0)     continue;
			
			CguiGaWeak cgui = _gui[i] as CguiGaWeak;
			float weak = obj.GetHpRate(num+1);	// HPが0ではないので0.0にはならない
			cgui.ResetRate(weak);
		}
	}

    // アニメ開始
    public void StartAnim(bool skip=false)
    {
        for (int i=0; i<_gui.Length; ++i)
        {
            if (_gui[i] == null) continue;

            CguiGaWeak cgui = _gui[i] as CguiGaWeak;
            if (cgui != null)
            {
                cgui.StartAnim(skip);
            }
        }
    }

    // 弱った状態かどうか
    public void SetWeak(bool weak)
    {
        for (int i=0; i<_gui.Length; ++i)
        {
            if (_gui[i] == null) continue;

            CguiGaWeak cgui = _gui[i] as CguiGaWeak;
            if (cgui != null)
            {
                cgui.SetWeakEnable(weak);
            }
        }
    }

    // 演算
    private void UpdateGauge(int guiNo)
    {
        if (_gui[guiNo] == null || !_obj[guiNo].active) return;

        // 各要素を取得
        int regionNo = _gauge[guiNo].regionNo;

        Cobject  obj = CobjectManager.Instance.GetObject(_gauge[guiNo].objectID);
        if (obj == null || obj.IsEnd() || obj.GetHp(regionNo+1) == 0)     // 一番はじめにHPが0ならその時点で消す。
        {
            Close(guiNo, false);

            // If the gauge is already in the wait state after Close, its slot is freed at once so
            // it can be reused.
            if (_gui[guiNo].GetState() == CwtsFlag.ActiveState.wait)
            {
                InactiveObject(guiNo);
            }
            return;
        }

        // マーカー表示はアクティブ・弱点化中・描画許可時
        if (obj.IsActive() && obj.IsDrawWeak(regionNo) && _draw)
        {
            Open(guiNo, false);
        }
        else
        {
            Close(guiNo, false);
        }

        // ゲージ座標取得
        CmodelCtrl mdl = obj.GetModel();
        if(mdl != null)
        {
            Vector3 pos = mdl.GetRegionPos(regionNo);

			// マーカー座標はスクリーン座標
            pos = CwtsCtrl.WorldToScreen(pos, (int)CwtsFlag.ScreenType.MarkerObj);
            // The pool's z is kept so the gauge stays at its layer depth.
            pos.z = _obj[guiNo].z;
            _gui[guiNo].SetPosition(pos);
        }
        
        // ゲージ量変更(0.0～1.0)
        CguiGaWeak cgui = _gui[guiNo] as CguiGaWeak;
        // Uses the same region+1 offset as GetHp.
        float weak = obj.GetHpRate(regionNo+1);
        cgui.SetRate(weak);
    }

    // 初期化
    protected override void Init()
    {
        if (_markerMgr != null)
        {
            Debug.LogWarning("CmarkerManagerは複数作成できません");
            return;
        }
        _markerMgr = this;

        base.Init();

        // オブジェクトプール作成
		int num = InitObjectPool(8, -300.0f, -300.0f, false, false);

        _gauge = new sGauge[num];

        // ゲージデータ作成
        for (int i=0; i<_gauge.Length; ++i)
        {
            _gauge[i] = new sGauge();
            _gauge[i].objectID = -1;
            _gauge[i].regionNo = -1;
        }

        // GUI作成
        for (int i=0; i<8; ++i)
        {
            CreateObject(i);
        }

        _autoDel = false;   // 強制的に閉じない
    }

    // 終了
    protected override void Term()
    {
        if (_markerMgr == this) _markerMgr = null;
        _gauge = null;

        base.Term();
    }

    // 更新
    protected override void Run()
    {
        base.Run();

        // 個別更新
        for (int i=0; i<_gui.Length; ++i)
        {
            UpdateGauge(i);
        }
    }
}
