/*
 * One gacha result: a RewardData, first-get and over flags, optional item ids and bonus rewards.
 */
using System;
using System.Collections.Generic;

namespace elrinex.entity
{
	[Serializable]
	public class GachaAppearData
	{
		public RewardData rewardData;

		public bool firstGetFlag = false;

		public bool overFlag = false;

		public long[] itemId = null;

		public List<RewardData> bonusRewardData;
	}
}
