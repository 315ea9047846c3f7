/*
 * Shows a helper's parameters on two alternative text panels, status_a and status_b, plus a
 * character icon and a god icon. Begin styles every font slot of both panels once, fills fixed
 * labels from Cserver master text and turns both icons into buttons. SetData then fills the value
 * slots of both panels in one call. SetType shows one panel and hides the other, and Open
 * reapplies the stored type so the choice survives reopening.
 */
using UnityEngine;

public class CguiHePram : CguiAe
{
    /// <summary>
    /// Texture indices within status_a layers, passed as ints to SetSprite; move icons use reflect
    /// or through, and the helper point layer uses friend or helper.
    /// </summary>
    enum eTextureA
    {
        reflect = 0,
        through,
        friend,
        helper,
    }

    /// <summary>
    /// Layer slots of status_a; helperPt is set only by SetData's state switch.
    /// </summary>
    enum eLayerA
    {
        icon_shot = 0,
        icon_c_shot,
        icon_move,

        helperPt,
    }

    /// <summary>
    /// Font slots of status_a in GetFontObject order; num bounds the styling loop in Begin, so a
    /// new slot must go before num to be styled.
    /// </summary>
    enum eFontA
    {
        rank = 0,
        name,

        hp_text,
        hp_coron,
        hp_val,

        speed_text,
        speed_coron,
        speed_val,

        def_text,
        def_coron,
        def_val,

        friend_pt,
        num,
    }

    /// <summary>
    /// Only the two shot icon layers of status_b are used; their values match eLayerA's first two,
    /// so SetIcon writes the same slots on both panels.
    /// </summary>
    enum eLayerB
    {
        icon_shot = 0,
        icon_c_shot,
    }

    /// <summary>
    /// Font slots of status_b; the str and cstr pairs share one multiplier label style and one hit
    /// count style.
    /// </summary>
    enum eFontB
    {
        rank = 0,
        name,

        str_text,
        str_coron,
        str_val,
        str_kakeru,
        str_hitNum,

        coop_str_text,
        coop_str_coron,
        coop_str_val,

        skill_name,
        skill_turn_text,
        skill_turn_num,

        cstr_kakeru,
        cstr_hitNum,

        num,
    }

    /// <summary>
    /// Child order on this object; chara and god are the icon children, status_a and status_b the
    /// panels.
    /// </summary>
    enum eChild
    {
        status_a = 0,
        status_b,
        chara,
        god,

        num,
    }

    public enum eType
    {
        status_a = 0,
        status_b,

        num,
    }

    /// <summary>
    /// Picks the friend point text and helper layer in SetData.
    /// </summary>
    public enum eState
    {
        non = 0,
        other,
        friend,

        num,
    }

    /// <summary>
    /// Last panel choice; it stays status_a, the enum's zero value, until SetType is called.
    /// </summary>
    private eType _type;

    public CguiHePram()
    {
    }

    //=============================================================================
    // Open
    //=============================================================================
    public override void Open(float time = 0)
    {
        // The base open runs first, then SetType re-shows the stored panel and opens it.
        base.Open( time );
        SetType( _type );
    }

