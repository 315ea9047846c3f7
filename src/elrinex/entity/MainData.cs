/*
 * Summary record: friend totals and flag, scenario student ids and types, gacha and shop flags
 * with campaign and shop types, present, work and training reward counts, event and cat-load
 * flags, a display student id and an info version.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class MainData
	{
		public int totalFriendPoint;

		public int totalCoopNum;

		public bool friendFlag;

		public long[] spScenarioStudentId;

		public int[] scenarioType;

		public bool gachaFlag;

		public int[] campaignType;

		public bool shopFlag;

		public int[] shopType;

		public int presentNum;

		public int workRewardNum;

		public bool eventFlag;

		public bool catLoadFlag;

		public long dispStudentId;

		public int infoVersion;

		public int trainingRewardNum;
	}
}
