/*
 * Summary of another user's setup: name, level, rank and title, student and god with levels,
 * friend flag, ability and slot arrays, motivation, trust and costume. EventRankingData embeds it
 * in each row.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class HelpUserData
	{
		public long id;

		public string name;

		public int level;

		public int rank;

		public long titleId;

		public long studentId;

		public int studentLevel;

		public long godId;

		public int godLevel;

		public bool friendFlag;

		public int getOver;

		public bool[] abilityFlag;

		public int virtue;

		public long[] slotId;

		public int motivation;

		public int trust;

		public long costumeId;

		public long[] abilityId;
	}
}
