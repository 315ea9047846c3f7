/*
 * Level table row keyed by level and rarity id, giving nextExp and a growth rate.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class GodLevelMasterData
	{
		public long id;

		public int level;

		public long rarityId;

		public int nextExp;

		public int growthRate;
	}
}
