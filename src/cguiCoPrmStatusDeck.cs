/*
 * Displays an attack value and an element attack value for one of three modes (shot, throw, rot),
 * along with an element sprite. SetAtkInfo caches all six numbers, so changing the mode later only
 * re-renders the texts. UpdateDisp writes the two label strings to fonts 0 and 2 and the two
 * numbers to fonts 1 and 3. Open applies the font styling first and then redraws.
 */
using _TIT02;
using UnityEngine;

public class CguiCoPrmStatusDeck : CguiAe
{
	public enum eDispType
	{
		non = -1,
		shot,
		throww,
		rot
	}

	private enum eTexture
	{
		tuki,
		hi,
		mizu,
		ki,
		kin,
		tuchi,
		num
	}

	private enum eLayer
	{
		element
	}

	private enum eFont
	{
		atkChr,
		atkNumber,
		elemChr,
		elemNumber,
		num
	}

	private static Color c_fontColor = new Color(1f / 3f, 1f / 3f, 1f / 3f, 1f);

	/// <summary>
	/// The cached per-mode values; UpdateDisp reads from these and never from the caller.
	/// </summary>
	private int _shotAtk;

	private int _shotElem;

	private int _rotAtk;

	private int _rotElem;

	private int _throwAtk;

	private int _throwElem;

	private Sprite _element;

	/// <summary>
	/// Starts as non, in which case UpdateDisp shows 0 for both numbers and null labels until a
	/// mode is chosen.
	/// </summary>
	private eDispType _dispType = eDispType.non;

	public void SetAtkInfo(int shotAtk, int shotElem, int rotAtk, int rotElem, int throwAtk, int throwElem, Sprite element)
	{
		_shotAtk = shotAtk;
		_shotElem = shotElem;
		_rotAtk = rotAtk;
		_rotElem = rotElem;
		_throwAtk = throwAtk;
		_throwElem = throwElem;
		SetElementSpr(element);
		UpdateDisp();
	}

	public void SetElementSpr(Sprite element)
	{
		_element = element;
		_ae.SetLayerSprite(ConvLayerIdx(0), _element);
	}

	public void SetDispType(eDispType dispType)
	{
		// Redraws only when the mode actually changes.
		if (_dispType != dispType)
		{
			_dispType = dispType;
			UpdateDisp();
		}
	}

	private void UpdateDisp()
	{
		int num = 0;
		int num2 = 0;
		string text = null;
		string text2 = null;
		CfontObject cfontObject = null;
		// Each mode chooses its own attack label and value pair; all three modes use the same
		// element label.
		switch (_dispType)
		{
		case eDispType.shot:
			num = _shotAtk;
			num2 = _shotElem;
			text = "攻撃力：";
			text2 = "属性攻撃力：";
			break;
		case eDispType.rot:
			num = _rotAtk;
			num2 = _rotElem;
			text = "ブン廻し：";
			text2 = "属性攻撃力：";
			break;
		case eDispType.throww:
			num = _throwAtk;
			num2 = _throwElem;
			text = "ブン投げ：";
			text2 = "属性攻撃力：";
			break;
		}
		cfontObject = _fontCtrl.GetFontObject(1);
		if (cfontObject != null)
		{
			cfontObject.SetText(num.ToString());
		}
		cfontObject = _fontCtrl.GetFontObject(3);
		if (cfontObject != null)
		{
			cfontObject.SetText(num2.ToString());
		}
		cfontObject = _fontCtrl.GetFontObject(0);
		if (cfontObject != null)
		{
			cfontObject.SetText(text);
		}
		cfontObject = _fontCtrl.GetFontObject(2);
		if (cfontObject != null)
		{
			cfontObject.SetText(text2);
		}
	}

	/// <summary>
	/// Labels in fonts 0 and 2 are anchored middle-left, and numbers in fonts 1 and 3 are anchored
	/// middle-right, so each pair reads as label and value. Every slot is null-checked.
	/// </summary>
	private void FontSetting()
	{
		CfontObject fontObject = _fontCtrl.GetFontObject(0);
		if (fontObject != null)
		{
			fontObject.SetFontSize(16f);
			fontObject.SetColor(c_fontColor);
			fontObject.SetAnchor(eFontAnchor.ml);
		}
		fontObject = _fontCtrl.GetFontObject(1);
		if (fontObject != null)
		{
			fontObject.SetFontSize(16f);
			fontObject.SetColor(c_fontColor);
			fontObject.SetAnchor(eFontAnchor.mr);
		}
		fontObject = _fontCtrl.GetFontObject(2);
		if (fontObject != null)
		{
			fontObject.SetFontSize(16f);
			fontObject.SetColor(c_fontColor);
			fontObject.SetAnchor(eFontAnchor.ml);
		}
		fontObject = _fontCtrl.GetFontObject(3);
		if (fontObject != null)
		{
			fontObject.SetFontSize(16f);
			fontObject.SetColor(c_fontColor);
			fontObject.SetAnchor(eFontAnchor.mr);
		}
	}

	public override void Open(float time = 0f)
	{
		base.Open(time);
		FontSetting();
		UpdateDisp();
	}

	protected override void Init()
	{
		base.Init();
		_element = null;
	}
}
