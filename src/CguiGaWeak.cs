/*==========================================================================*/
/*!
 *      óà
 */
/*==========================================================================*/
using UnityEngine;

/******************************************************************************
 * NXéuñÒGOì²çÉa«yeæì`
 *
 *****************************************************************************/
public class CguiGaWeak : CguiAe
{
    enum eChild
    {
        /// <summary>
        /// Children: weak at index 0 and gauge at index 1.
        /// </summary>
        weak, gauge
    };

    enum eSprite
    {
        /// <summary>
        /// Layer indices on the weak child's first child; only circle and line are set here.
        /// </summary>
        circle, line, triangle, cir2
    };

    public CguiGaWeak()
    {
    }

    //-------------------------------------------------------------------------
    // QbgÊÝè
    //-------------------------------------------------------------------------
    public void SetRate( float rate ){
        // Only the upper end is clamped; values below 0 pass through unchanged.
        if( rate > 1.0f ){
            rate = 1.0f;
        }

        CguiGaGauAnim gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauAnim;
        gauge.SetRate( rate );
    }

    public void StartAnim(bool skip = false)
    {
        CguiGaGauAnim gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauAnim;
        gauge.StartAnim(skip);
    }

    public void ResetRate(float rate)
    {
        CguiGaGauAnim gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauAnim;
        gauge.ResetRate(rate);
    }

    public void SetWeakEnable( bool enable ){
        // qj alpha1 lw128 M`æð3ÂÉµÄâlÓUÛKv·éH

        int idx = 0;
        // The disabled look shifts every sprite index by 3: enabled uses entries 0 to 2 and
        // disabled uses 3 to 5.
        if( !enable ){
            idx = 3;
        }

        CguiChangeSprite ptr = _childInfo[(int)eChild.weak].gui as CguiChangeSprite;
        // All four layers of the weak child get the third sprite of the chosen set.
        ptr.SetSprite( 0, _changeSprite[2+idx] );
        ptr.SetSprite( 1, _changeSprite[2+idx] );
        ptr.SetSprite( 2, _changeSprite[2+idx] );
        ptr.SetSprite( 3, _changeSprite[2+idx] );

        // lÜè¦½Ä¨­ÆÚÚ`Ô³èêî
        CguiChangeSprite child = ptr.GetChild(0) as CguiChangeSprite;
        // The circle layer gets the second sprite of the set and the line layer gets the first.
        child.SetSprite( (int)eSprite.circle, _changeSprite[1+idx] );
        child.SetSprite( (int)eSprite.line, _changeSprite[0+idx] );
    }

    //-------------------------------------------------------------------------
    // JnOÌÛÉÄÔC³ðµæ¤©H
    //-------------------------------------------------------------------------
    protected override void Begin()
    {
        base.Begin();

        CguiGaGauAnim gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauAnim;
        // Same offset and gap as the enemy HP panel's gauge.
        gauge.SetOffset(-108.5f);
        gauge.SetGap(-6.5f);

    }
}
