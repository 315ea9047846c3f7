/*
 * Master record for an NPC: name, level, rank, comment and title, student and god with levels,
 * accessories, ability flags, orbs, abilities, motivation, trust and costume. Fields mostly mirror
 * HelpUserData, but orbId here is an array.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class NpcMasterData
	{
		public long id;

		public string name;

		public int level;

		public int rank;

		public string comment;

		public long titleId;

		public long studentId;

		public int studentLevel;

		public long[] accessoryId;

		public long godId;

		public int godLevel;

		public int getOver;

		public bool[] abilityFlag;

		public int spValue;

		public int skillLevel;

		public long[] orbId;

		public int orderNo;

		public bool enableFlag = false;

		public bool listupFlag = false;

		public int motivation;

		public int trust;

		public long costumeId;

		public long[] abilityId;
	}
}
