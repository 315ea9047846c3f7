/*
 * Scenario header: type, student id, order, title and story, group id, menu resource and enable
 * flag.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class ScenarioMasterData
	{
		public long id;

		public int type;

		public long studentId;

		public int orderNo;

		public string title;

		public string story;

		public long groupId;

		public long menuResourceId;

		public bool enableFlag;
	}
}
