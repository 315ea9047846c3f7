/// <summary>
/// Exposes the auto toggle of its single CguiEvBtnAuto child as IsAuto and SetAuto, looking the
/// child up again on each call.
/// </summary>
public class CguiEvMnButton : CguiCoMnButton
{
    public enum eBtn
    {
        /// <summary>
        /// 各キャラのオートボタン(アニメでボタンは切り替える)
        /// </summary>
        auto,
    }

    private enum eChild
    {
        auto,
    }

    public CguiEvMnButton()
    {
    }

    /// <summary>
    /// オートチェック
    /// </summary>
    public bool IsAuto()
    {
        var btn = _childInfo[(int)eChild.auto].gui as CguiEvBtnAuto;
        return btn.IsAuto();
    }

    /// <summary>
    /// オートセット
    /// </summary>
    public void SetAuto(bool autoEnable)
    {
        var btn = _childInfo[(int)eChild.auto].gui as CguiEvBtnAuto;
        btn.SetAuto(autoEnable);
    }
}
