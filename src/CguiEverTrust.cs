/*
 * Gives callers direct access to this GUI's heart child.
 */
using UnityEngine;

//————————————————————————————————
/// <summary>
/// クラスリスト
/// </summary>
//————————————————————————————————
public class CguiEverTrust : CguiAe {
	//————————————————————————————————
	//★定数・列挙
	//————————————————————————————————
	/// <summary>子</summary>
	private enum eChild {
		heart = 0,
	};

	//————————————————————————————————
	//★関数定義
	//————————————————————————————————
	/// <summary>
	/// ハートクラス取得
	/// </summary>
	/// <returns>ハートクラス</returns>
	public CguiCrMnHeart GetChildClass() {
		// Uses as, so the result is null if the first child is not that type.
		return _childInfo[(int)eChild.heart].gui as CguiCrMnHeart;
	}

}
