/// <summary>
/// Passes a gauge rate on to its CguiEvTime child, which clamps and displays it.
/// </summary>
public class CguiEvMnTime : CguiAe
{
    private enum eChild
    {
        mn,
    }

    public CguiEvMnTime()
    {
    }

    public void SetGaugeRate(float rate)
    {
        var ggMn = _childInfo[(int)eChild.mn].gui as CguiEvTime;
        ggMn.SetGaugeRate(rate);
    }
}
