/*
 * Drives one model's animation and the timed actions tied to it, advanced once per frame through
 * Run. Run scales the frame time by the speed, or zeroes it while paused, then CalcSeq fires and
 * retires shots, effects and sounds whose cue in the current animator state has been reached,
 * CalcRegion tints the renderers and sets their visibility, and finally a change of motion swaps
 * the per-motion draw flags. InitSeq supplies the sequence data and the owning object used for
 * positions and emitters, and Term stops whatever is still playing. Animator states and parameters
 * are addressed by index into the static name tables, so enum values and table orders must stay
 * aligned.
 */
using UnityEngine;

public class CmodelCtrl : Ctransform
{
	/// <summary>
	/// eMotion values index cParamStr, cStateBegin and cStateEnd; attack01..attack05 occupy 4..8
	/// with attackEnd exclusive, and revert shares the value 9 with attackEnd and num.
	/// </summary>
	public enum eMotion {
		non			= -1,
		
		wait		=  0,

		born		=  1,
		death		=  2,
		rise		=  3,

		attackBegin	=  4,
		attack01	=  4,
		attack02	=  5,
		attack03	=  6,
		attack04	=  7,
		attack05	=  8,
		attackEnd	=  9,
		attackNum	=  5,
		
		num			=  9,
		revert		=  9,
	};
	
	public enum ePlace {
		origin,
		front,
		back,
	}
	
	public enum eRegion {
		non					= -1,
		region01			=  0,
		region02			=  1,
		region03			=  2,
		region04			=  3,
		region05			=  4,
		num					=  5
	};

	public enum eBone {
		effBegin			=  0,
		eff01				=  0,
		eff02				=  1,
		eff03				=  2,
		eff04				=  3,
		eff05				=  4,
		eff06				=  5,
		eff07				=  6,
		eff08				=  7,
		eff09				=  8,
		eff10				=  9,
		effEnd				= 10,
		effNum				= 10,
		num					= 10,
	};
	
	/// <summary>
	/// Each non-attack motion owns one state and each attack motion owns two, prepareNN then
	/// attackNN, so attack01Num is the stride 2; Begin and End form half-open ranges, e.g. attack02
	/// covers states 6 and 7.
	/// </summary>
	public enum eState {
		waitBegin			= 0,
		wait				= 0,
		waitEnd				= 1,

		bornBegin			= 1,
		born				= 1,
		bornEnd				= 2,

		deathBegin			= 2,
		death				= 2,
		deathEnd			= 3,

		riseBegin			= 3,
		rise				= 3,
		riseEnd				= 4,

		attackBegin			= 4,
		attack01Begin		= 4,
		prepare01			= 4,
		attack01			= 5,
		attack01End			= 6,
		attack01Num			= 2,

		attack02Begin		= 6,
		prepare02			= 6,
		attack02			= 7,
		attack02End			= 8,

		attack03Begin		= 8,
		prepare03			= 8,
		attack03			= 9,
		attack03End			= 10,

		attack04Begin		= 10,
		prepare04			= 10,
		attack04			= 11,
		attack04End			= 12,

		attack05Begin		= 12,
		prepare05			= 12,
		attack05			= 13,
		attack05End			= 14,
		attackEnd			= 14,
		num					= 14
	};

	/// <summary>
	/// Indexed by eState, so entry n must name the state whose eState value is n; handed to the
	/// animator in Begin together with cParamStr.
	/// </summary>
	public	static readonly	string[]		cStateStr = new string[] {
		"Base Layer.wait",
		"Base Layer.born",
		"Base Layer.death",
		"Base Layer.rise",
		"Base Layer.prepare01",
		"Base Layer.attack01",
		"Base Layer.prepare02",
		"Base Layer.attack02",
		"Base Layer.prepare03",
		"Base Layer.attack03",
		"Base Layer.prepare04",
		"Base Layer.attack04",
		"Base Layer.prepare05",
		"Base Layer.attack05"
	};
	
