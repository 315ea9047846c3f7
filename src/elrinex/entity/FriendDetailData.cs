/*
 * Profile snapshot for one friend: identity, rank and title, the chosen student and god with their
 * levels, accessory, ability and slot arrays, motivation and trust, and several unparsed date
 * strings.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class FriendDetailData
	{
		public long id;

		public string name;

		public int rank;

		public long titleId;

		public long studentId;

		public int studentLevel;

		public long[] accessoryId;

		public long godId;

		public int godLevel;

		public int getOver;

		/// <summary>
		/// abilityFlag and abilityId are separate arrays, and nothing in this class keeps their
		/// lengths the same.
		/// </summary>
		public bool[] abilityFlag;

		public int virtue;

		public int skillLevel;

		public long orbId;

		public string lastConsumeAp;

		public string message;

		public string registDatetime;

		public string friendCode;

		public int motivation;

		public int trust;

		public long costumeId;

		public long[] abilityId;

		public long[] slotId;
	}
}
