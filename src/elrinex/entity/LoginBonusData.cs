/*
 * Login bonus progress: bonus id, count and a RewardData.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class LoginBonusData
	{
		public long loginBonusId;

		public int count;

		public RewardData rewardData;
	}
}
