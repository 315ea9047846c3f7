/*
 * Rotates an arrow icon to a given angle. SetDegree converts the incoming angle to a layer
 * rotation between 0 and 360 and mirrors the layers horizontally for rotations strictly between
 * 110 and 290 degrees. The arrow layer is updated only when the icon has more than one layer.
 */
using UnityEngine;
///////////////////////////////////////////////////////////////////////////////
//
// {XæÌXvC^îñ\¦
//
///////////////////////////////////////////////////////////////////////////////
public class CguiGaIcnBossVec : CguiAe
{
    enum eSprite
    {
        rotDummy,   // ñ]pXvCg
        arrow       // îñv
    };
    //-------------------------------------------------------------------------
    // êüÝè
    //-------------------------------------------------------------------------
    public void SetDegree( float deg )
    {
        // Example: 0 gives 270 and is mirrored; 90 gives 180 and is mirrored; 300 gives -30, which
        // wraps to 330 and is not mirrored.
        deg = 360.0f - deg - 90.0f;
        if( deg > 360.0f ){
            deg %= 360.0f;
        }else if( deg < 0.0f ){
            deg = deg % 360.0f + 360.0f; 
        }

        // îñv½]­vÏÝè 170`190x
        Vector3 scale = Vector3.one;
        // Bounds are strict, so exactly 110 or 290 keeps the normal scale.
        if( deg > 110.0f && deg < 290.0f ){
            scale = new Vector3(  -1.0f, 1f, 1f );
        }
        // Scale is set before rotation on both layers, so both always get the same pair of values.
        _ae.SetLayerScale( ConvLayerIdx( (int)eSprite.rotDummy ), scale );
        _ae.SetLayerRot  ( ConvLayerIdx( (int)eSprite.rotDummy ), deg );

        // îñvÌXvCg½]p
        if( _layerIdx.Length > 1 ){
            _ae.SetLayerScale( ConvLayerIdx( (int)eSprite.arrow ), scale );
            _ae.SetLayerRot  ( ConvLayerIdx( (int)eSprite.arrow ), deg );
        }
    }
}
