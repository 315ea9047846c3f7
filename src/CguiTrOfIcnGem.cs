/*
 * One gem icon on the ring board, drawn on two layers and also acting as a button. SetEnableGem
 * records whether the slot is usable, sets both layers' visibility and scale, and turns the button
 * on or off. SetGemSprite makes both layers visible and draws the gem. The board reads
 * GetEnableGem to number its slots.
 */
using UnityEngine;

public class CguiTrOfIcnGem : CguiAe
{
    private enum eLayer
    {
        icn01 = 0,
        icn02,
        num
    }

    private bool _enableGem;

    public CguiTrOfIcnGem() { ; }

    public void SetEnableGem(bool enable)
    {
        // フラグの設定
        this._enableGem = enable;

        // セレクト表示で異様に大きく表示されるのを防止
        _ae.SetLayerActive(ConvLayerIdx((int)eLayer.icn01), !enable);
        _ae.SetLayerActive(ConvLayerIdx((int)eLayer.icn02),!enable);

        Vector3 scale = Vector3.one;

        if (enable)
        {
            // Enabled icons are scaled to 0.8 on x and y; disabled icons go back to 1.
            scale.x = scale.y = 0.8f;

        }

        _ae.SetLayerScale(ConvLayerIdx((int)eLayer.icn01), scale);
        _ae.SetLayerScale(ConvLayerIdx((int)eLayer.icn02), scale);

        // ボタンコントローラーの設定
        _buttonCtrl.SetBtnEnable(enable);
    }
    public bool GetEnableGem() { return this._enableGem; }

    public void SetGemSprite(Sprite spr,long orbID)
    {
        // 使る
        _ae.SetLayerActive(ConvLayerIdx((int)eLayer.icn01), true);
        _ae.SetLayerActive(ConvLayerIdx((int)eLayer.icn02), true);

        // The first layer draws the gem at 0.8 and the second at full size.
        CmenuUtility.SettingTexOffsetGemBig(_ae.GetLayer(ConvLayerIdx((int)eLayer.icn01)), spr, (int)orbID, 0.8f, 0.8f);
        CmenuUtility.SettingTexOffsetGemBig(_ae.GetLayer(ConvLayerIdx((int)eLayer.icn02)), spr, (int)orbID, 1f, 1f);

    }

    public override void Wait() { ; }   // aeが定義しているアニメーションをさせたくないがため
}
