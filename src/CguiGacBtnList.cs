/*
 * Manages the center, right and left play buttons under one menu controller. Begin registers them,
 * and SetupBtnNum and SetupBtnView store the layout and per-button data. UpdateBtn runs on every
 * Open and shows either the single center button or the left/right pair. Sold-out flags recorded
 * by SetupBtnView disable the matching button only at the next UpdateBtn, so data should be set
 * before Open. Close disables all three buttons again.
 */
using UnityEngine;

public class CguiGacBtnList : CguiAe
{
    /// <summary>
    /// Public ids share their values with eChild, so an eBtn cast to int indexes both _childInfo
    /// and _soldout.
    /// </summary>
    public enum eBtn
    {
        btnCenter = (int)eChild.btnCenter,
        btnRight = (int)eChild.btnRight,
        btnLeft = (int)eChild.btnLeft,
        num,
    }

	private enum eChild
	{
        /// <summary>センターのBタン</summary>
        btnCenter = 0,

        /// <summary>右</summary>
        btnRight,

        /// <summary>左</summary>
        btnLeft,

        /// <summary>num</summary>
        num,
    }

	//ソールドアウトフラグ
	private bool [] _soldout = null;
	//ボタン数
	private int _btnNum = 0;

	protected override void Begin()
	{
		base.Begin();

		// Children 0 to 2 become menu buttons 0 to 2, so GetPushBtn returns an eBtn value.
		_menuCtrl.InitSetBtnNum( (int)eBtn.num );

		int bgn = 0;

		for( int lp = 0 ; lp < (int)eBtn.num ; lp++ )
		{
			_menuCtrl.SetBtnInfo( lp, _childInfo[ bgn + lp ].gui.GetButtonCtrl(), lp );
		}
	}

	public override void Open(float time = 0f)
	{
		base.Open(time);

		// Visibility and enabled state are reapplied every time the list opens.
		UpdateBtn ();
	}

	public override void Close()
    {
		base.Close();
		
		// 決定ボタン非表示後ボタン非アクティブ
		for (int i = 0; i < (int)eBtn.num; i++)
		{
			_childInfo[i].gui.GetButtonCtrl().SetBtnEnable(false);
		}
    }

	/// <summary>
	/// 押されたボタンの情報を取得する
	/// </summary>
	public int GetPushBtn()
	{
		int idx = -1;

		//ボタンを押しているとき
		idx = _menuCtrl.GetPushBtn();

		return idx;
	}


     /// <summary>
     /// ボタン数を設定
     /// </summary>
    /// <param name="btnNum">ボタン数</param>
	public void SetupBtnNum(int btnNum)
    {
        // Only stored; it takes effect at the next UpdateBtn, which Open calls.
        _btnNum = btnNum;
    }

