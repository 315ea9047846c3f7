/*
 * Shows a value through one or two number children, each set to one digit in Init.
 */
using UnityEngine;

public class CguiGaRareTurn : CguiAe
{

	//
	// 自クラスの静的メンバ変数
	//
	enum eChild{
		turn,
		add,
	}

	//
	// 自クラスのメンバ変数
	//

	//
	// 自クラスのパブリックメソッド
	//
    public void SetValue(int val)
    {
		CguiNumberBase ael = _childInfo[(int)eChild.turn].gui as CguiNumberBase;
		ael.SetValue(val, 0f);
		// With a single child and a one-digit value, the child moves to x -14. For example, 7
		// moves it and 12 leaves the position as it is.
		if(_childInfo.Length == 1 && val.ToString().Length == 1) {
			_childInfo[0].gui.SetPositionXY(new Vector3(-14f, 0f));
		}
		// A second child, when present, mirrors the same value.
		if(_childInfo.Length == 2){
			ael = _childInfo[1].gui as CguiNumberBase;
			ael.SetValue(val, 0f);
		}
    }

	//
	// 自クラスのプロテクテッド/プライベートメソッド
	//
	protected override void Init ()
	{
		base.Init();
		CguiNumberBase ael = _childInfo[(int)eChild.turn].gui as CguiNumberBase;
		ael.SetDigit(1);
		if(_childInfo.Length == 2){
			ael = _childInfo[1].gui as CguiNumberBase;
			ael.SetDigit(1);
		}
	}
}
