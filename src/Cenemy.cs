/*
 * Implements enemy behaviour in battle on top of Cobject: spawning with a depth fade, damage
 * reactions, part breaking, death, revival, relocation and escape, plus boss attacks and
 * small-enemy dashes. Born rolls the drop table _canCount through LotCanCount, which uses the can
 * parameters, battle item bonuses and any event gate or sonar wave data. Run frees finished
 * effects and runs CalcBoss or the random dash. It fades the GUI by _depth and, on the controlling
 * client, chooses the nearest target among objects 0 to 3 for the body and each bone. Targets and
 * relocation draws reach other clients through Photon serialization and the LotTurnOnNetwork RPC.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cenemy : Cobject
{
	/// <summary>
	/// fix and normal are aliases of order and random. LotTurn moves through positions in sequence
	/// for order and picks a different random one otherwise, and Run only dashes for random.
	/// </summary>
	public enum eMoveType
	{
		order,
		random,

		fix = order,
		normal = random,
	}

	/// <summary>
	/// Indexes _effectID; num sets the array size.
	/// </summary>
	private enum eEffect
	{
		charge,
		rare,

		num,
	}

	/// <summary>
	/// Compared with _attackInfo attackType: tackle makes CalcBoss run its dash stages 100 to 103,
	/// and call is what IsAttackCall checks for.
	/// </summary>
	public enum eAttack
	{
		non = -1,

		tackle,
		call,
	}

	/// <summary>
	/// Bits in the inherited _flg. attack is set during a dash so CustomCollision damages what the
	/// enemy touches; revert is set while a defeated enemy waits to come back.
	/// </summary>
	public enum eFlg : int
	{
		clap = 1 << 0,
		attack = 1 << 1,
		revert = 1 << 2,
	}

	private enum eSe
	{
		tackle,

		num,
	}

	/// <summary>
	/// state -1 means idle; 0 and 1 are the plain motion attack and 100 to 103 the tackle. time
	/// counts up in CalcBoss, timeMax comes from _attackInfo, and revertPos is where the tackle
	/// started.
	/// </summary>
	private struct sAttack
	{
		public int state;
		public float time;
		public float timeMax;
		public Vector3 revertPos;
	}

	/// <summary>
	/// pos holds the relocation points and posNo the current index into them; turn is the number of
	/// turns left, and at 0 IsReplace can become true.
	/// </summary>
	private struct sPlace
	{
		public Vector3[] pos;
		public int turn;
		public int posNo;
	}

	/// <summary>
	/// count is the number of revivals done and turn the number of turns counted toward the next
	/// one.
	/// </summary>
	private struct sRevival
	{
		public int count;
		public int turn;
	}

	/// <summary>
	/// Set in Init by casting _modelGui.
	/// </summary>
	private CguiEnemy _enemyGui;
	private int[] _effectID;
	/// <summary>
	/// Sound handles by eSe index, -1 when none is held.
	/// </summary>
	private int[] _seID;
	private float _motTime;
	private sAttack _attack;
	public eMoveType _moveType;
	/// <summary>
	/// Two entries: LotTurn draws a turn count between [0] and [1] inclusive, while Revival reads
	/// [0] as the turns to wait and [1] as the revival limit.
	/// </summary>
	public int[] _moveTurn;
	private sPlace _place;
	private sRevival _revival;

	protected int _attackNo;
	/// <summary>
	/// Six rows, row 0 for the body and the others for parts, each with four counts: [0] from
	/// can.normal, [1] and [2] the two outcomes of the body's rainbow roll, and [3] the part-break
	/// count.
	/// </summary>
	protected int[][] _canCount;
	/// <summary>
	/// 11 entries: [0] for the body and [i] for bone i-1, each holding the nearest target object or
	/// -1.
	/// </summary>
	private int[] _targetObjectID;
	/// <summary>
	/// Explosion ID from a boss death; UpdateDeath waits on its GUI and then resets it to -1.
	/// </summary>
	private int _hokakuID;

	public Cenemy()
	{
	}

	public int placePosNo
	{
		get
		{
			return _place.posNo;
		}

		set
		{
			_place.posNo = value;
		}
	}

	public int placeTurn
	{
		get
		{
			return _place.turn;
		}

		set
		{
			_place.turn = value;
		}
	}

	public int revivalCount
	{
		get
		{
			return _revival.count;
		}

		set
		{
			_revival.count = value;
		}
	}

	public int revivalTurn
	{
		get
		{
			return _revival.turn;
		}

		set
		{
			_revival.turn = value;
		}
	}

	public void SetRevert(bool revert)
	{
		if(revert)
		{
			_flg |= (int)eFlg.revert;
		}
		else
		{
			_flg &= ~(int)eFlg.revert;
		}
	}

	public bool IsRevert()
	{
		return ((_flg & (int)eFlg.revert) != 0);
	}

	public void ClearCanCount()
	{
		for(int i=0;i<_canCount.Length;i++)
		{
			for(int j=0;j<_canCount[i].Length;j++)
			{
				_canCount[i][j] = 0;
			}
		}
	}

	/// <summary>
	/// hpNo must be 0 to 5 and canID 0 to 3, the sizes created in Init.
	/// </summary>
	public void SetCanCount(int hpNo,int canID,int canCount)
	{
		_canCount[hpNo][canID] = canCount;
	}

	public int GetCanCount(int hpNo,int canID)
	{
		return _canCount[hpNo][canID];
	}

	public void SetAttack(int attackNo)
	{
		_attackNo = attackNo;
	}

	public void SetPlace(Vector3[] pos)
	{
		_place.pos = pos;
	}

	public Vector3[] GetPlace()
	{
		return _place.pos;
	}

	public void SetMoveTurn(int[] moveTurn)
	{
		_moveTurn = moveTurn;
	}

	public int[] GetMoveTurn()
	{
		return _moveTurn;
	}

	public void SetMoveType( eMoveType moveType)
	{
		_moveType = moveType;
	}

	public eMoveType GetMoveType()
	{
		return _moveType;
	}

	public void MoveClap(Vector3 end)
	{
		Move(GetPosition(),end,1.0f,0.0f,eLerpMode.sub,false,false);

		CsoundManager.Instance.Play(47,false,0.0f,0,1,5);
	}

	public void SetSprite(Sprite sp)
	{
		_enemyGui.SetSprite(sp);
	}

	/// <summary>
	/// True while CalcBoss has any attack stage running, from state 0 through 103.
	/// </summary>
	public override bool IsAttackMotion()
	{
		return (_attack.state != -1);
	}

	public override void SetPause(bool pause)
	{
		base.SetPause(pause);

		_enemyGui.SetPause(pause);
	}

	/// <summary>
	/// HP and durability are read before base.Damage so that changes can be detected. The body
	/// going from positive to 0 calls Death, a drop in durability plays the gan effect, and a part
	/// going from positive to 0 breaks its model region.
	/// </summary>
	public override int Damage(int hpNo,int damage,int objectID,eAttackType attackType)
	{
		int durableNow = _durable.GetNow();
		int nowHp = _hp[hpNo].GetNow();
		damage = base.Damage(hpNo,damage,objectID,attackType);

		// Sound 64 plays for body hits and 65 for part hits, but only when damage is above zero.
		if(damage > 0)
		{
			if(hpNo == 0)
			{
				CsoundManager.Instance.Play(64,false,0.0f,0,0,5);
			}
			else
			{
				CsoundManager.Instance.Play(65,false,0.0f,0,0,5);
			}
		}

		// Only the hit that takes the body from above 0 to 0 kills, so later hits at 0 do not call
		// Death again.
		if(nowHp > 0
		&& hpNo == 0
		&& _hp[hpNo].GetNow() == 0)
		{
			Death(true,attackType);

			if(_enemyType == eEnemyType.boss)
			{
				Cgod god = CobjectManager.Instance.GetObject(objectID) as Cgod;
				if(god != null)
				{
					CcutinManager.Instance.Talk(god.GetDeckNo(),CcutinManager.eTalk.win);

					// A boss killed by splash raises CgameStatus.bunMaxStep to the order object's
					// pendulum step + 1 when that is higher; for example step 3 lifts a max of 2
					// to 4.
					if(attackType == eAttackType.splash)
					{
						Cobject orderObj = CobjectManager.Instance.GetObject(CobjectManager.Instance.GetOrderObjectID());
						if(orderObj != null
						&& CgameStatus.bunMaxStep < orderObj.GetPendulumStep()+1)
						{
							CgameStatus.bunMaxStep = orderObj.GetPendulumStep()+1;
						}
					}
				}
			}
		}

		if(durableNow > 0
		&& _durable.GetNow() < durableNow)
		{
			CgionManager.Instance.Gion(GetPosition(),eGion.gan,100.0f);
		}

		_enemyGui.Damage();

		if(_modelCtrl != null)
		{
			_modelCtrl.Damage();

			// Part index hpNo maps to bone hpNo - 1, so part 1 is region 0.
			int boneNo = hpNo - 1;
			if(hpNo > 0
			&& nowHp > 0 && _hp[hpNo].GetNow() == 0
			&& _modelCtrl.IsRegion(boneNo))
			{
				_modelCtrl.RegionBroken(boneNo,true);

				CsoundManager.Instance.Play(63,false,0.0f,0,1,5);

				int id = CeffectManager.Instance.Play(115);
				if(id != -1)
				{
					CeffectManager.Instance.SetPosition(id,_modelCtrl.GetRegionPos(boneNo));
					CeffectManager.Instance.SetScale(id,GetObjScale());
				}

				Cgame.AddMissionCount(eVariable.bossBreak,1);

				// Passes the part index to SpawnCan; body drops are spawned from Death and
				// UpdateDeath instead.
				CgameSync.Instance.SpawnCan(GetObjectID(),hpNo);
			}
		}

		return damage;
	}

	public override void InitBodySprite(Sprite sprite)
	{
		_enemyGui.SetSprite(sprite);
	}

	/// <summary>
	/// Each breakable region adds one to the bossBreakMax mission total, which Damage counts
	/// against with bossBreak.
	/// </summary>
	public override void InitModel(CgameObjectRes res)
	{
		base.InitModel(res);

		int regionCount = _modelCtrl.GetRegionCount();
		for(int i=0;i<regionCount;i++)
		{
			if(_modelCtrl.IsRegion(i) == true)
			{
				Cgame.AddMissionCount(eVariable.bossBreakMax,1);
			}
		}
	}

	/// <summary>
	/// Fills one drop row. [0] is a uniform draw in can.normal's inclusive range times the item
	/// multiplier. A segment count starts at sp[0] and gains one per success of a rate-in-deno1
	/// roll, with one roll per value in sp's range. Event gate data may add to the segment count,
	/// and sonar wave data rescales a boss's counts. For the body the segment is split by a rainbow
	/// roll into [2] and [1]; for parts it goes entirely into [3].
	/// </summary>
	private void LotCanCount(ref int[] canCount,int hpNo,CobjectParam.Ccan can)
	{
		for(int i=0;i<canCount.Length;i++)
		{
			canCount[i] = 0;
		}

		// Without both arrays the row stays all zero.
		if(can.normal == null || can.sp == null)
		{
			return;
		}

		// The multiplier is 1 plus the consume_can item bonus, floored at 0; a bonus of 0.5 makes
		// normal drops 1.5 times larger before truncation.
		float useMulti = 1.0f+CbattleItemManager.Instance.GetTypeUseMulti(CitemBox.eType.consume_can);
		if(useMulti < 0.0f)
		{
			useMulti = 0.0f;
		}

		elrinex.entity.EventGateMasterData masterEventGate = null;
		elrinex.entity.EventCalcPointMasterData masterEventCalcPoint = null;
		elrinex.entity.EventSonarWaveMasterData masterEventSonarWave = null;
		// Event data is looked up only for a battle with an event ID. Gate data needs a nonzero
		// gate ID and calc data a nonzero calc ID, and sonar data is the entry for this wave when
		// _waveCount is within the list.
		if(CgameStatus.response != null
		&& CgameStatus.response.eventId != 0)
		{
			elrinex.entity.EventMasterData masterEvent = Cserver.GetMasterEvent(CgameStatus.response.eventId);
			if(masterEvent != null)
			{
				if(masterEvent.eventGateAddId != 0)
				{
					masterEventGate = Cserver.GetMasterEventGate(masterEvent.eventGateAddId);
					if(masterEventGate != null
					&& masterEventGate.addDropCalcId != 0)
					{
						masterEventCalcPoint = Cserver.GetMasterEventCalcPoint(masterEventGate.addDropCalcId);
					}
				}

				if(masterEvent.sonarWaveGroupId != 0)
				{
					List<elrinex.entity.EventSonarWaveMasterData> masterList = Cserver.GetMasterEventSonarWaveGroup(masterEvent.sonarWaveGroupId,CgameStatus.gateID);
					if(masterList != null
					&& _waveCount < masterList.Count)
					{
						masterEventSonarWave = masterList[_waveCount];
					}
				}
			}
		}

		// Integer Random.Range excludes its upper bound, hence the +1: normal {2,4} gives 2, 3 or
		// 4 before the multiplier.
		canCount[0] = (int)(UnityEngine.Random.Range(can.normal[0],can.normal[1]+1)*useMulti);

		// For example, sp {1,3}, rate 1 and deno1 4 give 1 plus three rolls at 1 in 4 each, so 1
		// to 4 segments.
		int segCanCount = can.sp[0];
		int segLength = can.sp[1]-can.sp[0]+1;
		for(int i=0;i<segLength;i++)
		{
			if(UnityEngine.Random.Range(0,can.deno1) < can.rate)
			{
				segCanCount++;
			}
		}

		if(masterEventGate != null)
		{
			// The do/while(false) block lets replaceType 0 break out and skip the gate bonus.
			do
			{
				if(masterEventGate.replaceType == 0)
				{
					break;
				}

				// Parts use addPartsCrashNum; the body uses the count for its enemy type, and
				// other types add nothing.
				int addCanCount = 0;
				if(hpNo != 0)
				{
					addCanCount = masterEventGate.addPartsCrashNum;
				}
				else
				{
					if(_enemyType == eEnemyType.target)
					{
						addCanCount = masterEventGate.addDropNum;
					}
					else if(_enemyType == eEnemyType.rare)
					{
						addCanCount = masterEventGate.addRareEnemyDropNum;
					}
					else if(_enemyType == eEnemyType.boss)
					{
						addCanCount = masterEventGate.addBossDropNum;
					}
				}

				// addType 0 adds the fixed count; addType 1 first adjusts it by a computed point,
				// and only when calc data exists.
				if(masterEventGate.addType == 0)
				{
					segCanCount += addCanCount;
				}
				else if(masterEventGate.addType == 1)
				{
					if(masterEventCalcPoint != null)
					{
						elrinex.entity.GateMasterData masterGate = Cserver.GetMasterGate(CgameStatus.gateID);

						double calcPoint = 0.0;

						switch(masterEventCalcPoint.type)
						{
						// Type 1 picks one of value3 evenly spaced steps from value1 to value2 and
						// scales it by the gate's apCost times difficulty. For example, value1 1,
						// value2 2, value3 3 and index 1 give rate 0.5 and value 1.5.
						case 1:
							{
								double rate;
								if(masterEventCalcPoint.value3 > 1)
								{
									int index = UnityEngine.Random.Range(0,(int)masterEventCalcPoint.value3);
									rate = ((double)index)/(masterEventCalcPoint.value3-1);
								}
								else
								{
									rate = 0;
								}

								double calcValue = (masterEventCalcPoint.value2-masterEventCalcPoint.value1)*rate+masterEventCalcPoint.value1;
								calcPoint = masterGate.apCost*masterGate.difficulty*calcValue;
							}
							break;
						// Type 2 adds value1 to the gate's calcParam; any other type leaves the
						// point at 0.
						case 2:
							calcPoint = masterEventCalcPoint.value1+masterGate.calcParam;
							break;
						}

						// updateType sets, adds, subtracts, multiplies or divides the count by the
						// point, each result truncated to int; other values leave the count as it
						// is.
						switch(masterEventCalcPoint.updateType)
						{
						case 0:
							addCanCount = (int)calcPoint;
							break;
						case 1:
							addCanCount += (int)calcPoint;
							break;
						case 2:
							addCanCount -= (int)calcPoint;
							break;
						case 3:
							addCanCount = (int)(addCanCount*calcPoint);
							break;
						case 4:
							addCanCount = (int)(addCanCount/calcPoint);
							break;
						}

						segCanCount += addCanCount;
					}
				}
			}while(false);
		}

		// For bosses, sonar wave rates scale counts by rate / rateDeno with integer maths. [0] and
		// the body segment keep at least 1, parts at least 3; for example 5 * 3 / 2 = 7.
		if(masterEventSonarWave != null
		&& _enemyType == eEnemyType.boss)
		{
			canCount[0] = canCount[0]*masterEventSonarWave.silverCanRate/masterEventSonarWave.rateDeno;
			if(canCount[0] < 1)
			{
				canCount[0] = 1;
			}

			if(hpNo == 0)
			{
				segCanCount = segCanCount*masterEventSonarWave.goldCanRate/masterEventSonarWave.rateDeno;
				if(segCanCount < 1)
				{
					segCanCount = 1;
				}
			}
			else
			{
				segCanCount = segCanCount*masterEventSonarWave.partsCrashCanRate/masterEventSonarWave.rateDeno;
				if(segCanCount < 3)
				{
					segCanCount = 3;
				}
			}
		}

		// Each body segment rolls against the rainbow rate, scaled by the rainbow gift bonus and
		// rounded: a roll below it adds to [2], otherwise to [1].
		if(hpNo == 0)
		{
			useMulti = 1.0f+CbattleItemManager.Instance.GetTypeGiftMulti(CgiftBox.eType.rainbow);
			if(useMulti < 0.0f)
			{
				useMulti = 0.0f;
			}

			int rate = (int)(can.rainbow*useMulti+0.5f);

			for(int i=0;i<segCanCount;i++)
			{
				if(UnityEngine.Random.Range(0,can.deno2) < rate)
				{
					canCount[2]++;
				}
				else
				{
					canCount[1]++;
				}
			}
		}
		else
		{
			canCount[3] = segCanCount;
		}
	}

	/// <summary>
	/// base.Born always receives 1.0, while the time argument only sets the length of the depth
	/// fade from 1000 to 0; Call and Revival pass 0.5.
	/// </summary>
	public override void Born(float time = 1.0f)
	{
		base.Born(1.0f);

		_enemyGui.Open(0.0f);
		_degree = -90.0f;

		// Row 0 uses can[0] and every part row uses can[1].
		if(_param.can != null)
		{
			for(int i=0;i<_canCount.Length;i++)
			{
				LotCanCount(ref _canCount[i],i,(i == 0)? _param.can[0] : _param.can[1]);
			}
		}

		for(int i=0;i<_hit.Length;i++)
		{
			_hit[i] = 0;
		}

		SetMotion(CmodelCtrl.eMotion.wait);

		_depth = 1000.0f;
		Clerp.PlayLerp(ref _ld,1000.0f,0.0f,time);
		CalcDepth();

		if(GetEnemyType() == eEnemyType.boss)
		{
			SetRepel(true);
		}

		// Born marks the enemy heavy; Run clears the flag when a random dash starts.
		_flg |= (int)eCmnFlg.heavy;
	}

	/// <summary>
	/// When the depth fade ends the enemy enters Wait and repel is released; a boss also plays its
	/// arrival effect and sound at that point.
	/// </summary>
	protected override void UpdateBorn(float update)
	{
		_depth = Clerp.CalcFloat(ref _ld,update);
		if(!Clerp.IsLerp(ref _ld))
		{
			if(_enemyType == eEnemyType.boss)
			{
				Vector3 pos = GetPosition();
				int id = CeffectManager.Instance.Play(106);
				if(id != -1)
				{
					CeffectManager.Instance.SetPosition(id,pos);
					CeffectManager.Instance.SetScale(id,GetObjScale());
				}

				CsoundManager.Instance.Play(29,false,0.0f,0,1,5);
			}

			Wait();

			SetRepel(false);
		}
	}

	public override void Call()
	{
		if(IsBoss() == true)
		{
			return;
		}

		// Call applies only when the call flag is set, while Revival applies only when it is clear, so
		// each enemy uses just one of the two return paths.
		if((_flg & (int)eCmnFlg.call) == 0)
		{
			return;
		}

		if(IsTarget() == true)
		{
			return;
		}

		// A respawn restores the born position and full HP and clears revert and no-hit before
		// Born fades the enemy back in. Unlike Revival, there is no turn or count limit.
		SetPosition(GetBornPosition());
		UpdateTransform();

		RecoveryHp(1.0f);

		SetRevert(false);
		SetNoHit(false);

		Born(0.5f);
	}

	/// <summary>
	/// Called once per turn. While revivals remain (_moveTurn[1] minus count above 0), it counts
	/// turns and respawns when the count reaches _moveTurn[0]; for example, {2,3} respawns every 2
	/// turns, up to 3 times.
	/// </summary>
	public void Revival()
	{
		if(IsBoss() == true)
		{
			return;
		}

		if((_flg & (int)eCmnFlg.call) != 0)
		{
			return;
		}

		if(IsTarget() == true)
		{
			return;
		}

		if((_moveTurn[1]-_revival.count) > 0)
		{
			_revival.turn++;
			if(_revival.turn >= _moveTurn[0])
			{
				SetPosition(GetBornPosition());
				UpdateTransform();

				RecoveryHp(1.0f);

				SetRevert(false);
				SetNoHit(false);

				Born(0.5f);

				_revival.turn = 0;
				_revival.count++;
			}
		}
	}

	/// <summary>
	/// Setting count to _moveTurn[1] uses up all revivals, so Revival and UpdateDeath treat the
	/// enemy as gone; clearing call also shuts off Call.
	/// </summary>
	public void InvalidRevival()
	{
		SetCall(false);
		SetRevert(false);
		SetNoHit(false);

		_revival.count = _moveTurn[1];
	}

	/// <summary>
	/// Breaks the model region again for every part with positive max HP and current HP 0, so a
	/// restored battle shows the parts already broken.
	/// </summary>
	public override void Resume()
	{
		if(_modelCtrl != null)
		{
			for(int i=1;i<_hp.Length;i++)
			{
				if(_hp[i].GetMax() > 0
				&& _hp[i].GetNow() == 0)
				{
					int boneNo = i-1;

					_modelCtrl.RegionBroken(boneNo,true);
				}
			}
		}
	}

	/// <summary>
	/// RPC target of LotTurn; AllViaServer delivers it to every client, the sender included, so all
	/// apply the same draw.
	/// </summary>
	[PunRPC]
	protected void LotTurnOnNetwork(int turn,int posNo)
	{
		_place.turn = turn;
		_place.posNo = posNo;
	}

	/// <summary>
	/// Only the controlling client draws, and only while IsReplace is true.
	/// </summary>
	public void LotTurn()
	{
		if(CgameSync.ctrl == false)
		{
			return;
		}

		if(IsReplace() == false)
		{
			return;
		}

		// The turn count is drawn from _moveTurn[0] to _moveTurn[1] inclusive.
		int turn = UnityEngine.Random.Range(_moveTurn[0],_moveTurn[1]+1);

		int posNo = _place.posNo;
		// order steps to the next point with wrap, so point 2 of 3 goes to 0. random moves a
		// repeat draw on by one, so the point changes whenever there are at least two.
		if(_moveType == eMoveType.order)
		{
			posNo++;
			posNo %= _place.pos.Length;
		}
		else
		{
			posNo = UnityEngine.Random.Range(0,_place.pos.Length);
			if(posNo == _place.posNo)
			{
				posNo++;
				posNo %= _place.pos.Length;
			}
		}

		_photonView.RPC("LotTurnOnNetwork",PhotonTargets.AllViaServer,turn,posNo);
	}

	/// <summary>
	/// Counts down to 0 and stays there; at 0, IsReplace becomes true if both move turns are
	/// nonzero.
	/// </summary>
	public void AdvanceTurn()
	{
		_place.turn--;
		if(_place.turn < 0)
		{
			_place.turn = 0;
		}
	}

	/// <summary>
	/// A move turn of 0 in either entry turns relocation off.
	/// </summary>
	public bool IsReplace()
	{
		return (_place.turn == 0 && _moveTurn[0] != 0 && _moveTurn[1] != 0);
	}

	public Vector3 GetReplacePos()
	{
		return _place.pos[_place.posNo];
	}

	/// <summary>
	/// Bosses repel while rising; UpdateRise releases it once the state is back to wait.
	/// </summary>
	public override void Rise(Vector3 pos,float delay)
	{
		base.Rise(pos,delay);

		if(IsBoss() == true)
		{
			SetRepel(true);
		}
	}

	protected override void UpdateRise(float update)
	{
		base.UpdateRise(update);

		if(GetState() == eState.wait)
		{
			SetRepel(false);
		}
	}

	/// <summary>
	/// A boss starts the hokaku explosion and leaves its final effects and drops to UpdateDeath.
	/// Other enemies play their death effects at once and, when drop is set, spawn drops and count
	/// a small kill.
	/// </summary>
	public override void Death(bool drop,eAttackType attackType)
	{
		base.Death(drop,attackType);

		if(IsBoss())
		{
			_hokakuID = CexplosionManager.Instance.Explosion(GetPosition(),eExplosion.hokaku);

			if(drop == true)
			{
				// Kill mission counts are recorded only for the boss type, and only for splash or
				// skill kills.
				if(_enemyType == eEnemyType.boss)
				{
					switch(attackType)
					{
					case eAttackType.splash:
						Cgame.AddMissionCount(eVariable.killSplash,1);
						break;
					case eAttackType.skill:
						Cgame.AddMissionCount(eVariable.killSkill,1);
						break;
					}
				}
			}
		}
		else
		{
			CsoundManager.Instance.Play(61,false,0.0f,0,1,5);

			int id = CeffectManager.Instance.Play(113);
			if(id != -1)
			{
				CeffectManager.Instance.SetPosition(id,GetPosition());
				CeffectManager.Instance.SetScale(id,GetObjScale());
			}

			if(drop == true)
			{
				CgameSync.Instance.SpawnCan(GetObjectID());
				Cgame.AddMissionCount(eVariable.killZako,1);
			}
		}

		Stop();

		SetMotion(CmodelCtrl.eMotion.death);
	}

	/// <summary>
	/// A boss waits until the hokaku GUI is gone or back to non, then plays the final blast, shakes
	/// the camera and spawns drops. After that, once _time passes 0.5, it closes the GUI and ends.
	/// Other enemies close the GUI and end after 0.5.
	/// </summary>
	protected override void UpdateDeath(float update)
	{
		if(IsBoss())
		{
			if(_hokakuID != -1)
			{
				CguiObject gui = CexplosionManager.Instance.GetGui(_hokakuID);
				if(gui == null
				|| gui.GetState() == eGuiState.non)
				{
					_hokakuID = -1;

					SetState(eState.death);

					CsoundManager.Instance.Play(62,false,0.0f,0,1,5);

					Vector3 pos = GetPosition();

					int id = CeffectManager.Instance.Play(104);
					if(id != -1)
					{
						CeffectManager.Instance.SetPosition(id,pos);
						CeffectManager.Instance.SetScale(id,GetObjScale());
					}

					CgionManager.Instance.Gion(pos,eGion.bokan,0.0f);

					CcameraManager.Instance.Shake(20,53,1.5f);

					CgameSync.Instance.SpawnCan(GetObjectID());
				}
			}
			else if(_time > 0.5f)
			{
				_enemyGui.Close();
				SetState(eState.end);
			}
		}
		else
		{
			if(_enemyGui.GetState() == eGuiState.open
			|| _enemyGui.GetState() == eGuiState.idle)
			{
				_enemyGui.Close();
			}

			if(_time > 0.5f)
			{
				// A callable enemy, or one with revivals left, ends with revert and no-hit set so
				// that Call or Revival can bring it back; otherwise both are cleared.
				if(((_flg & (int)eCmnFlg.call) != 0) || (_moveTurn[1]-_revival.count) > 0)
				{
					SetRevert(true);
					SetNoHit(true);
				}
				else
				{
					SetRevert(false);
					SetNoHit(false);
				}

				SetState(eState.end);
			}
		}
	}

	/// <summary>
	/// Reverse of Born: depth fades from 0 to 1000 over time, and UpdateEscape ends the state when
	/// the fade finishes.
	/// </summary>
	public override void Escape(float time)
	{
		base.Escape(time);

		_depth = 0.0f;
		CalcDepth();
		Clerp.PlayLerp(ref _ld,0.0f,1000.0f,time);

		Vector3 pos = GetPosition();
		int id = CeffectManager.Instance.Play(106);
		if(id != -1)
		{
			CeffectManager.Instance.SetPosition(id,pos);
			CeffectManager.Instance.SetScale(id,GetObjScale());
		}

		CsoundManager.Instance.Play(29,false,0.0f,0,1,5);
	}

	protected override void UpdateEscape(float update)
	{
		_depth = Clerp.CalcFloat(ref _ld,update);
		if(!Clerp.IsLerp(ref _ld))
		{
			_enemyGui.Close();
			SetState(eState.end);
		}
	}

	/// <summary>
	/// Resets facing to -90 degrees, clears the hit records and puts depth back to 0.
	/// </summary>
	public override void Wait()
	{
		base.Wait();

		_enemyGui.Open(0.0f);
		_degree = -90.0f;
		for(int i=0;i<_hit.Length;i++)
		{
			_hit[i] = 0;
		}

		SetMotion(CmodelCtrl.eMotion.wait);

		_depth = 0.0f;
		CalcDepth();
	}

	/// <summary>
	/// Only target enemies collide. While moving with the attack flag, each of objects 0 to 3 hit
	/// along start to end takes a throw attack at GetStrength(10), and a non-boss is killed by that
	/// hit. A non-boss at rest then pushes away from every other object among the 132 slots that is
	/// idle and unconnected, with weight 1.0 for heavy objects and 0.5 otherwise.
	/// </summary>
	protected override void CustomCollision(ref Vector3 start,ref Vector3 end,ref Vector3 dir,float update)
	{
		if(IsTarget() == false)
		{
			return;
		}

		if(Vector3.Distance(end,start) > 0.0f
		&& ((_flg & (int)eFlg.attack) != 0))
		{
			for(int i=0;i<4;i++)
			{
				Cobject obj = CobjectManager.Instance.GetObject(i);
				if(obj == null)
				{
					continue;
				}

				if(obj.HitColl(ref start,ref end,GetRadius(0),ref _coll,ref _hit))
				{
					int strength = GetStrength(10);
					CgameSync.Instance.Attack(eAttackType.throww,GetObjectID(),
											  strength,1.0f,GetElement(),0,0,1,
											  obj.GetObjectID(),
											  0,false,
											  obj.GetPosition(),1.0f,0.0f);

					if(IsBoss() == false)
					{
						Kill();
					}

					int id = CeffectManager.Instance.Play(101);
					if(id != -1)
					{
						// The hit effect is placed on the first collider's surface, facing the hit
						// object; a zero offset is left as it is rather than normalised.
						Vector3 pos = obj.GetPosition()-_coll[0].pos;
						if(pos.sqrMagnitude > 0.0f)
						{
							pos.Normalize();
						}
						pos = _coll[0].pos+pos*GetRadius(0);
						CeffectManager.Instance.SetPosition(id,pos);
					}
				}
			}
		}

		if(IsBoss() == false && IsMove() == false)
		{
			for(int i=0;i<132;i++)
			{
				Cobject obj = CobjectManager.Instance.GetObject(i);
				if(obj == null
				|| obj == this)
				{
					continue;
				}

				bool heavy = obj.IsHeavy();
				if(obj.IsConnect() == false
				&& obj.IsMove() == false)
				{
					StandBackObject(ref end,obj,(heavy == true)? 1.0f : 0.5f,update);
				}
			}
		}
	}

	/// <summary>
	/// Motions 4 to 8 are attack motions (4 plus the attack number, as CalcBoss uses); they also
	/// start the charge effect, attached to this object, and sound 21.
	/// </summary>
	public void SetMotion(CmodelCtrl.eMotion motion)
	{
		_motTime = 0.0f;

		if((int)motion >= 4
		&& (int)motion < 9)
		{
			_effectID[(int)eEffect.charge] = CeffectManager.Instance.Play(105);
			if(_effectID[(int)eEffect.charge] != -1)
			{
				CeffectManager.Instance.SetParent(_effectID[(int)eEffect.charge],gameObject);
			}

			CsoundManager.Instance.Play(21,false,0.0f,0,1,5);
		}

		if(_modelCtrl != null)
		{
			_modelCtrl.SetMotion(motion);
		}
	}

	private void CalcModel()
	{
		if(_modelCtrl == null)
		{
			return;
		}
	}

	/// <summary>
	/// Takes a motion number: subtracting 4 gives the attack index, so motion 5 checks attack 1.
	/// Out of range returns false.
	/// </summary>
	public bool IsAttackCall(int attackNo)
	{
		attackNo -= 4;
		if(attackNo < 0
		|| attackNo >= _attackInfo.Length)
		{
			return false;
		}

		return (_attackInfo[attackNo].attackType == (int)eAttack.call);
	}

	/// <summary>
	/// Advances the boss attack each frame; without a model it only resets to idle. Stage 0 waits
	/// for the model's attack signal, and stage 1 ends the motion after timeMax once no route is
	/// playing. The tackle dashes 1136 units toward target 0 (straight down if there is none or it
	/// overlaps), waits for the move, then after 0.5 seconds returns to the start, rises and fades
	/// depth back in.
	/// </summary>
	private void CalcBoss(float update)
	{
		if(_modelCtrl == null)
		{
			_attack.state = -1;
			_attack.time = 0.0f;
			SetMotion(CmodelCtrl.eMotion.wait);
		}
		else
		{
			bool isAttack = _modelCtrl.IsAttack();
			switch(_attack.state)
			{
			case 0:
				if(isAttack == true)
				{
					_attack.state = 1;
					_attack.time = 0.0f;
				}
				break;
			case 1:
				if(_attack.time > _attack.timeMax
				&& IsRoute() == false)
				{
					_attack.state = -1;
					_attack.time = 0.0f;
					SetMotion(CmodelCtrl.eMotion.attackEnd);
				}
				break;
			case 100:
				if(isAttack == true)
				{
					_attack.state = 101;
					_attack.time = 0.0f;
					_flg |= (int)eFlg.attack;
					Vector3 position = GetPosition();

					Vector3 center = Vector3.down;
					Cobject target = CobjectManager.Instance.GetObject(_targetObjectID[0]);
					if(target != null)
					{
						center = target.GetPosition()-position;
						if(center.sqrMagnitude == 0.0f)
						{
							center = Vector3.down;
						}
					}

					Vector3 end = position+center.normalized*1136.0f;
					Move(position,end,1.0f,0.0f,eLerpMode.add);

					_seID[(int)eSe.tackle] = CsoundManager.Instance.Play(59,false,0.0f,0,1,5);

					_attack.revertPos = position;

					for(int i=0;i<_hit.Length;i++)
					{
						_hit[i] = 0;
					}
				}
				break;
			case 101:
				if(!IsLerp())
				{
					_attack.state = 102;
					_attack.time = 0.0f;
					_flg &= ~(int)eFlg.attack;
				}
				break;
			case 102:
				if(_attack.time > 0.5f)
				{
					if(_seID[(int)eSe.tackle] != -1)
					{
						CsoundManagerCri.Instance.Stop(_seID[(int)eSe.tackle],0.0f);
						_seID[(int)eSe.tackle] = -1;
					}

					SetPosition(_attack.revertPos);
					SetMotion(CmodelCtrl.eMotion.rise);

					_depth = 1000.0f;
					CalcDepth();
					Clerp.PlayLerp(ref _ld,1000.0f,0.0f,1.0f,0.0f,eLerpMode.add);

					_attack.state = 103;
					_attack.time = 0.0f;
				}
				break;
			case 103:
				{
					_depth = Clerp.CalcFloat(ref _ld,update);
					if(!Clerp.IsLerp(ref _ld))
					{
						_attack.state = -1;
						_attack.time = 0.0f;
						SetMotion(CmodelCtrl.eMotion.wait);
					}
				}
				break;
			}
		}

		_attack.time += update;

		// A new attack starts only when idle and the shot flag is set, and _attackNo is consumed so
		// that each request starts once.
		if(_attack.state == -1 && (_flg & (int)eCmnFlg.shot) != 0)
		{
			// The shot flag is cleared even when no attack number is set, so that shot is dropped.
			SetShot(false,false);

			if(_attackNo != -1)
			{
				eAttack at = (eAttack)_attackInfo[_attackNo].attackType;
				if(at == eAttack.tackle)
				{
					_attack.state = 100;
					_attack.time = 0.0f;
				}
				else
				{
					_attack.state = 0;
					_attack.time = 0.0f;
				}
				_attack.timeMax = _attackInfo[_attackNo].timeMax;
				// The motion number is 4 plus the attack index, matching the charge range in
				// SetMotion and the offset in IsAttackCall.
				SetMotion((CmodelCtrl.eMotion)(4+_attackNo));

				// A route plays only when there is both a route number and a positive route time.
				if(_attackInfo[_attackNo].routeNo != -1
				&& _attackInfo[_attackNo].routeTime > 0.0f)
				{
					PlayRoute(_attackInfo[_attackNo].routeNo,_attackInfo[_attackNo].routeTime);

					CsoundManager.Instance.Play(48,false,0.0f,0,1,5);
				}
			}

			_attackNo = -1;
		}
	}

	/// <summary>
	/// Handle arrays start at -1 so that Run and Term can tell empty slots; _canCount gets 6 rows
	/// of 4 for LotCanCount.
	/// </summary>
	protected override void Init()
	{
		base.Init();

		_enemyGui = _modelGui as CguiEnemy;

		_effectID = new int[(int)eEffect.num];
		for(int i=0;i<_effectID.Length;i++)
		{
			_effectID[i] = -1;
		}

		_seID = new int[(int)eSe.num];
		for(int i=0;i<_seID.Length;i++)
		{
			_seID[i] = -1;
		}

		_attack = new sAttack();
		_attack.state = -1;

		_place = new sPlace();
		_revival = new sRevival();
		_ld = new sLerp<float>();
		_ld.mode = eLerpMode.non;

		_attackNo = -1;

		_targetObjectID = new int[11];
		for(int i=0;i<_targetObjectID.Length;i++)
		{
			_targetObjectID[i] = -1;
		}

		_canCount = new int[6][];
		for(int i=0;i<_canCount.Length;i++)
		{
			_canCount[i] = new int[4];
		}
	}

	/// <summary>
	/// Kills any effects and stops any sounds still held before dropping the drop table.
	/// </summary>
	protected override void Term()
	{
		base.Term();

		for(int i=0;i<_effectID.Length;i++)
		{
			if(_effectID[i] != -1)
			{
				CeffectManager.Instance.Kill(_effectID[i]);
				_effectID[i] = -1;
			}
		}

		for(int i=0;i<_seID.Length;i++)
		{
			if(_seID[i] != -1)
			{
				CsoundManagerCri.Instance.Stop(_seID[i],0.0f);
				_seID[i] = -1;
			}
		}

		_canCount = null;
	}

	protected override void Begin()
	{
		base.Begin();
	}

	/// <summary>
	/// Frees effect slots whose effect has stopped. The update is scaled by _speed and is zero
	/// while paused. Enemies that are not targets stop after base.Run.
	/// </summary>
	protected override void Run()
	{
		for(int i=0;i<_effectID.Length;i++)
		{
			if(_effectID[i] != -1)
			{
				if(!CeffectManager.Instance.IsPlay(_effectID[i]))
				{
					_effectID[i] = -1;
				}
			}
		}

		float update = Ctime.GetUpdate()*_speed;
		if(_pause == true)
		{
			update = 0.0f;
		}

		CalcModel();

		base.Run();

		if(IsTarget() == false)
		{
			return;
		}

		float degree = 0.0f;

		if(_active == true)
		{
			if(IsBoss() == true)
			{
				CalcBoss(update);
			}
			else
			{
				// A random mover answers a shot with a dash. The controlling client picks a
				// direction within enemyRange around 270 degrees (a range of 60 gives 240 to 300)
				// and a speed within enemyMoveSpeed, while every client plays the sound and sets
				// the attack flag.
				if(_moveType == eMoveType.random
				&& ((_flg & (int)eCmnFlg.shot) != 0))
				{
					SetShot(false,false);

					if(CgameSync.ctrl == true)
					{
						ZDS_TConstant constant = CdataTable.Instance.GetConstant();
						degree = UnityEngine.Random.Range(-constant.enemyRange*0.5f,constant.enemyRange*0.5f)+270.0f;
						Quaternion rotate = Quaternion.AngleAxis(degree,Vector3.forward);
						Vector3 dir = rotate*Vector3.right;
						float speed = UnityEngine.Random.Range(constant.enemyMoveSpeed[0],constant.enemyMoveSpeed[1]);

						_flg &= ~(int)eCmnFlg.heavy;

						Move(dir,speed,constant.enemyMoveSub,constant.enemyMoveTime);
					}

					CsoundManager.Instance.Play(47,false,0.0f,0,1,5);

					_flg |= (int)eFlg.attack;
				}

				// The attack flag drops once the dash has stopped, which ends contact damage.
				if(GetMoveSpeed() == 0.0f)
				{
					_flg &= ~(int)eFlg.attack;
				}
			}
		}

		// The rare effect runs while a rare enemy is a target and is neither spawning nor
		// escaping; it follows the enemy, offset 300 toward negative z, and is stopped when that
		// no longer holds.
		bool isEff = (IsTarget() == true && IsBorn() == false && IsEscape() == false);
		if(_effectID[(int)eEffect.rare] == -1
		&& isEff == true
		&& _enemyType == eEnemyType.rare)
		{
			_effectID[(int)eEffect.rare] = CeffectManager.Instance.Play(116);
		}

		if(_effectID[(int)eEffect.rare] != -1)
		{
			Vector3 pos = GetPosition();
			pos.z -= 300.0f;
			CeffectManager.Instance.SetPosition(_effectID[(int)eEffect.rare],pos);
			CeffectManager.Instance.SetScale(_effectID[(int)eEffect.rare],GetObjScale());

			if(isEff == false)
			{
				CeffectManager.Instance.Stop(_effectID[(int)eEffect.rare]);
			}
		}

		// Depth 0 gives alpha 1 and depth 1000 gives 0; for example, 250 gives 0.75.
		float alpha = _depth/-1000.0f;
		Mathf.Clamp(alpha,-1.0f,1.0f);
		alpha = Mathf.Abs(alpha);
		alpha = 1.0f-alpha;
		_enemyGui.SetDepthAlpha(alpha);

		// Only the controlling client chooses targets: for the body and each existing bone, the
		// nearest target among objects 0 to 3 by squared XY distance, or -1 if there is none.
		if(CgameSync.ctrl == true
		&& _modelCtrl != null)
		{
			for(int i=0;i<_targetObjectID.Length;i++)
			{
				if(i > 0 && _modelCtrl.IsBone(i-1) == false)
				{
					continue;
				}

				Vector3 pos = GetPosition();
				if(i > 0)
				{
					pos += GetBonePos(i-1);
				}

				int objectID = -1;
				float length = 0.0f;

				for(int j=0;j<4;j++)
				{
					Cobject obj = CobjectManager.Instance.GetObject(j);
					if(obj != null
					&& obj.IsTarget() == true)
					{
						Vector3 targetPos = obj.GetPosition();
						Vector3 targetDir = targetPos-pos;
						targetDir.z = 0.0f;
						if(objectID == -1 || length > targetDir.sqrMagnitude)
						{
							objectID = j;
							length = targetDir.sqrMagnitude;
						}
					}
				}

				_targetObjectID[i] = objectID;
			}
		}

		// Every client passes the current targets to the model, including those received from the
		// network.
		if(_modelCtrl != null)
		{
			for(int i=0;i<_targetObjectID.Length;i++)
			{
				_modelCtrl.SetTargetObjectID(i,_targetObjectID[i]);
			}
		}

		_motTime += update;
	}

	/// <summary>
	/// Target IDs are sent as view IDs so the receiver can map them back with ConvertObjectID;
	/// entries with no object, such as -1, are sent unchanged. Writer and reader must handle the
	/// same 11 entries after the common data.
	/// </summary>
	private void OnPhotonSerializeView(PhotonStream stream,PhotonMessageInfo info)
	{
		CommonSerializeView(stream,info);

		if(stream.isWriting)
		{
			for(int i=0;i<_targetObjectID.Length;i++)
			{
				int objectID = _targetObjectID[i];
				Cobject obj = CobjectManager.Instance.GetObject(_targetObjectID[i]);
				if(obj != null)
				{
					objectID = obj.GetViewID();
				}

				stream.SendNext(objectID);
			}
		}
		else
		{
			for(int i=0;i<_targetObjectID.Length;i++)
			{
				int objectID = (int)stream.ReceiveNext();
				_targetObjectID[i] = CobjectManager.Instance.ConvertObjectID(objectID);
			}
		}
	}
}
