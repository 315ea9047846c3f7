/*
 * Writes the maximum and the current wave value to two number children, max at child 0 and now at
 * child 1, with no range check of its own.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//
// Waveð\¦
//
///////////////////////////////////////////////////////////////////////////////
public class CguiGaWavePt : CguiAe {

    enum eChild {
        max,
        now,
    };


    public void SetMaxValue( int val ){
        CguiNumberBase ptr = _childInfo[(int)eChild.max].gui as CguiNumberBase;
        ptr.SetValue( val, 0.0f );
    }

    public void SetNowValue( int val ){
        CguiNumberBase ptr = _childInfo[(int)eChild.now].gui as CguiNumberBase;
        ptr.SetValue( val, 0.0f );
    }
}
