/*
 * Sets up and runs one battle of the Cgame flow. Setting fetches assets by resource ID from
 * CresourceManager into the load records and hands them to the singleton managers. It also builds
 * the shared HP pool and wires cameras, GUIs and inputs, and CalcResource later finishes the god
 * skill loads and moves _loadState through load, download and non. The wave route lives in _waves
 * and is walked by order group through _waveData, while IsEndWave and IsEndTurn report progress.
 * The action starters set _clap, _wait and _time, and CalcPause and CalcStatus run the
 * pause/continue dialog and the status panel as small state machines on _pause and _status.state.
 */
using System;
using elrinex.entity;
using UnityEngine;

public partial class Cgame : CflowBase
{
	/// <summary>
	/// Later steps read values set earlier here: stateManager comes from _stateMgr, _deck is set
	/// before the HP loop, and _gateLoad.res is set before the background setup. The unchecked
	/// GetComponent calls need each listed resource ID to resolve to a GameObject.
	/// </summary>
	private void Setting()
	{
		// The four BGM slots are indexed by eBgm. A slot stays null when its asset is not a
		// GameObject, and the array is passed to the flow manager as it is.
		CsoundResourcesCri[] array = new CsoundResourcesCri[4];
		GameObject assetCri = CresourceManager.Instance.GetAsset(_battleBgmID) as GameObject;
		if (assetCri != null)
		{
			array[(int)eBgm.battle] = assetCri.GetComponent<CsoundResourcesCri>();
		}
		assetCri = (CresourceManager.Instance.GetAsset(_bossBgmID) as GameObject);
		if (assetCri != null)
		{
			array[(int)eBgm.boss] = assetCri.GetComponent<CsoundResourcesCri>();
		}
		assetCri = (CresourceManager.Instance.GetAsset(_rareBgmID) as GameObject);
		if (assetCri != null)
		{
			array[(int)eBgm.rare] = assetCri.GetComponent<CsoundResourcesCri>();
		}
		assetCri = (CresourceManager.Instance.GetAsset(_bunBgmID) as GameObject);
		if (assetCri != null)
		{
			array[(int)eBgm.bun] = assetCri.GetComponent<CsoundResourcesCri>();
		}
		this._flowMgr.SetSoundResourceArray(array);
		Csection.Instance.Initialize(11, 12);
		// _useItemIcon is only reallocated when at least one item is listed. With none, the
		// foreach does nothing and SetUseItem gets whatever _useItemIcon already held.
		if (_useItemLoad.Count > 0)
		{
			this._useItemIcon = new CgameItemRes[_useItemLoad.Count];
		}
		// num is the position in _useItemIcon and follows the dictionary's enumeration order, not
		// the key values.
		int num = 0;
		foreach (int num2 in _useItemLoad.Keys)
		{
			GameObject assetCri2 = CresourceManager.Instance.GetAsset(_useItemLoad[num2].resID) as GameObject;
			_useItemLoad[num2].res = assetCri2.GetComponent<CgameItemRes>();
			this._useItemIcon[num] = _useItemLoad[num2].res;
			num++;
		}
		CbattleItemManager.Instance.SetUseItem(CgameStatus.itemID, CgameStatus.itemQuantity, this._useItemIcon);
		CbattleItemManager.Instance.SetGift(CgameStatus.response.giftEffectId);
		// A state manager prefab is instantiated only when its slot is empty and its resource ID
		// is nonzero. The multi and event managers may therefore stay null, and they are
		// null-checked further down.
		if (this._stateMgr[(int)eStateType.main] == null && _stateLoad.gameResID != 0)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(CresourceManager.Instance.GetAsset(_stateLoad.gameResID)) as GameObject;
			this._stateMgr[(int)eStateType.main] = gameObject.GetComponent<CstateManager>();
		}
		if (this._stateMgr[(int)eStateType.multi] == null && _stateLoad.multiResID != 0)
		{
			GameObject gameObject2 = UnityEngine.Object.Instantiate(CresourceManager.Instance.GetAsset(_stateLoad.multiResID)) as GameObject;
			this._stateMgr[(int)eStateType.multi] = gameObject2.GetComponent<CstateManager>();
		}
		if (this._stateMgr[(int)eStateType.eventt] == null && _stateLoad.eventResID != 0)
		{
			GameObject gameObject3 = UnityEngine.Object.Instantiate(CresourceManager.Instance.GetAsset(_stateLoad.eventResID)) as GameObject;
			this._stateMgr[(int)eStateType.eventt] = gameObject3.GetComponent<CstateManager>();
		}
		GameObject assetCri3 = CresourceManager.Instance.GetAsset(_gateLoad.resID) as GameObject;
		_gateLoad.res = assetCri3.GetComponent<CgameGateRes>();
		GateMasterData masterGate = Cserver.GetMasterGate(CgameStatus.gateID);
		CfishingManager.Instance.maxGoldCanNum = masterGate.maxGoldCanNum;
		CfishingManager.Instance.maxRainbowCanNum = masterGate.maxRainbowCanNum;
		CfishingManager.Instance.maxBlackCanNum = masterGate.maxRainbowCanNum;
		// CalcPause reads _continueMax: 0 means no continues, -1 means unlimited, and a positive
		// value is a cap compared with _continueCount.
		this._continueMax = masterGate.continueNum;
		// eFlg.reward mirrors missRewardFlag. CalcPause uses it to pick between its two closing
		// texts.
		if (CgameStatus.response.missRewardFlag)
		{
			this._flg |= (int)eFlg.reward;
		}
		else
		{
			this._flg &= ~(int)eFlg.reward;
		}
		this._waveData = new CwaveData();
		this._waveData.Initialize((int)masterGate.waveGroupId);
		// _waveMax counts waves in the group, while _waveOrderMax, set in InitWaves, counts order
		// groups of route entries.
		this._waveMax = this._waveData.GetWaveCount();
		// Character records with a zero ID are skipped, so their res or cutinRes keep their
		// earlier value.
		for (int i = 0; i < _charaLoad.Length; i++)
		{
			if (_charaLoad[i].resID != 0)
			{
				GameObject assetCri4 = CresourceManager.Instance.GetAsset(_charaLoad[i].resID) as GameObject;
				_charaLoad[i].res = assetCri4.GetComponent<CgameCharaRes>();
			}
			if (_charaLoad[i].cutinResID != 0)
			{
				_charaLoad[i].cutinRes = (CresourceManager.Instance.GetAsset(_charaLoad[i].cutinResID) as Sprite);
			}
		}
		bool flag = true;
		// Skill resources are only requested here. CalcResource attaches each one once GetAsset
		// returns it and registers it with CskillManager.
		for (int i = 0; i < _godLoad.Length; i++)
		{
			if (_godLoad[i].skillResID != 0)
			{
				CresourceManager.Instance.Load(_godLoad[i].skillResID, flag, true, -1);
			}
		}
		// This starts the sequence CalcResource advances: load until CresourceManager reports the
		// end, then download until CstreamingManager ends, then non.
		this._loadState = Cgame.eLoadState.load;
		foreach (int num2 in _gimmickLoad.Keys)
		{
			GameObject assetCri5 = CresourceManager.Instance.GetAsset(_gimmickLoad[num2].resID) as GameObject;
			_gimmickLoad[num2].res = assetCri5.GetComponent<CgameObjectRes>();
			// effect[2] and effect[1] are passed in that order, so each gimmick resource needs at
			// least three effects.
			CgimmickWall.Instance.AddResource(num2, _gimmickLoad[num2].res.effect[2], _gimmickLoad[num2].res.effect[1]);
		}
		foreach (int num3 in _battleItemLoad.Keys)
		{
			GameObject assetCri6 = CresourceManager.Instance.GetAsset(_battleItemLoad[num3].resID) as GameObject;
			_battleItemLoad[num3].res = assetCri6.GetComponent<CgameObjectRes>();
		}
		foreach (int num4 in _debuffLoad.Keys)
		{
			GameObject assetCri7 = CresourceManager.Instance.GetAsset(_debuffLoad[num4].resID) as GameObject;
			_debuffLoad[num4].res = assetCri7.GetComponent<CdebuffRes>();
		}
		foreach (int num5 in _elementLoad.Keys)
		{
			GameObject assetCri8 = CresourceManager.Instance.GetAsset(_elementLoad[num5].resID) as GameObject;
			_elementLoad[num5].res = assetCri8.GetComponent<CelementRes>();
		}
		this._deck = CgameStatus.deck;
		// Gate objects 0 to 3 fill background slots 0 to 3, objects 4 and 5 go to CexpectManager,
		// and object 6, when present, fills background slot 4.
		for (int i = 0; i < 3; i++)
		{
			CbgManager.Instance.AddResource(i, _gateLoad.res.objects[i]);
		}
		CbgManager.Instance.AddResource(3, _gateLoad.res.objects[3]);
		// The loop runs once (i = 0). It breaks when the gate has fewer than seven objects and
		// skips a null object 6, so such gates add no slot 4.
		for (int i = 0; i < 1; i++)
		{
			if (i + 6 >= _gateLoad.res.objects.Length)
			{
				break;
			}
			if (_gateLoad.res.objects[i + 6] != null)
			{
				CbgManager.Instance.AddResource(i + 4, _gateLoad.res.objects[i + 6]);
			}
		}
		CbgManager.Instance.SetFixedBgPos(_gateLoad.res.fixedBgPos);
		CbgManager.Instance.Setting();
		// Both managers get a 640 by 1136 world, set after their Setting calls.
		CbgManager.Instance.SetWorldWidth(640f);
		CbgManager.Instance.SetWorldHeight(1136f);
		CbgManager.Instance.SetBgScale(_gateLoad.res.bgScale);
		CbgManager.Instance.SetBgColor(_gateLoad.res.bgColor);
		CexpectManager.Instance.AddResource(0, _gateLoad.res.objects[4]);
		CexpectManager.Instance.AddResource(1, _gateLoad.res.objects[5]);
		CexpectManager.Instance.Setting();
		CexpectManager.Instance.SetWorldWidth(640f);
		CexpectManager.Instance.SetWorldHeight(1136f);
		// Camera 0 is the 3D camera. InitCamera2D(2) prepares two 2D slots before cameras 1 and 2
		// are placed in them.
		CwtsCtrl.SetCamera3D(this._camera[0]);
		CwtsCtrl.InitCamera2D(2);
		CwtsCtrl.SetCamera2D(0, this._camera[1]);
		CwtsCtrl.SetCamera2D(1, this._camera[2]);
		// Every GUI lookup below goes through the main state manager, so gameResID must have
		// produced one; the multi and event managers are optional.
		CstateManager stateManager = this._stateMgr[(int)eStateType.main];
		CguiGaFrame_ cguiGaFrame_ = stateManager.GetGui(11) as CguiGaFrame_;
		CguiGaFrameUnder_ frameUnder = cguiGaFrame_.GetFrameUnder();
		CguiGaFrameTop frameTop = cguiGaFrame_.GetFrameTop();
		Ccamera camera = CcameraManager.Instance.GetCamera(eCamera.world);
		camera.SetPos(new Vector3(0f, -0f, 0f));
		CcomboCounter.Initialize();
		CguiBg cguiBg = stateManager.GetGui(0) as CguiBg;
		cguiBg.SetMaterials(_gateLoad.res.materials);
		CfadeCtrl cfadeCtrl = stateManager.GetGui(26) as CfadeCtrl;
		cfadeCtrl.SetFadeColor(new Color(0f, 0f, 0f, 0.7f));
		cfadeCtrl.SetMaxTime(0.25f);
		CobjectManager.Instance.SetGuiBg(cguiBg);
		CobjectManager.Instance.SetInput(this._input[1]);
		CtalkManager.Instance.SetUnderGui(frameUnder);
		CtalkManager.Instance.SetInput(this._input[1]);
		CguiParent cguiParent = stateManager.GetGui(31) as CguiParent;
		CguiGasAll cguiGasAll = cguiParent.GetChild(0) as CguiGasAll;
		// _input[2] drives the scroll pad, while _input[1] serves the menus, talk and GUIs.
		this._scroll.SetEventSystem(this._input[2]);
		cguiGasAll.SetScrollPad(this._scroll);
		foreach (int num6 in _debuffLoad.Keys)
		{
			CdebuffManager.Instance.SetDebuffBox(num6, _debuffLoad[num6].res);
		}
		CguiParent cguiParent2 = stateManager.GetGui(32) as CguiParent;
		CguiGaGauBossHp child = cguiParent2.GetChild(0) as CguiGaGauBossHp;
		CobjectStatus.Instance.SetBossStatusGui(child);
		// SkillName and SkillFade are registered as CskillManager's end and fade callbacks.
		CskillManager.Instance.endDelegate = new CskillManager.EndDelegate(this.SkillName);
		CskillManager.Instance.fadeDelegate = new CskillManager.FadeDelegate(this.SkillFade);
		// num7 sums deck HP only over units that have both a character and a god parameter. Units
		// missing either get no frame sprites, talk, voice or HP. Index j must line up with
		// _godLoad and _charaLoad.
		int num7 = 0;
		for (int j = 0; j < this._deck.units.Length; j++)
		{
			CcharaParam cp = this._deck.units[j].cp;
			CgodParam gp = this._deck.units[j].gp;
			if (cp != null && gp != null)
			{
				frameUnder.SetElement(j, _godLoad[j].elementIcon.icon);
				frameUnder.SetSpriteGod(j, _godLoad[j].objRes.sprite[1]);
				CtalkGodManager.Instance.SetTalkResource(j, _godLoad[j].objRes.talkRes[0]);
				CtalkManager.Instance.SetTalkResource(j, _charaLoad[j].res.talkRes[0]);
				CvoiceManager.Instance.SetSoundResource(j, _charaLoad[j].res.voice);
				CcutinManager.Instance.SetTalkResource(j, _charaLoad[j].res.talkRes[1], _charaLoad[j].cutinRes, _charaLoad[j].res.sprite[3]);
				frameUnder.SetSpriteChara(j, _charaLoad[j].res.sprite[0], _charaLoad[j].res.sprite[1]);
				// In offline play every unit shows player number -1.
				if (!CphotonManager.Instance.offline)
				{
					frameUnder.SetPlayerNum(j, CgameStatus.GetPlayerNo(j));
				}
				else
				{
					frameUnder.SetPlayerNum(j, -1);
				}
				num7 += CdeckStatus.GetDeckHp(gp, cp, gp.abilityID, cp.abilityID);
			}
		}
		// The HP multiplier is 1 plus the consume_hp use-item bonus, floored at 0, and the product
		// is rounded half up. For example, 1234 HP with +0.1 gives 1234 * 1.1 + 0.5 = 1357.9,
		// truncated to 1357. A bonus of -1.5 gives a multiplier of 0 and an HP of 0.
		float num8 = 1f;
		num8 += CbattleItemManager.Instance.GetTypeUseMulti(CitemBox.eType.consume_hp);
		if (num8 < 0f)
		{
			num8 = 0f;
		}
		num7 = (int)((float)num7 * num8 + 0.5f);
		// The shared HP pool starts full.
		this._commonHp.SetNow(num7);
		this._commonHp.SetMax(num7);
		stateManager.SetState(0, false);
		stateManager.SetGuiInput(11, this._input[1]);
		stateManager.SetGuiInput(14, this._input[1]);
		stateManager.SetGuiInput(29, this._input[1]);
		stateManager.SetGuiInput(21, this._input[1]);
		stateManager.SetGuiInput(30, this._input[1]);
		stateManager.SetGuiInput(31, this._input[1]);
		stateManager.SetGuiInput(34, this._input[1]);
		this.SetMainMenuInput(this._input[1]);
		this.SetScrollInput(this._input[2]);
		// The multiplayer state loads fixed chat set 2 and five request texts, and feeds them to
		// both the chat GUI and the talk manager.
		if (this._stateMgr[(int)eStateType.multi] != null)
		{
			this._stateMgr[(int)eStateType.multi].SetState(0, false);
			CguiParent cguiParent3 = null;
			cguiParent3 = (this._stateMgr[(int)eStateType.multi].GetGui(0) as CguiParent);
			CguiGaChatAll cguiGaChatAll = cguiParent3.GetChild(0) as CguiGaChatAll;
			string[] chatContents = Cserver.GetMasterFixedChatContent(2).ToArray();
			int[] chatPageNos = Cserver.GetMasterFixedChatPageNo(2).ToArray();
			cguiGaChatAll.InitSetObject(chatContents, chatPageNos);
			CtalkManager.Instance.SetChatResource(chatContents);
			this._requestText = new string[]
			{
				Cserver.GetMasterTextText(184L),
				Cserver.GetMasterTextText(185L),
				Cserver.GetMasterTextText(186L),
				Cserver.GetMasterTextText(187L),
				Cserver.GetMasterTextText(188L)
			};
			CtalkManager.Instance.SetRequestResource(this._requestText);
			this._stateMgr[(int)eStateType.multi].SetGuiInput(0, this._input[1]);
			this._stateMgr[(int)eStateType.multi].SetGuiInput(1, this._input[1]);
		}
		if (this._stateMgr[(int)eStateType.eventt] != null)
		{
			this._stateMgr[(int)eStateType.eventt].SetState(0, false);
			// The sonar event turns on only when the response names an event whose master row has
			// a nonzero sonarWaveGroupId. Item IDs and the player's current holdings are copied
			// index-aligned for each sonar item.
			if (CgameStatus.response != null && CgameStatus.response.eventId != 0L)
			{
				EventMasterData masterEvent = Cserver.GetMasterEvent(CgameStatus.response.eventId);
				if (masterEvent != null && masterEvent.sonarWaveGroupId != 0L)
				{
					this._sonarEvent = true;
					this._sonarTalkGodID = CobjectManager.Instance.GetRandomGodID();
					this._sonarItemUseMax = masterEvent.sonarItemUseLimit;
					this._sonarItemID = new int[masterEvent.sonarItemId.Length];
					this._sonarItemHaveCount = new int[masterEvent.sonarItemId.Length];
					for (int k = 0; k < masterEvent.sonarItemId.Length; k++)
					{
						this._sonarItemID[k] = (int)masterEvent.sonarItemId[k];
						this._sonarItemHaveCount[k] = CitemBox.Instance.GetItemNum(this._sonarItemID[k]);
					}
					this._stateMgr[(int)eStateType.eventt].SetGuiInput(0, this._input[1]);
				}
			}
		}
		// The local deck slot is resolved from the Photon player ID, and this client starts as
		// non-owner.
		this._multi.deckNo = CgameStatus.GetOwnerIndex(CphotonManager.Instance.GetLocalPlayerID());
		this._multi.owner = false;
		this._gameTime = 0;
		this.FadeIn(0.25f);
		CgameSync.Initialize();
		CphotonManager.Instance.Sync();
		this.SetState(0, 0);
		CeffectManager.Instance.AddResources(this._effectRes);
		CgameStatus.boss = false;
		// ResumeSetting runs after SetState(0, 0) and the boss reset, and before the wave display
		// is written.
		if (CgameStatus.resume)
		{
			this.ResumeSetting();
		}
		// _waveCount is 0-based, so a count of 0 with _waveOrderMax 3 shows wave 1 of 3.
		frameTop.SetWaveNow(this._waveCount + 1);
		frameTop.SetWaveMax(this._waveOrderMax);
		CresourceManager.Instance.dispTimeLog = true;
	}

	private bool IsEndBoss()
	{
		// The flag tells GetBornBossCount whether the current order group is the last one
		// (_waveOrderMax - 1). The wave's bosses count as done when it reports zero.
		int bornBossCount = CobjectManager.Instance.GetBornBossCount(this._waveIndex, this._waveCount == this._waveOrderMax - 1);
		return bornBossCount == 0;
	}

	private bool IsEndWave()
	{
		// A wave ends when its bosses are done or the shared HP rate has reached exactly 0.
		bool result = false;
		if (this.IsEndBoss())
		{
			result = true;
		}
		else if (this._commonHp.GetRate() == 0f)
		{
			result = true;
		}
		return result;
	}

	private bool IsEndTurn()
	{
		// The turn keeps going while any enemy in object slots 4 to 67 is dead, or has ended
		// without reverting. The turn ends only when no such enemy exists and
		// CfishingManager.IsCan is false.
		bool result = false;
		bool flag = false;
		for (int i = 4; i < 68; i++)
		{
			Cenemy cenemy = CobjectManager.Instance.GetObject(i) as Cenemy;
			if (cenemy != null)
			{
				if (cenemy.IsDeath())
				{
					flag = true;
					break;
				}
				if (cenemy.IsEnd() && !cenemy.IsRevert())
				{
					flag = true;
					break;
				}
			}
		}
		if (!flag && !CfishingManager.Instance.IsCan())
		{
			result = true;
		}
		return result;
	}

	private CpartsData.Cparts GetBossInfo()
	{
		// Returns the first part of the current wave whose enemyType is 4, or null when there is
		// none.
		CpartsData wave = this._waveData.GetWave(this._waveIndex, this._waveNo);
		CpartsData.Cparts result = null;
		for (int i = 0; i < wave.parts.Length; i++)
		{
			if (wave.parts[i].enemyType == 4)
			{
				result = wave.parts[i];
				break;
			}
		}
		return result;
	}

	/// Route entries are grouped by wave order; an entry branches to the next group like a tree
	/// (one child per entry when the groups are equal, two when the next one is twice as large).
	/// Returns refNo itself when there is no next group.
	private int GetNextWave(int waveCount, int refNo, int select)
	{
		// level counts order groups while scanning; a new group starts at index 0 or wherever
		// GetOrderNo changes. begin and num become the start and size of group waveCount,
		// nextBegin and nextNum those of the following group, and the scan stops at the group
		// after that.
		int begin = 0, num = 0, level = -1;
		int nextBegin = -1, nextNum = 0;
		for (int i = 0; i < _waves.Length; i++)
		{
			if (i == 0 || _waveData.GetOrderNo(i) != _waveData.GetOrderNo(i - 1))
			{
				level++;
				if (level == waveCount + 1) nextBegin = i;
				else if (level > waveCount + 1) break;
				else { begin = i; num = 0; }
			}
			if (level == waveCount) num++;
			else if (level == waveCount + 1) nextNum++;
		}
		// Example: order numbers [0,1,1,2,2,2,2] with waveCount 1, refNo 2 and select 1 give begin
		// 1, num 2, nextBegin 3 and nextNum 4. Then per = 2 and next = 3 + 1 * 2 + 1 = 6, which is
		// within 3..6.
		if (nextBegin < 0 || num == 0) return refNo;
		// When the next group is smaller, per floors at 1 and the clamp pins overflow to its last
		// entry. For example, num 3 and nextNum 2 with offset 2 give nextBegin + 2, clamped to
		// nextBegin + 1.
		int per = Mathf.Max(1, nextNum / num);
		int next = nextBegin + (refNo - begin) * per + Mathf.Clamp(select, 0, per - 1);
		return Mathf.Clamp(next, nextBegin, nextBegin + nextNum - 1);
	}

	/// Sonar score of a route entry: its mean can rate in percent (100 = normal). 0 when the
	/// wave is past the order or the event list has no row for it.
	private int GetSonarWaveScore(System.Collections.Generic.List<EventSonarWaveMasterData> list, int waveCount, int refNo)
	{
		// A refNo inside _waves maps to that entry's waveIndex; otherwise refNo itself is used as
		// the list index.
		int index = (refNo < _waves.Length) ? _waves[refNo].waveIndex : refNo;
		if (list == null || waveCount >= _waveOrderMax || index < 0 || index >= list.Count || list[index].rateDeno == 0)
		{
			return 0;
		}
		EventSonarWaveMasterData data = list[index];
		// Integer percent, truncated. Rates 100, 120 and 80 over rateDeno 100 give 300 * 100 / 300
		// = 100, and rates 150 each give 150.
		return (data.silverCanRate + data.goldCanRate + data.partsCrashCanRate) * 100 / (data.rateDeno * 3);
	}

	/// Draws the pendulum step maximum (throw and rethrow) by the weights of the config's bunRate.
	private void PendulumStepLot()
	{
		int[] rate = Cserver.GetMasterBattleConfig(1).bunRate;
		int total = 0;
		for (int i = 0; i < rate.Length; i++) total += rate[i];
		int[] step = new int[2];
		for (int j = 0; j < step.Length; j++)
		{
			// Upper bound at least 1. rnd is reduced by each weight until it falls below the
			// current one, and the last index catches the rest. With rates [50,30,20], rnd 65 goes
			// past index 0 with 15 left, which stops at index 1.
			int rnd = UnityEngine.Random.Range(0, Mathf.Max(total, 1));
			for (step[j] = 0; step[j] < rate.Length - 1 && rnd >= rate[step[j]]; step[j]++) rnd -= rate[step[j]];
		}
		_pendulumStepMax = step[0];
		_pendulumStepMax2 = step[1];
	}

	/// Rolls (0-99) for the clap chance (against attackRate) and the clap result (against the resultRate sums).
	private void ClapResultLot()
	{
		// Both rolls are independent and lie in 0..99, since the int Range excludes its maximum.
		_clappableRate = UnityEngine.Random.Range(0, 100);
		_clapResultRate = UnityEngine.Random.Range(0, 100);
	}

	/// Route table from CgameSync.InitWaves; starts at the first entry, outside a rare wave.
	public void InitWaves(int[] wave, int[] rare, int[] expect, int[] waveIndex, bool rareFlg)
	{
		// The input arrays must be at least wave.Length long. _waveOrderMax counts order groups
		// through _waveData, so _waveData must be initialized before this call.
		_waves = new Cwaves[wave.Length];
		_waveOrderMax = 0;
		for (int i = 0; i < _waves.Length; i++)
		{
			_waves[i].normal = wave[i];
			_waves[i].rare = rare[i];
			_waves[i].expect = expect[i];
			_waves[i].waveIndex = waveIndex[i];
			if (i == 0 || _waveData.GetOrderNo(i) != _waveData.GetOrderNo(i - 1)) _waveOrderMax++;
		}
		// rareBorn is only set here and never cleared.
		if (rareFlg) _flg |= (int)eFlg.rareBorn;
		_waveCount = 0;
		_waveRefNo = 0;
		_waveRet = -1;
		// With an empty table, _waveIndex and _waveNo keep their previous values.
		if (_waves.Length > 0)
		{
			_waveIndex = _waves[0].waveIndex;
			_waveNo = _waves[0].normal;
		}
	}

	private bool GetGamePause()
	{
		bool result = false;
		// The game is paused while the tutorial pause holds or a skill is running.
		result = this._tutorialPause;
		if (CskillManager.Instance.IsSkill())
		{
			result = true;
		}
		return result;
	}

	private void CalcResource()
	{
		// Each god whose skill resource is still missing is polled every call. The resource is
		// stored once GetAsset returns it, and registered with CskillManager under gp.skillID only
		// when that deck slot has a god.
		for (int i = 0; i < _godLoad.Length; i++)
		{
			if (_godLoad[i].skillRes == null && _godLoad[i].skillResID != 0)
			{
				GameObject assetCri = CresourceManager.Instance.GetAsset(_godLoad[i].skillResID) as GameObject;
				if (assetCri != null)
				{
					_godLoad[i].skillRes = assetCri.GetComponent<CskillRes>();
					CgodParam gp = this._deck.units[i].gp;
					if (gp != null)
					{
						CskillManager.Instance.AddResources(i, gp.skillID, _godLoad[i].skillRes);
					}
				}
			}
		}
		// In the download state, nothing happens until streaming ends. In the non state, nothing
		// happens at all.
		Cgame.eLoadState loadState = this._loadState;
		if (loadState != Cgame.eLoadState.load)
		{
			if (loadState == Cgame.eLoadState.download)
			{
				if (CstreamingManager.Instance.IsEnd(true))
				{
					this._loadState = Cgame.eLoadState.non;
				}
			}
		}
		else if (CresourceManager.Instance.IsEnd(true))
		{
			CstreamingManager.Instance.Download();
			this._loadState = Cgame.eLoadState.download;
		}
	}

	private void SkillName()
	{
		// Shows skill-name GUI 20, the panel SkillStart fills, with 2f as its time argument.
		this._stateMgr[(int)eStateType.main].SetDraw(20, true, 2f, false);
	}

	private void SkillFade(float fadeTime)
	{
		// The fade time is kept in _skill, and the fade GUI's out time is zeroed.
		this._skill.fadeTime = fadeTime;
		CfadeCtrl cfadeCtrl = this._stateMgr[(int)eStateType.main].GetGui(26) as CfadeCtrl;
		cfadeCtrl.SetOutTime(0f);
	}

	public void ClapStart(float timeMax, float time, bool reverse)
	{
		this._clap.state = 0;
		this._clap.timeMax = timeMax;
		this._clap.time = time;
		this._clap.reverse = reverse;
		// timeFix keeps the starting time while time itself may change.
		this._clap.timeFix = time;
		CsoundManagerCri.Instance.Play(41, false, 0f, 0, 1, 5);
		CcameraManager.Instance.Shake(8f, 40f, 0.5f);
		AddMissionCount(eVariable.clap, 1);
		AddAchievementCount(CgameStatus.eAchievement.clap, 1, 0);
		this._stateMgr[(int)eStateType.main].SetDraw(27, true, 1f, true);
		this._wait = 70;
		this._time = 0f;
		// Every battle item in object slots 100 to 131 is graded up.
		for (int i = 100; i < 132; i++)
		{
			CbattleItem cbattleItem = CobjectManager.Instance.GetObject(i) as CbattleItem;
			if (cbattleItem != null)
			{
				cbattleItem.GradeUp();
			}
		}
		// The sync comes last so the clap state, wait and item grades are all set before it.
		CphotonManager.Instance.Sync();
	}

	public void CatapultStart(float timeMax, float time, bool reverse)
	{
		this._clap.timeMax = timeMax;
		this._clap.time = time;
		this._clap.reverse = reverse;
		this._clap.wall = -1;
		// State 1 is chosen only when CgameSync has counted at least one clap, and wall -1 clears
		// the target wall.
		if (CgameSync.clapCount > 0)
		{
			this._clap.state = 1;
		}
		else
		{
			this._clap.state = 0;
		}
		this._wait = 10;
		this._time = 0f;
	}

	public void ThrowStart(int objectID01, int objectID02, int deckNo)
	{
		// The two objects are linked before their energy is zeroed. Only the first object becomes
		// grabbable and has its pendulum cleared.
		CgameSync.Instance.ConnectGod(objectID01, objectID02);
		Cobject @object = CobjectManager.Instance.GetObject(objectID01);
		Cobject object2 = CobjectManager.Instance.GetObject(objectID02);
		if (@object != null)
		{
			@object.SetEnergy(0);
		}
		if (object2 != null)
		{
			object2.SetEnergy(0);
		}
		CtalkManager.Instance.Talk(deckNo, CtalkManager.eTalk.bunPush, 0f);
		if (@object != null)
		{
			@object.SetGrabEnable(true);
			@object.ClearPendulum();
		}
		// GUI 18 stays shown until ThrowEnd hides it.
		this._stateMgr[(int)eStateType.main].SetDraw(18, true, 0f, false);
		this._clap.state = 0;
		this._wait = 20;
		this._time = 0f;
		base.SetTutorialBunStart(deckNo);
	}

	public void ThrowEnd()
	{
		// The partner is detached from whichever object currently holds the order.
		Cobject @object = CobjectManager.Instance.GetObject(CobjectManager.Instance.GetOrderObjectID());
		if (@object != null)
		{
			@object.DisconnectPartner();
		}
		this._stateMgr[(int)eStateType.main].SetDraw(18, false, 0f, false);
		this._wait = 60;
		this._time = 0f;
	}

	public void SkillStart(int objectID, int deckNo)
	{
		// The name panel only changes when CskillManager returns a sprite.
		Sprite sprite = CskillManager.Instance.Create(objectID);
		if (sprite != null)
		{
			CguiGaSpName cguiGaSpName = this._stateMgr[(int)eStateType.main].GetGui(20) as CguiGaSpName;
			cguiGaSpName.SetSprite(sprite);
		}
		CvoiceManager.Instance.Play(deckNo, CvoiceManager.eVoice.cutinEnd, eSoundLayer.skillVoice);
		Cobject @object = CobjectManager.Instance.GetObject(objectID);
		if (@object != null)
		{
			@object.ResetMp();
		}
		AddMissionCount(eVariable.skill, 1);
		AddAchievementCount(CgameStatus.eAchievement.skill, 1, deckNo);
		this._clap.state = 0;
		this._wait = 30;
		this._time = 0f;
		// Closing the windows makes sure an open pause dialog or status panel does not stay up
		// during the skill.
		this.CloseWindow();
	}

	public void ChatStart(int deckNo, int chatNo)
	{
		// chatNo is an offset from talk value 11, so chatNo 0 plays 11 and chatNo 2 plays 13.
		CtalkManager.Instance.Talk(deckNo, (CtalkManager.eTalk)(11 + chatNo), 0f);
	}

	protected void CloseWindow()
	{
		// Each window is closed only when its state is active and its GUI is drawn. The pause
		// branch also ends the dialog fade.
		if (this._pause != 0 && this._stateMgr[(int)eStateType.main].IsDraw(30))
		{
			this._stateMgr[(int)eStateType.main].SetDraw(30, false, 0f, false);
			base.CloseDialogFade();
			this._pause = 0;
		}
		if (this._status.state != 0 && this._stateMgr[(int)eStateType.main].IsDraw(31))
		{
			this._stateMgr[(int)eStateType.main].SetDraw(31, false, 0f, false);
			this._status.state = 0;
		}
	}

	protected void CalcPause()
	{
		// _pause runs a state machine: 1 builds the dialog, 2 reads its buttons, 3 confirms a
		// continue, 4 confirms a retire, and 0 means closed.
		CguiParent cguiParent = this._stateMgr[(int)eStateType.main].GetGui(30) as CguiParent;
		CguiGapDlg cguiGapDlg = cguiParent.GetChild(0) as CguiGapDlg;
		cguiGapDlg.SetTime(this._gameTime);
		// flag means a continue is allowed. It is always true outside continue mode. In continue
		// mode it is false for a max of 0, true for -1, and otherwise count < max; for example,
		// max 3 with count 3 gives false.
		bool flag = true;
		if ((this._flg & (int)eFlg.continuee) != 0)
		{
			if (this._continueMax == 0)
			{
				flag = false;
			}
			else if (this._continueMax == -1)
			{
				flag = true;
			}
			else if (this._continueCount < this._continueMax)
			{
				flag = true;
			}
			else
			{
				flag = false;
			}
		}
		// The dialog content is built once, on the step from 1 to 2.
		if (this._pause == 1)
		{
			this._pause = 2;
			if (!CmenuStatus.multi)
			{
				cguiGapDlg.SetDispType(CguiGapDlg.eDispType.solo);
			}
			else if (CmenuStatus.host)
			{
				cguiGapDlg.SetDispType(CguiGapDlg.eDispType.multi);
			}
			else
			{
				cguiGapDlg.SetDispType(CguiGapDlg.eDispType.multi_guest);
			}
			// The remaining continues are shown for a positive cap; for example, max 3 with count
			// 1 shows 2. Any other max shows -1.
			if (this._continueMax > 0)
			{
				cguiGapDlg.SetContinueNum(this._continueMax - this._continueCount);
			}
			else
			{
				cguiGapDlg.SetContinueNum(-1);
			}
			cguiGapDlg.SetContinueAble(flag);
			string text = null;
			// Pause mode shows one reward-dependent text. Continue mode adds the gem line and,
			// under a positive cap, the remaining count before that text.
			if ((this._flg & (int)eFlg.continuee) == 0)
			{
				CsoundManagerCri.Instance.Play(20, false, 0f, 8, 1, 5);
				cguiGapDlg.SetTitle(CguiGapDlg.eTitle.pause);
				if ((this._flg & (int)eFlg.reward) != 0)
				{
					text = Cserver.GetMasterTextText(106L);
				}
				else
				{
					text = Cserver.GetMasterTextText(107L);
				}
			}
			else
			{
				cguiGapDlg.SetTitle(CguiGapDlg.eTitle.continuee);
				int allDia = CuserStatus.GetUserData().allDia;
				if (this._continueMax == 0)
				{
					if ((this._flg & (int)eFlg.reward) != 0)
					{
						text = Cserver.GetMasterTextText(139L);
						text += "\n\n";
						text += Cserver.GetMasterTextText(106L);
					}
					else
					{
						text = Cserver.GetMasterTextText(139L);
						text += "\n\n";
						text += Cserver.GetMasterTextText(107L);
					}
				}
				else if (this._continueMax == -1)
				{
					if ((this._flg & (int)eFlg.reward) != 0)
					{
						text = string.Format(Cserver.GetMasterTextText(49L), allDia, CuserStatus.GetUserData().continueGemCount);
						text += "\n\n";
						text += Cserver.GetMasterTextText(106L);
					}
					else
					{
						text = string.Format(Cserver.GetMasterTextText(49L), allDia, CuserStatus.GetUserData().continueGemCount);
						text += "\n\n";
						text += Cserver.GetMasterTextText(107L);
					}
				}
				else if ((this._flg & (int)eFlg.reward) != 0)
				{
					text = string.Format(Cserver.GetMasterTextText(49L), allDia, CuserStatus.GetUserData().continueGemCount);
					text += "\n";
					text += string.Format(Cserver.GetMasterTextText(108L), this._continueMax - this._continueCount);
					text += "\n";
					text += Cserver.GetMasterTextText(106L);
				}
				else
				{
					text = string.Format(Cserver.GetMasterTextText(49L), allDia, CuserStatus.GetUserData().continueGemCount);
					text += "\n";
					text += string.Format(Cserver.GetMasterTextText(108L), this._continueMax - this._continueCount);
					text += "\n";
					text += Cserver.GetMasterTextText(107L);
				}
			}
			cguiGapDlg.SetText(text);
			cguiGapDlg.SetCan(0, CfishingManager.Instance.GetCanCount(eCan.gold));
			cguiGapDlg.SetCan(1, CfishingManager.Instance.GetCanCount(eCan.rainbow));
			cguiGapDlg.SetCan(2, CfishingManager.Instance.GetCanCount(eCan.black));
			GateMasterData masterGate = Cserver.GetMasterGate(CgameStatus.gateID);
			// Missions are listed only when flags exist, and gateMissionFlag must be at least as
			// long as missonId.
			if (CgameStatus.gateMissionFlag != null)
			{
				for (int i = 0; i < masterGate.missonId.Length; i++)
				{
					cguiGapDlg.SetMission(i, CmissionManager.GetMissionText((int)masterGate.missonId[i]), CgameStatus.gateMissionFlag[i]);
				}
			}
			this._stateMgr[(int)eStateType.main].SetDraw(30, true, 0f, false);
			base.OpenDialogFade(cguiParent.GetPosition().z + 5f);
		}
		else if (this._pause == 2)
		{
			this._pushBtn = cguiGapDlg.GetMenuCtrl().GetPushBtn();
			bool flag2 = false;
			// In continue mode with no continue left, any press becomes button 1, sets retire and
			// closes.
			if ((this._flg & (int)eFlg.continuee) != 0 && this._pushBtn != -1 && !flag)
			{
				this._pushBtn = 1;
				flag2 = true;
				this._flg |= (int)eFlg.retire;
			}
			else if ((this._flg & (int)eFlg.continuee) == 0 && Input.GetKeyDown(KeyCode.Escape))
			{
				this._pushBtn = 0;
				flag2 = true;
			}
			else if ((this._flg & (int)eFlg.continuee) != 0 && Input.GetKeyDown(KeyCode.Escape) && !flag)
			{
				this._pushBtn = 1;
				flag2 = true;
			}
			else if ((this._flg & (int)eFlg.continuee) == 0 && this._pushBtn == 0)
			{
				flag2 = true;
			}
			else if ((this._flg & (int)eFlg.continuee) != 0 && this._pushBtn == 0)
			{
				base.ClearDialogInfo();
				CflowBase.sDlgConvBtnInfo[] dbtn = new CflowBase.sDlgConvBtnInfo[]
				{
					new CflowBase.sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true),
					new CflowBase.sDlgConvBtnInfo(1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true)
				};
				int allDia2 = CuserStatus.GetUserData().allDia;
				string requestDialogText = string.Format(Cserver.GetMasterTextText(441L), allDia2, CuserStatus.GetUserData().continueGemCount);
				if (this._continueMax > 0)
				{
					requestDialogText += "\n";
					requestDialogText += string.Format(Cserver.GetMasterTextText(108L), this._continueMax - this._continueCount);
				}
				base.RequestDialog(CguiCoDlgConv.eTitle.confirm, requestDialogText, dbtn);
				base.StartDialog(-1900f);
				this._pause = 3;
			}
			else if (this._pushBtn == 1)
			{
				base.ClearDialogInfo();
				CflowBase.sDlgConvBtnInfo[] dbtn2 = new CflowBase.sDlgConvBtnInfo[]
				{
					new CflowBase.sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.yes, CguiGaBtnDlg.eTexture.blue, true),
					new CflowBase.sDlgConvBtnInfo(1, CguiGaBtnDlg.eTexture.no, CguiGaBtnDlg.eTexture.pink, true)
				};
				string requestDialogText2;
				if ((this._flg & (int)eFlg.reward) != 0)
				{
					requestDialogText2 = Cserver.GetMasterTextText(442L);
				}
				else
				{
					requestDialogText2 = Cserver.GetMasterTextText(443L);
				}
				base.RequestDialog(CguiCoDlgConv.eTitle.confirm, requestDialogText2, dbtn2);
				base.StartDialog(-1900f);
				this._pause = 4;
			}
			if (flag2)
			{
				this._stateMgr[(int)eStateType.main].SetDraw(30, false, 0f, false);
				base.CloseDialogFade();
				this._pause = 0;
			}
		}
		else if (this._pause == 3)
		{
			// Yes (button 0) closes the dialog. Any other answer clears the menu buttons and
			// returns to state 2 for a new choice.
			if (base.IsEndDialog())
			{
				if (base.GetDlgPushBtn(0) == 0)
				{
					this._pause = 0;
					this._stateMgr[(int)eStateType.main].SetDraw(30, false, 0f, false);
					base.CloseDialogFade();
					this._pause = 0;
				}
				else
				{
					cguiGapDlg.GetMenuCtrl().ClearBtnAll();
					this._pushBtn = -1;
					this._pause = 2;
				}
			}
		}
		else if (this._pause == 4 && base.IsEndDialog())
		{
			if (base.GetDlgPushBtn(0) == 0)
			{
				// Retire is flagged here only in pause mode. The dialog closes in both modes.
				if ((this._flg & (int)eFlg.continuee) == 0)
				{
					this._flg |= (int)eFlg.retire;
				}
				this._stateMgr[(int)eStateType.main].SetDraw(30, false, 0f, false);
				base.CloseDialogFade();
				this._pause = 0;
			}
			else
			{
				cguiGapDlg.GetMenuCtrl().ClearBtnAll();
				this._pushBtn = -1;
				this._pause = 2;
			}
		}
	}

	protected void CalcStatus()
	{
		// _status.state 1 fills the panel for _status.objectID, shows GUI 31 and moves to 2. A
		// missing object resets the state instead.
		CguiParent cguiParent = this._stateMgr[(int)eStateType.main].GetGui(31) as CguiParent;
		CguiGasAll cguiGasAll = cguiParent.GetChild(0) as CguiGasAll;
		if (this._status.state == 1)
		{
			Cobject @object = CobjectManager.Instance.GetObject(this._status.objectID);
			if (@object != null)
			{
				int masterID = @object.GetMasterID();
				if (CobjectManager.Instance.IsGod(this._status.objectID))
				{
					GodMasterData masterGod = Cserver.GetMasterGod(masterID);
					Cgod cgod = @object as Cgod;
					if (masterGod != null && cgod != null)
					{
						cguiGasAll.SetName(masterGod.name);
						// The second icon set is passed only while the god's durable rate is above
						// 0; otherwise it is null.
						cguiGasAll.SetFishEffective(_godLoad[cgod.GetDeckNo()].kindIcon01.ToArray(), (cgod.GetDurableRate() <= 0f) ? null : _godLoad[cgod.GetDeckNo()].kindIcon02.ToArray());
						SkillMasterData masterSkill = Cserver.GetMasterSkill(masterGod.skillId);
						if (masterSkill != null)
						{
							cguiGasAll.SetSkill(masterSkill.name, masterSkill.description);
						}
					}
					cguiGasAll.SetType(CguiGasAll.eType.god);
				}
				else if (CobjectManager.Instance.IsEnemy(this._status.objectID))
				{
					EnemyMasterData masterEnemy = Cserver.GetMasterEnemy(masterID);
					if (masterEnemy != null)
					{
						cguiGasAll.SetName(masterEnemy.name);
						KindMasterData masterKind = Cserver.GetMasterKind((int)masterEnemy.type);
						if (masterKind != null)
						{
							cguiGasAll.SetFish(_enemyLoad[masterID].kindIcon.icon, masterKind.name);
						}
					}
					cguiGasAll.SetType(CguiGasAll.eType.enemy);
				}
				// One row is filled per debuff, and _debuffLoad must have an entry for each debuff
				// ID returned.
				int debuffCount = CdebuffManager.Instance.GetDebuffCount(this._status.objectID);
				cguiGasAll.InitSetObjectNum(debuffCount);
				for (int i = 0; i < debuffCount; i++)
				{
					int debuffID = CdebuffManager.Instance.GetDebuffID(this._status.objectID, i);
					int debuffTurn = CdebuffManager.Instance.GetDebuffTurn(this._status.objectID, i);
					StateChangeMasterData masterStateChange = Cserver.GetMasterStateChange(debuffID);
					if (masterStateChange != null)
					{
						cguiGasAll.SetInfo(i, masterStateChange.name, masterStateChange.description, debuffTurn);
					}
					cguiGasAll.SetSprite(i, _debuffLoad[debuffID].res.sprite[0]);
				}
				this._stateMgr[(int)eStateType.main].SetDraw(31, true, 0f, false);
				this._status.state = 2;
			}
			else
			{
				this._status.state = 0;
				this._status.objectID = -1;
			}
		}
		else
		{
			// Any menu button, Escape, or an open pause closes the panel and clears the target.
			int pushBtn = cguiGasAll.GetMenuCtrl().GetPushBtn();
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				pushBtn = 0;
			}
			if (pushBtn != -1 || this._pause != 0)
			{
				this._stateMgr[(int)eStateType.main].SetDraw(31, false, 0f, false);
				this._status.state = 0;
				this._status.objectID = -1;
			}
		}
	}
}
