/*
 * Reward payload reused by many records: exp and currencies, an item with quantity, a title, a god
 * with level, over, skill, ability flags and virtue, a costume, orb and gift each with a quantity,
 * and a student with exp and trust. Parts that are not set keep zero or null.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class RewardData
	{
		public long id;

		public int exp;

		public int yen;

		public int gold;

		public int friendPoint;

		public long itemId;

		public int itemQuantity;

		public long titleId;

		public long godId;

		public int level;

		public int getOver;

		public int skillLevel;

		public bool[] abilityFlag;

		public int virtue;

		public long costumeId;

		public int costumeQuantity;

		public long orbId;

		public int orbQuantity;

		public long giftId;

		public int giftQuantity;

		public long studentId;

		public int studentExp;

		public int studentTrustValue;
	}
}
