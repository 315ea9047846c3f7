/*
 * Master record for a scenario detail: student and group, order and type, title and story, select
 * group ids, display conditions on area, gate, scenario, progress, level, rank, student, item,
 * dates and trust, open conditions on item, scenario, area and trust, event file and resource ids,
 * exp and a reward id.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class ScenarioDetailMasterData
	{
		public long id;

		public long studentId;

		public long groupId;

		public int orderNo;

		public int type;

		public string title;

		public string story;

		public long[] scenarioSelectGroupId;

		public long dispAreaId;

		public long dispGateId;

		public long dispScenarioId;

		public int dispProgress;

		public int dispLevel;

		public int dispRank;

		public long dispStudentId;

		public int dispStudentLevel;

		public long dispItemId;

		public int dispItemNum;

		public string dispStartDate;

		public string dispEndDate;

		public long openItemId;

		public int openItemNum;

		public long openScenarioId;

		public long openAreaId;

		public long evnetFileId;

		public long eventResourceId;

		public long eventSoundResourceId;

		public int exp;

		public long rewardId;

		public bool enableFlag;

		public int dispTrust;

		public int openTrust;
	}
}
