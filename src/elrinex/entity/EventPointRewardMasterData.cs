/*
 * Serializable master record that ties a point value to a reward data id, with group, name and
 * description, scenario detail link and display fields.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class EventPointRewardMasterData
	{
		public long id;

		public long groupId;

		public int point;

		public long rewardDataId;

		public string name;

		public string description;

		public long scenarioDetailId;

		public bool dispFlag;

		public int orderNo;

		public int dispType;
	}
}
