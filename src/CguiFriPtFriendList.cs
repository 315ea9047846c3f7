/*
 * One friend board in the list. It has five child controls (favorite, right and left buttons,
 * character icon, god icon) plus its own button, registered as six menu buttons, along with four
 * text labels and cognomen sprite layers. The board type stored in _type decides which side
 * buttons and favorite button are shown and enabled. Open and SetBtnAllEnable(true) re-apply that
 * type, so enabling everything never leaves the type's unused buttons live. GetPushBtn reports the
 * icons only on a long press and the other buttons only on a plain press.
 */
using UnityEngine;

public class CguiFriPtFriendList : CguiAe
{
	//ボタンの数
	public enum eBtn
	{
		favoBtn = 0,	//お気に入りボタン
		rightBtn = 1,	//承認ボタン
		leftBtn = 2,	//ブロックボタン
		icnChara = 3,	//主レアアイコンボタン
		icnGod = 4,		//絆神アイコンボタン
		board = 5,		//ボード
		num = 6,		//ボタンの数
	}

	//生成子時につかうコンポーネント
	private enum eChild
	{
		favoBtn = 0,	//お気に入りボタン
		rightBtn = 1,	//承認ボタン
		leftBtn = 2,	//ブロックボタン
		icnChara = 3,	//主レアアイコンボタン
		icnGod = 4,		//絆神アイコンボタン
		num = 5,
	}

	//ラベル
	public enum eFont
	{
		rank = 0,
		name = 1,
		cognomen = 2,
		login = 3,
		num = 4,
	}

	//ボタンスプライトレイヤー
	private enum eLayer
	{
		icon = 0,
		board = 1,
		iconback = 2,
		num = 3,
	}

	//ボート種類
	public enum eBoardType
	{
		list = 0,	//フレンドリスト
		appvl = 1,	//承認・拒否
		non = 2,	//リストのみ
		num = 3,
	}

	/// <summary>
	/// Defaults to list (the enum's 0) until SetType is called, and is kept so the layout can be
	/// re-applied.
	/// </summary>
	private eBoardType _type;

	public CguiFriPtFriendList() { }

	public override void Open(float time = 0.0f)
	{
		base.Open(time);
		// Re-applied after base.Open so the stored type's hidden and disabled buttons stay that
		// way after each open.
		SetType(_type);
	}
	
