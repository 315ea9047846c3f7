/// <summary>
/// @brief キャラ経験値
/// 
/// </summary>
public class CguiEverExp : CguiAe
{
    public CguiEverExp()
    {
    }

    public CguiEverPtExp GetChildClass()
    {
        // The as cast yields null if the first child is not a CguiEverPtExp.
        return _childInfo[0].gui as CguiEverPtExp;
    }
}
