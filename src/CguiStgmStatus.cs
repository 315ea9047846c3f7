/*
 * Shows the stat panel of the god detail view: four value gauges, six element icons with values,
 * two long-pressable shot buttons and eleven text fields. Init expands the child list so that one
 * scene element child fills six element slots before the base setup runs, and creates the element
 * value list afterwards. SetMEleVal stores each value and lays out the element row again, which
 * Open also does; SetGauge, SetText and the icon setters write to the child or font object their
 * enum selects.
 */
using UnityEngine;
using System.Collections.Generic;

//==============================================================================
/** ゴッドマスターのステータス
*/
//==============================================================================
public class CguiStgmStatus : CguiAe
{
	//! ボタン
	public enum eBtn
	{
		mshot,		//!< わざ詳細
		cshot,		//!< だいわざ詳細
	};

	//! 子ユーザイ
	private enum eChild
	{
		element,	//!< 属性(6種類)
		elementCnt=6,
		/// <summary>
		/// gauge_hp is 6 because Init places six element entries at indices 0 to 5; the gauges and
		/// buttons follow as 6 to 11.
		/// </summary>
		gauge_hp=6,	//!< 体力ゲージ
		gauge_def,	//!< 防護ゲージ
		gauge_speed,//!< 速さゲージ
		gauge_atc,	//!< 攻撃ゲージ
		mshot,		//!< わざ詳細
		cshot,		//!< だいわざ詳細
	};
	//! テキスト
	public enum eFont
	{
		/// <summary>
		/// Each value is used directly as the font object index in SetText and Begin.
		/// </summary>
		hp,					//!< 体力
		def,				//!< 防護
		speed,				//!< 速さ
		atcName,			//!< 攻撃名前
		atc,				//!< 攻撃
		coopName,			//!< 協力射攻撃名前
		coop,				//!< 協力
		skillName,			//!< とくぎ名前
		skillSummary1,		//!< とくぎ概要
		skillSummary2,		//!< とくぎ概要
		turn,				//!< ターン数
		num,
	};
	//! ゲージ
	public enum eGauge
	{
		hp,					//!< 体力
		def,				//!< 防護
		speed,				//!< 速さ
		str,				//!< 攻撃
		num,
	};

	/// <summary>
	/// Element values by index. The list stays null until Init, so a SetMEleVal call before then
	/// sets the icon value but skips the layout.
	/// </summary>
	private int[] _eleList;

