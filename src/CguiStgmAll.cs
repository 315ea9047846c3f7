/*
 * Shows one god's details as a horizontally scrolled view of two pages, with four action buttons,
 * two page dots and left and right arrows as fixed children. Open runs Begin once, rewinds to page
 * 0 and refreshes the dots and arrows. Begin registers the buttons and their textures, SetGodData
 * fills the name, info and status children from master data, and the icon setters forward sprites
 * to those children. UpdateScroll lays out the scrolled children from the offset and, when the
 * left-end page changes, calls UpdateMenuIdx, which refreshes the dots and arrows. Run turns a
 * tapped dot into a scroll animation.
 */
using UnityEngine;
using elrinex.entity;

//==============================================================================
/** ゴッドマスター確認
*/
//==============================================================================
public class CguiStgmAll : CguiScrollBase
{
	//! イベント情報
	public enum eBtn
	{
		/// <summary>
		/// Values 0 to 3 follow the same order as btn_close to btn_change, so SetBtnEnable reaches
		/// each child by adding btnStart, and Begin registers each button under this value.
		/// </summary>
		back,		//!< 閉じる
		detail,		//!< 詳細
		training,	//!< 修練
		change,		//!< 変更
	};

	//! 子ユーザイ
	private enum eChild
	{
		name,		//!< 名前
		arrowL,
		arrowR,
		info,		//!< 基本情報
		status,		//!< ステータス
		abi,		//!< アビリティ
		/// <summary>
		/// btnStart is 6 and shares its value with btn_close, so the four buttons are children 6 to
		/// 9.
		/// </summary>
		btnStart,
		btn_close=btnStart,	//!< 戻る
		btn_deta,	//!< 詳細
		btn_str,	//!< 修練
		btn_change,	//!< 変更
		btnEnd,
		/// <summary>
		/// point0 shares the value 10 with btnEnd; the two page dots are children 10 and 11.
		/// </summary>
		point0 = btnEnd,
		point1,
		/// <summary>
		/// Written as a literal 4, which is the number of children from btnStart up to btnEnd (10 -
		/// 6).
		/// </summary>
		btnNum = 4,
	};

	/// <summary>
	/// Number of scroll pages; it also bounds the dot loop in UpdatePoint and the page wrapping in
	/// UpdateScroll.
	/// </summary>
	private const int cSCR_ITEM = 2;
	//--------------------------------------------------------------------------
	// 初期化
	//--------------------------------------------------------------------------
	private bool	_begin;
	/// <summary>
	/// Last flag passed to SetDeckEdit; Begin reapplies it so the change button's label matches it
	/// after setup.
	/// </summary>
	private bool	_edit;

