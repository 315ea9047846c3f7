/*
 * Drives a bottom bar with two arrow buttons and a close button for a reward or ranking view.
 * Begin registers the three children with the menu control under their own indices and styles the
 * close button. SetType shows and enables the arrows only in ranking mode, then reapplies the
 * stored arrow flags through SetArrow. Open calls SetType again with the stored type.
 */
using UnityEngine;

/// <summary>
/// 下部ボタン(ボタンを使用したアクティビティイベント用)
/// </summary>
public class CguiIEWwindowBottom : CguiAe
{ // class CguiIEWwindowBottom

	/// <summary>
	/// These values are also used as _childInfo indices in Begin, so they must follow the same
	/// order as eChild.
	/// </summary>
	public enum eBtn
	{
		arrowL = 0,
		arrowR,
		btn_close,
		num
	};

	private enum eChild
	{ // enum eChild
		arrowL = 0,
		arrowR,
		btn_close,

		num
	};	// enum eChild

	//! type
	public enum eType
	{
		reward = 0,
		ranking,
	};

	private eType	_type;
	/// <summary>
	/// Stored so that SetType can reapply the arrow states after switching type.
	/// </summary>
	private bool	_arrowL;
	private bool	_arrowR;

	public CguiIEWwindowBottom()
	{
	}

	public override void Open(float time = 0.0f)
	{
		base.Open(time);
		SetType(_type);
	}

	// 構成要素を返す
	protected override void Init()
	{ // Init()
		base.Init();
	}	// Init()

	// モジュール開始直後に呼ばれます
	protected override void Begin()
	{ // Begin()
		base.Begin();

		// ボタンの設定
		_menuCtrl.InitSetBtnNum((int)(eBtn.num));
		for (int i = 0; i < (int)(eBtn.num); i++)
		{
			// Button i reports i when pushed, so a pushed index matches eBtn.
			_menuCtrl.SetBtnInfo(i, _childInfo[i].gui.GetButtonCtrl(), i);
		}

		CguiGaBtnDlg dlg = _childInfo[(int)(eBtn.btn_close)].gui as CguiGaBtnDlg;
		dlg.SetTextureButton(CguiGaBtnDlg.eTexture.pink);
		dlg.SetTextureMoji(CguiGaBtnDlg.eTexture.close);
	}	// Begin()
	

// ↓---外部関数---

	/// <summary>
	/// 下ボタンのタイプ切り替え
	/// </summary>
	public void SetType(eType type)
	{ // SetType()
		_type = type;
		switch (_type)
		{
		case eType.reward:	// 報酬表示
			_childInfo[(int)(eChild.arrowL)].gui.GetButtonCtrl().SetBtnEnable(false);
			_childInfo[(int)(eChild.arrowL)].gui.Hide(true);
			_childInfo[(int)(eChild.arrowR)].gui.GetButtonCtrl().SetBtnEnable(false);
			_childInfo[(int)(eChild.arrowR)].gui.Hide(true);
			break;
		case eType.ranking:	// ランキング
			_childInfo[(int)(eChild.arrowL)].gui.GetButtonCtrl().SetBtnEnable(true);
			_childInfo[(int)(eChild.arrowL)].gui.Hide(false);
			_childInfo[(int)(eChild.arrowR)].gui.GetButtonCtrl().SetBtnEnable(true);
			_childInfo[(int)(eChild.arrowR)].gui.Hide(false);
			break;
		}
		// Reapplies the stored flags; in reward mode SetArrow leaves both arrows disabled.
		SetArrow(_arrowL, _arrowR);
	}	// SetType()

	/// <summary>
	/// タイプがランキングの時の矢印設定
	/// </summary>
	public void SetArrow(bool left, bool right)
	{ // SetArrow
		_arrowL = left;
		_arrowR = right;
		CguiIEWarrow arrow = _childInfo[(int)(eChild.arrowL)].gui as CguiIEWarrow;	// 左矢印
		if (left) { arrow.SetTexture(CguiIEWarrow.eTexture.mae_on); }
		else { arrow.SetTexture(CguiIEWarrow.eTexture.mae_off); }
		// An arrow is enabled only when its flag is set and the type is ranking, so SetArrow(true,
		// true) in reward mode changes only textures.
		arrow.GetButtonCtrl().SetBtnEnable(left && _type == eType.ranking);
		arrow = _childInfo[(int)(eChild.arrowR)].gui as CguiIEWarrow;	// 右矢印
		if (right) { arrow.SetTexture(CguiIEWarrow.eTexture.tugi_on); }
		else { arrow.SetTexture(CguiIEWarrow.eTexture.tugi_off); }
		arrow.GetButtonCtrl().SetBtnEnable(right && _type == eType.ranking);
	}	// SetArrow()
	
}	// class CguiIEWwindowBottom