	/// <summary>
	/// cStateBegin and cStateEnd are indexed by eMotion 0..8 and give each motion's half-open state
	/// range, read by GetMotionID.
	/// </summary>
	public	static readonly	int[]			cStateBegin = new int[] {
		(int) eState.waitBegin,
		(int) eState.bornBegin,
		(int) eState.deathBegin,
		(int) eState.riseBegin,
		(int) eState.attack01Begin,
		(int) eState.attack02Begin,
		(int) eState.attack03Begin,
		(int) eState.attack04Begin,
		(int) eState.attack05Begin
	};
	
	public	static readonly	int[]			cStateEnd = new int[] {
		(int) eState.waitEnd,
		(int) eState.bornEnd,
		(int) eState.deathEnd,
		(int) eState.riseEnd,
		(int) eState.attack01End,
		(int) eState.attack02End,
		(int) eState.attack03End,
		(int) eState.attack04End,
		(int) eState.attack05End
	};

	/// <summary>
	/// Indexed by eMotion; the tenth entry is the parameter at eMotion.revert that SetMotion
	/// resets.
	/// </summary>
	public	static readonly	string[]		cParamStr = new string[] {
		"wait",
		"born",
		"death",
		"rise",
		"attack01",
		"attack02",
		"attack03",
		"attack04",
		"attack05",
		"revert"
	};
	
	/// <summary>
	/// Five entries, as many as eRegion.num.
	/// </summary>
	public	static readonly	string[]		cHitName = new string[] {
		"hit01",
		"hit02",
		"hit03",
		"hit04",
		"hit05"
	};
	
	/// <summary>
	/// Entries follow eBone order, eff01 through eff10.
	/// </summary>
	public	static readonly	string[]		cBoneName = new string[] {
		"eff01",
		"eff02",
		"eff03",
		"eff04",
		"eff05",
		"eff06",
		"eff07",
		"eff08",
		"eff09",
		"eff10"
	};

	/// <summary>
	/// state is 0 while the damage flash runs and -1 otherwise; time counts up from the Damage
	/// call.
	/// </summary>
	struct sDamage {
		public int									state;
		public float								time;
	}

	/// <summary>
	/// One slot per sequence action, at the same index as _seqData.action. playID -1 marks the slot
	/// free, a lifeSpan above zero is a timeout counted down by CalcSeq, and count is how many more
	/// times the action may fire in the current motion.
	/// </summary>
	struct sSeq {
		public eSeq									seqID;
		public int									playID;
		public int									dataNo;
		public float								lifeSpan;
		public sbyte								count;
		public Vector3								start;
	}

	/// <summary>
	/// objectID has 11 entries after Init: slot 0 is the aim target for effects, and slot n+1 is
	/// the target for attacks cued on bone n, so boneID -1 maps to slot 0.
	/// </summary>
	struct sTarget {
		public int[]								objectID;
	}

	public float[] motionFrame { get { return _motionFrame; } set { _motionFrame = value; } }
	[SerializeField] Canimator						_animator = null;
	[SerializeField] float[]						_motionFrame = null;
	eMotion											_motionID = eMotion.non;
	sbyte											_modelNo;
	bool											_pause;
	float											_speed;
	Cseq											_seqData;
	Cobject											_obj;
	sSeq[]											_seq;
	
	/// <summary>
	/// region lists renderer indices, and hide, at the same positions, gives the broken value at
	/// which each listed renderer is hidden.
	/// </summary>
	[System.Serializable]
	public struct sRegion {
		public bool									broken;
		public GameObject							hit;
		public bool[]								hide;
		public short[]								region;
	}
	[SerializeField] sRegion[]						_region = null;
	public sRegion[]								region { set { _region = value; } }
	
	/// <summary>
	/// Indexed by eMotion: while that motion plays, renderer region[i] takes hide[i] as its own
	/// hide flag; entries of -1 are skipped.
	/// </summary>
	[System.Serializable]
	public struct sDraw {
		public bool[]								hide;
		public short[]								region;
	}
	[SerializeField] public sDraw[]					_draw = null;
	public sDraw[]									draw { set { _draw = value; } }

	[SerializeField] GameObject[]					_bones = null;
	public GameObject[]								bones { get { return _bones; } set { _bones = value; } }