	//--------------------------------------------------------------------------
	/**	@brief	コンストラクタ
	*/
	//--------------------------------------------------------------------------
	public CguiStgmAll()
	{
	}
	//--------------------------------------------------------------------------
	/** @brief 表示する
	*	@param time : 表示にかけるセカンド
	*/
	//--------------------------------------------------------------------------
	public override void Open(float time=0.0f)
	{
		// Begin is guarded by _begin, so opening again does not register the buttons a second
		// time.
		if(_begin==false)Begin();
		base.Open(time);
	 	// Rewinds the scroll to page 0's position on every open, before the dots and arrows are
	 	// refreshed.
	 	Offset = GetHeightToIndexInfo(0);
		UpdateSetInfo();
		UpdatePoint();

	}
	//--------------------------------------------------------------------------
	/**	@brief	初期化
	*/
	//--------------------------------------------------------------------------
	protected override void Init()
	{
		// 矢印は手前
		SetChildPosZ(1,-70);
		// Together with the call above, this gives children 1 and 2 (arrowL and arrowR) a z of -70
		// before base.Init runs.
		SetChildPosZ(2,-70);
		base.Init();

		// 方向
		m_objScrType=CguiScrollBase.eScrollType.horizontal;
		// 縦横列表示数
		m_dispObjRow=1;
		// Each page holds one 650 by 580 object. Start index 4 and end index 5 make status and abi
		// the two scrolled children, both scroll and jump take 0.25 seconds, and the drag start
		// offsets are 80 horizontally and 999999 vertically.
		m_dispObjColumn=1;
		// 一つあたりのサイズ
		m_objSize=new Vector2(650,580);
		// コールバック開始ボタンインデックス
		m_startSetBtn=0;
		// オブジェクトの開始インデックス
		m_startScrChildIdx=4;
		// オブジェクトの終了インデックス
		m_endScrChildIdx=5;
		// オブジェクトの情報が足りなほど、複製して回転する
		m_duplicateChild=true;
		// スクロールの繰り返し
		m_scrRepeat=false;
		// ジャンプ移動のみ
		m_justScroll=true;
		// スクロールの時間
		m_scrPlayTime=0.25f;
		// ジャンプの時間
		m_justPlayTime=0.25f;
		// 押した場所が中央でない時の補正位置
		m_onePowerOfs=50;
		// スクロール開始座標X
		m_scrStartDragOfsX=80;
		// スクロール開始座標Y
		m_scrStartDragOfsY=999999;
	}
	//--------------------------------------------------------------------------
	/**	@brief	初期化後に一番始め呼ばれる関数
	*/
	//--------------------------------------------------------------------------
	protected override void Begin()
	{
		if(_begin==false)
		{
			// The flag is set before base.Begin, so any second call returns at once.
			_begin=true;
			// 親クラス起動
			base.Begin();

			int idx;
			int chi=(int)eChild.btnStart;
			// ボタン数
			_menuCtrl.InitSetBtnNum( (int)eChild.btnNum);
			// ボタン情報
			for(idx=0;idx<(int)eChild.btnNum;++idx)
			{
				// Slot idx gets child btnStart+idx with id idx; for example, slot 2 is btn_str
				// with id 2, which matches eBtn.training.
				_menuCtrl.SetBtnInfo( idx, _childInfo[chi+idx].gui.GetButtonCtrl(), idx);
			}

			InitSetObjectNum(cSCR_ITEM);

			CguiGaBtnDlg btn;
			btn=_childInfo[(int)eChild.btn_close].gui as CguiGaBtnDlg;
			btn.SetTextureButton(CguiGaBtnDlg.eTexture.pink);
			btn.SetTextureMoji(CguiGaBtnDlg.eTexture.close);
			btn=_childInfo[(int)eChild.btn_deta].gui as CguiGaBtnDlg;
			btn.SetTextureButton(CguiGaBtnDlg.eTexture.blue);
			btn.SetTextureMoji(CguiGaBtnDlg.eTexture.detail);
			btn=_childInfo[(int)eChild.btn_change].gui as CguiGaBtnDlg;
			btn.SetTextureButton(CguiGaBtnDlg.eTexture.blue);
			// The change button's label comes from SetDeckEdit using the stored _edit: change
			// while editing, decision otherwise.
			SetDeckEdit(_edit);
			btn=_childInfo[(int)eChild.btn_str].gui as CguiGaBtnDlg;
			btn.SetTextureButton(CguiGaBtnDlg.eTexture.blue);
			btn.SetTextureMoji(CguiGaBtnDlg.eTexture.god_str);
		}
	}
	//--------------------------------------------------------------------------
	/** @brief 編集中か
	*	@param flg : 編集中ならtrue
	*/
	//--------------------------------------------------------------------------
	public void SetDeckEdit( bool flg)
	{
		// Stores the flag first so a later Begin reapplies it, then swaps only the change button's
		// label; it reads _childInfo directly, so that array must already be filled.
		_edit=flg;
		CguiGaBtnDlg btn=_childInfo[(int)eChild.btn_change].gui as CguiGaBtnDlg; 
		if(flg)
		{
			btn.SetTextureMoji(CguiGaBtnDlg.eTexture.change);
		}
		else
		{
			btn.SetTextureMoji(CguiGaBtnDlg.eTexture.decision);
		}
	}

