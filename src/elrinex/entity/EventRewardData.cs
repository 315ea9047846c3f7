/*
 * Groups a RewardData list under one eventRewardId; the list is null until something assigns it.
 */
using System;
using System.Collections.Generic;

namespace elrinex.entity
{
	[Serializable]
	public class EventRewardData
	{
		public long eventRewardId;

		public List<RewardData> rewardData;
	}
}
