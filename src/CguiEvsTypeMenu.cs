/*
 * Menu for picking among three scenario categories. SetEvent must be called before Open, which
 * uses it to choose the open animation and whether the eve button is enabled. Begin gives each
 * CguiEvsSceBtn child its sprite and registers the three buttons, so GetPushBtn returns an eBtn
 * value.
 */
using UnityEngine;

/// <summary>
/// 類別メニュー
/// </summary>
public class CguiEvsTypeMenu : CguiAe {
	
	/// <summary>
	/// Values equal the child indices, so GetPushBtn returns 0 for main, 1 for chara and 2 for eve.
	/// </summary>
	public enum eBtn{
		main	= (int)eChild.main	,	/// メインメニュー
		chara	= (int)eChild.chara	,	/// キャラメインクエスト
		eve		= (int)eChild.eve	,	/// 夜のお話
		num		,
	}
	private enum eChild {
		main	,
		chara	,
		eve		,	/// 夜のお話
		num
	}
	
	private enum eAe {				/// アニメ1系統あたりに設定する、正面向き
		main,
		eve,
	}
	
	private bool _eve;	/// イベントフラグ


	public void SetEvent(bool eveFlg) {
		_eve = eveFlg;
	}
	
	/// <summary>
	/// オープン
	/// </summary>
	public override void Open(float time)
	{
		// The animation choice has to be set before base.Open plays it.
		if (_eve) {
			SetOpenIndex((int)eAe.eve);
		}
		else {
			SetOpenIndex((int)eAe.main);
		}
		
		base.Open(time);
		
		// The eve button is enabled only in event mode.
		if (_eve) {
			_childInfo[(int)eChild.eve].gui.GetButtonCtrl().SetBtnEnable(true);
		}
		else {
			_childInfo[(int)eChild.eve].gui.GetButtonCtrl().SetBtnEnable(false);
		}

	}
	
	/// <summary>
	/// 実行開始
	/// </summary>
	protected override void Begin()
	{
		base.Begin();
		TexSetting();
		
		_menuCtrl.InitSetBtnNum((int)eBtn.num);
		for (int i = 0; i < (int)eBtn.num; i++) {
			_menuCtrl.SetBtnInfo(i, _childInfo[i].gui.GetButtonCtrl(), i );
		}
	}
	
	/// <summary>
	/// ボタンのＧＥＴ関数
	/// </summary>
	public int GetPushBtn() {
		int ret = _menuCtrl.GetPushBtn();
		return ret;
	}
	
	// 独自関数
	private void TexSetting(){
		// Each category button gets the sprite of its own eTexture value.
		CguiEvsSceBtn gui;
		gui = _childInfo[(int)eChild.main].gui as CguiEvsSceBtn;
		gui.SetTexture(CguiEvsSceBtn.eTexture.main);
		gui = _childInfo[(int)eChild.chara].gui as CguiEvsSceBtn;
		gui.SetTexture(CguiEvsSceBtn.eTexture.chara);
		gui = _childInfo[(int)eChild.eve].gui as CguiEvsSceBtn;
		gui.SetTexture(CguiEvsSceBtn.eTexture.eve);
	}
}
