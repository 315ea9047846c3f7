using UnityEngine;

public class CguiEvTime : CguiAe
{
    private enum eAnim
    {
        wait,
        loop,
    }

    private enum eChild
    {
        gau,
        watch,
        gau_sub,
    }

    /// <summary>
    /// Below 30% remaining, the gauges switch to the looping danger animation.
    /// </summary>
    private const float cGauge = 0.3f;

    private bool _danger;

    private bool _waiting;

    public CguiEvTime()
    {
    }

    public override void Open(float time = 0)
    {
        base.Open(time);
        // Opening plays the children's open animation, so the wait animation starts again on the
        // next call at or above the threshold.
        _waiting = false;
    }

    /// <summary>
    /// ゲージの割合を設定
    /// </summary>
    public void SetGaugeRate(float rate)
    {
        if (rate < CguiEvTime.cGauge)
        {
            // The loop is started only once, on entering danger, so it is not restarted every
            // frame.
            if (!_danger)
            {
                _childInfo[(int)eChild.gau].gui.Play((int)eAnim.loop);
                _childInfo[(int)eChild.watch].gui.Play((int)eAnim.loop);
                _childInfo[(int)eChild.gau_sub].gui.Play((int)eAnim.loop);
                _danger = true;
                _waiting = false;
            }
        }
        else
        {
            // At or above the threshold, every child is reset to the wait animation once, on entering this state.
            if (!_waiting)
            {
                for (int i = 0; i < _childInfo.Length; i++)
                {
                    _childInfo[i].gui.Stop();
                    _childInfo[i].gui.Play((int)eAnim.wait, 0.0f);
                }
                _waiting = true;
            }
            _danger = false;
        }

        // Clamping happens after the danger check, so rates outside 0..1 still pick the right
        // state.
        if (rate > 1.0f) rate = 1.0f;
        if (rate < 0.0f) rate = 0.0f;

        // 時間ゲージ(左)変更
        var gauge = _childInfo[(int)eChild.gau].gui as CguiEvGauTime;
        // The left and right gauges get the same rate, mirrored.
        gauge.SetRate(rate, true);

        // 時間ゲージ(右)変更
        var gaugeSub = _childInfo[(int)eChild.gau_sub].gui as CguiEvGauTime;
        gaugeSub.SetRate(rate, false);
    }
}
