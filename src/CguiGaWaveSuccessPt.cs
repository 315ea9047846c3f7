/*
 * Fills four layers, a to d, with entries from _changeSprite according to the success type. gyoryo
 * uses table entries 0 to 3 in order; mokuteki uses entries 4, 5 and 6 and then entry 2. Entry 2
 * therefore appears in both types, on layer c for one and layer d for the other.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//
// Waveð\¦
//
///////////////////////////////////////////////////////////////////////////////
public class CguiGaWaveSuccessPt : CguiAe {

    enum eSprite {
        a=0,
        b,
        c,
        d,
    };

    /// <summary>
    /// Indices into _changeSprite, so the table needs at least seven entries.
    /// </summary>
    enum eTexture {
        gyo=0,
        ryou,
        sei,
        kou,
        moku,
        teki,
        ta,
    };


    public void SetType( CguiGaWaveSuccess.eType type ){
        // A type the switch does not list leaves all four layers unchanged.
        switch( type ){
            case CguiGaWaveSuccess.eType.gyoryo:
                _ae.SetLayerSprite( ConvLayerIdx((int)eSprite.a), _changeSprite[(int)eTexture.gyo] );
		        _ae.SetLayerSprite( ConvLayerIdx((int)eSprite.b), _changeSprite[(int)eTexture.ryou] );
		        _ae.SetLayerSprite( ConvLayerIdx((int)eSprite.c), _changeSprite[(int)eTexture.sei] );
		        _ae.SetLayerSprite( ConvLayerIdx((int)eSprite.d), _changeSprite[(int)eTexture.kou] );
                break;
            case CguiGaWaveSuccess.eType.mokuteki:
                _ae.SetLayerSprite( ConvLayerIdx((int)eSprite.a), _changeSprite[(int)eTexture.moku] );
                _ae.SetLayerSprite( ConvLayerIdx((int)eSprite.b), _changeSprite[(int)eTexture.teki] );
                _ae.SetLayerSprite( ConvLayerIdx((int)eSprite.c), _changeSprite[(int)eTexture.ta] );
                _ae.SetLayerSprite( ConvLayerIdx((int)eSprite.d), _changeSprite[(int)eTexture.sei] );
                break;
        }
    }
}
