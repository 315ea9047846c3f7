/*
 * Choice row holding reward ids and trust values twice, as fields A to D and as arrays; nothing
 * keeps the two forms consistent.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class ScenarioSelectMasterData
	{
		public long id;

		public long groupId;

		public int orderNo;

		public long rewardIdA;

		public long rewardIdB;

		public long rewardIdC;

		public long rewardIdD;

		public int trustA;

		public int trustB;

		public int trustC;

		public int trustD;

		public long[] rewardId;

		public int[] trust;
	}
}
