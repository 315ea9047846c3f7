/*
 * Master definition of a god: name, kana and type, rarity and move type, Min and Max pairs for
 * most combat stats, element and skill settings, abilities, evolution links and materials, voices,
 * display order, resource ids and texture offsets. GodData instances carry one value where this
 * record has a pair.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class GodMasterData
	{
		public long id;

		public string name;

		public string kana;

		public int type;

		public long rarityId;

		public int moveType;

		public long strId;

		/// <summary>
		/// Each stat comes as a Min and Max pair; nothing in the class requires Min to be at most
		/// Max.
		/// </summary>
		public int strMin;

		public int strMax;

		public int criticalMin;

		public int criticalMax;

		public int criticalDeno;

		public long coopStrId;

		public int coopStrMin;

		public int coopStrMax;

		public int coopStrCriticalMin;

		public int coopStrCriticalMax;

		public int coopStrCriticalDeno;

		public int turnStrMin;

		public int turnStrMax;

		public int throwStrMin;

		public int throwStrMax;

		public int throwCriticalMin;

		public int throwCriticalMax;

		public int throwCriticalDeno;

		public int hpMin;

		public int hpMax;

		public int durableMin;

		public int durableMax;

		public int defMin;

		public int defMax;

		public int speedMin;

		public int speedMax;

		public long elementId;

		/// <summary>
		/// elementStrMin and elementStrMax are separate arrays whose lengths are not checked
		/// against each other.
		/// </summary>
		public int[] elementStrMin;

		public int[] elementStrMax;

		public long skillId;

		public int skillStrMin;

		public int skillStrMax;

		public long[] abilityId;

		/// <summary>
		/// initAbilityFlag starts null, unlike abilityId, which has no initializer but is also null
		/// until assigned.
		/// </summary>
		public bool[] initAbilityFlag = null;

		public int slot;

		public long evolAfterId;

		public long evolBeforeId;

		public bool evolFlag;

		/// <summary>
		/// evolMaterialId and evolMaterialNum form a pair; any code that reads both at one index
		/// needs their lengths to match.
		/// </summary>
		public long[] evolMaterialId;

		public int[] evolMaterialNum;

		public long backgroundId;

		public long[] voiceId;

		public string description;

		public bool enableFlag = false;

		public int orderNo;

		public int dictionaryNo;

		public long gameResourceId;

		public long menuResourceId;

		public long iconResourceId;

		public long skillResourceId;

		public long chargeStudentId;

		public long[] resourceId;

		public int gauge;

		public float texOffsX;

		public float texOffsY;
	}
}
