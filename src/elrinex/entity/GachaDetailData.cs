/*
 * One gacha lineup entry: display order, two double rates, the reward, a new flag and bonus
 * rewards.
 */
using System;
using System.Collections.Generic;

namespace elrinex.entity
{
	[Serializable]
	public class GachaDetailData
	{
		public int orderNo;

		public double rate;

		public double severalRate;

		public RewardData rewardData;

		public bool newFlag = false;

		public List<RewardData> bonusRewardData;
	}
}
