/// <summary>
/// Turns a 0–1 rate into a layer rotation of up to 21.3 degrees: rate 1 gives 0 and rate 0.5 gives
/// 10.65, which is mirrored to 349.35 when left is set.
/// </summary>
public class CguiEvGauTime : CguiAe
{
    // ゲージ回転 - 変更の際はカット編集も行うこと
    const float cGaugeRot = 21.3f;

    public CguiEvGauTime() { }

    /// <summary>
    /// ゲージの割合を設定
    /// </summary>
    public void SetRate(float rate, bool left)
    {
        var rot = (1.0f - rate) * cGaugeRot;
        if (left)
        {
            rot = 360.0f - rot;
        }
        _ae.SetLayerRot(ConvLayerIdx(0), rot);
    }
}
