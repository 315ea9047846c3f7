/*
 * Material row with an item icon child and four fonts: name, owned count, a fixed slash and a
 * maximum. SetItem either sets the icon sprite directly or, given an item ID, lets CmenuUtility
 * place it on the icon's first layer. SetText fills the name and counts and styles them on each
 * call, while Begin writes the slash once.
 */
using UnityEngine;
using prironor.ae;

public class CguiTrEvMat : CguiAe
{
	//	自身の子供IDリスト
	private enum eChild
	{
		item = 0,						//アイテムアイコン
	}
	
	//自身のフォントIDリスト
	private enum eFont
	{
		name = 0, //名前
		num,	//所持数
		slash,	//所持数とMAX数の間の/
		max,	//最大所持数
	}
	
	public void SetItem(Sprite sp){
		
		CguiChangeSprite item = (CguiChangeSprite)_childInfo[(int)(eChild.item)].gui;
		item.SetSprite(0,sp);
	}
	
	public void SetItem(Sprite sp,int itemID){
		
		CguiChangeSprite item = (CguiChangeSprite)_childInfo[(int)(eChild.item)].gui;
		CmtAELayer layer = item.GetLayer(0);
		// This overload works on layer 0 rather than calling SetSprite, so the item ID can choose
		// the texture region.
		CmenuUtility.SettingTexOffsetItem(layer,sp,itemID,1.0f,1.0f);
	}
	
	public void SetText(string name,int num,int max){
		CfontObject font = _fontCtrl.GetFontObject( (int)(eFont.name) );
		
		font.SetText( name );
		font.SetFontSize(18.0f);
		font.SetAnchor(eFontAnchor.ml);

		font = _fontCtrl.GetFontObject( (int)(eFont.num) );
		// Counts are right-anchored so they line up against the slash.
		font.SetText( num.ToString() );
		font.SetFontSize(18.0f);
		font.SetAnchor(eFontAnchor.mr);

		font = _fontCtrl.GetFontObject( (int)(eFont.max) );
		font.SetText( max.ToString() );
		font.SetFontSize(18.0f);
		font.SetAnchor(eFontAnchor.mr);
	}
	
	protected override void Begin () 
	{
		base.Begin ();
		CfontObject font = _fontCtrl.GetFontObject( (int)(eFont.slash) );
		font.SetText( "/" );
		font.SetFontSize(18.0f);
	}
}
