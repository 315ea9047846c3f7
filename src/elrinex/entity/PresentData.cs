/*
 * Present box entry: type, title and message, then the same payload fields as RewardData, covering
 * exp, currencies, item, title, god with level and abilities, costume, orb, gift and student
 * values, plus post, limit and open date strings. Fields that are never set keep their C# defaults
 * of zero, false or null.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class PresentData
	{
		public long id;

		public int type;

		public string title;

		public string message;

		public int exp;

		public int yen;

		public int gold;

		public int freeGold;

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

		public string postDate;

		public string limitDate;

		public string openDate;
	}
}
