/*
 * Per-user student instance: level and exp, float stats matching the StudentLevelMasterData
 * columns, element strengths, accessory slots, motivation, trust and initial motivation, costume,
 * favorite flag, gift id with an effect end time string, ability ids and counters.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class StudentData
	{
		public long id;

		public long studentId;

		public int level;

		public int exp;

		public float hp;

		public float str;

		public float coopStr;

		public float turnStr;

		public float throwStr;

		public float def;

		public int[] elementStr;

		public int accessorySlot;

		public long[] accessorySlotId;

		public int motivation;

		public int trust;

		public long costumeId;

		public int times;

		public bool favoriteFlag;

		public long giftId;

		public string giftEffectEndTime;

		public int initMotivation;

		public long[] abilityId;

		public int clearTimes;
	}
}
