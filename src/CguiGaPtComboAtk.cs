/*
 * Pair of attack-power number children, normal and ex. SetPower writes the same value to both.
 * UpdateActive, called from SetExEnable and Open, shows the normal child and hides the ex child.
 * Init sets a right anchor, 51 digit spacing and one decimal setting on every child that is a
 * number.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//
// [UIRe\¦4(á\¦pm.t.Ýr
//
///////////////////////////////////////////////////////////////////////////////
public class CguiGaPtComboAtk : CguiAe {

    enum eChild {
        normal = 0, // 
        ex,         // EX
        num
    };


    public void SetExEnable( bool enable ){
        // The flag is not stored; the call only reapplies visibility, and the ex child ends up
        // hidden either way.
        UpdateActive();
	}

    public void SetPower( int power ){
        SetVal( power );
	}

    void SetVal( int val ){
        for( int i = 0; i < 2; ++i ){
            CguiNumberBase ptr = _childInfo[i].gui as CguiNumberBase;
            if( ptr != null ){
                ptr.SetValue( val, 0.0f );
            }      
        }
    }

    private void UpdateActive(){
        // state stays 0, so only child 0 (normal) passes the i%2 test.
        int state = 0;


        for( int i = 0; i < 2; ++i ){
            // ÁÄ¢¢»ÌÔÅ½çæל
            bool isEnable = false;

            CguiAe ptr = _childInfo[i].gui as CguiAe;
            // æÈçXL big
            if( i%2 == state ){
                isEnable = true;
            }

            if( !isEnable ){
                ptr.Hide(true);
            }else{
                // \¦É·é
                if( isEnable && !ptr.GetAe().Visible ){
                    // Opened only when it was hidden, so a running animation is not restarted.
                    ptr.Hide(false);
                    ptr.Open( 0 );
                }
            }
        }

        // exÍöñ\¦(կ¹ñÅ·I
        _childInfo[(int)eChild.ex].gui.Hide( true );
    }

    public override void Open(float time)
    {
        base.Open(time);
        UpdateActive();
    }

    protected override void Init() {
        base.Init();

        // ÊuÆü²ÌWijÝè
        for( int i=0; i<(int)eChild.num; i++ )
        {
            CguiNumberBase gui = _childInfo[i].gui as CguiNumberBase;
            if( gui != null ){
                // VKs01.20.15j10:19ÌêUØè¦ÈÌÅhÌÆ±ÉðçÈ­½èªðÁ·B(t~^HtA
                // __gÜèïn·éÆª»Á½ÁÚÐÆ[æAâÁÄ¢¤Á·èÈ m[·^
                gui.InitSetAnchor( CguiNumberBase.eAnchor.right );
                gui.InitSetNumberOfs( 51.0f );
                gui.InitSetDecimal( 1, 21.0f );
            }
        }
    }
};
