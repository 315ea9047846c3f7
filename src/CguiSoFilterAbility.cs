/*
 * A single ability toggle node. Begin styles its one text object as centred, size 22, white with a
 * blue outline and black shadow; SetText fills it, and SetBtnColor tints the whole node, which
 * CguiSoFilter uses as white for on and grey for off.
 */
using UnityEngine;

public class CguiSoFilterAbility : CguiAe
{
	public enum eFont{
		abi = 0,
		num,
	};
	
	private bool _select;
	
	public CguiSoFilterAbility(){
		
	}
	
	public void SetText(eFont font, string text){
		CfontObject obj = _fontCtrl.GetFontObject((int)font);
		obj.SetText(text);
	}
	
	public override void Open( float time=0 ){
		base.Open(time);
	}
	
	protected override void Init(){

		base.Init();
	}
	
	protected override void Begin(){
		base.Begin();
		
		CfontObject obj;
		Vector2 outOffset = new Vector2(2,2);
		Vector2 shaOffset = new Vector2(2,-3);
		
		obj = _fontCtrl.GetFontObject(0);
		obj.SetAnchor(eFontAnchor.mc);
		obj.SetOutline(true);
		obj.SetShadow(true);
		obj.SetFontSize((int)22f);
		obj.SetColor(Color.white);
		obj.SetOutlineColor(new Color32(0,91,175,255));
		obj.SetOutlineOffset(outOffset);
		obj.SetShadowColor(Color.black);
		obj.SetShadowOffset(shaOffset);
	}
	
	public void SetBtnColor(Color col){
		this.SetMasterColor(col);
	}
}
