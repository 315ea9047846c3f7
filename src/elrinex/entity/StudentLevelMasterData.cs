/*
 * Level table row per level group: next exp, float stats and element strengths, the same stat
 * columns StudentData carries.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class StudentLevelMasterData
	{
		public long id;

		public long levelGroupId;

		public int level;

		public int nextExp;

		public float hp;

		public float str;

		public float coopStr;

		public float turnStr;

		public float throwStr;

		public float def;

		public int[] elementStr;
	}
}
