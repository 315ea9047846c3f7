/*
 * Holds one gem panel, handed out by GetGemIcnClass, and overrides Wait, Select and Fix with empty
 * bodies so that nothing plays in those states.
 */
using UnityEngine;

public class CguiTrOfPtFrmGem : CguiAe
{
    private enum eChild
    {
        gemIcn = 0,
        num
    }

    public CguiTrOfPtFrmGem() { ; }

    public CguiTrOfPrmGem GetGemIcnClass() { return _childInfo[(int)eChild.gemIcn].gui as CguiTrOfPrmGem; }

    public override void Wait() { ; }   // aeが定義しているアニメーションをさせたくないがため

    public override void Select() { ; }
    public override void Fix() { ; }
}
