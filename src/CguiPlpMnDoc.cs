/*!
	@file	CguiPlpMnDoc.cs
	@brief	メニューのドキュメント
	@date	2014/7/16
*/

using UnityEngine;

public class CguiPlpMnDoc : CguiAe
{
	//! 子GUIのID.
	private enum eChild
	{
		/// <summary>
		/// Children 0 to 4 are the five buttons, and child 5 is the title, so btn_num works out to
		/// 5.
		/// </summary>
		btn_start	= 0,
			btn_multi = 0,
			btn_pr,
			btn_birth,
			btn_name,
			btn_title,
		btn_end,

		title = btn_end,

		num,
		btn_num	= btn_end - btn_start,
	};

	//! ボタンのID.
	public enum eBtnID
	{
		/// <summary>
		/// These values follow the button child order. Begin registers button i with number i, so
		/// GetPushBtn results can be compared with this enum.
		/// </summary>
		btn_multi = 0,
		change_pr,
		change_birth,
		change_name,
		change_title,

		num,
	};

	//! それぞれのフォント.
	public enum eFont
	{
		name,

		birth_year,
		birth_month,
		birth_day,

		rank,
		friendCode,

		profile,

		license0_year,
		license0_month,
		license0,
		license1_year,
		license1_month,
		license1,
		license2_year,
		license2_month,
		license2,
		license3_year,
		license3_month,
		license3,

		multi,

		num,
	};
	private enum eLayer
	{
		registTime,

		num
	};

	//データの持ち主情報.
	public enum eType
	{
		myData = 0,
		otherData,
	};

	/// <summary>
	/// The default is myData, which has value 0; SetType must be called before Open, because Open
	/// reads this field.
	/// </summary>
	private eType _type;

	public CguiPlpMnDoc()
	{
	}

	public override void Open( float time = 0.0f )
	{
		base.Open( time );

		//登録時間のレイヤー.
		switch( _type )
		{
			case eType.myData:
				// The registTime layer is hidden for the player's own data and shown for other
				// data.
				_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.registTime ), false );
				break;

