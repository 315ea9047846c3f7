/*
 * Shows a speed value, a move-type icon and label, and virtue text. SetVirtueInfo picks the icon
 * sprite and writes the values through SetFontText. SetFontText never writes to the virtue label
 * or virtue value, because it replaces their font object with null. Begin styles every font, then
 * turns off the virtue board layer.
 */
using UnityEngine;

public class CguiDsPrmVirtueStatus : CguiAe
{
	private enum eFont
	{
		speedChar,
		speedValue,
		virtueChar,
		virtueValue,
		moveType,// タイプ文字列
		num,
	};

	private enum eLayer
	{
		moveIcn,
		virtueBoard,
		num,
	};

	private enum eSprite
	{
		normal,	// 通常
		kantu,
		num,
	};


	// Use this for initialization
	public CguiDsPrmVirtueStatus()
	{

	}

	public void SetVirtueInfo( float speed, int virtue, bool reflect)
	{
		// A reflect of true selects the normal sprite; false keeps kantu. The eSprite value
		// indexes _changeSprite, so that array must hold at least two sprites.
		int sprIdx = (int)eSprite.kantu;
		if( reflect == true)
		{
			sprIdx = (int)eSprite.normal;
		}
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.moveIcn), _changeSprite[sprIdx]);

		// The float goes through default ToString formatting, so for example 1.5 shows as "1.5".
		SetFontText( (int)eFont.speedValue , speed.ToString());
		SetFontText( (int)eFont.virtueValue, virtue.ToString());
	}

	private void SetFontText(int idx, string text)
	{
		CfontObject fontObj;
		fontObj = _fontCtrl.GetFontObject( idx);
		// Every text write in this class goes through here, so this check keeps all virtue text
		// out of view while its fonts are still styled.
		if( idx == (int)eFont.virtueValue || idx == (int)eFont.virtueChar )
		{
			fontObj = null;	//注意値バグ対策で  注意値関連は非表示
		}
		if( fontObj != null)
		{
			fontObj.SetText( text);
		}
	}

	private void FontSetting()
	{
		// キャラテキスト
		CfontObject fontObj;
		fontObj = _fontCtrl.GetFontObject( (int)eFont.speedChar);
		// Unlike SetFontText, there is no null check here, so all five font objects must exist
		// when Begin runs.
		fontObj.SetFontSize(14F);
		fontObj.SetAnchor( eFontAnchor.ml);
		fontObj.SetColor( Color.black);
		SetFontText( (int)eFont.speedChar, Cserver.GetMasterTextText( 142));

		// 数値テキスト
		fontObj = _fontCtrl.GetFontObject( (int)eFont.speedValue);
		fontObj.SetFontSize(16F);
		fontObj.SetAnchor( eFontAnchor.mr);
		fontObj.SetColor( Color.white );



		// 注意値
		// キャラテキスト
		fontObj = _fontCtrl.GetFontObject( (int)eFont.virtueChar);
		fontObj.SetFontSize(16F);
		fontObj.SetAnchor( eFontAnchor.ml);
		fontObj.SetColor( Color.black );
		SetFontText( (int)eFont.virtueChar , Cserver.GetMasterTextText( 141));

		// バリューテキスト
		fontObj = _fontCtrl.GetFontObject( (int)eFont.virtueValue);
		fontObj.SetFontSize(16F);
		fontObj.SetAnchor( eFontAnchor.mr);
		fontObj.SetColor( Color.white );

		// タイプ
		fontObj = _fontCtrl.GetFontObject( (int)eFont.moveType);
		fontObj.SetFontSize(14F);
		fontObj.SetAnchor( eFontAnchor.ml);
		fontObj.SetColor( Color.black);
		SetFontText( (int)eFont.moveType, Cserver.GetMasterTextText( 143));
	}

	protected override void Begin()
	{
		base.Begin();
		// Runs on every Begin call, so styling and label text are applied again each time.
		FontSetting();

		_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.virtueBoard), false);
	}

}
