/*
 * Lays out the one or two dialog buttons of a panel derived from CguiAe. Init copies the button
 * child so that slots 0 and 1 both hold buttons. Begin registers those two slots with the menu
 * controller and gives slot 0 its default close look. SetBtnType then positions, enables, hides
 * and re-textures the two slots for the chosen type.
 */
using System.Collections.Generic;
using UnityEngine;

public class CguiWebView : CguiAe
{
	private enum eChild
	{
		btn, num,
	}

	private enum eBtn
	{
		Close, num,
	}

	/// <summary>
	/// Number of button slots: Init grows the child array to this many button entries, and Begin
	/// registers exactly this many with the menu controller.
	/// </summary>
	private const int cBTN_NUM = 2;

	private int _type;

	/// <summary>
	/// Becomes true only after base.Init has returned, and nothing clears it again.
	/// </summary>
	private bool _btnReady;
	
	/// <summary>
	/// Safe to call before Init, since the buttons are only laid out once Init has built both buttons;
	/// Open applies the stored type again.
	/// </summary>
	public void SetType(int type)
	{
		_type = type;
		
		if( _childInfo != null
			&& _btnReady )
		{
			SetBtnType(_type);
		}
	}
	
	private void SetBtnType(int type)
	{
		// Type 1 and any unrecognised value give the same single centred close button, type 2
		// gives two buttons, and type 0 leaves both slots exactly as they are.
		switch(type)
		{
		case 0:
			break;
		case 1:
			{
				// closeボタンしかない
				_childInfo[(int)eChild.btn + (int)eBtn.Close].gui.SetPositionXY(new Vector3(0f, 0f));

				_childInfo[(int)eChild.btn + (int)eBtn.Close].gui.GetButtonCtrl().SetBtnEnable(true);
				_childInfo[(int)eChild.btn + (int)eBtn.Close].gui.Hide(false);

				_childInfo[(int)eChild.btn + (int)eBtn.num].gui.GetButtonCtrl().SetBtnEnable(false);
				_childInfo[(int)eChild.btn + (int)eBtn.num].gui.Hide(true);

				CguiGaBtnDlg closeBtn = (CguiGaBtnDlg)_childInfo[(int)eChild.btn + (int)eBtn.Close].gui;
                closeBtn.SetTextureMoji(CguiGaBtnDlg.eTexture.close);
                closeBtn.SetTextureButton(CguiGaBtnDlg.eTexture.pink);
			}
			break;

		case 2:
			{
				// yesボタンとnoボタンの2つあるタイプ
				_childInfo[(int)eChild.btn + (int)eBtn.Close].gui.SetPositionXY(new Vector3(-150f, 0f));

				_childInfo[(int)eChild.btn + (int)eBtn.Close].gui.GetButtonCtrl().SetBtnEnable(true);
				_childInfo[(int)eChild.btn + (int)eBtn.Close].gui.Hide(false);

				_childInfo[(int)eChild.btn + (int)eBtn.num].gui.SetPositionXY(new Vector3(150f, 0f));

				_childInfo[(int)eChild.btn + (int)eBtn.num].gui.GetButtonCtrl().SetBtnEnable(true);
				_childInfo[(int)eChild.btn + (int)eBtn.num].gui.Hide(false);

				CguiGaBtnDlg closeBtn = (CguiGaBtnDlg)_childInfo[(int)eChild.btn + (int)eBtn.Close].gui;
				closeBtn.SetTextureMoji(CguiGaBtnDlg.eTexture.agree);
                closeBtn.SetTextureButton(CguiGaBtnDlg.eTexture.blue);
				
				CguiGaBtnDlg okBtn = (CguiGaBtnDlg)_childInfo[(int)eChild.btn + (int)eBtn.num].gui;
                okBtn.SetTextureMoji(CguiGaBtnDlg.eTexture.disagree);
                okBtn.SetTextureButton(CguiGaBtnDlg.eTexture.pink);
			}
			break;
		default:
			{
				// デフォルトはcloseボタンしかないタイプ
				_childInfo[(int)eChild.btn + (int)eBtn.Close].gui.SetPositionXY(new Vector3(0f, 0f));

				_childInfo[(int)eChild.btn + (int)eBtn.Close].gui.GetButtonCtrl().SetBtnEnable(true);
				_childInfo[(int)eChild.btn + (int)eBtn.Close].gui.Hide(false);

				_childInfo[(int)eChild.btn + (int)eBtn.num].gui.GetButtonCtrl().SetBtnEnable(false);
				_childInfo[(int)eChild.btn + (int)eBtn.num].gui.Hide(true);

				CguiGaBtnDlg closeBtn = (CguiGaBtnDlg)_childInfo[(int)eChild.btn + (int)eBtn.Close].gui;
                closeBtn.SetTextureMoji(CguiGaBtnDlg.eTexture.close);
                closeBtn.SetTextureButton(CguiGaBtnDlg.eTexture.pink);
			}
			break;
		}
	}

	public override void Open( float time = 0f )
	{
		base.Open( time );
		
		// Runs after base.Open, so the layout for the stored type is the last one applied when the
		// panel opens.
		SetType(_type);
	}
	
	protected override void Init()
	{
		List<CguiObject.sChild> newChildInfo = new List<CguiObject.sChild>();
		
		int i;
		for( i = 0; i < _childInfo.Length; ++i )
		{
			newChildInfo.Add( _childInfo[i] );
		}
		// Inserts cBTN_NUM - 1 copies of entry 0 at index 1; with cBTN_NUM of 2, a list [button,
		// A, B] becomes [button, button, A, B], which is why the second button is addressed at
		// index 1.
		for( i = 0; i < cBTN_NUM - 1; ++i )
		{
			newChildInfo.Insert(1, _childInfo[(int)eChild.btn + (int)eBtn.Close]);
		}
		// The enlarged array replaces the original before base.Init runs.
		SetChildInfoArray(newChildInfo.ToArray());
		
		base.Init();

		_btnReady = true;
	}
	
	protected override void Begin()
	{
		base.Begin();

		_menuCtrl.InitSetBtnNum( cBTN_NUM );

		for( int i = 0; i < cBTN_NUM; ++i )
		{
			// Depends on Init's reordering, which puts the two button entries at indices 0 and 1;
			// each index is passed both as the slot and as the third argument.
			_menuCtrl.SetBtnInfo( i, _childInfo[i].gui.GetButtonCtrl(), i );
		}

		CguiGaBtnDlg closeBtn = (CguiGaBtnDlg)_childInfo[(int)eChild.btn + (int)eBtn.Close].gui;
		closeBtn.SetTextureMoji(CguiGaBtnDlg.eTexture.close);
        closeBtn.SetTextureButton(CguiGaBtnDlg.eTexture.pink);
	}
}
