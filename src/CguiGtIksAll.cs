/*
 * Panel with four pool icons, left and right arrows, and a name child showing the lowest and
 * highest pool numbers. Icon setters map idx 0 to 3 onto children icon1 to icon4 and forward to
 * CguiGtIksIcon.
 */
using UnityEngine;

//===================================================
//イケスの効率表示関連
//
//===================================================
public class CguiGtIksAll : CguiAe {
	
	public enum eButton {
		back = 0,
		left = 1,
		right,
		icon = 3	//残りボタンアサイン
	}
	
	private enum eChild {
		left,
		right,
		name,
		icon1,
		icon2,
		icon3,
		icon4,
	}
	
	//アイコン表示数
	const int cIconNum = 4;
	
	//---------------------

	//コスモスの名前
	public void	SetCosmosName( Sprite sp )
	{
	}
	
	//全アイコン分から算出する
	public void	SetCosmosNumber( int[] ikesuNum )
	{
		CguiGtIksName cgigItem = _childInfo[ (int)eChild.name ].gui as CguiGtIksName;
		
		//一番小さい数字
		int min = Mathf.Min( ikesuNum );
		
		//一番大きい数字
		int max = Mathf.Max( ikesuNum );
		
		// The name child gets the smallest and largest entries, e.g. {3, 7, 5} gives 3 and 7.
		cgigItem.SetCosmosNumber( min, max );
	}
	
	//アイコン数字
	public void	SetIkesuNumber( int idx, int val )
	{
		CguiGtIksIcon gigi = _childInfo[ (int)eChild.icon1 + idx ].gui as CguiGtIksIcon;
		gigi.SetIkesuNumber( val );
	}
	
	//アイコンの鍵
	public void	SetIkesuLock( int idx, bool flg )
	{
		CguiGtIksIcon gigi = _childInfo[ (int)eChild.icon1 + idx ].gui as CguiGtIksIcon;
		gigi.SetIkesuLock( flg );
	}

	//ボスをクリアしたか
	public void	SetIkesuClear( int idx, bool flg )
	{
		CguiGtIksIcon gigi = _childInfo[ (int)eChild.icon1 + idx ].gui as CguiGtIksIcon;
		gigi.SetIkesuClear( flg );
	}
	
	//アイコンにボスアイコン
	public void	SetIkesuBossIcon( int idx, Sprite sp, bool flg )
	{
		CguiGtIksIcon gigi = _childInfo[ (int)eChild.icon1 + idx ].gui as CguiGtIksIcon;
		gigi.SetIkesuBossIcon( sp, flg );
	}
	
	//メニューCTRLセット
	public void		SetMenuCtrl( int[] ikesuID )
	{
		_menuCtrl.InitSetBtnNum( 6 );
		
		//左右矢印
		_menuCtrl.SetBtnInfo( 0, _childInfo[ (int)eChild.left ].gui.GetButtonCtrl(),  (int)eButton.left );
		_menuCtrl.SetBtnInfo( 1, _childInfo[ (int)eChild.right ].gui.GetButtonCtrl(), (int)eButton.right );
		
		//アイコン
		for( int i = 0; i < cIconNum; i ++ )
		{
			// Arrows return 1 and 2; icon i sits in slot 2 + i and returns 3 + ikesuID[i], so ID 2
			// returns 5. ikesuID needs at least four entries.
			_menuCtrl.SetBtnInfo( 2 + i, _childInfo[ (int)eChild.icon1 + i ].gui.GetButtonCtrl(), (int)eButton.icon + ikesuID[ i ] );
		}
	}
}
