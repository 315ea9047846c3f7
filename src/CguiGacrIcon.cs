/*
 * One gacha result slot with a new mark, the icon, a glow effect, a count shown as number/max, and
 * a bonus badge. SetBonus and SetNum store their values as well as applying them. Open reapplies
 * both, so the slot shows its last state after reopening.
 */
using UnityEngine;


// ============================================================CLASS
/// <summary>
/// CguiGacrIcon.cs
/// </summary>

public class CguiGacrIcon : CguiAe
{
// CONST & STRUCT --------------------------------------

    private enum eLayer
    {
        slush = 0,
        num,
    }

    private enum eChild
    {
        newMark = 0,
        icon,
        effect,
        no,
        no_max,
        bonus,
        num,
    }


// MEMBER VARIABLE -----------------------------------

    bool  _bonus = false;  // ボーナスガチャかどうか

    // 数
    int  _num = -1;
    /// <summary>
    /// Defaults of -1 mean a fresh slot opens with no count shown.
    /// </summary>
    int  _numMax = -1;


// STATIC FUNCTION ----------------------------------


// MEMBER FUNCTION -----------------------------------

    protected override void Begin()
    {
        base.Begin();

        CguiNumberBase work = null;
        work = _childInfo[(int)eChild.no].gui as CguiNumberBase;
        // The count is right-anchored and the max left-anchored so the two meet at the slash
        // layer.
        work.InitSetAnchor( CguiNumberBase.eAnchor.right );

        work = _childInfo[(int)eChild.no_max].gui as CguiNumberBase;
        work.InitSetAnchor( CguiNumberBase.eAnchor.left );
    }

    public override void Open( float time = 0 )
    {
        base.Open( time );

        SetNum( _num, _numMax );  // アイコンの表示状態を復活
        SetBonus( _bonus );
    }


    //================
    // set系
    //================

    public void SetBonus( bool bonus )
    {
        _bonus = bonus;

        _childInfo[(int)eChild.bonus].gui.Hide( !_bonus );  // ボーナス表示のオンオフ
    }

    public void SetNum( int num, int numMax )
    {
        // 数が正しくないとき消す
        _num = num;
        _numMax = numMax;
        // -1 in either value hides the slash and both numbers; any other values, 0 included, are
        // shown.
        if( _num == -1 || _numMax == -1 ) {
            _ae.SetLayerActive( ConvLayerIdx((int)eLayer.slush), false );

            _childInfo[(int)eChild.no].gui.Hide(true);
            _childInfo[(int)eChild.no_max].gui.Hide(true);
            return;
        }
        _ae.SetLayerActive( ConvLayerIdx((int)eLayer.slush), true );


        // 数
        CguiNumberBase work = null;
        work = _childInfo[(int)eChild.no].gui as CguiNumberBase;
        _childInfo[(int)eChild.no].gui.Hide(false);
        work.SetValue( _num );

        work = _childInfo[(int)eChild.no_max].gui as CguiNumberBase;
        _childInfo[(int)eChild.no_max].gui.Hide(false);
        work.SetValue( _numMax );
    }
}
