/*
 * One gacha slot in the scrolling menu, with a top item sprite, left and right ticket windows, and
 * a reset button. The gacha type picks which open animation plays and whether reset can be
 * pressed, which is only for box type. The reset button's child carries the remaining-count
 * display, and the top item carries the box counter.
 */
using UnityEngine;

public class CguiGacList : CguiAe
{
	enum eAe
	{
		normal = 0,
		box,
	}

	public enum eBtn
	{
		reset = 0,

		num,
	}
	private enum eChild
	{
		reset = 0,
		windowR,
		windowL,
		top,
	}

	/// <summary>利用しているボタン数</summary>
	int _btnNum;
	//ガチャタイプ
	CgachaData.eGachaType _type;
	
	protected override void Init()
	{
		base.Init();
	}

	public override void Open(float time = 0f)
	{
		// Open index 1 is the box layout and 0 is every other type, matching eAe.
		if (_type != CgachaData.eGachaType.box)
        {
            SetOpenIndex(0);
        }
        else
		{
			SetOpenIndex(1);
		}

		base.Open(time);
	}

	protected override void Begin()
	{
		base.Begin();

		// The reset button is the slot's only menu button, at index 0.
		_menuCtrl.InitSetBtnNum((int)eBtn.num);
		_menuCtrl.SetBtnInfo(0, _childInfo[(int)eChild.reset].gui.GetButtonCtrl(), 0);
	}

	/// <summary>
	/// タイプのセット
	/// </summary>
	public void SetType(CgachaData.eGachaType type)
	{
		// Reopens only on a real type change so the layout animation switches; repeated calls with
		// the same type just refresh the reset button.
		if (_type != type)
		{
			_type = type;
			//Tween更新
			Open(0);
		}

        if (_type != CgachaData.eGachaType.box)
        {
            _childInfo[(int)eChild.reset].gui.GetButtonCtrl().SetBtnEnable(false);
        }
        else
        {
            _childInfo[(int)eChild.reset].gui.GetButtonCtrl().SetBtnEnable(true);
        }
    }

	/// <summary>
	/// アイテムテクスチャのセット
	/// </summary>
	public void SetItemTex( Sprite spr )
	{
		CguiGacItem gui = _childInfo[(int)eChild.top].gui as CguiGacItem;

		// A null sprite hides the item instead of clearing its texture.
		if (spr != null)
		{
			gui.SetTextuer(spr);
			gui.Hide(false);
		}
		else
		{
			gui.Hide(true);
		}
	}
	public void SetItemCopyTextTex( Sprite spr )
	{
	}
	/// <summary>
	/// 左ウインドウセットアップ
	/// </summary>
	public void SetLeftWindow(bool view, Cgacha.ePayType type, long id, Sprite icon, string text, int num)
	{
		
		CguiGacTicketWin win2 = _childInfo[(int)eChild.windowL].gui as CguiGacTicketWin;
		if (view == true)
		{
			win2.Hide(false);
			win2.SetIcon(type, id, icon);
			win2.SetText(text);
			win2.SetNum(num);
		}
		else
		{
			win2.Hide(true);
		}
	}
	/// <summary>
	/// 右ウインドウセットアップ
	/// </summary>
	public void SetRightWindow(bool view, Cgacha.ePayType type, long id, Sprite icon, string text, int num)
	{
		CguiGacTicketWin win1 = _childInfo[(int)eChild.windowR].gui as CguiGacTicketWin;
		if (view == true)
		{
			win1.Hide(false);
			win1.SetIcon(type, id, icon);
			win1.SetText(text);
			win1.SetNum(num);
		}
		else
		{
			win1.Hide(true);
		}
    }

	public void SetResetUnlimited(bool flg)
	{
		// The reset counter lives in the first child of the reset child.
		CguiGacResetBtn reset = _childInfo[(int)eChild.reset].gui.GetChildInfo(0).gui as CguiGacResetBtn;

		reset.SetResetUnlimited(flg);
    }
	/// <summary>
	/// リセットまでの残数
	/// </summary>
	public void SetNokori(int num)
	{
		CguiGacResetBtn reset = _childInfo [ (int)eChild.reset ].gui.GetChildInfo ( 0 ).gui as CguiGacResetBtn;

		reset.SetNokori( num );
	}

	public void SetBoxData(bool view, int num,int max)
	{
		CguiGacItem gui = _childInfo [ (int)eChild.top ].gui as CguiGacItem;

		gui.SetBoxView(view);
		// The box count is only rewritten while the box is shown; hiding keeps the old text.
		if (view == true)
		{
			gui.SetBoxNum(num, max);
		}
	}

}
