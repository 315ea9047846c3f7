/*
 * Pages through tip images with left and right arrows, and reveals an end button only once the
 * last tip has been reached. SetTips must supply the sprites before Open, which registers the
 * three buttons once, resets the flags and shows tip 0. Run turns arrow presses into page changes
 * through SetTipsIndex. SetTipsIndex clamps the index, shows or hides each arrow, keeps the
 * arrows' animation in step and swaps the tip image. Callers read the end button through
 * GetPushBtn, which also maps the Escape key.
 */
using UnityEngine;

/// <summary>
/// タイトル用ダイアログTIPS
/// </summary>
public class CguiTuTiDspAll : CguiAe
{
    #region 列挙子
    /// <summary>
    /// 子の数
    /// </summary>
    private enum eChild
    {
        arrowL = 0,     // 左矢印
        arrowR,         // 右矢印
        tips,           // TIPS
        button,         // ボタン
    }

    /// <summary>
    /// ボタンの添字
    /// </summary>
    public enum eBtnIdx
    {
        arrowL = 0,     // 左矢印
        arrowR,         // 右矢印
        endBtn,         // 最後まで見るボタン

        num,
    }
    #endregion 列挙子
    //------------------------------
    //メンバ変数
    //------------------------------
    /// <summary>TIPS格納用</summary>
    private Sprite[] _tips;
    /// <summary>表示中のTIPSのINDEX</summary>
    private int _tipsIndex;
    /// <summary>最後まで見たかのフラグ</summary>
    private bool _lastView;
    /// <summary>ボタンの設定</summary>
    private bool _setBtn;

