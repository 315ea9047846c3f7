/*
 * Shows one of two banner layouts with a date-range caption. SetBanner with one sprite fills and
 * plays the first child and hides the second. The two-sprite overload fills both sprite slots of
 * the second child and hides the first. Each overload records the hidden side in a flag that Open
 * re-applies. SetText caches the range strings so the caption is rebuilt only when they change,
 * and GetPushBtn reports which banner area a fixed press landed on.
 */
using UnityEngine;

//--------------------------------------------------------------------------------
// □ソロプレイ中のバナー
//--------------------------------------------------------------------------------
public class CguiIkMnBanner : CguiAe
{
	// 行動情報
	private enum eChild
	{
		banner1,
		banner2,
	};

	// フォント情報
	private enum eFont
	{
		time,	// 期間
	};

	//---------------------------------
	//! メンバー関数
	//---------------------------------
	//----------------
	// ● コンストラクタ
	//----------------
	public CguiIkMnBanner() : base()
	{
	}

	//----------------
	//● ボタンがおされているかを取得
	//●return : int ( −1:押されてない  0:上のバナー  1:下のバナー)
	//----------------
	public int GetPushBtn()
	{
		// Stays -1 when the first child's button did not reach the fixed state.
		int ret = -1;
		if( _hide1 )
		{
			// When _hide1 is set, the two-banner layout is active and the touch x coordinate picks
			// the result: negative x gives 0, zero or positive gives 1.
			if( _childInfo[(int)eChild.banner1].gui.GetButtonCtrl().ChangeButtonState( eButtonState.fix ) ) 
			{
				if(_childInfo[(int)eChild.banner1].gui.GetButtonCtrl().GetTouchPosition().x < 0)
				{
					ret = 0;
				}
				else
				{
					ret = 1;
				}
			}
		}
		else
		{
			if( _childInfo[(int)eChild.banner1].gui.GetButtonCtrl().ChangeButtonState( eButtonState.fix ) ) 
			{
				ret = 0;
			}
		}
		return ret;
	}

	//----------------
	//● バナーの期間をあたえる
	//●p_str1 : 期間の最初の日付（月日）
	//●p_str2 : 期間の最後の日付（月日）
	//●return ： なし
	//----------------
	public void SetText(string str1, string str2)
	{
		CfontObject fontObj = _fontCtrl.GetFontObject((int)eFont.time);
		// Skips the rebuild when the font object is missing or neither string changed. Init sets
		// both caches to null, so a first call with two null strings also does nothing.
		if(fontObj != null && (str1 != _start || str2 != _end))
		{
			_start = str1;
			_end = str2;
			string str = str1 + "～" + str2;
			// Only the separator alone has length 1. Two empty or null parts (null concatenates as
			// empty) therefore clear the caption instead of showing a bare separator.
			if(str.Length <= 1)
				str = string.Empty;
			fontObj.SetText(str);
			fontObj.SetFontSize(20.0f);
		}
	}

	//----------------
	//● バナーをあたえる
	//●p_banner1 : バナー
	//●return ： なし
	//----------------
	public void SetBanner(Sprite banner)
	{
		_childInfo[(int)eChild.banner1].gui.Hide(false);
		_childInfo[(int)eChild.banner1].gui.Play();
		CguiChangeSprite guiCS = _childInfo[(int)eChild.banner1].gui as CguiChangeSprite;
		guiCS.SetSprite((int)CguiChangeSprite.eBase.banner, banner);
		_childInfo[(int)eChild.banner2].gui.Hide(true);
		_childInfo[(int)eChild.banner2].gui.GetButtonCtrl().SetBtnEnable(false);
		// Both flags are private and only ever set to true in this class, so once both overloads
		// have run, Open hides both banners.
		_hide2 = true;
	}

	//----------------
	//● バナーをあたえる
	//●p_banner1 : バナー1（上に表示した時の）
	//●p_banner2 : バナー2（下に表示した時の）
	//●return ： なし
	//----------------
	public void SetBanner(Sprite banner1, Sprite banner2)
	{
		_childInfo[(int)eChild.banner2].gui.Hide(false);
		_childInfo[(int)eChild.banner2].gui.Play();
		CguiChangeSprite guiCS = _childInfo[(int)eChild.banner2].gui as CguiChangeSprite;
		guiCS.SetSprite((int)CguiChangeSprite.eBase.banner1, banner1);
		guiCS.SetSprite((int)CguiChangeSprite.eBase.banner2, banner2);
		_childInfo[(int)eChild.banner1].gui.Hide(true);
		_childInfo[(int)eChild.banner2].gui.GetButtonCtrl().SetBtnEnable(false);
		_hide1 = true;
	}

	//----------------
	//● 開く
	//● time : 動作時間（秒）
	//●return : none
	//----------------
	public override void Open( float time = 0.0f )
	{
		base.Open(time);
		// Applied after base.Open so each open keeps the layout chosen by SetBanner.
		_childInfo[(int)eChild.banner1].gui.Hide(_hide1);
		_childInfo[(int)eChild.banner2].gui.Hide(_hide2);
	}

	//----------------
	// ● 初期化
	//----------------
	protected override void Init()
	{
		base.Init();
		_start = null;
		_end = null;
	}

	//----------------
	//● 初動
	//----------------
	protected override void Begin()
	{
		base.Begin();
		CfontObject fontObj = _fontCtrl.GetFontObject((int)eFont.time);
		fontObj.SetOutline(true);
		fontObj.SetOutlineOffset(new Vector2(1, 1));
		fontObj.SetOutlineColor(new Color(0f / 255f, 10f / 255f, 63f / 255f));
		fontObj.SetAlphaReflection(true);
	}

	//---------------------------------
	//! メンバ変数
	//---------------------------------
	bool _hide1;	// 上部バナーの非表示フラグ
	bool _hide2;	// 下部バナーの非表示フラグ
	string _start;	// 期間（開始日）
	string _end;	// 期間（終了日）
}
