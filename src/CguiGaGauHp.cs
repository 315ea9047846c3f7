/*==========================================================================*/
/*!
 *      ó·Xf[^\¦
 */
/*==========================================================================*/
using UnityEngine;

/******************************************************************************
 *
 *
 *****************************************************************************/
public class CguiGaGauHp : CguiAe
{
    /// <summary>
    /// The only child is the gauge at child index 0.
    /// </summary>
    enum eChild
    {
        gauge,
    };

    /// <summary>
    /// Layer order: the mask layer comes first, then the gauge layer.
    /// </summary>
    enum eSprite
    {
        mask,
        gauge,
    }

    float _rate = 0.0f;     // UI¾ñÏ½æÊÉü\¦·éâüB
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    public void SetRate( float rate )
    {
        return;
    }

    protected override void Begin()
    {
        // Nothing is added to the base Begin.
        base.Begin();

    }
}
