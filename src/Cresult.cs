/*
 * Drives the post-run result screen: it sends the run's outcome to the server, turns the response
 * into reward lists, loads the icons those lists need, lays out the record, reward, mission and
 * character panels, and then steps through them frame by frame. RequestServer snapshots the
 * player's money, experience and rank into _effectValue before sending. SettingServerInfo fills
 * _rewardLists, _keyList and _eventPointList from Cserver.areaResponse, and Setting (reached
 * through Begin) reads all three, so Setting needs both of those to have run first. Run is a state
 * machine over eState; sub-steps are counted in _wait and timed by _time, and SetState resets
 * both. When a failed run brings no rewards, _requestOnly makes LoadFile, Setting and UnloadFile
 * skip the screen and go straight to the end state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using elrinex.entity;

public class Cresult : CflowBase {
	/// <summary>
	/// Phases of Run. Setting enters can, and Run then moves can, record, reward, then mission or
	/// chara, and finally end; non is the value Init leaves before Setting picks a phase.
	/// </summary>
	private enum eState {
		non = -1,
		record = 0,
		reward,
		mission,
		chara,
		friendDlg,
		can,
		end,
	}
	private enum eStateType {
		main = 0,
	}
	/// <summary>
	/// Current phase of Run; change it only through SetState so that _wait, _dlgWait and _time
	/// restart together.
	/// </summary>
	private Cresult.eState	_state;
	/// <summary>
	/// Sub-step counter inside the current phase; each phase treats 0 as "start the panel" and
	/// higher values as later steps, and the chara phase runs it from 0 up to 16.
	/// </summary>
	private byte			_wait;
	/// <summary>
	/// Seconds spent in the current sub-step, added at the very end of Run; the chara phase sets it
	/// negative to time a pause, for example -2 while a cut-in shows.
	/// </summary>
	private float			_time;
	/// <summary>
	/// When true, Run treats the frame time as zero, so _time and every delay built on it stop
	/// advancing.
	/// </summary>
	private bool			_pause;

	/// <summary>
	/// Can animation driver; Setting and the can phase check it for null before using it.
	/// </summary>
	[SerializeField]
	private CresultCanManager		_canManager;
	/// <summary>
	/// Input systems indexed by eInput: main is bound to every panel and scroll to the reward
	/// scroll pad; the end phase disables all of them.
	/// </summary>
	[SerializeField]
	private prironor.ui.CmtUIEventSystem[]	_inputTable;
	/// <summary>
	/// Scroll control that Setting binds to the scroll input system and hands to the reward panel.
	/// </summary>
	[SerializeField]
	private CbuttonCtrl	_scrollPad;

	/// <summary>
	/// Set in Setting when the silver-can coin total reaches the gate's yen value; on a successful
	/// run Run then shows the two celebration effects once the can animation has ended.
	/// </summary>
	private bool	_goodCatch;		// 全コイン獲得

	/// <summary>
	/// Indices of the GUI panels held by _stateMgr[0]; Setting and Run look panels up by these
	/// values.
	/// </summary>
	private enum eGui {
		record = 0,
		reward,
		mission,
		chara,
		friendDlg,
		effMany,
		effKira,
		black,
		cutin,
		num,
	}
	private enum eInput {
		main = 0,
		scroll,
	}

	// リスト型
	private enum eListType {
		/// <summary>
		/// Slots of _rewardLists. With these values initClear is 0, the three missions are 1 to 3,
		/// missionAll is 4, silver (also beginReward) is 5, gold 6, rainbow 7, partsClash 8 and
		/// special 9, so rewardNum is 10 - 5 = 5 and num is 10.
		/// </summary>
		initClear = 0,
		mission01,
		mission02,
		mission03,
		missionAll,
		beginReward,
		silver = beginReward,
		gold,
		rainbow,
		partsClash,
		special,
		endReward,

		rewardNum = endReward - beginReward,
		num = endReward,
	}

	// SE
	private enum eSound {
		/// <summary>
		/// Slots of _seID; num is 1, so one sound handle is tracked.
		/// </summary>
		count = 0,
		num,
	}

	// テクスチャ
	private enum eSprite {
		/// <summary>
		/// Indices into _itemSprite: the three can sprites are 0 to 2, the item block starts at 3,
		/// and itemNum works out to 6 - 3 = 3.
		/// </summary>
		can_kin = 0,
		can_niji,
		can_black,

		beginItem,
		item_hi = beginItem,
		item_ki,
		item_mizu,
		endItem,

		itemNum = endItem - beginItem,
		num = endItem,
	}
	/// <summary>
	/// Sprites indexed by eSprite; Setting picks the can sprite for each reward row from here.
	/// </summary>
	[SerializeField]
	private Sprite[]	_itemSprite;
	/// <summary>
	/// One cut-in sprite per party slot shown, built in Setting; it has room for three, and
	/// UnloadFile drops the array.
	/// </summary>
	private Sprite[]	_cutinSprite;
	/// <summary>
	/// Total cans counted in Setting; when it is zero the can phase does not wait for the can
	/// animation.
	/// </summary>
	private int			_canNum;
	/// <summary>
	/// Coin total summed from the yen of every silver-can reward in Setting.
	/// </summary>
	private int			_money;
	/// <summary>
	/// Player experience gained this run, derived in Setting from the rank and experience snapshot
	/// against the current user data.
	/// </summary>
	private int			_exp;
	private uint		_prevExp;
	private int			_viewLv;
	private int			_nextExp;
	private int			_prevCnt;
	private int[]		_keys;
	private int			_itemMax;
	private int			_keyMax;
	private int			_keyCount;
	/// <summary>
	/// Number of party slots Setting actually displayed, from 0 to 3; the key-gauge steps of the
	/// chara phase stop at this count.
	/// </summary>
	private int			_charaCount;

	/// <summary>
	/// Set in SettingServerInfo for one area and gate combination; IsDispReview turns it into the
	/// first kind of review prompt.
	/// </summary>
	private bool		_reviewIkesuFlag;
	/// <summary>
	/// Dialog index returned by CalcCrystalDlg, 0 or 1, or -1 when there was nothing to show.
	/// </summary>
	private int			_crystalDlgIdx;
	/// <summary>
	/// Level-ups seen by the experience gauge; it is added to the snapshot rank to find the rank
	/// just reached when the friend-limit dialog is built.
	/// </summary>
	private int			_lvUpCount;
	/// <summary>
	/// Chara-phase flag: 1 while a level-up dialog is open and the experience gauge is paused.
	/// </summary>
	private int			_dlgWait;

	// タッチ判定クラス
	private CtouchManager	_touchMgr;

	// サウンドデータ
	private int[]		_seID;

	/// <summary>
	/// Player values captured in RequestServer before the server applies the run, so Setting can
	/// animate from them to the current user data.
	/// </summary>
	private struct sEffectValue {
		public uint	money;
		public uint	exp;
		public int	lv;
	}
	/// <summary>
	/// Snapshot filled in RequestServer case 0 and read by Setting and the chara phase.
	/// </summary>
	private sEffectValue _effectValue;
	/// <summary>
	/// Key-gauge data for one displayed character, built by GetKeyInfo. expTable holds each
	/// segment's open count, the title arrays run in step with count, and lockBody and lockHaps are
	/// filled later from the scenario resource.
	/// </summary>
	private struct sScenarioInfo {
		public bool		max;
		public float	startRate;
		public float	maxRate;
		public int[]	expTable;
		public int[]	openScenario;
		public int		keyResID;
		public int[]	menuResID;
		public string[]	bigTitleStr;
		public string[]	titleStr;
		public int		count;
		public int		getKeyNum;
		public int		prevKeyNum;
		public Sprite	lockBody;
		public Sprite	lockHaps;
	}
	/// <summary>
	/// One entry per displayed party slot, indexed like _charaCount; Setting creates it with three
	/// entries.
	/// </summary>
	private sScenarioInfo[] _scenarioInfo;

	//報酬リストリスト ※[0]は初回報酬リスト
	private List<ResultRewardData>[] _rewardLists = null;
	/// <summary>
	/// Event point rewards from the response; the reward phase shows one dialog per entry, tracked
	/// by _eventDlgCount.
	/// </summary>
	private List<EventResultRewardData> _eventPointList = null;
	private long[] _crystalItemId = null;
	/// <summary>
	/// Index of the next event reward to show; it only grows, so each entry gets one dialog.
	/// </summary>
	private int _eventDlgCount = 0;
	//サーバーからのキーリスト
	private List<KeyData> _keyList = null;
	//友好度ヘルパー入手フラグ
	private bool _helper;
	/// <summary>
	/// Set when the reward scroll pad was touched; the next tap in the reward phase then only
	/// clears it instead of moving on.
	/// </summary>
	private bool _scrollFlg;

	/// <summary>
	/// Set when nothing needs to be shown; LoadFile, UnloadFile and Setting all return early when
	/// it is true.
	/// </summary>
	private bool _requestOnly;

	/// <summary>
	/// アイテム追加演出用
	/// </summary>
	private class CrewardItemInfo {
		/// <summary>
		/// Fields start empty; a zero id means no icon resource.
		/// </summary>
		public Sprite texture;
		public long resIconId;
		public int num;
		public CrewardItemInfo() {
			texture = null;
			resIconId = 0;
			num = 0;
		}
	};

	/// <summary>
	/// クリスタル報酬
	/// </summary>
	private void LoadCrystalItem(long[] itemId){
		// Loads the icon resource of every item id, skipping ids with no master entry; it makes
		// one Load call per array entry, so a duplicate id is loaded once per occurrence.
		if(itemId == null || itemId.Length == 0){
			return;
		}
		for(int i = 0; i < itemId.Length; ++i){
			ItemMasterData itemData = Cserver.GetMasterItem(itemId[i]);
			if(itemData == null){
				continue;
			}
			CresourceManager.Instance.Load((int)itemData.iconFileId);
		}
	}

	/// <summary>
	/// Mirrors LoadCrystalItem entry for entry, so when given the same array, each Load made there
	/// has a matching Unload here.
	/// </summary>
	private void UnloadCrystalItem(long[] itemId){
		if(itemId == null || itemId.Length == 0){
			return;
		}
		for(int i = 0; i < itemId.Length; ++i){
			ItemMasterData itemData = Cserver.GetMasterItem(itemId[i]);
			if(itemData == null){
				continue;
			}
			CresourceManager.Instance.Unload((int)itemData.iconFileId);
		}
	}

	/// <summary>
	/// Reports true for a null or empty list, and also when no id has a master entry.
	/// </summary>
	private bool IsEndLoadCrystalItem(long[] itemId){
		if(itemId == null || itemId.Length == 0){
			return true;
		}
		bool isEnd = true;
		for(int i = 0; i < itemId.Length; ++i){
			ItemMasterData itemData = Cserver.GetMasterItem(itemId[i]);
			if(itemData == null){
				continue;
			}
			// Stops at the first icon that has not finished loading; with ids A and B where A is
			// still loading, B is never checked and the result is false.
			isEnd = CresourceManager.Instance.IsEnd((int)itemData.iconFileId);
			if(isEnd == false){
				break;
			}
		}
		return isEnd;
	}

	//-----------------------------------------------------------------------------

	/// <summary>
	/// クリスタルダイアログ
	/// </summary>
	private int CalcCrystalDlg(long[] itemData){
		// Returns -1 when there are no ids, otherwise the dialog slot it started: 0 for a text
		// list, 1 for an icon list.
		int dlgIndex = -1;
		if(itemData != null && itemData.Length > 0){
			Dictionary<long,int> itemDic = new Dictionary<long,int>();
			CflowBase.sDlgConvItemInfo[] item = null;
			for(int i = 0; i < itemData.Length; ++i){
				int cnt = 0;
				// A zero id is skipped and never reaches the count.
				if(itemData[i] == 0){
					continue;
				}
				// An id already counted is skipped, so each distinct id is counted once; for ids
				// 5, 5, 7, 0 the map ends up as 5 → 2 and 7 → 1.
				if(itemDic.ContainsKey(itemData[i])){
					continue;
				}
				// Counts every occurrence of the id across the whole array, not just the ones
				// after it.
				for(int k = 0; k < itemData.Length; ++k){
					if(itemData[i] == itemData[k]){
						cnt++;
					}
				}
				itemDic.Add(itemData[i], cnt);
			}

			//-------------------------------------------

			int t = 0;
			// Text-list dialogs use slot 0; the branch below switches to slot 1 when icons are
			// used.
			dlgIndex = 0;

			string str = Cserver.GetMasterTextText(396);
			// More than three distinct items are written into the message text, one name and count
			// per line; three or fewer are shown as icons.
			if(itemDic.Count > 3){
				str += "\n";
				string po = Cserver.GetMasterTextText(177);
				// Lines are joined with a newline except after the last counted one; items with no
				// master entry are left out of the text.
				foreach(long id in itemDic.Keys){
					ItemMasterData data = Cserver.GetMasterItem(id);
					if(data != null){
						str += data.name + po + itemDic[id].ToString();
						t++;
						if(t < itemDic.Count){
							str += "\n";
						}
					}
				}
			}
			else{
				dlgIndex = 1;
				// The array is sized by the number of distinct ids; an id with no master entry
				// leaves its slot at default values.
				item = new CflowBase.sDlgConvItemInfo[itemDic.Count];
				foreach(long id in itemDic.Keys){
					ItemMasterData data = Cserver.GetMasterItem(id);
					if(data != null){
						item[t].masterId	= id;
						item[t].type		= CguiCoIcnAll.eIconType.item;
						item[t].itemSpr		= CresourceManager.Instance.GetAsset((int)data.iconFileId) as Sprite;
						item[t].num			= itemDic[id];
						t++;
					}
				}
			}
			// The dialog slot is cleared before the request so leftover content from an earlier
			// dialog in the same slot is not reused.
			ClearDialogInfo(dlgIndex);
			RequestDialog(	dlgIndex, 
							CguiCoDlgConv.eTitle.confirm, 
							str, 
							new CflowBase.sDlgConvBtnInfo[] {
								new CflowBase.sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
							},
							item);
			StartDialog(dlgIndex, -900.0f);
		}
		return dlgIndex;
	}
	

	//-----------------------------------------------------------------------------

	private CguiCoIcnAll.eIconType GetItemType(int rewardItemType){
		CguiCoIcnAll.eIconType		retType		= CguiCoIcnAll.eIconType.item;
		switch(rewardItemType){
			case 0:			// 0:アイテム
				retType = CguiCoIcnAll.eIconType.item;
			break;
			case 1:			// 1:神
				retType = CguiCoIcnAll.eIconType.god;
				break;
			case 3:			// 3:消費アイテム
				retType = CguiCoIcnAll.eIconType.item;	// ※一先ず神以外の設定
				break;
			case 2:			// 2:チャラ
				retType = CguiCoIcnAll.eIconType.chara;
				break;
			case 5:			// 5:チャラ経験値
				retType = CguiCoIcnAll.eIconType.charaExp;
				break;
			case 4:			// 4:友好度
				retType = CguiCoIcnAll.eIconType.charaTrust;
				break;
			case 6:			// 6:ｷﾞﾌﾄ
				retType = CguiCoIcnAll.eIconType.gift;
			break;
			case 7:			// 7:ﾚｱ八ﾟｶﾘ鉱石ｺﾗﾎﾞ
				retType = CguiCoIcnAll.eIconType.gem;
			break;
			case 8:			// 8は装飾
				retType = CguiCoIcnAll.eIconType.costume;
			break;
		}
		return	retType;
	}

	/// <summary>
	/// アイテム
	/// </summary>
	/// <param name="resultData"></param>
	/// <returns></returns>
	private CguiReRewIcnFirst.eType	GetGetType(ResultRewardData resultData){
		// Picks the badge shown on a reward icon: new god or new item on a first get, otherwise
		// over or limit markers for gods and limit markers for items and gifts at full stack; non
		// means no badge.
		CguiReRewIcnFirst.eType	retType	= CguiReRewIcnFirst.eType.non;

		int	type	= CmenuUtility.GetRewardDataType(resultData.rewardData);

		if(resultData.firstGetFlag == true){
			if(type == 1){
				retType	= CguiReRewIcnFirst.eType.newGod;
			}
			else{
				retType	= CguiReRewIcnFirst.eType.newItem;
			}
		}
		else{
			if(type == 1){
				// Looks up the owned copy of the reward god; when GetParam finds nothing, the loop
				// below walks the evolution chain instead.
				long	keyID	= CgodBox.Instance.CheckGod((int)resultData.rewardData.godId);
				CgodParam	param	= CgodBox.Instance.GetParam(keyID);
				if(param == null){
					GodMasterData	godData	= Cserver.GetMasterGod(resultData.rewardData.godId);
					// Follows evolAfterId until an owned god is found or the chain ends at 0; for
					// A → B → C with only C owned, param ends up as C's parameters.
					while(godData != null){
						if(godData.evolAfterId != 0){
							keyID	= CgodBox.Instance.CheckGod((int)godData.evolAfterId);
							param	= CgodBox.Instance.GetParam(keyID);
							if(param == null){
								godData	= Cserver.GetMasterGod(godData.evolAfterId);
							}
							else{
								godData	= null;
							}
						}
						else{
							godData	= null;
						}
					}
				}

				if(param != null){
					RarityMasterData	rareData	= Cserver.GetMasterRarity(param.godRarityID);
					if((rareData != null) && (rareData.getOverYen != null)){
						int max	= rareData.getOverYen.Length;
						// The over count is compared with the length of the rarity's getOverYen
						// table; with a table of length 5, over 5 gives limitGod and any other
						// value gives overGod.
						if(param.over == max){
							retType	= CguiReRewIcnFirst.eType.limitGod;
						}
						else{
							retType	= CguiReRewIcnFirst.eType.overGod;
						}
					}
				}
			}
			else if((type == 0) || (type == 3)){
				ItemMasterData	data	= Cserver.GetMasterItem(resultData.rewardData.itemId);
				if(data != null){
					// A badge is set only when the held count is exactly the master stack limit.
					int	num	= CitemBox.Instance.GetItemNum((int)resultData.rewardData.itemId);
					if(data.maxStack == num){
						retType	= CguiReRewIcnFirst.eType.limitItem;
					}
				}
			}
			else if(type == 6){
				GiftMasterData gift = Cserver.GetMasterGift(resultData.rewardData.giftId);
				if(gift != null){
					int currentNum = 0;
					// Sorts the shared gift box before the scan, so its order changes for any
					// later reader.
					CgiftBox.Instance.Sort(
						0,
						eSortOrder.ascending
						);
					// Takes the count of the first gift entry with the reward's gift id; it stays
					// 0 when none matches.
					for(int i = 0; i < CgiftBox.Instance.GetParamCount(); ++i){
						CgiftParam gp = CgiftBox.Instance.GetParam(i);
						if(gp != null && gp.giftID == resultData.rewardData.giftId){
							currentNum = gp.count;
							break;
						}
					}
					if(gift.maxStack == currentNum){
						retType	= CguiReRewIcnFirst.eType.limitItem;
					}
				}
			}
		}
		return	retType;
	}


	/// <summary>
	/// キID取得
	/// </summary>
	private int GetCharaKeyID(int charaID){
		// Returns the first non-zero openItemId across the character's scenarios in list order, or
		// 0 when none is found; a scenario group with no detail data stops the search.
		List<ScenarioMasterData>	dataList	= Cserver.GetMasterScenarioCharaList(charaID);
		int ret=0;
		for(int i=0;i<dataList.Count;i++){
			List<ScenarioDetailMasterData>	detailData	= Cserver.GetMasterScenarioDetailGroup(dataList[i].groupId);
			if(detailData==null){
				break;
			}
			else{
				for(int j=0;j<detailData.Count;j++){
					if(detailData[j].openItemId!=0){
						ret=(int)detailData[j].openItemId;
						break;
					}
				}
				if(ret!=0){
					break;
				}
			}
		}
		return	ret;
	}


	// 【拉】
	private int GetCharaKeyResID(int charaID)
	{
		// Icon resource id of the character's key item, or 0 when the key id has no item master
		// entry; LoadFile and UnloadFile both use it, so they address the same resource.
		int				resID	= 0;
		int				keyID	= GetCharaKeyID(charaID);
		ItemMasterData	key		= Cserver.GetMasterItem(keyID);

		if(key != null)
		{
			resID	= (int)key.iconFileId;
		}

		return	resID;
	}

	/// <summary>
	/// Returns the count of the last key-category item whose id matches, or 0 when none does.
	/// </summary>
	private int GetCharaKeyCount(int keyID){
		int ret=0;
		int num=CitemBox.Instance.RequestItem(CitemBox.eCategory.key);
		for(int i=0;i<num;i++){
			if(CitemBox.Instance.GetItem(i).itemID==keyID){
				ret=CitemBox.Instance.GetItem(i).count;
			}
		}
		return ret;
	}

	/// <summary>
	/// シナリオキ情報取得
	/// </summary>
	private void GetKeyInfo(out sScenarioInfo info, int charaID){
		// Builds one sScenarioInfo for a character from the first _keyList entry with that id.
		// Each scenario-detail segment adds endIndex minus startIndex to getKeyNum and contributes
		// its open count, menu resource and titles.
		int		sItemId=0;
		int		res=GetCharaKeyResID(charaID);
		bool	max=false;
		List<int>		openKeyNum	= new List<int>();
		List<int>		openScenario= new List<int>();
		List<string>	title		= new List<string>();
		List<string>	bigTitle	= new List<string>();
		List<int>		menuResID	= new List<int>();
		int				getKeyNum	= 0;
		int				loopNum		= -1;
		int				prevKeyNum	= 0;
		float			startRate	= 1.0f;
		float			maxRate		= 0;
		// With no key list the info keeps max false and empty title arrays, and expTable gets a
		// single zero entry further down.
		if(_keyList != null){
			//キャラから参照できるシナリオキ数を取り出す
			sItemId = 0;
			// Finds the first entry for this character; loopNum stays -1 when there is none.
			for(;sItemId < _keyList.Count;sItemId++){
				if(_keyList[sItemId].studentId == charaID){
					loopNum = sItemId;
					break;
				}
			}
			int scenarioChange = 0;
			if(loopNum != -1 && _keyList[loopNum].scenarioDetailId != null){
				sItemId=0;
				for(;sItemId<_keyList[loopNum].scenarioDetailId.Length;sItemId++){
					// Example: segment A opens at 5 with start 2 and end 5, segment B opens at 10
					// with start 0 and end 3; getKeyNum becomes 3 + 3 = 6.
					getKeyNum+=_keyList[loopNum].endIndex[sItemId]-_keyList[loopNum].startIndex[sItemId];
					ScenarioDetailMasterData detailData=Cserver.GetMasterScenarioDetail(_keyList[loopNum].scenarioDetailId[sItemId]);
					if(detailData!=null){
						ScenarioMasterData scenarioData=Cserver.GetMasterScenario(detailData.groupId);
						if(scenarioData!=null){
							openKeyNum.Add(detailData.openItemNum);
							menuResID.Add((int)scenarioData.menuResourceId);
							// From the second segment on, the detail id of the segment before it
							// is recorded as opened and the character is added to the scenario
							// list in the home data.
							if(sItemId>0 && scenarioChange!=0){
								openScenario.Add(scenarioChange);
								AddScenarioType(charaID);
							}
							bigTitle.Add(scenarioData.story);
							title.Add(detailData.story);
							// maxRate adds the fraction of each segment filled this run: in the
							// example, 3/5 + 3/10 = 0.9; a zero open count adds nothing.
							if(detailData.openItemNum>0){
								maxRate+=(float)(_keyList[loopNum].endIndex[sItemId]-_keyList[loopNum].startIndex[sItemId])/(float)detailData.openItemNum;
							}
						}
						// Remembers this segment's detail id for the next pass; it is set even
						// when the scenario master is missing.
						scenarioChange=(int)detailData.id;
					}
				}
				if(_keyList[loopNum].scenarioDetailId.Length>0){
					int	max2=_keyList[loopNum].scenarioDetailId.Length-1;
					// When the last segment's end index equals its open count, the gauge is full,
					// so an extra title from text 353 with an empty subtitle is appended.
					if(openKeyNum[max2] == _keyList[loopNum].endIndex[max2]){
						max=true;
						bigTitle.Add(Cserver.GetMasterTextText(353));
						title.Add(string.Empty);
					}
					// The gauge starts at the first segment's start fraction: 2/5 = 0.4 in the
					// example, with prevKeyNum 2.
					startRate	= (float)_keyList[loopNum].startIndex[0]/(float)openKeyNum[0];
					prevKeyNum	= _keyList[loopNum].startIndex[0];
				}
				else{
					max=true;
					bigTitle.Add(Cserver.GetMasterTextText(353));
					title.Add(string.Empty);
				}
			}
			else{
				max=true;
				bigTitle.Add(Cserver.GetMasterTextText(353));
				title.Add(string.Empty);
			}
		}

		info				= new sScenarioInfo();
		info.count			= 0;
		// expTable is never left empty, since the display reads it even when no segment was found.
		if(openKeyNum.Count == 0){
			info.expTable = new int[1];
		}
		else{
			info.expTable		= openKeyNum.ToArray();
		}
		info.keyResID		= res;
		info.prevKeyNum		= prevKeyNum;
		info.max			= max;
		info.startRate		= startRate;
		info.maxRate		= maxRate;
		info.openScenario	= openScenario.ToArray();
		info.menuResID		= menuResID.ToArray();
		info.bigTitleStr	= bigTitle.ToArray();
		info.titleStr		= title.ToArray();
		info.getKeyNum		= getKeyNum;
	}

	//-----------------------------------------------------------------------------

	/// <summary>
	/// フレンド上限の説明取得
	/// </summary>
	private int GetAddFriendNum(int lv){
		// Returns how many more friends rank lv allows than rank lv - 1, for example 30 - 28 = 2;
		// it returns 0 when either rank has no master entry.
		int	ret = 0;
		PlayerRankMasterData	nowRankData		= Cserver.GetMasterPlayerRankRank(lv);			//現在ランク
		PlayerRankMasterData	prevRankData 	= Cserver.GetMasterPlayerRankRank(lv - 1);		//1つ前ランク
		if(nowRankData != null && prevRankData != null){
			ret = nowRankData.maxFriendSize - prevRankData.maxFriendSize;
		}
		return ret;
	}

	/// <summary>
	/// Adds charaID to the home data's scenario type list when it is not already there, and flags
	/// the scenario menu button; nothing happens when the home data is missing.
	/// </summary>
	private void AddScenarioType(int charaID){
		if(CmenuStatus.homeResponse == null|| CmenuStatus.homeResponse.mainData == null){
			return;
		}
		bool	charaFind	= false;
		int		count		= 0;

		// Starts count at the current length and adds one only when the id is absent; a null list
		// gives a length of 1.
		if(CmenuStatus.homeResponse.mainData.scenarioType != null){
			count = CmenuStatus.homeResponse.mainData.scenarioType.Length;

			for(int i=0; i < CmenuStatus.homeResponse.mainData.scenarioType.Length; i++){
				if(CmenuStatus.homeResponse.mainData.scenarioType[i] == charaID){
					charaFind = true;
					break;
				}
			}

			//データがなかったので
			if(!charaFind){
				count++;
			}
		}
		else{
			count = 1;
		}

		// Copies into an array one longer with the new id last: [3, 7] plus 9 becomes [3, 7, 9],
		// while adding 7 changes nothing and leaves the button alone.
		if(!charaFind){
			int[]	readyArray = new int[count];
			if(CmenuStatus.homeResponse.mainData.scenarioType != null){
				for(int i=0;i<CmenuStatus.homeResponse.mainData.scenarioType.Length;++i){
					readyArray[i] = CmenuStatus.homeResponse.mainData.scenarioType[i];
				}
			}
			readyArray[readyArray.Length - 1] = charaID;
			CmenuStatus.homeResponse.mainData.scenarioType = readyArray;
			SetMenuBtnUpdate(CguiHoDspMenuBtn.eBtnIdx.scenario, true);
		}
	}

	/// <summary>
	/// 友達設定
	/// </summary>
	private void FriendSetting(){
		// Fills the helper board of the friend dialog from the selected helper's god and
		// character; _helper set here decides whether the chara phase offers the friend request.
		CguiReFriDialog		dialog		= _stateMgr[0].GetGui((int)eGui.friendDlg) as CguiReFriDialog;
		CgodParam			godPrm		= CmenuStatus.SelectHelperGp;
		CcharaParam			charaPrm	= CmenuStatus.SelectHelperCp;
		SkillMasterData		skillMaster	= Cserver.GetMasterSkill(godPrm.skillID);
		AttackMasterData	attackMaster= Cserver.GetMasterAttack(godPrm.strID);
		AttackMasterData	attackMaster2=Cserver.GetMasterAttack(godPrm.coopStrID);
		// Only a helper that is neither an NPC nor a friend, with a non-zero id, counts; all board
		// content below depends on it.
		_helper = 	CmenuStatus.SelectHelperNpc==false			&& 
					CmenuStatus.SelectHelperFriend==false		&& 
					CmenuStatus.SelectHelperId!=0;

		if(_helper){
			int reflect;
			if(godPrm.reflect == false){
				reflect = 0;
			}
			else
			{
				reflect = 1;
			}

			// 友とモード
			CguiHePram.eState 	state=CguiHePram.eState.other;
			if(CmenuStatus.SelectHelperFriend){
				state=CguiHePram.eState.friend;
			}

			// Each stat adds its ability bonus; the main attack is scaled by 0.2 and divided per
			// hit, for example str 1000 plus bonus 100 with 2 hits gives (1100 × 0.2) / 2 = 110.
			int	godStrAbilityValue	= CabilityManager.GetTypeValue(CabilityManager.eType.str_shot,godPrm.abilityID);
			int godStr	= (int)(((godPrm.str[0]+godStrAbilityValue) * 0.2f ) / attackMaster.hitNum);
			int	godSubStrAbilityValue	= CabilityManager.GetTypeValue(CabilityManager.eType.str_support,godPrm.abilityID);
			// The support attack uses a factor of 1.0 and is divided by its own hit count, then
			// truncated to int.
			int godSubStr= (int)(((godPrm.str[1]+godSubStrAbilityValue) *1.0f ) / attackMaster2.hitNum);
			int	godHpAbilityValue		= CabilityManager.GetTypeValue(CabilityManager.eType.hp,godPrm.abilityID);
			int godHp	= godPrm.hp+godHpAbilityValue;
			int	godDefAbilityValue		= CabilityManager.GetTypeValue(CabilityManager.eType.def,godPrm.abilityID);
			int godDef	= godPrm.def+godDefAbilityValue;
			float	godThrowSpeedAbilityValue	= CabilityManager.GetTypeValue(CabilityManager.eType.speed,godPrm.abilityID);
			float godSpeed=godPrm.throwSpeed+godThrowSpeedAbilityValue;
			
			dialog.GetClassFriPtDialog().SetUserData(
				CmenuStatus.SelectHelperRank,
				CmenuStatus.SelectHelperName,
				godHp,
				godSpeed,
				godDef,
				0,
				reflect,
				godStr,
				attackMaster.hitNum,
				godSubStr,
				attackMaster2.hitNum,
				skillMaster.name,
				skillMaster.turnNum,
				state
			);

			//属性
			ElementMasterData godMaster		= Cserver.GetMasterElement(godPrm.elementID);
			ElementMasterData charaMaster	= Cserver.GetMasterElement(charaPrm.elementID);
			Sprite godElementIcon	= null;
			Sprite charaElementIcon	= null;
			Sprite mainShotIcon		= null;
			Sprite subShotIcon		= null;
			Sprite[] ruiIcon		= null;
			if(godMaster != null){
				godElementIcon		= CresourceManager.Instance.GetAsset((int)godMaster.resourceId[0]) as Sprite;
			}
			if(charaMaster != null){
				charaElementIcon	= CresourceManager.Instance.GetAsset((int)charaMaster.resourceId[0]) as Sprite;
			}

			AttackMasterData	attData = Cserver.GetMasterAttack(godPrm.strID);
			if(attData != null){
				mainShotIcon	= CresourceManager.Instance.GetAsset((int)attData.gameResourceId) as Sprite;
			}
			attData = Cserver.GetMasterAttack(godPrm.coopStrID);
			if(attData != null){
				subShotIcon		= CresourceManager.Instance.GetAsset((int)attData.gameResourceId) as Sprite;
			}

			int starNum	= 0;
			RarityMasterData rarityData = Cserver.GetMasterRarity(godPrm.godRarityID);
			if(rarityData != null){
				starNum	= rarityData.starNum;
			}
			
			//神の類別
			long[]	ruiIdList	= godPrm.ruiList;
			// Kind icons use the second icon id; a kind with fewer than two ids, or no master
			// entry, leaves its slot null.
			ruiIcon				= new Sprite[ruiIdList.Length];
			for(int i=0;i<ruiIdList.Length;i++){
				KindMasterData	kindMaster= Cserver.GetMasterKind(ruiIdList[i]);
				if(kindMaster != null && kindMaster.iconFileId.Length >= 2){
					ruiIcon[i]			= CresourceManager.Instance.GetAsset((int)kindMaster.iconFileId[1]) as Sprite;
				}
			}
			
			// Sprites are taken from the resource manager as already loaded; LoadFile loads the
			// same ids when the helper condition holds.
			dialog.GetClassFriPtDialog().SetGodIcon(CresourceManager.Instance.GetAsset(godPrm.res_icon) as Sprite, godPrm.lv, starNum, godElementIcon, godPrm.godID);
			dialog.GetClassFriPtDialog().SetCharaIcon((int)charaPrm.charaID, CresourceManager.Instance.GetAsset(charaPrm.res_icon) as Sprite, charaPrm.lv, charaElementIcon);
			dialog.GetClassFriPtDialog().SetGodRui(ruiIcon);
			dialog.GetClassFriPtDialog().SetBoardText(Cserver.GetMasterTextText(354));

			dialog.GetClassFriPtDialog().SetBoardType(CguiReFriPtDialog.eBoardType.helper);
			dialog.GetClassFriPtDialog().SetShotIcon(mainShotIcon,subShotIcon);
		}
	}

	/// <summary>
	/// シナリオキ情報設定
	/// </summary>
	private void SettingScenarioInfo(int index){
		// Called when slot index's key gauge fills: it puts that character's lock images on the
		// cut-in and moves the titles to the next segment.
		CguiReChDspAll	chDsp = _stateMgr[0].GetGui((int)eGui.chara) as CguiReChDspAll;

		CguiReChEffScenario chCut = _stateMgr[0].GetGui((int)eGui.cutin) as CguiReChEffScenario;
		chCut.SetLockTex(_cutinSprite[index]);
		chCut.SetLockTex(_scenarioInfo[index].lockBody, _scenarioInfo[index].lockHaps);
		
		// Advances to the next title pair; once count passes the end of the arrays, both titles
		// are blanked. With two titles, the first call shows the second and the next call shows
		// nothing.
		_scenarioInfo[index].count++;
		string bigTitle	= string.Empty;
		string subTitle	= string.Empty;
		if(_scenarioInfo[index].count < _scenarioInfo[index].bigTitleStr.Length){
			bigTitle = _scenarioInfo[index].bigTitleStr[_scenarioInfo[index].count];
			subTitle = _scenarioInfo[index].titleStr[_scenarioInfo[index].count];
		}
		chDsp.SetTitleText(index,CguiReChPtDspKey.eFont.title,bigTitle);
		chDsp.SetTitleText(index,CguiReChPtDspKey.eFont.hyphen,subTitle);
	}

	/// <summary>
	/// 選択されたキャラの番号取得
	/// </summary>
	private int GetLockSprIdx(int charaID){
		// Sorts the shared character box ascending, then returns the position of the matching id,
		// or 0 when not found.
		int	index			= 0;
		int max=CcharaBox.Instance.GetParamCount();
		CcharaBox.Instance.Sort(0, eSortOrder.ascending);
		for(int i=0;i<max;i++){
			if(charaID==CcharaBox.Instance.GetParam(i).charaID){
				index			= i;
				break;
			}
		}
		return index;
	}

	/// <summary>
	/// Menu resource id of the character's first scenario, or 0 when there is none; LoadFile and
	/// UnloadFile both call it so they pair up.
	/// </summary>
	private int	GetHapsResID(int charaID){
		int	resID	= 0;
		List<ScenarioMasterData>	dataList	= Cserver.GetMasterScenarioCharaList(charaID);
		if(dataList != null && dataList.Count > 0){
			resID	= (int)dataList[0].menuResourceId;
		}
		return	resID;
	}

	//-----------------------------------------------------------------------------

	//-----------------------------------------------------------------------------

	private bool IsAchieveMission(int missionID){
		// A mission only counts as achieved on a successful run, so on failure RequestServer sends
		// no mission ids and the panel shows none as achieved.
		return CmissionManager.IsAchieve(missionID) && CgameStatus.success;
	}
	
	//-----------------------------------------------------------------------------

	private CguiCoIcnAll.eIconType GetIconType(int rewardType){
		// Icon kind for event reward dialogs, with the same mapping as GetItemType.
		CguiCoIcnAll.eIconType	retType	= CguiCoIcnAll.eIconType.item;

		switch(rewardType){
			case 2:	retType = CguiCoIcnAll.eIconType.chara;		break;
			case 5:	retType = CguiCoIcnAll.eIconType.charaExp;		break;
			case 4:	retType = CguiCoIcnAll.eIconType.charaTrust;		break;
			case 3:	retType = CguiCoIcnAll.eIconType.item;		break;
			case 1:	retType = CguiCoIcnAll.eIconType.god;		break;
			case 0:	retType = CguiCoIcnAll.eIconType.item;		break;
			case 6:	retType = CguiCoIcnAll.eIconType.gift;		break;
			case 7: retType = CguiCoIcnAll.eIconType.gem; break;
			case 8: retType = CguiCoIcnAll.eIconType.costume; break;
		}

		return	retType;
	}
	
	//-----------------------------------------------------------------------------

	private int IsDispReview(){
		// Returns the bit value of the review prompt to show: 1 when _reviewIkesuFlag is set and
		// bit 0 is clear, otherwise 2 when bunMaxStep is at least 5 and bit 1 is clear, otherwise
		// 0.
		int	retValue	= 0;

		if(_reviewIkesuFlag == true && (CsaveData.reviewFlg & 0x00000001) == 0){
			retValue	= 1;
		}
		else if(CgameStatus.bunMaxStep >= 5 && (CsaveData.reviewFlg &0x00000002) == 0){
			retValue	= 2;
		}
		return	retValue;
	}

	/// <summary>
	/// Review prompt with button 0 opening the store link and button 1 closing.
	/// </summary>
	private void DispReview(){
		ClearDialogInfo();
		RequestDialog(	Cserver.GetMasterTextText(423) ,
						Cserver.GetMasterTextText(424),
						new CflowBase.sDlgConvBtnInfo[]{
							new CflowBase.sDlgConvBtnInfo (0, CguiGaBtnDlg.eTexture.store, CguiGaBtnDlg.eTexture.yellow, true),
							new CflowBase.sDlgConvBtnInfo (1, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
						}
		);
		StartDialog(-900.0f);
	}

	/// <summary>
	/// Button 0 sets both review bits, so neither prompt appears again, and opens the store URL
	/// from local text; button 1 sets only the bit just returned by IsDispReview. Its inputs have
	/// not changed since the prompt was shown, so it names the prompt that was displayed.
	/// </summary>
	private void SetReviewPushBtn(int pushIdx){
		eLocalTextList storeUrl = eLocalTextList.non;
		switch(pushIdx){
			case 0:		storeUrl = eLocalTextList.store_url_android;
						CsaveData.reviewFlg |= 0x00000001;
						CsaveData.reviewFlg |= 0x00000002;
			break;
			case 1:
					int		retFlag		= IsDispReview();
					CsaveData.reviewFlg |= retFlag;
			break;
		}
		// The save runs for any button index, including one that set no bit.
		CsaveData.Save();

		if(storeUrl != eLocalTextList.non){
			Application.OpenURL(CdataTable.Instance.GetLocalText(storeUrl));
		}
	}

	//-----------------------------------------------------------------------------

	/// <summary>
	/// ステート設定
	/// </summary>
	private void SetState(eState state) {
		// Every phase starts at sub-step 0 with a zeroed timer and no pending dialog wait.
		_state = state;
		_wait = 0;
		_dlgWait = 0;
		_time = 0.0f;
	}

	/// <summary>
	/// 格納
	/// </summary>
	private void Setting(){
	
		// Saves game data first, before the early return, so request-only runs save too.
		CgameSaveData.Save(null);

		// The request-only path skips every panel and goes straight to the end phase with the
		// music stopped.
		if(_requestOnly){
			SetTutorialCommand(CtutorialCtrl.eCommand.request_only,true);
			StartTutorialSave(true);
			SetState(eState.end);
			_flowMgr.StopBgm();
			return;
		}

		// 表示するGUIを読み込む
		_stateMgr[0].SetGuiInput((int)eGui.record,	_inputTable[0]);
		_stateMgr[0].SetGuiInput((int)eGui.reward,	_inputTable[0]);
		_stateMgr[0].SetGuiInput((int)eGui.mission,	_inputTable[0]);
		_stateMgr[0].SetGuiInput((int)eGui.chara,	_inputTable[0]);
		_stateMgr[0].SetGuiInput((int)eGui.friendDlg,	_inputTable[0]);
		SetScrollInput(_inputTable[(int)eInput.scroll]);
		SetInput(_inputTable[(int)eInput.main]);

		CguiReRecDspAll reRecDsp = _stateMgr[0].GetGui((int)eGui.record)	as CguiReRecDspAll;
		CguiReRewDspAll reRewDsp = _stateMgr[0].GetGui((int)eGui.reward)	as CguiReRewDspAll;
		CguiReMiDspAll  reMiDsp  = _stateMgr[0].GetGui((int)eGui.mission)	as CguiReMiDspAll;
		CguiReChDspAll  reChDsp  = _stateMgr[0].GetGui((int)eGui.chara)		as CguiReChDspAll;
		
		bool	success = CgameStatus.success;
		int		gateID	= CgameStatus.gateID;
		AreaMasterData	areaData = Cserver.GetMasterArea(CgameStatus.ikesuID);
		GateMasterData	gateData = Cserver.GetMasterGate(gateID);
		
		// Queues the dialog for text 40; Setting itself does not start it.
		RequestDialog(	CguiCoDlgConv.eTitle.confirm	,
						Cserver.GetMasterTextText(40)		,
						new CflowBase.sDlgConvBtnInfo[]{
							new CflowBase.sDlgConvBtnInfo (0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
						}
		);
	
		// 獲得数の集計
		int	getNormalNum,
			getFeverNum,
			getRisingNum,
			getRainbowNum,
			getCanNum;
		getNormalNum	= 0;
		getFeverNum		= 0;
		getRisingNum	= 0;
		getRainbowNum	= 0;
		getCanNum		= 0;
		// Tallies cans over enemy type, hp stage and can kind; silver cans are skipped on a failed
		// run, so getRainbowNum stays 0 then.
		for(int i = 0; i < (int)eEnemyType.num; i++)
		{
			for(int ii = 0; ii < (int)eHp.num; ii++)
			{
				for(int iii = 0; iii < (int)eCan.num; iii++)
				{
					if((iii == (int)eCan.silver) && (success == false))
					{
						continue;
					}

					int	canCount	= CgameStatus.GetCanCount((eEnemyType)i, ii, (eCan)iii);
					getCanNum	+= canCount;
					switch((eCan)iii)
					{
						case eCan.silver:	getRainbowNum	+= canCount;	break;
						case eCan.rainbow:	getRisingNum	+= canCount;	break;
						case eCan.gold:		getFeverNum		+= canCount;	break;
						case eCan.black:	getNormalNum	+= canCount;	break;
					}
				}
			}
		}
		// Kept for the can phase, where a zero total means there is nothing to wait for.
		_canNum	= getCanNum;

		if(_canManager != null){
			_canManager.Initialize();
			_canManager.InitSetCanNum(getRainbowNum, getRisingNum, getFeverNum, getNormalNum);
		}
		
		float	itemDrop	= 0;		// アイテムドロップ率
		// Without a gate master, the drop rate, coin total, good-catch flag and experience all
		// keep their starting values.
		if(gateData != null){
			itemDrop	= gateData.rate;		// アイテムドロップ率

			// コイン獲得数を取得
			if(_rewardLists[(int)eListType.silver] != null){
				// Sums the yen of every silver-can reward; a null list adds nothing.
				for(int i = 0; i < _rewardLists[(int)eListType.silver].Count; i++){
					_money	+= _rewardLists[(int)eListType.silver][i].rewardData.yen;
				}
			}
			_goodCatch	= (_money >= gateData.yen);

			// When the rank did not change, gain is the current experience minus the snapshot;
			// otherwise it is each passed rank's nextExp, minus the snapshot, plus the current
			// experience. Example: ranks 10 → 12, snapshot 80, nextExp 100 and 150, current 30
			// gives 100 + 150 - 80 + 30 = 200.
			int	dif	= CuserStatus.GetUserData().rank - _effectValue.lv;
			_exp	= 0;
			if(dif == 0){
				_exp	= (int)(CuserStatus.GetUserData().exp - _effectValue.exp);
			}
			else{
				PlayerRankMasterData rankData	= null;
				for(int i = 0; i < dif; i++){
					rankData	= Cserver.GetMasterPlayerRankRank(_effectValue.lv + i);
					if(rankData != null){
						_exp		+= rankData.nextExp;
					}
				}
				_exp	-= (int)_effectValue.exp;
				_exp	+= (int)CuserStatus.GetUserData().exp;
			}
		}
			
		// 進度
		if(areaData != null && gateData != null){
			//何段階目か計算
			int gateStep=1;
			// gateStep is the 1-based position of the played gate in the area's gate list and
			// stays 1 when it is not listed.
			if(areaData.gateId!=null){
				for(int i=0;i<areaData.gateId.Length;i++){
					if(areaData.gateId[i] == CgameStatus.gateID){
						gateStep=i+1;
						break;
					}
				}
			}
			
			reRecDsp.SetStageInfo(CgameStatus.ikesuID, gateStep, areaData.title, areaData.name, success);

			// ボスの名前
			EnemyData			bossData	= Cserver.areaResponse.updateEnemyData;
			// Boss data comes from the area response; the boss sprite and marks are set only on a
			// successful run with both data and master present.
			EnemyMasterData		bossMaster	= null;
			if(bossData != null){
				bossMaster= Cserver.GetMasterEnemy(bossData.enemyId);
			}

			Sprite		bossSpr				= null;
			float		bossLength			= 0.0f;
			bool		bossKingMark		= false;
			bool		bossRecordMark		= false;
			if(CgameStatus.success == true && bossMaster != null && bossData != null){
				bool	recordFlag		= false;
				bossLength				= bossData.length;
				// King mark when the caught length reaches the master's kingmarkLength.
				bossKingMark			= (bossLength >= bossMaster.kingmarkLength);

				float	oldBossLength	= 0.0f;
				if(CgameStatus.response != null && CgameStatus.response.enemyData != null){
					long	nowBossEnemyId	= CgameStatus.bossEnemyID;
					EnemyMasterData		nowBossMaster	= Cserver.GetMasterEnemy(nowBossEnemyId);
					// The comparison uses the linked enemy id when the master has one, the same
					// substitution RequestServer makes on the id it sends.
					if(nowBossMaster != null && nowBossMaster.linkEnemyId != 0){
						nowBossEnemyId	= nowBossMaster.linkEnemyId;
					}

					if(CgameStatus.response.enemyData.enemyId == nowBossEnemyId){
						oldBossLength	= CgameStatus.response.enemyData.recordLength;
						recordFlag		= true;
					}
				}

				// A record mark appears only when the earlier record belongs to this boss and the
				// new length is strictly greater.
				if(recordFlag){
					bossRecordMark		= (bossData.length > oldBossLength);
				}

				GameObject enemyResource	= CresourceManager.Instance.GetAsset((int)bossMaster.menuResourceId) as GameObject;
				if(enemyResource != null){
					CmenuEnemyRes resource		= enemyResource.GetComponent<CmenuEnemyRes>();
					if(resource != null){
						bossSpr		= resource.name;
					}
				}
			}
			
			reRecDsp.SetBossInfo(bossSpr, bossLength, 
			                     bossRecordMark, bossKingMark, 
								 success);
		}
		// Success and the multiplayer-guest flag are set even when area or gate data is missing.
		reRecDsp.SetSuccess(success);
		reRecDsp.SetMultiGuest(CmenuStatus.multi && CmenuStatus.host == false);

		// 時間
		int		clearTime	= 0;
		if(success){
			clearTime	= CgameStatus.clearTime;
		}

		reRecDsp.SetClearTime(clearTime, success);

		// 数値群のセット
		reRecDsp.SetGetCanNum(getRainbowNum);
		reRecDsp.SetStageRate(itemDrop);
		// The second argument flags that current money is already at or above the in-game currency
		// cap.
		reRecDsp.SetGetMoney(_money, CuserStatus.GetUserData().money >= CuserStatus.GetUserData().maxIngameCurrency);

		//-----------------------------------------------------------------------------

		//初回クリア神のセット
		int		num				= 0;
		Sprite	icon			= null;
		Sprite	miniIcon		= null;
		Sprite	elementIcon		= null;
		Sprite[] ruisIcon		= null;
		CguiCoIcnAll.eIconType	itemType		= CguiCoIcnAll.eIconType.item;
		long	masterId		= 0;
		bool	getFlag			= false;
		// The crystal flag starts from the gate's first-time flag and is cleared below once the
		// first-clear reward has already been got.
		bool	crystalFlag		= CgameStatus.gateInitFlag;
		int		starNum			= 0;
		int		lv				= 0;

		// Only the first entry of the first-clear list is shown.
		if(_rewardLists[(int)eListType.initClear] != null && _rewardLists[(int)eListType.initClear].Count > 0){
			masterId			= CmenuUtility.GetRewardDataMasterId(_rewardLists[(int)eListType.initClear][0].rewardData);
			starNum				= CmenuUtility.GetRewardDataStarNum(_rewardLists[(int)eListType.initClear][0].rewardData);
			lv					= CmenuUtility.GetRewardDataLv(_rewardLists[(int)eListType.initClear][0].rewardData);
			icon				= CmenuUtility.GetRewardDataIcon(_rewardLists[(int)eListType.initClear][0].rewardData, true);
			miniIcon			= CmenuUtility.GetRewardDataIcon(_rewardLists[(int)eListType.initClear][0].rewardData, false);
			elementIcon			= CmenuUtility.GetRewardDataElement(_rewardLists[(int)eListType.initClear][0].rewardData);
			ruisIcon			= CmenuUtility.GetRewardDataRuiIcon(_rewardLists[(int)eListType.initClear][0].rewardData);
			itemType			= GetItemType(CmenuUtility.GetRewardDataType(_rewardLists[(int)eListType.initClear][0].rewardData));
			getFlag				= _rewardLists[(int)eListType.initClear][0].getFlag;
			crystalFlag			= (crystalFlag && (getFlag == false));
			num					= CmenuUtility.GetRewardDataNum(_rewardLists[(int)eListType.initClear][0].rewardData);
		}
		reRecDsp.SetItemInfo(masterId, icon, miniIcon, itemType, num, getFlag, CguiReRewIcnFirst.eType.non, crystalFlag, elementIcon, lv, starNum, ruisIcon);

		// 全報酬を初期化する
		int	totalReward,
			totalSpecial;
		// The panel's object count covers gold, rainbow, parts-clash and special rewards; these
		// four lists are read without a null check, so SettingServerInfo must have filled them.
		totalReward	= (_rewardLists[(int)eListType.gold].Count + 
						_rewardLists[(int)eListType.rainbow].Count + 
						_rewardLists[(int)eListType.partsClash].Count);
		totalSpecial= _rewardLists[(int)eListType.special].Count;

		_scrollPad.SetEventSystem(_inputTable[(int)eInput.scroll]);
		reRewDsp.SetScrollPad(_scrollPad);

		reRewDsp.InitSetObjectNum(totalReward + totalSpecial);

		int	index	= 0;
		
		// 回収した報酬を表示する。
		for(int i = (int)eListType.special; i >= (int)eListType.silver; i--)
		{
			// The loop runs from special down to silver, so special rewards take the first rows; a
			// null list is skipped.
			if(_rewardLists[i] == null)
			{
				continue;
			}

			for(int k = 0; k < _rewardLists[i].Count; k++)
			{
				bool	specialIconFlag	= false;
				int		sprIdx			= 0;
				// Special rows carry a flag and use sprite index 0 as is; rainbow uses the rainbow
				// can, parts clash the black can, and gold and silver the gold can.
				if(i == (int)eListType.special)
				{
					specialIconFlag	= true;
				}
				if(specialIconFlag)
				{
					// 処理なし
				}
				else if(i == (int)eListType.rainbow)
				{
					sprIdx	= (int)eSprite.can_niji;
				}
				else if(i == (int)eListType.partsClash)
				{
					sprIdx	= (int)eSprite.can_black;
				}
				else
				{
					sprIdx	= (int)eSprite.can_kin;
				}
				reRewDsp.SetItemInfo(
					index							, 
					CmenuUtility.GetRewardDataMasterId(_rewardLists[i][k].rewardData),
					specialIconFlag,
					GetGetType(_rewardLists[i][k]), 
					CmenuUtility.GetRewardDataNum(_rewardLists[i][k].rewardData),
					_itemSprite[sprIdx],
					CmenuUtility.GetRewardDataIcon(_rewardLists[i][k].rewardData,true),
					CmenuUtility.GetRewardDataIcon(_rewardLists[i][k].rewardData,false),
					GetItemType(CmenuUtility.GetRewardDataType(_rewardLists[i][k].rewardData)), 
					CmenuUtility.GetRewardDataElement(_rewardLists[i][k].rewardData),
					CmenuUtility.GetRewardDataLv(_rewardLists[i][k].rewardData),
					CmenuUtility.GetRewardDataStarNum(_rewardLists[i][k].rewardData),
					CmenuUtility.GetRewardDataRuiIcon(_rewardLists[i][k].rewardData)
				);
				index++;
			}
		}

		//-----------------------------------------------------------------------------

		// ミッション
		if(gateData != null)
		{
			//クリアミッション

			// ミッションの説明
			bool		crystalMissionFlag	= true;//クリスタル集めミッション用
			// Per-gate mission flags; a missing flag entry counts as false.
			bool[]		missionFlagAry		= CgameStatus.gateMissionFlag;
			for(int i = 0; i < gateData.missonId.Length; i++)
			{
				CguiReRewIcnFirst.eType	type	= CguiReRewIcnFirst.eType.non;

				int	missionID	= (int)gateData.missonId[i];		// ミッションマスターの事、CmissionManager.MISSION_LIST
				bool	achieve	= false;
				bool	missionFlag	= false;
				long	id		= 0;
				Sprite	missionIcon			= null;
				Sprite	missionMiniIcon		= null;
				Sprite	missionElementIcon	= null;
				Sprite[] missionRuisIcon	= null;
				int		missionLv			= 0;
				int		missionStarNum		= 0;
				int		missionNum			= 0;
				int			textID	= (int)eListType.mission01;
				if(missionFlagAry != null && missionFlagAry.Length > i)
				{
					missionFlag	= missionFlagAry[i];
				}

				// Missions 0 to 2 map to mission01 to mission03; any later index keeps mission01.
				switch(i)
				{
					case 0:
					{
						textID	= (int)eListType.mission01;
					}
					break;
					case 1:
					{
						textID	= (int)eListType.mission02;
					}
					break;
					case 2:
					{
						textID	= (int)eListType.mission03;
					}
					break;
				}
				// A mission with no reward list shows its text with no icon, and its achieved
				// state is not checked.
				if(_rewardLists[textID] != null && _rewardLists[textID].Count > 0)
				{
					achieve		= IsAchieveMission(missionID);
					// The mission flag survives only when the reward was not already got.
					missionFlag	= (missionFlag && (_rewardLists[textID][0].getFlag == false));
					id			= CmenuUtility.GetRewardDataMasterId(_rewardLists[textID][0].rewardData);
					missionIcon		= CmenuUtility.GetRewardDataIcon(_rewardLists[textID][0].rewardData, true);
					missionMiniIcon	= CmenuUtility.GetRewardDataIcon(_rewardLists[textID][0].rewardData, false);
					itemType	= GetItemType(CmenuUtility.GetRewardDataType(_rewardLists[textID][0].rewardData));
					missionNum	= CmenuUtility.GetRewardDataNum(_rewardLists[textID][0].rewardData);
					missionElementIcon	= CmenuUtility.GetRewardDataElement(_rewardLists[textID][0].rewardData);
					missionLv		= CmenuUtility.GetRewardDataLv(_rewardLists[textID][0].rewardData);
					missionStarNum	= CmenuUtility.GetRewardDataStarNum(_rewardLists[textID][0].rewardData);
					missionRuisIcon	= CmenuUtility.GetRewardDataRuiIcon(_rewardLists[textID][0].rewardData);
					type		= GetGetType(_rewardLists[textID][0]);
				}
				// The all-clear crystal shows only when every mission flag holds and the all-clear
				// reward was not already got.
				crystalMissionFlag	= (crystalMissionFlag && missionFlag);
				reMiDsp.SetMissionInfo(i, CmissionManager.GetMissionText(missionID), achieve, missionFlag);
				reMiDsp.SetItemInfo(i, id, missionIcon, missionMiniIcon, itemType, missionNum, achieve, type, missionFlag, missionElementIcon, missionLv, missionStarNum, missionRuisIcon);
			}
			//全クリアミッション
			bool	allGetFlag		= false;
			long	allId			= 0;
			Sprite	allIcon			= null;
			Sprite	allMiniIcon		= null;
			Sprite	allElementIcon	= null;
			Sprite[] allRuisIcon	= null;
			int		allLv			= 0;
			int		allStarNum		= 0;
			CguiCoIcnAll.eIconType	allItemType	= CguiCoIcnAll.eIconType.item;
			int		allNum			= 0;
			if(_rewardLists[(int)eListType.missionAll] != null && _rewardLists[(int)eListType.missionAll].Count > 0)
			{
				allGetFlag		= _rewardLists[(int)eListType.missionAll][0].getFlag;
				crystalMissionFlag	= (crystalMissionFlag && (allGetFlag == false));
				allId			= CmenuUtility.GetRewardDataMasterId(_rewardLists[(int)eListType.missionAll][0].rewardData);
				allIcon			= CmenuUtility.GetRewardDataIcon(_rewardLists[(int)eListType.missionAll][0].rewardData, true);
				allMiniIcon		= CmenuUtility.GetRewardDataIcon(_rewardLists[(int)eListType.missionAll][0].rewardData, false);
				allItemType		= GetItemType(CmenuUtility.GetRewardDataType(_rewardLists[(int)eListType.missionAll][0].rewardData));
				allNum			= CmenuUtility.GetRewardDataNum(_rewardLists[(int)eListType.missionAll][0].rewardData);
				allElementIcon	= CmenuUtility.GetRewardDataElement(_rewardLists[(int)eListType.missionAll][0].rewardData);
				allLv			= CmenuUtility.GetRewardDataLv(_rewardLists[(int)eListType.missionAll][0].rewardData);
				allStarNum		= CmenuUtility.GetRewardDataStarNum(_rewardLists[(int)eListType.missionAll][0].rewardData);
				allRuisIcon		= CmenuUtility.GetRewardDataRuiIcon(_rewardLists[(int)eListType.missionAll][0].rewardData);
			}
			// Slot 3 of the mission panel holds the all-missions reward.
			reMiDsp.SetItemInfo(3, allId, allIcon, allMiniIcon, allItemType, allNum, allGetFlag, CguiReRewIcnFirst.eType.non, crystalMissionFlag, allElementIcon, allLv, allStarNum, allRuisIcon);
		}

		// Three slots match the most party characters shown.
		_scenarioInfo = new sScenarioInfo[3];
		bool		expMax	= false;
		uint		expNum	= CuserStatus.GetUserData().exp;
		PlayerRankMasterData	expPlayerRank	= Cserver.GetMasterPlayerRankRank(CuserStatus.GetUserData().rank);
		uint		expGap	= _effectValue.exp;
		int		expDif	= CuserStatus.GetUserData().rank - _effectValue.lv;
		// One nextExp per rank from the snapshot rank to the current one: a gain from rank 10 to
		// 12 builds three entries.
		uint[]	expTable	= new uint[expDif + 1];
		// A current rank with nextExp 0 is shown as capped.
		if(expPlayerRank != null && expPlayerRank.nextExp == 0){
			expMax	= true;
		}
		PlayerRankMasterData	tableRankData	= null;
		for(int i = 0; i < expTable.Length; i++){
			expTable[i]	= 0;
			tableRankData	= Cserver.GetMasterPlayerRankRank(_effectValue.lv + i);
			if(tableRankData != null){
				expTable[i]	= (uint)tableRankData.nextExp;
			}
		}

		reChDsp.SetExpData(_effectValue.lv,(uint)_exp,_effectValue.exp,expTable);
		reChDsp.SetExpGaugeUpStop(true);
		// Gauge positions are in ranks: with snapshot 80 of 100, current 30 of 200 and two
		// rank-ups, start is 0.8 and end is 30/200 + 2 - 0.8 = 1.35.
		float	start	= (float)expGap/(float)expTable[0];
		float	end		= ((float)expNum/(float)expTable[expTable.Length - 1]) + expDif - start;
		// A start fraction of a full rank or more is wrapped by one, and end grows by one to
		// match.
		if(start >= 1.0f){
			start	-= 1;
			end		+=1;
		}
		reChDsp.SetExpGage(start,end,1.0f,expMax);
		
		//-----------------------------------------------------------------------------

		// キャラ経験値ゲージとシナリオキ

		// カットイン
		_cutinSprite	= new Sprite[3];

		Cdeck cdeckData = CgameStatus.deck;
		_charaCount=0;
		// In multiplayer only this user's units are shown; solo play shows the first three slots,
		// and _charaCount counts only the slots shown.
		for(int i=0;i<(int)Cparty.eUnitIndex.num;i++){
			if(CmenuStatus.multi && CgameStatus.GetUserIDAtIndex(i)!=CuserStatus.GetUserData().userID){
				continue;
			}
			if(CmenuStatus.multi==false && i>=3){
				continue;
			}
			CcharaParam charaParam	= cdeckData.units[i].cp;
			Sprite	keyTex		= null;
			Sprite	cutinTex	= CresourceManager.Instance.GetAsset(charaParam.res_cutin) as Sprite;
			// The cut-in sprite is stored by display index, not by party slot, so it lines up with
			// _scenarioInfo.
			_cutinSprite[_charaCount]	= cutinTex;
			
			reChDsp.SetGaugeUpStop(_charaCount,true);
			reChDsp.SetPtCharaIcon(_charaCount,charaParam.charaID,charaParam.lv,CresourceManager.Instance.GetAsset(charaParam.res_icon) as Sprite);
			// The key info is built before the lock sprites are read, since they come from its
			// menu resource list.
			GetKeyInfo(out _scenarioInfo[_charaCount],charaParam.charaID);
			// Lock images come from sprite 0 and 1 of the first segment's scenario resource; they
			// stay null when the asset or its component is missing.
			if(_scenarioInfo[_charaCount].menuResID != null && _scenarioInfo[_charaCount].menuResID.Length>0){
				GameObject	scenarioResource	= CresourceManager.Instance.GetAsset(_scenarioInfo[_charaCount].menuResID[0]) as GameObject;

				if(scenarioResource != null){
					CscenarioRes resource		= scenarioResource.GetComponent<CscenarioRes>();
					if(resource != null){
						_scenarioInfo[_charaCount].lockBody	= resource.sprite[0];
						_scenarioInfo[_charaCount].lockHaps	= resource.sprite[1];
					}
				}
			}
			
			if(_scenarioInfo[_charaCount].keyResID!=0){
				keyTex = CresourceManager.Instance.GetAsset(_scenarioInfo[_charaCount].keyResID) as Sprite;
			}
			reChDsp.SetPtGetKeyNum(_charaCount,_scenarioInfo[_charaCount].getKeyNum);
			reChDsp.SetPtLockIcon(_charaCount,_scenarioInfo[_charaCount].lockBody,_scenarioInfo[_charaCount].lockHaps);
			reChDsp.SetKeyTex(_charaCount,keyTex);
			reChDsp.SetKeyData(_charaCount,_scenarioInfo[_charaCount].getKeyNum,_scenarioInfo[_charaCount].prevKeyNum,_scenarioInfo[_charaCount].expTable);
			reChDsp.SetKeyGage(_charaCount,_scenarioInfo[_charaCount].startRate,_scenarioInfo[_charaCount].maxRate,1.0f,_scenarioInfo[_charaCount].max);
			string bigTitle	= string.Empty;
			string subTitle	= string.Empty;
			// Titles start at count 0; SettingScenarioInfo moves them along later.
			if(_scenarioInfo[_charaCount].count < _scenarioInfo[_charaCount].bigTitleStr.Length){
				bigTitle=_scenarioInfo[_charaCount].bigTitleStr[_scenarioInfo[_charaCount].count];
				subTitle=_scenarioInfo[_charaCount].titleStr[_scenarioInfo[_charaCount].count];
			}
			reChDsp.SetTitleText(_charaCount,CguiReChPtDspKey.eFont.title,bigTitle);
			reChDsp.SetTitleText(_charaCount,CguiReChPtDspKey.eFont.hyphen,subTitle);
			_charaCount++;
		}
		
		int	nextKeyRateNum=0;
		// Integer split of 30 over the displayed characters: 1 gives 30 and 2 gives 15; three
		// characters leave the rate unset.
		if(_charaCount>0 && _charaCount<3){
			nextKeyRateNum=30/_charaCount;
			reChDsp.SetKeyRate(nextKeyRateNum);
		}

		// Slots beyond the displayed count are hidden.
		for(int i = _charaCount; i < 3; i++){
			reChDsp.SetCharaHide(i, true);
		}

		// Runs after the panels, so _helper is settled before the chara phase reaches its helper
		// step.
		FriendSetting();
		
		//-----------------------------------------------------------------------------
		//ワールドイベント

		if(_eventPointList != null){
			// Event reward icons are loaded here rather than in LoadFile; UnloadFile releases
			// them.
			for(int i = 0; i < _eventPointList.Count; ++i){
				CmenuUtility.LoadRewardDataIcon(_eventPointList[i].rewardData, true);
			}
		}

		//-----------------------------------------------------------------------------

		LoadCrystalItem(Cserver.areaResponse.itemId);
		// The crystal icons loaded on the line above are read back by CalcCrystalDlg once the
		// reward animation ends.
		FadeIn(0.25f);
		SetState(eState.can);
	}

	//-----------------------------------------------------------------------------

	// 値の初期化
	protected override void Init() {
	
		// One server request pass; RequestServer and SettingServerInfo only handle index 0.
		_requestServerLoopNum = 1;

		_flowMgr.AttachFlow(eFlowList.result,this);
		
		// ステートの初期化
		_state	= eState.non;

		// タイマーを初期化
		_time	= 0.0f;

		_wait	= 0;

		// ポーズしてるかどうかのフラグを初期化
		_pause	= false;

		// 友好度ヘルパー入手出来たか
		_helper	= false;
		
		_scrollFlg	= false;
		
		_requestOnly = false;

		_charaCount = 0;

		// _effectValueの初期化
		_effectValue	= new sEffectValue();
		// Three key slots, all zeroed.
		_keys= new int[3];
		for(int t=0;t<_keys.Length;t++){
			_keys[t] = 0;
		}

		// サウンドデータ
		_seID		= new int[(int)eSound.num];
		// -1 marks a free sound slot; Run resets slots whose sound has stopped.
		for(int i = 0; i < _seID.Length; i++){
			_seID[i]	= -1;
		}

		// タッチ判定用コンポーネントのインスタンスを取得
		_touchMgr	= this.gameObject.GetComponent<CtouchManager>();

		// Replaced by the server's key list in SettingServerInfo, which may be null; GetKeyInfo
		// checks for that.
		_keyList = new List<KeyData>();

		_eventDlgCount = 0;
		_reviewIkesuFlag	= false;
	}

	//-----------------------------------------------------------------------------

	// 値の終了化
	protected override void Term() {
		// After bunMaxStep is cleared, the second review prompt condition cannot hold until the
		// value is set again.
		_flowMgr.DetachFlow(eFlowList.result, false);
		//バンキング終了
		CgameStatus.bunMaxStep = 0;
	}

	//-----------------------------------------------------------------------------

	// サーバーへのリクエスト
	protected override void RequestServer() {
		// Case 0 captures the pre-result player values, builds the mission, can and achievement
		// data, and sends it by the route that matches the play mode.
		switch(_requestServerIdx){
			case 0:
				//データ格納
				_effectValue.money	= CuserStatus.GetUserData().money;
				// The snapshot must be taken before the request, since Setting compares it with
				// the user data after the response.
				_effectValue.exp	= CuserStatus.GetUserData().exp;
				_effectValue.lv		= CuserStatus.GetUserData().rank;
				
				// Result code 1 means success and 2 failure.
				int				gameResult	= 1;
				if(CgameStatus.success == false){
					gameResult	= 2;
				}
				int i;
				long[] missionFlag=null;
				int flagCount=0;
				GateMasterData gateData=Cserver.GetMasterGate(CgameStatus.gateID);
				// Two passes: the first counts achieved missions to size the array, the second
				// fills it. Gate missions 11, 12 and 13 with 11 and 13 achieved give [11, 13];
				// none achieved leaves it null.
				if(gateData!=null){
					for(i=0;i<gateData.missonId.Length;i++){
						if(IsAchieveMission((int)gateData.missonId[i])){
							flagCount++;
						}
					}
					if(flagCount>0){
						missionFlag=new long[flagCount];
						flagCount=0;
						for(i=0;i<gateData.missonId.Length;i++){
							if(IsAchieveMission((int)gateData.missonId[i])){
								missionFlag[flagCount]=gateData.missonId[i];
								flagCount++;
							}
						}
					}
				}

				int		normalCount		= 0;		// 通常コイン獲得数
				int		feverCount		= 0;		// フィーバーコイン獲得数
				int		risingCount		= 0;		// ライジングコイン獲得数
				int		rainbowCount	= 0;		// レインボウコイン獲得数
				int		feverBossCount	= 0;		// ボスフィーバーコイン獲得数
				int		risingBossCount	= 0;		// ボスライジングコイン獲得数
				int		rainbowBossCount= 0;		// ボスレインボウコイン獲得数
				int		feverRareCount	= 0;		// レアフィーバーコイン獲得数
				int		risingRareCount	= 0;		// レアライジングコイン獲得数
				int		rainbowRareCount= 0;		// レアレインボウコイン獲得数

				// Indices 0 to 5 of the second argument are summed for each enemy type.
				for(i=0;i<6;i++){
					// Silver cans of every enemy type go into normalCount; gold, rainbow and black
					// go into the fever, rising and rainbow counts, kept separate for boss and
					// rare enemies.
					normalCount	+= CgameStatus.GetCanCount(eEnemyType.zako,i, eCan.silver);
					normalCount	+= CgameStatus.GetCanCount(eEnemyType.target,i, eCan.silver);
					normalCount	+= CgameStatus.GetCanCount(eEnemyType.boss,i, eCan.silver);
					normalCount	+= CgameStatus.GetCanCount(eEnemyType.rare,i, eCan.silver);

					feverCount	+= CgameStatus.GetCanCount(eEnemyType.zako,i, eCan.gold);
					risingCount	+= CgameStatus.GetCanCount(eEnemyType.zako,i, eCan.rainbow);
					rainbowCount+= CgameStatus.GetCanCount(eEnemyType.zako,i, eCan.black);
					
					feverCount	+= CgameStatus.GetCanCount(eEnemyType.target,i, eCan.gold);
					risingCount	+= CgameStatus.GetCanCount(eEnemyType.target,i, eCan.rainbow);
					rainbowCount+= CgameStatus.GetCanCount(eEnemyType.target,i, eCan.black);

					feverBossCount	+= CgameStatus.GetCanCount(eEnemyType.boss,i, eCan.gold);
					risingBossCount	+= CgameStatus.GetCanCount(eEnemyType.boss,i, eCan.rainbow);
					rainbowBossCount+= CgameStatus.GetCanCount(eEnemyType.boss,i, eCan.black);

					feverRareCount	+= CgameStatus.GetCanCount(eEnemyType.rare,i, eCan.gold);
					risingRareCount	+= CgameStatus.GetCanCount(eEnemyType.rare,i, eCan.rainbow);
					rainbowRareCount+= CgameStatus.GetCanCount(eEnemyType.rare,i, eCan.black);

				}

				// Each positive count becomes one entry with a fixed type code; per-unit entries
				// carry the unit's character id and the dictionary entries carry their key.
				List<AchievementData>	achievementList		= new List<AchievementData>();
				AchievementData			achievementData		= null;
				int		shotAchievementCount	= 0;
				int		supportAchievementCount	= 0;
				// Nothing is collected when the achievement array is null.
				if(CgameStatus.achievement != null){
					if(CgameStatus.shotAchievement != null){
						for(i=0;i<CgameStatus.shotAchievement.Length;i++){
							// Per-unit counts are taken from the first three slots in solo play,
							// and in multiplayer from the slots whose user id matches this user.
							if(((!CmenuStatus.multi) && i<3) || CgameStatus.userID[i]==CuserStatus.GetUserData().userID){
								if(CgameStatus.shotAchievement[i]>0){
									achievementData				= new AchievementData();
									achievementData.achievementType	= 52;
									achievementData.thresholdCount	= CgameStatus.shotAchievement[i];
									achievementData.value			= CgameStatus.deck.units[i].cp.charaID;
									achievementList.Add(achievementData);
									shotAchievementCount+= CgameStatus.shotAchievement[i];
								}
							}
						}
					}
					if(CgameStatus.supportAchievement != null){
						for(i=0;i<CgameStatus.supportAchievement.Length;i++){
							if(((!CmenuStatus.multi) && i<3) || CgameStatus.userID[i]==CuserStatus.GetUserData().userID){
								if(CgameStatus.supportAchievement[i]>0){
									achievementData				= new AchievementData();
									achievementData.achievementType	= 54;
									achievementData.thresholdCount	= CgameStatus.supportAchievement[i];
									achievementData.value			= CgameStatus.deck.units[i].cp.charaID;
									achievementList.Add(achievementData);
									supportAchievementCount += CgameStatus.supportAchievement[i];
								}
							}
						}
					}
					// Indexes 2 to 5 of the achievement array each map to their own type code.
					if(CgameStatus.achievement[2]>0){
						achievementData							= new AchievementData();
						achievementData.achievementType			= 55;
						achievementData.thresholdCount			= CgameStatus.achievement[2];
						achievementList.Add(achievementData);
					}
					if(CgameStatus.achievement[3]>0){
						achievementData							= new AchievementData();
						achievementData.achievementType			= 56;
						achievementData.thresholdCount			= CgameStatus.achievement[3];
						achievementList.Add(achievementData);
					}
					if(CgameStatus.achievement[4]>0){
						achievementData							= new AchievementData();
						achievementData.achievementType			= 57;
						achievementData.thresholdCount			= CgameStatus.achievement[4];
						achievementList.Add(achievementData);
					}
					if(CgameStatus.skillAchievement != null){
						for(i=0;i<CgameStatus.skillAchievement.Length;i++){
							if(((!CmenuStatus.multi) && i<3) || CgameStatus.userID[i]==CuserStatus.GetUserData().userID){
								if(CgameStatus.skillAchievement[i]>0){
									achievementData				= new AchievementData();
									achievementData.achievementType	= 92;
									achievementData.thresholdCount	= CgameStatus.skillAchievement[i];
									achievementData.value			= CgameStatus.deck.units[i].cp.charaID;
									achievementList.Add(achievementData);
								}
							}
						}
					}
					if(CgameStatus.achievement[5]>0){
						achievementData							= new AchievementData();
						achievementData.achievementType			= 58;
						achievementData.thresholdCount			= CgameStatus.achievement[5];
						achievementList.Add(achievementData);
					}
					
					// Each dictionary key with a positive count becomes one entry with that key as
					// its value.
					if(CgameStatus.itemAchievement != null){
						int throwNum	= 0;
						foreach(int key in CgameStatus.itemAchievement.Keys){
							throwNum	= CgameStatus.itemAchievement[key];
							if(throwNum > 0){
								achievementData							= new AchievementData();
								achievementData.achievementType			= 60;
								achievementData.thresholdCount			= throwNum;
								achievementData.value					= key;
								achievementList.Add(achievementData);
							}
						}
					}
					
					if(CgameStatus.gimmickAchievement != null){
						int throwNum	= 0;
						foreach(int key in CgameStatus.gimmickAchievement.Keys){
							throwNum	= CgameStatus.gimmickAchievement[key];
							if(throwNum > 0){
								achievementData							= new AchievementData();
								achievementData.achievementType			= 62;
								achievementData.thresholdCount			= throwNum;
								achievementData.value					= key;
								achievementList.Add(achievementData);
							}
						}
					}
				}
				
				AreaMasterData areaMaster = Cserver.GetMasterArea(CgameStatus.ikesuID);
				// When the boss is the area's own enemy, level 0 is sent instead of the boss
				// level.
				bool             _bossOverride   = CgameStatus.bossEnemyID == areaMaster.enemyId;
                int              lv              = _bossOverride ? 0 : CgameStatus.bossEnemyLv;
                long             id              = CgameStatus.bossEnemyID;
				EnemyMasterData	bossMaster		= Cserver.GetMasterEnemy(id);
				// A linked enemy id replaces the boss id in the request.
				if(bossMaster != null && bossMaster.linkEnemyId != 0){
					id	= bossMaster.linkEnemyId;
				}
				// A multiplayer host sends its mission flags, a guest sends none, and solo play
				// uses its own call.
				if(CmenuStatus.multi){
					if(CmenuStatus.host){
						Cserver.RequestAreaResultMH(CgameStatus.response.userPlayId,gameResult,missionFlag,
													normalCount,feverCount,risingCount,rainbowCount,
													feverBossCount,risingBossCount,rainbowBossCount,
													feverRareCount,risingRareCount,rainbowRareCount,
													CgameStatus.clearTime,
													CgameStatus.boss,
									achievementList,
													id,
													lv);
					}else{
						Cserver.RequestAreaResultMG(CgameStatus.response.userPlayId,gameResult,null,
													normalCount,feverCount,risingCount,rainbowCount,
													feverBossCount,risingBossCount,rainbowBossCount,
													feverRareCount,risingRareCount,rainbowRareCount,
													CgameStatus.clearTime,
													CgameStatus.boss,
									achievementList,
													id,
													lv);
					}
				}else{
					Cserver.ReceiveAreaResult(CgameStatus.response.userPlayId,gameResult,missionFlag,
													normalCount,feverCount,risingCount,rainbowCount,
													feverBossCount,risingBossCount,rainbowBossCount,
													feverRareCount,risingRareCount,rainbowRareCount,
													CgameStatus.clearTime,
													CgameStatus.boss,
									achievementList,
													id,
													lv);
				}
			break;
		}
	}
	
	//-----------------------------------------------------------------------------
	// サーバーからの情報を処理する
	protected override void SettingServerInfo() {
		// Case 0 stores the key list and every reward list from the area response into the slots
		// named by eListType.
		switch(_requestServerIdx){
			case 0:
				//キー情報格納
				_keyList	= Cserver.areaResponse.keyData;
				// Sized to endReward, so every eListType slot from initClear to special exists.
				_rewardLists	= new List<ResultRewardData>[(int)eListType.endReward];
				_rewardLists[(int)eListType.initClear]	= Cserver.areaResponse.initClearRewardData;
				AreaMasterData areaData = Cserver.GetMasterArea(CgameStatus.ikesuID);
				int	firstGateID	= 0;
				if(areaData != null && areaData.gateId != null && areaData.gateId.Length > 0)
				{
					firstGateID	= (int)areaData.gateId[0];
				}
				// For one specific area id on its first gate, getting the first-clear reward sets
				// the review flag and reports progress.
				if(CgameStatus.ikesuID == 10005 && CgameStatus.gateID == firstGateID){
					if(_rewardLists[(int)eListType.initClear] != null && _rewardLists[(int)eListType.initClear].Count > 0 && _rewardLists[(int)eListType.initClear][0].getFlag){
						_reviewIkesuFlag	= true;
						//■Adjust
						CadjustManager.Instance.SetProgress("Battle");
					}
				}
				_rewardLists[(int)eListType.rainbow]		= Cserver.areaResponse.rainbowCanRewardData;
				_rewardLists[(int)eListType.mission01]		= Cserver.areaResponse.mission1ClearRewardData;
				_rewardLists[(int)eListType.mission02]		= Cserver.areaResponse.mission2ClearRewardData;
				_rewardLists[(int)eListType.mission03]		= Cserver.areaResponse.mission3ClearRewardData;
				_rewardLists[(int)eListType.missionAll]		= Cserver.areaResponse.missionAllClearRewardData;
				_rewardLists[(int)eListType.silver]			= Cserver.areaResponse.silverCanRewardData;
				_rewardLists[(int)eListType.gold]			= Cserver.areaResponse.goldCanRewardData;
				_rewardLists[(int)eListType.partsClash]		= Cserver.areaResponse.partsCrashCanRewardData;
				_rewardLists[(int)eListType.special]		= Cserver.areaResponse.spRewardData;

				// A failed run with no gold, rainbow, parts-clash or special rewards marks the
				// result as request-only; silver and mission lists are not checked.
				if(!CgameStatus.success){
					if(_rewardLists[(int)eListType.gold].Count == 0 && 
						_rewardLists[(int)eListType.rainbow].Count == 0 && 
						_rewardLists[(int)eListType.partsClash].Count == 0 && 
						_rewardLists[(int)eListType.special].Count == 0
						){
						_requestOnly	= true;
					}
				}

				//ワールドイベント
				_eventPointList	= Cserver.areaResponse.eventResultRewardData;
				
			break;
		}
	}

	//-----------------------------------------------------------------------------
	// リソースをロード
	protected override void LoadFile() {
		// A tutorial request-only state also sets the flag, so UnloadFile and Setting skip as
		// well.
		if(_requestOnly || IsTutorialRequestOnly()){
			_requestOnly = true;
			return;
		}

		int	i, ii;
		// キャラクター
		Cdeck	deck	= CgameStatus.deck;
		// Loads for every party slot, not only the ones Setting displays; UnloadFile walks the
		// same slots.
		for(i = 0; i < (int)Cparty.eUnitIndex.num; i++){
			CcharaParam charaData	= deck.units[i].cp;
			CresourceManager.Instance.Load(charaData.res_cutin);
			CresourceManager.Instance.Load(charaData.res_icon);
			CresourceManager.Instance.Load(GetCharaKeyResID(charaData.charaID));
			//シナリオメニュー画像
			CresourceManager.Instance.Load(GetHapsResID(charaData.charaID));
		}

		// イケス
		AreaMasterData areaData = Cserver.GetMasterArea(CgameStatus.ikesuID);

		// ボスの名前
		EnemyMasterData	bossMaster	= null;

		// The boss resource id comes from the response's updated enemy data, the same source
		// Setting reads.
		if(areaData != null)
		{
			if(Cserver.areaResponse.updateEnemyData != null){
				bossMaster	= Cserver.GetMasterEnemy(Cserver.areaResponse.updateEnemyData.enemyId);
			}

			if(bossMaster != null && bossMaster.menuResourceId != 0)
			{
				CresourceManager.Instance.Load((int)bossMaster.menuResourceId);
			}
		}
		
		//-----------------------------------------------------------------------------

		//仲間設定
		bool _helper = 	CmenuStatus.SelectHelperNpc==false			&& 
						CmenuStatus.SelectHelperFriend==false		&& 
						CmenuStatus.SelectHelperId!=0;
		// Loads the same resources FriendSetting reads: both icons, two attack icons, two element
		// icons and the kind icons.
		if(_helper){
			CcharaParam	charaParamTemp	= CmenuStatus.SelectHelperCp;
			CgodParam	godParamTemp	= CmenuStatus.SelectHelperGp;
			// キャラアイコン
			CresourceManager.Instance.Load(charaParamTemp.res_icon);
			
			// 神アイコン
			CresourceManager.Instance.Load(godParamTemp.res_icon);
			
			AttackMasterData attMaster	= Cserver.GetMasterAttack(godParamTemp.strID);
			if(attMaster != null){
				CresourceManager.Instance.Load((int)attMaster.gameResourceId);
			}
			attMaster = Cserver.GetMasterAttack(godParamTemp.coopStrID);
			if(attMaster != null){
				CresourceManager.Instance.Load((int)attMaster.gameResourceId);
				
			}
			
			// 属性
			ElementMasterData elemData	= Cserver.GetMasterElement(godParamTemp.elementID);// 神属性
			if(elemData != null){
				CresourceManager.Instance.Load((int)elemData.resourceId[0]);
			}
			elemData					= Cserver.GetMasterElement(charaParamTemp.elementID);// キャラ属性
			if(elemData != null){
				CresourceManager.Instance.Load((int)elemData.resourceId[0]);
			}
			
			//神の類別
			long[]	ruiIdList	= godParamTemp.ruiList;
			KindMasterData	kindMaster	= null;
			for(i=0;i<ruiIdList.Length;i++){
				kindMaster= Cserver.GetMasterKind(ruiIdList[i]);
				if(kindMaster != null && kindMaster.iconFileId.Length >= 2){
					CresourceManager.Instance.Load((int)kindMaster.iconFileId[1]);
				}
			}
		}

		int		itemMax	= 0;
		// 報酬データのテクスチャー
		for(i = 0; i < (int)eListType.num; i++)
		{
			if(_rewardLists[i] != null){
				for(ii = 0; ii < _rewardLists[i].Count; ii++)
				{
					if(_rewardLists[i][ii].rewardData != null){
						itemMax++;
					}
				}
			}
		}
		
		// Loads the large icon of every reward in every list slot.
		if(_rewardLists != null) {
			for(i = 0; i < (int)eListType.num; i++) {
				for(ii = 0; ii < _rewardLists[i].Count; ii++) {
					CmenuUtility.LoadRewardDataIcon(_rewardLists[i][ii].rewardData, true);
				}
			}
		}
	}

	//-----------------------------------------------------------------------------
	// リソースをアンロード
	protected override void UnloadFile() {
		// Returns early on request-only, matching LoadFile, which loaded nothing in that case.
		if(_requestOnly){
			return;
		}

		// Drops the cut-in array so the sprites are no longer referenced from here.
		_cutinSprite	= null;

		int		i, ii;

		// キャラクター
		Cdeck	deck	= CgameStatus.deck;

		// Everything below needs the resource manager instance.
		if(CresourceManager.Instance != null){
			CguiReFriDialog	dialog		= _stateMgr[0].GetGui((int)eGui.friendDlg) as CguiReFriDialog;
			bool			_helper		= (	(CmenuStatus.SelectHelperNpc == false)		&& 
											(CmenuStatus.SelectHelperFriend == false)	&& 
											(CmenuStatus.SelectHelperId != 0));

			// Clears the helper board icons first, so the dialog no longer points at the sprites
			// unloaded below.
			dialog.GetClassFriPtDialog().SetGodIcon(null, 1, 1, null, 0);
			dialog.GetClassFriPtDialog().SetCharaIcon(0, null, 1, null);
			
			// Unloads the helper resources, checking arrays for null and length before indexing.
			if(_helper){
				CgodParam godPrmTemp	= CmenuStatus.SelectHelperGp;
				CcharaParam charaPrmTemp= CmenuStatus.SelectHelperCp;
				CresourceManager.Instance.Unload(godPrmTemp.res_icon);
				CresourceManager.Instance.Unload(charaPrmTemp.res_icon);
				
				ElementMasterData godMaster	= Cserver.GetMasterElement(godPrmTemp.elementID);
				if(godMaster!=null && godMaster.resourceId!=null && godMaster.resourceId.Length>0){
					CresourceManager.Instance.Unload((int)godMaster.resourceId[0]);
				}
				ElementMasterData charaMaster = Cserver.GetMasterElement(charaPrmTemp.elementID);
				if(charaMaster!=null && charaMaster.resourceId!=null && charaMaster.resourceId.Length>0){
					CresourceManager.Instance.Unload((int)charaMaster.resourceId[0]);
				}
				
				AttackMasterData	attData		= Cserver.GetMasterAttack(godPrmTemp.strID);
				if(attData!=null){
					CresourceManager.Instance.Unload((int)attData.gameResourceId);
				}
				attData		= Cserver.GetMasterAttack(godPrmTemp.coopStrID);
				if(attData!=null){
					CresourceManager.Instance.Unload((int)attData.gameResourceId);
				}
				
				//神の類別
				long[]	ruiIdList	= godPrmTemp.ruiList;
				KindMasterData	kindMaster	= null;
				for(i=0;i<ruiIdList.Length;i++){
					kindMaster= Cserver.GetMasterKind(ruiIdList[i]);
					if(kindMaster != null && kindMaster.iconFileId.Length >= 2){
						CresourceManager.Instance.Unload((int)kindMaster.iconFileId[1]);
					}
				}
			}
			
			
			// イケス
			AreaMasterData	areaData	= Cserver.GetMasterArea(CgameStatus.ikesuID);
			EnemyMasterData	bossMaster	= null;
			if(areaData != null)
			{
				bossMaster	= Cserver.GetMasterEnemy(areaData.enemyId);

				if(bossMaster != null && bossMaster.menuResourceId != 0)
				{
					CresourceManager.Instance.Unload((int)bossMaster.menuResourceId);
				}
			}
			
			// Walks all party slots, as LoadFile did, and unloads cut-in, icon, key and scenario
			// menu resources.
			for(i = 0; i < (int)Cparty.eUnitIndex.num; i++){
				CcharaParam charaData = deck.units[i].cp;
				CresourceManager.Instance.Unload(charaData.res_cutin);
				CresourceManager.Instance.Unload(charaData.res_icon);

				CresourceManager.Instance.Unload(GetCharaKeyResID(charaData.charaID));
				CresourceManager.Instance.Unload(GetHapsResID(charaData.charaID));
			}
			
			// 報酬データのテクスチャー
			if(_rewardLists != null){
				// Releases the reward icons loaded in LoadFile.
				for(i = 0; i < (int)eListType.num; i++)
				{
					for(ii = 0; ii < _rewardLists[i].Count; ii++)
					{
						CmenuUtility.UnloadRewardDataIcon(_rewardLists[i][ii].rewardData);
					}
				}
			}

			// Releases the event icons loaded in Setting.
			if(_eventPointList != null){
				for(i = 0; i < _eventPointList.Count; ++i){
					CmenuUtility.UnloadRewardDataIcon(_eventPointList[i].rewardData);
				}
			}

			//クリスタル
			UnloadCrystalItem(Cserver.areaResponse.itemId);
		}
	}

	//-----------------------------------------------------------------------------
	// はじめのインスタンス化
	protected override void Begin() {
		// Builds every panel once, before the first Run.
		Setting();
	}

	//-----------------------------------------------------------------------------
	// 毎フレーム呼ばれる処理
	protected override void Run() {
		// Base processing runs before this flow's own phases.
		base.Run();

		// Frame time drives _time; pausing zeroes it so every timed step waits.
		float	fpsTime	= Ctime.GetUpdate();
		if(_pause) {
			fpsTime	= 0.0f;
		}

		// 再生が完了しているかを調べる
		for(int i = 0; i < _seID.Length; i++)
		{
			// Frees sound slots whose sound has stopped.
			if((_seID[i]!= -1) && (CsoundManagerCri.Instance.IsPlay(_seID[i]) == false))
			{
				_seID[i]	= -1;
			}
		}

		// ステート分岐
		switch(_state) {
			// キャンのアニメ
			case eState.can:
				// Moves on right away when there is no can manager or no cans; otherwise it waits
				// for the can animation to end, and a tap skips the wait.
				bool	wait	= true;
				if((_canManager != null) && (_canNum > 0)){
					if(_canManager.IsEnd()){
					}
					else{
						wait	= false;
					}
				}
				
				// 入力待ち
				if(wait || _touchMgr.IsRelease()){
					// On this path the next phase is always the record panel.
					SetState(eState.record);
				}
				break;
				
			// レコードのアニメ
			case eState.record:
				// Sub-step 0 starts the record panel; later taps skip its animation, and once it
				// has ended a tap goes to the reward phase.
				CguiReRecDspAll	reRecDsp	= _stateMgr[0].GetGui((int)eGui.record) as CguiReRecDspAll;
				// The ended-and-tapped check comes first, so a tap after the animation ends
				// advances rather than skipping.
				if(reRecDsp.IsEndAnim() && _touchMgr.IsRelease()) {
					if(CgameStatus.success){						
						SetState(eState.reward);
					}else{
						SetState(eState.reward);
					}
					((CsoundManager)CsoundManagerCri.Instance).Play(97, false, 0.0f, 8, 0, 5);
				}else{
					// The skip branch is checked before the start branch, so on the first frame
					// only the panel start runs.
					if(_wait > 0){
						// 入力待ち
						if(_touchMgr.IsRelease()) {
							((CsoundManager)CsoundManagerCri.Instance).Play(97, false, 0.0f, 8, 0, 5);
							reRecDsp.AnimSkip();
							_wait	= 1;
							_time	= 0.0f;
						}
					}	
					// Starts the panel once and moves to sub-step 1, where taps begin to count as
					// skips.
					if(_wait == 0){
						_stateMgr[0].SetState((int)eGui.record,	false);
						_wait++;
						_time	= 0.0f;
					}
				}					
				break;
			
			// リワードのアニメ
			case eState.reward:
				CguiReRewDspAll	reRewDsp	= _stateMgr[0].GetGui((int)eGui.reward) as CguiReRewDspAll;
				
				// スクロール動かしたかどうかを判定する
				if(reRewDsp.IsTouchPad())
				{
					// Any touch of the scroll pad during this phase marks the next tap as a scroll
					// release.
					_scrollFlg	= true;
				}
				
				// After the animation: 1 starts the crystal dialog, 2 waits for it, 3 shows event
				// dialogs one at a time, 4 goes back to 3, and 5 waits for the tap that leaves.
				if(reRewDsp.IsEndAnim()){
					
					//神クリスタルダイアログ
					if(_wait == 1){
						// -1 means there were no crystal items, so the phase goes straight to the
						// event dialogs.
						_crystalDlgIdx	= CalcCrystalDlg(Cserver.areaResponse.itemId);
						if(_crystalDlgIdx == -1){
							_wait = 3;
						}
						else{
							_wait = 2;
						}
					}
					else if(_wait == 2){
						// Waits for whichever slot the crystal dialog used.
						if(IsEndDialog(_crystalDlgIdx)){
							_wait = 3;
						}
					}
					else if(_wait == 3){
						//ワールドイベントダイアログ
						if(IsEndDialog(1)){
							// Each pass shows the next event reward; with two entries the steps
							// run 3, 4, 3, 4, 3, 5.
							if(_eventPointList != null && _eventPointList.Count > 0 && _eventDlgCount < _eventPointList.Count){
								string str = Cserver.GetMasterTextText(417);
								EventMasterData ev = Cserver.GetMasterEvent(_eventPointList[_eventDlgCount].eventId);
								EventPointRewardMasterData ep = Cserver.GetMasterEventPointReward(_eventPointList[_eventDlgCount].eventPointRewardId);
								if(ev != null && ep != null){
									str = string.Format(str, ev.title, ep.point, ep.name, ep.description);
									CflowBase.sDlgConvItemInfo item;
									item = new CflowBase.sDlgConvItemInfo();
									int num = CmenuUtility.GetRewardDataNum(_eventPointList[_eventDlgCount].rewardData);
									// Yen rewards show no count.
									if(_eventPointList[_eventDlgCount].rewardData.yen > 0){
										num = 0;
									}
									item.masterId	= CmenuUtility.GetRewardDataMasterId(_eventPointList[_eventDlgCount].rewardData);
									item.type		= GetIconType(CmenuUtility.GetRewardDataType(_eventPointList[_eventDlgCount].rewardData));
									item.itemSpr	= CmenuUtility.GetRewardDataIcon(_eventPointList[_eventDlgCount].rewardData, true);
									// God rewards show their element as the sub-icon; others show
									// the small icon.
									if(item.type == CguiCoIcnAll.eIconType.god){
										item.subSpr		= CmenuUtility.GetRewardDataElement(_eventPointList[_eventDlgCount].rewardData);
									}else{
										item.subSpr		= CmenuUtility.GetRewardDataIcon(_eventPointList[_eventDlgCount].rewardData, false);
									}
									item.starNum	= CmenuUtility.GetRewardDataStarNum(_eventPointList[_eventDlgCount].rewardData);
									item.lv			= CmenuUtility.GetRewardDataLv(_eventPointList[_eventDlgCount].rewardData);
									item.num		= num;
									item.ruiIcon	= CmenuUtility.GetRewardDataRuiIcon(_eventPointList[_eventDlgCount].rewardData);
									ClearDialogInfo(1);
									RequestDialog(	1,
													CguiCoDlgConv.eTitle.confirm, 
													str, 
													new CflowBase.sDlgConvBtnInfo[] {
														new CflowBase.sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
													},
													new sDlgConvItemInfo[]{
														item
													});
									StartDialog(1, -900.0f);
									// Moves on after requesting the dialog; step 3 then waits for
									// slot 1 to close before the next one.
									_eventDlgCount++;
									_wait = 4;
								}
								else{
									_wait = 5;
								}
							}
							else{
								_wait = 5;
							}
						}
					}
					else if(_wait == 4){
						// A bounce back to 3 so the next check of slot 1 happens on a later frame.
						_wait = 3;
					}
					else if(_touchMgr.IsRelease()) {
						// A tap that follows a scroll only clears the flag.
						if(_scrollFlg == false)
						{
							// 次ステートへ
							if(CgameStatus.success){
								// On success a multiplayer guest goes straight to the character
								// panel, and everyone else sees missions; a failed run ends here.
								if(CmenuStatus.multi && CmenuStatus.host==false){
									SetState(eState.chara);
								}else{
									SetState(eState.mission);
								}
							}
							else{
								SetState(eState.end);
							}
							((CsoundManager)CsoundManagerCri.Instance).Play(97, false, 0.0f, 8, 0, 5);
						}
						
						// Cleared on every tap, so one scroll only swallows one tap.
						_scrollFlg	= false;
					}
				}else{
					// 入力待ち

					if(_wait > 0){
						if(_touchMgr.IsRelease()) {
							((CsoundManager)CsoundManagerCri.Instance).Play(97, false, 0.0f, 8, 0, 5);
							reRewDsp.AnimSkip();
							_wait	= 1;
							_time	= 0.0f;
						}
					}	
					// Same start and skip pattern as the record phase.
					if(_wait == 0){
						_stateMgr[0].SetState((int)eGui.reward,	false);
						_wait++;
						_time	= 0.0f;
					}
				}	
				break;

			// ミッションのアニメ
			case eState.mission:
				// Starts and skips like the record phase; once the animation has ended, a tap goes
				// to the character panel.
				CguiReMiDspAll	reMiDsp	= _stateMgr[0].GetGui((int)eGui.mission)	as CguiReMiDspAll;
				if(reMiDsp.IsEndAnim() && _touchMgr.IsRelease()) {
					// 次ステートへ
					SetState(eState.chara);
					((CsoundManager)CsoundManagerCri.Instance).Play(97, false, 0.0f, 8, 0, 5);
				}else{
					if(_wait > 0){
						// 入力待ち
						if(_touchMgr.IsRelease()) {
							((CsoundManager)CsoundManagerCri.Instance).Play(97, false, 0.0f, 8, 0, 5);
							reMiDsp.AnimSkip();
							_wait	= 1;
							_time	= 0.0f;
						}
					}	
					if(_wait == 0){
						_stateMgr[0].SetState((int)eGui.mission,	false);
						_wait++;
						_time	= 0.0f;
					}
				}					
				break;

			// キャラクターのアニメ
			case eState.chara:
				// Sub-steps: 0 to 2 run the experience gauge and level-up dialogs, 3 to 8 run the
				// key gauges of slots 0 to 2, 9 to 12 handle the helper friend offer, 13 and 14
				// the review prompt, and 15 onward show the next icon and wait for a tap.
				CguiReChDspAll	reChDsp	= _stateMgr[0].GetGui((int)eGui.chara)		as CguiReChDspAll;
				CguiReFriDialog	dialog	= _stateMgr[0].GetGui((int)eGui.friendDlg)	as CguiReFriDialog;
				// Seconds the cut-in stays up when a key gauge fills.
				float	dispLockSprTime	= 2;
				// The panel state is set every frame until a second has passed, then the
				// experience animation starts.
				if(_wait == 0){
					_stateMgr[0].SetState((int)eGui.chara, false);
					//経験値の表示が終わるまで待つ
					if(_time > 1.0f){
						_time	= 0.0f;
						++_wait;
					}
				}
				else if(_wait == 1){
					reChDsp.StartExpAnim();
					++_wait;
				}
				else if(_wait == 2){
					// Each level-up shows a friend-limit dialog, unless another dialog is still
					// open, in which case the level is counted but no dialog appears.
					if(reChDsp.GetExpGaugeUp()){
						_lvUpCount++;
						// Rank reached is the snapshot rank plus the level-ups so far: from rank
						// 10, the second level-up checks rank 12 against 11.
						int num = GetAddFriendNum(_effectValue.lv + _lvUpCount);
						if(IsEndDialog()){
							_dlgWait = 1;
							ClearDialogInfo();
							string str = null;
							// A positive friend-limit increase shows text 355 with the number;
							// otherwise text 375 is shown.
							if(num > 0){
								str = Cserver.GetMasterTextText(355);
								str = string.Format(str, num);
							}else{
								str = Cserver.GetMasterTextText(375);
							}
							RequestDialog(CguiCoDlgConv.eTitle.confirm, 
											str, 
											new CflowBase.sDlgConvBtnInfo[] {
												new CflowBase.sDlgConvBtnInfo( 0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
											}
							);
							StartDialog(-800.0f);
						}
					}
					else if(_dlgWait == 1){
						// The gauge restarts only after the level-up dialog closes.
						if(IsEndDialog()){
							_dlgWait = 0;
							reChDsp.ExpGaugeReStart();
						}

					}
					else if(_touchMgr.IsRelease() || reChDsp.IsExpAnimEnd()){
						if(_touchMgr.IsRelease()){
							((CsoundManager)CsoundManagerCri.Instance).Play(97, false, 0.0f, 8, 0, 5);
						}
						reChDsp.SkipExpAnim();
						++_wait;
					}
				}
				else if(_wait == 3){
					if(reChDsp.IsExpAnimEnd()){
						// With no displayed character, the key gauges are skipped.
						if(0 < _charaCount){
							reChDsp.StartKeyAnim(0);
							++_wait;
						}
						else{
							_wait	= 9;
						}
					}
				}
				else if(_wait == 4){
					// When slot 0's gauge fills, the cut-in shows, the gauge stops and _time goes
					// to -2, so taps are ignored until it climbs back to zero.
					if(reChDsp.GetGaugeUp(0)){
						SettingScenarioInfo(0);
						_stateMgr[0].SetDraw((int)eGui.cutin, true, dispLockSprTime, false);
						reChDsp.GaugeStop(0);
						_time = -dispLockSprTime;
						((CsoundManager)CsoundManagerCri.Instance).Play(101, false, 0.0f, 8, 0, 5);
					}
					else if (_time < 0.0f && _time + fpsTime >=0.0f){
						reChDsp.GaugeReStart(0);
					}
					else if(_time >= 0.0f){
						// A tap or the end of the animation finishes this slot's gauge.
						if(_touchMgr.IsRelease() || reChDsp.IsKeyAnimEnd(0)){
							if(_touchMgr.IsRelease()){
								((CsoundManager)CsoundManagerCri.Instance).Play(97, false, 0.0f, 8, 0, 5);
							}
							reChDsp.SkipKeyAnim(0);
							++_wait;
						}
					}
				}
				else if(_wait == 5){
					// Starts the next slot only when it is displayed; otherwise it jumps to step
					// 9.
					if(reChDsp.IsKeyAnimEnd(0)){
						if(1 < _charaCount){
							reChDsp.StartKeyAnim(1);
							++_wait;
						}else{
							_wait	= 9;
						}
					}
				}
				else if(_wait == 6){
					// Same fill, pause and restart as slot 0, for slot 1.
					if(reChDsp.GetGaugeUp(1)){
						SettingScenarioInfo(1);
						_stateMgr[0].SetDraw((int)eGui.cutin, true, dispLockSprTime, false);
						reChDsp.GaugeStop(1);
						_time = -dispLockSprTime;
						((CsoundManager)CsoundManagerCri.Instance).Play(101, false, 0.0f, 8, 0, 5);
					}else if (_time < 0.0f && _time + fpsTime >=0.0f){
						reChDsp.GaugeReStart(1);
					}else if(_time >= 0.0f){
						if(_touchMgr.IsRelease() || reChDsp.IsKeyAnimEnd(1)){
							if(_touchMgr.IsRelease()){
								((CsoundManager)CsoundManagerCri.Instance).Play(97, false, 0.0f, 8, 0, 5);
							}
							reChDsp.SkipKeyAnim(1);
							++_wait;
						}
					}
				}
				else if(_wait == 7){
					// Same check for slot 2.
					if(reChDsp.IsKeyAnimEnd(1)){
						if(2 < _charaCount){
							reChDsp.StartKeyAnim(2);
							++_wait;
						}
						else{
							_wait	= 9;
						}
					}
				}
				else if(_wait == 8){
					// Same fill, pause and restart as slot 0, for slot 2.
					if(reChDsp.GetGaugeUp(2)){
						SettingScenarioInfo(2);
						_stateMgr[0].SetDraw((int)eGui.cutin, true, dispLockSprTime, false);
						reChDsp.GaugeStop(2);
						_time = -dispLockSprTime;
						((CsoundManager)CsoundManagerCri.Instance).Play(101, false, 0.0f, 8, 0, 5);
					}
					else if (_time < 0.0f && _time + fpsTime >=0.0f){
						reChDsp.GaugeReStart(2);
					}
					else if(_time >= 0.0f){
						if(_touchMgr.IsRelease() || reChDsp.IsKeyAnimEnd(2)){
							if(_touchMgr.IsRelease()){
								((CsoundManager)CsoundManagerCri.Instance).Play(97, false, 0.0f, 8, 0, 5);
							}
							// The tutorial command for the end of the result is only sent when
							// slot 2's gauge finishes.
							SetTutorialCommand(CtutorialCtrl.eCommand.result_end,true);
							reChDsp.SkipKeyAnim(2);
							++_wait;
						}
					}
				}
				else if(_wait == 9){
					//チュートリアルの最終スキップまでここで待つ
					if(IsTutorialDispTips()==false){
						// With an eligible helper the flow goes to the friend offer; otherwise the
						// next icon appears and the review check runs.
						if(_helper){
							_wait++;
						}
						else{
							//友好度ヘルパー
							reChDsp.SetNextIconHide(false);
							_wait	= 13;
						}
					}
				}
				else if(_wait == 10){
					// The helper dialog waits for slot 2's key animation to end.
					if(reChDsp.IsKeyAnimEnd(2)){
						//友好度ヘルパー
						_stateMgr[0].SetDraw((int)eGui.friendDlg, true, 0.0f, false);
						// Opens the fade behind the dialog; both later paths close it.
						OpenDialogFade(-790.0f);
						_wait++;
						_time	= 0.0f;
					}
				}
				else if(_wait == 11){
					CguiReFriPtDialog	helPer	= dialog.GetClassFriPtDialog();
					int	iBtn	= helPer.GetPushBtn();
					// Escape counts as button 0 when no button was pushed.
					if(iBtn == -1 && (UnityEngine.Input.GetKeyDown(KeyCode.Escape))) {
						iBtn = 0;
					}
					if(iBtn != -1)
					{
						// ダイアログを消す
						_stateMgr[0].SetDraw((int)eGui.friendDlg, false, 0.0f, false);
						// Button 0 sends the friend offer once no other dialog is open; any other
						// button closes the fade and goes to the review check.
						if(iBtn == 0)
						{
							if(IsEndDialog())
							{
								Cserver.SendFriendOffer(CmenuStatus.SelectHelperId);
								_wait++;
							}
						}
						else
						{
							CloseDialogFade();
							_wait = 13;
						}
					}
				}
				else if(_wait == 12){
					// On success a confirmation with text 356 is shown; on failure only the fade
					// is closed; both paths then continue to the review check.
					if(IsEndServer()){
						if(Cserver.IsSuccess){
							ClearDialogInfo();
							RequestDialog(	CguiCoDlgConv.eTitle.confirm	,
											Cserver.GetMasterTextText(356)		,
											new CflowBase.sDlgConvBtnInfo[]{
												new CflowBase.sDlgConvBtnInfo (0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true),
											}
							);
							StartDialog(-900.0f);
						}else{
							CloseDialogFade();
						}
						_wait++;
					}
				}
				else if(_wait == 13){
					if(IsEndDialog()){
						// A review prompt appears only when IsDispReview names one; otherwise step
						// 15.
						if(IsDispReview() != 0){
							DispReview();
							_wait++;
						}
						else{
							_wait = 15;
						}
					}
				}
				else if(_wait == 14){
					if(IsEndDialog()){
						// Handles the review button after the prompt closes.
						SetReviewPushBtn(GetDlgPushBtn(0));
						_wait++;
					}
				}
				else if(_wait == 15){
					if(IsEndDialog()){
						// The next icon appears once all dialogs are closed, then a tap ends the
						// screen.
						reChDsp.SetNextIconHide(false);
						_wait++;
					}
				}
				else if(_touchMgr.IsRelease()) {
					SetState(eState.end);
					((CsoundManager)CsoundManagerCri.Instance).Play(97, false, 0.0f, 8, 0, 5);
				}
				break;

			// 終了
			case eState.end:
				// On entry all input is turned off, so no later tap can reach the panels.
				if(_wait == 0){
					_wait	= 1;
					_time	= 0.0f;
					for(int t=0;t<_inputTable.Length;t++){
						_inputTable[t].Enabled = false;
					}
				}
				// After 0.3 s the flow ends toward home for a multiplayer guest and toward the
				// area screen otherwise; step 2 keeps this from running twice.
				if(_wait == 1 && _time > 0.3f){
					if(CmenuStatus.multi && CmenuStatus.host==false){
						EndProc(eFlowList.home,0.0f,0.25f, true);
					}else{
						EndProc(eFlowList.ikesu,0.0f,0.25f, true);
					}
					_wait	= 2;
					_time	= 0.0f;
				}
				break;
		}
		
		// コインを全て獲得した状態で、缶の演出が終わった時
		if(CgameStatus.success) {
			// Runs every frame after a successful run with every coin caught once the can
			// animation has ended.
			if((_goodCatch) && (_canManager.IsEnd())){
				_stateMgr[0].SetDraw((int)eGui.effMany, true, 0, false);
				_stateMgr[0].SetDraw((int)eGui.effKira, true, 0, false);
			}
		}
		
		

		// Time is added last, so a timer reset earlier in this frame already holds this frame's
		// time: a reset to 0 becomes 0.016 and -2 becomes -1.984.
		_time	+= fpsTime;
	}

	//-----------------------------------------------------------------------------
	// 遅い更新
	protected override void LateRun() {

	}

	//-----------------------------------------------------------------------------
	// 座標等の計算
	protected override void CalcGui() {
	}

	//-----------------------------------------------------------------------------
	// フローが終わったときに呼ばれる
	protected override void EndFlowProc() {

	}
}