	sTarget											_target;
   
	/// <summary>
	/// hide is the renderer's base visibility flag, set from _draw in Run and read by CalcRegion.
	/// </summary>
	[System.Serializable]
	public struct sRenderer {
		public bool									hide;
		public Renderer								r;
	}
	[SerializeField] sRenderer[]					_renderers = null;
	public sRenderer[]								renderers { set { _renderers = value; } }
	/// <summary>
	/// Multiplied into the damage tint every frame in CalcRegion.
	/// </summary>
	[SerializeField] Color							_color = Color.white;
	
	sDamage											_damage;
	
	/// <summary>
	/// CalcRegion rewrites each material color every frame, so a material set here still receives
	/// the tint.
	/// </summary>
	public void SetMaterial(Material material) {
		if(_renderers != null) {
			for(int i=0;i<_renderers.Length;i++)
				_renderers[i].r.material = material;
		}
	}
	
	/// <summary>
	/// The color written here lasts only until the next CalcRegion, which recomputes it as the
	/// flash color times _color.
	/// </summary>
	public void SetColor(Color color) {
		_color = color;
		if(_renderers != null) {
			for(int i=0;i<_renderers.Length;i++)
				_renderers[i].r.material.color = _color;
		}
	}
	
	public void SetModelNo(sbyte modelNo) {
		_modelNo = modelNo;
	}
	
	public void SetAnimator(Canimator animator) {
		_animator = animator;
	}

	public void SetAnimController(RuntimeAnimatorController controller) {
		_animator.SetAnimController(controller);
	}
	
	public void SetPause(bool pause) {
		_pause = pause;
		_animator.SetPause(pause);
	}
	
	public void SetSpeed(float speed) {
		_speed = speed;
		_animator.SetAnimSpeed(speed);
	}
	
	/// <summary>
	/// eMotion.attackEnd and eMotion.revert share the value 9, so passing either skips resetting
	/// the revert parameter before playing.
	/// </summary>
	public void	SetMotion(eMotion motionID) {
		if(motionID != eMotion.attackEnd)
			_animator.ResetParam((int)eMotion.revert);
		_animator.Play2((int) motionID);
	}
	
	public bool IsEndMotion() {
		return !_animator.IsPlaying();
	}
	
	public CanimatorMotion GetMotion() {
		return _animator.GetMotion();
	}
	
	/// <summary>
	/// True only for the attackNN half of an attack motion: state 7 (attack02) gives (7-4)%2 = 1
	/// and is true, while state 6 (prepare02) gives 0; states below 4 or from 14 up are false.
	/// </summary>
	public bool IsAttack(int state) {
		bool ret = false;
		
		if(state >= (int) eState.attack01Begin && state < (int) eState.attackEnd) {					//  攻撃状態中？
			ret = ((state - (int) eState.attack01Begin) % (int) eState.attack01Num) == 1;	//  攻撃状態遷移中？
		}
		
		return ret;
	}
	
	public bool IsAttack() {
		CanimatorMotion	motion = GetMotion();
		return IsAttack(motion.state);
	}
	
	/// <summary>
	/// targetNo must be 0..10; see sTarget for which slot is read where.
	/// </summary>
	public void SetTargetObjectID(int targetNo, int objectID) {
		_target.objectID[targetNo] = objectID;
	}
	
	/// <summary>
	/// Starts the red flash that CalcRegion fades out over 0.25 of accumulated time.
	/// </summary>
	public void Damage() {
		_damage.state = 0;
		_damage.time = 0.0f;
	}
	
	/// <summary>
	/// boneID must be -1 or a valid index into _bones.
	/// </summary>
	public bool IsBone(int boneID) {
		bool ret = false;
		
		if(boneID != -1 && _bones != null && _bones[boneID] != null)
			ret = true;
		
		return ret;
	}
	
	/// <summary>
	/// Returns the bone's world position minus the owning object's position, i.e. an offset from
	/// the object, or zero when there is no such bone; needs _obj from InitSeq.
	/// </summary>
	public Vector3 GetBonePos(int boneID) {
		Vector3	pos = Vector3.zero;
		
		if(boneID != -1 && _bones != null && _bones[boneID] != null) {
			pos = _bones[boneID].transform.position - _obj.GetPosition();
		}
		
		return pos;
	}
	
