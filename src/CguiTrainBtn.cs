/*
 * Button drawn on a single layer whose sprite is chosen from _changeSprite by eTexture: index 0
 * for god and 1 for team.
 */
using UnityEngine;

public class CguiTrainBtn : CguiAe
{

    // レイヤーの定義
    public enum elayer
    {
        btn = 0,
        num
    };

    public  enum eTexture
    {
        god = 0,
        team,
        num,
    };

    // コンストラクタ
    public CguiTrainBtn() { ; }

    // 色のセット
    public void SetBtnTex(eTexture tex)
    {
        _ae.SetLayerSprite(ConvLayerIdx((int)elayer.btn), _changeSprite[(int)tex]);
    }
}
