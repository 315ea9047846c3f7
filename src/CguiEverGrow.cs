/// <summary>
/// Adds only an empty constructor; all of its behaviour is inherited from CguiAe.
/// </summary>
public class CguiEverGrow : CguiAe
{
    public CguiEverGrow()
    {
    }
}
