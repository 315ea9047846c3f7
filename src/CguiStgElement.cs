/*
 * One element slot: an icon layer and one number, set separately by SetIcon and SetVal. Begin
 * styles every font centred at size 21, white with a dark outline offset by 2.
 */
using UnityEngine;
using elrinex.entity;
using prironor.ui;

//========================================================================
/**
 * 属性表示
 */
//========================================================================
public class CguiStgElement : CguiAe
{
    private enum eFont
    {
        val = 0,
    };
    
    private enum eLayer
    {
        icon = 0,
    };
    //////////
    // メソッド
    #region Method
    
    public void SetIcon( Sprite icon )
    {
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.icon), icon);
    }
    public void SetVal(int val)
    {
        CfontObject font = _fontCtrl.GetFontObject((int)eFont.val);
        // Writes the number even when it is 0. Hiding zero slots is done by the detail screen's
        // SetElementPos.
        font.SetText(val.ToString());
    }
    
    //=========================================================================
	/**
	 * オープン
	 */
    //=========================================================================
    public override void Open(float time = 0.0f)
    {
        base.Open( time );
    }
    
    
    //=========================================================================
	/**
	 * イニシャライズ
	 */
    //=========================================================================
    protected override void Init()
    {
        base.Init();
    }
    
    //=========================================================================
	/**
	 * スタート
	 */
    //=========================================================================
    protected override void Begin()
    {
        base.Begin();
        
        int i;
        CfontObject font;
        float txtSize = 21f;

        Color32 scol = new Color32( 28, 28, 28,255 );
        Color32 col2 = new Color32( 255,255,255, 255 );
        Vector2 col = new Vector2( 2.0f, 2.0f );

        
        for( i=0; i<_fontCtrl.GetFontCount(); ++i )
        {
            
            //
            font = _fontCtrl.GetFontObject( i );
            font.SetAnchor( eFontAnchor.mc );
            font.SetOutline( true );
            font.SetFontSize( txtSize );
            font.SetColor( col2 );
            font.SetOutlineColor( scol );
            font.SetOutlineOffset( col );
            //
        }
    }
    
    #endregion //Method
}
