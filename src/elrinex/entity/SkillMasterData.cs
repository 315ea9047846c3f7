/*
 * Skill definition at one level: text, turn count, type, two values, state change ids, target type
 * and shot count.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class SkillMasterData
	{
		public long id;

		public string name;

		public string description;

		public int level;

		public int turnNum;

		public int type;

		public int value;

		public long[] stateChangeId;

		public int targetType;

		public int shotNum;

		public int value2;
	}
}
