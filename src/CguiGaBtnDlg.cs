/*
 * Implements a dialog button whose frame and lettering come from a sprite table, with a click
 * sound chosen per button. SetTexture and SetTextureButton swap the frame layer. SetTextureMoji
 * swaps the lettering layer and records which lettering is shown, and Fix plays either a sound set
 * by SetSE or one picked from that recorded lettering. The lettering layer's visibility is applied
 * only when Open runs, so the set calls belong before Open.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// ============================================================CLASS
/// <summary>
/// CguiGaBtnDlg.cs
/// </summary>

public class CguiGaBtnDlg : CguiButton
{
// CONST & STRUCT --------------------------------------

	// 枠切り替え用
	public enum eTexture
	{	
		/// <summary>
		/// Values from blue onward also index _changeSprite, so the sprite list follows this order;
		/// non is never used as an index.
		/// </summary>
		non = -1,
		blue = 0,	// 青
		yellow,		// 黄色
		red,		// 赤色
		green,		// 緑
		pink,		// ピンク

		blue2,	// ステージ選択用

		yes,
		no,

		close,
		continu,
		giveup,
		skip,

		// ---追加
		//バトルステージ「先に進む」
		decision,
		//バトルステージ「せんたくにもどる」
		back,
		//バトルステージ「リトライ」
		retry,
		//バトルステージ「あきらめる」
		cancel,
		//バトルステージ「せんとうかいし」
		start,
		//バトルステージ「しゅさいしゃのるーむへ」
		team,
		//バトルステージ「セットアップへ」
		setup,
		//バトルステージ「せんたくもしばする」
		select_clear,
		//バトルステージ「ダイヤしょっぷ」
		shop,
		//バトルステージ「コピー」
		copy,
		//バトルステージ「さがす」
		search,
		//バトルステージ「うつす」
		transfer,
		//バトルステージ「ステータスへンコウ」
		edit,
		//バトルステージ「そうび　かくにん」
		agree,
		//バトルステージ「そうびかくにん」
		disagree,

		//ガチャ   神様の使い方
		god_str,

		//詳細
		detail,

		//変更
		change,

		//バトルステージ　購入
		purchase,

		//ついほう「アイテム増加」
		change_item,

		//ついほう「売却」
		sell,

		//ついほう    公式サイトへ
		official,

		//ついほう「確定」
		confirm,

		//ついほう「connect_retry」
		connect_retry,

		//家具「ホームのドアより退出しますか？」
		home,

		//「ショップ」
		store,

		//「戻りますか？」
		title,

		//「申請状態」
		friendd,

		//「よくある質問」
		faq,
	};


	private enum eLayer
	{
		btn = 0,
		moji,
	}


// MEMBER VARIABLE -----------------------------------

	// 使用中フラグ
	eTexture  _tex;

	// サウンド変更
	int  _se;

	/// <summary>
	/// Set by SetTextureMoji(non) and read by Open to hide the lettering layer.
	/// </summary>
	bool  _mojiHide = false;


// STATIC FUNCTION ----------------------------------


// MEMBER FUNCTION -----------------------------------

	//================
	// set系
	//================

	// 枠(不動文字付き)
	public void  SetTexture( CguiCoDlg.eTexture tex )
	{
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.btn), _changeSprite[(int)tex] );
	}

	// 枠(不動文字なし)
	public void  SetTextureMoji( eTexture tex )
	{
		// A non value leaves the current sprite and _tex unchanged and only hides the lettering at
		// the next Open.
		if( tex != eTexture.non ) {
			// ボタンは必ずあり、テキストが動的でないものはテキストを変えることにより、表示
			_mojiHide = false;
			_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.moji), _changeSprite[(int)tex] );
			SetText( string.Empty );
			_tex = tex;
		} else {
			_mojiHide = true;
		}
	}

	// 枠(全部にテキストのないもの)
	public void  SetTextureButton( eTexture tex )
	{
		if( tex != eTexture.non ) {
			_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.btn), _changeSprite[(int)tex] );

			CfontObject font = _fontCtrl.GetFontObject(0);
			// Colours not listed below keep a white outline; blue2 also keeps white and instead
			// resizes the button to 250 by 85.
			Color outline_col = Color.white;

			switch( tex ) {
				case eTexture.red:
					outline_col = new Color(233f/255f,29/255f,2/255f);
					break;

				case eTexture.blue:
					outline_col = new Color(10/255f,125/255f,225/255f);
					break;

				case eTexture.yellow:
					outline_col = new Color(177/255f,146/255f,0f);
					break;


				case eTexture.blue2:{
					RectTransform  rect = this.GetComponent<RectTransform>();
					rect.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, 250f );
					rect.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, 85f );
					} break;
			}

			font.SetOutline( true );
			font.SetOutlineColor( outline_col );
		}
	}

	// 決定SE設定
	public void  SetSE( int seNo )
	{
		_se = seNo;
	}

	// ボタンを押せなくする
	public void SetBtnEnabled(bool enabled)
	{
		if (enabled)
		{
			SetMasterColor(Color.white);
		}
		else
		{
			// A disabled button is tinted half grey in addition to having its input turned off.
			SetMasterColor(new Color(0.5f, 0.5f, 0.5f, 1f));
		}

		_buttonCtrl.SetBtnEnable(enabled);
	}


	/// <summary>
	/// ボタンが押下されたタイミングで呼ばれる
	/// </summary>
	public override void Fix()
	{
		base.Fix();

		// -1 means no sound was set through SetSE, which is how Init leaves it.
		if( _se != -1 ) {
			((CsoundManager)CsoundManagerCri.Instance).Play( _se, false, 0f, 8, 0, 5 );
		} else {
			// Without an explicit sound, no, close and back share one sound id, and every other
			// lettering, including non, uses the other.
			switch( _tex ) {
				case eTexture.no:
				case eTexture.close:
				case eTexture.back:
					((CsoundManager)CsoundManagerCri.Instance).Play( 98, false, 0f, 8, 0, 5 );
					break;
				default:
					((CsoundManager)CsoundManagerCri.Instance).Play( 97, false, 0f, 8, 0, 5 );
					break;
			}
		}
	}


	public void  CreateFontObj( GameObject fontObj )
	{
		// The font is created only once; later calls are ignored while one exists.
		if( _fontCtrl != null && _fontCtrl.GetFontCount() == 0 ) {
			_fontCtrl.CreateFont( fontObj );
		}
	}

	public void SetText(string str)
	{
		// Does nothing if no font has been created yet.
		if ( _fontCtrl.GetFontCount() != 0)
		{
			CfontObject font = _fontCtrl.GetFontObject( 0 );
			font.SetText( str );
		}
	}

	// 連打の間隔を設定
	public void SetBarrageInterval( float val ) {
		_buttonCtrl.SetBarrageInterval( val );
	}



	//================
	// 表示系
	//================

	public override void Open( float time = 0f )
	{
		base.Open( time );

		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.moji), !_mojiHide );  // 見えなくする
	}



	/// <summary>
	/// Resets to no explicit sound, visible lettering and no recorded lettering.
	/// </summary>
	protected override void Init()
	{
		base.Init();

		_se = -1;
		_mojiHide = false;
		_tex = eTexture.non;
	}
}
