/*
 * Wraps a single character icon child so parents can reach it through GetIcnClass. Select is
 * overridden with an empty body, so selecting this button does nothing itself.
 */
using UnityEngine;

/// <summary>キャラボタン選択：CguiCrCsBtnChara</summary>
public class CguiCrCsBtnChara : CguiAe
{
	//============================================================
	//[CguiCrCsBtnChara メンバ定数]

	//子供
	private enum eChild
	{
		icon = 0,

		num,
	};

	//============================================================
	//[CguiCrCsBtnChara メンバ変数]

	//============================================================
	//[CguiCrCsBtnChara メンバ関数]

	/// <summary>コンストラクタ</summary>
	public CguiCrCsBtnChara(){}

	//--------------------------------------
	/// <summary>アイコン事務処理クラス取得</summary>
	public CguiCrCsIcnChara GetIcnClass()
	{
		CguiCrCsIcnChara	obj = _childInfo[(int)eChild.icon].gui as CguiCrCsIcnChara;
		return( obj );
	}

	/// <summary>選択</summary>
	public override void Select(){}
}
