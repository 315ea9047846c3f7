/*
 * An item slot made of an item sprite, an optional type badge, a count with a multiplier layer, a
 * percentage number, and a check child. SetValue(int) and SetValue(float)/SetRate change what is
 * shown and also record it in _val, _per, _hideNum and _hideNo. Open then re-applies that record.
 * After SetNotActive, the number children are hidden and replayed directly instead of their extra
 * layers being toggled. The button starts disabled in Init.
 */
using _TIT02;
using UnityEngine;

public class CguiCoItemSet : CguiAe
{
	private enum eChild
	{
		no,
		check,
		num
	}

	private enum eLayer
	{
		item,
		kake,
		type,
		period,
		per,
		num,
		no
	}

	public enum eType
	{
		evo,
		str,
		limit,
		vir,
		num
	}

	/// <summary>
	/// The last count given to SetValue(int); a value of zero or less means no count is shown.
	/// </summary>
	private int _val;

	private bool _check;

	/// <summary>
	/// True while a positive rate or percentage is displayed; Open uses it to show or hide layers
	/// 3, 4 and 6.
	/// </summary>
	private bool _per;

	/// <summary>
	/// Only used in not-active mode: whether the count child should stay hidden when Open runs.
	/// </summary>
	private bool _hideNum;

	private bool _hideNo;

	private bool _notActive;

	/// <summary>
	/// Moves the label to the given y offset before setting the text, so a caller can shift it
	/// vertically.
	/// </summary>
	public new void SetText(string text, float ofsY = 0f)
	{
		CfontObject fontObject = _fontCtrl.GetFontObject(0);
		Vector3 localPosition = fontObject.transform.localPosition;
		localPosition.y = ofsY;
		fontObject.transform.localPosition = localPosition;
		fontObject.SetText(text);
	}

	public void SetItemScale(Vector3 scale)
	{
		_ae.SetLayerScale(ConvLayerIdx(0), scale);
	}

	public Vector3 GetItemScale()
	{
		return _ae.GetSprite(ConvLayerIdx(0)).transform.localScale;
	}

	/// <summary>
	/// The category decides which CmenuUtility routine applies the sprite offset to layer 0; every
	/// category other than gift and gem goes through the item routine.
	/// </summary>
	public void SetItem(Sprite sp, int itemID = 0, eItemCategory category = eItemCategory.mat)
	{
		switch (category)
		{
		case eItemCategory.gift:
			CmenuUtility.SettingTexOffsetGift(_ae.GetLayer(ConvLayerIdx(0)), sp, itemID);
			break;
		case eItemCategory.gem:
			CmenuUtility.SettingTexOffsetGemBig(_ae.GetLayer(ConvLayerIdx(0)), sp, itemID);
			break;
		default:
			CmenuUtility.SettingTexOffsetItem(_ae.GetLayer(ConvLayerIdx(0)), sp, itemID);
			break;
		}
	}

	public void SetType(int type)
	{
		// Types of 4 or more are ignored, which leaves the badge unchanged. A type of -1 hides it,
		// and 0 to 3 select _changeSprite[type].
		if (type >= 4)
		{
			return;
		}
		if (type == -1)
		{
			_ae.SetLayerActive(ConvLayerIdx(2), false);
			return;
		}
		_ae.SetLayerActive(ConvLayerIdx(2), true);
		_ae.SetLayerSprite(ConvLayerIdx(2), _changeSprite[type]);
	}

	public void SetValue(int val, bool hideMulti = false)
	{
		CguiNumberBase cguiNumberBase = _childInfo[2].gui as CguiNumberBase;
		cguiNumberBase.SetValue(val, 0f);
		// The multiplier layer is shifted left by 22 times 0.74 for each digit after the first.
		// For val 123 this is 2 × 22 × 0.74 = 32.56, so layer 1 moves to x = -32.56.
		float num = (float)(val.ToString().Length - 1) * 22f * 0.74f;
		_ae.SetLayerPosition(ConvLayerIdx(1), new Vector3(0f - num, 0f));
		// Visibility changes only when the count goes from zero or less to positive, or down to
		// zero or less. Going from one positive value to another only updates the number and the
		// offset.
		if (_val <= 0 && val > 0)
		{
			if (!_notActive)
			{
				// hideMulti hides the multiplier layer while the count itself is still shown.
				_ae.SetLayerActive(ConvLayerIdx(1), true && !hideMulti);
				_ae.SetLayerActive(ConvLayerIdx(5), true);
			}
			else
			{
				_ae.SetLayerActive(ConvLayerIdx(1), true && !hideMulti);
				_childInfo[2].gui.Hide(false);
				_childInfo[2].gui.Play();
				_hideNum = false;
			}
		}
		else if (val <= 0)
		{
			if (!_notActive)
			{
				_ae.SetLayerActive(ConvLayerIdx(1), false);
				_ae.SetLayerActive(ConvLayerIdx(5), false);
			}
			else
			{
				_ae.SetLayerActive(ConvLayerIdx(1), false);
				_childInfo[2].gui.Hide(true);
				_hideNum = true;
			}
		}
		_val = val;
	}

