/*
 * Shows deck HP and virtue as text in font objects. SetDeckInfo caches both values and rewrites
 * text only when a value changes. On Open, FontSetting styles the labels and writes the cached HP.
 * It does not write the virtue number, since SetVirtueText drops its font object. Open then turns
 * the virtue board layer off.
 */
using UnityEngine;

public class CguiDsPrmSumStatus : CguiAe
{
	private enum eFont
	{
		hpChr,
		hpNum,
		virtueChr,
		virtueNum,
		num,
	};

	private enum eLayer
	{
		virtueBoard,
		num,
	};

	/// <summary>
	/// Dark gray at full alpha, 84/255 on each colour channel, used for the two label fonts.
	/// </summary>
	private static Color c_fontColor = new Color( 84/255.0f, 84/255.0f, 84/255.0f, 255/255.0f);
	private bool _fontInit;
	/// <summary>
	/// Start at 0, so a SetDeckInfo call with hp 0 changes no text. FontSetting later writes the
	/// cached value.
	/// </summary>
	private int _hp = 0;
	private int _virtue = 0;


	public CguiDsPrmSumStatus()
	{
	}

	public void SetDeckInfo( int hp, int virtue )
	{
		if( _hp != hp )
		{
			_hp = hp;
			SetHpText( _hp );
		}

		if( _virtue != virtue )
		{
			_virtue = virtue;
			SetVirtueText( _virtue );
		}
	}

	private void SetHpText( int hp )
	{
		CfontObject fontObj;
		fontObj = _fontCtrl.GetFontObject( (int)eFont.hpNum );
		if( fontObj != null)
		{
			fontObj.SetText( hp.ToString());
		}
	}

	private void SetVirtueText( int virtue )
	{
		CfontObject fontObj;
		fontObj = _fontCtrl.GetFontObject( (int)eFont.virtueNum );
		fontObj = null;	//注意値バグ対策で  注意値関連は非表示
		if( fontObj != null)
		{
			fontObj.SetText(virtue.ToString());
		}
	}

	// フォント設定
	private void FontSetting()
	{
		if( _fontInit == true)
		{
			return;
		}

		CfontObject fontObj;
		fontObj = _fontCtrl.GetFontObject( (int)eFont.hpChr);
		if( fontObj != null)
		{
			// Set only when the HP label object exists; without it, FontSetting runs in full again
			// on every Open.
			_fontInit = true;

			// テキスト設定
			fontObj.SetText( Cserver.GetMasterTextText( 79));
			fontObj.SetFontSize(18F);
			fontObj.SetColor( c_fontColor);
			fontObj.SetAnchor( eFontAnchor.ml);
		}
		fontObj = _fontCtrl.GetFontObject( (int)eFont.hpNum);
		if( fontObj != null)
		{
			SetHpText( _hp );
			fontObj.SetFontSize(16F);
			fontObj.SetColor( Color.white );
			fontObj.SetAnchor( eFontAnchor.mr);
		}

		fontObj = _fontCtrl.GetFontObject( (int)eFont.virtueChr);
		fontObj = null;	//注意値バグ対策で  注意値関連は非表示
		if( fontObj != null)
		{
			// テキスト設定
			fontObj.SetText( Cserver.GetMasterTextText( 146));
			fontObj.SetFontSize(18F);
			fontObj.SetColor( c_fontColor);
			fontObj.SetAnchor( eFontAnchor.ml);
		}
		fontObj = _fontCtrl.GetFontObject( (int)eFont.virtueNum);
		if( fontObj != null)
		{
			SetVirtueText( _virtue );
			fontObj.SetFontSize(16F);
			fontObj.SetColor( Color.white );
			fontObj.SetAnchor( eFontAnchor.mr);
		}
	}

	public override void Open( float time = 0 )
	{
		base.Open( 0);

		// Styles fonts before the virtue board layer is turned off below.
		FontSetting();

		// 注意値は現状非表示
		_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.virtueBoard), false);
	}
}
