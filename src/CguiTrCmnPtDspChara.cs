/*
 * Character panel that puts the name text and the element, character and frame sprites on fixed
 * layers, and tints the character grey when it is disabled. A level number child and its layer are
 * hidden whenever the level is 0. The level is kept in _lv so that Open can hide them again if it
 * is still 0. Init resets the level and sets up the number child, and Begin styles the name font.
 */
using UnityEngine;

public class CguiTrCmnPtDspChara : CguiAe
{
	//	自身のアニメIDリスト
	private enum eAnim
	{
		open = 0,					//開く
		wait,						//待機
	}
	
	//	自身の子供IDリスト
	private enum eChild
	{
		lv = 0,						//レベル
	}

	//	自身のフォントIDリスト
	private enum eFont
	{
		name = 0,					//キャラ名
		num,
	}

	//	自身のレイヤーIDリスト
	private enum eLayer
	{
		element = 0,				//属性
		charaSpr,					//キャラ画像
		frame,						//フレームレイヤー
		lv,							//レベルレイヤー
	}

	/// <summary>
	/// 0 means there is no level to show.
	/// </summary>
	private int _lv = 0;
	
	public void WaitAnim(){
		Play( (int)eAnim.wait ,0.0f );
	}
	
	public void SetCharaName(string name){
		CfontObject font = _fontCtrl.GetFontObject( (int)(eFont.name) );
		font.SetText( name );
	}
	
	public void SetCharaSprite(Sprite spr){
		//キャラ画像レイヤーにセットする
		_ae.SetLayerSprite(
			ConvLayerIdx( (int)(eLayer.charaSpr) ),
			spr );
	}
	
	public void SetLevel(int lv){
		CguiNumberBase numA = (CguiNumberBase)(_childInfo[ (int)(eChild.lv) ].gui);
		numA.SetValue(lv , 0.0f);
		bool enable = true;
		// Only a level of exactly 0 hides the number child and the level layer; any other value,
		// even a negative one, shows them.
		if(lv == 0){
			enable = false;	
		}
		_childInfo[ (int)(eChild.lv) ].gui.Hide( !enable );
		_ae.SetLayerActive( ConvLayerIdx( (int)(eLayer.lv) ), enable );
		
		// Stored so Open can hide the level again for 0.
		_lv = lv;
	}
	
	public void SetElement(Sprite element){
		//属性レイヤーにセットする
		_ae.SetLayerSprite(
			ConvLayerIdx( (int)(eLayer.element) ),
			element );	
	}

	public void SetFrame(Sprite frame){
		//フレームレイヤーにセットする
		_ae.SetLayerSprite(
			ConvLayerIdx( (int)(eLayer.frame) ),
			frame );
	}
	
	public void SetCharaEnable(bool enable){
		Color tintColor = Color.white;
		// The grey tint applies only to the character layer, not to the frame or element.
		if( enable == false ){
			tintColor = Color.gray;
		}
		_ae.SetLayerColor(
			ConvLayerIdx( (int)(eLayer.charaSpr) ),
			tintColor );
	}
	
	public override void Open( float time = 0.0f ){
		base.Open(time);
		// This only hides. A nonzero level keeps the shown state that SetLevel set.
		if(_lv == 0){
			_childInfo[ (int)(eChild.lv) ].gui.Hide(true);
			_ae.SetLayerActive( ConvLayerIdx( (int)(eLayer.lv) ), false );
		}
	}

	protected override void Init(){
		base.Init();
		
		_lv = 0;
		
		CguiNumberBase numA = (CguiNumberBase)( _childInfo[ (int)(eChild.lv) ].gui  );
		numA.InitSetAnchor(CguiNumberBase.eAnchor.left);
		// The number is anchored left and drawn with a 30.0 offset.
		numA.InitSetNumberOfs(30.0f);
	}
	
	//開始時呼び出し
	protected override void Begin(){
		base.Begin();
		CfontObject font;
		
		font = _fontCtrl.GetFontObject( (int)(eFont.name) );
		font.SetFontSize(24.0f);
		font.SetOutline(true);
		font.SetOutlineColor( new Color32(9,75,179,255) );
		font.SetAnchor(eFontAnchor.ml);
	}
	
	//	待機・選択・確定処理
	public override void Wait()
	{
	}
	public override void Select()
	{
	}
	public override void Fix()
	{
	}
}