    //------------------------------
    //メンバ関数
    //------------------------------
    #region public関数
    /// <summary>
    /// プッシュされたボタンを追加（ボタンのリスナーは使わない）
    /// </summary>
    /// <returns></returns>
    public int GetPushBtn()
    {
        // Menu presses take priority; Escape is checked only when none was reported and the window
        // is idle.
        int push = _menuCtrl.GetPushBtn();
        if (push == -1)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && _guiState == eGuiState.idle)
            {
                // Escape steps back while not on the first tip. Only on the first tip does it act
                // as the end button, and only after the last tip was seen and that button is
                // enabled.
                if (_tipsIndex > 0)
                {
                    //左矢印ボタン表示しているか
                    if (_childInfo[(int)eChild.arrowL].gui.GetButtonCtrl().Enabled)
                    {
                        push = (int)eBtnIdx.arrowL;
                    }
                }
                else if (_lastView == true)
                {
                    //「最後まで見る」ボタン表示しているか
                    if (_childInfo[(int)eChild.button].gui.GetButtonCtrl().Enabled)
                    {
                        push = (int)eBtnIdx.endBtn;
                    }
                }
            }
        }
        return push;
    }

    /// <summary>
    /// TIPSを登録
    /// </summary>
    /// <param name="tips"></param>
    public void SetTips(Sprite[] tips)
    {
        _tips = tips;
    }

    /// <summary>
    /// 表示するTIPSのインデックスを登録
    /// </summary>
    /// <param name="index"></param>
    private void SetTipsIndex(int index)
    {
        // With no tips registered nothing changes, so SetTips has to come first.
        if (_tips != null)
        {
            float play = 0.0f;
            CguiTuTiIcnArrow ra = _childInfo[(int)eChild.arrowR].gui as CguiTuTiIcnArrow;
            CguiTuTiIcnArrow la = _childInfo[(int)eChild.arrowL].gui as CguiTuTiIcnArrow;
            //どちらかアニメーション中だったら再生中のアニメーションSETする
            if (ra.GetState() != 0 && ra.GetAe().Visible == true)
            {
                play = ra.GetArrowPos();
            }
            else if (la.GetState() != 0 && la.GetAe().Visible == true)
            {
                play = la.GetArrowPos();
            }

            //データを登録
            _tipsIndex = index;
            // Clamped into range: with 5 tips, 7 becomes 4 and -1 becomes 0. Run's step is
            // corrected here too.
            if (_tipsIndex < 0)
            {
                _tipsIndex = 0;
            }
            else if (_tipsIndex >= _tips.Length)
            {
                _tipsIndex = _tips.Length - 1;
            }
            
            //矢印ボタンの処理
            bool leftHide = false;
            //左
            if (_tipsIndex == 0)
            {
                leftHide = true;
            }
            _childInfo[(int)eChild.arrowL].gui.Hide(leftHide);
            _menuCtrl.SetBtnEnable((int)eBtnIdx.arrowL, !leftHide);
            //右
            bool rightHide = false;
            // On the last tip the right arrow hides. The first arrival also sets _lastView and
            // enables and opens the end button, which stays until Open resets it. With a single
            // tip, both arrows hide and the end button appears at once.
            if (_tipsIndex >= _tips.Length - 1)
            {
                //右端までようやく到達=「最後まで見る」ボタン表示
                if (!_lastView)
                {
                    _lastView = true;
                    _menuCtrl.SetBtnEnable((int)eBtnIdx.endBtn, true);
                    _childInfo[(int)eChild.button].gui.Open(0);
                }

                rightHide = true;
            }
            _childInfo[(int)eChild.arrowR].gui.Hide(rightHide);
            _menuCtrl.SetBtnEnable((int)eBtnIdx.arrowR, !rightHide);

            //アニメーション中だったら再生中のアニメーションSETする
            if (leftHide == false)
            {
                la.SetArrowPlay(play);
            }
            if (rightHide == false)
            {
                ra.SetArrowPlay(play);
            }
            //TIPSを更新
            CguiChangeSprite tips = _childInfo[(int)eChild.tips].gui as CguiChangeSprite;
            tips.SetSprite(0, _tips[_tipsIndex]);
        }
    }

    /// <summary>
    /// GUIを開く
    /// </summary>
    public override void Open(float time = 0.0f)
    {
        base.Open(time);
        //ボタンの登録を呼ぶ
        this.ButtonSetting();
        //変数の初期化
        _menuCtrl.SetBtnEnable((int)eBtnIdx.endBtn, false);
        // All three buttons start disabled and the end button hidden; SetTipsIndex(0) then enables
        // only what tip 0 allows.
        _menuCtrl.SetBtnEnable((int)eBtnIdx.arrowL, false);
        _menuCtrl.SetBtnEnable((int)eBtnIdx.arrowR, false);
        _lastView = false;
        _childInfo[(int)eChild.button].gui.Hide(true);
        //一番最初のTIPSを表示（右矢印のみ表示させる）
        SetTipsIndex(0);
        //最後まで見るボタンの画像を設定
        CguiChangeSprite btn = _childInfo[(int)eChild.button].gui as CguiChangeSprite;
        btn.SetSprite(0, 0);
        btn.SetSprite(1, 1);
        //座標のリセット
        btn.SetPosition(new Vector3(0, 0, -30));
    }

    #endregion public関数

    #region　protected関数
    protected override void Begin()
    {
        base.Begin();
        //ボタンの登録
        this.ButtonSetting();
    }

    #endregion protected関数

    #region　private関数
    /// <summary>
    /// ボタンの登録
    /// </summary>
    private void ButtonSetting()
    {
        // Begin and Open both call this; the flag limits registration to whichever runs first.
        if (_setBtn == false)
        {
            _menuCtrl.InitSetBtnNum((int)eBtnIdx.num);
            _menuCtrl.SetBtnInfo((int)eBtnIdx.arrowL, _childInfo[(int)eChild.arrowL].gui.GetButtonCtrl(), (int)eBtnIdx.arrowL);
            _menuCtrl.SetBtnInfo((int)eBtnIdx.arrowR, _childInfo[(int)eChild.arrowR].gui.GetButtonCtrl(), (int)eBtnIdx.arrowR);
            _menuCtrl.SetBtnInfo((int)eBtnIdx.endBtn, _childInfo[(int)eChild.button].gui.GetButtonCtrl(), (int)eBtnIdx.endBtn);
            
            _childInfo[(int)eChild.arrowR].gui.GetButtonCtrl().SetRectScreenAll(true);
            _setBtn = true;
        }
    }
    #endregion private関数


    protected override void Run()
    {
        base.Run();

        // Only arrow presses are handled here, while endBtn and -1 fall through. The index is
        // stepped first and then clamped by SetTipsIndex.
        switch ((eBtnIdx)GetPushBtn())
        {
            //左矢印
            case eBtnIdx.arrowL:
                _tipsIndex--;
                SetTipsIndex(_tipsIndex);
                break;
            //右矢印
            case eBtnIdx.arrowR:
                _tipsIndex++;
                SetTipsIndex(_tipsIndex);
                break;
        }
    }
}