	//--------------------------------------------------------------------------
	/**	@brief	コンストラクタ
	*/
	//--------------------------------------------------------------------------
	public CguiStgmStatus()
	{
	}
	//--------------------------------------------------------------------------
	/**	@brief	値セット
	*	@param gui	: どのゲージか
	*	@param now	: 今の値
	*	@param max	: 最大値
	*/
	//--------------------------------------------------------------------------
	public void SetGauge( eGauge gauge, float now, float max)
	{
		int chi=-1;
		switch(gauge)
		{
			case eGauge.hp:		chi=(int)eChild.gauge_hp;	break;
			case eGauge.def:	chi=(int)eChild.gauge_def;	break;
			case eGauge.speed:	chi=(int)eChild.gauge_speed;	break;
			case eGauge.str:	chi=(int)eChild.gauge_atc;	break;
			// eGauge.num, or any unmapped value, leaves chi at -1, and nothing changes.
			default:		break;
		}
		if( chi!=-1)
		{
			CguiStgGauge gui=_childInfo[chi].gui as CguiStgGauge;
			gui.SetVal( now, max);
		}
	}
	//--------------------------------------------------------------------------
	/**	@brief	属性
	*/
	//--------------------------------------------------------------------------
	public void SetEleIcon( int idx, Sprite icon)
	{
		CguiStgElement gui=_childInfo[idx].gui as CguiStgElement;
		gui.SetIcon( icon);
	}
	public void SetMEleVal( int idx, int val)
	{
		CguiStgElement gui=_childInfo[idx].gui as CguiStgElement;
		gui.SetVal( val);
		// Stores the value and lays out the whole row again, so each call may move or hide every
		// element icon.
		if( _eleList!=null)
		{
			_eleList[idx]=val;
			SetElementPos();
		}
	}
	//--------------------------------------------------------------------------
	/**	@brief	アイコン
	*/
	//--------------------------------------------------------------------------
	public void SetMShotIcon( Sprite icon)
	{
		CguiChangeSprite gui=_childInfo[(int)eChild.mshot].gui as CguiChangeSprite;
		gui.SetSprite(0, icon);
	}
	public void SetCShotIcon( Sprite icon)
	{
		CguiChangeSprite gui=_childInfo[(int)eChild.cshot].gui as CguiChangeSprite;
		gui.SetSprite(0, icon);
	}
	//--------------------------------------------------------------------------
	/**	@brief	テキストセット
	*	@param font	: テキスト
	*	@param text	: 文字
	*/
	//--------------------------------------------------------------------------
	public void SetText( eFont font, string text)
	{
		CfontObject id=_fontCtrl.GetFontObject((int)font);
		id.SetText(text);
	}
	//--------------------------------------------------------------------------
	/** @brief 表示する
	*	@param time : 表示にかけるセカンド
	*/
	//--------------------------------------------------------------------------
	public override void Open(float time=0.0f)
	{
		base.Open(time); 
		SetElementPos();
	}
	//--------------------------------------------------------------------------
	/**	@brief	初期化
	*/
	//--------------------------------------------------------------------------
	protected override void Init()
	{
		int idx;
		List<CguiObject.sChild> chiInfoList=new List<CguiObject.sChild>();
		// Elementを前へ
		for( idx=0; idx<_childInfo.Length; ++idx)
		{
			// Keeps every child of the scene: the one element child (index 0), then the gauges
			// and buttons.
			chiInfoList.Add( _childInfo[idx]);
		}
		// Inserts child 0's entry five times at the front, so the one scene element child plus the
		// inserts gives six element entries ahead of the gauges and buttons, matching eChild.
		for( idx=0; idx<(int)eChild.elementCnt-1; ++idx)
		{
			chiInfoList.Insert( 0, _childInfo[0]);
		}
		// Done before base.Init, so the base setup already works on the expanded array.
		SetChildInfoArray( chiInfoList.ToArray());

		base.Init();

		// Created after base.Init with six entries, one for each element slot.
		_eleList=new int[6];
	}
	//--------------------------------------------------------------------------
	/**	@brief	初期化後に一番始め呼ばれる関数
	*/
	//--------------------------------------------------------------------------
	protected override void Begin()
	{
		base.Begin();
		// ボタン数
		_menuCtrl.InitSetBtnNum( 2);
		// ボタン情報
		_menuCtrl.SetBtnInfo( 0, _childInfo[(int)eChild.mshot].gui.GetButtonCtrl(), 0);
		// Slots and ids 0 and 1 match eBtn.mshot and eBtn.cshot.
		_menuCtrl.SetBtnInfo( 1, _childInfo[(int)eChild.cshot].gui.GetButtonCtrl(), 1);

		int idx;
		// ゲージのサイズを揃える
		CguiStgGauge gai;
		gai=_childInfo[(int)eChild.gauge_hp].gui as CguiStgGauge;
		gai.SetSize(190.0f);
		gai=_childInfo[(int)eChild.gauge_def].gui as CguiStgGauge;
		gai.SetSize(190.0f);
		gai=_childInfo[(int)eChild.gauge_speed].gui as CguiStgGauge;
		gai.SetSize(190.0f);
		gai=_childInfo[(int)eChild.gauge_atc].gui as CguiStgGauge;
		// The HP, defense and speed gauges share a width of 190; the attack gauge is 450 wide.
		gai.SetSize(450.0f);
		

		// テキスト設定
		for( idx=0; idx<(int)eFont.num; ++idx)
		{
			// The loop runs to eFont.num, so the font control needs at least eleven font objects.
			CfontObject font = _fontCtrl.GetFontObject(idx);
			switch( idx)
			{
			case (int)eFont.hp:
			case (int)eFont.def:
			case (int)eFont.speed:
			case (int)eFont.atc:
				{
					font.SetFontSize( 18);
					font.SetAnchor( eFontAnchor.ml);
					font.SetColor( Color.white);
					// 縁取り
					font.SetOutline(true);
					 font.SetOutlineOffset(new Vector2(2,2));
					 font.SetOutlineColor(new Color32(28,28,28,255));	 
				}
				break;
			// Name fields are size 20, with a blue outline and a light-blue shadow offset by
			// (2,-2).
			case (int)eFont.atcName:
			case (int)eFont.coopName:
	 		case (int)eFont.skillName:
				{
					font.SetFontSize( 20);
					font.SetAnchor( eFontAnchor.ml);
					font.SetColor( Color.white);
					// 縁取り
					font.SetOutline(true);
					 font.SetOutlineOffset(new Vector2(2,2));
					 font.SetOutlineColor(new Color32(0,34,187,255));	 
					 font.SetShadow(true);
					 font.SetShadowOffset(new Vector2(2,-2));
					 font.SetShadowColor(new Color32(52,149,255,255));	 
				}
				break;	  
			case (int)eFont.coop:
			case (int)eFont.skillSummary1:
			case (int)eFont.skillSummary2:
			case (int)eFont.turn:
				{
					// coop and turn use size 21 and the two summary lines size 16; all four then
					// share the dark outline.
					switch(idx)
					{
					case (int)eFont.coop:		
					case (int)eFont.turn:		
						font.SetFontSize( 21);
						break;
					default:
						font.SetFontSize( 16);		
						break;
					}
					font.SetAnchor( eFontAnchor.ml);
					font.SetColor( Color.white);
					// 縁取り
					font.SetOutline(true);
					 font.SetOutlineOffset(new Vector2(2,2));
					 font.SetOutlineColor(new Color32(28,28,28,255));	 
				}
				break;	  
			}
		}
	}
	//--------------------------------------------------------------------------
	/** @brief 属性値
	 */
	//--------------------------------------------------------------------------
	private void SetElementPos()
	{
		int num=0;
		float ofs=58.0f;
		Vector3 scl=new Vector3(1,1,1);
		if(_eleList!=null)
		{
			bool allNotNull=true;
			for(int cnt=0; cnt<_eleList.Length; ++cnt)
			{
				// Any zero value clears allNotNull, so the row shrinks to 0.8 scale only when all
				// six values are non-zero.
				if( _eleList[cnt]==0) allNotNull=false;
			}
			if(allNotNull)
			{
				scl.x=0.8f;
				scl.y=0.8f;
			}
			for(int idx=0; idx<_eleList.Length; ++idx)
			{
				_childInfo[idx].gui.SetScaleXY(scl);
				if( _eleList[idx]!=0)
				{
					// Visible elements are packed left in index order. Values {5,0,3,0,0,2} put
					// children 0, 2 and 5 at x 0, 58 and 116 and hide children 1, 3 and 4; with
					// all six values non-zero, the step becomes 58 * 0.8 = 46.4.
					_childInfo[idx].gui.SetPositionXY( new Vector3( (float)num*ofs*scl.x, 0,1) );
					num++;
				}
				_childInfo[idx].gui.Hide(_eleList[idx]==0);
			}
		}
	}
}
