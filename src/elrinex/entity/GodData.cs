/*
 * Per-user god instance: master id, level and exp, over count, single combat stat values, element
 * strengths, gauge and skill values, ability flags, slot ids, counters and a favorite flag. Where
 * GodMasterData keeps Min and Max pairs, this record keeps one value each.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class GodData
	{
		public long id;

		public long godId;

		public int levelMax;

		public int level;

		public int exp;

		public int over;

		public int str;

		public int critical;

		public int criticalDeno;

		public int coopStr;

		public int coopStrCritical;

		public int coopStrCriticalDeno;

		public int turnStr;

		public int throwStr;

		public int throwCritical;

		public int throwCriticalDeno;

		public int hp;

		public int durable;

		public int def;

		public int speed;

		public int virtue;

		/// <summary>
		/// elementStr, abilityFlag and slotId are null until assigned, so index them only after a
		/// null check.
		/// </summary>
		public int[] elementStr;

		public int gauge;

		public int skillStr;

		public int skillLevel;

		public int coolTime;

		public bool[] abilityFlag;

		public long[] slotId;

		public int times;

		public int growthRate;

		public bool favoriteFlag;

		public int clearTimes;
	}
}
