/*
 * Per-rarity settings: star count, levelMax and getOverYen arrays, and yen costs and limits for
 * evolution, ability, virtue and orb actions.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class RarityMasterData
	{
		public long id;

		public int starNum;

		public int[] levelMax;

		public int[] getOverYen;

		public int evolYen;

		public int abilityYen;

		public int virtueYen;

		public int virtueMax;

		public int evolPossibleLevel;

		public int orbYen;
	}
}
