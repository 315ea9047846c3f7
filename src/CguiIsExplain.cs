/*
 * Explanation panel showing an item's name, description and icon. The _open flag keeps it from
 * reopening: SetPos opens it only while it is closed and ignores the position. Both CloseWindow
 * and the Close override clear the flag, so the next SetPos opens the panel again. Begin hides the
 * arrow layer and styles both fonts with a dark outline.
 */
using UnityEngine;

//--------------------------------------------------------
//  入手難易度などを表示するツルツルスクロール
//--------------------------------------------------------
public class CguiIsExplain : CguiAe
{	
	private enum  eChild {			// 該当する子の番号
		item,
	};
	
	private enum eFont
	{
		explain,
		name,
	}

	private enum eLayer{
		arrow,
		move,
	};
	
	bool _open;
	
	//大きさが違うので
	private const float cArrowPosY = -72.54f;
	private const float cOfsY = 62;
	//位置調整しておく
	private const float cPosY = 56;

	public void SetPos( Vector3 pos ){
		if( _open == false ){
			Open(0.0f);
			_open = true;
		}
	}
	
	public void OpenWindow(){
		if( _open == false ){	
		}
	}
	
	public void CloseWindow(){		
		if( _open == true ){	
			Close();
			_buttonCtrl.SetBtnEnable( false );
			_open = false;
		}
	}
	
	/// <summary>
	/// Left empty, so the base Wait and Select behavior never runs for this panel.
	/// </summary>
	public override void Wait() {
		
	}
	
	public override void Select() {

	}
	
	public override void Open( float time = 0.0f ) {
		base.Open( time );
		// Plays animation 0 starting at 9.0 right after opening.
		Play(0, 9.0f );
	}
	
	public override void Close() {
		base.Close();
		_open = false;
	}

	public void SetText( string str , string name , Sprite sp , long id){
		CfontObject font = _fontCtrl.GetFontObject( (int)eFont.explain );
		font.SetText(str);

		font = _fontCtrl.GetFontObject( (int)eFont.name );
		font.SetText(name);

		CguiCoItemSet gui = _childInfo[(int)eChild.item].gui as CguiCoItemSet;
		// The long id is narrowed to int, and the icon is always drawn as a material item.
		gui.SetItem(sp , (int)id, eItemCategory.mat);
	}

	protected override void Begin(){
		base.Begin();

		_ae.SetLayerActive(ConvLayerIdx( (int)eLayer.arrow ) , false);
		//説明文を設置
		CfontObject font = _fontCtrl.GetFontObject( (int)eFont.explain);
		
		font.SetFontSize( 18 );
		font.SetLineSpacing( 0.65f );
		font.SetAnchor(eFontAnchor.ul);
		
		font.SetOutline(true);
		font.SetOutlineOffset( new Vector2( 1,1));
		font.SetOutlineColor( new Color( 0 , 0.039215688f , 0.24705882f ));
		
		font = _fontCtrl.GetFontObject( (int)eFont.name);
		
		font.SetFontSize( 18 );
		font.SetAnchor(eFontAnchor.ul);
		
		font.SetOutline(true);
		font.SetOutlineOffset( new Vector2( 1,1));
		font.SetOutlineColor( new Color(0,0.039215688f,0.24705882f));
	}
	
	protected override void Run(){
		base.Run();
		
	}
}
