/*
 * Looks up ability master records by ID through Cserver and aggregates the entries whose type
 * matches a requested eType, optionally filtered by value2. Each static method walks the same
 * ability-ID array and skips IDs that have no master record. Depending on the method, it sums
 * value1, sums value1 scaled by 1/1000, detects a value1 of -1000, adds value1 into element slots,
 * or matches a fish type. A null ID array yields 0, false or no change.
 */
using UnityEngine;

//--------------------------------------------------------------
//--- アビリティコントローラー
//--------------------------------------------------------------
public class CabilityManager {
	/// <summary>
	/// The numeric values are compared against the master record's type field, so each member's
	/// number must match the master data.
	/// </summary>
	public enum eType : int {
		killer = 0,
		debuff = 1,
		debuff_turn = 2,
		debuff_damage = 3,
		gimmick = 4,
		element = 5,
		damage_shot = 6,
		damage_support = 7,
		damage_throww = 8,
		order_damage = 9,
		order_speed = 10,
		str_shot = 11,
		str_support = 12,
		str_throww = 13,
		str_element = 14,
		critical_shot = 15,
		critical_support = 16,
		def = 17,
		speed = 18,
		hp = 19,
	}

	/// <summary>
	/// 指定のタイプの値を加算
	/// </summary>
	/// <param name="type">調査するエフェクトのタイプ</param>
	/// <param name="abilityID">アビリティIDテーブル</param>
	/// <param name="value2">value2の値、-1は検査しない</param>
	public static int GetTypeValue(eType type, int[] abilityID, int value2 = -1) {
		if(abilityID == null) {
			return 0;
		}
		int i;
		int val = 0;

		// Example: two matching records with value1 150 and 50 return 200; with value2 = 3, only
		// the records whose value2 is 3 are counted.
		for(i=0; i<abilityID.Length; i++) {
			elrinex.entity.AbilityMasterData item = Cserver.GetMasterAbility(abilityID[i]);
			if(item == null) {
				continue;
			}
			if(item.type != (int)type) {
				continue;
			}
			if(value2 != -1) {
				if(item.value2 != value2) {
					continue;
				}
			}
			val += item.value1;
		}

		return val;
	}

	/// <summary>
	/// 指定のタイプの値を乗算
	/// </summary>
	/// <param name="type">調査するエフェクトのタイプ</param>
	/// <param name="abilityID">アビリティIDテーブル</param>
	public static float GetTypeMulti(eType type, int[] abilityID, int value2 = -1) {
		if(abilityID == null) {
			return 0;
		}
		int i;
		float mul = 0.0f;

		for(i=0; i<abilityID.Length; i++) {
			elrinex.entity.AbilityMasterData item = Cserver.GetMasterAbility(abilityID[i]);
			if(item == null) {
				continue;
			}

			if(item.type != (int)type) {
				continue;
			}
			if(value2 != -1) {
				if(item.value2 != value2) {
					continue;
				}
			}
			// Values are per-mille, so value1 entries of 200 and 300 give 0.2 + 0.3 = 0.5; the
			// result is a sum, and 0 means no record matched.
			mul += (float)item.value1 / 1000.0f;
		}

		return mul;
	}

	//指定のタイプの値が無効か判定する
	public static bool IsInvalid(eType type, int[] abilityID, int value2 = -1) {
		if(abilityID == null) {
			return false;
		}
		int i;
		bool inval = false;

		for(i=0; i<abilityID.Length; i++) {
			elrinex.entity.AbilityMasterData item = Cserver.GetMasterAbility(abilityID[i]);
			if(item == null) {
				continue;
			}

			if(item.type != (int)type) {
				continue;
			}
			if(value2 != -1) {
				if(item.value2 != value2) {
					continue;
				}
			}
			// A value1 of -1000 marks the type as nullified; the first such record ends the scan.
			if (item.value1 == -1000.0f) {
				inval = true;
				break;
			}
		}

		return inval;
	}

	//Element値を加算する
	public static void AddElementValue(int[] element, int[] abilityID, bool check) {
		if(abilityID == null) {
			return;
		}
		for(int i=0; i<abilityID.Length; i++) {
			elrinex.entity.AbilityMasterData item = Cserver.GetMasterAbility(abilityID[i]);
			if(item == null) {
				continue;
			}

			//エレメント情報ではない
			if(item.type != (int)eType.str_element) {
				continue;
			}
			//エレメントマスター検索
			elrinex.entity.ElementMasterData element_item = Cserver.GetMasterElement(item.value2);
			if(element_item == null) {
				continue;
			}
			//加算
			for(int j=0; j<element_item.elementNo.Length; j++) {
				//基本値がなくて、チェックする場合は加算しない
				if(check) {
					// With check set, slots whose current value is 0 stay 0, so only elements
					// already present are boosted; element must be long enough for every elementNo
					// index.
					if(element[element_item.elementNo[j]] == 0) {
						continue;
					}
				}
				element[element_item.elementNo[j]] += item.value1;
			}
		}
	}

	//キラー判定
	public static bool IsKiller(Cobject god, Cobject fish) {
		// Pairs the target's fish type with the attacker's ability IDs; both objects must be
		// non-null.
		return IsKiller(fish.GetFishType(), god.GetAbilityID());
	}
	//キラー判定
	public static bool IsKiller(int fishType, int[] abilityID) {
		if(abilityID == null) {
			return false;
		}
		int i;
		bool killer = false;

		for(i=0; i<abilityID.Length; i++) {
			elrinex.entity.AbilityMasterData item = Cserver.GetMasterAbility(abilityID[i]);
			if(item == null) {
				continue;
			}

			//キラーではない
			if(item.type != (int)eType.killer) {
				continue;
			}

			//適合したタイプがある
			if(fishType == item.value1) {
				killer = true;
				break;
			}
		}

		return killer;
	}
};
