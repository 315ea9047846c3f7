/*
 * Shows five labelled status numbers. A number marked as raised is drawn green with an up arrow.
 * Values and raised flags are stored per slot so that Open can redraw all five.
 */
using _TIT02;
using UnityEngine;

public class CguiCoStatus : CguiAe
{
	public enum eFont
	{
		hp,
		def,
		atk,
		mawasi,
		nage
	}

	private int[] _param;

	private bool[] _up;

	private const int cParamNum = 5;

	private static readonly Color Gray = new Color(1f / 3f, 1f / 3f, 1f / 3f);

	public void SetStatus(int val, eFont font, bool up = false)
	{
		// The eFont value is used both as the index into the stored arrays and as the font slot
		// index.
		_param[(int)font] = val;
		_up[(int)font] = up;
		string text = string.Empty;
		switch (font)
		{
		case eFont.hp:
			text = Cserver.GetMasterTextText(69L);
			break;
		case eFont.def:
			text = Cserver.GetMasterTextText(70L);
			break;
		case eFont.atk:
			text = Cserver.GetMasterTextText(71L);
			break;
		case eFont.mawasi:
			text = Cserver.GetMasterTextText(72L);
			break;
		case eFont.nage:
			text = Cserver.GetMasterTextText(73L);
			break;
		}
		// The label comes from master text 69 to 73, depending on the slot, and the value is
		// appended to it.
		text = text + val + string.Empty;
		CfontObject fontObject = _fontCtrl.GetFontObject((int)font);
		Color color = Gray;
		// A raised stat changes both the colour and the text, and the arrow is added after the
		// value.
		if (up)
		{
			color = new Color(0.1f, 0.8f, 0.1f);
			text += "↑";
		}
		if (fontObject != null)
		{
			fontObject.SetText(text);
			fontObject.SetFontSize(13f);
			fontObject.SetColor(color);
			fontObject.SetAnchor(eFontAnchor.ml);
		}
	}

	public override void Open(float time = 0f)
	{
		base.Open(time);
		// Replays the stored state for every slot, including the raised flags.
		for (int i = 0; i < 5; i++)
		{
			SetStatus(_param[i], (eFont)i, _up[i]);
		}
	}

	protected override void Init()
	{
		base.Init();
		_param = new int[5];
		_up = new bool[5];
	}
}
