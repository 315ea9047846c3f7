/*
 * Gate selection screen holding a change button and four CguiGtSelect gate panels. Gate setters
 * map a gate index 0 to 3 onto child 1 + idx and forward to that panel; only SetLock checks the
 * range. SetHide records flags in _hide, allocated by Init, which Open applies after the base
 * open, and SetMenuCtrl registers the buttons with their return values.
 */
using UnityEngine;

//===================================================
//ゲート基底
//
//===================================================
public class CguiGtAll : CguiAe {

	public enum eButton {
		change = 1
	}
		
	private enum eChild {
		change,
		gate1,
		gate2,
		gate3,
		gate4,
	}
	
	const int cGateNum = 4;
	
	//---------------------------------------
	
	//難易度設定
	public void SetDifficulty( int idx, int val )
	{
		CguiGtSelect gate = _childInfo[ 1 + idx ].gui as CguiGtSelect;
		gate.SetDifficulty( val );
	}

	//ゲートタイトル設定
	public void SetGateTitle( int idx, string str )
	{
		CguiGtSelect gate = _childInfo[ 1 + idx ].gui as CguiGtSelect;
		gate.SetGateTitle( str );
	}

	//ミッション名設定
	public void SetMission( int idx, string[] str )
	{
		CguiGtSelect gate = _childInfo[ 1 + idx ].gui as CguiGtSelect;
		gate.SetMission( str );
	}
	
	//ゲートNo設定
	public void SetGateNumber( int idx, int val )
	{
		CguiGtSelect gate = _childInfo[ 1 + idx ].gui as CguiGtSelect;
		gate.SetGateNumber( val );
	}

	//獲得できるアイテム設定
	public void SetItem( int idx ,int[] idxx )
	{
		CguiGtSelect gate = _childInfo[ 1 + idx ].gui as CguiGtSelect;
		gate.SetItem( idxx );
	}
	
	//バトル成績設定(星数)
	public void SetStar( int idx, int val )
	{
		CguiGtSelect gate = _childInfo[ 1 + idx ].gui as CguiGtSelect;
		gate.SetStar( val );
	}

	//バトル成績設定(ミッション)
	public void SetStar( int idx, bool[] val )
	{
		CguiGtSelect gate = _childInfo[ 1 + idx ].gui as CguiGtSelect;
		gate.SetStar( val );
	}

	//ミッション有り無し
	public void SetIsMission(int idx, bool[] isMission)
	{
		CguiGtSelect gate = _childInfo[ 1 + idx ].gui as CguiGtSelect;
		gate.SetIsMission( isMission );
	}
	
	//ロックするかどうか
	public void SetLock( int idx, bool isLock )
	{
		if( idx >= 0 && idx < 4 )
		{
			CguiGtSelect gate = _childInfo[ 1 + idx ].gui as CguiGtSelect;
			gate.SetLock( isLock );
			// Locking also disables the gate's button so it cannot be chosen.
			gate.GetButtonCtrl().SetBtnEnable( !isLock );
		}
	}

	//隠す
	private bool[]	_hide;
	public void	SetHide( int idx, bool hide )
	{
		_hide[ idx ] = hide;
	}
	
	//メニューCTRLセット
	public void		SetMenuCtrl( int[] gateID )
	{
		// Slot 0 is the change button returning 1; gate i takes slot 1 + i and returns gateID + 2,
		// so gateID 0 gives 2 and gateID 3 gives 5. A gateID of -1 leaves its slot unregistered;
		// gateID needs at least four entries.
		_menuCtrl.InitSetBtnNum( cGateNum + 1 ); //+1は戻るボタン
		_menuCtrl.SetBtnInfo( 0, _childInfo[ (int)eChild.change ].gui.GetButtonCtrl(), 1 );
		for( int i = 0; i < cGateNum; i ++ )
		{
			//1個目は戻るボタン
			//-1は未開放のゲート
			if( gateID[ i ] != -1 )
			{
				_menuCtrl.SetBtnInfo( 1 + i, _childInfo[ (int)eChild.gate1 + i ].gui.GetButtonCtrl(), 1 + ( gateID[ i ] + 1 ) );
			}
		}
	}
	
	//表示する難易度の情報を次へ
	public void	NextGateInfo()
	{
		//難易度表示閉じる
		for( int i = 0; i < cGateNum; i ++ )
		{
			CguiGtSelect cgs = _childInfo[ 1 + i ].gui as CguiGtSelect;
			cgs.NextGateInfo();
		}		
	}

	public override void Open( float time = 0.0f )
	{
		base.Open( time );
		
		//隠す奴を先に閉めとく
		for( int i = 0; i < cGateNum; i ++ ){
			
			CguiAe cga = _childInfo[ 1 + i ].gui as CguiAe;
			
			// Hidden gates are hidden right after base.Open, so a flag set after Open takes effect
			// only on the next Open.
			if( _hide[ i ] == true ){
				cga.Hide( true );
				continue;
			}
		}
	}
	
	//-----------------------------------------
	
	protected override void Init()
	{
		base.Init();
		
		_hide = new bool[ cGateNum ];
	}
}