	//--------------------------------------------------------------------------
	/**	@brief	現在のスクロールの位置から、インデックスを取得して更新する
	*/
	//--------------------------------------------------------------------------
	protected override void UpdateMenuIdx()
	{
		// ポイントの更新
		UpdatePoint();
	}
	//--------------------------------------------------------------------------
	/**	@brief	実行
	*/
	//--------------------------------------------------------------------------
	protected override void Run()
	{
		base.Run();

		// 選択
		int idx=GetPushPoint();
		// The view animates only when a dot was tapped and no scroll is running; for example,
		// tapping dot 1 on page 0 scrolls to GetHeightToIndexInfo(1) over m_scrPlayTime.
		if( idx!=-1 && IsScroll()==false)
		{
			SetScrollAnim( GetHeightToIndexInfo( idx), m_scrPlayTime);
		}
	}
	//--------------------------------------------------------------------------
	/** @brief	スクロールで止まっているインデックス
	*	@return index
	*/
	//--------------------------------------------------------------------------
	public int GetScrIdx()
	{
		return GetOfsBtnIdx(Offset);
	}
	//--------------------------------------------------------------------------
	/** @brief	押されたポイント
	*	@return	ポイントのインデックス(なければ-1)
	*/
	//--------------------------------------------------------------------------
	private int GetPushPoint()
	{
		int idx;
		int out_idx=-1;
		// The bound 2 is the dot count, the same value as cSCR_ITEM.
		for( idx=0; idx<2; ++idx)
		{
			int chi=idx+(int)eChild.point0;
			// Returns the first dot whose ChangeButtonState(fix) call reports true, so dot 0 wins
			// if both do, and -1 if neither does.
			if( _childInfo[chi].gui.GetButtonCtrl().ChangeButtonState(eButtonState.fix))
			{
				out_idx=idx;
				break;
			}
		}

		return out_idx;
	}
	//--------------------------------------------------------------------------
	/**	@brief	ポイントの更新
	*/
	//--------------------------------------------------------------------------
	private void UpdatePoint()
	{
		for(int idx=0; idx<cSCR_ITEM; ++idx)
		{
			int chi=idx+(int)eChild.point0;
			CguiCoIcnSelectPoint pnt=_childInfo[chi].gui as CguiCoIcnSelectPoint;
			// Exactly one dot is selected, the one equal to the current page; every other dot is
			// cleared.
			if( idx!=GetScrIdx())pnt.SetSelect(false);
			else  pnt.SetSelect(true);
		}
		// Page 0 hides the left arrow, page 1 hides the right one, and any other index shows both;
		// each shown arrow is also reopened with zero time.
		switch( GetScrIdx())
		{
		case 0:
			// 左消す
			_childInfo[(int)eChild.arrowL].gui.Hide(true);
			_childInfo[(int)eChild.arrowR].gui.Hide(false);
			_childInfo[(int)eChild.arrowR].gui.Open(0);
		break;
		case 1:
			// 右消す
			_childInfo[(int)eChild.arrowL].gui.Hide(false);
			_childInfo[(int)eChild.arrowR].gui.Hide(true);
			_childInfo[(int)eChild.arrowL].gui.Open(0);
		break;
		default:
			// 両方表示
			_childInfo[(int)eChild.arrowL].gui.Hide(false);
			_childInfo[(int)eChild.arrowR].gui.Hide(false);
			_childInfo[(int)eChild.arrowL].gui.Open(0);
			_childInfo[(int)eChild.arrowR].gui.Open(0);
		break;
		}
	}

