/*
 * Puts the given sprite into slot 0 of its single CguiChangeSprite child.
 */
using UnityEngine;

public class CguiEvPresent : CguiAe
{
    private enum eChild
    {
        present,
    }

    public CguiEvPresent()
    {
    }

    public void SetSprite(Sprite sprite)
    {
        var c = _childInfo[(int)eChild.present].gui as CguiChangeSprite;
        c.SetSprite(0, sprite);
    }
}
