/*
 * Warning banner with two variants. SetType swaps the sprites on six of its own layers and three
 * frames on each of its four CguiChangeSprite children, offsetting the table indices for the rare
 * variant. Open starts a looping sound and a one-shot sound and keeps only the loop's handle,
 * which Close passes to Stop with a time argument of 0.5.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//
// êx\¦
//
///////////////////////////////////////////////////////////////////////////////
public class CguiGaWarning : CguiAe {

    enum eChild {
        b1,
        a1,
        b2,
        a2,
        num
    };

    enum eLayer {
        a1,
        a2,
        b1,
        b2,
        b3,
        b4,
    }

    enum eLayerF {
        a, b, c
    }

    public enum eType {
        warning = 0,
        rare = 1,
    }

    //-------------------------------------------------------------------------
    // ¢¿èEæÊ
    //-------------------------------------------------------------------------
    public void SetType( eType type ){
        // warning uses own sprites 0 and 1 and child frames 0 to 2; rare uses own sprites 2 and 3
        // and child frames 3 to 5.
        int ofs = 0;
        int ofs2 = 0;

        switch( type ){
            case eType.warning:
                break;
            case eType.rare:
                ofs = 2;
                ofs2 = 3;
                break;
        }

        // - a b a b b b
        _ae.SetLayerSprite( ConvLayerIdx((int)eLayer.a1), _changeSprite[0+ofs] );
        // Both a layers take the first sprite of the pair; all four b layers take the second.
        _ae.SetLayerSprite( ConvLayerIdx((int)eLayer.a2), _changeSprite[0+ofs] );
        _ae.SetLayerSprite( ConvLayerIdx((int)eLayer.b1), _changeSprite[1+ofs] );
        _ae.SetLayerSprite( ConvLayerIdx((int)eLayer.b2), _changeSprite[1+ofs] );
        _ae.SetLayerSprite( ConvLayerIdx((int)eLayer.b3), _changeSprite[1+ofs] );
        _ae.SetLayerSprite( ConvLayerIdx((int)eLayer.b4), _changeSprite[1+ofs] );

        for( int i=0; i<(int)eChild.num; i++ ){
            // Every one of the four children must be a CguiChangeSprite, because the result is
            // used without a null check.
            CguiChangeSprite ptr = _childInfo[i].gui as CguiChangeSprite;
            ptr.SetSprite( (int)eLayerF.a, 0+ofs2 );
            ptr.SetSprite( (int)eLayerF.b, 1+ofs2 );
            ptr.SetSprite( (int)eLayerF.c, 2+ofs2 );
        }
	}

    /// <summary>
    /// Handle of the looping sound, kept so Close can stop it.
    /// </summary>
    int _seNo;

    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    public override void Open(float time){
        base.Open(time);
        // Sound 17 is played with looping on and its handle is stored; sound 24 plays once and its
        // handle is not kept.
        _seNo = CsoundManagerCri.Instance.Play( 17, true, 0f, 0, 0, 5 );
        CsoundManagerCri.Instance.Play( 24, false, 0f, 0, 0, 5 );
    }

    public override void Close(){
        base.Close();

        CsoundManagerCri.Instance.Stop(_seNo, 0.5f);
    }
}
