/*
 * Keeps one networked battle consistent across players over Photon. The player that owns this view
 * (see ctrl) makes every random choice: wave order, rare waves, critical hits, misses, items and
 * drops. It then sends the finished values by RPC, so all clients apply the same results. Game
 * code calls Initialize before registering resources by ID in static tables, and each spawn
 * handler creates its object from those tables. Objects are named by PhotonView ID on the wire and
 * turned back into local object IDs on receipt. The static _apply slots record, per deck, whether
 * a throw or a skill was applied first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CgameSync : CnetworkSync 
{
	//ゲーム用変数
	private static Dictionary<int, CgodRes> _godRes;
	private static Dictionary<int, CenemyRes> _enemyRes;
	private static Dictionary<int, CgimmickRes> _gimmickRes;
	private static Cvalue _commonHp;
	private static int _clapCount;
	/// <summary>
	/// Reused four-slot buffer of can counts that SpawnCan fills before each send; one slot per can
	/// ID 0 to 3.
	/// </summary>
	private int[] _spawnCan = new int[4];

	/// <summary>
	/// 最小化帯解除パンチ数
	/// </summary>
	public static int clapCount
	{
		get{ return _clapCount;}
		set{ _clapCount = value;}
	}


	//ゲームデータ初期化
	public static new void Initialize()
	{
		// Resets the base sync state first, then rebuilds this class's tables and the four
		// per-deck apply slots, all set to non.
		CnetworkSync.Initialize();

		_godRes = new Dictionary<int, CgodRes>();
		_enemyRes = new Dictionary<int, CenemyRes>();
		_gimmickRes = new Dictionary<int, CgimmickRes>();

		_apply = new sApply[4];
		for(int i = 0; i < _apply.Length; i++){
			_apply[i] = new sApply();
			_apply[i].apply = eApply.non;
		}

		_clapCount = 0;
	}

	//ゲームデータ破棄
	public static new void Terminate()
	{
		// Only the god and enemy tables and the common HP are dropped here; the gimmick table and
		// _apply keep their contents until the next Initialize replaces them.
		CnetworkSync.Terminate();
		
		_godRes = null;
		_enemyRes = null;
		_commonHp = null;
		_clapCount = 0;
	}

	// インスタンス取得
	public static CgameSync Instance{
		get{
			// The game sync is taken to be the first entry of the base class's _sync list; if the
			// list is null, empty, or its first entry is not a CgameSync, this returns null.
			CgameSync sync = null;
		
			if (_sync != null){
				if (_sync.Count >= 1){
					sync = _sync [0] as CgameSync;
				}
			}
		
			
			return sync;
		}
	}

	/// <summary>
	/// RPC操作する権限
	/// </summary>
	public static bool ctrl
	{
		get{
			// Defaults to true, so with no sync instance yet, or while the local player ID is -1
			// (as when not connected), every gated method acts locally as if it held control.
			bool ctrl = true;
			int localPlayerID = CphotonManager.Instance.GetLocalPlayerID();
			if (Instance != null && localPlayerID != -1){
				ctrl = Instance.IsOwner(localPlayerID);
			}
			
			return ctrl;
		}
	}
	
	//--------------------------------------------------------------------------------------
	//各ゲームオブジェクトのリソースセット
	//--------------------------------------------------------------------------------------
	//HP
	public static void SetCommonHp(Cvalue commonHp)
	{
		_commonHp = commonHp;
	}

	//神
	public static void SetGodRes(int deckNo, CgameObjectRes objRes, CelementRes elementRes, Sprite supportIcon, CcharaParam cp, CgodParam gp)
	{
		// A second registration for the same deck number is ignored, so the first resources
		// registered for a deck stay in use until Initialize clears the table.
		if (_godRes.ContainsKey(deckNo)) return;
		
		//リソースのセット
		CgodRes res = new CgodRes();
		res.objRes = objRes;
		res.elementRes = elementRes;
		res.supportIcon = supportIcon;
		res.cp = cp;
		res.gp = gp;
		_godRes.Add(deckNo, res);
	}

	//敵
	public static void SetEnemyRes(int enemyID, CgameObjectRes objRes, List<Sprite> elementIcon, Sprite kindIcon)
	{
		// Same first-wins rule as for gods: a repeated enemy ID keeps its original resources.
		if (_enemyRes.ContainsKey(enemyID)) return;
		
		//リソースのセット
		CenemyRes res = new CenemyRes();
		res.objRes = objRes;
		res.elementIcon = elementIcon;
		res.kindIcon = kindIcon;
		_enemyRes.Add(enemyID, res);
	}

	//ギミック
	//月の満ち欠けとか、ボスゲージ強化付属品ゲット
	public static void SetGimmickRes(int gimmickID, CgameObjectRes objRes)
	{
		// Same first-wins rule for gimmick IDs.
		if (_gimmickRes.ContainsKey(gimmickID)) return;
		
		//リソースのセット
		CgimmickRes res = new CgimmickRes();
		res.objRes = objRes;
		_gimmickRes.Add(gimmickID, res);
	}

	//--------------------------------------------------------------------------------------
	// 担当処理
	//--------------------------------------------------------------------------------------
	//RPC操作処理
	public bool IsOwner(int id)
	{
		// Compares the Photon owner of this view with a player ID; ctrl uses it with the local
		// player's ID.
		return photonView.ownerId == id;
	}

	//RPC操作権変更
	public void ChangeOwnerShip(int id)
	{
		//操作権が切れていたらホストが持つ
			if (!CphotonManager.Instance.IsExistPlayer(id)){
			id = PhotonNetwork.masterClient.ID;
		}

		//自分かどうか
		if (id == CphotonManager.Instance.GetLocalPlayerID()){
			// Skips the request when this client already owns the view, so repeated calls do not
			// issue duplicate ownership requests.
			if (photonView.ownerId != id){
				photonView.RequestOwnership();

				//死亡時のための操作権委譲処理
				CobjectManager.Instance.ChangeOwnerShip(id);
			}
		}
	}

	//ownerIDが現在の操作権を持つIDかを判定する
	public bool IsOwnerShip(int id)
	{
		//操作権が切れていたらホストが持つ
		if (!CphotonManager.Instance.IsExistPlayer(id)){
			id = PhotonNetwork.masterClient.ID;
		}

		return photonView.ownerId == id;
	}

	//神生成
	public void SpawnGod(int deckNo, int playerNo)
	{
		if (!ctrl){
			return;
		}
		
		// The view ID is allocated once by the controller and sent to every client, so the god
		// gets the same PhotonView ID everywhere and later RPCs can find it by that ID.
		int viewID = CphotonManager.Instance.AllocateViewID();
		// AllViaServer routes the call through the server, so every client, the sender included,
		// gets it in the same order as other server-relayed spawns.
		photonView.RPC("SpawnGodOnNetwork", PhotonTargets.AllViaServer, deckNo, playerNo, viewID);
	}
	
	[PunRPC]
	protected void SpawnGodOnNetwork(int deckNo, int playerNo, int viewID)
	{
		CgodRes godRes;
		// A client that has not registered this deck's resources skips the spawn and has no such
		// god.
		if (!_godRes.TryGetValue(deckNo, out godRes)){
			return;
		}
		// The common HP object is shared by every spawned god. After creation the PhotonView is
		// forced to the allocated view ID so all clients agree on it.
		int objectID = CobjectManager.Instance.CreateGod(deckNo, playerNo, ref godRes.gp, ref godRes.cp, ref godRes.objRes, ref godRes.elementRes, godRes.supportIcon, _commonHp, viewID);
		Cobject obj = CobjectManager.Instance.GetObject(objectID);
		if (obj != null){
			PhotonView com = obj.gameObject.GetComponent<PhotonView>();
			com.viewID = viewID;
		}
	}
	
	//ボス生成
	public void SpawnBoss(
		int enemyID, 
		int level, 
		eEnemyType enemyType,
		int debuffLevel,
		int waveCount, 
		float time, 
		Vector3[] pos, 
		float[] scale,
		int[] moveTurn,
		Cenemy.eMoveType moveType, 
		int[] ban,
		int objectID,
		bool trueBoss)
	{
		if (!ctrl){
			return;
		}
		
		int viewID = CphotonManager.Instance.AllocateViewID();
		float scaleParam = 1f;
		// A two-element scale range is reduced to one value here, so all clients get the same
		// size; for example a range of 0.8 to 1.2 might give 1.05. With no range the scale stays
		// 1.
		if (scale != null){
			scaleParam = UnityEngine.Random.Range(scale [0], scale [1]);
		}
		// Enums go over the network as ints and are cast back in the handler.
		photonView.RPC("SpawnBossOnNetwork", PhotonTargets.AllViaServer, 
			enemyID,
			level,
			(int)enemyType,
			debuffLevel,
			waveCount, 
			time, 
			pos, 
			scaleParam,
			moveTurn,
			(int)moveType, 
			ban,
			viewID,
			objectID,
			trueBoss);
	}

	
	[PunRPC]
	protected void SpawnBossOnNetwork(
		int enemyID, 
		int level, 
		int enemyType, 
		int debuffLevel, 
		int waveCount, 
		float time, 
		Vector3[] pos, 
		float scale,
		int[] moveTurn, 
		int moveType, 
		int[] ban,
		int viewID, 
		int objectID,
		bool trueBoss)
	{
		CenemyRes enemyRes;
		// Unregistered enemy IDs are skipped. Enemy stats are rebuilt on each client from ID and
		// level through Cserver.CreateEnemyParam and are not sent.
		if (!_enemyRes.TryGetValue(enemyID, out enemyRes)){
			return;
		}
		CenemyParam ep = Cserver.CreateEnemyParam(enemyID, level);
		// The object ID the manager returns replaces the one passed in; only the returned ID is
		// used to look up the created object.
		objectID = CobjectManager.Instance.CreateBoss(ref ep, ref enemyRes.objRes, (eEnemyType)enemyType, debuffLevel, waveCount, 
		                                              time, pos, scale, moveTurn, (Cenemy.eMoveType)moveType, ban,
		                                              enemyRes.elementIcon, enemyRes.kindIcon, viewID, objectID, trueBoss);
		Cobject obj = CobjectManager.Instance.GetObject(objectID);
		if (obj != null){
			PhotonView com = obj.gameObject.GetComponent<PhotonView>();
			com.viewID = viewID;
		}
	}


	//敵生成
	public void SpawnEnemy(
		int enemyID, 
		int level, 
		int waveCount, 
		float time, 
		Vector3 pos, 
		float[] scale,
		int[] moveTurn, 
		Cenemy.eMoveType moveType, 
		bool call, 
		bool born, 
		bool clap,
		int objectID)
	{
		if (!ctrl){
			return;
		}

		int viewID = CphotonManager.Instance.AllocateViewID();
		float scaleParam = 1f;
		if (scale != null){
			// Same controller-side scale roll as SpawnBoss.
			scaleParam = UnityEngine.Random.Range(scale [0], scale [1]);
		}
		photonView.RPC("SpawnEnemyOnNetwork", PhotonTargets.AllViaServer, 
			enemyID,
		    level,
			waveCount, 
			time, 
			pos, 
			scaleParam,
			moveTurn,
			(int)moveType, 
			call, 
			born, 
			clap,
			viewID,
			objectID);
	}
	
	[PunRPC]
	protected void SpawnEnemyOnNetwork(
		int enemyID, 
		int level, 
		int waveCount, 
		float time, 
		Vector3 pos, 
		float scale,
		int[] moveTurn, 
		int moveType, 
		bool call,
		bool born,
		bool clap,
		int viewID, 
		int objectID)
	{
		CenemyRes enemyRes;
		if (!_enemyRes.TryGetValue(enemyID, out enemyRes)){
			return;
		}
		CenemyParam ep = Cserver.CreateEnemyParam(enemyID, level);
		// Ordinary enemies are always created with the zako type and a final false argument, while
		// bosses pass their own type and trueBoss flag.
		objectID = CobjectManager.Instance.CreateEnemy(ref ep, ref enemyRes.objRes, eEnemyType.zako, waveCount, 
		                                               pos, scale, time, moveTurn, (Cenemy.eMoveType)moveType, call, 
			born, clap, viewID, objectID, false);
		Cobject obj = CobjectManager.Instance.GetObject(objectID);
		if (obj != null){
			PhotonView com = obj.gameObject.GetComponent<PhotonView>();
			com.viewID = viewID;
		}
	}

	//ギミック生成
	public void SpawnGimmick(
		int gimmickID, 
		int level, 
		int waveCount, 
		Vector3 pos, 
		float[] scale, 
		int[] wall, 
		bool call, 
		int objectID)
	{
		if (!ctrl){
			return;
		}
		
		int viewID = CphotonManager.Instance.AllocateViewID();
		// Same controller-side scale roll as the other spawns.
		float scaleParam = 1f;
		if (scale != null){
			scaleParam = UnityEngine.Random.Range(scale [0], scale [1]);
		}
		photonView.RPC("SpawnGimmickOnNetwork", PhotonTargets.AllViaServer, 
			gimmickID, 
			level,
			waveCount, 
			pos, 
			scaleParam, 
			wall, 
			call,
			viewID,
			objectID);
	}
	
	[PunRPC]
	protected void SpawnGimmickOnNetwork(
		int gimmickID, 
		int level, 
		int waveCount, 
		Vector3 pos, 
		float scale,
		int[] wall, 
		bool call, 
		int viewID, 
		int objectID)
	{
		CgimmickRes gimmickRes;
		if (!_gimmickRes.TryGetValue(gimmickID, out gimmickRes)){
			return;
		}
		// Gimmick objects are created by ID and level plus the registered object resources, with
		// no separate parameter table.
		objectID = CobjectManager.Instance.CreateGimmick(gimmickID, level, ref gimmickRes.objRes, 
		                                                 waveCount, pos, scale, wall, call, viewID, objectID);
		
		Cobject obj = CobjectManager.Instance.GetObject(objectID);
		if (obj != null){
			PhotonView com = obj.gameObject.GetComponent<PhotonView>();
			com.viewID = viewID;
		}
	}

	//ウェーブ初期化
	public void InitWaves(int rareNo, CwaveData waveData, bool rareFlg)
	{
		// Wave order, wave contents, the rare wave and expectation values are all drawn here by
		// the controller, then sent as whole arrays.
		if (!ctrl){
			return;
		}

		int i, j;
		int count = waveData.GetWaveCount();
		int[] waveIndex = new int[count];

		// Starts from identity order: position i plays wave i.
		for(i = 0; i < waveIndex.Length; i++){
			waveIndex[i] = i;
		}


		int orderNo;
		int cut = 0;
		//同じ順番の判定
		for(i = 0; i < waveIndex.Length; i++){
			orderNo = waveData.GetOrderNo(i);
			cut = 0;
			// cut counts the run starting at i, including i itself, so a lone wave gives cut 1.
			for(; i + cut < waveIndex.Length; cut++){
				if (orderNo != waveData.GetOrderNo(i + cut)){
					break;
				}
			}

			if (cut >= 2){
				int[] tmpWaveIndex = new int[cut];
				for(j = 0; j < cut; j++){
					tmpWaveIndex[j] = waveIndex[i + j];
				}

				// Shuffles the run by sorting with a comparer that returns a random -1, 0 or 1
				// (the integer Range excludes its upper bound).
				Array.Sort(tmpWaveIndex, delegate (int x, int y) {
					return UnityEngine.Random.Range(-1, 2);
				});

				for(int k = 0; k < cut; k++){
					waveIndex[i + k] = tmpWaveIndex[k];
				}
				
			}
			// Jumps past the run; together with the loop's own i++ the next pass starts at the
			// first index after the run.
			i += (cut - 1);

		}

		//抽選
		int boss = -1;
		int[] wave = new int[count];
		for(i = 0; i < wave.Length; i++){
			// Each position draws its concrete wave from the wave it was given after shuffling.
			wave[i] = waveData.LotWave(waveIndex[i]);
			if (waveData.IsBoss(waveIndex[i])){
				// boss becomes the smallest original wave index marked as a boss, whatever
				// position the shuffle put it in; it stays -1 if no wave is a boss.
				if (boss == -1 || waveIndex[i] < boss){
					boss = waveIndex[i];
				}
			}
		}

		// -1 marks positions with no rare wave.
		int[] rare = new int[count];
		for(i = 0; i < rare.Length; i++){
			rare[i] = -1;
		}

		//レア抽選
		//first回数指定
		if (waveData.IsRare()){
			// When the caller gives no rare position, one is picked from 0 up to but not including
			// the boss index, so the rare wave lands before the first boss.
			if (rareNo == -1){
				rareNo = UnityEngine.Random.Range(0, boss);
			}
			// A rare wave is placed only if the chosen position is before the last one; the final
			// position never holds one.
			if (rareNo < rare.Length - 1){
				rare[rareNo] = waveData.LotWave(waveData.GetRareWaveIndex());
			}
		}

		//出現期待値
		ZDS_TConstant constant = CdataTable.Instance.GetConstant();
		int[] expect = new int[count];
		for(i = 0; i < expect.Length; i++){
			expect[i] = -1;
			// Only positions up to and including rareNo get an expectation roll; later positions
			// keep -1. If rareNo is still -1, every position keeps -1.
			if (i > rareNo){
				continue;
			}

			byte[] probability;
			// With rareFlg set, the rare position uses the expRate01 weights and all other rolled
			// positions use expRate02.
			if (rareFlg && i == rareNo){
				probability = constant.expRate01;
			}
			else{
				probability = constant.expRate02;
				
			}

			//合計算出
			int max = 0;
			for(j = 0; j < probability.Length; j++){
				max += probability[j];
			}

			// Weighted pick: rnd falls in [0, sum) and weights are subtracted until rnd is below
			// one. With weights 2,5,3 and rnd 6: 6 is not below 2, so rnd becomes 4; 4 is below 5,
			// so j is 1 and expect is 0. The -1 shift means the first weight's bucket gives -1. If
			// all weights are zero, expect stays -1.
			if (max != 0){
				int rnd = UnityEngine.Random.Range(0, max);
				for(j = 0; j < probability.Length; j++){
					if (rnd < probability[j]){
						expect[i] = j - 1;
						break;
					}

					rnd -= probability[j];
				}
			}
		}

		photonView.RPC("InitWavesOnNetwork", PhotonTargets.AllViaServer, wave, rare, expect, waveIndex, rareFlg);
	}
	
	[PunRPC]
	protected void InitWavesOnNetwork(int[] wave, int[] rare, int[] expect, int[] waveIndex, bool rareFlg)
	{
		// Each client hands the controller's arrays to Cgame unchanged, so wave setup is the same
		// on every client.
		Cgame.Instance.InitWaves(wave, rare, expect, waveIndex, rareFlg);
	}

	//状態遷移通知
	public void SyncGameState(int state, int wait)
	{
		if (!ctrl){
			return;
		}
		
		// Uses All, not AllViaServer, so the sender applies the state at once and others get it
		// over the network.
		photonView.RPC("SyncGameStateOnNetwork", PhotonTargets.All, state, wait);
	}
	
	[PunRPC]
	protected void SyncGameStateOnNetwork(int state, int wait)
	{
		Cgame.Instance.SetState(state, wait);
	}

	//制限時間解除時
	public void ClapStart(float timeMax, float time, bool reverse)
	{
		if (!ctrl){
			return;
		}
		
		photonView.RPC("ClapStartOnNetwork", PhotonTargets.All, timeMax, time, reverse);
	}
	
	[PunRPC]
	protected void ClapStartOnNetwork(float timeMax, float time, bool reverse)
	{
		// Each clap start uses up one pending punch count, never going below zero.
		_clapCount--;
		if (_clapCount < 0) _clapCount = 0;
		Cgame.Instance.ClapStart(timeMax, time, reverse);
	}

	//カタパルトでラウンド終了
	public void CatapultStart()
	{
		if (!ctrl){
			return;
		}

		//カタパルトスタート
		ZDS_TConstant constant = CdataTable.Instance.GetConstant();
		float rate = UnityEngine.Random.Range(0f, 1f);
		// Total time is drawn between the two clapTime constants, and the starting time is drawn
		// between 0 and that total. For example, with bounds 10 and 20 and rolls 0.5 and 0.25,
		// timeMax is 15 and time is 3.75. Direction is a coin flip.
		float timeMax = Clerp.LerpFloat(constant.clapTime[0], constant.clapTime[1], rate);
		rate = UnityEngine.Random.Range(0f, 1f);
		float time = Clerp.LerpFloat(0, timeMax, rate);

		bool reverse = UnityEngine.Random.Range(0, 2) == 0;

		photonView.RPC("CatapultStartOnNetwork", PhotonTargets.All, timeMax, time, reverse);
	}
	
	[PunRPC]
	protected void CatapultStartOnNetwork(float timeMax, float time, bool reverse)
	{
		Cgame.Instance.CatapultStart(timeMax, time, reverse);
	}


	//スロー開始
	public void ThrowStart(int objectID01, int objectID02, int deckNo)
	{
		if (!ctrl){
			return;
		}
		
		// Object IDs are turned into view IDs before sending; if either object is gone, nothing is
		// sent.
		Cobject god = CobjectManager.Instance.GetObject(objectID01);
		Cobject enemy = CobjectManager.Instance.GetObject(objectID02);
		if (god == null || enemy == null){
			return;
		}
		
		int godViewID = god.GetViewID();
		int enemyViewID = enemy.GetViewID();
		photonView.RPC("ThrowStartOnNetwork", PhotonTargets.All, godViewID, enemyViewID, deckNo);
	}
	
	[PunRPC]
	protected void ThrowStartOnNetwork(int oviewID01, int oviewID02, int deckNo)
	{
		// Each receiver maps the view IDs back to its own object IDs before Cgame acts.
		int objectID01 = CobjectManager.Instance.ConvertObjectID(oviewID01);
		int objectID02 = CobjectManager.Instance.ConvertObjectID(oviewID02);
		
		Cgame.Instance.ThrowStart(objectID01, objectID02, deckNo);
	}
	

	//スロー終了
	public void ThrowEnd()
	{
		if (!ctrl){
			return;
		}
		
		// An empty argument array is passed for this parameterless RPC.
		photonView.RPC("ThrowEndOnNetwork", PhotonTargets.All, new object[0]);
	}
	
	[PunRPC]
	protected void ThrowEndOnNetwork()
	{
		Cgame.Instance.ThrowEnd();
	}
	
	//スキル開始
	public void SkillStart(int objectID, int deckNo)
	{
		if (!ctrl){
			return;
		}
		
		// Like ThrowStart, a missing god stops the call before any RPC is sent.
		Cobject god = CobjectManager.Instance.GetObject(objectID);
		if (god == null){
			return;
		}
		
		int godViewID = god.GetViewID();
		photonView.RPC("SkillStartOnNetwork", PhotonTargets.All, godViewID, deckNo);
	}
	
	[PunRPC]
	protected void SkillStartOnNetwork(int oviewID, int deckNo)
	{
		int objectID = CobjectManager.Instance.ConvertObjectID(oviewID);
		Cgame.Instance.SkillStart(objectID, deckNo);
	}

	//チャット開始
	public void ChatStart(int deckNo, int chatNo)
	{
		// Not gated by ctrl: any client can broadcast a chat.
		photonView.RPC("ChatStartOnNetwork", PhotonTargets.All, deckNo, chatNo);
	}
	
	[PunRPC]
	protected void ChatStartOnNetwork(int deckNo, int chatNo)
	{
		Cgame.Instance.ChatStart(deckNo, chatNo);
	}

	//--------------------------------------------------------------------------------------
	//最速で押したもののみ攻撃やスキルを適応させる
	//--------------------------------------------------------------------------------------
	//拡張用
	public enum eApply
	{
		non = -1,
		apply = 0,
		ok = 1,
		ng = 2,
	}
	
	//今一時オブジェクジェクト数を占める神と敵とそのほか用意
	private enum eObj
	{
		god,
		enemy,
		gimmick,
	
		num
	}

	public enum eType
	{
		throww,
		skill,
	}
	
	//適応情報
	private struct sApply
	{
		public eApply apply;
		public eType type;
	}
	/// <summary>
	/// One slot per deck, four in all from Initialize. GetApply, GetApplyType and the two senders
	/// index it without range checks, so deck numbers outside 0 to 3 throw there.
	/// </summary>
	private static sApply[] _apply;

	//初期化
	public static void ClearApply()
	{
		// Empties every slot to non; the type field is left unchanged but ignored while apply is
		// non.
		for(int i = 0; i < _apply.Length; i++){
			_apply[i].apply = eApply.non;
		}
	}

	public static eType GetApplyType(int deckNo)
	{
		return _apply[deckNo].type;
	}

	public static eApply GetApply(int deckNo)
	{
		return _apply[deckNo].apply;
	}

	/// <summary>
	/// 投げ攻撃の適応通知
	/// </summary>
	/// <param name="deckno">Deckno.</param>
	public void ThrowApply(int deckNo, eApply apply)
	{
		//攻撃の命令以外は行わない
		if (_apply[deckNo].apply != eApply.non && _apply[deckNo].type == eType.skill){
			return;
		}
		
		// Not gated by ctrl, so any client can report an apply for a deck.
		photonView.RPC("ApplyOnNetwork", PhotonTargets.All, deckNo, (int)eType.throww, (int)apply);
	}

	/// <summary>
	/// スキルの適応通知
	/// </summary>
	/// <param name="deckno">Deckno.</param>
	public void SkillApply(int deckNo, eApply apply)
	{
		//攻撃の命令以外は行わない
		if (_apply[deckNo].apply != eApply.non && _apply[deckNo].type == eType.throww){
			return;
		}

		photonView.RPC("ApplyOnNetwork", PhotonTargets.All, deckNo, (int)eType.skill, (int)apply);
	}

	[PunRPC]
	protected void ApplyOnNetwork(int deckNo, int type, int apply)
	{
		// Receivers drop deck numbers outside the slot array.
		if (deckNo < 0 || deckNo >= _apply.Length){
			return;
		}
		_apply[deckNo].type = (eType)type;
		_apply[deckNo].apply = (eApply)apply;
	}
	
	//--------------------------------------------------------------------------------------
	// ゲームオブジェクトの挙動情報通知
	//--------------------------------------------------------------------------------------
	/// <summary>
	/// 攻撃の通知
	/// </summary>
	/// <param name="attackType">Attack type.</param>
	/// <param name="objectID">Object I.</param>
	/// <param name="str">Str.</param>
	/// <param name="element">Element.</param>
	/// <param name="critical">Critical.</param>
	/// <param name="criticalDeno">Critical deno.</param>
	/// <param name="hitCount">Hit count.</param>
	/// <param name="targetID">Target I.</param>
	/// <param name="hpNo">Hp no.</param>
	/// <param name="ignore">If set to <c>true</c> ignore.</param>
	/// <param name="delay">Delay.</param>
	public void Attack(eAttackType attackType, int objectID, int str, float multi, int[] element, int critical, int criticalDeno, int hitCount, int targetID, int hpNo, bool ignore, Vector3 pos, float size = 1.0f, float delay = 0.0f)
	{
		// Only the controller rolls damage; other clients receive the final number through
		// AttackOnNetwork. The owner may be missing (null), and then owner-based bonuses are
		// skipped and the view ID -1 is sent.
		if (!ctrl){
			return;
		}
		
		Cobject target = CobjectManager.Instance.GetObject(targetID);
		Cobject owner = CobjectManager.Instance.GetObject(objectID);
		if (target == null){
			return;
		}

		//ダメージ受けられない状態ならbreak
		if (target.GetHp(hpNo) == 0){
			return;
		}
		
		if (target.IsNoHit()){
			return;
		}
		
		int oviewID = owner != null ? owner.GetViewID() : -1;
		int[] abilityID = owner != null ? owner.GetAbilityID() : null;
		int[] targetAbilityID = target.GetAbilityID();
		bool ownerEnemy = (owner != null) ? owner.IsEnemy() : false;
		eEnemyType enemyType = (owner != null) ? owner.GetEnemyType() : eEnemyType.non;
		int viewID = target.GetViewID();
		
		//--------------------------------------------------------------------------------------
		//最初にヒット数に応じてダメージばらけさせる
		//--------------------------------------------------------------------------------------
		float hitCountMulti = 1f;
		if (!ownerEnemy){
			if (attackType == eAttackType.normal){
				hitCountMulti = 0.2f;
			}
		}
		// Spreads base strength over the hits. For a god's normal shot with str 100 and hitCount
		// 2: 100 × 0.2 / 2 + 0.5 gives 10.5, truncated to 10 per hit. A hitCount of zero makes
		// this division non-finite.
		str = (int)(str * hitCountMulti / hitCount + 0.5f);

		int elementValue = CdebuffManager.Instance.GetTypeValue(CdebuffManager.eType.element, objectID);
		// Element bonus starts from the attacker's element debuff value and is then adjusted
		// against the target's weak element.
		elementValue = CelementCtrl.GetWeakElementValue(element, target.GetWeakElement(), elementValue);

		// Element damage uses its own per-type factor: 0.2 for normal shots, 0.05 for throw and
		// splash, 3 for skills. It is spread over the hits and rounded like strength, then added
		// to str. Enemy attackers keep factor 1.
		hitCountMulti = 1f;
		if (!ownerEnemy){
			if (attackType == eAttackType.normal){
				hitCountMulti = 0.2f;
			}
			else if (attackType == eAttackType.throww || attackType == eAttackType.splash){
				hitCountMulti = 0.05f;
			}
			else if (attackType == eAttackType.skill){
				hitCountMulti = 3f;
			}
		}
		elementValue = (int)(elementValue * hitCountMulti / hitCount + 0.5f);

		str += elementValue;

		//--------------------------------------------------------------------------------------
		//デバフ・アイテムによる補正値
		//--------------------------------------------------------------------------------------
		bool attackCommon = (attackType == eAttackType.normal || attackType == eAttackType.support ||
		                     (ownerEnemy && (attackType == eAttackType.throww || attackType == eAttackType.splash)));

		float attackMulti = 1f;
		if (attackCommon){
			attackMulti = 1f + CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.str_attack, objectID);
			attackMulti += CbattleItemManager.Instance.GetTypeMulti(CbattleItemManager.eType.str, objectID);
		}
		
		if (attackType == eAttackType.normal){
			attackMulti += CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.str_shot, objectID);
		}
		else if (attackType == eAttackType.support){
			attackMulti += CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.str_support, objectID);
		}
		else if (attackType == eAttackType.throww || attackType == eAttackType.splash){
			attackMulti += CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.str_throww, objectID);
		}
		// Each bonus sum is clamped at zero so a large negative modifier cannot flip damage sign.
		if (attackMulti < 0) attackMulti = 0;
		

		//所持神特性による倍率
		float abilityUseMulti = 1f;
		// The consume_str item multiplier applies only to a god's normal and support attacks.
		if (!ownerEnemy){
			if (attackType == eAttackType.normal || attackType == eAttackType.support){
				abilityUseMulti += CbattleItemManager.Instance.GetTypeUseMulti(CitemBox.eType.consume_str);
			}
			
			if (abilityUseMulti < 0) abilityUseMulti = 0;
		}

		float criticalMulti = 1f;
		if (attackCommon){
			criticalMulti += CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.critical_attack, objectID);
		}
		if (attackType == eAttackType.normal){
			criticalMulti += CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.critical_shot, objectID);
		}
		else if (attackType == eAttackType.support){
			criticalMulti += CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.critical_support, objectID);
		}
		else if (attackType == eAttackType.throww || attackType == eAttackType.splash){
			criticalMulti += CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.critical_throww, objectID);
		}
		if (criticalMulti < 0) criticalMulti = 0;
		
		// Crit chance is critical out of criticalDeno after scaling by crit modifiers. With
		// critical 20, a total multiplier of 1.5 and deno 100, it becomes 30, so a roll in 0 to 99
		// below 30 crits, a 30% chance, and the hit does 1.5× damage.
		critical = (int)(critical * criticalMulti);
		criticalMulti = 1f;
		if ((int)UnityEngine.Random.Range(0, criticalDeno) < critical){
			criticalMulti = 1.5f;
		}

		// All attacker-side factors are combined and truncated to an int once.
		str = (int)(str * attackMulti * multi * abilityUseMulti * criticalMulti);

		bool damageDraw = true;
		// Heals skip target-side reductions, defence, the minimum of 1 and the immunity checks,
		// and go straight to the miss roll.
		if (attackType != eAttackType.heal){
			//--------------------------------------------------------------------------------------
			//攻撃側による補正値
			//--------------------------------------------------------------------------------------
			//デバフ補正
			attackMulti = 1f;
			if (attackCommon){
				attackMulti += CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.damage_attack, targetID);
			}
			
			if (attackType == eAttackType.normal){
				attackMulti += CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.damage_shot, targetID);
			}
			else if (attackType == eAttackType.support){
				attackMulti += CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.damage_support, targetID);
			}
			else if (attackType == eAttackType.throww || attackType == eAttackType.splash){
				attackMulti += CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.damage_throww, targetID);
			}
			if (attackMulti < 0) attackMulti = 0;

			//補正値
			float propMulti = 1f;
			// The target's element-resist ability applies only when the hit carried no element
			// bonus.
			if (elementValue == 0){
				propMulti += CabilityManager.GetTypeMulti(CabilityManager.eType.element, targetAbilityID, -1);
			}

			if (attackType == eAttackType.normal){
				propMulti += CabilityManager.GetTypeMulti(CabilityManager.eType.damage_shot, targetAbilityID, -1);
			}
			else if (attackType == eAttackType.support){
				propMulti += CabilityManager.GetTypeMulti(CabilityManager.eType.damage_support, targetAbilityID, -1);
			}
			else if (attackType == eAttackType.throww || attackType == eAttackType.splash){
				propMulti += CabilityManager.GetTypeMulti(CabilityManager.eType.damage_throww, targetAbilityID, -1);
			}
			if (propMulti < 0) propMulti = 0;

			abilityUseMulti = 1f;
			// The consume_shield multiplier applies only to common attacks from a boss enemy.
			if (attackCommon && ownerEnemy && enemyType == eEnemyType.boss){
				abilityUseMulti += CbattleItemManager.Instance.GetTypeUseMulti(CitemBox.eType.consume_shield);
			}
			if (abilityUseMulti < 0) abilityUseMulti = 0;

			str = (int)(str * attackMulti  * propMulti * abilityUseMulti);

			// Unless ignore is set, the target's defence, scaled by its def debuff, is subtracted.
			// Any result of zero or below becomes 1, so a hit that lands still does at least 1
			// damage.
			if (!ignore){
				int def = target.GetDefence();
				multi = 1f;
				multi += CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.def, targetID);
				if (multi < 0) multi = 0;
				def = (int)(def * multi);
				str -= def;
			}

			if (str <= 0){
				str = 1;
			}

			//--------------------------------------------------------------------------------------
			// 受ける側の特殊設定により影響受けない
			//--------------------------------------------------------------------------------------
			if (hpNo != 0){
				int targetType = target.GetFishType();
				if (!CabilityManager.IsKiller(targetType, abilityID)){
					str = 0;
					damageDraw = false;
				}
			}
			
			//無敵判定
			if (target.IsInvincible()){
				str = 0;
				damageDraw = false;
			}
			
			//デバフ補正（無効）
			if (attackCommon && CdebuffManager.Instance.IsInvalid(CdebuffManager.eType.damage_attack, targetID)){
				str = 0;
			}
			if (attackType == eAttackType.normal){
				if (CdebuffManager.Instance.IsInvalid(CdebuffManager.eType.damage_shot, targetID)){
					str = 0;
				}
			}
			else if (attackType == eAttackType.support){
				if (CdebuffManager.Instance.IsInvalid(CdebuffManager.eType.damage_support, targetID)){
					str = 0;
				}
			}
			else if (attackType == eAttackType.throww || attackType == eAttackType.splash){
				if (CdebuffManager.Instance.IsInvalid(CdebuffManager.eType.damage_throww, targetID)){
					str = 0;
				}
			}
		}

		//--------------------------------------------------------------------------------------
		//霧デバフの確率での回避判定
		//--------------------------------------------------------------------------------------
		bool avoid = false;
		// Miss roll out of 1000, driven by the attacker's smoke debuff. A smoke value of -0.3
		// gives a threshold of 700, so rolls from 700 to 999 miss (30%). A value of zero or more
		// never misses. A miss also zeroes healing.
		int avoidDeno = 1000;
		multi = 1f;
		multi += CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.smoke, objectID);
		if (multi < 0) multi = 0;
		avoidDeno = (int)(avoidDeno * multi);
		if (UnityEngine.Random.Range(0, 1000) >= avoidDeno){
			str = 0;
			avoid = true;
		}

		//ダメージの種類
		CguiGaNumDamage.eType damageType = CguiGaNumDamage.eType.damage;
		if (attackType == eAttackType.debuff){
			damageType = CguiGaNumDamage.eType.debuff;
		}
		else if (attackType == eAttackType.heal){
			damageType = CguiGaNumDamage.eType.recover;
		}
		else if (attackType == eAttackType.gimmick){
			damageType = CguiGaNumDamage.eType.gimmick;
		}
		else if (target.IsEnemy() && elementValue > 0){
			damageType = CguiGaNumDamage.eType.weak;
		}

		//敵の殺す用の場合は、HP計算しないのでダメージの表示を行わない
		if (attackType == eAttackType.kill){
			damageDraw = false;
		}
		
		//表示はしないがダメージループは発生させる立ち振る舞いにするためのフラグ
		if (damageDraw || str > 0){
			photonView.RPC("AttackOnNetwork", PhotonTargets.AllViaServer, (int)attackType, viewID, oviewID, hpNo, str, delay, (int)damageType, criticalMulti > 1f, pos, size, avoid, damageDraw);
		}
	}
	
	[PunRPC]
	protected void AttackOnNetwork(int attackType, int tviewID, int oviewID, int hpNo, int damage, float delay, int damageType, bool cr, Vector3 pos, float size, bool miss, bool draw)
	{
		int targetID = CobjectManager.Instance.ConvertObjectID(tviewID);
		int objectID = CobjectManager.Instance.ConvertObjectID(oviewID);
		
		// A target view that no longer maps to an object (-1) is ignored; a missing owner simply
		// arrives as -1.
		if (targetID != -1){
			CdamageManager.Instance.Attack((eAttackType)attackType, targetID, objectID, hpNo, damage, delay, (CguiGaNumDamage.eType)damageType, cr, pos, size, miss, draw);
		}
	}

	//神合体バトル処理
	public void ConnectGod(int objectID01, int objectID02)
	{
		if (!ctrl){
			return;
		}
		
		Cobject god = CobjectManager.Instance.GetObject(objectID01);
		Cobject enemy = CobjectManager.Instance.GetObject(objectID02);
		if (god == null || enemy == null){
			return;
		}
		
		int godViewID = god.GetViewID();
		int enemyViewID = enemy.GetViewID();
		photonView.RPC("ConnectGodOnNetwork", PhotonTargets.AllViaServer, godViewID, enemyViewID);
	}
	
	[PunRPC]
	protected void ConnectGodOnNetwork(int viewID01, int viewID02)
	{
		int objectID01 = CobjectManager.Instance.ConvertObjectID(viewID01);
		int objectID02 = CobjectManager.Instance.ConvertObjectID(viewID02);
		
		// The combine is applied only when both views still resolve on this client.
		if (objectID01 != -1 && objectID02 != -1){
			CobjectManager.Instance.ConnectGod(objectID01, objectID02);
		}
	}

	
	/// <summary>
	/// ロックオン情報の通知
	/// </summary>
	/// <param name="objectID">Object I.</param>
	/// <param name="multi">If set to <c>true</c> multi.</param>
	public void Lock(int objectID, Vector3 offs, bool multi)
	{
		if (!ctrl){
			return;
		}

		// Unlike ThrowStart, a missing object is not checked before its view ID is read.
		Cobject obj = CobjectManager.Instance.GetObject(objectID);
		int viewID = obj.GetViewID();
		photonView.RPC("LockOnNetwork", PhotonTargets.AllViaServer, viewID, offs, multi);
	}
	
	[PunRPC]
	protected void LockOnNetwork(int viewID, Vector3 offs, bool multi)
	{
		int enemyID = CobjectManager.Instance.ConvertObjectID(viewID);
		// The resolved ID goes to the lock manager unchecked, so an unknown view arrives as
		// whatever ConvertObjectID returns.
		ClockManager.Instance.Lock(enemyID, offs, multi);
	}

	//--------------------------------------------------------------------------------------
	//アイテム入手による恩恵
	//--------------------------------------------------------------------------------------
	//アイテムボックス入手通知
	public void SpawnItem(int waveCount, int forceItemNo = -1)
	{
		if (!ctrl){
			return;
		}
		
		// A drawn item box can be replaced by forceItemNo. The position comes from Csection's
		// random point; the camera area filled just before does not feed into it.
		int battleItemID = CbattleItemManager.Instance.LotItemBox();

		if (forceItemNo != -1){
			battleItemID = forceItemNo;
		}
		
		Vector3 min, max;
		Ccamera cam = CcameraManager.Instance.GetCamera(eCamera.world);
		cam.GetArea(out min, out max, 100f);
		Vector3 pos = Csection.Instance.GetRandomPos();
		
		int viewID = CphotonManager.Instance.AllocateViewID();
		// The value sent fills the handler's boxNo parameter, and object ID -1 is passed for an
		// item that does not come from an object.
		photonView.RPC("SpawnItemOnNetwork", PhotonTargets.AllViaServer, battleItemID, waveCount, pos, viewID, -1);
	}

	//オブジェクトから出るアイテムの場合（ログインボーナスとか）
	public void SpawnItem(int battleItemID, int waveCount, Vector3 pos, int objectID)
	{
		int boxNo = CbattleItemManager.Instance.GetBoxNo(battleItemID);
		if (boxNo != -1){
			int viewID = CphotonManager.Instance.AllocateViewID();
			photonView.RPC("SpawnItemOnNetwork", PhotonTargets.AllViaServer, boxNo, waveCount, pos, viewID, objectID);
		}
	}
	
	[PunRPC]
	protected void SpawnItemOnNetwork(int boxNo, int waveCount, Vector3 pos, int viewID, int objectID)
	{
		// Each client uses up the box itself; a result of 0 means nothing is created on that
		// client.
		int battleItemID = CbattleItemManager.Instance.Consume(boxNo);
		if (battleItemID != 0){
			CgameObjectRes res = CbattleItemManager.Instance.GetBattleItemRes(boxNo);
			objectID = CobjectManager.Instance.CreateBattleItem(battleItemID, ref res, waveCount, pos, viewID, objectID, -1);

			Cobject obj = CobjectManager.Instance.GetObject(objectID);
			if (obj != null){
				PhotonView com = obj.gameObject.GetComponent<PhotonView>();
				com.viewID = viewID;
			}
		}
	}

	/// <summary>
	/// Variant that draws from the unconsumed pool and carries a grade through to item creation.
	/// </summary>
	public void SpawnItemUnconsume(int waveCount, int grade, int forceItemNo = -1)
	{
		if (!ctrl){
			return;
		}
		
		int battleItemID = CbattleItemManager.Instance.LotItemBoxUnconsume();
		
		if (forceItemNo != -1){
			battleItemID = forceItemNo;
		}
		
		Vector3 min, max;
		Ccamera cam = CcameraManager.Instance.GetCamera(eCamera.world);
		cam.GetArea(out min, out max, 100f);
		Vector3 pos = Csection.Instance.GetRandomPos();
		
		int viewID = CphotonManager.Instance.AllocateViewID();
		photonView.RPC("SpawnItemUnconsumeOnNetwork", PhotonTargets.AllViaServer, battleItemID, waveCount, pos, viewID, -1, grade);
	}
	
	[PunRPC]
	protected void SpawnItemUnconsumeOnNetwork(int boxNo, int waveCount, Vector3 pos, int viewID, int objectID, int grade)
	{
		// CreateUnconsume stands in for Consume here; 0 again means no item is created.
		int battleItemID = CbattleItemManager.Instance.CreateUnconsume(boxNo);
		if (battleItemID != 0){
			CgameObjectRes res = CbattleItemManager.Instance.GetBattleItemRes(boxNo);
			objectID = CobjectManager.Instance.CreateBattleItem(battleItemID, ref res, waveCount, pos, viewID, objectID, grade);
			
			Cobject obj = CobjectManager.Instance.GetObject(objectID);
			if (obj != null){
				PhotonView com = obj.gameObject.GetComponent<PhotonView>();
				com.viewID = viewID;
			}
		}
	}

	//デバフ通知
	public void Debuff(int objectID, int debuffID, int shotID, float rate)
	{
		if (!ctrl){
			return;
		}

		// Only enemies and gods can receive debuffs; other objects are ignored before any roll.
		if (!CobjectManager.Instance.IsEnemy(objectID) && !CobjectManager.Instance.IsGod(objectID)){
			return;
		}
		
		bool bad = false;
		int value = 0;
		int turn = 0;
		// LotDebuff fills bad, value and turn by reference and returns a box number; -1 means the
		// debuff did not land and nothing is sent.
		int boxNo = CdebuffManager.Instance.LotDebuff(objectID, debuffID, shotID, rate, ref bad, ref value, ref turn);
		if (boxNo != -1){
			Cobject obj = CobjectManager.Instance.GetObject(objectID);
			int viewID = obj.GetViewID();
			Cobject shot = CobjectManager.Instance.GetObject(shotID);
			// The shot's object ID becomes its view ID when the shot still exists; otherwise the
			// raw ID is sent as it is.
			if (shot != null){
				shotID = shot.GetViewID();
			}
			photonView.RPC("DebuffOnNetwork", PhotonTargets.AllViaServer, viewID, debuffID, shotID, rate, bad, value, turn, boxNo);
		}
	}
	
	[PunRPC]
	protected void DebuffOnNetwork(int viewID, int debuffID, int shotID, float rate, bool bad, int value, int turn, int boxNo)
	{
		int objectID = CobjectManager.Instance.ConvertObjectID(viewID);
		// Only a shot ID other than -1 is mapped back to a local object ID.
		if (shotID != -1){
			shotID = CobjectManager.Instance.ConvertObjectID(shotID);
		}

		CdebuffManager.Instance.Debuff(objectID, debuffID, shotID, rate, bad, value, turn, boxNo);
	}

	//--------------------------------------------------------------------------------------
	//カンの出現
	//--------------------------------------------------------------------------------------
	//カンの出現通知
	public void SpawnCan(int objectID, int hpNo = 0, int canID = -1, float canRate = 1f)
	{
		if (!ctrl){
			return;
		}
		
		Cobject obj = CobjectManager.Instance.GetObject(objectID);
		int viewID = obj.GetViewID();
		int i;
		// The buffer is zeroed first so slots that are not chosen send 0.
		for(i = 0; i < _spawnCan.Length; i++){
			_spawnCan[i] = 0;
		}

		Cenemy enemy = obj as Cenemy;
		if (enemy != null){
			//個別ならそれを指定
			if (canID != -1){
				// A single can ID fills only that slot. Counts are scaled by canRate and
				// truncated, so 5 cans at rate 0.5 gives 2. A canID above 3 goes past the four
				// slots.
				_spawnCan[canID] = (int)(enemy.GetCanCount(hpNo, canID) * canRate);
			}
			else{
				for(i = 0; i < 4; i++){
					_spawnCan[i] = (int)(enemy.GetCanCount(hpNo, i) * canRate);
				}
			}
			// Only enemies drop cans; for any other object the buffer is filled with zeros and no
			// RPC is sent.
			photonView.RPC("SpawnCanOnNetwork", PhotonTargets.AllViaServer, viewID, _spawnCan, hpNo);
		}
	}
	
	[PunRPC]
	public void SpawnCanOnNetwork(int viewID, int[] spawnCan, int hpNo)
	{
		int objectID = CobjectManager.Instance.ConvertObjectID(viewID);
		CfishingManager.Instance.Create(objectID, spawnCan, hpNo);
	}
	
	//--------------------------------------------------------------------------------------
	//コンボ
	//--------------------------------------------------------------------------------------
	//コンボ増加通知
	public void AddCombo(int combo)
	{
		if (!ctrl){
			return;
		}

		photonView.RPC("AddComboOnNetwork", PhotonTargets.AllViaServer, combo);
	}
	
	[PunRPC]
	public void AddComboOnNetwork(int combo)
	{
		CcomboCounter.AddCombo(combo);
	}


	//回復増加通知
	public void RecoveryHp(float rate, bool continuee = false)
	{
		if (!ctrl){
			return;
		}

		// Normal recovery is skipped once common HP rate is zero or below; continuee lets an
		// ongoing effect keep sending anyway.
		if (!continuee){
			if (_commonHp.GetRate() <= 0){
				return;
			}
		}

		photonView.RPC("RecoveryHpOnNetwork", PhotonTargets.AllViaServer, rate);
	}
	
	public void RecoveryHpLocal(float rate)
	{
		// Adds a fraction of max HP, truncated, capped at max. With max 1000, now 400 and rate
		// 0.25: 400 + 250 = 650. It runs on every client, so each one's copy of the common HP
		// changes by the same amount.
		int max = _commonHp.GetMax();
		int now = _commonHp.GetNow() + (int)(max * rate);
		if (now > max) now = max;
		_commonHp.SetNow(now);

	}

	//バトル中の回復効果の通知
	[PunRPC]
	public void RecoveryHpOnNetwork(float rate)
	{
		RecoveryHpLocal(rate);
	}

	//--------------------------------------------------------------------------------------
	//最小化帯
	//--------------------------------------------------------------------------------------
	//折り畳みパンチ数通知
	public void AddClap(int clapCount)
	{
		if (!ctrl){
			return;
		}

		photonView.RPC("AddClapOnNetwork", PhotonTargets.AllViaServer, clapCount);
	}
	
	[PunRPC]
	public void AddClapOnNetwork(int clapCount)
	{
		// Punch counts are summed on every client; a negative input can lower the count but never
		// below zero.
		_clapCount += clapCount;
		if (_clapCount < 0) _clapCount = 0;
	}
	
	//--------------------------------------------------------------------------------------
	//構造体
	//--------------------------------------------------------------------------------------

	//神リソース
	private class CgodRes
	{
		public CgameObjectRes objRes;
		public CelementRes elementRes;
		public Sprite supportIcon;
		public CcharaParam cp;
		public CgodParam gp;
		
		public CgodRes()
		{
			
		}
	}
	
	//敵リソース
	private class CenemyRes
	{
		public CgameObjectRes objRes;
		public List<Sprite> elementIcon;
		public Sprite kindIcon;
		
		public CenemyRes()
		{
			
		}
	}

	//ギミックリソース
	//ボスクレイとか
	private class CgimmickRes
	{
		public CgameObjectRes objRes;
		
		public CgimmickRes()
		{
			
		}
	}
}
