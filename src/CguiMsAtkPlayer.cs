/*
 * Fills a text-and-sprite panel with one player's rank, name and attack figures. Begin sets size,
 * anchor, colour and initial text for each font slot in eFont, takes the fixed labels from master
 * text through Cserver.GetMasterTextText, and outlines the rank and name. SetCommonInfo,
 * SetAttackIcn and SetAtkInfo afterwards replace only the texts and layer sprites.
 */
using UnityEngine;

public class CguiMsAtkPlayer : CguiAe
{
	//-ゴッド下画像
	private enum eLayer
	{
		sub,//白
		main,//オレンジ
	};

	//--フォントインデックス
	private enum eFont
	{
		rank = 0,
		name,
		mainTxt,
		mainColon,
		mainVal,
		mulTxt,
		hitVal,
		subTxt,
		subColon,
		subVal,
		skillName,
		turnTxt,
		turnVal,
		mulTxt02,
		subHitVal,
	};

	/// <summary>
	/// Skips a slot that the font control does not return.
	/// </summary>
	private void SetFontText(int index, string text)
	{
		CfontObject font = _fontCtrl.GetFontObject(index);
		if( font != null ){ font.SetText(text);}
	}
	/// <summary>
	/// Applies size, anchor, colour and text in one call. The text defaults to empty, so value
	/// fields stay blank until SetAtkInfo fills them.
	/// </summary>
	private void FontSetting(int index, float size, eFontAnchor anchor, Color color, string text="")
	{
		CfontObject font = _fontCtrl.GetFontObject(index);
		if( font != null ) {
			font.SetFontSize(size);
			font.SetAnchor(anchor);
			font.SetColor(color);
			font.SetText(text);
		}
	}

	private void FontOutline(int index, Color color, Vector2 offset)
	{
		CfontObject font = _fontCtrl.GetFontObject(index);
		if( font != null ) {
			font.SetOutline(true);
			font.SetOutlineColor(color);
			font.SetOutlineOffset(offset);
		}
	}

	//--初期設定
	protected override void Begin()
	{
		base.Begin();
		
		//--フォント
		FontSetting((int)eFont.rank, 16, eFontAnchor.ml, Color.white,string.Empty);
							FontOutline((int)eFont.rank,new Color32(0x01,0xE4,0xF9,0xFF),new Vector2(1,1));
		FontSetting((int)eFont.name, 16, eFontAnchor.ml, Color.white,string.Empty);
							FontOutline((int)eFont.name,new Color32(0x01,0xE4,0xF9,0xFF),new Vector2(1,1));
		
		// Labels anchor middle-left, while mainVal and subVal anchor middle-right and the hit and
		// turn counts anchor middle-centre.
		FontSetting((int)eFont.mainTxt, 14, eFontAnchor.ml, Color.white, Cserver.GetMasterTextText(360));
		FontSetting((int)eFont.mainColon, 14, eFontAnchor.ml, Color.white, Cserver.GetMasterTextText(13));
		FontSetting((int)eFont.mainVal, 14, eFontAnchor.mr, Color.white);
		FontSetting((int)eFont.mulTxt, 14, eFontAnchor.ml, Color.white, Cserver.GetMasterTextText(177));
		FontSetting((int)eFont.hitVal, 14, eFontAnchor.mc, Color.white);
		
		FontSetting((int)eFont.subTxt, 14, eFontAnchor.ml, Color.white, Cserver.GetMasterTextText(361));
		FontSetting((int)eFont.subColon, 14, eFontAnchor.ml, Color.white, Cserver.GetMasterTextText(13));
		FontSetting((int)eFont.subVal, 14, eFontAnchor.mr, Color.white);
		FontSetting((int)eFont.skillName, 14, eFontAnchor.ml, Color.white);
		
		FontSetting((int)eFont.turnTxt, 12, eFontAnchor.ml, Color.white, Cserver.GetMasterTextText(362));
		FontSetting((int)eFont.turnVal, 12, eFontAnchor.mc, Color.white);
		FontSetting((int)eFont.mulTxt02, 14, eFontAnchor.ml, Color.white, Cserver.GetMasterTextText(177));
		FontSetting((int)eFont.subHitVal, 14, eFontAnchor.mc, Color.white);
	}

	//-----------
	//--共通情報
	public void SetCommonInfo(string rankStr, string name, int virtue, string comment)
	{
		// Only rank and name are shown; virtue and comment are accepted but not used by this
		// panel.
		SetFontText((int)eFont.rank,rankStr);
		SetFontText((int)eFont.name,name);
	}
	//-------
	//--攻撃
	public void SetAttackIcn(Sprite main,Sprite sub)
	{
		// Layer indexes pass through ConvLayerIdx before use; main goes to eLayer.main and sub to
		// eLayer.sub.
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.main), main);
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.sub), sub);
	}
	
	//--物理魔法攻撃力、攻撃回数、スキル名、ターン数
	public void SetAtkInfo(int main, int hitNum, int sub, int subHitNum, string skillName, int turn)
	{
		// Plain int ToString is used, so 1234 appears as 1234 with no group separators.
		SetFontText((int)eFont.mainVal, main.ToString());
		SetFontText((int)eFont.hitVal, hitNum.ToString());
		SetFontText((int)eFont.subVal, sub.ToString());
		SetFontText((int)eFont.subHitVal, subHitNum.ToString());
		SetFontText((int)eFont.turnVal, turn.ToString());
		SetFontText((int)eFont.skillName, skillName);
	}
}
