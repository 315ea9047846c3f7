/*
 * Friend search panel with copy and search buttons and four labels. Begin registers three menu
 * buttons and styles the labels, and GetPushBtn returns the pressed menu index or -1.
 */
using UnityEngine;

public class CguiFriPtSearch : CguiAe
{
	//ボタンの数
	public enum eBtn
	{
		idCopy = 0,
		search = 1,
		inputCode =2,
		num = 3,
	}

	//生成子時につかうコンポーネント
	private enum eChild
	{
		idCopy = 0,
		search = 1,
		num = 2,
	}

	public enum eFont
	{
		myText = 0,
		myId = 1,
		searchText = 2,
		searchId = 3,
	}
	
	public CguiFriPtSearch() { }
	
	protected override void Begin()
	{
		base.Begin();
		// ｺﾝﾎﾟｰﾈﾝﾄの設定
		_menuCtrl.InitSetBtnNum((int)eBtn.num);
		for(int i = 0;i < (int)eBtn.num;i++)
		{
			// Slots 0 and 1 are the copy and search children; the last slot, inputCode, is this
			// panel's own button.
			if(i != (int)eBtn.num-1)
			{
				_menuCtrl.SetBtnInfo(i,_childInfo[i].gui.GetButtonCtrl(),i);
			}
			else
			{
				_menuCtrl.SetBtnInfo(i,this.GetButtonCtrl(),i);
			}
		}
		//*********************************
		// ﾌｫﾝﾄ設定
		//*********************************
		CfontObject font;
		Color32 Col = new Color32(255,255,255,255);
		for(int i = 0;i < _fontCtrl.GetFontCount();i++)
		{
			font = _fontCtrl.GetFontObject(i);
			font.SetColor(Col);
			// Even indices (myText, searchText) get size 20 and odd ones (myId, searchId) get size
			// 18.
			if (i%2==0)
				font.SetFontSize(20);
			else
				font.SetFontSize(18);
			font.SetAnchor(eFontAnchor.mc);
		}
		
		// Both buttons use the yellow base, each with its own caption texture.
		CguiGaBtnDlg copyBtnClass = _childInfo[(int)eChild.idCopy].gui as CguiGaBtnDlg;
		copyBtnClass.SetTextureButton(CguiGaBtnDlg.eTexture.yellow);
		copyBtnClass.SetTextureMoji(CguiGaBtnDlg.eTexture.copy);

		CguiGaBtnDlg searchBtnClass = _childInfo[(int)eChild.search].gui as CguiGaBtnDlg;
		searchBtnClass.SetTextureButton(CguiGaBtnDlg.eTexture.yellow);
		searchBtnClass.SetTextureMoji(CguiGaBtnDlg.eTexture.search);
	}

	public void SetText(eFont font,string text)
	{
		CfontObject retFont = _fontCtrl.GetFontObject((int)font);
		retFont.SetText(text);
	}

	public int GetPushBtn()
	{
		int retFirstBtn = -1;
		
		retFirstBtn = _menuCtrl.GetPushBtn();
		
		return retFirstBtn;
	}
}