	//--------------------------------------------------------------------------
	/**	@brief	ゴッドマスター情報
	*	@param param : ゴッド情報
	*/
	//--------------------------------------------------------------------------
	public void SetGodData(CgodParam param)
	{
		string t=string.Empty;

		// ゴッド情報
		CguiStgmGodData god_data=_childInfo[(int)eChild.info].gui as CguiStgmGodData;
		// ステータス情報
		CguiStgmStatus status=_childInfo[(int)eChild.status].gui as CguiStgmStatus;
		// 名前
		CguiStgName name=_childInfo[(int)eChild.name].gui as CguiStgName;

		// Looks up the rarity, both attacks, the god type and the skill from the server master
		// tables, using the IDs in param.
		GodMasterData	master=param.masterData;
		RarityMasterData rm=Cserver.GetMasterRarity(param.godRarityID);
		AttackMasterData am=Cserver.GetMasterAttack(param.strID);
		AttackMasterData coop=Cserver.GetMasterAttack(param.coopStrID);
		GodTypeMasterData gtm=Cserver.GetMasterGodType(master.type);
		SkillMasterData stm=Cserver.GetMasterSkill(param.skillID);
		var el=Cserver.GetMasterElementSimple(false);
		
		// 上昇HP
		int adHp =	param.addAbilityHp;
		int god_hp=	param.godHp;
		// 上昇防護
		int adDef=	param.addAbilityDef;
		int god_def=param.godDef;
		// 上昇速さ
		float adSpd=	param.addAbilitySpeed;
		float god_spd=	param.godSpeed;
		// 上昇2射攻撃
		int adMStr=	(int)(param.addAbilityStr*0.2f);
		int god_str=param.godStr;
		// 上昇大技
		int adCStr=		param.addAbilityCoopStr;
		int god_coop=	param.godCoopStr;

		// 名前
		name.SetText( CguiStgName.eFont.name, master.name);
		name.SetText( CguiStgName.eFont.kana, master.kana);
		// The stars are drawn red when master.evolBeforeId is non-zero, and normal otherwise.
		name.SetRare( rm.starNum);
		{
			// ★赤かどうか
			if( master.evolBeforeId!=0)
			{
				name.SetRareRed(true);
			}
			else
			{
				name.SetRareRed(false);
			}
		}
		// ゴッド情報
		god_data.SetGodData( rm.starNum, param.lv);
		// 動きの種類
		god_data.SetMoveType(master.moveType);

		// ステータス情報
		// HP

		if( adHp>0)
		{
			// The bonus appears in brackets only when it is positive; godHp 1200 with addAbilityHp
			// 300 gives 1200(+300), otherwise only the base value is shown.
			t=god_hp+"(+"+adHp+")";
		}
		else
		{
			t=god_hp.ToString();
		}
		status.SetText( CguiStgmStatus.eFont.hp, t);
		// Each gauge is filled against a fixed maximum: 18750 for HP, 187 for defense, 5760 for
		// speed and 7500 for attack.
		status.SetGauge( CguiStgmStatus.eGauge.hp, god_hp, 18750.0f);

		// 防護
		if( adDef>0)
		{
			t=god_def+"(+"+adDef+")";
		}
		else
		{
			t=god_def.ToString();
		}
		status.SetText( CguiStgmStatus.eFont.def, t);
		status.SetGauge( CguiStgmStatus.eGauge.def, god_def, 187.0f);

		// 速さ
		if( adSpd>0)
		{
			t=god_spd+"(+"+adSpd+")";
		}
		else
		{
			t=god_spd.ToString();
		}
		status.SetText( CguiStgmStatus.eFont.speed, t);
		status.SetGauge( CguiStgmStatus.eGauge.speed, god_spd, 5760.0f);

		// 2射攻撃
		if( adMStr>0)
		{
			// The attack text joins the base strength, master text 177 and the attack's hitNum,
			// and appends the bonus when it is positive.
			t=god_str+Cserver.GetMasterTextText(177)+am.hitNum+"(+"+adMStr+")";
		}
		else
		{
			t=god_str+Cserver.GetMasterTextText(177)+am.hitNum;
		}
		status.SetText( CguiStgmStatus.eFont.atcName, am.name);
		status.SetText( CguiStgmStatus.eFont.atc, t);
		status.SetGauge( CguiStgmStatus.eGauge.str, god_str, 7500.0f);

		// だいわざ攻撃
		if( adCStr>0)
		{
			t=god_coop+Cserver.GetMasterTextText(177)+coop.hitNum+"(+"+adCStr+")";
		}
		else
		{
			t=god_coop.ToString()+Cserver.GetMasterTextText(177)+coop.hitNum;
		}
		// だいわざ名前
		status.SetText( CguiStgmStatus.eFont.coopName, coop.name);
		// だいわざ攻撃
		status.SetText( CguiStgmStatus.eFont.coop, t);
		// とくぎ名前
		status.SetText( CguiStgmStatus.eFont.skillName, stm.name);
		// ターン数
		status.SetText( CguiStgmStatus.eFont.turn, stm.turnNum.ToString());
		// とくぎ概要
		string[] summary=null;
		{
			// A null or empty description leaves summary null; otherwise the description is split
			// into lines with empty entries dropped.
			if( !string.IsNullOrEmpty(stm.description))
				Cstring.SplitCodeNewLine( out summary, stm.description, System.StringSplitOptions.RemoveEmptyEntries);
		}
		// Only the first two lines are shown, and a missing line is written as an empty string so
		// old text is cleared; any third line onward is ignored.
		if( summary!=null && summary.Length>0)
		{
			status.SetText( CguiStgmStatus.eFont.skillSummary1,summary[0]);
			if( summary.Length>1)
			{
				status.SetText( CguiStgmStatus.eFont.skillSummary2,summary[1]);
			}
			else
			{
				status.SetText( CguiStgmStatus.eFont.skillSummary2,string.Empty);
			}
		}
		else
		{
			status.SetText( CguiStgmStatus.eFont.skillSummary1,string.Empty);
			status.SetText( CguiStgmStatus.eFont.skillSummary2,string.Empty);
		}

		// エメラ数、橙値、種類
		god_data.SetGemNum( param.gemSlot);
		god_data.SetVirtue( param.virtue);
		god_data.SetType( gtm.name);
		// Copies param.element into a new array, so AddElementValue works on the copy rather than
		// on param.element.
		int[] nows=new int[param.element.Length];
		for( int i=0; i<nows.Length; ++i)
		{
			nows[i]=param.element[i];
		}
		CabilityManager.AddElementValue( nows, param.abilityID,false);
		// The loop runs to the element master count, not to nows.Length, so param.element must
		// have at least el.Count entries.
		for( int i=0; i<el.Count; ++i)
		{
			status.SetMEleVal( i, nows[i]);
		}
	}
	//--------------------------------------------------------------------------
	/**	@brief	スクロール更新
	*	@params offset : スクロール位置
	*	@params forcin : 強制更新
	*/
	//--------------------------------------------------------------------------
	protected override void UpdateScroll(float offset, bool forcin=false)
	{
		// doIdxUp becomes true when the left-end page differs from the previous m_leftEndIdx, or
		// when forcin is set; it then triggers UpdateMenuIdx after layout.
		bool doIdxUp=false;
		int idx;
		int scrIdx=0;
		int dispIdx=0;
		float addMove=0.0f;
		// 基準位置
		Vector3 pos=m_initObjPos;

		// 左端のインデックス
		scrIdx=GetOfsBtnIdx(offset);
		// 左端の情報
		float firstHeight=GetHeightToIndexInfo(scrIdx);
		// 移動量
		addMove=offset;
		
		// 位置調整
		if( m_objScrType==CguiScrollBase.eScrollType.horizontal)
		{
			// The base position moves left by the offset for a horizontal scroll, or up for a
			// vertical one; each child is then placed relative to it.
			pos.x-=addMove;
		}
		else
		{
			pos.y+=addMove;
		}
		// ちゃいるど
		for( idx=0; idx<=(m_endScrChildIdx-m_startScrChildIdx); ++idx)
		{
			// The loop covers children 4 and 5 (idx 0 and 1); each is placed at page scrIdx+idx by
			// the distance between that page's position and the left-end page's position.
			Vector3 cPos=pos;
			float height=0.0f;

			// スクロールインデックス
			dispIdx=scrIdx+idx;
			// まったく別の要素が入っているならアップデートフラグ
			if( IsDifferentMenuIdx(m_leftEndIdx,scrIdx) || forcin)
			{
				doIdxUp=true;
			}
			float btnHeight=GetHeightToIndexInfo(dispIdx);

			height=btnHeight-firstHeight;
			
			if( m_objScrType==CguiScrollBase.eScrollType.horizontal)
			{
				cPos.x+=height;
			}
			else
			{
				cPos.y-=height;
			}

			// 画像ナンバー
			if( dispIdx<0 || dispIdx>=cSCR_ITEM)
			{
				// Wraps page numbers into 0..1. C# remainder keeps the sign, so -1 gives cSCR_ITEM
				// + (-1) = 1 and -2 gives 0, while 2 gives 0 and 3 gives 1.
				if( dispIdx<0)
				{
					if( dispIdx%2==0) dispIdx=0;
					else dispIdx=cSCR_ITEM+(dispIdx%2);
				}
				else if( dispIdx>=cSCR_ITEM)
				{
					dispIdx%=cSCR_ITEM;
				}
			}
			
			// 標準繰り返し
			if( m_duplicateChild)
			{
				// 列方向のずらし
				if( m_objScrType==CguiScrollBase.eScrollType.vertical)
				{
					// With m_dispObjColumn set to 1, idx % 1 is always 0, so the column shift here
					// and in the horizontal branch adds nothing.
					cPos.x+=(_objectInfo[dispIdx].size.x*(idx%m_dispObjColumn));
				}
				else
				{
					cPos.y-=(_objectInfo[dispIdx].size.y*(idx%m_dispObjColumn));
				}
			}
			// Keeps the child's current z, so its depth survives repositioning.
			cPos.z=_childInfo[idx+m_startScrChildIdx].gui.GetPosition().z;
			_childInfo[idx+m_startScrChildIdx].gui.SetPosition(cPos);
			_childInfo[idx+m_startScrChildIdx].gui.UpdateTransform();


			// m_startSetBtn is 0, so this offset is zero and colours are updated against pos
			// itself.
			Vector3 scrBtnOfs=new Vector3( m_objSize.x*m_startSetBtn, m_objSize.y*m_startSetBtn, 0);
			// 色を更新
			UpdateChildColor(idx+m_startScrChildIdx,pos-scrBtnOfs);
		}
		// 現在のインデックスを変える
		m_leftEndIdx=scrIdx;
		// m_leftEndIdx is updated only after the loop, so the comparison inside the loop sees the
		// previous left-end page.
		if( doIdxUp==true)
		{
			UpdateMenuIdx();
		}
		if( m_scrBar!=null)
		{
			// The rate offset / m_scrollMax is computed only when m_scrollMax is above 0;
			// otherwise the bar is disabled, which avoids dividing by zero.
			if( m_scrollMax>0)
			{
				m_scrBar.SetScrollRate( offset/m_scrollMax, false);
				m_scrBar.SetEnabled(true);
			}
			else
			{
				m_scrBar.SetEnabled(false);
			}
		}
	}

