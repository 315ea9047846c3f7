using UnityEngine;

/// <summary>
/// １つのパラーメータ値
/// </summary>
public class Cvalue
{
    /// <summary>
    /// 現在の値
    /// </summary>
    private int _now = 0;
    /// <summary>
    /// MAX
    /// </summary>
    private int _max = 0;
    /// <summary>
    /// イージング
    /// </summary>
    private sLerp<int> _lv;
    /// <summary>
    /// 増減演出完了！
    /// </summary>
    private bool _complete;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Cvalue()
    {
        _now = 0;
        _max = 0;
        return;
    }

    /// <summary>
    /// デストラクタ
    /// </summary>
    ~Cvalue()
    {
    }

    /// <summary>
    /// 値セット
    /// </summary>
    public void SetNow(int now)
    {
        _now = now;
        // This value is not clamped to 0.._max.
        _lv.mode = eLerpMode.non;	//演出とめる
        return;
    }

    /// <summary>
    /// 現在の値取得
    /// </summary>
    public int GetNow()
    {
        return _now;
    }

    /// <summary>
    /// MAXの値セット
    /// </summary>
    /// <param name="max">最大値</param>
    public void SetMax(int max)
    {
        // _now is not re-clamped, so GetRate can exceed 1.0 after lowering the max.
        _max = max;

        return;
    }

    /// <summary>
    /// MAXの値取得
    /// </summary>
    public int GetMax()
    {
        return _max;
    }

    /// <summary>
    /// 変化させたい値セット
    /// </summary>
    /// <param name="next">変化させたい値セット</param>
    /// <param name="time">変化にかかる時間（sec）    ０なら即時変化</param>
    public void SetNext(int next, float time = 0.0f)
    {
        // 変化の上限・下限を制限
        if (next > _max)
        {
            // With _max 100, a next of 130 becomes 100 and a next of -5 becomes 0.
            next = _max;
        }
        else if (next < 0)
        {
            next = 0;
        }

        if (time <= 0.0f)
        {	//一瞬セット
            _now = next;
            _lv.mode = eLerpMode.non;	//演出とめる
        }
        else
        {	//イージングセット
            // The easing starts from the current _now, so a change already running continues from
            // wherever it has reached.
            Clerp.PlayLerp(ref _lv, _now, next, time, 0.0f, eLerpMode.linear, false);
        }
    }

    /// <summary>
    /// 時間があるもの変化をとめる
    /// </summary>
    public void Stop()
    {
        _lv.mode = eLerpMode.non;	//演出とめる
        return;
    }

    /// <summary>
    /// 変化するパラメータ足し算
    /// </summary>
    /// <param name="add">足したい値</param>
    /// <param name="time">変化にかかる時間（sec）    ０なら即時変化</param>
    public void Add(int add, float time = 0.0f)
    {
        SetNext(_now + add, time);
    }

    /// <summary>
    /// 割合取得(0.0〜1.0)
    /// </summary>
    public float GetRate()
    {
        float rate = 0.0f;
        // With _max at 0 or below the rate stays 0; _now 30, _max 120 gives 0.25.
        if (_max > 0)
        {
            rate = (float)_now / (float)_max;
        }
        return rate;
    }

    /// <summary>
    /// 計算更新
    /// </summary>
    /// <param name="update">更新時間(Time.deltaTime)</param>
    public void Calc(float update)
    {
        // Cleared on every call, so IsComplete reports a finished change only until the following
        // Calc.
        _complete = false;

        if (_lv.mode != eLerpMode.non)
        {	//動作中
            _now = Clerp.CalcInt(ref _lv, update);	//計算する

            _complete = !IsCount();
        }
        return;
    }

    /// <summary>
    /// 増減中かどうか
    /// </summary>
    public bool IsCount()
    {
        return (_lv.mode == eLerpMode.non) == false;
    }

    /// <summary>
    ///  増減演出完了！
    /// </summary>
    public bool IsComplete()
    {
        return _complete;
    }
}
