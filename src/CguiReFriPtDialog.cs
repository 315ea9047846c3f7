/*
 * A two-button yes/no dialog whose body shows either a helper parameter board or a friend-list
 * board. Callers fill the board through the setters and call SetBoardType before Open, because
 * Open chooses which board to show from it. Begin styles the buttons and fonts and registers both
 * buttons with the menu controller. GetPushBtn then reports the pressed one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CguiReFriPtDialog : CguiAe
{
    //子情報.
    private enum eChild
    {
        /// <summary>
        /// Several names share an index: start_btn and btn_yes are 1, end_btn and friendBoard are
        /// 3. btn_num = 2 makes num 3.
        /// </summary>
        helper      = 0,
        start_btn   = 1,
        btn_yes     = 1,
        btn_no      = 2,
        end_btn     = 3,

        friendBoard = 3,

        btn_num     = 2,
        num,
    }

	//トグル
	private enum eLayer
	{
		title = 0,
		num,
	}


	public enum eTexture
	{
		appvl = 0,
		search,
		num,
	}

	public enum eFont
	{
		text = 0,
		upText,

		num,
	}

	public enum eBoardType
	{
		helper,
		friend,

		num,
	}

	public enum eBtn
	{
		yes,
		no,
	}

	eBoardType _boardType;
	CguiHePramBtn _board;

    //-----------------------------------
    // 開く //
    public override void Open(float time = 0f)
    {
        // 前部分.
        base.Open(time);

		//フォロボタン
		for (int i = 0; i < 2; ++i)
		{
			// Clears the state of the two buttons at child indices 1 and 2 each time the dialog
			// opens.
			_childInfo[i + (int)eChild.btn_yes].gui.GetButtonCtrl().Clear();
		}

		var list_board = _childInfo [(int)eChild.friendBoard].gui as CguiFriPtFriendList;
		list_board.SetType (CguiFriPtFriendList.eBoardType.non);

		// Only the board matching the type is shown. Any other type leaves both boards as they
		// were.
		switch (_boardType)
		{
		case eBoardType.helper:
			_board.Hide (false);
			list_board.Hide (true);
			break;
		case eBoardType.friend:
			list_board.Hide (false);
			_board.Hide (true);
			break;
		}
	}

	public void SetUserData(int rank,string name,int hp,float speed,int def,int friendPt,int moveType,
		int str,int hitNum,int strcoop,int chitNum,
		string skillName,int skillTurn,CguiHePram.eState state)
	{
		_board.SetData (rank, name, hp, speed, def, friendPt, moveType,  str, hitNum, strcoop, chitNum, skillName, skillTurn, state);
	}

	public void InitText()
	{
		_board.InitText ();
	}

	public void SetBoardText(string text)
	{
		// Sets font object 0, the same one as eFont.text.
		CfontObject font = _fontCtrl.GetFontObject (0);
		font.SetText (text);
	}

	public void SetBoardText(eFont font,string text)
	{
		CfontObject fonts = _fontCtrl.GetFontObject ((int)font);
		fonts.SetText (text);
	}

	/// <summary>
	/// ヘルパー選択ボード設定
	/// </summary>
	public void SetCharaIcon(int id,Sprite tex,int lv, Sprite ele)
	{
		_board.SetChara (id, tex, lv, ele);
	}

	/// <summary>
	/// フレンド申請ボード設定
	/// </summary>
	public void SetGodIcon(Sprite tex,int lv,int rare,Sprite element,int godId)
	{
		_board.SetGod (tex, lv, rare, element, godId);
	}

	//神々器
	public void SetGodRui(params Sprite[] ruiIcon)
	{
		_board.SetGodRui (ruiIcon);
	}

	//シュートスキル
	public void SetShotIcon(Sprite mshot,Sprite cshot)
	{
		// Looks up the helper board again before using it, rather than relying on Init's lookup.
		_board = _childInfo [(int)eChild.helper].gui as CguiHePramBtn;
		_board.SetShotIcon (mshot, cshot);
	}

    //-----------------------------------
    // 初期化 //
    protected override void Init()
    {
        // 前部分.
        base.Init();
		_board = _childInfo [(int)eChild.helper].gui as CguiHePramBtn;
    }


    //-----------------------------------
    // 初回描画前処理 //
    protected override void Begin()
    {
        // 前部分.
        base.Begin();
        // Two buttons are registered: child 1 as menu index 0 and child 2 as menu index 1,
        // matching eBtn yes and no.
        _menuCtrl.InitSetBtnNum((int)eChild.btn_num);

		//出撃ボタン
		CguiGaBtnDlg dlg = _childInfo [(int)eChild.btn_yes].gui as CguiGaBtnDlg;
		dlg.SetTexture (CguiCoDlg.eTexture.blue);
		dlg.SetTextureButton (CguiGaBtnDlg.eTexture.blue);
		dlg.SetTextureMoji (CguiGaBtnDlg.eTexture.yes);

		dlg = _childInfo [(int)eChild.btn_no].gui as CguiGaBtnDlg;
		dlg.SetTextureButton (CguiGaBtnDlg.eTexture.pink);
		dlg.SetTextureMoji (CguiGaBtnDlg.eTexture.no);

		//設定ボード
		_childInfo[(int)eChild.helper].gui.GetButtonCtrl().SetBtnEnable(false);

        // ボタンセット.
        for (int i = 0; i < (int)eChild.btn_num; ++i)
        {
            _menuCtrl.SetBtnInfo(i, _childInfo[i + (int)eChild.start_btn].gui.GetButtonCtrl(), i);
        }

		// Fonts 0 and 1 both use size 22 in grey (85,85,85).
		CfontObject font = _fontCtrl.GetFontObject (0);
        font.SetFontSize(22);
        font.SetColor(new Color32 (85, 85, 85, 255));

		font = _fontCtrl.GetFontObject (1);
		font.SetFontSize(22);
		font.SetColor(new Color32 (85, 85, 85, 255));
    }



	// ボタン取得 //
	public int GetPushBtn()
    {
        // The value is the menu index from Begin's setup, so compare it against eBtn.
        int btn = _menuCtrl.GetPushBtn();

		return btn;
    }


	public void SetTitle(eTexture tex)
	{
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.title), _changeSprite[(int)tex]);
	}

	public void SetBoardType(eBoardType type)
	{
		_boardType = type;
	}

	public CguiFriPtFriendList GetFriendBoardClass()
	{
		var class_board = _childInfo[(int)eChild.friendBoard].gui as CguiFriPtFriendList;
		return class_board;
	}
}