	//--------------------------------------------------------------------------
	/**	@brief	アビリティ取得
	*/
	//--------------------------------------------------------------------------
	public CguiStgmAbility GetAbiClass()
	{
		return _childInfo[(int)eChild.abi].gui as CguiStgmAbility;
	}

	//--------------------------------------------------------------------------
	/**	@brief	子情報
	*/
	//--------------------------------------------------------------------------
	public void SetGemIcon( int idx, Sprite icon, long gemId)
	{
		// These setters only forward to the info, status or name child picked by eChild; each
		// casts with as and calls the result directly.
		CguiStgmGodData god_data=_childInfo[(int)eChild.info].gui as CguiStgmGodData;
		god_data.SetGemIcon( idx, icon, gemId);
	}
	public void SetValidIcon( int idx, Sprite icon)
	{
		CguiStgmGodData god_data=_childInfo[(int)eChild.info].gui as CguiStgmGodData;
		god_data.SetValidIcon( idx, icon);
	}
	public void SetGodIcon(Sprite icon, int godId)
	{
		CguiStgmGodData god_data=_childInfo[(int)eChild.info].gui as CguiStgmGodData;
		god_data.SetGodIcon( icon, godId);
	}
	public void SetGodElement(Sprite icon)
	{
		CguiStgmGodData god_data=_childInfo[(int)eChild.info].gui as CguiStgmGodData;
		god_data.SetGodElement( icon);
	}
	public void SetMShotIcon( Sprite icon)
	{
		CguiStgmStatus status=_childInfo[(int)eChild.status].gui as CguiStgmStatus;
		status.SetMShotIcon( icon);
	}
	public void SetCShotIcon( Sprite icon)
	{
		CguiStgmStatus status=_childInfo[(int)eChild.status].gui as CguiStgmStatus;
		status.SetCShotIcon( icon);
	}
	public void SetElementIcon( int idx, Sprite icon)
	{
		CguiStgmStatus status=_childInfo[(int)eChild.status].gui as CguiStgmStatus;
		status.SetEleIcon( idx, icon);
	}
	public void SetNameEle( Sprite board)
	{
		CguiStgName name=_childInfo[(int)eChild.name].gui as CguiStgName;
		name.SetBoard( board);
	}
	//--------------------------------------------------------------------------
	/**	@brief	ボタン有効無効
	*/
	//--------------------------------------------------------------------------
	public void SetBtnEnable(eBtn btn, bool flg)
	{
		// Adding btnStart to the eBtn value gives the child; for example, eBtn.change (3) maps to
		// child 9, btn_change.
		_childInfo[(int)btn+(int)eChild.btnStart].gui.GetButtonCtrl().SetBtnEnable(flg);
	}
	//--------------------------------------------------------------------------
	/**	@brief	わざ詳細を長押し
	*	@return	押したとこ
	*/
	//--------------------------------------------------------------------------
	public int GetShotPress()
	{
		int ret=-1;
		CguiStgmStatus cgui=_childInfo[(int)eChild.status].gui as CguiStgmStatus;
		// Reports the long-pressed button of the status child, whose slots 0 and 1 are the main
		// and coop shot buttons.
		ret=cgui.GetMenuCtrl().GetLongPressBtn();
		return ret;
	}
	//--------------------------------------------------------------------------
	/**	@brief	ゴッド種類を長押し
	*	@return	押したとこ
	*/
	//--------------------------------------------------------------------------
	public int GetMovePress()
	{
		int ret=-1;
		CguiStgmGodData god_data=_childInfo[(int)eChild.info].gui as CguiStgmGodData;
		// Does the same for the info child, where slot 0 is the move-type icon and slots 1 to 10
		// are the gem slots.
		ret=god_data.GetMenuCtrl().GetLongPressBtn();
		return ret;
	}
}
