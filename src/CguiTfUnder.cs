/*
 * Lays out the bottom button bar of the transfer windows. SetType stores a mode and the next Open
 * applies it. sns centers a lone close button, other places close and transfer 150 units either
 * side of center, and pub shows only the public-page button. Every button that Open hides is also
 * disabled, so presses can come only from the shown ones. Begin sets the close and transfer
 * textures and the pub button's text.
 */
using UnityEngine;

/// <summary>
/// 下部
/// </summary>
public class CguiTfUnder : CguiCoMnButton
{
    /// <summary>
    /// 下部の子
    /// </summary>
    private enum eChild
    {
        close = 0, // 閉じる
        transfer, // 転送する
        pub, // 公式ページ
    }
    
    /// <summary>
    /// ボタンの種類
    /// </summary>
    public enum eBtn
    {
        close = 0, // 閉じる
        transfer, // 転送する
        pub,

        num
    }

    /// <summary>
    /// 下部の種類
    /// </summary>
    public enum eType
    {
        sns = 0, //継承
        other,
        pub,
    }
    #region メンバ

    /// <summary>
    /// Read only by Open; it is sns until SetType is called.
    /// </summary>
    private eType _type; //!< タイプ

    #endregion メンバ

    #region　public関数

    /// <summary>
    /// 下部のタイプを切り替え
    /// </summary>
    public void SetType(eType type)
    {
        _type = type;
    }

    public override void Open(float time = 0.0f)
    {
        base.Open(time);
        
        switch (_type)
        {
            //継承用
            case eType.sns:
                // Close is moved back to center because other mode shifts it to x 150, and the bar
                // may be reopened in a different mode.
                _childInfo[(int)eChild.close].gui.SetPosition(Vector3.zero);
                _childInfo[(int)eChild.close].gui.Hide(false);
                _childInfo[(int)eChild.close].gui.GetButtonCtrl().SetBtnEnable(true);
                _childInfo[(int)eChild.transfer].gui.Hide(true);
                _childInfo[(int)eChild.transfer].gui.GetButtonCtrl().SetBtnEnable(false);
                _childInfo[(int)eChild.pub].gui.Hide(true);
                _childInfo[(int)eChild.pub].gui.GetButtonCtrl().SetBtnEnable(false);
                break;
            //継承・最終確認
            case eType.pub:
                // Close and transfer are hidden and the pub button is shown; the pub button keeps
                // its layout position.
                _childInfo[(int)eChild.pub].gui.Hide(false);
                _childInfo[(int)eChild.pub].gui.GetButtonCtrl().SetBtnEnable(true);
                _childInfo[(int)eChild.close].gui.Hide(true);
                _childInfo[(int)eChild.close].gui.GetButtonCtrl().SetBtnEnable(false);
                _childInfo[(int)eChild.transfer].gui.Hide(true);
                _childInfo[(int)eChild.transfer].gui.GetButtonCtrl().SetBtnEnable(false);
                break;
            //コード入力・最終確認
            case eType.other:
                // Close goes to x +150 and transfer to x -150, mirrored around center.
                Vector3 pos = new Vector3(150f, 0, 0);
                _childInfo[(int)eChild.close].gui.SetPosition(pos);
                _childInfo[(int)eChild.close].gui.Hide(false);
                _childInfo[(int)eChild.close].gui.GetButtonCtrl().SetBtnEnable(true);
                _childInfo[(int)eChild.transfer].gui.SetPosition(-pos);
                _childInfo[(int)eChild.transfer].gui.Hide(false);
                _childInfo[(int)eChild.transfer].gui.GetButtonCtrl().SetBtnEnable(true);
                _childInfo[(int)eChild.pub].gui.Hide(true);
                _childInfo[(int)eChild.pub].gui.GetButtonCtrl().SetBtnEnable(false);
                break;
        }
    }
    #endregion

    protected override void Begin()
    {
        base.Begin();
        //色変更
        CguiGaBtnDlg close = _childInfo[(int)eChild.close].gui as CguiGaBtnDlg;
        close.SetTextureButton(CguiGaBtnDlg.eTexture.pink);
        close.SetTextureMoji(CguiGaBtnDlg.eTexture.close);
        CguiGaBtnDlg transfer = _childInfo[(int)eChild.transfer].gui as CguiGaBtnDlg;
        transfer.SetTextureButton(CguiGaBtnDlg.eTexture.blue);
        transfer.SetTextureMoji(CguiGaBtnDlg.eTexture.transfer);
        CguiBtnTitleMenu pub = _childInfo[(int)eChild.pub].gui as CguiBtnTitleMenu;
        pub.SetText(Cserver.GetMasterTextText(403));
    }
}
