/*
 * Fills a debuff dialog held by its frame child: a sprite, a name, a turn count and an
 * explanation. Begin writes the fixed "あと" label. Init makes the button rectangle cover the whole
 * screen, and Wait, Select and Fix do nothing.
 */
using UnityEngine;

public class CguiGaDlgDebuff : CguiAe
{
	private enum eLayer
	{
		sp = 0,
	};

	private enum eFont
	{
		name = 0,
		ato,
		turn,
		explain,
	};

	private enum eChild
	{
		waku = 0,
	};

	//-------------------------------------------------

	public override void Wait() {}
	public override void Select() {}
	public override void Fix() {}

	/**
	 * @brief テキストのセット
	 */
	public void SetText( int turn, string name, string explain )
	{
		CguiChangeSprite obj = _childInfo[(int)eChild.waku].gui as CguiChangeSprite;
		// The name uses 20-point text anchored middle-left. The turn and the explanation use
		// 18-point text, centred.
		obj.SetFont( (int)eFont.name, name, 20f, eFontAnchor.ml );
		obj.SetFont( (int)eFont.turn, turn.ToString(), 18f, eFontAnchor.mc );
		obj.SetFont( (int)eFont.explain, explain, 18f, eFontAnchor.mc );
	}

	/**
	 * @brief 画像のセット
	 */
	public void SetSprite( Sprite sp )
	{
		CguiChangeSprite obj = _childInfo[(int)eChild.waku].gui as CguiChangeSprite;
		obj.SetSprite( (int)eLayer.sp, sp );
	}

	//-------------------------------------------------------------------

	protected override void Init()
	{
		base.Init();
		_buttonCtrl.SetRectScreenAll( true );

	}

	protected override void Begin()
	{
		base.Begin();

		CguiChangeSprite obj = _childInfo[(int)eChild.waku].gui as CguiChangeSprite;
		obj.SetFont( (int)eFont.ato, "あと", 18f, eFontAnchor.ml );
	}
}