			case eType.otherData:
				_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.registTime ), true );
				break;
		}

		switch( _type )
		{
			case eType.myData:
			{
				//ここから変更ボタン.
				{
					// Own data shows and enables all five change buttons, while other data hides
					// and disables them.
					_childInfo[ (int)eChild.btn_multi ].gui.Hide( false );
					_childInfo[ (int)eChild.btn_pr ].gui.Hide( false );
					_childInfo[ (int)eChild.btn_birth ].gui.Hide( false );
					_childInfo[ (int)eChild.btn_name ].gui.Hide( false );
					_childInfo[ (int)eChild.btn_title ].gui.Hide( false );

					_childInfo[ (int)eChild.btn_multi ].gui.GetButtonCtrl().SetBtnEnable( true );
					_childInfo[ (int)eChild.btn_pr ].gui.GetButtonCtrl().SetBtnEnable( true );
					_childInfo[ (int)eChild.btn_birth ].gui.GetButtonCtrl().SetBtnEnable( true );
					_childInfo[ (int)eChild.btn_name ].gui.GetButtonCtrl().SetBtnEnable( true );
					_childInfo[ (int)eChild.btn_title ].gui.GetButtonCtrl().SetBtnEnable( true );
				}
			}
			break;

			case eType.otherData:
			{
				//ここから変更ボタン.
				{
					_childInfo[ (int)eChild.btn_multi ].gui.Hide( true );
					_childInfo[ (int)eChild.btn_pr ].gui.Hide( true );
					_childInfo[ (int)eChild.btn_birth ].gui.Hide( true );
					_childInfo[ (int)eChild.btn_name ].gui.Hide( true );
					_childInfo[ (int)eChild.btn_title ].gui.Hide( true );

					_childInfo[ (int)eChild.btn_multi ].gui.GetButtonCtrl().SetBtnEnable( false );
					_childInfo[ (int)eChild.btn_pr ].gui.GetButtonCtrl().SetBtnEnable( false );
					_childInfo[ (int)eChild.btn_birth ].gui.GetButtonCtrl().SetBtnEnable( false );
					_childInfo[ (int)eChild.btn_name ].gui.GetButtonCtrl().SetBtnEnable( false );
					_childInfo[ (int)eChild.btn_title ].gui.GetButtonCtrl().SetBtnEnable( false );
				}
			}
			break;
		}
		// Whatever the type, the title and multi buttons end up hidden and disabled, so at most
		// the pr, birth and name buttons stay usable.
		_childInfo[ (int)eChild.btn_title ].gui.Hide( true );
		_childInfo[ (int)eChild.btn_title ].gui.GetButtonCtrl().SetBtnEnable( false );

		_childInfo[ (int)eChild.btn_multi ].gui.Hide( true );
		_childInfo[ (int)eChild.btn_multi ].gui.GetButtonCtrl().SetBtnEnable( false );

		// multiを非表示.
		CfontObject fontCord = _fontCtrl.GetFontObject( (int)eFont.multi );
		fontCord.Hide( true );
	}
	//! 初期化.
	protected override void Init()
	{
		// The button children get z = -100 before base.Init runs.
		for( int i = 0; i < ( int )eChild.btn_num; ++i )
		{
			SetChildPosZ( i, -100.0f );
		}

		base.Init();
	}

	//! 開始処理.
	protected override void Begin()
	{
		base.Begin();

		// The menu gets one slot per button child, and each button is numbered by its child index.
		_menuCtrl.InitSetBtnNum( (int)eChild.btn_num );

		for( int i=0; i < (int)eChild.btn_num; ++i )
		{
			_menuCtrl.SetBtnInfo( i, _childInfo[ i ].gui.GetButtonCtrl(), i );//ボタンに番号を付ける
		}

		for( int i=0; i < (int)eFont.num; ++i )
		{
			CfontObject fontCord = _fontCtrl.GetFontObject( i );
			// Every font is grey (85, 85, 85). The name and birth fonts are size 24, the others
			// 22.
			fontCord.SetColor( new Color32( 85, 85, 85, 255 ));

			//フォントのサイズ
			if( i == (int)eFont.name || i == (int)eFont.birth_year || i == (int)eFont.birth_month || i == (int)eFont.birth_day )
			{
				fontCord.SetFontSize( 24 );
			}
			else
			{
				fontCord.SetFontSize( 22 );
			}

			// birth_year is anchored middle-right, the four license fonts middle-left, and every
			// other font middle-centre.
			if( i == (int)eFont.birth_year )
				fontCord.SetAnchor( eFontAnchor.mr );
			else if( i == (int)eFont.license0 || i == (int)eFont.license1 || i == (int)eFont.license2 || i == (int)eFont.license3 )
				fontCord.SetAnchor( eFontAnchor.ml );
			else
				fontCord.SetAnchor( eFontAnchor.mc );
		}
	}

	//----------.
	//! @brief  文字列をセットする
	//! @param  font : フォントenum.
	//! @param  str  : 文字列
	//! @retval なし.
	public void SetText( eFont font, string text )
	{
		CfontObject fontCord = _fontCtrl.GetFontObject( (int)font );
		fontCord.SetText( text );
	}

	//----------.
	//! @brief  称号をセットする
	//! @param  text  : 文字列
	//! @param  board : 称号の板.
	//! @param  icon  : 称号のアイコン.
	//! @retval なし.
	public void SetCognomen( string text, Sprite board, Sprite icon )
	{
		// The title sprites are set before its text.
		CguiPlpTitle title = _childInfo[ (int)eChild.title ].gui as CguiPlpTitle;
		title.SetTex( board, icon );
		title.SetText( text );
	}

	//----------.
	//! @brief  表示タイプをセットする
	//! @param  type : 表示タイプenum.
	//! @retval なし.
	public void SetType( eType type )
	{
		_type = type;
	}

	//----------.
	//! @brief  どのボタンが押されたか
	//! @param  なし.
	//! @retval 何も押されていない場合は−1.
	public int GetPushBtn()
	{
		// The pushed index follows the eBtnID order.
		return _menuCtrl.GetPushBtn();
	}
}