	protected override void Begin()
	{
		base.Begin();
		// ｺﾝﾎﾟｰﾈﾝﾄの設定
		_menuCtrl.InitSetBtnNum((int)eBtn.num);
		// Slots 0–4 take the child at the same index, which relies on eBtn and eChild sharing the
		// values 0–4. Slot 5 (board) is this object's own button. As a result, the menu index a
		// press returns equals the eBtn value.
		for(int i = 0;i < (int)eBtn.num;i++)
		{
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
		//**********************************
		CfontObject font;
		Color32 Col = new Color32(255,255,255,255);
		for(int i = 0;i < _fontCtrl.GetFontCount();i++)
		{
			font = _fontCtrl.GetFontObject(i);
			font.SetColor(Col);

			// Rank and name get size 16, anchored left, with a 1-pixel colored outline. Cognomen
			// gets size 16, centered, with a 2-pixel black outline. Login gets size 12, anchored
			// left, with no outline settings. Any further labels get only the white color.
			switch(i)
			{
				case (int)eFont.rank:
				case (int)eFont.name:
					font.SetAnchor(eFontAnchor.ml);
					font.SetFontSize(16);
					font.SetOutline(true);
					font.SetOutlineOffset(new Vector2(1,1));
					font.SetOutlineColor(new Color32(1,228,249,255));
					break;
				case (int)eFont.cognomen:
					font.SetAnchor(eFontAnchor.mc);
					font.SetFontSize(16);
					font.SetOutline(true);
					font.SetOutlineOffset(new Vector2(2,2));
					font.SetOutlineColor(Color.black);
					break;
				case (int)eFont.login:
					font.SetFontSize(12);
					font.SetAnchor(eFontAnchor.ml);
					break;
				default:
					break;
			}
		}
		
		//*********************************
		// ｱｲｺﾝ設定
		//*********************************
		CguiCoIcnChara iconCharaClass = _childInfo[(int)eChild.icnChara].gui as CguiCoIcnChara;
		// Both icons act as buttons and start enabled, but GetPushBtn accepts them only as long
		// presses.
		iconCharaClass.SetBtnUse(true);

		CguiCoIcnGod icnGodClass = _childInfo[(int)eChild.icnGod].gui as CguiCoIcnGod;
		icnGodClass.SetBtnUse(true);

		SetIcnBtnEnable(true);
	}

	public void SetText(eFont font,string text)
	{
		CfontObject retFont = _fontCtrl.GetFontObject((int)font);
		retFont.SetText(text);
	}

	public void SetIcnBtnEnable(bool flg)
	{
		CguiCoIcnChara iconCharaClass = _childInfo[(int)eChild.icnChara].gui as CguiCoIcnChara;
		iconCharaClass.SetBtnEnable(flg);

		CguiCoIcnGod icnGodClass = _childInfo[(int)eChild.icnGod].gui as CguiCoIcnGod;
		icnGodClass.SetBtnEnable(flg);
	}
	
	public void SetChara(int charaId,Sprite charaTex,int charaLv,Sprite ele)
	{
		CguiCoIcnChara iconCharaClass = _childInfo[(int)eChild.icnChara].gui as CguiCoIcnChara;
		iconCharaClass.SetCharaInfo(charaId,charaLv,charaTex,null);
		iconCharaClass.SetElement(ele);
	}
	
	public void SetGod(Sprite godTex,int godLv,int rare,Sprite element,int godId)
	{
		CguiCoIcnGod icnGodClass = _childInfo[(int)eChild.icnGod].gui as CguiCoIcnGod;
		icnGodClass.SetGod(godTex,godId,false,false);
		icnGodClass.SetLevel(godLv);
		icnGodClass.SetRare(rare,true);
		icnGodClass.SetElement(element);
	}
	
	public void SetGodRui(params Sprite[] ruiIcon)
	{
		CguiCoIcnGod icnGodClass = _childInfo[(int)eChild.icnGod].gui as CguiCoIcnGod;
		icnGodClass.SetRuiIcon(ruiIcon);
	}

	public void SetCognomen(Sprite icon,Sprite board)
	{
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.icon),icon);
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.board),board);
		// The icon's back layer is shown only when an icon sprite is given, so a null icon leaves
		// the back hidden.
		if(icon != null)
		{
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.iconback),true);
		}
		else
		{
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.iconback),false);
		}
	}
	
	public void CleraBtnAll()
	{
		// Clears all six buttons: the five children and, at the last index, the board's own
		// button.
		for(int i = 0;i < (int)eBtn.num;i++)
		{
			if(i != (int)eBtn.num-1)
			{
				_childInfo[i].gui.GetButtonCtrl().Clear();
			}
			else
			{
				GetButtonCtrl().Clear();
			}
		}
	}
	
	public int GetPushBtn()
	{
		int retFirstBtn = -1;

		//////長押しチェック/////////
		retFirstBtn = _menuCtrl.GetLongPressBtn();
		if(retFirstBtn != -1)
		{
			if( retFirstBtn == (int)eBtn.icnGod ||
				retFirstBtn == (int)eBtn.icnChara )
			{
				_childInfo[(int)eChild.icnChara].gui.GetButtonCtrl().Clear();
				_childInfo[(int)eChild.icnGod].gui.GetButtonCtrl().Clear();
			}
			else
			{
				//長押しメニューで想定外のボタンならば
				retFirstBtn = -1;
			}
		}
		////////////////////////////
		if(retFirstBtn == -1)
		{
			// Only checked when no long press was accepted. Plain presses on the icons are
			// dropped, so this path returns 0, 1, 2, 5 or -1.
			retFirstBtn = _menuCtrl.GetPushBtn();

			//想定外のボタンだった場合は廃棄
			if( retFirstBtn == (int)eBtn.icnGod ||
				retFirstBtn == (int)eBtn.icnChara ) { retFirstBtn = -1; }
		}

		return retFirstBtn;
	}
	
	public void SetFavorite(bool flg)
	{
		CguiCoBtnFavorite favoBtnClass = _childInfo[(int)eChild.favoBtn].gui as CguiCoBtnFavorite;
		favoBtnClass.SetFavorite(flg);
	}
	
	public void SetType(eBoardType type)
	{
		_type = type;
		// non hides the side and favorite buttons. list hides the left button, shows the right one
		// with the removee texture and shows the favorite button. appvl shows the left button as
		// appvl and the right as denial, and hides the favorite button. eBoardType.num matches no
		// case and only updates _type.
		switch(_type)
		{
			case eBoardType.non:
			{
				//******ボードから消す*************
				CguiFriBtnAppvl boardClass = _childInfo[(int)eChild.leftBtn].gui as CguiFriBtnAppvl;
				boardClass.Hide(true);
				boardClass.GetButtonCtrl().SetBtnEnable(false);

				CguiFriBtnAppvl boardClassR = _childInfo[(int)eChild.rightBtn].gui as CguiFriBtnAppvl;
				boardClassR.Hide(true);
				boardClassR.GetButtonCtrl().SetBtnEnable(false);
				//*********************************

				//******フォボボタンをfalseにする******
				CguiCoBtnFavorite favoBtnClass = _childInfo[(int)eChild.favoBtn].gui as CguiCoBtnFavorite;
				favoBtnClass.Hide(true);
				favoBtnClass.SetBtnUse(false);
				favoBtnClass.SetBtnEnable(false);
				//*********************************
			}break;
			case eBoardType.list:
			{
				//******承認拒否ボタンされ送り*******
				CguiFriBtnAppvl boardClassL = _childInfo[(int)eChild.leftBtn].gui as CguiFriBtnAppvl;
				boardClassL.Hide(true);
				boardClassL.GetButtonCtrl().SetBtnEnable(false);

				CguiFriBtnAppvl boardClassR = _childInfo[(int)eChild.rightBtn].gui as CguiFriBtnAppvl;
				boardClassR.SetTexture(CguiFriBtnAppvl.eTexture.removee);
				boardClassR.Hide(false);
				boardClassR.GetButtonCtrl().SetBtnEnable(true);
				//*********************************

				//******フォボボタンをtrueにする******
				CguiCoBtnFavorite favoBtnClass = _childInfo[(int)eChild.favoBtn].gui as CguiCoBtnFavorite;
				favoBtnClass.Hide(false);
				favoBtnClass.SetBtnUse(true);
				favoBtnClass.SetBtnEnable(true);
				//*********************************
			}break;
			case eBoardType.appvl:
			{
				//******承認拒否ボタンされ送り*******
				CguiFriBtnAppvl boardClassL = _childInfo[(int)eChild.leftBtn].gui as CguiFriBtnAppvl;
				boardClassL.SetTexture(CguiFriBtnAppvl.eTexture.appvl);
				boardClassL.Hide(false);
				boardClassL.GetButtonCtrl().SetBtnEnable(true);

				CguiFriBtnAppvl boardClassR = _childInfo[(int)eChild.rightBtn].gui as CguiFriBtnAppvl;
				boardClassR.SetTexture(CguiFriBtnAppvl.eTexture.denial);
				boardClassR.Hide(false);
				boardClassR.GetButtonCtrl().SetBtnEnable(true);
				//*********************************

				//******フォボボタンをfalseにする******
				CguiCoBtnFavorite favoBtnClass = _childInfo[(int)eChild.favoBtn].gui as CguiCoBtnFavorite;
				favoBtnClass.Hide(true);
				favoBtnClass.SetBtnUse(false);
				favoBtnClass.SetBtnEnable(false);
				//*********************************
			}break;
		}
	}
	
	public void SetBtnAllEnable(bool flg)
	{
		for(int i = 0;i < (int)eBtn.num;i++)
		{
			if(i != (int)eBtn.num-1)
			{
				// When disabling, each button is cleared first, which drops any pending press.
				if(flg == false)
				{
					_childInfo[i].gui.GetButtonCtrl().Clear();
				}
				_childInfo[i].gui.GetButtonCtrl().SetBtnEnable(flg);
			}
			else
			{
				if(flg == false)
				{
					GetButtonCtrl().Clear();
				}
				GetButtonCtrl().SetBtnEnable(flg);
			}
		}

		// Enabling turns on all six buttons first, so SetType must run afterwards to switch off
		// again the buttons the stored type hides.
		if(flg)
		{
			SetType(_type);
		}
	}
}
