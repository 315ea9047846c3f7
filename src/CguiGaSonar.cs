/*==========================================================================*/
/*!
 *  êè»
 */
/*==========================================================================*/
using UnityEngine;

/******************************************************************************
 *---------------------------------------------------------------------------*/
public class CguiGaSonar : CguiCoMnButton
{
    /// <summary>
    /// sonar is 3, the button index that SetEnableSonarBtn passes to the menu controller.
    /// </summary>
    public enum eBtn
    {
        left,
        right,
        center,

        sonar,
    };

    /// <summary>
    /// Child indices: cutin 0, left 1, right 2, center 3, sonar 4, sonar_num 5; several methods use
    /// these numbers directly.
    /// </summary>
    private enum eChild
    {
        cutin,
        left,
        right,
        center,
        sonar,
        sonar_num
    };

    /// <summary>
    /// Font object indices in the font controller: two labels, each followed by its number.
    /// </summary>
    private enum eFont{
        nokori,
        nokori_num,
        have,
        have_num,
    }

    /// <summary>
    /// Label texts written once in Begin; the number fonts beside them are filled by SetSonarNum.
    /// </summary>
    private static readonly string cNokori = "残り回数";
    private static readonly string cHave = "所持数";


    private int _Left;
    private int _Right;

    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    public CguiGaCutinAll GetCutinGui(){
        return _childInfo[(int)eChild.cutin].gui as CguiGaCutinAll;
    }
    //-------------------------------------------------------------------------
    // jb`{^caaL?
    //-------------------------------------------------------------------------
    public void SetEnableSonarBtn( bool enable ){
		// Child 4 is the sonar child; it turns white when enabled and half brightness when
		// disabled.
		_menuCtrl.SetBtnEnable( 3, enable );

        if( enable ){
            _childInfo[4].gui.SetMasterColor(Color.white);
        }else{
            _childInfo[4].gui.SetMasterColor(new Color(0.5f,0.5f,0.5f,1.0f));
        }
    }
    //-------------------------------------------------------------------------
    // jb`\¦äæª(
    //-------------------------------------------------------------------------
    public void SetSonarEff( int left, int right)
    {
        // The first child of the left and right children each has three indicator layers.
        CguiChangeSprite l = (_childInfo[1].gui as CguiChangeSprite).GetChild(0)  as CguiChangeSprite;
        CguiChangeSprite r = (_childInfo[2].gui as CguiChangeSprite).GetChild(0)  as CguiChangeSprite;

        // Layer i is on when i is below the count: left 2 turns on layers 0 and 1; 3 or more turns
        // on all three; 0 or less turns them all off.
        for( int i = 0; i < 3; ++i )
        {
            l.SetLayerActive(i,i < left);
            r.SetLayerActive(i,i < right);
        }
        
    }

    /// <summary>
    /// req goes to the number child as a number; times and have are written as plain text to the
    /// two number fonts.
    /// </summary>
    public void SetSonarNum(int req, int times, int have)
    {
        {
            var gui = _childInfo[(int)eChild.sonar_num].gui as CguiNumberBase;
            gui.SetValue(req, 0.0f);
        }
    
        { 
            var font = _fontCtrl.GetFontObject( (int)eFont.nokori_num );
            font.SetText( times.ToString() );
        }
        {
            var font = _fontCtrl.GetFontObject( (int)eFont.have_num );
            font.SetText( have.ToString() );
        }
    }
    
    public override void Open(float time = 0.0f)
    {
        base.Open( time );

        // The loop covers only child 0, so just the cutin is hidden on Open.
        for( int i = 0; i < 1; ++i )
        {
    		_childInfo[i].gui.Hide( true );    
        }
        // All three indicator layers under the center child are switched off each time the panel
        // opens.
        CguiChangeSprite red = (_childInfo[3].gui as CguiChangeSprite).GetChild(0) as CguiChangeSprite;
        red.SetLayerActive(0,false);
		red.SetLayerActive(1,false);
		red.SetLayerActive(2,false);
    }

    //-------------------------------------------------------------------------
    // JnOÌÛÉÄÔC³ðµæ¤©H
    //-------------------------------------------------------------------------
    protected override void Begin()
    {
        base.Begin();

        // The right child shows sprite 1 and its three gauge layers show sprite 0; the center
        // child shows sprite 2.
        CguiChangeSprite sonarSeed = _childInfo[(int)eChild.right].gui as CguiChangeSprite;
        sonarSeed.SetSprite(0,1);

        CguiChangeSprite sonarGauge = sonarSeed.GetChild(0)  as CguiChangeSprite;
        sonarGauge.SetSprite(0,0);
    	sonarGauge.SetSprite(1,0);
    	sonarGauge.SetSprite(2,0);

        CguiChangeSprite level = _childInfo[(int)eChild.center].gui as CguiChangeSprite;
        level.SetSprite(0,2);

        {
            // Labels use size 18 with a middle-left anchor; the number fonts use size 22 and keep
            // their default anchor.
            var font = _fontCtrl.GetFontObject( (int)eFont.nokori );
            font.SetFontSize(18.0f);
            font.SetAnchor( eFontAnchor.ml );
            font.SetText( cNokori );
        }

        {
            var font = _fontCtrl.GetFontObject( (int)eFont.nokori_num );
            font.SetFontSize(22.0f);
        }

        {
            var font = _fontCtrl.GetFontObject( (int)eFont.have );
            font.SetFontSize(18.0f);
            font.SetAnchor( eFontAnchor.ml );    
            font.SetText( cHave );
        }

        {
            var font = _fontCtrl.GetFontObject( (int)eFont.have_num );
            font.SetFontSize(22.0f);
        }
        
    }
};
