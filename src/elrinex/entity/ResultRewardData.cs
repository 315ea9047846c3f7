/*
 * A RewardData with get and first-get flags.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class ResultRewardData
	{
		public RewardData rewardData;

		public bool getFlag;

		public bool firstGetFlag;
	}
}
