/*
 * Loads, fills in and releases the icon sprites that a deck screen shows for each unit's god and
 * character: portraits, element marks, main and co-op attack icons, and kind (rui) icons.
 * LoadDeckIcon and the per-god and per-character load helpers queue resources through
 * CresourceManager. The Setting methods later read whatever has finished loading into a
 * CguiDspDeckAll view, and CalcSettingIcon fills slots that were still empty once their loads
 * complete. UnloadDeckIcon and its helpers release the same resource IDs the loads requested, so
 * each load and unload pair must pick IDs the same way. The flow value and IsExceptionPrevConfirm
 * decide how many decks are handled and whether the fourth unit slot is included.
 */
using UnityEngine;

using elrinex.entity;


/// <summary>
/// Holds only static methods; the state they work on lives in CdeckStatus, CgameStatus,
/// CresourceManager and the view passed in.
/// </summary>
public class CloadDeckIcon
{
	//@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@
	//	アイコンデータ読み込み
	//@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@
	
	//----------------------------------------
	//	デッキで使用するアイコンファイルの読み込み
	//----------------------------------------
	public static void LoadDeckIcon( eFlowList useFlow, bool loadFile = true )
	{
		int ii, jj;
		int deckMax = CdeckStatus.GetDeckCount();
		for ( ii=0; ii<deckMax; ++ii ) {
			int deckIdx = ii;
			// Every load here is requested asynchronously, so the readers check IsEnd before using
			// most of the results.
			bool async = true;
			// The two loadFile modes split the decks between two calls. With true, only the first
			// pass runs, and it loads the current battle deck CgameStatus.deckNo. With false, that
			// pass is skipped and each other pass loads its own deck, except the pass equal to
			// deckNo, which loads deck 0 instead. Example with five decks and deckNo 2: true loads
			// deck 2, and false loads decks 1, 0, 3 and 4, so the two calls together cover every
			// deck once.
			if ( deckIdx == 0 ) {
				//	0番のデッキの場合は戦闘用デッキなのでloadFileで処理を変更
				if ( !loadFile ) {
					continue;
				}
				deckIdx = CgameStatus.deckNo;
			}
			else {
				if ( loadFile ) {
					continue;
				}
				if ( deckIdx == CgameStatus.deckNo ) {
					deckIdx = 0;
				}
			}
			Cdeck deck = CdeckStatus.GetDeck(deckIdx);
			//	４体のキャラについて確認
			for ( jj=0; jj<deck.units.Length; ++jj ) {
				
				// Slot index 3 is skipped unless the flow is ikesu_confirm, so other screens load
				// only the first three units.
				if (useFlow != eFlowList.ikesu_confirm					&&jj == 3){
						continue;
				}
				
				Cunit unit = deck.units[jj];
				// Empty slots and units missing either their god or character data are skipped
				// entirely.
				if ( unit == null || unit.gp == null || unit.cp == null ) {
					continue;
				}
				//	神アイコン
				LoadDeckIconGod( unit.gp, async );
				//	キャプチャアイコン（キャラアイコン）
				LoadDeckIconChara( unit.cp, async );
			}
		}
	}
	//　神アイコン読み込み
	public static void LoadDeckIconGod( CgodParam gp, bool async )
	{
		if ( gp == null ) {
			return;
		}
		
		// Queues the god portrait and the first resource of its element. It also queues the main
		// and co-op attack icons when their resource ID is non-zero, and the second icon file of
		// each kind in ruiList; kinds with fewer than two icon files add nothing.
		CresourceManager.Instance.Load( gp.res_icon, async );
		ElementMasterData elem = Cserver.GetMasterElement( gp.elementID );
		if ( elem != null && elem.resourceId != null ) {
			CresourceManager.Instance.Load( (int)elem.resourceId[0], async );
		}
		
		
		AttackMasterData atk01 = Cserver.GetMasterAttack( gp.strID );
		AttackMasterData atk02 = Cserver.GetMasterAttack( gp.coopStrID );
		if ( atk01 != null && atk01.gameResourceId != 0 ) {
			CresourceManager.Instance.Load( (int)atk01.gameResourceId, async );
		}
		if ( atk02 != null && atk02.gameResourceId != 0 ) {
			CresourceManager.Instance.Load( (int)atk02.gameResourceId, async );
		}
		long[] ruiList = gp.ruiList;
		for ( int ii=0; ii<ruiList.Length; ++ii ) {
			KindMasterData kinds = Cserver.GetMasterKind( ruiList[ii] );
			if ( kinds != null && kinds.iconFileId.Length >= 2 ) {
				CresourceManager.Instance.Load( (int)kinds.iconFileId[1], async );
			}
		}
	}
	//	キャラアイコン読み込み
	public static void LoadDeckIconChara( CcharaParam cp, bool async )
	{
		if ( cp == null ) {
			return;
		}
		// Characters load only their portrait and the first resource of their element; attack and
		// kind icons come from the god side alone.
		CresourceManager.Instance.Load( cp.res_icon, async );
		ElementMasterData elem = Cserver.GetMasterElement( cp.elementID );
		if ( elem != null && elem.resourceId != null ) {
			CresourceManager.Instance.Load( (int)elem.resourceId[0], async );
		}
	}
	
	
	//	使用したアイコンファイルのアンロード
	//	全体取り込みアンロードは破綻する可能性があるので取り込んだリストを保持して
	//	　アイコンを使用する度にロードアンロードを発生させる方式に切り替えます
	public static void UnloadDeckIcon( eFlowList useFlow )
	{
		// Nothing is released when no resource manager exists.
		if ( CresourceManager.Instance != null ) {
			int ii, jj;
			int deckMax = CdeckStatus.GetDeckCount();
			for ( ii=0; ii<deckMax; ++ii ) {
				// ikesu_confirm skips every deck, so that flow unloads nothing here. deck_edit
				// reached after that confirm screen releases only the current deck
				// CgameStatus.deckNo, matching the single row SettingAllDeckInfo builds in that
				// case. Other flows release every deck.
				if ( useFlow == eFlowList.ikesu_confirm
				|| ( useFlow == eFlowList.deck_edit && IsExceptionPrevConfirm() && ii != CgameStatus.deckNo ) ) {
					continue;
				}
				Cdeck deck = CdeckStatus.GetDeck(ii);
				
				//	４体のキャラについて確認
				for ( jj=0; jj<deck.units.Length; ++jj ) {
					
					// Because the ikesu_confirm flow never reaches this loop, this test always
					// holds, and slot 3 is never released by this loop.
					if ( useFlow != eFlowList.ikesu_confirm
						&& jj == 3){
						continue;
					}
						
					Cunit unit = deck.units[jj];
					if ( unit == null || unit.gp == null || unit.cp == null ) {
						continue;
					}
					// Releases the same IDs LoadDeckIconGod and LoadDeckIconChara request for this
					// unit, including both the god and the character element resources.
					CresourceManager.Instance.Unload( unit.cp.res_icon, true );
					CresourceManager.Instance.Unload( unit.gp.res_icon, true );
					ElementMasterData elem = Cserver.GetMasterElement( unit.gp.elementID );
					if ( elem != null && elem.resourceId != null ) {
						CresourceManager.Instance.Unload( (int)elem.resourceId[0], true );
					}
					elem = Cserver.GetMasterElement( unit.cp.elementID );
					if ( elem != null && elem.resourceId != null ) {
						CresourceManager.Instance.Unload( (int)elem.resourceId[0], true );
					}
					AttackMasterData atk01 = Cserver.GetMasterAttack( unit.gp.strID );
					AttackMasterData atk02 = Cserver.GetMasterAttack( unit.gp.coopStrID );
					if ( atk01 != null && atk01.gameResourceId != 0 ) {
						CresourceManager.Instance.Unload( (int)atk01.gameResourceId, true );
					}
					if ( atk02 != null && atk02.gameResourceId != 0 ) {
						CresourceManager.Instance.Unload( (int)atk02.gameResourceId, true );
					}
					long[] ruiList = unit.gp.ruiList;
					for ( int kk=0; kk<ruiList.Length; ++kk ) {
						KindMasterData kinds = Cserver.GetMasterKind( ruiList[kk] );
						if ( kinds != null && kinds.iconFileId.Length >= 2 ) {
							CresourceManager.Instance.Unload( (int)kinds.iconFileId[1], true );
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Mirror of LoadDeckIconGod that releases the god portrait, its element, both attack icons and
	/// the kind icons by the same ID rules, so the two must change together.
	/// </summary>
	public static void UnloadDeckIconGod( CgodParam gp )
	{
		if ( gp == null ) {
			return;
		}
		CresourceManager.Instance.Unload( gp.res_icon, true );
		ElementMasterData elem = Cserver.GetMasterElement( gp.elementID );
		if ( elem != null && elem.resourceId != null ) {
			CresourceManager.Instance.Unload( (int)elem.resourceId[0], true );
		}
		
		
		AttackMasterData atk01 = Cserver.GetMasterAttack( gp.strID );
		AttackMasterData atk02 = Cserver.GetMasterAttack( gp.coopStrID );
		if ( atk01 != null && atk01.gameResourceId != 0 ) {
			CresourceManager.Instance.Unload( (int)atk01.gameResourceId, true );
		}
		if ( atk02 != null && atk02.gameResourceId != 0 ) {
			CresourceManager.Instance.Unload( (int)atk02.gameResourceId, true );
		}
		long[] ruiList = gp.ruiList;
		for ( int ii=0; ii<ruiList.Length; ++ii ) {
			KindMasterData kinds = Cserver.GetMasterKind( ruiList[ii] );
			if ( kinds != null && kinds.iconFileId.Length >= 2 ) {
				CresourceManager.Instance.Unload( (int)kinds.iconFileId[1], true );
			}
		}
		
	}
	
	/// <summary>
	/// Mirror of LoadDeckIconChara that releases one character's portrait and element resource.
	/// </summary>
	public static void UnloadDeckIconChara( CcharaParam cp )
	{
		if ( cp == null ) {
			return;
		}
		
		CresourceManager.Instance.Unload( cp.res_icon, true );
		ElementMasterData elem = Cserver.GetMasterElement( cp.elementID );
		if ( elem != null && elem.resourceId != null ) {
			CresourceManager.Instance.Unload( (int)elem.resourceId[0], true );
		}
	}
	
	//@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@
	//	アイコン情報設定
	//@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@
	
	//	読み込み済みのものからセット
	public static void SettingAllDeckInfo( eFlowList useFlow, CguiDspDeckAll all
		, long[] itemID = null, int[] itemQuantity = null ) {
		
		int ii;
		int count = CdeckStatus.GetDeckCount();
		// For the confirm screen, and for deck_edit reached after it, only one row is built and it
		// shows the current deck; otherwise there is one row per deck, with row index equal to
		// deck index.
		if ( useFlow == eFlowList.ikesu_confirm
		|| ( useFlow == eFlowList.deck_edit && IsExceptionPrevConfirm() ) ) {
			count = 1;
		}
		float multi = 1.0f;
		// The HP multiplier starts at 1 and adds the consume_hp multiplier of the items passed in,
		// after the previous item selection is cleared and replaced. A result below zero is
		// clamped to 0. Example: a returned value of 0.2 gives 1.2, so 1000 total HP is shown as
		// 1200. Without both arrays the multiplier stays 1.
		if ( CbattleItemManager.Instance != null && itemID != null && itemQuantity != null ) {
			CbattleItemManager.Instance.ClearUseItem();
			CbattleItemManager.Instance.SetUseItem( itemID, itemQuantity );
			multi += CbattleItemManager.Instance.GetTypeUseMulti(CitemBox.eType.consume_hp);
			if ( multi < 0.0f ) {
				multi = 0.0f;
			}
		}
		// The view must be sized to the row count before any row is filled.
		all.InitSetObjectNum( count );
		
		for ( ii=0; ii<count; ++ii ) {
			 
			int deckIdx = ii;
			if ( useFlow == eFlowList.ikesu_confirm
			|| ( useFlow == eFlowList.deck_edit && IsExceptionPrevConfirm() ) ) {
				deckIdx = CgameStatus.deckNo;
			}
			// ii is the view row and deckIdx the deck read; they differ only in the single-row
			// case.
			SettingDeckInfo( useFlow, all, deckIdx, ii, multi );
		}
		
	}
	
	//	デッキ１種類分セットアップ
	public static void SettingDeckInfo( eFlowList useFlow, CguiDspDeckAll all, int deckIdx, int ii, float multi = 1.0f )
	{
		int jj;
		int virtueMax = 0;
		int deckHpTotal = 0;
		// Fills one view row from deck deckIdx. Sprites are taken only from resources available
		// now; parts still loading stay null and can be filled later by CalcSettingIcon, which
		// sets only slots the view reports empty.
		Cdeck deck = CdeckStatus.GetDeck(deckIdx);
		for ( jj=0; jj<deck.units.Length; ++jj ) {
			Cunit unit = deck.units[jj];
			if ( unit == null || unit.gp == null || unit.cp == null ) {
				continue;
			}
			
			// Slot 3 is left unset outside ikesu_confirm, so its HP and virtue are also excluded
			// from the totals below.
			if ( useFlow != eFlowList.ikesu_confirm
				&& jj == 3){
					continue;
			}
			
			RarityMasterData rare = Cserver.GetMasterRarity( unit.gp.godRarityID );
			// A missing rarity record shows zero stars.
			int rareNum = 0;
			if ( rare != null ) {
				rareNum = rare.starNum;
			}
			
			ElementMasterData elemChara = Cserver.GetMasterElement( unit.cp.elementID );
			ElementMasterData elemGod = Cserver.GetMasterElement( unit.gp.elementID );
			Sprite sprChara = null;
			Sprite sprGod = null;
			// The character's portrait goes into sprGod and the character's element icon into
			// sprChara; each is set only once IsEnd reports its load finished.
			if ( CresourceManager.Instance.IsEnd(unit.cp.res_icon) ) {
				sprGod = CresourceManager.Instance.GetAsset( unit.cp.res_icon ) as Sprite;
			}
			if ( elemChara != null && elemChara.resourceId.Length > 0 && CresourceManager.Instance.IsEnd((int)elemChara.resourceId[0]) ) {
				sprChara = CresourceManager.Instance.GetAsset( (int)elemChara.resourceId[0] ) as Sprite;
			}
			// The match flag is true when the character and god share any element number.
			all.SetDeckCharaInfo( ii, jj, unit.cp.charaID, unit.cp.lv, sprGod, sprChara
			, IsHaveSameElement( elemChara, elemGod ) );
			

			// The same two variables now carry the god's portrait and the god's element icon,
			// again only once loaded.
			Sprite sprGod02 = null;
			if ( CresourceManager.Instance.IsEnd(unit.gp.res_icon) ) {
				sprGod02 = CresourceManager.Instance.GetAsset( unit.gp.res_icon ) as Sprite;
			}
			sprChara = null;
			if ( elemGod != null && elemGod.resourceId.Length > 0 && CresourceManager.Instance.IsEnd((int)elemGod.resourceId[0]) ) {
				sprChara = CresourceManager.Instance.GetAsset( (int)elemGod.resourceId[0] ) as Sprite;
			}
			all.SetDeckGodInfo( ii, jj, unit.gp.lv, rareNum, sprGod02, sprChara, unit.gp.godID );
			
			
			AttackMasterData atk01 = Cserver.GetMasterAttack( unit.gp.strID );
			AttackMasterData atk02 = Cserver.GetMasterAttack( unit.gp.coopStrID );
			SkillMasterData skill = Cserver.GetMasterSkill( unit.gp.skillID );
			
			int hit01 = unit.gp.strHitNum;
			int hit02 = unit.gp.coopStrHitNum;

			// The attack shown is the god's strength plus the character's strength spread over the
			// hit count, using integer division. Example: godStr 100, charaStr 250 and three hits
			// give 100 + 83 = 183. The co-op value is built the same way.
			int atk = unit.gp.godStr + unit.cp.charaStr / hit01;
			int atkCoop = unit.gp.godCoopStr + unit.cp.charaCoopStr / hit02;
			
			Sprite spr01 = null;
			Sprite spr02 = null;
			long[] ruiList = unit.gp.ruiList;
			Sprite[] ruiSpr = null;
			string skillName = null;
			
			// Attack icons are fetched without an IsEnd check, so the sprite is whatever GetAsset
			// returns at this moment.
			if ( atk01 != null && atk01.gameResourceId != 0 ) {
				spr01 = CresourceManager.Instance.GetAsset( (int)atk01.gameResourceId ) as Sprite;
			}
			if ( atk02 != null && atk02.gameResourceId != 0 ) {
				spr02 = CresourceManager.Instance.GetAsset( (int)atk02.gameResourceId ) as Sprite;
			}
			// Kind icons are all-or-nothing. A kind whose record exists but whose sprite is
			// missing stops the scan, and the whole set is not sent. Kinds without a record leave
			// a null entry but do not stop the scan. An empty ruiList sends a null array.
			bool isRuiFin = true;
			if ( ruiList.Length > 0 ) {
				ruiSpr = new Sprite[ruiList.Length];
				for ( int kk=0; kk<ruiList.Length; ++kk ) {
					KindMasterData kindData = Cserver.GetMasterKind( ruiList[kk] );
					if ( kindData != null ) {
						if ( kindData.iconFileId.Length >= 2 ) {
							ruiSpr[kk] = CresourceManager.Instance.GetAsset( (int)kindData.iconFileId[1] ) as Sprite;
						}
						if ( ruiSpr[kk] == null ) {
							isRuiFin = false;
							break;
						}
					}
				}
			}
			if ( skill != null ) {
				skillName = skill.name;
			}
			
			
			all.SetDeckAttackInfo02( ii, jj, atk, atkCoop, hit01, hit02, skillName
				, unit.gp.godSpeed, unit.gp.virtue, unit.gp.reflect );
			all.SetAtkMainIcon( ii, jj, spr01 );
			all.SetAtkSubIcon( ii, jj, spr02 );
			if ( isRuiFin ) {
				all.SetGodRuiIcon( ii, jj, ruiSpr );
			}
			
			
			// Deck HP sums god and character HP over the counted units, while virtue keeps the
			// largest single value.
			deckHpTotal += unit.gp.godHp + unit.cp.charaHp;
			if ( unit.gp.virtue > virtueMax ) {
				virtueMax = unit.gp.virtue;
			}
			
		}
		bool isMain = false;
		// The row is marked main when the deck read is the user's main deck.
		if ( deckIdx == CuserStatus.GetUserData().mainDeck ) {
			isMain = true;
		}
		// Rounds half up for non-negative totals. Example: 1234 × 1.1 = 1357.4, plus 0.5 gives
		// 1357.9, truncated to 1357.
		deckHpTotal = (int)( deckHpTotal * multi + 0.5 );
		all.SetDeckInfo02( ii, deck.teamName, isMain, deckHpTotal, virtueMax );
	}
	

	//	ランキング用闘魂等設定
	public static void SettingRankingDeckInfo( CguiDspDeckAll all, int setDeckIdx
		, CgodParam[] gp, CcharaParam[] cp, string deckName, float multi = 1.0f ) {
		
		int virtueMax = 0;
		int deckHpTotal = 0;
		// Fills a row the same way as SettingDeckInfo, but from parallel god and character arrays
		// instead of a stored deck. Rows outside 0 to 9 and null or mismatched arrays are ignored.
		// Every array entry is used with no slot-3 skip, and the row is never marked main.
		if( setDeckIdx < 0 || setDeckIdx >= 10 ) {
			return;
		}
		if( gp == null || cp == null || gp.Length != cp.Length ) {
			return;
		}
		// Array entries are read without a null check, so each gp and cp element must be set.
		for( int charaIdx = 0; charaIdx < gp.Length; charaIdx++ ) {
			RarityMasterData rare = Cserver.GetMasterRarity( gp[charaIdx].godRarityID );
			int rareNum = 0;
			if ( rare != null ) {
				rareNum = rare.starNum;
			}

			ElementMasterData elemChara = Cserver.GetMasterElement( cp[charaIdx].elementID );
			ElementMasterData elemGod = Cserver.GetMasterElement( gp[charaIdx].elementID );
			Sprite sprChara = null;
			Sprite sprGod = null;
			if ( CresourceManager.Instance.IsEnd(cp[charaIdx].res_icon) ) {
				sprGod = CresourceManager.Instance.GetAsset( cp[charaIdx].res_icon ) as Sprite;
			}
			if ( elemChara != null && elemChara.resourceId.Length > 0 && CresourceManager.Instance.IsEnd((int)elemChara.resourceId[0]) ) {
				sprChara = CresourceManager.Instance.GetAsset( (int)elemChara.resourceId[0] ) as Sprite;
			}
			all.SetDeckCharaInfo( setDeckIdx, charaIdx, cp[charaIdx].charaID, cp[charaIdx].lv, sprGod, sprChara
			, IsHaveSameElement( elemChara, elemGod ) );
			
			
			Sprite sprGod02 = null;
			if ( CresourceManager.Instance.IsEnd(gp[charaIdx].res_icon) ) {
				sprGod02 = CresourceManager.Instance.GetAsset( gp[charaIdx].res_icon ) as Sprite;
			}
			sprChara = null;
			if ( elemGod != null && elemGod.resourceId.Length > 0 && CresourceManager.Instance.IsEnd((int)elemGod.resourceId[0]) ) {
				sprChara = CresourceManager.Instance.GetAsset( (int)elemGod.resourceId[0] ) as Sprite;
			}
			all.SetDeckGodInfo( setDeckIdx, charaIdx, gp[charaIdx].lv, rareNum, sprGod02, sprChara, gp[charaIdx].godID );
			
			
			AttackMasterData atk01 = Cserver.GetMasterAttack( gp[charaIdx].strID );
			AttackMasterData atk02 = Cserver.GetMasterAttack( gp[charaIdx].coopStrID );
			SkillMasterData skill = Cserver.GetMasterSkill( gp[charaIdx].skillID );
			
			int hit01 = gp[charaIdx].strHitNum;
			int hit02 = gp[charaIdx].coopStrHitNum;

			int atk = gp[charaIdx].godStr + cp[charaIdx].charaStr / hit01;
			int atkCoop = gp[charaIdx].godCoopStr + cp[charaIdx].charaCoopStr / hit02;
			
			Sprite spr01 = null;
			Sprite spr02 = null;
			long[] ruiList = gp[charaIdx].ruiList;
			Sprite[] ruiSpr = null;
			string skillName = null;
			
			if ( atk01 != null && atk01.gameResourceId != 0 ) {
				spr01 = CresourceManager.Instance.GetAsset( (int)atk01.gameResourceId ) as Sprite;
			}
			if ( atk02 != null && atk02.gameResourceId != 0 ) {
				spr02 = CresourceManager.Instance.GetAsset( (int)atk02.gameResourceId ) as Sprite;
			}
			bool isRuiFin = true;
			if ( ruiList.Length > 0 ) {
				ruiSpr = new Sprite[ruiList.Length];
				for ( int kk=0; kk<ruiList.Length; ++kk ) {
					KindMasterData kindData = Cserver.GetMasterKind( ruiList[kk] );
					if ( kindData != null ) {
						if ( kindData.iconFileId.Length >= 2 ) {
							ruiSpr[kk] = CresourceManager.Instance.GetAsset( (int)kindData.iconFileId[1] ) as Sprite;
						}
						if ( ruiSpr[kk] == null ) {
							isRuiFin = false;
							break;
						}
					}
				}
			}
			if ( skill != null ) {
				skillName = skill.name;
			}
			
			
			all.SetDeckAttackInfo02( setDeckIdx, charaIdx, atk, atkCoop, hit01, hit02, skillName
				, gp[charaIdx].godSpeed, gp[charaIdx].virtue, gp[charaIdx].reflect );
			all.SetAtkMainIcon( setDeckIdx, charaIdx, spr01 );
			all.SetAtkSubIcon( setDeckIdx, charaIdx, spr02 );
			if ( isRuiFin ) {
				all.SetGodRuiIcon( setDeckIdx, charaIdx, ruiSpr );
			}
			
			
			deckHpTotal += gp[charaIdx].godHp + cp[charaIdx].charaHp;
			if ( gp[charaIdx].virtue > virtueMax ) {
				virtueMax = gp[charaIdx].virtue;
			}
		}
		// Rounded as in SettingDeckInfo; the multiplier defaults to 1.
		deckHpTotal = (int)(deckHpTotal*multi + 0.5);
		all.SetDeckInfo02( setDeckIdx, deckName, false, deckHpTotal, virtueMax );
	}
	
	//	読み込み完了した予約分から破棄する設定にして読みこまれたアイコンをセット
	public static void CalcSettingIcon( CguiDspDeckAll all, int setDeckIdx, int setCharaIdx, CgodParam gp, CcharaParam cp ) {
		
		// Fills one unit's icons only where the view still reports a slot empty, so calling it
		// again after more loads finish completes the remaining parts without replacing ones
		// already set. The row must be 0 to 9 and the slot 0 to 3.
		if ( setDeckIdx < 0 || setDeckIdx >= 10 ) {
			return;
		}
		if ( setCharaIdx < 0 || setCharaIdx >= 4 ) {
			return;
		}
		if ( gp == null || cp == null ) {
			return;
		}
		
		
		//----------------------------------------
		//	キャラアイコンセット
		//----------------------------------------
		if ( all.IsEmptyIcon( setDeckIdx, setCharaIdx, true )
		  && CresourceManager.Instance.IsEnd(cp.res_icon) ) {
			// Portraits wait for IsEnd before the asset is read.
			all.SetDeckCharaTex( setDeckIdx, setCharaIdx, CresourceManager.Instance.GetAsset( cp.res_icon ) as Sprite );
		}
		//----------------------------------------
		//	神アイコンセット
		//----------------------------------------
		if ( all.IsEmptyIcon( setDeckIdx, setCharaIdx, false )
		  && CresourceManager.Instance.IsEnd(gp.res_icon) ) {
			all.SetDeckGodTex( setDeckIdx, setCharaIdx, CresourceManager.Instance.GetAsset( gp.res_icon ) as Sprite );
		}
		//----------------------------------------
		//	元素アイコンセット（キャラ用）
		//----------------------------------------
		if ( all.IsEmptyElement( setDeckIdx, setCharaIdx, true ) ) {
			// Element and attack icons below are read without an IsEnd check, so GetAsset decides
			// what is set while a load is still running.
			ElementMasterData elem = Cserver.GetMasterElement( cp.elementID );
			if ( elem != null && elem.resourceId != null ) {
				all.SetCharaElementSpr( setDeckIdx, setCharaIdx, CresourceManager.Instance.GetAsset( (int)elem.resourceId[0] ) as Sprite );
			}
		}
		//----------------------------------------
		//	元素アイコンセット（神用）
		//----------------------------------------
		if ( all.IsEmptyElement( setDeckIdx, setCharaIdx, false ) ) {
			ElementMasterData elem = Cserver.GetMasterElement( gp.elementID );
			if ( elem != null && elem.resourceId != null ) {
				all.SetGodElementSpr( setDeckIdx, setCharaIdx, CresourceManager.Instance.GetAsset( (int)elem.resourceId[0] ) as Sprite );
			}
		}
		
		//----------------------------------------
		//	メイン攻撃アイコンセット
		//----------------------------------------
		if ( all.IsEmptyMainAtk( setDeckIdx, setCharaIdx ) ) {
			AttackMasterData atk01 = Cserver.GetMasterAttack( gp.strID );
			if ( atk01 != null && atk01.gameResourceId != 0 ) {
				all.SetAtkMainIcon( setDeckIdx, setCharaIdx, CresourceManager.Instance.GetAsset( (int)atk01.gameResourceId ) as Sprite );
			}
		}
		//----------------------------------------
		//	サブ攻撃アイコンセット
		//----------------------------------------
		if ( all.IsEmptySubAtk( setDeckIdx, setCharaIdx ) ) {
			AttackMasterData atk02 = Cserver.GetMasterAttack( gp.coopStrID );
			if ( atk02 != null && atk02.gameResourceId != 0 ) {
				all.SetAtkSubIcon( setDeckIdx, setCharaIdx, CresourceManager.Instance.GetAsset( (int)atk02.gameResourceId ) as Sprite );
			}
		}
		
		//----------------------------------------
		//	类アイコンセット
		//----------------------------------------
		if ( all.IsEmptyRui( setDeckIdx, setCharaIdx ) ) {
			// Kind icons are set only when every kind with a record has at least two icon files
			// and its second one has finished loading; one failing kind defers the whole set.
			// Kinds without a record are skipped and leave a null entry in the array built below.
			bool isRuiFin = true;
			long[] ruiList = gp.ruiList;
			KindMasterData kindData;
			for ( int ii = 0; ii < ruiList.Length; ++ii ) {
				kindData = Cserver.GetMasterKind( ruiList[ii] );
				if ( kindData != null ) {
					if ( kindData.iconFileId.Length >= 2 ) {
						if ( !CresourceManager.Instance.IsEnd( (int)kindData.iconFileId[1] ) ) {
							isRuiFin = false;
							break;
						}
					}
					else {
						isRuiFin = false;
						break;
					}
				}
			}
			if ( isRuiFin ) {
				Sprite[] spr = new Sprite[ruiList.Length];
				for ( int ii = 0; ii < ruiList.Length; ++ii ) {
					kindData = Cserver.GetMasterKind( ruiList[ii] );
					if ( kindData != null &&  kindData.iconFileId.Length >= 2 ) {
						spr[ii] = CresourceManager.Instance.GetAsset( (int)kindData.iconFileId[1] ) as Sprite;
					}
				}
				all.SetGodRuiIcon( setDeckIdx, setCharaIdx, spr );
			}
		}
	}
	
	//	全取り込み時にアンロードした際にしようしているアイコンをNULLクリア
	public static void CalcClear( CguiDspDeckAll all, int setDeckIdx, int setCharaIdx ) {
		
		// Sets all seven icon parts of one unit to null so the view keeps no sprite from resources
		// that have been unloaded. It uses the same row and slot ranges as CalcSettingIcon.
		if ( setDeckIdx < 0 || setDeckIdx >= 10 ) {
			return;
		}
		if ( setCharaIdx < 0 || setCharaIdx >= 4 ) {
			return;
		}
		all.SetDeckCharaTex( setDeckIdx, setCharaIdx, null );
		all.SetDeckGodTex( setDeckIdx, setCharaIdx, null );
		all.SetCharaElementSpr( setDeckIdx, setCharaIdx, null );
		all.SetGodElementSpr( setDeckIdx, setCharaIdx, null );
		all.SetAtkMainIcon( setDeckIdx, setCharaIdx, null );
		all.SetAtkSubIcon( setDeckIdx, setCharaIdx, null );
		all.SetGodRuiIcon( setDeckIdx, setCharaIdx, null );
		
	}
	
	//	元素が一致してるか確認用
	private static bool IsHaveSameElement( ElementMasterData elem01, ElementMasterData elem02 )
	{
		// True when any element number appears in both lists. Example: {1, 3} and {3} share 3 and
		// return true. A null record, a null list or an empty list gives false.
		if ( elem01 == null || elem01.elementNo == null || elem02 == null || elem02.elementNo == null ) {
			return false;
		}
		int ii, jj;
		bool isSame = false;
		for ( ii=0; ii<elem01.elementNo.Length; ++ii ) {
			for ( jj=0; jj<elem02.elementNo.Length; ++jj ) {
				if ( elem01.elementNo[ii] == elem02.elementNo[jj] ) {
					isSame = true;
					break;
				}
			}
			if ( isSame ) {
				break;
			}
		}
		return isSame;
	}
	
	
	public static bool IsExceptionPrevConfirm()
	{
		// True only when a flow manager exists and its exception-previous flow is ikesu_confirm;
		// with no manager the answer is false.
		bool isExceptionPrevConfirm = false;
		if ( CflowManager.Instance != null && CflowManager.Instance.GetExceptionPrevFlow() == eFlowList.ikesu_confirm ) {
			isExceptionPrevConfirm = true;
		}
		return isExceptionPrevConfirm;
	}

}
