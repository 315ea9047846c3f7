/*
 * Large title board of a book slot: Begin gives its one font a white, size 36 style with line
 * spacing 0.5 and an outlined shadow. SetTitleText sets the text and that book's outline color,
 * and SetBoardTex swaps the board layer's sprite.
 */
using UnityEngine;
using Live2D.Cubism.Rendering;
using Live2D.Cubism.Rendering.Masking;


/// <summary>
/// 大タイトル
/// </summary>
public class CguiEvsTitle : CguiAe {
	private enum eLayer {
		baord,			// 板
	}
	private enum eFont {	
		title_center,	// 文字(センタリング)
		
		num,
		
	}
	
	/// <summary>
	/// 実行開始
	/// </summary>
	protected override void Begin()
	{
		base.Begin();
		
		Color32 col01 = new Color32(255, 255, 255, 255);
		
		for (int i = 0; i < (int)eFont.num; i++) {
			CfontObject obj = _fontCtrl.GetFontObject(i);
			
			// Every font, here only title_center, gets the same style; the outline color is left
			// to SetTitleText.
			obj.SetAnchor(eFontAnchor.lr);
			obj.SetColor(col01);
			obj.SetFontSize(36f);
			obj.SetLineSpacing(0.5f);
			obj.SetOutline(true);
			obj.SetOutlineOffset(new Vector2(2f,2f));
		}
	}
	
	public void SetTitleText(string str, Color col)
	{
		CfontObject obj = _fontCtrl.GetFontObject((int)eFont.title_center);
		obj.SetText(str);
		obj.SetOutlineColor(col);
	}
	
	public void SetBoardTex(Sprite board)
	{
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.baord), board);
	}

}