	/// <summary>
	/// Btn更新
	/// </summary>
	public void UpdateBtn()
	{
        // One button shows only the center. Two buttons show left and right and hide the center.
        // Any other count, including 0 or 3, hides all three.
        if (_btnNum == 1)
        {
            _childInfo[(int)eChild.btnCenter].gui.Hide(false);
            _childInfo[(int)eChild.btnCenter].gui.GetButtonCtrl().Clear();
            // _soldout stays null until SetupBtnView runs; until then no button counts as sold
            // out.
            if (_soldout != null && _soldout[(int)eChild.btnCenter] == true)
            {
                _childInfo[(int)eChild.btnCenter].gui.GetButtonCtrl().SetBtnEnable(false);
            }
            else
            {
                _childInfo[(int)eChild.btnCenter].gui.GetButtonCtrl().SetBtnEnable(true);
            }

            _childInfo[(int)eChild.btnLeft].gui.Hide(true);
            _childInfo[(int)eChild.btnLeft].gui.GetButtonCtrl().Clear();
            _childInfo[(int)eChild.btnLeft].gui.GetButtonCtrl().SetBtnEnable(false);

            _childInfo[(int)eChild.btnRight].gui.Hide(true);
            _childInfo[(int)eChild.btnRight].gui.GetButtonCtrl().Clear();
            _childInfo[(int)eChild.btnRight].gui.GetButtonCtrl().SetBtnEnable(false);

        }
        else if (_btnNum == 2)
        {
            _childInfo[(int)eChild.btnCenter].gui.Hide(true);
            _childInfo[(int)eChild.btnCenter].gui.GetButtonCtrl().Clear();
            _childInfo[(int)eChild.btnCenter].gui.GetButtonCtrl().SetBtnEnable(false);

            _childInfo[(int)eChild.btnLeft].gui.Hide(false);
            _childInfo[(int)eChild.btnLeft].gui.GetButtonCtrl().Clear();
            // The sold-out check below sets the final enabled state.
            _childInfo[(int)eChild.btnLeft].gui.GetButtonCtrl().SetBtnEnable(true);
            if (_soldout != null && _soldout[(int)eChild.btnLeft] == true)
            {
                _childInfo[(int)eChild.btnLeft].gui.GetButtonCtrl().SetBtnEnable(false);
            }
            else
            {
                _childInfo[(int)eChild.btnLeft].gui.GetButtonCtrl().SetBtnEnable(true);
            }

            _childInfo[(int)eChild.btnRight].gui.Hide(false);
            _childInfo[(int)eChild.btnRight].gui.GetButtonCtrl().Clear();
            _childInfo[(int)eChild.btnRight].gui.GetButtonCtrl().SetBtnEnable(true);
            if (_soldout != null && _soldout[(int)eChild.btnRight] == true)
            {
                _childInfo[(int)eChild.btnRight].gui.GetButtonCtrl().SetBtnEnable(false);
            }
            else
            {
                _childInfo[(int)eChild.btnRight].gui.GetButtonCtrl().SetBtnEnable(true);
            }

        }
        else 
        {
            _childInfo[(int)eChild.btnCenter].gui.Hide(true);
            _childInfo[(int)eChild.btnCenter].gui.GetButtonCtrl().Clear();
            _childInfo[(int)eChild.btnCenter].gui.GetButtonCtrl().SetBtnEnable(false);

            _childInfo[(int)eChild.btnLeft].gui.Hide(true);
            _childInfo[(int)eChild.btnLeft].gui.GetButtonCtrl().Clear();
            _childInfo[(int)eChild.btnLeft].gui.GetButtonCtrl().SetBtnEnable(false);

            _childInfo[(int)eChild.btnRight].gui.Hide(true);
            _childInfo[(int)eChild.btnRight].gui.GetButtonCtrl().Clear();
            _childInfo[(int)eChild.btnRight].gui.GetButtonCtrl().SetBtnEnable(false);
        }
	}

	/// <summary>
	/// ボタン情報のセットアップ
	/// </summary>
	public void SetupBtnView(eBtn btn, int playCnt, Cgacha.ePayType type, int id, Sprite icon, long cost, int notice, bool soldout)
	{
		// btn must be center, left or right, since eBtn.num leaves gui null. The child must be a
		// CguiGacPlayBtn.
		CguiGacPlayBtn gui = null;
		switch (btn)
		{
			case eBtn.btnCenter:
				gui = _childInfo[(int)eChild.btnCenter].gui as CguiGacPlayBtn;
				break;

			case eBtn.btnLeft:
				gui = _childInfo[(int)eChild.btnLeft].gui as CguiGacPlayBtn;
				break;

			case eBtn.btnRight:
				gui = _childInfo[(int)eChild.btnRight].gui as CguiGacPlayBtn;
				break;
		}

		gui.SetIconTex(icon, type, id);
		gui.SetCost(cost);
		gui.SetPlayCount(playCnt);
		gui.SetTextTex(notice);
		// Allocated on first use with one slot per button; later calls only overwrite the slot for
		// btn.
		if (_soldout == null)
		{
			_soldout = new bool[(int)eBtn.num];
		}
		_soldout[(int)btn] = soldout;
		// Shows the sold-out layer now; the enabled state follows at the next UpdateBtn.
		gui.SetSoldOut(soldout);
	}
	/// <summary>
	/// ボタンアイコンのセットアップ
	/// </summary>
	public void SetupBtnIcon(eBtn btn, Sprite icon)
	{
		CguiGacPlayBtn gui = null;
		switch (btn)
		{
			case eBtn.btnCenter:
				gui = _childInfo[(int)eChild.btnCenter].gui as CguiGacPlayBtn;
				break;

			case eBtn.btnLeft:
				gui = _childInfo[(int)eChild.btnLeft].gui as CguiGacPlayBtn;
				break;

			case eBtn.btnRight:
				gui = _childInfo[(int)eChild.btnRight].gui as CguiGacPlayBtn;
				break;
		}

        // Only stores the sprite; the play button draws it on its next Open or UpdateIconTex.
        gui.SetIconTex(icon);
	}

}
