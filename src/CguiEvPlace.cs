/*
 * Sets both sprites, in slots 0 and 1, of its CguiChangeSprite child in one call.
 */
using UnityEngine;

public class CguiEvPlace : CguiAe
{
    private enum eChild
    {
        place,
    }

    public CguiEvPlace()
    {
    }

    public void SetSprite(Sprite font01, Sprite font02)
    {
        var c = _childInfo[(int)eChild.place].gui as CguiChangeSprite;
        c.SetSprite(0, font01);
        c.SetSprite(1, font02);
    }
}
