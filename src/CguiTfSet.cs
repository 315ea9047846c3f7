/*
 * Builds a transfer settings window in one of three modes, chosen by SetType before Open: a column
 * of up to four SNS buttons, a code input panel, or a final confirmation panel. Open shows the
 * matching children, sets the bottom bar's type and opens it, and writes the header text. It then
 * calls SetupWindowScale to stretch the frame and move the header and bottom bar apart for that
 * many rows. InitSetBtnNum fixes how many SNS buttons exist, and SetSprite, SetBtnName,
 * GetTransferBtn and the SNS layout all go by that count.
 */
using UnityEngine;

/// <summary>
/// 継承用設定
/// </summary>
public class CguiTfSet : CguiAe
{
    /// <summary>
    /// 継承用設定GUIの子
    /// </summary>
    private enum eChild
    {
        upper = 0, // 継承上
        lower = 1, // 継承下
        code = 2, // コード入力
        confirm = 3, // 最終確認
        sns1 = 4, // SNS情報１
        sns2 = 5, // SNS情報２
        sns3 = 6, // SNS情報３
        sns4 = 7, // SNS情報４
    }

    #region 列挙子
    /// <summary>
    /// 設定GUIの種類
    /// </summary>
    public enum eType
    {
        sns = 0,
        code,
        confirm,
    }

    /// <summary>
    /// コード入力の種類
    /// </summary>
    public enum eCodeType
    {
        local = 0,
        sns1,
        sns2,

        num = 1,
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
    #region ボタン
    #endregion ボタン

    #region メンバ

    /// <summary>
    /// Read by Open to pick the layout; Begin resets it to sns.
    /// </summary>
    private eType _type; //!< タイプ

    /// <summary>
    /// Number of SNS buttons in use: 0 until InitSetBtnNum is called, and never above cDispNum.
    /// </summary>
    private int _btnNum; //!< ボタン数

    #endregion メンバ

    /// <summary>
    /// ウィンドウ情報スプライトのY座標表示Y座標まで
    /// </summary>
    private const float cInfoY = 130f;

    /// <summary>
    /// Factors applied to the center and side frame layers' sprite heights in SetupWindowScale.
    /// </summary>
    private const float cCenterScale = 3.03f;
    private const float cSideScale = 2.23f;

    /// <summary>
    /// 表示するボタンの最大数
    /// </summary>
    protected const int cDispNum = 4;


    #region public関数

    /// <summary>
    /// タイプ差し替え
    /// </summary>
    /// <param name="type"></param>
    public void SetType(eType type)
    {
        _type = type;
    }

    /// <summary>
    /// 初期化した時のボタン数で設定
    /// </summary>
    /// <param name="num"></param>
    public void InitSetBtnNum(int num)
    {
        _btnNum = num;
        // Clamped because only sns1 to sns4 exist; a request for 6 becomes 4.
        if (_btnNum > cDispNum)
        {
            _btnNum = cDispNum;
        }
    }

    /// <summary>
    /// SNSボタンのアイコン差し替え
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="sp"></param>
    public void SetSprite(int idx,Sprite sp)
    {
        // Indexes at or past the button count are ignored, so InitSetBtnNum must run first; idx 0
        // is child sns1.
        if (_btnNum > idx)
        {
            CguiTfBtnSet set = _childInfo[(int)eChild.sns1 + idx].gui as CguiTfBtnSet;
            set.SetSprite(0, sp);
        }
    }

    /// <summary>
    /// ボタンの名前差し替え
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="name"></param>
    public void SetBtnName(int idx,string name)
    {
        if (_btnNum > idx)
        {
            CguiTfBtnSet set = _childInfo[(int)eChild.sns1 + idx].gui as CguiTfBtnSet;
            set.SetName(name);
        }
    }

    /// <summary>
    /// プッシュされたボタンを取得
    /// </summary>
    /// <returns></returns>
    public int GetTransferBtn()
    {
        int btn = -1;
        // Returns the position of the first SNS child whose menu reports a push (0 for sns1). With
        // none pushed it returns the last poll's -1, and with no buttons the starting -1.
        for (int i = 0; i < _btnNum; i++)
        {
            btn = _childInfo[(int)eChild.sns1 + i].gui.GetMenuCtrl().GetPushBtn();
            if (btn != -1)
            {
                btn = i;
                break;
            }
        }

        return btn;
    }

    /// <summary>
    /// 閉じるボタンの入力を取得
    /// </summary>
    /// <returns></returns>
    public int GetLowerBtn()
    {
        return _childInfo[(int)eChild.lower].gui.GetMenuCtrl().GetPushBtn();
    }

    /// <summary>
    /// コード入力の取得
    /// </summary>
    /// <returns></returns>
    public CguiTfInput GetTfInput()
    {
        return _childInfo[(int)eChild.code].gui as CguiTfInput;
    }

    /// <summary>
    /// 最終確認の取得
    /// </summary>
    /// <returns></returns>
    public CguiTfAgree GetTfAgree()
    {
        return _childInfo[(int)eChild.confirm].gui as CguiTfAgree;
    }