    //=============================================================================
    // Update
    //=============================================================================
    protected override void Begin()
    {
        base.Begin();

        // テキスト
        CguiChangeSprite spr_a = _childInfo[(int)eChild.status_a].gui as CguiChangeSprite;
        // Every font slot is made white, then sized and anchored by role: label text centred,
        // separators and names left, numbers right-aligned.
        for( int i=0; i<(int)eFontA.num; i++ )
        {
            CfontObject fontObj = spr_a.GetFontObject(i);
            fontObj.SetColor(Color.white);
            switch( i )
            {
            // Rank and name share a 16-point style with a one-unit outline in the same colour on
            // both panels.
            case (int)eFontA.rank:
            case (int)eFontA.name:
                fontObj.SetFontSize( 16 );
                fontObj.SetAnchor( eFontAnchor.ml );
                fontObj.SetOutline(true);
                fontObj.SetOutlineOffset(new Vector2(1, 1));
                fontObj.SetOutlineColor(new Color32(0x01, 0xE4, 0xF9, 255));
                break;
            case (int)eFontA.hp_text:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.mc );
                fontObj.SetText(Cserver.GetMasterTextText( 1L /*HP*/));
                break;
            case (int)eFontA.hp_coron:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.ml );
                fontObj.SetText(Cserver.GetMasterTextText( 13L /*：*/));
                break;
            case (int)eFontA.hp_val:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.mr );
                break;
            case (int)eFontA.speed_text:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.mc );
                fontObj.SetText(Cserver.GetMasterTextText( 363L /*行動*/));
                break;
            case (int)eFontA.speed_coron:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.ml );
                fontObj.SetText(Cserver.GetMasterTextText( 13L /*：*/));
                break;
            case (int)eFontA.speed_val:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.mr );
                break;
            case (int)eFontA.def_text:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.mc );
                fontObj.SetText(Cserver.GetMasterTextText( 3L /*防御*/));
                break;
            case (int)eFontA.def_coron:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.ml );
                fontObj.SetText(Cserver.GetMasterTextText( 13L /*：*/));
                break;
            case (int)eFontA.def_val:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.mr );
                break;
            case (int)eFontA.friend_pt:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.ml );
                break;
            }
        }
        CguiChangeSprite spr_b = _childInfo[(int)eChild.status_b].gui as CguiChangeSprite;
        // Same pattern for status_b; here the shot and cost labels are left-anchored, hit counts
        // centred, and the skill turn texts are 12 point.
        for( int i=0; i<(int)eFontB.num; i++ )
        {
            CfontObject fontObj = spr_b.GetFontObject(i);
            fontObj.SetColor(Color.white);
            switch( i )
            {
            case (int)eFontB.rank:
            case (int)eFontB.name:
                fontObj.SetFontSize( 16 );
                fontObj.SetAnchor( eFontAnchor.ml );
                fontObj.SetOutline(true);
                fontObj.SetOutlineOffset(new Vector2(1, 1));
                fontObj.SetOutlineColor(new Color32(0x01, 0xE4, 0xF9, 255));
                break;
            case (int)eFontB.str_text:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.ml );
                fontObj.SetText(Cserver.GetMasterTextText( 144L /*ショット*/));
                break;
            case (int)eFontB.str_coron:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.ml );
                fontObj.SetText(Cserver.GetMasterTextText( 13L /*：*/));
                break;
            case (int)eFontB.str_val:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.mr );
                break;
            // Both multiplier slots show the same master text with the same style.
            case (int)eFontB.cstr_kakeru:
            case (int)eFontB.str_kakeru:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.ml );
                fontObj.SetText(Cserver.GetMasterTextText( 177L /*×*/));
                break;
            case (int)eFontB.cstr_hitNum:
            case (int)eFontB.str_hitNum:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.mc );
                break;
            case (int)eFontB.coop_str_text:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.ml );
                fontObj.SetText(Cserver.GetMasterTextText( 145L /*コスト*/));
                break;
            case (int)eFontB.coop_str_coron:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.ml );
                fontObj.SetText(Cserver.GetMasterTextText( 13L /*：*/));
                break;
            case (int)eFontB.coop_str_val:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.mr );
                break;
            case (int)eFontB.skill_name:
                fontObj.SetFontSize( 14 );
                fontObj.SetAnchor( eFontAnchor.ml );
                break;
            case (int)eFontB.skill_turn_text:
                fontObj.SetFontSize( 12 );
                fontObj.SetAnchor( eFontAnchor.ml );
                fontObj.SetText(Cserver.GetMasterTextText( 362L /*次発動*/));
                break;
            case (int)eFontB.skill_turn_num:
                fontObj.SetFontSize( 12 );
                fontObj.SetAnchor( eFontAnchor.mc );
                break;
            }
        }

        // アイコン
        CguiCoIcnGod icnGod = _childInfo[(int)eChild.god].gui as CguiCoIcnGod;
        // Both icons are enabled as buttons; their controls are exposed by GetGodIconCtrl and
        // GetCharaIconCtrl and toggled by SetGodIconEnable and SetCharaIconEnable.
        icnGod.SetBtnUse( true );
        CguiCoIcnChara icnChara = _childInfo[(int)eChild.chara].gui as CguiCoIcnChara;
        icnChara.SetBtnUse( true );
    }

    public void SetText( int idx, string text, float size=18 )
    {
    }

    public void SetChara(int id, Sprite charaTex, int charaLv, Sprite ele)
    {
        CguiCoIcnChara icnChara = _childInfo[(int)eChild.chara].gui as CguiCoIcnChara;
        // The fourth argument is passed as null, and the element sprite is applied separately by
        // SetElement.
        icnChara.SetCharaInfo(id, charaLv, charaTex, null);
		icnChara.SetElement( ele );
    }

    public void SetGod(Sprite godTex, int godLv, int rare, Sprite element, int godId)
    {
        CguiCoIcnGod icnGod = _childInfo[(int)eChild.god].gui as CguiCoIcnGod;
        // Sprite and id first, then level, rarity and element.
        icnGod.SetGod(godTex, godId, false, false);
        icnGod.SetLevel(godLv);
        icnGod.SetRare(rare, true);
        icnGod.SetElement(element);
    }

    public void SetGodRui(params Sprite[] ruiIcon)
    {
        CguiCoIcnGod icnGod = _childInfo[(int)eChild.god].gui as CguiCoIcnGod;
        // params lets callers pass sprites one by one or as an array; the array reaches the icon
        // as given.
        icnGod.SetRuiIcon(ruiIcon);
    }

    public void SetGodIconEnable(bool flg)
    {
        CguiCoIcnGod icnGod = _childInfo[(int)eChild.god].gui as CguiCoIcnGod;
        icnGod.SetBtnEnable(flg);
    }

    public void SetCharaIconEnable(bool flg)
    {
        CguiCoIcnChara icnChara = _childInfo[(int)eChild.chara].gui as CguiCoIcnChara;
        icnChara.SetBtnEnable(flg);
    }

    public CbuttonCtrl GetGodIconCtrl()
    {
        return _childInfo[(int)eChild.god].gui.GetButtonCtrl();
    }

    public CbuttonCtrl GetCharaIconCtrl()
    {
        return _childInfo[(int)eChild.chara].gui.GetButtonCtrl();
    }

    //=============================================================================
    // セッター
    //=============================================================================
    public void SetIcon( Sprite str, Sprite coopStr )
    {
        // The same shot and co-op shot sprites go to both panels, so whichever panel SetType shows
        // already has them.
        CguiChangeSprite sprite = _childInfo[(int)eChild.status_a].gui as CguiChangeSprite;
        sprite.SetSprite( (int)eLayerA.icon_shot, str );
        sprite.SetSprite( (int)eLayerA.icon_c_shot, coopStr );

        sprite = _childInfo[(int)eChild.status_b].gui as CguiChangeSprite;
        sprite.SetSprite( (int)eLayerB.icon_shot, str );
        sprite.SetSprite( (int)eLayerB.icon_c_shot, coopStr );
    }

    public void SetData( int rank, string name, int hp, float speed, int def, int friendPt, int moveType, int str, int hitNum, int strcoop, int chitNum, string skillName, int skillTurn, eState state )
    {
        string txt = string.Empty;
        CguiChangeSprite sprite;

        sprite = _childInfo[(int)eChild.status_a].gui as CguiChangeSprite;
        // The rank label joins two master texts and the number, e.g. rank 85 gives the label, the
        // separator, then 85.
        txt = Cserver.GetMasterTextText(12L /*ランク*/);
        txt += Cserver.GetMasterTextText(13L /*：*/);
        txt += rank.ToString();
        sprite.SetText( (int)eFontA.rank, txt );
        sprite.SetText( (int)eFontA.name, name );
        sprite.SetText( (int)eFontA.hp_val, hp.ToString() );
        // speed is a float and prints with its default formatting, e.g. 2.5 stays 2.5.
        sprite.SetText( (int)eFontA.speed_val, speed.ToString() );
        sprite.SetText( (int)eFontA.def_val, def.ToString() );
        // non clears both friend text and helper layer; other and friend show friendPt with the
        // helper or friend texture. A value outside these three leaves both as they were.
        switch( state )
        {
        case eState.non:
            sprite.SetText( (int)eFontA.friend_pt, string.Empty );
            sprite.SetSprite( (int)eLayerA.helperPt, null );
            break;
        case eState.other:
            sprite.SetText( (int)eFontA.friend_pt, friendPt.ToString() );
            sprite.SetSprite( (int)eLayerA.helperPt, (int)eTextureA.helper );
            break;
        case eState.friend:
            sprite.SetText( (int)eFontA.friend_pt, friendPt.ToString() );
            sprite.SetSprite( (int)eLayerA.helperPt, (int)eTextureA.friend );
            break;
        }
        // 0 selects the through texture and 1 reflect; any other value leaves the previous move
        // icon in place.
        switch( moveType )
        {
        case 0:
            sprite.SetSprite( (int)eLayerA.icon_move, (int)eTextureA.through );
            break;
        case 1:
            sprite.SetSprite( (int)eLayerA.icon_move, (int)eTextureA.reflect );
            break;
        }

        // status_b is filled in the same call whichever panel is shown, so switching with SetType
        // needs no new data.
        sprite = _childInfo[(int)eChild.status_b].gui as CguiChangeSprite;
        txt = Cserver.GetMasterTextText(12L /*ランク*/);
        txt += Cserver.GetMasterTextText(13L /*：*/);
        txt += rank.ToString();
        sprite.SetText( (int)eFontB.rank, txt );
        sprite.SetText( (int)eFontB.name, name );
        sprite.SetText( (int)eFontB.str_val, str.ToString() );
        sprite.SetText( (int)eFontB.str_hitNum, hitNum.ToString() );
        sprite.SetText( (int)eFontB.coop_str_val, strcoop.ToString() );
        sprite.SetText( (int)eFontB.cstr_hitNum, chitNum.ToString() );
        sprite.SetText( (int)eFontB.skill_name, skillName.ToString() );
        sprite.SetText( (int)eFontB.skill_turn_num, skillTurn.ToString() );
    }

    public void SetType(eType type)
    {
        // Stored first so Open can reapply it; num or any other value hides nothing and opens
        // nothing.
        _type = type;
        switch( _type )
        {
        case eType.status_a:
            // The chosen panel is unhidden before it is opened; the other is only hidden.
            _childInfo[(int)eChild.status_a].gui.Hide(false);
            _childInfo[(int)eChild.status_a].gui.Open();
            _childInfo[(int)eChild.status_b].gui.Hide(true);
            break;
        case eType.status_b:
            _childInfo[(int)eChild.status_a].gui.Hide(true);
            _childInfo[(int)eChild.status_b].gui.Hide(false);
            _childInfo[(int)eChild.status_b].gui.Open();
            break;
        }
    }
}
