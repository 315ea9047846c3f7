/*
 * A bottom bar with one end button and a count text. Init sets the button's depth, and Begin
 * registers it as menu button 0, picks its sprite and styles the text centred at size 16. SetText
 * updates the text, and CguiSoMnAll reads the button through the menu controller.
 */
using UnityEngine;

public class CguiSoWindowUnder : CguiAe
{
	public enum eBtn{
		btn_end = 0,
		num,
	};
	
	private enum eChild{
		btn_end = 0,
		num,
	};
	
	private enum eFont{
		count = 0,
	};
	
	public CguiSoWindowUnder(){
	}
	
	public void SetText(string text){
		CfontObject font = _fontCtrl.GetFontObject((int)eFont.count);
		font.SetText(text);
	}
	
	public override void Open( float time=0 ){
		base.Open(time);
	}
	
	protected override void Init(){
		SetChildPosZ((int)eChild.btn_end,-134f);
		base.Init();
	}
	
	protected override void Begin(){
		base.Begin();
		_menuCtrl.InitSetBtnNum((int)eChild.num);
		for(int i=0;i<(int)eChild.num;i++){
			_menuCtrl.SetBtnInfo(i,_childInfo[i].gui.GetButtonCtrl(),i);
		}
		CguiChangeSprite icons = _childInfo[(int)eChild.btn_end].gui as CguiChangeSprite;
		icons.SetSprite(0);
		
		CfontObject font = _fontCtrl.GetFontObject((int)eFont.count);
		font.SetFontSize((int)16);
		font.SetAnchor(eFontAnchor.mc);
		font.SetColor(Color.white);
	}
}
