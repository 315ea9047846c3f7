/*
 * Menu of four buttons (chara, closet, present, status) stored as children 0–3. Begin gives each
 * child its button type and registers it at the slot equal to its index, with that index as its
 * value, so GetPushBtn returns an eBtnIdx value. Skip finishes every button's animation.
 */
using UnityEngine;

/// <summary>キャラ画面全体 ボタン画面：CguiCrMnCharaBtn</summary>
public class CguiCrMnCharaBtn : CguiAe
{
	//============================================================
	//[CguiCrMnCharaBtn メンバ定数]

	//子供
	private enum eChild
	{
		beginBtn = 0,
		chara = 0,
		closet,
		present,
		status,
		endBtn,
		/// <summary>
		/// btnNum = 4 − 0 = 4.
		/// </summary>
		btnNum = eChild.endBtn - eChild.beginBtn,

		num = 5,
	};

	//ボタン入力番号
	public enum eBtnIdx
	{
		chara = 0,
		closet,
		present,
		status,

		num,
	};

	//============================================================
	//[CguiCrMnCharaBtn メンバ変数]

	//============================================================
	//[CguiCrMnCharaBtn メンバ関数]

	//コンストラクタ
	public CguiCrMnCharaBtn(){}

	//--------------------------------------
	/// <summary>再生終了まで飛ばす</summary>
	public void Skip()
	{
		int i;
		for( i = 0; i < (int)eChild.btnNum; i++ )
		{
			CguiCrBtnChara	btn = _childInfo[i].gui as CguiCrBtnChara;
			btn.Skip();
		}
	}

	/// <summary>押下ボタン取得</summary>
	public int GetPushBtn()
	{
		// The value equals the eBtnIdx of the pressed button, because Begin uses each index as the
		// button's value. Begin must have run first.
		int	btn = _menuCtrl.GetPushBtn();
		return( btn );
	}

	//最初の１回目のフレーム実行処理
	protected override void Begin()
	{
		base.Begin();

		//ボタン初期設定
		_menuCtrl.InitSetBtnNum( (int)eChild.btnNum );	//自身の使用するボタン数で初期化して下さい。

		int idx;
        
        //表示順で入力を設定する
        for (idx = 0; idx < (int)eChild.btnNum; idx++)
		{
			CguiCrBtnChara	btn = _childInfo[idx].gui as CguiCrBtnChara;

			CguiCrBtnChara.eBtnType	type = CguiCrBtnChara.eBtnType.chara;
			// Child index equals eBtnIdx, so this switch maps child 2, for example, to the present
			// type.
			switch( idx )
			{
			case (int)eBtnIdx.chara:	type = CguiCrBtnChara.eBtnType.chara;	break;
			case (int)eBtnIdx.closet:	type = CguiCrBtnChara.eBtnType.closet;	break;
			case (int)eBtnIdx.present:	type = CguiCrBtnChara.eBtnType.present;	break;
			case (int)eBtnIdx.status:	type = CguiCrBtnChara.eBtnType.status;	break;
			}
			btn.SetBtnType( type );

			_menuCtrl.SetBtnInfo( idx, _childInfo[(int)eChild.beginBtn + idx].gui.GetButtonCtrl(), idx );	//マスターボタンを現す番号を引数に設定してください。
		}
	}
}
