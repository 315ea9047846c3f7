/*
 * Button with an icon layer and two background layers, whose sprites come from the _changeSprite
 * list. SetSpriteType picks the icon by eSprite value and a yellow, blue or red background by the
 * grouping in GetBackSpr. Wait plays the first animation again whenever the button is idle.
 */
using UnityEngine;

public class CguiTrToBtnList : CguiAe
{

    // レイヤーの定義
    private enum eLayer
    {
        icon = 0,
        back,
        back_add,
        num
    };

    /// <summary>
    /// Background sprites follow the 15 icon sprites in _changeSprite at indices 15 to 17, so the
    /// list needs 18 entries.
    /// </summary>
    private enum ePrvSprite
    {
           yellow = 15,
           red,
           blue,
           num      // 18
        
    }

    // テクスチャの定義

    public enum eSprite
    {
        chara = 0,
        god,
        evolve,
        evolve_confirm,
        limit,
        benefit_confirm,
        auto,
        off,
        strong,
        skill,
        virtue,
        reset,
        torikesi,
        baikyaku,
        itukatu,
        num
    };

    public CguiTrToBtnList() { ; }

    // テクスチャの設定
    public void SetSpriteType(eSprite type)
    {
        _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.icon), _changeSprite[(int)type]);

        int backSpr = GetBackSpr(type);
        // Every eSprite value below num has a background; any other value leaves both background
        // layers as they were.
        if (backSpr != -1)
        {
            _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.back), _changeSprite[backSpr]);
            // The same sprite goes to both back and back_add.
            _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.back_add), _changeSprite[backSpr]);
        }
    }

    private int GetBackSpr(eSprite spr)
    {
        int retVal = -1;

        switch (spr)
        {
            case eSprite.chara:
            case eSprite.god:
            case eSprite.evolve_confirm:
            case eSprite.benefit_confirm:
            case eSprite.auto:
            case eSprite.baikyaku:
            case eSprite.itukatu:
                { retVal = (int)ePrvSprite.yellow; }
                break;
            case eSprite.evolve:
            case eSprite.limit:
            case eSprite.strong:
            case eSprite.skill:
            case eSprite.virtue:
                { retVal = (int)ePrvSprite.blue; }
                break;
            case eSprite.off:
            case eSprite.reset:
            case eSprite.torikesi:
                { retVal = (int)ePrvSprite.red; }
                break;
            default:
                break;
        }
        return retVal;
    }

    public override void Wait()
    {
        // Calls Play(0, 0) only while the state is idle.
        if (_guiState == eGuiState.idle)
        {
            Play(0,0);
        }
    }

}
