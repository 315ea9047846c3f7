/*
 * Draws one cell of the item menu: two item image layers, a frame that turns pink when selected, a
 * count with kake and quantity layers that shift and hide with it, a check child and an
 * order-number child. CguiIsMnItem drives SetCheck and SetNum on each refresh. CheckAnim must be
 * called before SetCheck so it can compare the new state against the stored _check. GetBackPos and
 * PlayFix let the menu save the playback position each frame and resume the animation there after
 * a refresh.
 */
using UnityEngine;
using prironor.ui;

//--------------------------------------------------------
//  アイテム
//--------------------------------------------------------
public class CguiIsBtnItem : CguiAe
{	
	private enum  eChild {	
		check,	// チェックマーク
		num,
		order,
	};
	private enum  eLayer {
		item1,
		item2,
		waku1,
		waku2,
		kake,
		quantity,
	};
	private enum eSprite{
		blue,
		pink,
	};

	private bool _check = false;
	
	//----------------------------------------------------
	// 順番
	//----------------------------------------------------
	public void SetOrderNum( int order ){
		CguiIsNumOrder gui = _childInfo[(int)eChild.order].gui as CguiIsNumOrder;
		gui.SetOrder( order );
	}
	
	//----------------------------------------------------
	// アイテム設置
	//----------------------------------------------------
	public void SetItem( Sprite sp ){
		itemActive( true );
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.item1) , sp );
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.item2) , sp );
	}
	
	public void SetItem( Sprite sp , int itemID ){

		itemActive( true );
		// Unlike the one-argument overload, this hands layer setup to CmenuUtility along with the
		// item id.
		CmenuUtility.SettingTexOffsetItem( _ae.GetLayer( ConvLayerIdx((int)eLayer.item1)), sp, itemID );
		CmenuUtility.SettingTexOffsetItem( _ae.GetLayer( ConvLayerIdx((int)eLayer.item2)), sp, itemID );
		
	}

	public void itemActive(bool active){
		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.item1) ,active);
		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.item2) ,active);
	}

	
	//----------------------------------------------------
	// 戻したい用
	//----------------------------------------------------
	public bool IsPlayFix(){ return _check;}	
	public float GetBackPos(){ return _ae.PlaybackPos;}	
	
	public void PlayFix( float backPos){ 
		Play( (int)eState.intro , backPos );
	}
	
	public void PlayWait(){
		Play( (int)eState.wait , 0.0f );
		
		// The check and order children start from position 9.0 here, whereas CheckAnim plays them
		// from 0.
		_childInfo[(int)eChild.check].gui.Play((int)eState.wait , 9.0f);
		_childInfo[(int)eChild.order].gui.Play(0, 9.0f);
	}
	
	//----------------------------------------------------
	// 閉じちゃう
	//----------------------------------------------------
	public void CloseCheck(){
		_childInfo[(int)eChild.check].gui.Close();
		_childInfo[(int)eChild.order].gui.Close();
	}
	//----------------------------------------------------
	// チェック入ったら
	//----------------------------------------------------	
	public void CheckAnim(bool check){
		// Plays only on a change to checked; unchecking, or repeating the same state, plays
		// nothing.
		if( _check != check ){
			if( check == true ){
				_childInfo[(int)eChild.check].gui.Play((int)eState.wait , 0.0f);
				_childInfo[(int)eChild.order].gui.Play(0, 0.0f);
			}
		}
	}
	
	//----------------------------------------------------
	// チェック設置
	//----------------------------------------------------
	public void SetCheck( bool check ){
		
		//煌びやかあれば
		_childInfo[(int)eChild.check].gui.Hide( !check );
		_childInfo[(int)eChild.order].gui.Hide( !check );

		if( check == true ){
			_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.waku1 ) , _changeSprite[(int)eSprite.pink] );
			_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.waku2 ) , _changeSprite[(int)eSprite.pink] );
		}else{
			_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.waku1 ) , _changeSprite[(int)eSprite.blue] );
			_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.waku2 ) , _changeSprite[(int)eSprite.blue] );
		}

		_check = check;
		
	}
	public override void Open( float time = 0.0f ) {
		base.Open( time );
	}
	//----------------------------------------------------
	// 数字設置
	//----------------------------------------------------
	public void SetNum( int num , bool gray = false){
		
		// Shifts the kake layer left by 22 units per extra digit: 7 gives 0, and 123 gives 44.
		float ofs = ((int)(num.ToString().Length - 1))*22.0f;
		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.kake ) , new Vector3( -ofs ,0 ) );
		
		CguiNumberBase gui = _childInfo[(int)eChild.num].gui as CguiNumberBase;
		gui.SetValue(num,0);
		
		//全体的に暗くしたいので
		if( num == 0 || gray){
			// A zero count or a gray request dims the whole cell to half brightness.
			SetMasterColor( new Color(0.5f,0.5f,0.5f));	
		}else{
			SetMasterColor( Color.white);
		}
		
		// Negative counts hide both layers; -5 still shifts by 22 because the sign counts as a
		// character.
		_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.kake ) , num >= 0);		
		_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.quantity) , num >= 0);
		
	}
	public override void SetMasterColor(UnityEngine.Color masterColor) {
		base.SetMasterColor(masterColor);
		// This runs after the base call, so the check child ends up with (2,2,2) whatever color
		// the cell gets.
		_childInfo[(int)eChild.check].gui.SetMasterColor( new Color( 2.0f , 2.0f , 2.0f ));
	}
	protected override void Begin(){
		base.Begin();

	}
	protected override void Run(){
		base.Run();
	}
}
