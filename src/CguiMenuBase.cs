/*
 * At Begin, registers every child GUI that has a button control with the menu controller, in child
 * order.
 */
using UnityEngine;

//==============================
// メニューベースクラス
//==============================
public class CguiMenuBase : CguiAe
{
	//---

	protected override void Begin()
	{
		base.Begin();

		// ボタン制御クラスから制御
		// 制御インスタンスがあれば実行なければ飛ばす処理とする

		int btnCnt = 0;
		if ( _childInfo != null && _menuCtrl != null )
		{
			// ボタンの総数を計測
			for ( int i = 0; i < _childInfo.Length; i++ )
			{
				// ボタン存在確認
				var btn = _childInfo[i].gui.GetButtonCtrl();
				if ( btn != null )
				{
					btnCnt++;
				}
			}
			// Two passes are needed because the controller is sized before entries are added.
			// Children without a button leave no gap, so children [button, none, button] get
			// indices 0 and 1.
			if ( btnCnt > 0 )
			{
				// 反映
				_menuCtrl.InitSetBtnNum( btnCnt );

				// 総数が分かったので再度設定
				btnCnt = 0;

				// ボタン情報を設定
				for ( int i = 0; i < _childInfo.Length; i++ )
				{
					// ボタン存在確認
					var btn = _childInfo[i].gui.GetButtonCtrl();
					if ( btn != null )
					{
						_menuCtrl.SetBtnInfo( btnCnt, btn, btnCnt );
						btnCnt++;
					}
				}
			}
		}
	}
}
