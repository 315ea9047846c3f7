/*
 * Sort toggle button with a label and a check mark child. SetCheck shows and opens the mark when
 * checked, and Open closes it again after the base opening if the toggle is off.
 */
using UnityEngine;

//--------------------------------------------------------
//  ソートボタン
//--------------------------------------------------------
public class CguiIsBtnSort : CguiAe
{	
	private enum  eChild {	
		check,	// チェック
	};
	
	private enum eFont{
		name,
	};
	
	private bool _check = false;



	public void SetText( string str ){
		CfontObject font = _fontCtrl.GetFontObject( (int)eFont.name );
		// The label font is set to size 20 each time text is written.
		font.SetFontSize(20);
		font.SetText(str);
	}
	
	//----------------------------------------------------
	// チェック設置
	//----------------------------------------------------
	public void SetCheck( bool check ){
		//煌びやかあれば
		_childInfo[(int)eChild.check].gui.Hide( !check );

		if( check == true ){
			_childInfo[(int)eChild.check].gui.Open(0.0f);
		}

		_check = check;
	}

	public override void Open( float time = 0.0f ) {
		base.Open( time );
		
		//閉じちゃう
		if(!_check){
			_childInfo[(int)eChild.check].gui.Close();
		}
	}
	protected override void Init(){
		base.Init();
	}
}
