/*
 * Speech popup that passes talk text, counts and button queries to its single popup child and also
 * sets text on its own font. The child is read as CguiGaDspPopup for talk text and as
 * CguiGaPopupMulti for request types, counts and buttons. GetPushBtn, ClearBtn and Run check those
 * casts for null, while SetTalk and SetCount use them directly. Run closes this popup once the
 * child reports it has ended while this object is idle.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//
// è¹½«â|bvA
//
///////////////////////////////////////////////////////////////////////////////
public class CguiGaPopup : CguiChangeSprite {
    // Xvh
    private enum eChild
    {
        popup,
        num
    };

    public enum eBtn
    {
        yes,
        no
    };

    const float c_closeTime = 1.6f;
    float m_timer;
    //-------------------------------------------------------------------------
    // ¢¿èEæÊİè
    //-------------------------------------------------------------------------
    [SerializeField]
    private GameObject _font;
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    protected override void Init() {
        base.Init();
        if( _fontCtrl != null ){
            _fontCtrl.CreateFont( _font );
        }

        
    }
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    public void SetTalk( string str, CtalkManager.eTalk talkID ){
        

        // e[u|bvÌåV@//^^

        // êÊ|bv
        CguiGaDspPopup popup = _childInfo[(int)eChild.popup].gui as CguiGaDspPopup;
        // The talk text is always passed on, whatever the talk ID.
        popup.SetTalk( str, talkID );

        // o^Ì|bvÈçÇÁ[ÇÜÅé
        if( talkID >= CtalkManager.eTalk.req_begin ){
            CguiGaPopupMulti popupMulti = _childInfo[(int)eChild.popup].gui as CguiGaPopupMulti;

            switch( talkID ){
                case CtalkManager.eTalk.talk_end:
                case CtalkManager.eTalk.req_skill:
                    // talk_end and req_skill use the request layout.
                    popupMulti.SetType( CguiGaPopupMulti.eType.request );
                    break;
                case CtalkManager.eTalk.req_receive_bun:
                case CtalkManager.eTalk.req_receive_skill:
                case CtalkManager.eTalk.req_receive_no:
                    // The three receive IDs use the receive layout.
                    popupMulti.SetType( CguiGaPopupMulti.eType.receive );
                    break;
            }
        }
    }
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    public void SetCount( int count ){

        CguiGaPopupMulti popup = _childInfo[(int)eChild.popup].gui as CguiGaPopupMulti;
        popup.SetCount( count );
    }
    //-------------------------------------------------------------------------
    // {^ª³êÄ¢é©ÇÁêAXeLXgðì»
    //-------------------------------------------------------------------------
    public int GetPushBtn()
    {
        // Returns -1 when the child is not a CguiGaPopupMulti; otherwise it returns whatever the
        // child reports.
        int ret = -1;
        CguiGaPopupMulti popup = _childInfo[(int)eChild.popup].gui as CguiGaPopupMulti;
        if(popup != null ){
            ret = popup.GetPushBtn();   
        }
        return ret;
    }
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    public void ClearBtn()
    {
        CguiGaPopupMulti popup = _childInfo[(int)eChild.popup].gui as CguiGaPopupMulti;
        if( popup != null ){
            popup.ClearBtn();
        }
    }
    //-------------------------------------------------------------------------
    // \¦æÉÎ·ëbZ[W\¦
    //-------------------------------------------------------------------------
    public void SetText( string str, int rand ){
        // font
        CfontObject font = null;
        if( _fontCtrl != null ){
            // Only the first font object is used.
            font = _fontCtrl.GetFontObject(0);
        }

        if( font != null ){
            font.SetText( str );
            font.SetFontSize( 22.0f );

            Vector3 scale = font.gameObject.transform.localScale;
            // rand 1 mirrors the text by setting x scale to -1; any other value sets 1. The y and
            // z scale are kept.
            if( rand == 1 ){
                scale.x = -1.0f;
            }else{
                scale.x = 1.0f;
            }

            font.gameObject.transform.localScale = scale;
        }
    }
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    protected override void Run(){
        base.Run();

        // Guards against a popup that has no children before child 0 is read.
        if( _childInfo.Length > 0 ){
            CguiGaPopupMulti popup = _childInfo[(int)eChild.popup].gui as CguiGaPopupMulti;
            if( popup != null ){
                // Both checks are needed: the child must have ended and this popup must be idle,
                // so Close is not sent during opening or closing.
                if( popup.IsEnd() && _guiState == eGuiState.idle ){
                    Close();
                }
            }
        }
    }
}
