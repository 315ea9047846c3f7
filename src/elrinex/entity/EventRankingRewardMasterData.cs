/*
 * Master record giving a reward data id for a rankingMin to rankingMax span, with group, text,
 * order and display type.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class EventRankingRewardMasterData
	{
		public long id;

		public long groupId;

		public int rankingMin;

		public int rankingMax;

		public long rewardDataId;

		public string name;

		public string description;

		public int orderNo;

		public int dispType;
	}
}