    /// <summary>
    /// 開く
    /// </summary>
    public override void Open(float time = 0.0f)
    {
        base.Open(time);
        //ローカル
        CguiTfUnder set = _childInfo[(int)eChild.lower].gui as CguiTfUnder;
        CguiChangeSprite com = _childInfo[(int)eChild.upper].gui as CguiChangeSprite;
        CfontObject font = com.GetFontObject(0);
        switch (_type)
        {
            //SNS
            case eType.sns:
                #region SNS Window
                for (int i = 0; i < cDispNum; i++)
                {
                    if (i < _btnNum)
                    {
                        // Buttons are spaced cInfoY apart and centered on zero: 3 buttons sit at y
                        // 130, 0 and -130, and 2 at 65 and -65.
                        Vector3 pos = new Vector3(0, (_btnNum - 1) * cInfoY * 0.5f + (cInfoY * -i), 0);
                        _childInfo[(int)eChild.sns1 + i].gui.SetPositionXY(pos);
                        _childInfo[(int)eChild.sns1 + i].gui.Hide(false);
                        _childInfo[(int)eChild.sns1 + i].gui.GetMenuCtrl().SetBtnEnableAll(true);
                    }
                    else
                    {
                        _childInfo[(int)eChild.sns1 + i].gui.Hide(true);
                        _childInfo[(int)eChild.sns1 + i].gui.GetMenuCtrl().SetBtnEnableAll(false);
                    }
                }
                _childInfo[(int)eChild.code].gui.Hide(true);
                _childInfo[(int)eChild.confirm].gui.Hide(true);
                // The bar's type is stored before its Open, which reads it; sns shows the close
                // button only.
                set.SetType(CguiTfUnder.eType.sns);
                set.Open(0.0f);
                font.SetText(CdataTable.Instance.GetLocalText(eLocalTextList.inheriting_select));
                this.SetupWindowScale(_btnNum);
                break;
            #endregion SNS Window
            //コード入力
            case eType.code:
                #region Code Window
                _childInfo[(int)eChild.sns1].gui.Hide(true);
                _childInfo[(int)eChild.sns2].gui.Hide(true);
                _childInfo[(int)eChild.sns3].gui.Hide(true);
                _childInfo[(int)eChild.sns4].gui.Hide(true);
                _childInfo[(int)eChild.code].gui.Hide(false);
                _childInfo[(int)eChild.confirm].gui.Hide(true);
                set.SetType(CguiTfUnder.eType.other);
                set.Open(0.0f);
                font.SetText(CdataTable.Instance.GetLocalText(eLocalTextList.data_inheriting));
                // The code panel is sized as four rows and the confirm panel below as three,
                // regardless of the SNS count.
                this.SetupWindowScale(4);
                break;
            #endregion Code Window
            //最終確認
            case eType.confirm:
                #region Confirm Window
                _childInfo[(int)eChild.sns1].gui.Hide(true);
                _childInfo[(int)eChild.sns2].gui.Hide(true);
                _childInfo[(int)eChild.sns3].gui.Hide(true);
                _childInfo[(int)eChild.sns4].gui.Hide(true);
                _childInfo[(int)eChild.code].gui.Hide(true);
                _childInfo[(int)eChild.confirm].gui.Hide(false);
                set.SetType(CguiTfUnder.eType.other);
                set.Open(0.0f);
                font.SetText(CdataTable.Instance.GetLocalText(eLocalTextList.data_inheriting));
                this.SetupWindowScale(3);
                #endregion Confirm Window
                break;
        }
    }
  
    #endregion

    #region ウィンドウ関数
    
    /// <summary>
    /// GUIのサイズ変更とボタンの表示
    /// </summary>
    protected virtual void SetupWindowScale(int num)
    {
        Vector3 pos = Vector3.zero; ;
        int setnum = num;

        if (setnum > cDispNum)
        {
            setnum = cDispNum;
        }

        // Rows are clamped to 4, and the header and bar sit at plus and minus ((rows - 1) * 65 +
        // 10): 3 rows give 140, 1 row gives 10.
        pos.y = ((setnum - 1) * cInfoY / 2) + 10f;

        _childInfo[(int)eChild.upper].gui.SetPositionXY(pos);
        _childInfo[(int)eChild.lower].gui.SetPositionXY(-pos);

        float scale = 0f;
        Vector3 way = Vector3.one;
        // Each frame layer is stretched in y only, by (h + 2 * pos.y) / h, where h is its sprite
        // height times its factor. For a center sprite 100 high, h is 303, and 3 rows give 583 /
        // 303, about 1.92.
        scale = _ae.GetLayer(this.ConvLayerIdx((int)eLayer.c)).GetSpriteSize().y * cCenterScale;
        scale = (scale + (pos.y * 2)) / scale;
        way.y = scale;
        _ae.SetLayerScale(this.ConvLayerIdx((int)eLayer.c), way);

        scale = _ae.GetLayer(this.ConvLayerIdx((int)eLayer.l)).GetSpriteSize().y * cSideScale;
        scale = (scale + (pos.y * 2)) / scale;
        way.y = scale;
        // The left and right layers share one scale computed from the left layer's sprite.
        _ae.SetLayerScale(this.ConvLayerIdx((int)eLayer.l), way);
        _ae.SetLayerScale(this.ConvLayerIdx((int)eLayer.r), way);
    }
    #endregion ウィンドウ関数

    protected override void Begin()
    {
        base.Begin();

        //ボタンのタイトル
        SetBtnName(0, CdataTable.Instance.GetLocalText(eLocalTextList.local_id));
        SetBtnName(1, CdataTable.Instance.GetLocalText(eLocalTextList.sns_name1));
        SetBtnName(2, CdataTable.Instance.GetLocalText(eLocalTextList.sns_name2));
        
        this.SetType(eType.sns);
        CguiChangeSprite com = _childInfo[(int)eChild.upper].gui as CguiChangeSprite;
        CfontObject font = com.GetFontObject(0);
        font.SetFontSize(26);
        font.SetOutline(true);
        font.SetOutlineColor(new Color(0f, 210f / 255f, 255f / 255f));
    }
}
