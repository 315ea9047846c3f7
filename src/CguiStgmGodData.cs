/*
 * Shows a god's icon, move type, type name and up to ten gem slots inside the detail view. Gem
 * slots are children 0 to 9 and are filled from the end: SetGemNum shows the last num of them, and
 * SetGemIcon counts its index from child 9 downward. Begin registers eleven buttons, and Open
 * reapplies the stored gem count and hides the virtue text and layer.
 */
using UnityEngine;

//==============================================================================
/** ゴッドマスターのゴッド情報
*/
//==============================================================================
public class CguiStgmGodData : CguiAe
{
	//! イベント情報
	public enum eBtn
	{
		/// <summary>
		/// icon_move is registered as button id 0; the gem slots use ids 1 to 10, from eBtn.gem
		/// upward.
		/// </summary>
		icon_move,			//!< ゴッド種類
		gem,				//!< エメラ
	};


	//! アイテムレイヤ
	private enum eLayer
	{
		rui0,		//!< 効果ルイ表示
		rui1,		//!< 効果ルイ表示
		rui2,		//!< 効果ルイ表示
		/// <summary>
		/// Layers 0 to 2 are the effect icons; SetValidIcon accepts only indices below virtue (3).
		/// </summary>
		virtue,		//!< [X]橙値
		orb,		//!< [X]エメラスロット
	};

	//! テクスチャ
	public enum eTexture
	{
		reflect,	//!< 照り返し
		through,	//!< 物陰
	};

	//! 子ユーザイ
	private enum eChild
	{
		gem,				//!< エメラ(10まで)
		/// <summary>
		/// gemCnt and icon_god are both 10, so children 0 to 9 are gem slots, child 10 is the god
		/// icon and child 11 is the move icon.
		/// </summary>
		gemCnt=10,
		icon_god=10,		//!< ゴッドアイコン
		icon_move,			//!< ゴッド種類
		num,
	};

	//! テキスト
	private enum eFont
	{
		type,		//!< ファイト種類
		virtue,		//!< 橙値
	};

	/// <summary>
	/// Last count passed to SetGemNum; Open reapplies it.
	/// </summary>
	private int	_gemNum;

