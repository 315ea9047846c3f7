/*
 * Shows an item's name and contents in the fonts of its contain child, with an arrow layer moved
 * under the selected button. Begin sets the outline styles once. Close snaps the current animation
 * to its end and reopens the child before closing itself.
 */
using System;
using UnityEngine;

public class CguiCrCpDspContain : CguiAe
{
	[Serializable]
	private enum eChild
	{
		contain = 0
	}

	[Serializable]
	private enum eChildFont
	{
		name = 0,
		contain = 1,
		num = 2
	}

	[Serializable]
	private enum eChildLayer
	{
		arrow = 0,
		num = 1
	}

	[Serializable]
	private enum eAnimIdx
	{
		open = 0,
		close = 1,
		wait = 2
	}

	private const float c_initArrowX = -200f;

	private const float c_btnInterval = 134f;

	public void SetItemName(string name)
	{
		CguiChangeSprite cguiChangeSprite = _childInfo[0].gui as CguiChangeSprite;
		// Font 0 holds the name, anchored middle-left; font 1 holds the contents, anchored
		// upper-left for multi-line text.
		cguiChangeSprite.SetFont(0, name, 26f, eFontAnchor.ml);
	}

	public void SetItemContain(string contain)
	{
		CguiChangeSprite cguiChangeSprite = _childInfo[0].gui as CguiChangeSprite;
		cguiChangeSprite.SetFont(1, contain, 22f, eFontAnchor.ul);
	}

	/// <summary>
	/// The arrow starts at x -200 and moves 134 per button; for example, idx 2 puts it at 68.
	/// </summary>
	public void SetSelectBtnIdx(int idx)
	{
		CguiChangeSprite cguiChangeSprite = _childInfo[0].gui as CguiChangeSprite;
		Vector3 position = new Vector3(-200f + (float)idx * 134f, 0f, 0f);
		cguiChangeSprite.SetLayerPosition(0, position);
	}

	protected override void Begin()
	{
		base.Begin();
		CguiChangeSprite cguiChangeSprite = _childInfo[0].gui as CguiChangeSprite;
		CfontObject fontObject = cguiChangeSprite.GetFontObject(0);
		fontObject.SetOutline(true);
		// The name and contents outlines differ only in the green channel, 35 versus 81.
		fontObject.SetOutlineColor(new Color32(22, 35, 136, byte.MaxValue));
		fontObject.SetOutlineOffset(new Vector2(1.5f, 1.5f));
		fontObject = cguiChangeSprite.GetFontObject(1);
		fontObject.SetOutline(true);
		fontObject.SetOutlineColor(new Color32(22, 81, 136, byte.MaxValue));
		fontObject.SetOutlineOffset(new Vector2(1.5f, 1.5f));
		fontObject.SetLineSpacing(13f / 20f);
	}

	public override void Close()
	{
		Play(GetPlayNo(), false, _ae.GetAnimFrame(GetPlayNo()) - 1, false);
		_childInfo[0].gui.Open();
		base.Close();
	}
}
