/*
 * Shows one attack entry made of two icons and eight text items holding labels, attack values and
 * hit counts. Begin runs FontSetting to style every text item and fill the fixed labels from
 * master text entries. The numbers stay empty until SetAttackInfo writes mainAtk, subAtk, mainHit
 * and subHit. Icons go onto the main and sub layers through ConvLayerIdx.
 */
using UnityEngine;

// 船のステータス（攻撃系）AEクラス
public class CguiDsPrmAtkStatus : CguiAe
{
    enum eLayer
    {
        subIcn,
        mainIcn,

        num,
    }

    /// <summary>
    /// Values are font object indices in _fontCtrl, so reordering them changes which text item each
    /// call writes.
    /// </summary>
    enum eFont
    {
        mainChar,
        mainNum,
        subChar,
        subNum,
        mulTxt,
        mainHitNum,

        subMulTxt,
        subHitNum,

        num,
    };

    /// <summary>
    /// 表示タイプの設定
    /// </summary>
    /// <param name="dispType"></param>
    public void SetDispType(CguiCoPrmStatusDeck.eDispType dispType)
    {
    }

    /// <summary>
    /// ステータスの描画
    /// </summary>
    /// <param name="index"></param>
    /// <param name="shotAtk"></param>
    /// <param name="shotElem"></param>
    /// <param name="rotAtk"></param>
    /// <param name="rotElem"></param>
    /// <param name="throwAtk"></param>
    /// <param name="throwElem"></param>
    /// <param name="element"></param>
    public void SetStatusInfo(int index, int shotAtk, int shotElem, int rotAtk, int rotElem, int throwAtk, int throwElem, Sprite element)
    {
    }

    /// <summary>
    /// 属性画像の設定
    /// </summary>
    /// <param name="element"></param>
    public void SetElementSpr(int index, Sprite element)
    {
    }

    /// <summary>
    /// Each value is written with ToString; a missing font object is skipped by SetFontText.
    /// </summary>
    public void SetAttackInfo(int mainAtk, int subAtk, int mainHit, int subHit)
    {
        SetFontText((int)eFont.mainNum, mainAtk.ToString());
        SetFontText((int)eFont.subNum, subAtk.ToString());
        SetFontText((int)eFont.mainHitNum, mainHit.ToString());
        SetFontText((int)eFont.subHitNum, subHit.ToString());
    }

    public void SetMainIcon(Sprite icon)
    {
        _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.mainIcn), icon);
    }
    public void SetSubIcon(Sprite icon)
    {
        _ae.SetLayerSprite(ConvLayerIdx((int)eLayer.subIcn), icon);
    }

    /// <summary>
    /// フォント
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="text"></param>
    void SetFontText(int idx, string text)
    {
        CfontObject font = _fontCtrl.GetFontObject(idx);
        if (font != null)
        {
            font.SetText(text);
        }
    }

    /// <summary>
    /// フォントの設定
    /// </summary>
    void FontSetting()
    {
        // Unlike SetFontText this does no null check, so all eight font objects in eFont must
        // exist when Begin runs.
        CfontObject font = _fontCtrl.GetFontObject((int)eFont.mainChar);

        // Labels anchor middle-left in black at size 16; the attack numbers anchor middle-right in
        // white at size 14.
        font.SetAnchor(eFontAnchor.ml);
        font.SetColor(Color.black);
        font.SetFontSize(16.0f);
        font.SetText( Cserver.GetMasterTextText(144));

        font = _fontCtrl.GetFontObject((int)eFont.mainNum);
        font.SetAnchor(eFontAnchor.mr);
        font.SetColor(Color.white);
        font.SetFontSize(14.0f);

        font = _fontCtrl.GetFontObject((int)eFont.subChar);
        font.SetAnchor(eFontAnchor.ml);
        font.SetColor(Color.black);
        font.SetFontSize(16.0f);
        font.SetText(Cserver.GetMasterTextText(145));

        font = _fontCtrl.GetFontObject((int)eFont.subNum);
        font.SetAnchor(eFontAnchor.mr);
        font.SetColor(Color.white);
        font.SetFontSize(14.0f);


        // Both multiplier texts use master text 177; the hit counts are centered at size 10 like
        // them.
        font = _fontCtrl.GetFontObject((int)eFont.mulTxt);
        font.SetAnchor(eFontAnchor.mc);
        font.SetColor(Color.white);
        font.SetFontSize(10.0f);
        font.SetText(Cserver.GetMasterTextText(177));

        font = _fontCtrl.GetFontObject((int)eFont.subMulTxt);
        font.SetAnchor(eFontAnchor.mc);
        font.SetColor(Color.white);
        font.SetFontSize(10.0f);
        font.SetText(Cserver.GetMasterTextText(177));

        font = _fontCtrl.GetFontObject((int)eFont.mainHitNum);
        font.SetAnchor(eFontAnchor.mc);
        font.SetColor(Color.white);
        font.SetFontSize(10.0f);

        font = _fontCtrl.GetFontObject((int)eFont.subHitNum);
        font.SetAnchor(eFontAnchor.mc);
        font.SetColor(Color.white);
        font.SetFontSize(10.0f);
    }

    // 初期化
    protected override void Begin()
    {
        base.Begin();

        // Styling runs here rather than in Open, so it is applied once per Begin.
        FontSetting();
    }
}
