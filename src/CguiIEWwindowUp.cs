/*
 * Builds a row of up to four tab buttons above a reward or ranking view. Init replaces the child
 * list with four entries taken from the first original child, and Begin registers those four
 * entries with the menu control. InitSetTabNum sets how many tabs are used; BtnSetting hides the
 * rest and centres the visible ones, and UpdateBtn highlights the selected tab and disables it.
 * Run moves the selection to whichever tab is pushed, and SetType swaps the title layer's sprite.
 */
using UnityEngine;

/// <summary>
/// 上部ボタン(ボタンを使用したアクティビティイベント用)2015.02.13
/// </summary>
public class CguiIEWwindowUp : CguiAe
{ // class CguiIEWwindowUp

    // ボタンの管理番号の設定用
    public enum eBtn
    {
        btn1 = 0, // 報酬
        btn2, // ランキング
        btn3, // ？？
        btn4, // いずれか
        num
    };

    private enum eChild
    {  // enum eChild
        /// <summary>
        /// btn1 shares 0 with beginBtn, so endBtn is 4 and Init's loop fills indices 0 to 3.
        /// </summary>
        beginBtn = 0,
        btn1 = 0, // 報酬
        btn2, // ランキング
        btn3, // ？？
        btn4, // いずれか
        endBtn,

        btnNum = 4,
        num = 4
    };	// enum eChild

    /// <summary>
    /// Index of the single child that exists before Init expands the list.
    /// </summary>
    private enum eChildOrigin
    {
        btn = 0,
        num
    }

    //! type
    public enum eType
    {
        reward = 0,
        ranking,
    };

    //! テクスチャ定義
    private enum eTexture
    {
        reward = 0,
        ranking,
    };

    //! レイヤー管理ID
    private enum eLayer
    {
        title = 0,
        num
    };

    /// <summary>
    /// Visible tabs are spaced two halves apart, i.e. 136 units between centres.
    /// </summary>
    private const float c_tabHalfSize = 68.0f; // タブボタンの長さの半分
    private eType _type;
    private int _select; // 選択中
    /// <summary>
    /// Stays 0 until InitSetTabNum is called, so BtnSetting hides every tab before then.
    /// </summary>
    private int _btnNum;

    public CguiIEWwindowUp()
    {
    }

    public override void Open(float time = 0.0f)
    {
        base.Open(time);
        // Reapplies the type, layout and highlight in this order each time the bar opens.
        SetType(_type);
        BtnSetting();
        UpdateBtn();
    }

    // 構成要素を返す
    protected override void Init()
    { // Init()
        CguiObject.sChild[] cChildInfo = new CguiObject.sChild[(int)(eChild.num)];

        for (int i = (int)(eChild.beginBtn); i < (int)(eChild.endBtn); i++)
        {

            cChildInfo[i] = _childInfo[(int)(eChildOrigin.btn)];

        }
        SetChildInfoArray(cChildInfo);

        base.Init();
    }	// Init()

    // モジュール開始直後に呼ばれます
    protected override void Begin()
    { // Begin()
        base.Begin();

        // ボタンの設定
        _menuCtrl.InitSetBtnNum((int)(eBtn.num));
        for (int i = 0; i < (int)(eBtn.num); i++)
        {
            _menuCtrl.SetBtnInfo(i, _childInfo[i].gui.GetButtonCtrl(), i);
        }
    }	// Begin()

    protected override void Run()
    {
        base.Run();

        // 選択ボタン更新
        int btn = _menuCtrl.GetPushBtn();
        // -1 means no tab was pushed this frame.
        if (btn != -1)
        {
            _select = btn;
            UpdateBtn();
        }
    }

    /// <summary>
    /// タブ名称設定
	/// </summary>
    public void SetTabStr(int idx, string str)
    {
        // Out-of-range indices are ignored, including any index while _btnNum is still 0.
        if (idx < 0 || idx >= _btnNum)
        {
            return;
        }
        CguiIEWtab tab = _childInfo[idx].gui as CguiIEWtab;
        tab.SetStr(str);
    }

    /// <summary>
    /// 選択番号
    /// </summary>
    public int GetSelectTabIdx()
    {
        return _select;
    }

    /// <summary>
    /// タイプ切り替え
    /// </summary>
    public void SetType(eType type)
    { // SetType()
        _type = type;
        switch (_type)
        {
        case eType.reward:	// 報酬
            _ae.SetLayerSprite(ConvLayerIdx((int)(eLayer.title)), _changeSprite[(int)(eTexture.reward)]);
            break;
        case eType.ranking:	// ランキング
            _ae.SetLayerSprite(ConvLayerIdx((int)(eLayer.title)), _changeSprite[(int)(eTexture.ranking)]);
            break;
        }
    }	// SetType()

    // 外部から使用数を受け取る
    public void InitSetTabNum(int btnNum)
    { // InitSetTabNum
        _btnNum = btnNum;
        BtnSetting();
    }	// InitSetTabNum

    // ボタン情報設定
    public void UpdateBtn()
    { // UpdateBtn
        for (int i = 0; i < (int)(eChild.btnNum); i++)
        {
            CguiIEWtab tab = _childInfo[i].gui as CguiIEWtab;
            if (_select == i)
            {
                tab.SetSprite(true);
                // The selected tab is highlighted and cannot be pushed again.
                tab.GetButtonCtrl().SetBtnEnable(false);
            }
            else
            {
                tab.SetSprite(false);
                // Unselected tabs are enabled only if they fall within the used count.
                if (i < _btnNum)
                {
                    tab.GetButtonCtrl().SetBtnEnable(true);
                }
                else
                {
                    tab.GetButtonCtrl().SetBtnEnable(false);
                }
            }
        }
    }   // UpdateBtn

    // ボタンの個数で見える幅を設定
    private void BtnSetting()
    { // BtnSetting
        for (int i = 0; i < (int)(eChild.btnNum); i++)
        {
            if (i >= _btnNum)
            {
                _childInfo[i].gui.GetButtonCtrl().SetBtnEnable(false);
                _childInfo[i].gui.Hide(true);
            }
            else
            {
                _childInfo[i].gui.GetButtonCtrl().SetBtnEnable(true);
                _childInfo[i].gui.Hide(false);
                // For 3 tabs, posX is -136 + 136 × i, which places them at -136, 0 and 136.
                float posX = -c_tabHalfSize * (_btnNum - 1) + c_tabHalfSize * (i) * 2.0f;
                _childInfo[i].gui.SetPosition(new Vector3(posX, 0.0f));
            }
        }
    }   // BtnSetting
}	// class CguiIEWwindowUp