	//--------------------------------------------------------------------------
	/**	@brief	コンストラクタ
	*/
	//--------------------------------------------------------------------------
	public CguiStgmGodData()
	{
	}
	//--------------------------------------------------------------------------
	/**	@brief	動きの種類
	*	@param type : 動きの種類
	*/
	//--------------------------------------------------------------------------
	public void SetMoveType(int type)
	{
		CguiChangeSprite img=_childInfo[(int)eChild.icon_move].gui as CguiChangeSprite;
		switch(type)
		{
		// Type 0 uses the through sprite and type 1 the reflect sprite; any other value leaves the
		// sprite as it was.
		case 0:	img.SetSprite( 0, _changeSprite[(int)eTexture.through]);	break;	// 物陰
		case 1:	img.SetSprite( 0, _changeSprite[(int)eTexture.reflect]);	break; // 照り返し
		}
	}
	//--------------------------------------------------------------------------
	/** @brief 表示する
	*	@param time : 表示にかけるセカンド
	*/
	//--------------------------------------------------------------------------
	public override void Open(float time=0.0f)
	{
		base.Open(time);
		SetGemNum(_gemNum);
		// 橙値は消しとく
		CfontObject dust=_fontCtrl.GetFontObject((int)eFont.virtue);
		// The virtue text and its layer are hidden on every Open, so text written by SetVirtue
		// stays hidden after opening.
		dust.Hide(true);
		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.virtue), false);
	}
	//--------------------------------------------------------------------------
	/**	@brief	初期化
	*/
	//--------------------------------------------------------------------------
	protected override void Init()
	{
		base.Init();
	}
	//--------------------------------------------------------------------------
	/**	@brief	初期化後に一番始め呼ばれる関数
	*/
	//--------------------------------------------------------------------------
	protected override void Begin()
	{
		base.Begin();

		// ボタン数
		_menuCtrl.InitSetBtnNum( 11);
		// ボタン情報
		_menuCtrl.SetBtnInfo( 0, _childInfo[(int)eChild.icon_move].gui.GetButtonCtrl(), (int)eBtn.icon_move);
		// Eleven slots in all: slot 0 is the move icon, then one slot for each gem child.
		int idx=0;
		
		// エメラボタン
		for(idx=0; (int)eChild.gem+idx<(int)eChild.gemCnt; ++idx)
		{
			// Slot idx+1 holds gem child idx with id idx+1, so the first slot SetGemIcon fills
			// (idx 0, child 9) reports id 10.
			_menuCtrl.SetBtnInfo( idx+1, _childInfo[idx].gui.GetButtonCtrl(),idx+1);
		}

		// テキスト設定
		CfontObject font;
		// Both fonts are size 18 in this dark grey; type is left-anchored and virtue centered, and
		// font objects past index 1 are left untouched.
		Color32 color=new Color32( 62,62,62,255);
		for( idx=0; idx<_fontCtrl.GetFontCount(); ++idx)
		{
			font=_fontCtrl.GetFontObject(idx);
			switch( idx)
			{
			case (int)eFont.type:
				{
					font.SetFontSize( 18);
					font.SetAnchor( eFontAnchor.ml);
					font.SetColor( color);
				}
				break;
			case (int)eFont.virtue:
				{
					font.SetFontSize( 18);
					font.SetAnchor( eFontAnchor.mc);
					font.SetColor( color);
				}
				break;
			}
		}
	}
	//--------------------------------------------------------------------------
	/**	@brief	ゴッド種類
	*	@param type	: ゴッド種類
	*/
	//--------------------------------------------------------------------------
	public void SetType( string type)
	{
		CfontObject font=_fontCtrl.GetFontObject((int)eFont.type);
		font.SetText(type);
	}
	//--------------------------------------------------------------------------
	/**	@brief	橙値
	*/
	//--------------------------------------------------------------------------
	public void SetVirtue( int num)
	{
		CfontObject font=_fontCtrl.GetFontObject((int)eFont.virtue);
		font.SetText(num.ToString());
	}
	//--------------------------------------------------------------------------
	/**	@brief	エメラ数
	*/
	//--------------------------------------------------------------------------
	public void SetGemNum( int num)
	{
		_gemNum=num;
		for( int idx=0; idx<(int)eChild.gemCnt; ++idx)
		{
			// Counts from the last slot: num 3 shows and enables children 9, 8 and 7 and hides and
			// disables 0 to 6; num 0 hides all, and num 10 or more shows all.
			int chi= (int)eChild.gemCnt - 1 - idx;
			if( idx<_gemNum)
			{
				_childInfo[chi].gui.Hide(false);
				_childInfo[chi].gui.GetButtonCtrl().SetBtnEnable(true);
			}
			else
			{
				_childInfo[chi].gui.Hide(true);
				_childInfo[chi].gui.GetButtonCtrl().SetBtnEnable(false);
			}
		}
	}
	//--------------------------------------------------------------------------
	/**	@brief	エメラアイコンセット
	*	@param idx	: エメラインデックス
	*	@param icon	: アイコン
	*	@param gemId : エメラID
	*/
	//--------------------------------------------------------------------------
	public void SetGemIcon( int idx, Sprite icon, long gemId)
	{
		// Index 0 maps to child 9 and index 9 to child 0, matching the order in which SetGemNum
		// fills slots.
		CguiStgGem gui = _childInfo[(int)eChild.gem+ (int)eChild.gemCnt - 1 - idx].gui as CguiStgGem;
		gui.SetIcon( icon, gemId);
	}

	//--------------------------------------------------------------------------
	/**	@brief	効果ルイアイコンセット
	*	@param idx	: ルイインデックス
	*	@param icon	: アイコン
	*/
	//--------------------------------------------------------------------------
	public void SetValidIcon( int idx, Sprite icon)
	{
		// 0～2 ; ルイ表示
		if( idx>-1 && idx<(int)eLayer.virtue)
			_ae.SetLayerSprite(ConvLayerIdx(idx),icon);
	}
	//--------------------------------------------------------------------------
	/**	@brief	ゴッドデータセット
	*	@param rare	: レア度
	*	@param	lv	: レベル
	 */
	//--------------------------------------------------------------------------
	public void SetGodData( int rare,int lv)
	{
		CguiCoIcnGod god=_childInfo[(int)eChild.icon_god].gui as CguiCoIcnGod;
		god.SetRare( rare, true);
		god.SetLevel( lv);
	}
	//--------------------------------------------------------------------------
	/**	@brief	ゴッドアイコン
	*	@param icon	: ゴッド画像
	*/
	//--------------------------------------------------------------------------
	public void SetGodIcon( Sprite icon, int godId)
	{
		CguiCoIcnGod god=_childInfo[(int)eChild.icon_god].gui as CguiCoIcnGod;
		god.SetGod( icon,godId,false,false);
	}
	//--------------------------------------------------------------------------
	/** @brief ゴッド属性
	 */
	//--------------------------------------------------------------------------
	public void SetGodElement(Sprite ele)
	{
		CguiCoIcnGod god=_childInfo[(int)eChild.icon_god].gui as CguiCoIcnGod;
		god.SetElement(ele);
	}
}
