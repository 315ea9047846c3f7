/*
 * Shows one ability entry: an icon layer plus a name text and a summary text, each split into
 * lines whose font size shrinks as a line gets longer. SetText runs every line through GetSize and
 * wraps it in a rich-text size tag before passing the whole string to the font object. Begin sets
 * the outline, anchor, colour and base size of every font once, when the object starts.
 */
using UnityEngine;

/*=========================================================================================================

	個性詳細能力
	
=========================================================================================================*/
public class CguiStcAbility : CguiAe
{
	private enum eLayer
	{
		icno,
	}

	public enum eFont
	{
		name,
		summary,
		num
	}

	private const int cTEXT_MAX = 16;

	public CguiStcAbility()
	{
	}

	public void SetAbilityIcon(Sprite icon)
	{
		// レイヤのスプライト
		_ae.SetLayerSprite( ConvLayerIdx(0), icon);
	}

	/// <summary>
	/// Returns the font size for one line of the given character count. The name starts at 18,
	/// loses one point per character beyond 11, and from 18 characters on loses half a point per
	/// extra character. The summary starts at 16 and follows the same pattern from 13 characters.
	/// Example: a 20-character name gives 18-(7+1)=10, and a 16-character summary gives 16-3=13.
	/// Any other font gets 0, and any result at or below 0 is raised to 1.
	/// </summary>
	private int GetSize(eFont font, int length)
	{
		int size = 0;
		switch(font)
		{
		case eFont.name:
			//マックスサイズ設定
			size = 18;
			//基本サイズを超えていたら
			if (length > 11)
			{
				if (length < 18)
				{
					size -= length - 11;
				}
				else
				{
					size -= 7 + (length - 18)/2;
				}
			}
			// フォントサイズは0以下にならないように
			if (size <= 0)
			{
				size = 1;
			}
			break;
		case eFont.summary:
			//マックスサイズ設定
			size = cTEXT_MAX;
			//基本サイズを超えていたら
			if (length > 13)
			{
				if (length < 18)
				{
					size -= length - 13;
				}
				else
				{
					size -= 5 + (length - 18)/2;
				}
			}
			// フォントサイズは0以下にならないように
			if (size <= 0)
			{
				size = 1;
			}
			break;
		default:break;
		}
		return size;
	}

	public void SetText(eFont font, string text)
	{
		int length;
		string[] strList;
		CfontObject fontObject = _fontCtrl.GetFontObject((int)font);
		string stringWithSize = string.Empty;
		if (!string.IsNullOrEmpty(text))
		{
			// Empty lines are dropped, so they get no size tag. A null or empty text leaves the
			// label blank.
			Cstring.SplitCodeNewLine( out strList, text, System.StringSplitOptions.RemoveEmptyEntries );
			for (length = 0; length < strList.Length; ++length)
			{
				int size = GetSize(font, strList[length].Length);

				stringWithSize += "<size=" + size + ">" + strList[length] + "</size>";
				if (length != strList.Length-1)
				{
					// 最終列でない
					stringWithSize += "\r\n";
				}
			}
		}
		
		fontObject.SetText(stringWithSize);
	}

	public override void Open( float time=0.0f )
	{
		base.Open( time );
	}

	protected override void Init()
	{
		base.Init();
	}

	protected override void Begin()
	{
		base.Begin();
		int i;
		CfontObject fontObject;
		Vector2 offset = new Vector2(2.0f, 2.0f);
		for( i=0 ; i<_fontCtrl.GetFontCount() ; i++ )
		{
			fontObject = _fontCtrl.GetFontObject(i);
			//------------------共通設定------------------
			fontObject.SetOutline(true);
			fontObject.SetOutlineOffset(offset);

			//------------------個別設定------------------
			if (i == (int)eFont.name)
			{
				fontObject.SetAnchor( eFontAnchor.ml );
				fontObject.SetFontSize( 18f );
				//色--------------------------------------
				fontObject.SetColor((Color)new Color32(255, 255, 255, 255));
				fontObject.SetOutlineColor((Color)new Color32(171, 38, 166, 255));
			}
			else
			{
				fontObject.SetFontSize( 16f );
				fontObject.SetAnchor( eFontAnchor.ul );
				//色--------------------------------------
				fontObject.SetColor((Color)new Color32(255, 255, 255, 255));
				fontObject.SetOutlineColor((Color)new Color32(0, 10, 63, 255));
				//改行幅
				fontObject.SetLineSpacing(0.7f);
			}
		}
		
	}
}
