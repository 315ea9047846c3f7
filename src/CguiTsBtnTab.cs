/// <summary>
/// Draws one tab of a tab bar from a sprite-swapping child: the text layer shows the money, item or
/// other label, two button layers show the selected or idle look, and a separate icon child can be
/// shown as an update marker. Selection and icon flags are stored so Open can reapply them.
/// </summary>
public class CguiTsBtnTab:CguiAe
{
    public CguiTsBtnTab() : base() { }
    private enum eTabSprite
    {
        btn_select,
        btn_idle,
        txt_money,
        txt_item,
        txt_other,
    };
    private enum eTabLayer
    {
        btn01,
        btn02,
        txt,

        num,
    };
    public enum eTabType
    { 
        money,
        item,
        other,

        num,
    }
    private enum eChild
    {
        updIcn,
        tab,

        num,
    };
    bool _select;
    bool _iconEnable;

    public void SetTabType(CguiTsBtnTab.eTabType type)
    {
        CguiChangeSprite ccs = (_childInfo[(int)eChild.tab].gui as CguiChangeSprite);
        int idx=0;
        // Any other value, such as num, leaves idx at 0 and puts the btn_select sprite in the text
        // layer.
        switch (type)
        { 
        case CguiTsBtnTab.eTabType.money:
            idx = (int)eTabSprite.txt_money;
            break;
        case CguiTsBtnTab.eTabType.item:
            idx = (int)eTabSprite.txt_item;
            break;
        case CguiTsBtnTab.eTabType.other:
            idx = (int)eTabSprite.txt_other;
            break;
        }
        ccs.SetSprite((int)eTabLayer.txt, idx);
    }
    public void SetSelect(bool select)
    {
        _select=select;
        CguiChangeSprite ccs = (_childInfo[(int)eChild.tab].gui as CguiChangeSprite);
        int idx=(int)eTabSprite.btn_select;
        if(!_select)
        {
            idx=(int)eTabSprite.btn_idle;
        }
        ccs.SetSprite((int)eTabLayer.btn01, idx);
        ccs.SetSprite((int)eTabLayer.btn02, idx);
        // The second button layer is drawn only while the tab is selected, though both get the
        // same sprite.
        ccs.SetLayerActive((int)eTabLayer.btn02, _select);
        return;
    }

    public void SetUpdateIcon(bool enable)
    {
        _iconEnable = enable;
        _childInfo[(int)eChild.updIcn].gui.Hide(!_iconEnable);
    }

    //  オーバーライド
    public override void Open(float time = 0)
    { 
        // Reapplies the stored selection and icon flags after the base Open.
        base.Open(time);
        CguiChangeSprite ccs = (_childInfo[(int)eChild.tab].gui as CguiChangeSprite);
        ccs.SetLayerActive((int)eTabLayer.btn02, _select);
        _childInfo[(int)eChild.updIcn].gui.Hide(!_iconEnable);
        return;
    }

}
