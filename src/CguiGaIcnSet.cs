/*
 * Icon set with a debuff child and layers for shot type and player type. SeteDebuff works only
 * after Begin has cached the debuff child. Before that it only records the sprite that later calls
 * compare against.
 */
using UnityEngine;

public class CguiGaIcnSet : CguiAe
{
    //
    // 自クラスの静的メンバ変数
    //
    enum eChild
    {
        dbf,
    }
    enum eLayer
    {
        shotType,
        playerType,
        dbf,
    }
    enum eSprite
    {
        help,
    }
    //
    // 自クラスのメンバ変数
    //
    private UnityEngine.Sprite _sp = null;
    /// <summary>
    /// The debuff child, cached in Begin; null until then.
    /// </summary>
    CguiChangeSprite _cs = null;
    //
    // 自クラスのパブリックメソッド
    //
    public void SeteDebuff(Sprite sp, int num)
    {
        if(_cs != null) {
            // sprite
            _cs.SetSprite(0, sp);
            // active
            _cs.SetLayerActive(1, sp != null);
            // timer
            if(sp != _sp){
                if(num <= 1){
                    _childInfo[0].gui.Play(1, 0f);
                }else{
                    if(_sp != null) {
			            _childInfo[0].gui.Play(0, 0f);
                    }
                }
            }
        }
        // Stored even when _cs is null, so the first call after Begin compares against it.
        _sp = sp;
    }

    public void SetShotIcon(Sprite sp)
    {
        _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.shotType), sp);
    }

    public void HideShotIcon(bool hide)
    {
        _ae.SetLayerActive(ConvLayerIdx((int)eLayer.shotType), !hide);
    }

    public void SetPlayerType(ePlayerType type)
    {
        // non hides the layer; any other type picks _changeSprite[(int)type], so help uses 0 and
        // p1 uses 1.
        bool f = !(type == ePlayerType.non);
        _ae.SetLayerActive(ConvLayerIdx((int)eLayer.playerType), f);
        if(f){
		    _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.playerType), _changeSprite[(int)type]);
        }
    }
		
	/// <summary>
	/// non is -1 so that help maps to sprite index 0.
	/// </summary>
	public enum ePlayerType{
		non = -1,
		help,
		p1,
		p2,
		p3,
		p4,
	}
    //
    // 自クラスのプロテクテッド/プライベートメソッド
    //
    protected override void Init ()
    {
        base.Init();
        // not open
        SetPlayerType(ePlayerType.non);
    }
    protected override void Begin()
    {
        base.Begin();
        _cs = _childInfo[(int)eChild.dbf].gui as CguiChangeSprite;
    }
}
