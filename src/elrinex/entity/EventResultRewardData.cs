/*
 * Reward entry holding a RewardData and the event id, event point reward id and a first-get flag
 * that go with it.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class EventResultRewardData
	{
		public RewardData rewardData;

		public long eventId;

		public long eventPointRewardId;

		public bool firstGetFlag;
	}
}
