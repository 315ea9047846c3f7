/*
 * Ordered profile text in a group, with an openScenarioDetailId and an enable flag.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class StudentProfileTextMasterData
	{
		public long id;

		public long groupId;

		public int orderNo;

		public string profile;

		public long openScenarioDetailId;

		public bool enableFlag;
	}
}
