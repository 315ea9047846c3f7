/*
 * Master definition of one gate: AP and BP costs, time and turn limits, payout values, key counts,
 * display items, reward ids for clear, boss, initial, special, mission and rare-enemy cases, wave
 * group, difficulty, continue count and opening conditions.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class GateMasterData
	{
		public long id;

		public int apCost;

		public int bpCost;

		public int limitType;

		public int limitTime;

		public int limitTurnType;

		public int limitTurnNum;

		public float rate;

		public int yen;

		public int exp;

		public int minKeyNum;

		public int maxKeyNum;

		/// <summary>
		/// The four display item ids are separate fields, so adding a fifth needs a new field, not
		/// a longer array.
		/// </summary>
		public long dispItemId1;

		public long dispItemId2;

		public long dispItemId3;

		public long dispItemId4;

		public long rewardId;

		public long bossRewardId;

		public int bossRewardNum;

		public long gameResourceId;

		public int maxGoldCanNum;

		public int maxRainbowCanNum;

		public long initRewardId;

		public long spRewardId;

		/// <summary>
		/// missonId and initMissonRewardId are paired by name only; nothing here checks that their
		/// lengths agree.
		/// </summary>
		public long[] missonId;

		public long[] initMissonRewardId;

		public long initAllMissonRewardId;

		public int rareEnemyRate;

		public int rareEnemyRateDeno;

		public long rareEnemyRewardId;

		public int rareEnemyWave;

		public long waveGroupId;

		public int difficulty;

		public int difficultyType;

		public int continueNum;

		public string name;

		public int calcParam;

		public int openType;

		public long openValue1;

		public long openValue2;
	}
}
