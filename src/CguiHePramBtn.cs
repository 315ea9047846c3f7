/*
 * Button wrapper that forwards each call to the CguiHePram held in its param child, looking it up
 * and casting it on each call. It keeps no state of its own, so panel choice, data and icon
 * enabling all live in that child.
 */
using UnityEngine;

public class CguiHePramBtn : CguiAe
{
    enum eChild
    {
        param = 0,
        num
    }

    public CguiHePramBtn()
    {
    }

    public void SetText( int idx, string text, float size=18 )
    {
        // Each forwarder repeats this lookup and cast rather than caching the child.
        CguiHePram gui_param = _childInfo[(int)eChild.param].gui as CguiHePram;
        gui_param.SetText(idx, text, size);
    }

    public void InitText()
    {
    }

    public void SetChara(int id, Sprite charaTex, int charaLv, Sprite ele)
    {
        CguiHePram gui_param = _childInfo[(int)eChild.param].gui as CguiHePram;
        gui_param.SetChara(id, charaTex, charaLv, ele);
    }
    public void SetGod(Sprite godTex, int godLv, int rare, Sprite element, int godId)
    {
        CguiHePram gui_param = _childInfo[(int)eChild.param].gui as CguiHePram;
        gui_param.SetGod(godTex, godLv, rare, element, godId);
    }
    public void SetGodRui(params Sprite[] ruiIcon)
    {
        CguiHePram gui_param = _childInfo[(int)eChild.param].gui as CguiHePram;
        gui_param.SetGodRui(ruiIcon);
    }

    public void SetGodIconEnable(bool flg)
    {
        CguiHePram gui_param = _childInfo[(int)eChild.param].gui as CguiHePram;
        gui_param.SetGodIconEnable(flg);
    }
    public void SetCharaIconEnable( bool flg )
    {
        CguiHePram gui_param = _childInfo[(int)eChild.param].gui as CguiHePram;
        gui_param.SetCharaIconEnable(flg);
    }

    public CbuttonCtrl GetGodIconCtrl()
    {
        CguiHePram gui_param = _childInfo[(int)eChild.param].gui as CguiHePram;
        return gui_param.GetGodIconCtrl();
    }
    public CbuttonCtrl GetCharaIconCtrl()
    {
        CguiHePram gui_param = _childInfo[(int)eChild.param].gui as CguiHePram;
        return gui_param.GetCharaIconCtrl();
    }

    /// <summary>
    /// Only the panel choice is forwarded; the child keeps it and reapplies it on its own Open.
    /// </summary>
    public void SetType( CguiHePram.eType type )
    {
        CguiHePram gui_param = _childInfo[(int)eChild.param].gui as CguiHePram;
        gui_param.SetType( type );
    }

    // アイコン
    public void SetShotIcon( Sprite str, Sprite coopStr )
    {
        // Forwards to SetIcon, which writes both sprites onto both status panels.
        CguiHePram gui_param = _childInfo[(int)eChild.param].gui as CguiHePram;
        gui_param.SetIcon( str, coopStr );
    }

    // 数値
    public void SetData( int rank, string name, int hp, float speed, int def, int friendPt, int moveType, int str, int hitNum, int strcoop, int chitNum, string skillName, int skillTurn, CguiHePram.eState state )
    {
        // Passes every value through unchanged; CguiHePram.SetData fills both panels and picks
        // icons from moveType and state.
        CguiHePram gui_param = _childInfo[(int)eChild.param].gui as CguiHePram;
        gui_param.SetData( rank, name, hp, speed, def, friendPt, moveType, str, hitNum, strcoop, chitNum, skillName, skillTurn, state );
    }
}
