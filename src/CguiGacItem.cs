/*
 * Shows a gacha item sprite on the top layer and an optional box counter child, whose text, font
 * size and visibility this class sets.
 */
using UnityEngine;

public class CguiGacItem : CguiAe
{
	public enum elayer
	{
		top = 0,

		num,
	}
	private enum eChild
	{
		box = 0,
		num,
	}

	private bool _box = false;

	protected override void Begin()
	{
		CguiChangeSprite gui;
		CfontObject obj;

		base.Begin();

		gui = _childInfo[(int)eChild.box].gui as CguiChangeSprite;

		obj= gui.GetFontObject(0);
		
		// Counter text style: white with a dark blue outline at offset (2, 2).
		obj.SetColor(Color.white);
		obj.SetOutline(true);
		obj.SetOutlineColor( new Color32( 37 , 51 , 113 , 255 ) );
		obj.SetOutlineOffset( new Vector2( 2 , 2 ) );
	}

	public override void Open(float time = 0f)
	{
		base.Open(time);
		
		// Reapplies the visibility last passed to SetBoxView.
		SetBoxView(_box);

	}

	public void SetTextuer( Sprite spr )
	{
		_ae.SetLayerSprite(ConvLayerIdx((int)elayer.top), spr);
	}

	public void SetBoxNum(int nokori,int max)
	{
		string str = string.Empty;
		CguiChangeSprite gui;
		float ofs = 2;
		float s1 = 22;
		float s2 = 18;
		int len;

		gui = _childInfo [(int)eChild.box].gui as CguiChangeSprite;

		len = nokori.ToString().Length;
		// Each digit beyond three shrinks the size by 2: nokori 12345 gives 22 - 2*2 = 18, and max
		// 1000 gives s2 16.
		if (len > 3)
		{
			s1 -= ofs * (len - 3);
		}
		len = max.ToString().Length;
		if (len > 3)
		{
			s2 -= ofs * (len - 3);
		}
		str += nokori;
		str += Cserver.GetMasterTextText(14);
		// The max part uses a rich-text size tag, e.g. "12345" + master text 14 +
		// "<size=16>1000</size>", with the whole string drawn at size s1.
		str = str + "<size=" + s2 + ">" + max + "</size>";
		gui.SetFont(0,str, s1,eFontAnchor.mc);
	}

	public void SetBoxView( bool flg )
	{
		_box = flg;
		_childInfo [ (int)eChild.box ].gui.Hide( !_box );
	}

}
