/// <summary>
/// Shows a level by setting its single number child to the value with a time of 0.
/// </summary>
public class CguiEverCharLv : CguiAe
{
    private enum eChild
    {
        level,
        num,
    }

    public CguiEverCharLv()
    {
    }

    public void SetLvel(int level)
    {
        CguiNumberBase lv = _childInfo[(int)eChild.level].gui as CguiNumberBase;
        lv.SetValue(level, 0.0f);
    }
}
