/*
 * Serializable record of one work entry, holding its ID, state, achievement level and reward list.
 */
using System;
using System.Collections.Generic;

namespace elrinex.entity {
	[Serializable]
	public class WorkData
	{
		// 仕事ID
		public long workId;
		// 仕事の状態
		public int workState;
		// 報酬
		public List<RewardData> rewardData;
		// 達成レベル
		public int achievementLevel;
	}
}
