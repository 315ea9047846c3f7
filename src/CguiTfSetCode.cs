/*
 * Shows the code-entry window: a header, a public-page child and a bottom bar fixed to its pub
 * type. Begin styles and fills the header and sizes the frame for three rows. GetCodePush reports
 * whether the bar's menu registered a press.
 */
using UnityEngine;

/// <summary>
/// 継承設定_<コード入力>
/// </summary>
public class CguiTfSetCode : CguiAe
{
    #region 列挙子
    /// <summary>
    /// 継承設定_<コード入力>の子
    /// </summary>
    private enum eChild
    {
        pub = 0,
        upper, // 継承上
        lower, // 継承下
    }

    /// <summary>
    /// GUIのレイヤー
    /// </summary>
    private enum eLayer
    {
        l = 0,
        r,
        c,
    }
    #endregion 列挙子
    
    private const float cInfoY = 150f; //!<  ウィンドウ情報スプライトのY座標表示Y座標まで

    private const float cCenterScale = 3.03f;
    private const float cSideScale = 2.23f;

    #region public関数
    /// <summary>
    /// 公式ボタンの取得
    /// </summary>
    /// <returns></returns>
    public CguiTfPub GetTfPub()
    {
        return _childInfo[(int)eChild.pub].gui as CguiTfPub;
    }
    
    #endregion

    #region ウィンドウ関数
    /// <summary>
    /// GUIのサイズ変更
    /// </summary>
    protected virtual void SetupWindowScale(int num)
    {
        Vector3 pos = Vector3.zero; ;
        int setnum = num;

        // Rows are not clamped here and spacing is 150. Three rows put the header at +160 and the
        // bar at -160, and each frame layer scales by (h + 320) / h.
        pos.y = ((setnum - 1) * cInfoY / 2) + 10f;

        _childInfo[(int)eChild.upper].gui.SetPositionXY(pos);
        _childInfo[(int)eChild.lower].gui.SetPositionXY(-pos);

        float scale = 0f;
        Vector3 way = Vector3.one;
        scale = _ae.GetLayer(this.ConvLayerIdx((int)eLayer.c)).GetSpriteSize().y * cCenterScale;
        scale = (scale + (pos.y * 2)) / scale;
        way.y = scale;
        _ae.SetLayerScale(this.ConvLayerIdx((int)eLayer.c), way);

        scale = _ae.GetLayer(this.ConvLayerIdx((int)eLayer.l)).GetSpriteSize().y * cSideScale;
        scale = (scale + (pos.y * 2)) / scale;
        way.y = scale;
        _ae.SetLayerScale(this.ConvLayerIdx((int)eLayer.l), way);
        _ae.SetLayerScale(this.ConvLayerIdx((int)eLayer.r), way);
    }
    #endregion ウィンドウ関数

    protected override void Begin()
    {
        base.Begin();

        //リサイズ
        CguiTfUnder set = _childInfo[(int)eChild.lower].gui as CguiTfUnder;
        // Only the type is stored; the bar's pub layout applies when its Open next runs.
        set.SetType(CguiTfUnder.eType.pub);

        CguiChangeSprite com = _childInfo[(int)eChild.upper].gui as CguiChangeSprite;
        CfontObject font = com.GetFontObject(0);
        font.SetFontSize(26);
        font.SetOutline(true);
        font.SetOutlineColor(new Color(0f, 210f / 255f, 255f / 255f));
        font.SetText(Cserver.GetMasterTextText(402));
        this.SetupWindowScale(3);
    }

    /// <summary>
    /// 公式ボタンをおしたか
    /// </summary>
    /// <returns></returns>
    public bool GetCodePush()
    {
        // True for any index the bar's menu reports. In pub mode only the pub button is enabled.
        return (_childInfo[(int)eChild.lower].gui.GetMenuCtrl().GetPushBtn() != -1);
    }
}