	/// <summary>
	/// Resetting _motionID makes Run reapply the draw flags on the next frame. When seq is null the
	/// previous _seq is kept and CalcSeq does nothing.
	/// </summary>
	public void InitSeq(Cseq seq, Cobject obj) {
		_motionID = eMotion.non;
		
		_seqData = seq;
		_obj = obj;
		if(_seqData != null) {
			_seq = new sSeq[_seqData.action.Length];
			for(int i=0;i<_seq.Length;i++) {
				_seq[i] = new sSeq();
				
				_seq[i].seqID = eSeq.non;
				_seq[i].playID = -1;
				_seq[i].dataNo = -1;
				_seq[i].lifeSpan = 0.0f;
				_seq[i].count = _seqData.action[i].count;
			}
		}
	}
	
	/// <summary>
	/// Two passes: first free the slots whose playback ended or whose lifeSpan ran out, then start
	/// the actions whose cue was reached in the current animator state; freeing first lets an
	/// action restart in the same frame.
	/// </summary>
	void CalcSeq(float update) {
		if(_seqData == null) return;

		int	a;
		int	b;
		
		for(a=0;a<_seq.Length;a++) {
			if(_seq[a].playID != -1) {
				switch(_seq[a].seqID) {
				case eSeq.attack:
					if(_obj != null) {
						CshotEmitter	emitter;
						emitter = _obj.GetEmitter(_seq[a].dataNo);
						if(emitter != null) {
							if(emitter.IsEmit(_seq[a].playID) == false) {
								_seq[a].playID = -1;
								_seq[a].dataNo = -1;
							}
						}
					}
					break;
				case eSeq.effect:
					if(CeffectManager.Instance.IsPlay(_seq[a].playID) == false) {
						_seq[a].playID = -1;
						_seq[a].dataNo = -1;
					}
					break;
				case eSeq.se:
					if(CsoundManagerCri.Instance.IsPlay(_seq[a].playID) == false) {
						_seq[a].playID = -1;
						_seq[a].dataNo = -1;
					}
					break;
				default:
					break;
				}
				
				// A lifeSpan of 0 means no timeout; on expiry an effect is killed or stopped, a
				// sound is stopped, and an attack only drops its handle.
				if(_seq[a].playID != -1 && _seq[a].lifeSpan > 0.0f) {
					_seq[a].lifeSpan -= update;
					if(_seq[a].lifeSpan < 0.0f) {
						switch(_seq[a].seqID) {
						case eSeq.attack:
							break;
						case eSeq.effect:
							if(_seqData.action[a].kill) {
								CeffectManager.Instance.Kill(_seq[a].playID);
							} else {
								CeffectManager.Instance.Stop(_seq[a].playID);
							}
							break;
						case eSeq.se:
							CsoundManagerCri.Instance.Stop(_seq[a].playID, 0.0f);
							break;
						default:
							break;
						}
						_seq[a].playID = -1;
						_seq[a].dataNo = -1;
					}
				}
			}
		}

		CanimatorMotion	motion = _animator.GetMotion();

		for(a=0;a<_seqData.action.Length;a++) {
			// 再生中にモーションが変わったら中止する.
			if(motion.state != _seqData.action[a].motionID) {
				// Leaving the action's motion re-arms its count, so it can fire again the next
				// time that state plays.
				_seq[a].count = _seqData.action[a].count;
				continue;
			}

			// Only a free slot whose model number matches can start, and a paused frame (update 0)
			// never fires.
			if(_seq[a].playID == -1 && _modelNo == _seqData.action[a].modelNo) {
				bool	change = ((motion.change == true && _seqData.action[a].start == 0.0f) == true);
				if(_seq[a].count > 0 && update > 0.0f) {
					// Fires when the cue point is crossed this frame, cycle <= start < cycle +
					// update: start 0.5, cycle 0.45, update 0.1 fires, and the next frame at cycle
					// 0.55 does not. An action with start 0 also fires on the frame the motion
					// changes.
					if(change || (motion.cycle <= _seqData.action[a].start && motion.cycle + update > _seqData.action[a].start)) {
						// The count drops even if nothing starts below, e.g. for a broken region
						// or a missing emitter; the slot then stays free.
						_seq[a].count--;
						
						int	dataNo = _seqData.action[a].dataNo;
						_seq[a].seqID = (eSeq) _seqData.action[a].seqID;
						_seq[a].lifeSpan = _seqData.action[a].time;
						switch(_seq[a].seqID) {
						case eSeq.attack:
							if(_obj != null) {
								bool	enable = true;
								// An attack tied to a broken region is suppressed, including the
								// calls made to other objects.
								if(_seqData.action[a].regionNo != -1) {
									if(IsRegionBroken(_seqData.action[a].regionNo) == true)
										enable = false;
								}
								
								if(enable) {
									if(dataNo != -1) {
										CshotEmitter emitter = _obj.GetEmitter(dataNo);
										if(emitter != null) {
											Vector3		offset = Vector3.zero;
											Vector3		pos = Vector3.zero;

											// The target slot is boneID + 1; with no target object
											// the emitter gets the zero position.
											Cobject		target = CobjectManager.Instance.GetObject(_target.objectID[_seqData.action[a].boneID + 1]);
											if(target != null)
												pos = target.GetPosition();
		
											offset += (_seqData.action[a].offs * _obj.GetObjScale());
											
											float	degree = _obj.GetDegree();																					// オブジェクトの回転角
											degree += _seqData.action[a].degree;
											
											_seq[a].playID = emitter.StartEmit(degree, 0.0f, offset, _seqData.action[a].boneID, pos, dataNo);
											_seq[a].dataNo = dataNo;
										}
									}
									
									// Runs whether or not a shot started, calling Call on each
									// existing object with an ID from 4 through 99.
									Cenemy	enemy = this._obj as Cenemy;
									if(enemy != null) {
										eMotion	motionID = GetMotionID(motion.state);
										if(enemy.IsAttackCall((int) motionID) == true) {
											for(b=4;b<100;b++) {
												Cobject	player = CobjectManager.Instance.GetObject(b);
												if(player != null) {
													player.Call();
												}
											}
										}
									}
								}
							}
							break;
						case eSeq.effect:
							if(dataNo != -1) {
								_seq[a].playID = CeffectManager.Instance.Play(_seqData.effect[dataNo], 0, 0, 1);
							
								if(_seq[a].playID != -1) {
									CeffectManager.Instance.SetParent(_seq[a].playID, _obj.gameObject);
									// Effect position is the action offset scaled by the object's
									// scale plus the bone's offset from the object; front shifts
									// it by 300 toward -z and back by 300 toward +z.
									Vector3	pos = (_seqData.action[a].offs * _obj.GetObjScale()) + GetBonePos(_seqData.action[a].boneID);
									switch(_seqData.action[a].place) {
									case (int) ePlace.origin:
										break;
									case (int) ePlace.front:
										pos.z -= 300.0f;
										break;
									case (int) ePlace.back:
										pos.z += 300.0f;
										break;
									}
									CeffectManager.Instance.SetPosition(_seq[a].playID, pos);
									if(_obj != null) {
										CeffectManager.Instance.SetScale(_seq[a].playID, _obj.GetObjScale());
									}

									float	degree = _seqData.action[a].degree;
									if(_seqData.action[a].target == true) {
										// Without a target object the effect aims at the point (0,
										// -1000, 0).
										Vector3	targetPos = Vector3.zero;
										targetPos.y -= 1000.0f; 	
										
										Cobject	targetObj = CobjectManager.Instance.GetObject(_target.objectID[0]);
										if(targetObj != null) {
											targetPos = targetObj.GetPosition();
										}
										
										Vector3	vec = targetPos - this.gameObject.transform.position;
										if(vec.sqrMagnitude > 0.0f) {
											// Angle of vec from +x, signed by the cross product's
											// z, then turned by -90 degrees so that 0 points along
											// +y: a target straight above adds 0 degrees, one
											// straight below gives -PI/2 - PI/2 and adds -180.
											float	cosine = Vector3.Dot(vec.normalized, Vector3.right);
											cosine = Mathf.Clamp(cosine, -1.0f, 1.0f);
											
											float	radian = Mathf.Acos(cosine);
											if(Vector3.Cross(Vector3.right, vec).z < 0.0f)
												radian = -radian;
											
											radian -= Mathf.PI / 2.0f;
											
											degree = degree + (radian * Mathf.Rad2Deg);		
										}
									}
									
									Quaternion rot = Quaternion.AngleAxis(degree, Vector3.forward);
									CeffectManager.Instance.SetRotation(_seq[a].playID, rot);
									CeffectManager.Instance.SetStartRot(_seq[a].playID, degree * Mathf.Deg2Rad);
								}
							}
							break;
						case eSeq.se:
							// Plays only when the sound resource at dataNo is non-null.
							if(dataNo != -1 && _seqData.sound.res[dataNo] != null) {
								_seq[a].playID = CsoundManagerCri.Instance.Play(_seqData.sound.res[dataNo], false, 0.0f, 0, 1, 5);
							}
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Zero when no regions are assigned.
	/// </summary>
	public int GetRegionCount() {
		int ret = 0;
		
		if(_region != null)
			ret = _region.Length;
		
		return ret;
	}
	
	public bool IsRegion(int regionNo) {
		return _region[regionNo].hit != null;
	}
	
	/// <summary>
	/// Counts only regions that have a hit object; _region must be non-null.
	/// </summary>
	public int GetValidRegionCount() {
		int a;
		int	b = 0;
		for(a=0;a<_region.Length;a++) {
			if(_region[a].hit != null) {
				b++;
			}
		}
		
		return b;
	}
	
	/// <summary>
	/// While state is 0, t from Clerp.LerpSub blends the color from red (t 0) toward white (t 1);
	/// once time passes 0.25 the state returns to -1, t stays 1 and the color is just _color. The
	/// check runs before time is added, so the flash ends on the first frame after time exceeds
	/// 0.25.
	/// </summary>
	public void	CalcRegion(float update) {
		int	a, b, c;
		
		float t = 1.0f;
		if(this._damage.state == 0) {
			t = Clerp.LerpSub(_damage.time, 0.25f);
			if(this._damage.time > 0.25f) {
				this._damage.state = -1;
				this._damage.time = 0.0f;
			}
		}
		
		// 時間だけは加算
		_damage.time += update;

		Color	color = Color.white * t + Color.red * (1.0f - t);
		color *= this._color;
		if(_renderers != null) {
			for(a=0;a<_renderers.Length;a++) {
				_renderers[a].r.material.color = color;
			}
		}

		// A renderer hides if its own hide flag is set, or if any region listing it has broken
		// equal to that entry's hide flag. This loop also skips a null _renderers, like the
		// loop above it.
		for(a=0;_renderers != null && a<_renderers.Length;a++) {
			bool	hide = _renderers[a].hide;
			// _region must be non-null whenever there are renderers. The break leaves only the
			// innermost loop; later regions are still scanned, but hide is already true.
			for(b=0;b<_region.Length;b++) {
				for(c=0;c<_region[b].region.Length;c++) {
					if(a == _region[b].region[c] && _region[b].broken == _region[b].hide[c]) {
						hide = true;
						break;
					}
				}
			}
			// Visibility is rewritten every frame, so hide flags changed in Run take effect on the
			// next frame's call.
			_renderers[a].r.gameObject.SetActive(!hide);
		}
	}

	/// <summary>
	/// regionNo must be a valid index into _region.
	/// </summary>
	public void	RegionBroken(int regionNo, bool broken) {
		_region[regionNo].broken = broken;
	}

	public bool	IsRegionBroken(int regionNo) {
		return _region[regionNo].broken;
	}
	
	/// <summary>
	/// World position of the region's hit object, or zero when it has none.
	/// </summary>
	public Vector3	GetRegionPos(int regionNo) {
		Vector3	pos = Vector3.zero;
		
		if(_region[regionNo].hit != null) {
			pos = _region[regionNo].hit.transform.position;
		}
		
		return pos;
	}
	
	/// <summary>
	/// Starts with speed 1, no flash, all 11 target slots at -1 and every region unbroken.
	/// </summary>
	protected override void Init() {
		base.Init();
		_speed = 1.0f;
		_pause = false;
		_damage = new sDamage();
		_damage.state = -1;
		
		_target = new sTarget();
		_target.objectID = new int[11];
		int a;
		for(a=0;a<_target.objectID.Length;a++)
			_target.objectID[a] = -1;
		
		int	regionMax = GetRegionCount();
		for(a=0;a<regionMax ;a++) {
			RegionBroken(a, false);
		}
	}
	
	/// <summary>
	/// Stops each sequence play still active: attacks through their emitter, effects killed
	/// outright, sounds stopped at once; then drops the slots and the owning object.
	/// </summary>
	protected override void Term() {
		base.Term();
		
		if(_seq != null) {
			for(int i=0;i<_seq.Length;i++) {
				if(_seq[i].playID != -1) {
					switch(_seq[i].seqID) {
					case eSeq.attack:
						if(_obj != null) {
							CshotEmitter	emitter;
							emitter = _obj.GetEmitter(_seq[i].dataNo);
							if(emitter != null) {
								emitter.StopEmit(_seq[i].playID);
							}
						}
						break;
					case eSeq.effect:
						CeffectManager.Instance.Kill(_seq[i].playID);
						break;
					case eSeq.se:
						CsoundManagerCri.Instance.Stop(_seq[i].playID, 0.0f);
						break;
					default:
						break;
					}
					_seq[i].playID = -1;
				}
			}
			_seq = null;
		}

		_obj = null;
	}
	
	/// <summary>
	/// Maps an animator state to the motion whose range contains it: state 7 falls in [6,8) at
	/// index 5 and gives attack02, and a state outside every range gives non.
	/// </summary>
	eMotion GetMotionID(int state) {
		int i;
		eMotion	motionID = eMotion.non;
		for(i=0;i<cStateBegin.Length;i++) {
			if(state >= cStateBegin[i] && state < cStateEnd[i]) {
				motionID = (eMotion) i;
				break;
			}
		}
		
		return motionID;
	}
	
	/// <summary>
	/// The name tables are registered before any Run, so the state and parameter indices used later
	/// resolve against them.
	/// </summary>
	protected override void Begin() {
		base.Begin();
		_animator.InitAnimation(cStateStr, cParamStr);
	}
	
	/// <summary>
	/// Sequence timing is scaled by _speed but the damage flash uses unscaled time; pause zeroes
	/// both.
	/// </summary>
	protected override void Run() {
		float	update = Ctime.GetUpdate() * _speed;
		float	regionupdate = Ctime.GetUpdate();
		if(_pause) {
			update = 0.0f;
			regionupdate = 0.0f;
		}
		
		CalcSeq(update);
		CalcRegion(regionupdate);
		
		int	i;

		CanimatorMotion	motion = GetMotion();
		eMotion			ct = GetMotionID(motion.state);
		// On a motion change the previous motion's draw entries are inverted back (hide =
		// !hide[i]) and the new motion's entries applied; motions without a _draw entry are
		// skipped. CalcRegion already ran this frame, so the result shows on the next one.
		if(_motionID != ct) {
			if(_motionID != eMotion.non && (int) _motionID < _draw.Length) {
				for(i=0;i<_draw[(int) _motionID].region.Length;i++)	{
					if(_draw[(int) _motionID].region[i] != -1)
						_renderers[_draw[(int) _motionID].region[i]].hide = !_draw[(int) _motionID].hide[i];
				}
			}
			if(ct != eMotion.non && (int) ct < _draw.Length) {
				for(i=0;i<_draw[(int) ct].region.Length;i++) {
					if(_draw[(int) ct].region[i] != -1)
						_renderers[_draw[(int) ct].region[i]].hide = _draw[(int) ct].hide[i];
				}
			}

			_motionID = ct;
		}
	}
}
