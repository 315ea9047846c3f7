/*
 * Applies the same success type to both CguiGaWaveSuccessPt children, which choose the sprites
 * themselves.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//
// Waveð\¦
//
///////////////////////////////////////////////////////////////////////////////
public class CguiGaWaveSuccess : CguiAe {
    public enum eType {
        gyoryo = 0,     // ÜÁ½@æèÂÊ<
        mokuteki = 1,   // Ú I@¬åóÞã¸@^^;
    };

    enum eChild {
        pt1,
        pt2,
    };

    public void SetTexture( CguiGaWaveSuccess.eType type ){
        CguiGaWaveSuccessPt pt = _childInfo[(int)CguiGaWaveSuccess.eChild.pt1].gui as CguiGaWaveSuccessPt;
        pt.SetType( type );
        CguiGaWaveSuccessPt pt2 = _childInfo[(int)CguiGaWaveSuccess.eChild.pt2].gui as CguiGaWaveSuccessPt;
        pt2.SetType( type );
    }
}
