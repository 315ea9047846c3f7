/*
 * Damage number display. SetType chooses a colour for the kind of damage from a six-row table and
 * scales the digits by 1.5 for critical hits. Init sets the digit layout once: left setting on,
 * 21.5 digit spacing and a centre anchor.
 */
using UnityEngine;
///////////////////////////////////////////////////////////////////////////////
//
// Q[æÊpW æîñ\¦
//
///////////////////////////////////////////////////////////////////////////////
public class CguiGaNumDamage : CguiNumberBase {
    // æîñ^Cv
    public enum eType {
        /// <summary>
        /// Order must match the rows of c_color; num is a count with no colour row, so it is not a
        /// valid argument to SetType.
        /// </summary>
        weak = 0,   // åU
        damage,     // êíU
        critical,   // ICpNg

        gimmick,    // MbN
        debuff,     // fobhU
        recover,    // ñ

        num,        // 
    };
    //-------------------------------------------------------------------------
    // ·è
    //-------------------------------------------------------------------------
    // weak,damage,critical,gimmick,debuff,recover
    static Color[] c_color = {
        new Color( 1.0f, 151.0f/255.0f, 0.0f, 1.0f ),
        new Color( 1.0f, 1.0f, 1.0f, 1.0f ),
        new Color( 252.0f/255.0f, 49.0f/255.0f, 53.0f/255.0f, 1.0f ),
        new Color( 1.0f, 251.0f/255.0f, 7.0f/255.0f, 1.0f ),
        new Color( 189.0f/255.0f, 93.0f/255.0f, 1.0f, 1.0f ),
        new Color( 17.0f/255.0f,  219.0f/255.0f, 13.0f/255.0f, 1.0f )
    };
    //-------------------------------------------------------------------------
    // ·èÝè
    //-------------------------------------------------------------------------
    public void SetType( eType type, bool critical = false ){
        // The type's integer value picks the colour row directly, e.g. critical (2) takes the
        // third row.
        Color c = c_color[(int)type];

        // The critical flag sets only the scale and is independent of the type's colour.
        if (critical)
        {
            SetScale(new Vector3(1.5f, 1.5f, 1.0f));
        }
        else {
            SetScale(Vector3.one);
        }
        SetMasterColor(c);
    }
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    protected override void Init() {
        base.Init();
        InitSetLeft( true );
        InitSetNumberOfs( 21.5f );
        InitSetAnchor( CguiNumberBase.eAnchor.center );
    }
}
