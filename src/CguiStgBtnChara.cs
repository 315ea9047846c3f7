/*
 * Two small CguiAe widgets. The first is a button whose enable state combines independent disable
 * bits. The second draws a god picture on its icon layer.
 */
using UnityEngine;
using Tween;

//========================================================================
/**
 * 性格ボタン
 */
//========================================================================
public class CguiStgBtnChara : CguiAe
{
    private enum eBtnFlg
    {
        notInfo = 1,
        scroll= 2,
        btnUse =4
    };
    
    private enum eLayer
    {
        icon = 0,
        num
    };
    
    /// <summary>
    /// Bit set of eBtnFlg reasons to disable. The button is enabled only while the value is 0.
    /// </summary>
    private int _btnFlg;
    private bool _use;
    
    /// <summary>
    /// Init sets btnUse, so the button stays disabled until SetBtnUse(true), and even then only
    /// while the scroll bit is clear. Example: btnUse plus scroll gives 6, and SetBtnUse(true)
    /// leaves 2, still disabled.
    /// </summary>
    public void SetBtnUse(bool use)
    {
        if(use == true)
        {
            _btnFlg &= ~((int)eBtnFlg.btnUse);
        }
        else
        {
            _btnFlg |= (int)eBtnFlg.btnUse;
        }
        _buttonCtrl.SetBtnEnable( (_btnFlg == 0) );
    }
    
    public void SetBtnEnable(bool enable)
    {
        if(enable == true)
        {
            _btnFlg &= ~((int)eBtnFlg.scroll);
        }
        else
        {
            _btnFlg |= (int)eBtnFlg.scroll;
            // Disabling for scroll also calls Clear on the button control.
            _buttonCtrl.Clear();
        }
        _buttonCtrl.SetBtnEnable( (_btnFlg == 0) );
    }

    public override void Open(float time = 0.0f)
    {
        // The time argument is ignored: it always opens with 0, then applies the flags again.
        base.Open(0f);
        _buttonCtrl.SetBtnEnable( (_btnFlg == 0) );
    }
    
    protected override void Init()
    {
        base.Init();
        _btnFlg |= (int)eBtnFlg.btnUse;
    }
    
    protected override void Begin()
    {
        base.Begin();
    }
}



//===================================================================
//===================================================================
public class CguiStgBtnEvo : CguiAe
{
    private enum eLayer
    {
        icon = 0,
        num
    };
    
    //////////
    // メソッド
    #region Method
    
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
    }
    
    public void SetIcon( Sprite icon, int godId)
    {
        // Draws the god picture on the icon layer at scale 1, whereas the detail screen's buttons
        // use 1.4.
        CmenuUtility.SettingTexOffsetGod(_ae.GetLayer(ConvLayerIdx((int)eLayer.icon)), icon, godId, 1f, 1f);
    }
    
    #endregion //Method
}
