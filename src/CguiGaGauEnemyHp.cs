/*
 * Enemy HP panel built on the debuff display base. Gauge calls are passed to the child gauge,
 * rates above 1 are capped to 1, element sprites go on layers starting at 10, and up to ten debuff
 * sprites go on layers 0 to 9. Begin runs the base setup first and then sets the gauge offset and
 * gap.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//
// Gameg_bvM[^[
//
///////////////////////////////////////////////////////////////////////////////
public class CguiGaGauEnemyHp : CguiGaDebuff
{
    protected enum eChild
    {
        gauge,
    };

    protected enum eGau
    {
        now,
        change,
        color,
    };

    /// <summary>
    /// Base layer indices: debuff icons start at layer 0 and element icons start at layer 10.
    /// </summary>
    private enum eSprite
    {
        debuff = 0,
        element=10
    }
    private enum eTexture {
    	element=0,
        debuff=7
    };

    /// <summary>
    /// Number of element layers that ClearElement empties, layers 10 to 15.
    /// </summary>
    protected const int cElementNum = 6;

    public CguiGaGauEnemyHp()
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


    /// <summary>
    /// Does nothing in this class; only an override can give it an effect.
    /// </summary>
    public virtual void SetElement( int idx, sbyte element ){}
	public virtual void SetElement( int idx, Sprite sp ){
        // Indices outside 0 to 6 are ignored; idx 2 maps to layer 12.
        if( idx < 0 || idx >= 7 ){ return; }
    
        _ae.SetLayerSprite( ConvLayerIdx(idx+(int)eSprite.element), sp );
        _ae.SetLayerActive( ConvLayerIdx(idx+(int)eSprite.element), true );

        // A null sprite is still assigned, but the layer is then hidden again.
        if( sp == null ){
            _ae.SetLayerActive( ConvLayerIdx(idx+(int)eSprite.element), false );
        }
    }
    public virtual void ClearElement(){
        for( int i=0; i<cElementNum; i++ ){
            _ae.SetLayerSprite( ConvLayerIdx(i+(int)eSprite.element), null );
            _ae.SetLayerActive( ConvLayerIdx(i+(int)eSprite.element), false );
        }
    }
    


    //-------------------------------------------------------------------------
    // fobFXgXVXV
    //-------------------------------------------------------------------------
    protected override void UpdateDebuff(){

        // Debuff slots 0 to 9 map to layers 0 to 9 one to one.
        const int cBuffNum = 10;    // fobNÌÅåÂ

        for( int i=0; i < cBuffNum; i++ )
        {
            // An empty slot hides its layer, so a slot that was cleared stops showing its old
            // icon.
            if( _debuffs[i].sp == null ){
                _ae.SetLayerActive( ConvLayerIdx(i), false );
                continue;
            }

            _ae.SetLayerActive( ConvLayerIdx(i), true );
            _ae.SetLayerSprite( ConvLayerIdx(i), _debuffs[i].sp );
        }
    }

    //-------------------------------------------------------------------------
    // \¦Êuoü
    //-------------------------------------------------------------------------
    protected override void InitSetPos()
    {
    }
    //-------------------------------------------------------------------------
    // JnOÌ
    //-------------------------------------------------------------------------
    protected override void Begin()
    {
        base.Begin();

        CguiGaGauAnim gauge = _childInfo[(int)eChild.gauge].gui as CguiGaGauAnim;
        // The same offset and gap values are used by the weak-point panel's gauge.
        gauge.SetOffset(-108.5f);
        gauge.SetGap(-6.5f);

    }
};
