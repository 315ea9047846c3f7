/*
 * Declares the game flow's load holders, flag and state enums and small per-feature state structs,
 * and refreshes the battle GUI from the current game state. CalcGui first finds the object whose
 * turn it is, then walks the four player god slots to set turn, MP and energy gauges. It turns
 * button presses into throw or skill requests and runs the apply, ok and ng handshake with the
 * owning player. After that it updates the multiplayer chat and timer, HP and danger display,
 * target and can counts, the burst gauge, combo, fade, aim arrow, markers and the clap wall. Most
 * visibility checks hinge on `_state` being `check` together with particular `_wait` steps (10,
 * 11, 12, 20 to 22, 31).
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using elrinex.quest;
using elrinex.response;
using elrinex.master;

public partial class Cgame : CflowBase {
	private static Cgame _game = null;

	/// <summary>
	/// Serializable so Unity can store it in a serialized field; it holds values for the normal,
	/// rare and expect kinds together with the index of the wave they belong to.
	/// </summary>
	[Serializable]
	public struct Cwaves {
		public int normal;//通常
		public int rare;//レア
		public int expect;//通常お楽しみ
		public int waveIndex;
	};

	/// <summary>
	/// One resource ID for each state manager kind in eStateType: main, multi and event. All three
	/// start at 0.
	/// </summary>
	private class CstateLoad {
		public int gameResID;
		public int multiResID;
		public int eventResID;
		
		public CstateLoad() {
			gameResID = 0;
			multiResID = 0;
			eventResID = 0;
		}
	};

	/// <summary>
	/// Pairs a resource ID with the resource loaded for it. The resource stays null until it is
	/// loaded, and the other load holders below follow the same pattern.
	/// </summary>
	private class CgateLoad {
		public int resID;
		public CgameGateRes	res;

		public CgateLoad() {
			resID = 0;
			res = null;
		}
	};

	private class CcharaLoad {
		public int resID;
		public CgameCharaRes res;
		public int cutinResID;
		public Sprite cutinRes;
		
		public CcharaLoad() {
			resID = 0;
			res = null;
			cutinResID = 0;
			cutinRes = null;
		}
	};

	private class CiconLoad {
		public int resID;
		public Sprite icon;
		
		public CiconLoad() {
			resID = 0;
			icon = null;
		}
	};

	/// <summary>
	/// The two kind dictionaries map an ID to its icon holder, and each has a sprite list beside
	/// it. All of these stay null until they are filled, so check them for null before use.
	/// </summary>
	private class CgodLoad {
		public int objResID;
		public CgameObjectRes objRes;
		public int skillResID;
		public CskillRes skillRes;
		public CiconLoad elementIcon;
		public CiconLoad supportIcon;
		public Dictionary<int, CiconLoad> kindDic01;
		public List<Sprite> kindIcon01;
		public Dictionary<int, CiconLoad> kindDic02;
		public List<Sprite> kindIcon02;

		public CgodLoad() {
			objResID = 0;
			objRes = null;
			skillResID = 0;
			skillRes = null;
			elementIcon = null;
			supportIcon = null;

			kindDic01 = null;
			kindIcon01 = null;

			kindDic02 = null;
			kindIcon02 = null;
		}
	};

	private class CenemyLoad {
		public int resID;
		public CgameObjectRes res;
		public Dictionary<int, CiconLoad> elementDic;
		public List<Sprite> elementIcon;
		public CiconLoad kindIcon;
		
		public CenemyLoad() {
			resID = 0;
			res = null;
			elementDic = null;
			elementIcon = null;
			kindIcon = null;
		}
	};

	private class CgimmickLoad {
		public int resID;
		public CgameObjectRes res;
		
		public CgimmickLoad() {
			resID = 0;
			res = null;
		}
	};

	private class CbattleItemLoad {
		public int resID;
		public CgameObjectRes res;
		
		public CbattleItemLoad() {
			resID = 0;
			res = null;
		}
	};

	private class CuseItemLoad {
		public int resID;
		public CgameItemRes res;
		
		public CuseItemLoad() {
			resID = 0;
			res = null;
		}
	};

	private class CdebuffLoad {
		public int resID;
		public CdebuffRes res;
		
		public CdebuffLoad() {
			resID = 0;
			res = null;
		}
	};
	
	private class CelementLoad {
		public int resID;
		public CelementRes res;
		
		public CelementLoad() {
			resID = 0;
			res = null;
		}
	};

	private enum eBgm {
		battle,
		boss,
		rare,
		bun,
	};
	
	/// <summary>
	/// Each value is a single bit, so several can be ORed into one int flag word. CalcGui tests
	/// boss and rare together with a single mask, (boss | rare) = 3.
	/// </summary>
	private enum eFlg {
		boss = 1<<0,//ボス
		rare = 1<<1,//レア
		rareBorn = 1<<2,//高レア
		retire = 1<<3,//リタイア
		first = 1<<4,
		skip = 1<<5,
		reward = 1<<6,//報酬
		start = 1<<7,//スタート
		continuee = 1<<8,//コンティニュー
	};

	/// <summary>
	/// The values index GUI entries inside a state manager. The multi entries restart at 0, so chat
	/// has the same number as bg. They are looked up only through the multi manager. The sonar
	/// entries also restart at 0, so each group must be used only with the manager that holds those
	/// GUIs.
	/// </summary>
	private enum eGui {
		bg,
		bg_waku,
		wave,
		warning,
		success,
		failure,
		burst,
		danger,
		touch,
		start,
		name,
		frame,
		combo,
		comboGauge,
		debug,
		timeup,
		turn,
		count,
		bun,
		arrow,
		skillName,
		catapult,
		hit,
		wall,
		escape,
		turn2,
		fade,
		clap,
		clapArrow,
		clapCount,
		pause,
		status,
		bossHp,
		comboStep,
		clapCutin,
		clapDaikichi,
		item,
		menu,
		waveName,
		startCt,
		bossName,
		cutin,
		rareTurn,
		preItem,
		bunCountDouble,
		clapTap,
		clapStep,
		cutinAll,
		fortune,
		rareEscape,
		result,
		defeat,

		//マルチ
		chat = 0,
		chatButton = 1,
		limit = 2,
		apply = 3,

		//ソナー
		sonarMain = 0,
		sonarEffect = 1,
	};

	private enum eInput {
		main,
		menu,
		scroll,
	};

	private enum eLoadState {
		non = -1,
		load,
		download,
	};

	/// <summary>
	/// born through wait are the input states, with values 1 to 9. inputNum = 10 - 1 = 9 counts
	/// them. success reuses inputEnd's 10, so failure is 11, timeup 12, continuee 13 and end 14.
	/// </summary>
	private enum eState {
		non = -1,
		sync,
		inputBegin,
		born = inputBegin,
		boss,
		rare,
		setting,
		dive,
		appear,
		check,
		sonarSelect,
		wait,
		inputEnd,
		inputNum = inputEnd - inputBegin,
		success = inputEnd,
		failure,
		timeup,
		continuee,
		end,
	};

	private enum eStateType {
		main,
		multi,
		eventt,
	};

	private struct sBurst {
		/// <summary>
		/// CalcGui uses 0 for "not yet checked", 1 for "banner phase" and -1 for "finished, gauge
		/// hidden".
		/// </summary>
		public int state;
		public float time;
	};

	private struct sCatapult {
		public UnityEngine.Vector3 dir;
		/// <summary>
		/// CalcGui compares pow with 0.0 to decide whether aiming has started and with 0.7 to
		/// decide whether to show the arrow. degree becomes the arrow's rotation.
		/// </summary>
		public float pow;
		public float degree;
	};

	//エネミーアタック
	private struct sEnemy {
		public bool turn;
		public int turnCount;
		public int bossAttackCount;
	};

	//レアマグロ逃げる
	private struct sEscape {
		public int turn;
	};

	//傾き
	private struct sGyro {
		public sGyroRec[] rec;
		/// <summary>
		/// Index into rec used as a ring. CalcGui steps it and wraps it with modulo, so with 8
		/// records it goes 6, 7, 0, 1 and so on.
		/// </summary>
		public int recIndex;
	};
	
	public struct sGyroRec {
		public Vector3 vec;
	};

	//かけ声
	private struct sClap {
		/// <summary>
		/// 0 means no clap is running, and CalcGui hides the clap GUIs in that case.
		/// </summary>
		public int state;
		public float timeMax;
		public float time;
		public float timeFix;
		/// <summary>
		/// When reverse is set, the progress time/timeMax is flipped to 1 - progress.
		/// </summary>
		public bool reverse;
		/// <summary>
		/// Last screen area the wall was drawn in. A change of area plays a sound.
		/// </summary>
		public int wall;
		public float delay;
	};

	//ヒットストップ
	private struct sHitStop {
		public bool stop;
		public float time;
	};

	//ステータス
	private struct sStatus {
		public int	state;//0で削除 -1で何もしない
		public int	objectID;
	};

	//スキル
	private struct sSkill {
		public float fadeTime;//0で消える
	};

	//マルチ
	private struct sMulti {
		public bool owner;
		public int deckNo;
		/// <summary>
		/// Truncated to an int before it is shown on the timer.
		/// </summary>
		public float limit;
		public bool open;
	}

#region CalcGui
	/// <summary>
	/// Pushes the current game state into the GUI objects and turns GUI input into sync calls for
	/// throws, skills and chat. When the game is paused it still updates displays and answers
	/// pending requests, but it ignores new throw and skill input.
	/// </summary>
	protected override void CalcGui() {
		CguiGaFrame_ frame = _stateMgr[(int)eStateType.main].GetGui((int)eGui.frame) as CguiGaFrame_;
		CguiGaFrameTop frameTop = frame.GetFrameTop();
		CguiGaFrameUnder_ frameUnder = frame.GetFrameUnder();
		
		//コンボ
		CguiGaMnCombo combo = _stateMgr[(int)eStateType.main].GetGui((int)eGui.combo) as CguiGaMnCombo;
		CguiGaGauCombo comboGauge = _stateMgr[(int)eStateType.main].GetGui((int)eGui.comboGauge) as CguiGaGauCombo;

		//pause
		bool isPause = GetGamePause();
		
		//バーストゲージ
		Cobject orderObj = CobjectManager.Instance.GetObject(CobjectManager.Instance.GetOrderObjectID());
		// With no object holding the turn, the turn display gets -1. Otherwise the god loop below
		// sets it to the matching slot.
		if(orderObj == null) {
			frameUnder.SetTurn(-1);
		}
		
		//カタパルト
		CguiGaCatapult catapult = _stateMgr[(int)eStateType.main].GetGui((int)eGui.catapult) as CguiGaCatapult;
		bool apply = false;

		//社長
		for(int i = 0; i < 4; ++i) {
			Cgod god = CobjectManager.Instance.GetObject(i) as Cgod;
			if(god != null) {

				int pno = i;
				if(god == orderObj) {
					frameUnder.SetTurn(pno);
				}
				// Online, the real player number is shown. Offline, -1 is passed.
				if(!CphotonManager.Instance.offline) {
					frameUnder.SetPlayerNum(pno, CgameStatus.GetPlayerNo(pno));
				} else {
					frameUnder.SetPlayerNum(pno, -1);
				}

				//スキル
				bool freeze = CdebuffManager.Instance.IsFreeze(i);
				// A skill is offered only when MP is full and it is this god's turn. The state
				// must be check at wait step 10, the catapult must not be held, the god must not
				// be skill-banned or frozen, and local control must be enabled.
				bool fSkill = god.GetMpRate() >= 1.0f
					&& god == orderObj
					&& _state == eState.check && _wait == 10
					&& !catapult.IsPush() && !CdebuffManager.Instance.IsDebuff(CdebuffManager.eType.ban_skill, i)
					&& !freeze
					&& CgameSync.ctrl;
				frameUnder.SetMpRate(pno, god.GetMpRate(), god.GetMpMax() - god.GetMp(), fSkill);
				
				//お爺さんの投げ
				bool fBun = god.GetEnergyRate() >= 1.0f
					&& _state == eState.check && (_wait == 10 || _wait == 20)
					&& !_rethrow && god != orderObj
					&& (orderObj.GetEnergyRate() >= 1.0f || _wait == 20)
					&& !catapult.IsPush() && !CdebuffManager.Instance.IsDebuff(CdebuffManager.eType.ban_bun, i)
					&& !freeze
					&& CgameSync.ctrl;
				frameUnder.SetEnergyRate(pno, god.GetEnergyRate(), fBun);
				
				//エナジーローテーション
				CgameSync.eApply applied = CgameSync.GetApply(pno);
				CgameSync.eType applyType = CgameSync.GetApplyType(pno);
				if(!isPause) {
					if(fBun && frameUnder.IsDown(pno)) {
						// Offline, or when this client owns the slot, the action starts at once.
						// Otherwise an apply request is sent, and only when none is pending, so a
						// held button does not resend it.
						if(CphotonManager.Instance.offline || CgameStatus.GetOwnerID(pno) == CphotonManager.Instance.GetLocalPlayerID()) {
							CgameSync.Instance.ThrowStart(orderObj.GetObjectID(), i, pno);
						} else if(applied == CgameSync.eApply.non) {
							CgameSync.Instance.ThrowApply(pno, CgameSync.eApply.apply);
						}
					}
					if(fSkill && frameUnder.IsFlick(pno)) {
						if(CphotonManager.Instance.offline || CgameStatus.GetOwnerID(pno) == CphotonManager.Instance.GetLocalPlayerID()) {
							CgameSync.Instance.SkillStart(i, pno);
						} else if(applied == CgameSync.eApply.non) {
							CgameSync.Instance.SkillApply(pno, CgameSync.eApply.apply);
						}
					}
				}
				//承認
				if(applyType == CgameSync.eType.throww) {
					switch(applied) {
					case CgameSync.eApply.apply:
						//送り側
						if(_multi.owner) {
							CtalkManager.Instance.Talk(pno, CtalkManager.eTalk.req_receive_bun);
						} else

						//受け側
						if(CgameStatus.GetOwnerID(pno) == CphotonManager.Instance.GetLocalPlayerID()) {
							apply = true;
							CtalkManager.Instance.Talk(pno, CtalkManager.eTalk.talk_end);
							int btn = CtalkManager.Instance.GetPushBtn(pno);
							if(btn != -1) {
								if(btn == 0) {
									CgameSync.Instance.ThrowApply(pno, CgameSync.eApply.ok);
								} else {
									CgameSync.Instance.ThrowApply(pno, CgameSync.eApply.ng);
								}
								CtalkManager.Instance.ClearBtn(pno);
							}
						}
						break;

					// The state is reset to non before the throw starts, which stops the ok case
					// from firing again on the next pass.
					case CgameSync.eApply.ok:
						//送り側
						if(_multi.owner) {
							CtalkManager.Instance.ClosePopup(pno);
							CgameSync.Instance.ThrowApply(pno, CgameSync.eApply.non);
							CgameSync.Instance.ThrowStart(orderObj.GetObjectID(), i, pno);
						}
						break;

					case CgameSync.eApply.ng:
						//送り側
						if(_multi.owner) {
							CtalkManager.Instance.ClosePopup(pno);
							CgameSync.Instance.ThrowApply(pno, CgameSync.eApply.non);
							// Shows the refusal message for 1.5 seconds after the popup closes.
							CtalkManager.Instance.Talk(pno, CtalkManager.eTalk.req_receive_no, 1.5f);
						}
						break;
					}
				}
				//承認2
				else {
					switch(applied) {
					case CgameSync.eApply.apply:
						//送り側
						if(_multi.owner) {
							CtalkManager.Instance.Talk(pno, CtalkManager.eTalk.req_receive_skill);
						} else

						//受け側
						if(CgameStatus.GetOwnerID(pno) == CphotonManager.Instance.GetLocalPlayerID()) {
							apply = true;
							CtalkManager.Instance.Talk(pno, CtalkManager.eTalk.req_skill);
							int btn = CtalkManager.Instance.GetPushBtn(pno);
							if(btn != -1) {
								if(btn == 0) {
									CgameSync.Instance.SkillApply(pno, CgameSync.eApply.ok);
								} else {
									CgameSync.Instance.SkillApply(pno, CgameSync.eApply.ng);
								}
								CtalkManager.Instance.ClearBtn(pno);
							}
						}
						break;

					case CgameSync.eApply.ok:
						//送り側
						if(_multi.owner) {
							CtalkManager.Instance.ClosePopup(pno);
							CgameSync.Instance.SkillApply(pno, CgameSync.eApply.non);
							CgameSync.Instance.SkillStart(i, pno);
						}
						break;

					case CgameSync.eApply.ng:
						//送り側
						if(_multi.owner) {
							CtalkManager.Instance.ClosePopup(pno);
							CgameSync.Instance.SkillApply(pno, CgameSync.eApply.non);
							CtalkManager.Instance.Talk(pno, CtalkManager.eTalk.req_receive_no, 1.5f);
						}
						break;
					}
				}
			}
		}

		//ステータスボタン（非表示中はマルチめん）
		if(_stateMgr[(int)eStateType.multi] != null) {
			CguiCoMnButton statusBtn = _stateMgr[(int)eStateType.multi].GetGui((int)eGui.chatButton) as CguiCoMnButton;
			statusBtn.SetSprite(0, _multi.open ? 1 : 0);
			
			CguiParent chat = _stateMgr[(int)eStateType.multi].GetGui((int)eGui.chat) as CguiParent;
			CguiGaChatAll chatAll = chat.GetChild(0) as CguiGaChatAll;

			//ステータス開く
			int chatBtn = chatAll.GetPushBtn();
			// A chat button press sends that button index with this client's deck number. The
			// close branch below also uses it to close the panel.
			if(chatBtn != -1) {
				CgameSync.Instance.ChatStart(_multi.deckNo, chatBtn);
			}
			if(!_multi.open) {
				if(statusBtn.GetMenuCtrl().GetPushBtn() != -1) {
					_stateMgr[(int)eStateType.multi].SetDraw((int)eGui.chat, true);
					_multi.open = true;
				}
			//ステータス閉じる
			} else {
				// The open panel closes when chat is sent, when the catapult is pulled, or when
				// the status button is pressed again.
				if(chatBtn != -1 || _catapult.pow > 0.0f || statusBtn.GetMenuCtrl().GetPushBtn() != -1) {
					_stateMgr[(int)eStateType.multi].SetDraw((int)eGui.chat, false);
					_multi.open = false;
				}
			}

			// The limit timer is shown in the same window as throws, at wait step 10 or 20, and it
			// follows the position of the object on turn.
			_stateMgr[(int)eStateType.multi].SetDraw((int)eGui.limit, _state == eState.check && (_wait == 10 || _wait == 20));
			CguiGaMultiTime mulTime = _stateMgr[(int)eStateType.multi].GetGui((int)eGui.limit) as CguiGaMultiTime;
			if(orderObj != null) {
				mulTime.SetPositionXY(orderObj.GetPosition());
			}
			mulTime.SetTime((int)_multi.limit);

			// The apply GUI is shown only while this client is answering a request in the loop
			// above.
			_stateMgr[(int)eStateType.multi].SetDraw((int)eGui.apply, apply);
		}


		frameUnder.SetMaxHp(_commonHp.GetMax());
		frameUnder.SetNowHp(_commonHp.GetNow());
		frameUnder.SetRate(_commonHp.GetRate());
		//危険
		if(_commonHp.GetRate() < 0.3f || (_flg & (int)(eFlg.boss | eFlg.rare)) != 0) {
			_stateMgr[(int)eStateType.main].SetDraw((int)eGui.danger, true);
		} else {
			_stateMgr[(int)eStateType.main].SetDraw((int)eGui.danger, false);
		}

		//ターゲット数
		frameTop.SetTargetNum(CobjectManager.Instance.GetBornBossCount(_waveIndex));
		// The target count is active after start and before the last wave. With _waveOrderMax 5 it
		// is active for _waveCount 0 to 3 and inactive at 4.
		frameTop.SetActiveTargetNum((_flg & (int)eFlg.start) != 0 && _waveCount < _waveOrderMax - 1);
		frameTop.SetTime(_gameTime);

		//ポコ太
		int rareTargetCount = 0;
		// Counts enemies of the rare type that are currently targets. The rare turn counter is
		// shown only when at least one exists.
		for(int i = 4; i < 68; ++i) {
			Cenemy enemy = CobjectManager.Instance.GetObject(i) as Cenemy;
			if(enemy != null && enemy.GetEnemyType() == eEnemyType.rare && enemy.IsTarget()) {
				++rareTargetCount;
			}
		}
		frameTop.SetRareTurn(_escape.turn);
		frameTop.VisibleRareTurn(_state == eState.check && _waveRet != -1 && rareTargetCount > 0);
		
		// The gold total also includes rainbow and black cans.
		frameTop.SetGoldCount(CfishingManager.Instance.GetCanCount(eCan.gold) + CfishingManager.Instance.GetCanCount(eCan.rainbow) + CfishingManager.Instance.GetCanCount(eCan.black));
		frameTop.SetSilverCount(CfishingManager.Instance.GetCanCount(eCan.silver));

#region バースト
		bool throwBurst = CobjectManager.Instance.IsBurstThrow();
		// While the pendulum is active the burst state goes back to 0. Once the pendulum ends,
		// state 0 shows the burst banner for 1.5 seconds if a burst throw happened, then moves to
		// state 1. State 1 ends as -1 once _burst.time passes 1.0, and this method does not
		// advance that time.
		if(CobjectManager.Instance.IsPendulum()) {
			if(_burst.state != 0) {
				_burst.state = 0;
				_burst.time = 0.0f;
			}
		} else {
			switch(_burst.state) {
			case 0:
				if(throwBurst) {
					_stateMgr[(int)eStateType.main].SetDraw((int)eGui.burst, true, 1.5f);
				}
				_burst.state = 1;
				_burst.time = 0.0f;
				break;

			case 1:
				if(_burst.time > 1.0f) {
					_burst.state = -1;
					_burst.time = 0.0f;
				}
				break;

			default:
				break;
			}
		}

		float pendulumGauge = 0.0f;
		if(orderObj != null) {
			// The gauge shows the stored pendulum value plus the current step.
			pendulumGauge = orderObj.GetPendulumGauge() + orderObj.GetPendulumStep();
		}
		comboGauge.SetRate(pendulumGauge);
		_stateMgr[(int)eStateType.main].SetDraw((int)eGui.comboGauge, _burst.state != -1);
#endregion バースト

		int comboCount = CcomboCounter.GetCombo();
		combo.SetCombo(comboCount);
		combo.SetPower(CcomboCounter.GetComboMulti(comboCount));
		combo.SetExEnable(false);
		_stateMgr[(int)eStateType.main].SetDraw((int)eGui.combo, comboCount > 0);
		
		// The fade shows during a burst throw, a boss or rare phase, wait steps 20 to 29, or while
		// the skill fade time is running. When it is hidden, its out time is set to 0.25 seconds.
		_stateMgr[(int)eStateType.main].SetDraw((int)eGui.fade, throwBurst || (_flg & (int)(eFlg.boss | eFlg.rare)) != 0
			|| (_state == eState.check && _wait >= 20 && _wait < 30) || _skill.fadeTime > 0.0f);
		if(!_stateMgr[(int)eStateType.main].IsDraw((int)eGui.fade)) {
			CfadeCtrl fade = _stateMgr[(int)eStateType.main].GetGui((int)eGui.fade) as CfadeCtrl;
			fade.SetOutTime(0.25f);
		}

		//ベクトル
		bool vecFlg = _state == eState.check && _wait == 10 && _catapult.pow > 0.7f;
		_stateMgr[(int)eStateType.main].SetDraw((int)eGui.arrow, vecFlg);
		if(vecFlg) {
			CguiGaArrow arrow = _stateMgr[(int)eStateType.main].GetGui((int)eGui.arrow) as CguiGaArrow;
			arrow.SetRotation(_catapult.degree);
			arrow.SetRate(0.0f);
			if(orderObj != null) {
				Vector3 orderPos = orderObj.GetPosition();
				orderPos.z += 30.0f;
				arrow.SetPosition(orderPos);
				arrow.SetType((CguiGaArrow.eType)(orderObj.IsReflect() ? 0 : 1));
			}
			arrow.UpdateTransform();
		}
		
		_stateMgr[(int)eStateType.main].SetDraw((int)eGui.catapult, _state == eState.check && _wait == 10 && CgameSync.ctrl);
		
		//教授
		Cobject orderGod = null;
		// Takes the first boss among the enemy slots and checks whether the object on turn is its
		// killer, which switches the weak marker.
		for(int i = 4; i < 68; ++i) {
			Cobject god = CobjectManager.Instance.GetObject(i);
			if(god != null && god.IsBoss()) {
				orderGod = god;
				break;
			}
		}
		bool killer = false;
		if(orderObj != null && orderGod != null) {
			killer = CabilityManager.IsKiller(orderObj, orderGod);
		}
		CmarkerManager.Instance.SetWeak(killer);
		// Markers show while aiming (step 10 with some pull), at steps 11, 12 and 20 to 22, and at
		// step 31. Status icons use only the first three of these.
		bool markerDraw = _state == eState.check && ((_wait == 10 && _catapult.pow > 0.0f) || _wait == 11 || _wait == 12 || (_wait >= 20 && _wait <= 22) || _wait == 31);
		CmarkerManager.Instance.SetDraw(markerDraw);

		bool showIcon = _state == eState.check && ((_wait == 10 && _catapult.pow > 0.0f) || _wait == 11 || _wait == 12);
		CobjectStatus.Instance.SetDrawIcon(showIcon, orderObj == null ? -1 : orderObj.GetObjectID());
		
		//傾きゲージ
		_gyro.recIndex++;
		_gyro.recIndex %= _gyro.rec.Length;
		
		CguiGaClapTimes clapTimes = _stateMgr[(int)eStateType.main].GetGui((int)eGui.clapCount) as CguiGaClapTimes;
		bool claping = _clap.state != 0;
		_stateMgr[(int)eStateType.main].SetDraw((int)eGui.clapArrow, claping);
		_stateMgr[(int)eStateType.main].SetDraw((int)eGui.clapCount, claping);
		if(claping) {
			//壁
			CguiGaWall wall = _stateMgr[(int)eStateType.main].GetGui((int)eGui.clapArrow) as CguiGaWall;
			
			// Progress of the clap along the screen edge, from 0 to 1. With time 0.5 of timeMax 2
			// it is 0.25, or 0.75 when reversed. The camera maps it to one of the areas 0 to 3 and
			// a point, and the wall turns 0, 90, 180 or -90 degrees to match.
			float c = _clap.time / _clap.timeMax;
			if(_clap.reverse) {
				c = 1.0f - c;
			}
			
			Ccamera cam = CcameraManager.Instance.GetCamera(eCamera.world);
			Vector3 wallPos;
			int area = cam.GetAreaPoint(c, out wallPos);
			switch(area) {
			case 0:
				wall.SetRotationZ(0.0f);
				break;
			case 1:
				wall.SetRotationZ(90.0f);
				break;
			case 2:
				wall.SetRotationZ(180.0f);
				break;
			case 3:
				wall.SetRotationZ(-90.0f);
				break;
			}
			wall.SetPositionXY(wallPos);
			
			if(_clap.wall != area) {
				((CsoundManager)CsoundManagerCri.Instance).Play(42, false, 0.0f);
				_clap.wall = area;
			}
			
			//掛け声
			clapTimes.SetValue(CgameSync.clapCount);
		}
	}
#endregion CalcGui

#region UnloadFile
	/// <summary>
	/// Unloading is handed to Unload.
	/// </summary>
	protected override void UnloadFile() {
		Unload();
	}
#endregion UnloadFile


}