	public void SetValue(float rate)
	{
		CguiNumberBase cguiNumberBase = _childInfo[0].gui as CguiNumberBase;
		cguiNumberBase.InitSetShowZero(true);
		int num = 1;
		// Uses 2 digits for rates up to 99 and 3 digits above that, with zeros shown. For example,
		// 150 is shown with 3 digits.
		num = ((!(rate <= 99f)) ? 3 : 2);
		cguiNumberBase.UpdateDigit(num);
		cguiNumberBase.SetDigit(num);
		cguiNumberBase.SetValue((int)rate, 0f);
		float num2 = 11.6f;
		_ae.SetLayerPosition(ConvLayerIdx(3), new Vector3(35.2f, 9f));
		_ae.SetLayerPosition(ConvLayerIdx(4), new Vector3(0f, 9f));
		cguiNumberBase.SetPositionXY(new Vector3(0f, num2));
		if (rate > 0f)
		{
			_ae.SetLayerActive(ConvLayerIdx(3), true);
			_ae.SetLayerActive(ConvLayerIdx(4), true);
			if (!_notActive)
			{
				_ae.SetLayerActive(ConvLayerIdx(6), true);
			}
			else
			{
				_childInfo[0].gui.Hide(false);
				_childInfo[0].gui.Play();
				_hideNo = false;
			}
			_per = true;
		}
		else if (rate <= 0f)
		{
			_ae.SetLayerActive(ConvLayerIdx(3), false);
			_ae.SetLayerActive(ConvLayerIdx(4), false);
			if (!_notActive)
			{
				_ae.SetLayerActive(ConvLayerIdx(6), false);
			}
			else
			{
				_childInfo[0].gui.Hide(true);
				_hideNo = true;
			}
			_per = false;
		}
	}

	public void SetNotActive()
	{
		_notActive = true;
	}

	/// <summary>
	/// The rate is scaled by 100000. When the result reaches 10000 it is divided by 10 and layer 3
	/// is moved. So 0.05 becomes 5000, while 0.2 becomes 20000 and then 2000.
	/// </summary>
	public void SetRate(double rate)
	{
		rate *= 100000.0;
		if (rate >= 10000.0)
		{
			rate /= 10.0;
			_ae.SetLayerPosition(ConvLayerIdx(3), new Vector3(17.6f, 0f));
		}
		CguiNumberBase cguiNumberBase = _childInfo[0].gui as CguiNumberBase;
		cguiNumberBase.InitSetShowZero(true);
		cguiNumberBase.SetValue((int)rate);
		// Unlike SetValue(float), this also toggles layer 6 in not-active mode.
		if (rate > 0.0)
		{
			_ae.SetLayerActive(ConvLayerIdx(3), true);
			_ae.SetLayerActive(ConvLayerIdx(4), true);
			_ae.SetLayerActive(ConvLayerIdx(6), true);
			_per = true;
		}
		else if (rate <= 0.0)
		{
			_ae.SetLayerActive(ConvLayerIdx(3), false);
			_ae.SetLayerActive(ConvLayerIdx(4), false);
			_ae.SetLayerActive(ConvLayerIdx(6), false);
			_per = false;
		}
	}

	public void SetBtnUse(bool use)
	{
		_buttonCtrl.SetBtnEnable(use);
	}

	public override void Open(float time = 0f)
	{
		base.Open(time);
		// Only when no count is set does it re-apply the hidden state of both number children,
		// replaying any that are visible.
		if (_val <= 0)
		{
			if (!_notActive)
			{
				_ae.SetLayerActive(ConvLayerIdx(1), false);
				_ae.SetLayerActive(ConvLayerIdx(5), false);
			}
			else
			{
				_ae.SetLayerActive(ConvLayerIdx(1), false);
				_childInfo[2].gui.Hide(_hideNum);
				if (!_hideNum)
				{
					_childInfo[2].gui.Play();
				}
				_childInfo[0].gui.Hide(_hideNo);
				if (!_hideNo)
				{
					_childInfo[0].gui.Play();
				}
			}
		}
		if (!_notActive)
		{
			_ae.SetLayerActive(ConvLayerIdx(6), _per);
		}
		_ae.SetLayerActive(ConvLayerIdx(3), _per);
		_ae.SetLayerActive(ConvLayerIdx(4), _per);
		// Child 1 stays hidden unless _check is true.
		_childInfo[1].gui.Hide(!_check);
	}

	/// <summary>
	/// The button stays disabled until SetBtnUse(true) is called, and the type badge stays off
	/// until SetType is called.
	/// </summary>
	protected override void Init()
	{
		base.Init();
		_buttonCtrl.SetBtnEnable(false);
		_ae.SetLayerActive(ConvLayerIdx(2), false);
	}

	protected override void Begin()
	{
		base.Begin();
		CfontObject fontObject = _fontCtrl.GetFontObject(0);
		fontObject.SetFontSize(18f);
		fontObject.SetColor(new Color(1f, 222f / 255f, 0f));
		fontObject.SetOutline(true);
		fontObject.SetOutlineColor(new Color(219f / 255f, 0f, 0f));
	}
}
