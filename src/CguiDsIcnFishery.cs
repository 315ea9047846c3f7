/*
 * Swaps the fishery icon layer's sprite to the entry in _changeSprite at the given button type's
 * integer value.
 */
using UnityEngine;

// 漁師アイコン
public class CguiDsIcnFishery : CguiAe
{
    // レイヤーの定義
    enum eLayerIdx
    {
        icon, // 漁師のアイコン

        num
    }

    // ボタン切り替え
    public void SetBtnType(CguiDsBtnFishery.eBtnType type)
    {
        _ae.SetLayerSprite(ConvLayerIdx((int)eLayerIdx.icon), _changeSprite[(int)type]);
    }
}
