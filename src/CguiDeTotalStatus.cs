/*
 * A four-line summary panel (a name, a position out of a maximum, a total HP-style line and a
 * total DEF-style line) built from master texts and numbers. Each setter stores its input in
 * _param or _max and then renders one font object. Open replays those stored values so the labels
 * are rebuilt whenever the panel opens. Init allocates _param, so every setter requires Init to
 * have run first.
 */
using _TIT02;
using UnityEngine;

public class CguiDeTotalStatus : CguiAe
{
	private enum eFont
	{
		name,
		number,
		hp,
		def,
		num
	}

	private static readonly Color Gray = new Color(1f / 3f, 1f / 3f, 1f / 3f);

	/// <summary>
	/// Holds the last value for each font slot, in eFont order, so that Open can redraw them.
	/// </summary>
	private int[] _param;

	/// <summary>
	/// The maximum last passed to SetNumber; Open passes it back in.
	/// </summary>
	private int _max;

	public void SetName(int idx)
	{
		_param[0] = idx;
		// The index is zero-based and shown one-based, so idx 0 appears as the master text
		// followed by 1.
		string text = Cserver.GetMasterTextText(22L) + (idx + 1);
		CfontObject fontObject = _fontCtrl.GetFontObject(0);
		if (fontObject != null)
		{
			fontObject.SetText(text);
			fontObject.SetColor(Gray);
			fontObject.SetFontSize(22f);
			fontObject.SetAnchor(eFontAnchor.ml);
		}
	}

	public void SetNumber(int idx, int max)
	{
		_param[1] = idx;
		_max = max;
		// For example, SetNumber(0, 5) displays "1", then master text 14, then "5".
		string text = (idx + 1) + Cserver.GetMasterTextText(14L) + max;
		CfontObject fontObject = _fontCtrl.GetFontObject(1);
		if (fontObject != null)
		{
			fontObject.SetText(text);
			fontObject.SetColor(Gray);
			fontObject.SetFontSize(22f);
			fontObject.SetAnchor(eFontAnchor.mr);
		}
	}

	public void SetTotalHp(int hp)
	{
		_param[2] = hp;
		// The label is three master texts joined together, followed by the raw value.
		string text = Cserver.GetMasterTextText(21L) + Cserver.GetMasterTextText(1L) + Cserver.GetMasterTextText(13L) + hp;
		CfontObject fontObject = _fontCtrl.GetFontObject(2);
		if (fontObject != null)
		{
			fontObject.SetText(text);
			fontObject.SetColor(Gray);
			fontObject.SetFontSize(22f);
			fontObject.SetAnchor(eFontAnchor.ml);
		}
	}

	public void SetTotalDef(int def)
	{
		_param[3] = def;
		string text = Cserver.GetMasterTextText(21L) + Cserver.GetMasterTextText(3L) + Cserver.GetMasterTextText(13L) + def;
		CfontObject fontObject = _fontCtrl.GetFontObject(3);
		if (fontObject != null)
		{
			fontObject.SetText(text);
			fontObject.SetColor(Gray);
			fontObject.SetFontSize(22f);
			fontObject.SetAnchor(eFontAnchor.ml);
		}
	}

	/// <summary>
	/// Re-renders all four labels from the stored state after the base open.
	/// </summary>
	public override void Open(float time = 0f)
	{
		base.Open(time);
		SetName(_param[0]);
		SetNumber(_param[1], _max);
		SetTotalHp(_param[2]);
		SetTotalDef(_param[3]);
	}

	protected override void Init()
	{
		base.Init();
		_param = new int[4];
	}
}
