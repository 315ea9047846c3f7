/*
 * Passes wave counts to the child display, converting 1-based values to 0-based: 3 becomes 2.
 * Values outside 1 to 9 are ignored and leave the display unchanged.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//
// Waveð\¦
//
///////////////////////////////////////////////////////////////////////////////
public class CguiGaWave : CguiAe {

    enum eChild {
        wave,
    };

    public void SetMaxValue( int val ){
        if( val > 0 && val < 10 ){
            val -=1;
            CguiGaWavePt ptr = _childInfo[0].gui as CguiGaWavePt;
            ptr.SetMaxValue( val );
        }
    }

    public void SetNowValue( int val ){
        if( val > 0 && val < 10 ){
            val -=1;
            CguiGaWavePt ptr = _childInfo[0].gui as CguiGaWavePt;
            ptr.SetNowValue( val );
        }
    }
}
