/*==========================================================================*/
/*!
 *      ìÄçÌb¶·éàÌð¦·èbXÆ\¦ª»
 */
/*==========================================================================*/
using UnityEngine;
/*==========================================================================*/
/*!
 * Ìøöîñ
 *
 */
/*==========================================================================*/
public class CguiGaObj : CguiAe
{
    // VhEZbeBO
    public enum eShadowType
    {
        /// <summary>
        /// groupp and one are 0 and 1; non is -1.
        /// </summary>
        groupp = 0,                                         // NsÌÛ(eå
        one    = 1,                                         // NsÌÛ(eqWo
        non    = -1,                                        // gpµÈ¢
    }

    /// <summary>
    /// Animation index played on Open; Init sets it to 0.
    /// </summary>
    private int _animIdx;

    //-------------------------------------------------------------------------
    // ÌÌAjZbg
    //-------------------------------------------------------------------------
    public int GetAnimNum()
    {
        // The count of animation entries, which is the exclusive upper bound for SetAnimIdx.
        return _animInfo.Length;
    }
    //-------------------------------------------------------------------------
    // ÌÌAjZbg
    //-------------------------------------------------------------------------
    public void SetAnimIdx( int idx )
    {
        // Only stored; it takes effect on the next Open.
        _animIdx = idx;
    }
    //-------------------------------------------------------------------------
    // ÌÌV[hÚsbgðÝè
    //-------------------------------------------------------------------------
    public void SetShadowType( eShadowType type )
    {
    }
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
	public override void Open(float time=0.0f)
    {
        // Opens with zero time whatever argument is passed, then plays the stored animation from
        // time zero.
        base.Open(0.0f);
        Play( _animIdx, 0.0f );
	}

    //-------------------------------------------------------------------------
    // I¹»ÇéIðsíÈ¢
    //-------------------------------------------------------------------------
    protected override bool IsOpenEnd(){
        // Opening counts as finished only when the base agrees and the animation player has also
        // stopped.
        bool isEnd =  base.IsOpenEnd();

        if( isEnd ){
            isEnd = !_ae.IsPlaying();    
        }

        return isEnd;
    }
    //-------------------------------------------------------------------------
    // ­Ô
    //-------------------------------------------------------------------------
    protected override void Init()
    {
        base.Init();
        _animIdx = 0;
    }
};
